/*
 * Wraps a plate thickness in millimetres and builds its GeniE Thickness statement, named by
 * FeaModelHelper unless a name is given.
 */
namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaProperties
{
    public class FeaThickness: IFeaItem
    {
        public string JsName { get; private set; }

        public string JsCode { get; private set; }
        public double ValueInMM { get; private set; }

        public FeaThickness(double valueInMM, string name = "")
        {
            ValueInMM = valueInMM;
            SetJsName(name);
            SetJsCode();
        }

        private void SetJsName(string name)
        {
            // Only the empty string selects a generated name; e.g. 12.5 mm gives JsName followed
            // by = Thickness(12.5mm);
            if (name == "")
            {
                JsName = FeaModelHelper.GetGeniEThicknessJsName(ValueInMM);
            }
            else
            {
                JsName = name;
            }
        }
        private void SetJsCode()
        {
            JsCode = JsName + " = Thickness(" + ValueInMM.ToString() + "mm);";
        }
    }
}
