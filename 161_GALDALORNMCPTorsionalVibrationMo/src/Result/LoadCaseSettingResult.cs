using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// To show load case result
    /// </summary>
    public class LoadCaseSettingResult : Result
    {
        /// <summary>
        /// Constructor1
        /// </summary>
        /// <param name="resultFolder"></param>
        public LoadCaseSettingResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {

        }

        /// <summary>
        /// Get operatingMode result
        /// </summary>
        /// <param name="context"></param>
        /// <returns>result string split by new lines</returns>
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            // Returns null when there are no load case data, and then no title is added.
            var list = this.GetLoadCaseSettingResult();
            if (list != null)
            {
                // The title block is put first so it appears above the load case blocks.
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
        /// <returns>load case setting</returns>
        public override string GetResultName()
        {
            return "Load case settings";
        }

        /// <summary>
        /// This result is not available at free mode
        /// </summary>
        /// <returns></returns>
        public override bool IsResultVisiable()
        {
            if (this.Context == null)
            {
                return false;
            }
            // This is the opposite of the natural frequency page: it is shown only for a non-free
            // analysis in text form.
            if (!this.Context.IsFreeAnalysis && this.Context.IsTextResult)
            {
                return true;
            }
            return false;
        }

        #region Overrides of Result

        /// <summary>
        /// This page needs no shaft or speed selection.
        /// </summary>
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
