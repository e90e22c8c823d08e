/*
 * Builds the text-only report for the allowable time passing BSR result. It takes the block list
 * from GetAllowableTimePassingRsrResult, puts a title block with empty content in front, and
 * offers the result only for non-free analyses in text mode.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    class AllowableTimePassingBSR : Result
    {
        public AllowableTimePassingBSR(string resultFolder, IResultContext context) : base(resultFolder, context)
        {            
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            var results = GetAllowableTimePassingRsrResult();
            // A null list is passed through unchanged, so the caller gets null rather than a lone
            // title block.
            if (results != null)
            {
                results.Insert(0, 
                        new TextResultBlock
                        {
                            Title = GetTextResultTitle(context, true, GetResultName().ToUpper()),
                            Content = string.Empty
                        });
            }

            return results;
        }

        public override string GetResultName()
        {
            return "Allowable time passing BSR";
        }

        public override bool IsResultVisiable()
        {
            if (Context == null)
                return false;

            // Shown only when a context exists, the analysis is not free and text mode is active;
            // chart mode hides it.
            if (!Context.IsFreeAnalysis && Context.IsTextResult)
                return true;

            return false;
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }
    }
}
