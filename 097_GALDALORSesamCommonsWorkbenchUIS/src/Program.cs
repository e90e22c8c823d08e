using System;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
    /// <summary>
    /// The program's start: runs the workbench application (its bootstrapper and shell window) on the UI thread.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run();
        }
    }
}
