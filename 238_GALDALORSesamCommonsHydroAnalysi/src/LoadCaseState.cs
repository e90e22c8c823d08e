namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Captures all states related to a load case that are required to restore the load case
    /// to the state before it was analyzed.
    /// 
    /// The main function of a load case includes:
    /// 
    /// Runs analysis to calculate the "current draft" (heel, trim and/or yaw/z-asimuth).
    /// Adjusts the angle of heel of trim due to center of gravity, flood states, etc.
    /// Adjusts the "vertical position" of the vessel.
    /// 
    /// The main function reset a load cases passed as arguments includes:
    /// 
    /// Rerun the draft analysis.
    /// Restore ballasting condition.
    /// Restore changes to center of gravity.
    /// </summary>
    public class LoadCaseState
    {
        #region FIELDS & PROPERTIES
        /// <summary>
        /// This array holds per-compartment snapshots so that ballasting can be restored in
        /// ResetLoadCase.
        /// </summary>
        CompartmentState[] compartmentStates;

        public CompartmentState[] CompartmentStates
        {
            get { return null; }
            // The setter is private, so only the recording path fills this array.
            private set { }
        }

        double heel;
        double trim;
        double yaw;
        double zwl;

        /// <summary>
        /// The angle of heel, in radians.
        /// </summary>
        public double Heel
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// The angle of trim, in radians.
        /// </summary>
        public double Trim
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// The angle of yaw, in radians.
        /// </summary>
        public double Yaw
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// The waterLine "Z" position, relative inputCoordinates system.
        /// </summary>
        public double Zwl
        {
            get { return 0; }
            set { }
        }
        #endregion FIELDS & PROPERTIES
        #region CONSTRUCTORS

        /// <summary>
        /// The constructor is private. Instances come only from RecordLoadCase.
        /// </summary>
        LoadCaseState() { }

        #endregion CONSTRUCTORS
        #region STATIC METHODS

        /// <summary>
        /// This captures the load case before analysis changes heel, trim, yaw, waterline or
        /// compartment contents. It must be called before analysis for ResetLoadCase to have
        /// anything to restore.
        /// </summary>
        public static LoadCaseState RecordLoadCase(ILoadCase lc) { return null; }
        #endregion STATIC METHODS
        #region METHODS
        /// <summary>
        /// This applies the recorded angles, waterline and compartment states back onto lc. It is
        /// intended for the same load case that was recorded.
        /// </summary>
        public void ResetLoadCase(ILoadCase lc) { }
        #endregion METHODS
    }
}
