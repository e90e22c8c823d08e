/*
 * Produces the text report of natural frequencies and mode shapes, one block per mass shaft, for
 * free analysis in text mode. GetTextResult takes the inertia elements of the current data model
 * and all relative deflections, read through a separate RelativeDeflectionResult on the same
 * result folder. It passes both, with a column header, to the base GetModeShapeRelavantResult and
 * then puts a title block first. GetDescriptionData supplies each element's description column,
 * cut to 14 characters, and the result needs neither a shaft nor a speed selection.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// To show natural frequency result
    /// </summary>
    public class NaturalFrequencyResult : Result
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultFolder">result folder path</param>
        public NaturalFrequencyResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {

        }

        /// <summary>
        /// Get text result.Each (mass shaft) as a block
        /// </summary>
        /// <param name="context"></param>
        /// <returns>text result</returns>
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            IList<Element> elements = TvcDataModel.Current.GetElements<Inertia>();
            // Constructing this object already reads and caches the deflection data, so
            // GetAllRelativeDeflections only splits it into one list per mode, or returns an empty
            // list when there is no data.
            RelativeDeflectionResult reladefRst = new RelativeDeflectionResult(this.ResultFolder, context);
            List<List<double>> relativeDeflections = reladefRst.GetAllRelativeDeflections();

            var list = this.GetModeShapeRelavantResult(elements, relativeDeflections, "Node no.      Description\n");
            if (list != null)
            {
                // The title block has empty content and goes at index 0, so it comes before every
                // mode block; a null list is returned without one.
                list.Insert(0, new TextResultBlock()
                {
                    Title = GetTextResultTitle(context, true, this.GetResultName().ToUpper()),
                    Content = string.Empty
                });
            }
            return list;
        }

        /// <summary>
        /// Get result name
        /// </summary>
        /// <returns>result name string </returns>
        public override string GetResultName()
        {
            return "Natural frequencies and mode shapes";
        }

        /// <summary>
        /// Get header description data 
        /// </summary>
        /// <param name="element">element</param>
        /// <returns>description string</returns>
        protected override string GetDescriptionData(Element element)
        {
            string description = element.Description ?? string.Empty;
            // E.g. "Flywheel front side" (19 characters) becomes "Flywheel front"; shorter or
            // empty descriptions pass through unchanged, and a null one becomes empty.
            if (!string.IsNullOrEmpty(description) && description.Length > 14)
            {
                description = description.Substring(0, 14);
            }
            return description;
        }

        /// <summary>
        /// This result is available only for free mode
        /// </summary>
        /// <returns></returns>
        public override bool IsResultVisiable()
        {
            // The data is checked before the context, so a result folder without natural
            // frequencies is hidden in every mode.
            if (this.IsArrayEmpty(GetNaturalFrequencies()))
            {
                return false;
            }
            if (this.Context == null)
            {
                return false;
            }
            if (this.Context.IsFreeAnalysis && this.Context.IsTextResult)
            {
                return true;
            }
            return false;
        }

        #region Overrides of Result

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }

        #endregion
    }
}
