/*
 * Produces the engine firing status as text: GetTextResult takes the block list from the base
 * GetOverviewResult and, if it is not null, puts a title block with empty content first. The
 * result is shown only when a context exists, the analysis is not free and text output is
 * selected, and it needs neither a shaft nor a speed selection.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// To show overview result
    /// </summary>
    public class OverviewResult : Result
    {
        /// <summary>
        /// Constructor1
        /// </summary>
        /// <param name="resultFolder"></param>
        public OverviewResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {

        }

        /// <summary>
        /// Get overview result
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Overview result as string,split by new line</returns>
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            var list = this.GetOverviewResult();
            // A null list is returned unchanged, without a title block.
            if (list != null)
            {
                list.Insert(0,new TextResultBlock()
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
        /// <returns>result name</returns>
        public override string GetResultName()
        {
            return "Engine firing status";
        }

        #region Overrides of Result

        public override bool IsResultVisiable()
        {
            if (this.Context == null)
            {
                return false;
            }
            // The opposite analysis condition to natural frequencies: non-free analysis only, and
            // never as a chart.
            if (!this.Context.IsFreeAnalysis && this.Context.IsTextResult)
            {
                return true;
            }
            return false;
        }

        #endregion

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
