namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    using System;
    using System.Linq.Expressions;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

    /// <summary>
    /// Transverse grid position, shown on the horizontal axis.
    /// </summary>
    [Serializable]
    public class YPosition : PositionBase
    {
        private bool _hasYPosLine;

        #region Constructor and properties

        public YPosition() : base("YPos")
        {
        }

        public YPosition(string dynamicName) : base(dynamicName)
        {
        }

        public override string Value
        {
            get { return base.Value; }
            // Short entries are converted to the long form before storing.
            set { base.Value = FrameConversionUtils.ConvertFromShortJsToLongJs(value); }
        }

        public bool HasYPosLine
        {
            get
            {
                // Under debugging in calls of ValidationTest it seems as these are only called once
                // The UpdatePlotLines crashes during serialization due to a binding issue in the modelCore
                _hasYPosLine = true; // hack!!! Just show them all as it takes too long and they are not an issue
                return _hasYPosLine;
            }
            set
            {
                SetValue(ref _hasYPosLine, value, () => HasYPosLine);
            }
        }

        public override AxisType AxisType { get { return AxisType.Horizontal; } }

        #endregion

        #region Override methods

        public override string ToString()
        {
            return "YPosition: " + this.DynamicName + " " + this.Value;
        }
        #endregion


    }
}
