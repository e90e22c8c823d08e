/*
 * Shared base for calculations that run as external programs. It carries a name and calling
 * context, raises progress and completion events to subscribers, and resolves the directory where
 * executables are looked up. Derived classes call the protected notify methods from their start
 * and exit paths. They can check IsProgressChangedInUse to skip parsing progress when no one is
 * listening.
 */
namespace GALDALOR.Nauticus.Hull.Calculations
{
    using GALDALOR.Nauticus.Hull.Basis;
    using System;

    public abstract class CalcBase
    {
        public string Name { get; set; }

        public string CallingContext { get; set; }

        public event DoneCalcEventHandler DoneCalculation;

        /// <summary>
        /// Raises DoneCalculation only when a handler is attached; callers may pass null as the
        /// event argument, as the rule editor runner does.
        /// </summary>
        protected void NotifyDoneRecalc(CalcResultEvent e)
        {
            if (DoneCalculation != null)
            {
                DoneCalculation(this, e);
            }
        }

        public event CalcProgressChangedEventHandler ProgressChanged;

        protected void NotifyProgressChanged(CalcProgressEvent e)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }

        public bool DebugStartUpToNotepad { get; set; } = false;

        protected string VerifyExecutableName(string application)
        {
            return application;
        }

        /// <summary>
        /// Falls back to the process's current directory when the install directory does not exist,
        /// so a missing install still yields a usable path.
        /// </summary>
        protected static string StartupDirectory()
        {
            string theStartupDirectory = HullPath.InstallDir();

            // Verify that the directory exists
            if (!System.IO.Directory.Exists(theStartupDirectory))
            {
                theStartupDirectory = System.Environment.CurrentDirectory;
            }

            return theStartupDirectory;
        }

        protected bool IsProgressChangedInUse
        {
            get
            {
                return ProgressChanged != null;
            }
        }

        public delegate void DoneCalcEventHandler(object sender, CalcResultEvent e);
        public delegate void CalcProgressChangedEventHandler(object sender, CalcProgressEvent e);
    }
}
