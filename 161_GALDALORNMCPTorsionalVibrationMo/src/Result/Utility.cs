using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;


namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Indicate whether need the cntext for creating result. If yes, whether needs multiple selection.
    /// </summary>
    public enum ResultNeedContextEnum
    {
        /// <summary>
        /// No need context for creating result.
        /// </summary>
        No,
        /// <summary>
        /// This result needs context with a single selection.
        /// </summary>
        One,
        /// <summary>
        /// This result needs context that allows several selections at once.
        /// </summary>
        Multiple
    };

    /// <summary>
    /// Holds one maximum value together with the speed and stiffness indices where it was found.
    /// </summary>
    internal class IndexMaximumResultStruct
    {
        internal int SpeedIndex { get; set; }

        internal int StiffnessIndex { get; set; }

        internal double Max { get; set; }
    }
}
