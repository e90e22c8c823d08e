using System;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// The longitudinal curves class.
    /// </summary>
    [Serializable]
    public class LongitudinalCurves : Curves
    {
        /// <summary>
        /// Scripts address this collection by the name "LongCurve".
        /// </summary>
        public LongitudinalCurves()
        {
            ScriptableName = "LongCurve";
        }
    }
}
