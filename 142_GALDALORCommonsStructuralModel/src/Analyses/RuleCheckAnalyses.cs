/*
 * Base for analyses placed at a frame position. The position string is normalized and, when the
 * workspace holds a FrameTable, evaluated to a canonical string and a cached millimetre value. It
 * also carries the calculation state, namely the result, capacity model and Calculated flag, which
 * ClearCalculation resets. Subclasses override its virtual hooks to list and copy their analyses.
 */
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class RuleCheckAnalyses : PluginModelBase
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        private string _positionString;
        public string PositionString
        {
            get { return _positionString; }
            set
            {
                // The FrameTable is looked up before the value is normalized. Without one, the
                // normalized text is stored as is and the cached millimetre value is left
                // unchanged.
                var frameTable = GetWorkspace()?.Children?.OfType<FrameTable>().FirstOrDefault();
                value = FrameExpression.ConvertFrToHash(value);
                value = FrameUtils.FrameExpressionToFrame(value);

                if (frameTable == null)
                {
                    _positionString = value;
                    return;
                }
                if(frameTable.TryEvaluateXPosString(value, out string tmpString, out var xPosInmm, out var xPosFrame))
                {                           
                    // When the canonical string matches the current one nothing is stored, so the
                    // cached millimetre value is not refreshed either.
                    if (this.PositionString != tmpString)
                    {
                        SetValue(ref this._positionString, tmpString, () => this.PositionString);
                        this._xPosInmm = xPosInmm;
                    }
                }
                else
                {
                    _positionString = value;
                    // Positive infinity marks a position the frame table could not evaluate;
                    // XPositionInmm then returns it rather than trying again.
                    _xPosInmm       = double.PositiveInfinity;
                }
            }
        }

        /// <summary>
        /// Null means not evaluated yet; the getter fills it on first read.
        /// </summary>
        private double? _xPosInmm;

        [XmlIgnore]
        public double XPositionInmm
        {
            get
            {
                if (!_xPosInmm.HasValue)
                {
                    var frameTable = GetWorkspace()?.Children?.OfType<FrameTable>().FirstOrDefault();
                    if (frameTable != null)
                    {
                        if (frameTable.TryEvaluateXPosString(this.PositionString, out var tmpString, out var xPosInmm, out var xPosFrame))
                        {
                            _xPosInmm = xPosInmm;
                            return _xPosInmm.Value;
                        }
                        // A failed evaluation returns 0 without caching, so the next read tries
                        // again. With no FrameTable and no cached value, the result is also 0.
                        return 0;
                    }
                }
                return _xPosInmm.GetValueOrDefault();  
            }
        }

        public string PositionExpression
        {
            get
            {
                return FrameUtils.FrameToFrameExpression(PositionString);
            }
        }
        [XmlIgnore]
        public AnalysisResult AnalysisResult { get; set; }
        [XmlIgnore]
        public ICapacityModel CapacityModel { get; set; }
        [XmlIgnore]
        public bool Calculated { get; set; }
        public void ClearCalculation(bool iAll = true)
        {
            Calculated = false;
            if (iAll)
            {
                // Disposing drops the result's link to its job. With iAll false, only the
                // Calculated flag is reset and the result is kept.
                AnalysisResult?.Dispose();
                AnalysisResult = null;
            }
        }
        public virtual IEnumerable<CrossSectionAnalysis> AsEnumerable()
        {
            // The base returns null, so callers must handle null for subclasses that do not
            // override it, such as PanelAnalyses and PlateAnalyses.
            return null;
        }

        public virtual void CopyPropertiesFrom(RuleCheckAnalyses fromAnalyses)
        {
        }

        [XmlIgnore]
        public ProfilePlot ProfilePlot { get; set; }

        [XmlIgnore]
        public bool IsReadOnly { get; set; }
    }
}
