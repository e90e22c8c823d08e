using System.ComponentModel;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Rule edition to apply. Each value carries both ParameterDescription and Description with the
    /// same text, so an edit to one should be matched in the other.
    /// </summary>
    public enum RuleVersionEnum
    {
        [ParameterDescription(DisplayName = "Edition July 2019")]
        [Description("Edition July 2019")]
        Edition2019July = 0,
        [ParameterDescription(DisplayName = "Edition July 2021")]
        [Description("Edition July 2021")]
        Edition2021July = 1,
        [ParameterDescription(DisplayName = "Edition July 2025")]
        [Description("Edition July 2025")]
        Edition2025July = 2,
        /// <summary>
        /// Rule versions of files older than the editions; numbered below them so that every
        /// ordering test takes them as older rules.
        /// </summary>
        RULE_VERSION_3_1 = -2,
        RULE_VERSION_3_2 = -1
    }
}
