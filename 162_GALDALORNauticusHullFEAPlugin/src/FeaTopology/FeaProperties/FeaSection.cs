using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using System;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaProperties
{
    public class FeaSection: IFeaItem
    {
        public string JsName { get; private set; }
        public string JsCode { get; private set; }

        /// <summary>
        /// Sets only the name; JsCode stays null until SetJsCode is called.
        /// </summary>
        public FeaSection(string jsName)
        {
            JsName = jsName;
        }

        public FeaSection(StiffenerProfile profile)
        {
            DimensionBaseImplementation dimensionForXmlStorage = profile.DimensionForXmlStorage;
            string d = Math.Round(dimensionForXmlStorage.ProfileHeightInMillimeter, 1).ToString();
            string t = Math.Round(dimensionForXmlStorage.WebThicknessInMillimeter, 1).ToString();
            JsName = FeaModelHelper.GetFeaSectionJsName(profile);

           
            // Only BAR, TBULB and ANGLE produce code; any other type leaves JsCode null.
            if (profile.Property.EquivSimplifiedProfileType == ProfileType.BAR)
            {
                SetJsCode(JsName + " = BarSection(" + d + "mm, " + t + "mm);");
                return;
            }   
            if (profile.Property.EquivSimplifiedProfileType == ProfileType.TBULB)
            {
                string b = Math.Round(profile.Property.EquivFlangeWidth.Amount * 1000.0, 1).ToString();
                // Example: a flange width of 0.1 gives b = 100 and b1 = 50, passed after three
                // zeros in the UnsymISection call.
                string b1 = Math.Round(profile.Property.EquivFlangeWidth.Amount * 1000.0 / 2.0, 1).ToString();
                string ft = Math.Round(profile.Property.EquivFlangeThick.Amount * 1000.0, 1).ToString();
                SetJsCode(JsName + " = UnsymISection(" + d + "mm, " + t + "mm, 0, 0, 0, " + b + "mm, " + b1  + "mm, " + ft + "mm )" + ";");
                return;
            }
            if (profile.Property.EquivSimplifiedProfileType == ProfileType.ANGLE)
            {
                string b = Math.Round(profile.Property.EquivFlangeWidth.Amount * 1000.0, 1).ToString();
                string ft = Math.Round(profile.Property.EquivFlangeThick.Amount * 1000.0, 1).ToString();
                SetJsCode(JsName + " = LSection(" + d + "mm, " + b + "mm, " + t + "mm, " + ft + "mm);");
                return;
            }
        }

        /// <summary>
        /// The only way to set JsCode from outside, such as for a section built from a name alone.
        /// </summary>
        public void SetJsCode(string code)
        {
            JsCode = code;
        }
    }
}
