namespace GALDALOR.NMCP.ShaftAlignment.Solver
{
    /// <summary>
    /// Line separator of the solver's text results.
    /// </summary>
    public static class StringSeporator
    {
        public const string CrLf = "\r\n";
    }
}
