// Stand-in for the lp_solve 5.5 .NET wrapper: the functions the shaft alignment offset optimization calls, handed on
// to the lp_solve library itself (Debian package lp-solve). Row arrays are 1-based with element 0 unused, as in lp_solve.
using System;
using System.Runtime.InteropServices;

public enum lpsolve_constr_types
{
    LE = 1,
    GE = 2,
    EQ = 3
}

public static class lpsolve
{
    private const string Lib = "lpsolve55";

    [DllImport(Lib)]
    public static extern IntPtr make_lp(int rows, int columns);

    [DllImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool set_obj_fn(IntPtr lp, double[] row);

    [DllImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool add_constraint(IntPtr lp, double[] row, lpsolve_constr_types constr_type, double rh);

    [DllImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool set_bounds(IntPtr lp, int colnr, double lower, double upper);

    [DllImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool set_outputfile(IntPtr lp, string filename);

    [DllImport(Lib)]
    public static extern int solve(IntPtr lp);

    [DllImport(Lib)]
    public static extern void print_lp(IntPtr lp);

    [DllImport(Lib)]
    public static extern int get_Ncolumns(IntPtr lp);

    [DllImport(Lib)]
    public static extern int get_Nrows(IntPtr lp);

    [DllImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool get_variables(IntPtr lp, double[] var);

    [DllImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool get_constraints(IntPtr lp, double[] constr);
}
