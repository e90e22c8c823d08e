using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results
{
    /// <summary>
    /// EPP position and pressure per load case identifier and load type
    /// </summary>
    public class EppPressureData
    {
        #region Ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public EppPressureData() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        /// <param name="loadConition">Load condition</param>
        /// <param name="loadCase">Load case</param>
        public EppPressureData(PrEPP epp, string loadConition, string loadCase)
        {
            // Both epp.prPanel and epp.prPlate must be set, or the constructor throws.
            PanelName = epp.prPanel.Name;
            PanelScriptID = epp.prPanel.Panel.ScriptId;

            PlateName = epp.prPlate.Name;
            PlateScriptID = epp.prPlate.ScriptId;
            EppScriptId = epp.Id;

            StartY = epp.StartPoint.Y;
            StartZ = epp.StartPoint.Z;
            EndY = epp.EndPoint.Y;
            EndZ = epp.EndPoint.Z;

            // DesignLoadSet and the start and end load values are not set here; callers fill them
            // after construction.
            LoadCondition = loadConition;
            LoadCase = loadCase;


        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the panel's name.
        /// </summary>
        public string PanelName { get; set; }
        /// <summary>
        /// Gets or sets the ScriptID of the Panel.
        /// </summary>
        public string PanelScriptID { get; set; }
        /// <summary>
        /// Gets or sets the plate's name.
        /// </summary>
        public string PlateName { get; set; }
        /// <summary>
        /// Gets or sets the ScriptID of the plate.
        /// </summary>
        public string PlateScriptID { get; set; }
        /// <summary>
        /// Gets or sets the ScriptId of the EPP.
        /// </summary>
        public string EppScriptId { get; set; }

        /// <summary>
        /// Gets or sets the y position of Epp start point.
        /// </summary>
        public double StartY { get; set; }
        /// <summary>
        /// Gets or sets the z position of Epp start point.
        /// </summary>
        public double StartZ { get; set; }
        /// <summary>
        /// Gets or sets the y position of Epp end point.
        /// </summary>
        public double EndY { get; set; }
        /// <summary>
        /// Gets or sets the z position of Epp end point.
        /// </summary>
        public double EndZ { get; set; }

        /// <summary>
        /// Gets or sets the design load set.
        /// </summary>
        public string DesignLoadSet { get; set; }
        /// <summary>
        /// Gets or sets the load condition.
        /// </summary>
        public string LoadCondition { get; set; }
        /// <summary>
        /// Gets or sets the load case.
        /// </summary>
        public string LoadCase { get; set; }

        /// <summary>
        /// Gets or sets the load at EPP start point.
        /// </summary>
        public double StartValue { get; set; }
        /// <summary>
        /// Gets or sets the load at EPP end point.
        /// </summary>
        public double EndValue { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Revereses EPP start and end point.
        /// </summary>
        public void Reverse()
        {
            // Positions and load values are swapped together so that each value stays with its own
            // end point.
            var tempY = StartY;
            var tempZ = StartZ;
            var tempValue = StartValue;
            StartY = EndY;
            StartZ = EndZ;
            StartValue = EndValue;
            EndY = tempY;
            EndZ = tempZ;
            EndValue = tempValue;
        }

        #endregion
    }

    /// <summary>
    /// EPP position and static side pressure per load case identifier and load type
    /// </summary>
    public class EppPressureData_Ps : EppPressureData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        /// <param name="loadConition">Load condition</param>
        /// <param name="loadCase">Load case</param>
        public EppPressureData_Ps(PrEPP epp, string loadConition, string loadCase) : base(epp, loadConition, loadCase) { }
    }

    /// <summary>
    /// EPP position and dynamic side pressure per load case identifier and load type
    /// </summary>
    public class EppPressureData_Pd : EppPressureData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        /// <param name="loadConition">Load condition</param>
        /// <param name="loadCase">Load case</param>
        public EppPressureData_Pd(PrEPP epp, string loadConition, string loadCase) : base(epp, loadConition, loadCase) { }
    }

    /// <summary>
    /// EPP position and static inner pressure per load case identifier and load type
    /// </summary>
    public class EppPressureData_Ps_in : EppPressureData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        /// <param name="loadConition">Load condition</param>
        /// <param name="loadCase">Load case</param>
        public EppPressureData_Ps_in(PrEPP epp, string loadConition, string loadCase) : base(epp, loadConition, loadCase) { }
    }

    /// <summary>
    /// EPP position and dynamic inner pressure per load case identifier and load type
    /// </summary>
    public class EppPressureData_Pd_in : EppPressureData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        /// <param name="loadConition">Load condition</param>
        /// <param name="loadCase">Load case</param>
        public EppPressureData_Pd_in(PrEPP epp, string loadConition, string loadCase) : base(epp, loadConition, loadCase) { }
    }

    /// <summary>
    /// EPP position and static external pressure per load case identifier and load type
    /// </summary>
    public class EppPressureData_Ps_ex : EppPressureData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        /// <param name="loadConition">Load condition</param>
        /// <param name="loadCase">Load case</param>
        public EppPressureData_Ps_ex(PrEPP epp, string loadConition, string loadCase) : base(epp, loadConition, loadCase) { }
    }

    /// <summary>
    /// EPP position and dynamic external pressure per load case identifier and load type
    /// </summary>
    public class EppPressureData_Pd_ex : EppPressureData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        /// <param name="loadConition">Load condition</param>
        /// <param name="loadCase">Load case</param>
        public EppPressureData_Pd_ex(PrEPP epp, string loadConition, string loadCase) : base(epp, loadConition, loadCase) { }
    }

    /// <summary>
    /// EPP position and stress range
    /// </summary>
    public class PlateFatigueStressRange
    {
        #region Ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlateFatigueStressRange()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="epp">PrEPP object</param>
        public PlateFatigueStressRange(PrEPP epp)
        {
            // Only the ids are taken from the EPP; the load case, welding case and stress values
            // are set by the caller.
            PanelScriptId = epp.prPanel.Panel.ScriptId;
            PlateScriptId = epp.prPlate.ScriptId;
            EPPId = epp.Id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ScriptId of the panel.
        /// </summary>
        public string PanelScriptId { get; set; }
        /// <summary>
        /// Gets or sets the ScriptId of the plate.
        /// </summary>
        public string PlateScriptId { get; set; }
        /// <summary>
        /// Gets or sets the ScriptId of the EPP.
        /// </summary>
        public string EPPId { get; set; }
        /// <summary>
        /// Gets or sets the loading condition.
        /// </summary>
        public string LoadingCondition { get; set; }
        /// <summary>
        /// Gets or sets the load case.
        /// </summary>
        public string LoadCase { get; set; }
        /// <summary>
        /// Gets or sets the description of welding case.
        /// </summary>
        public string WeldingCaseDescription { get; set; }
        /// <summary>
        /// Gets or sets the fatigue stress range.
        /// </summary>
        public double FatigueStressRange { get; set; }
        /// <summary>
        /// Gets or sets the hot spot stress range.
        /// </summary>
        public double HotSpotStressRange { get; set; }
        /// <summary>
        /// Gets or sets correction factor for mean stress.
        /// </summary>
        public double CorrectionFactorForMeanStress { get; set; }

        #endregion
    }


}
