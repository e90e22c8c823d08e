/*
 * Presents one FeaResult row as an observable object. The read-only properties pass straight
 * through to columns of the row. UseInCalculations maps an integer column to a bool and raises a
 * change notification when set, so bound views see the update.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CrossSection.OM;

namespace GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements
{
    public class FeaDisplacement : Observable
    {
        private readonly AnalysisModelDS.FeaResultRow _feaResultRow;

        public FeaDisplacement(AnalysisModelDS.FeaResultRow feaResultRow)
        {
            _feaResultRow = feaResultRow;
        }

        public string ScriptId
        {
            get { return _feaResultRow.rStiffener; }
        }

        public string PanelScriptId
        {
            get { return _feaResultRow.rPanel; }
        }

        public string LoadingCondition
        {
            get { return _feaResultRow.LoadingCondition; }
        }

        /// <summary>
        /// Gets SIN LoadCase unless it is FEA RelDef IF file results in which case it return sea state.
        /// </summary>
        public string LoadCase
        {
            // Returns the SeaState column of the row.
            get { return _feaResultRow.SeaState; }
        }

        public string HotSpot
        {
            get { return _feaResultRow.rHotSpot; }
        }

        public double Value
        {
            get { return _feaResultRow.RelativeDeflection; }
        }

        public bool UseInCalculations
        {
            // Any positive stored value counts as true, while 0 or a negative value counts as
            // false. The setter always writes back exactly 1 or 0.
            get { return _feaResultRow.useInCalculation > 0; }
            set
            {
                _feaResultRow.useInCalculation = value ? 1 : 0;
                RaisePropertyChanged("UseInCalculations");
            }
        }
    }
}
