/*
 * Builds the script line that declares a beam cross-section for a stiffener profile. The profile
 * constructor takes the name from FeaModelHelper and, depending on the equivalent simplified
 * profile type, writes a BarSection, UnsymISection or LSection assignment into JsCode. Any other
 * type leaves JsCode null unless SetJsCode is called later. The string constructor only sets the
 * name, so such a section has no code until SetJsCode is used.
 */
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public class FeaSection : IFeaItem
    {
        public FeaSection(string jsName)
        {
            JsName = jsName;
        }

        public FeaSection(StiffenerProfile profile)
        {
            Profile = profile;
            // Height and web thickness are rounded to one decimal and written with an mm suffix.
            // For example, 249.96 rounds to 250 and is written as "250mm".
            var dim = profile.DimensionForXmlStorage;
            var hMM = System.Math.Round(dim.ProfileHeightInMillimeter,1).ToString();
            var wMM = System.Math.Round(dim.WebThicknessInMillimeter,1).ToString();
            JsName = FeaModelHelper.GetFeaSectionJsName(profile);

            if (profile.Property.EquivSimplifiedProfileType == ProfileType.FlatBar)
            {
                SetJsCode(JsName + " = BarSection(" + hMM + "mm, " + wMM
                          + "mm);");
            }
            if (profile.Property.EquivSimplifiedProfileType == ProfileType.WeldedTbar)
            {
                var flangeW = System.Math.Round(profile.Property.EquivFlangeWidth.Amount * 1000d, 1).ToString();
                // This is half the equivalent flange width: a flange width of 0.15 is scaled by
                // 1000 and written as 150mm, and this value becomes 75mm.
                var sfeW = System.Math.Round((profile.Property.EquivFlangeWidth.Amount * 1000d) / 2d, 1).ToString();
                var flangeT = System.Math.Round(profile.Property.EquivFlangeThick.Amount * 1000d, 1).ToString();
                SetJsCode(JsName + " = UnsymISection(" + hMM + "mm, " + wMM
                          + "mm, 0, 0, 0, " + flangeW + "mm, " + sfeW + "mm, " + flangeT + "mm );");
            }
            if (profile.Property.EquivSimplifiedProfileType == ProfileType.WeldedAngle)
            {
                var flangeW = System.Math.Round(profile.Property.EquivFlangeWidth.Amount * 1000d, 1).ToString();
                var flangeT = System.Math.Round(profile.Property.EquivFlangeThick.Amount * 1000d, 1).ToString();
                // LSection takes the flange width before the web thickness, unlike the argument
                // order used in the two other branches.
                SetJsCode(JsName + " = LSection(" + hMM + "mm, " + flangeW
                          + "mm, " + wMM + "mm, " + flangeT +"mm);");
            }
        }

        public string JsName { get; private set; }
        public string JsCode { get; private set; }
        /// <summary>
        /// Nauticus profile that is connected to the FeaSections
        /// </summary>
        public StiffenerProfile Profile { get; private set; }

        public void SetJsCode(string code)
        {
            JsCode = code;
        }
    }
}
