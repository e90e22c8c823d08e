namespace OBBEBEX.Sesam.Sif.FiniteElement.Base
{
    /// <summary>
    /// Finite element kinds that the stress transformation distinguishes. The numbers of the beam,
    /// truss and fiber kinds are those the code names; the membrane and shell kinds are not
    /// numbered there, so they take codes above them.
    /// </summary>
    public enum SesamFiniteElementType
    {
        Bar2Nodes = 10,
        FiberSingleElement = 15,
        FiberX2DMultipleElement = 18,
        FiberX3DMultipleElement = 21,
        SpringBeam3Node = 23,
        Truss2NodesAnalytical = 40,
        TriM = 101,
        TriM6N,
        QuadM,
        QuadM8N,
        QuadM9N,
        QuadAM,
        QuadAM8N,
        QuadAM9N,
        ShellRing,
        ShellCone,
        ShellCylinder,
        ShellTorus
    }
}
