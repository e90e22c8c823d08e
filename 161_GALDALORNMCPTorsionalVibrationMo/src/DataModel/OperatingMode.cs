using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Define the operation modes, including load curve type and load cases.
    /// </summary>
    public class OperatingMode : TvcObject
    {
        /// <summary>
        /// New modes start with the propeller load curve. The type is stored as the enum's name,
        /// not as the enum.
        /// </summary>
        private string _loadCurve = LoadCurveTypes.Propeller.ToString();
        private List<LoadCase> _loadCaseList;
        private bool _enable = true;

        /// <summary>
        /// Gets or sets the name of this operating mode.
        /// </summary>
        /// <value>The operating mode name</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the load curve type.
        /// </summary>
        /// <value>The load curve.</value>  
        public string LoadCurveType
        {
            set
            {
                _loadCurve = value;
            }
            get
            {
                return _loadCurve;
            }
        }

        /// <summary>
        /// Gets or sets the load case list.
        /// </summary>
        /// <value>The load case list.</value>
        public List<LoadCase> LoadCaseList
        {
            // Created on first read, so a mode loaded without a list, or given null, never returns
            // null.
            get { return _loadCaseList ?? (_loadCaseList = new List<LoadCase>()); }
            set { _loadCaseList = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OperatingMode"/> is enable.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
            }
        }

        /// <summary>
        /// Gets the list of load cases that are enabled.
        /// </summary>
        /// <value></value>
        public IList<LoadCase> EnabledLoadCaseList
        {
            get
            {
                // A new list is built on each read, so adding to the result does not change the
                // mode.
                List<LoadCase> list = new List<LoadCase>();
                foreach (LoadCase loadCase in LoadCaseList)
                {
                    if (loadCase.Enable)
                    {
                        list.Add(loadCase);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Gets the list of load cases that are enabled
        /// and has both steady state and time domain response (calculation succeed).
        /// </summary>
        /// <value></value>
        public IList<LoadCase> EnabledLoadCaseTimeDomainList
        {
            get
            {
                List<LoadCase> list = new List<LoadCase>();
                foreach (LoadCase loadCase in LoadCaseList)
                {
                    // A case is included only when it is enabled and its time-domain calculation
                    // succeeded. The mode's own Enable flag is not checked here.
                    if (loadCase.Enable && loadCase.IsTimeDomainCalculationSucceed)
                    {
                        list.Add(loadCase);
                    }
                }
                return list;
            }
        }
    }
}
