/*
 * Represents one plate thickness in millimetres and builds the script statement defining it when
 * constructed. The name is the caller's, or is derived from the value when none is given, so the
 * name must be set before JsCode is built.
 */
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    /// <summary>
    /// Reppresents a thickness property within an FeaModel.
    /// in Genie terms this is a simple thickness property, not a thickness-profile.
    /// </summary>
    public class FeaThickness : IFeaItem
    {
        #region Properties
        public string JsName { get; private set; }
        public string JsCode { get; private set; }

        public double ValueInMM { get; private set; }
        #endregion Properties

        #region Constructor
        public FeaThickness(double valueInMM, string name = "")
        {
            this.ValueInMM = valueInMM;
            SetJsName(name);    
            SetJsCode();
        }
        #endregion Constructor

        private void SetJsName(string name)
        {
            if (name == "")
            {
                this.JsName = FeaModelHelper.GetGeniEThicknessJsName(ValueInMM);
                return;
            }
            this.JsName = name;
           
        }

        private void SetJsCode()
        {
            // Invariant culture keeps a dot as the decimal separator, and "0.##" keeps at most two
            // decimals, so 12.5 gives "12.5mm" and 10 gives "10mm".
            this.JsCode = this.JsName + " = Thickness(" + this.ValueInMM.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "mm);";
        }
    }
}
