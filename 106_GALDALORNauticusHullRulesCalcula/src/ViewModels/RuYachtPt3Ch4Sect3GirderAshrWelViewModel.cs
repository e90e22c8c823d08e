using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Yacht rules Pt.3 Ch.4 Sect.3 girders: the inputs and results of RulesData's refresh of this section.
    /// </summary>
    public class RuYachtPt3Ch4Sect3GirderAshrWelViewModel : RuYachtSectionViewModel<RuYachtPt3Ch4Sect3GirderAshrWelModel>
    {
        protected override string[] Inputs => new[] { "mSpacing", "mUnsupportedSpan", "mPAtA", "mPAtB", "?mIsRestrainedAtA", "?mIsRestrainedAtB", "mGamma", "mRm", "mRy", "mSigmaL", "mKsp" };

        protected override string[] Results => new[] { "mMa2", "mFA", "mFB", "mMA", "mMB", "mMmax", "mSigmaLim", "mFm", "mAwA", "mAwB", "mWelA", "mWelB", "mWel" };

        public RuYachtPt3Ch4Sect3GirderAshrWelViewModel()
        {
        }

        public RuYachtPt3Ch4Sect3GirderAshrWelViewModel(RuYachtPt3Ch4Sect3GirderAshrWelModel model)
        {
            Init(model);
        }
    }
}
