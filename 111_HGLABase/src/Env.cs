namespace HGLA.Base
{
    /// <summary>
    /// Run-wide settings: the program version shown in the help heading and the folder the
    /// output files are written to.
    /// </summary>
    public static class Env
    {
        public static readonly string Version = typeof(Env).Assembly.GetName().Version.ToString();

        public static string OuputPath { get; set; }
    }
}
