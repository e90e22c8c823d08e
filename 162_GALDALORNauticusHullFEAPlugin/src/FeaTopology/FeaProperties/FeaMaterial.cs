/*
 * Holds a linear material for the FEA model and builds, once per instance, the GeniE script
 * statement that defines it under JsName. Yield, density, Young's modulus and an optional tensile
 * strength come from the caller or from a ship data Material. Poisson's ratio, thermal expansion
 * and damping are fixed text and are written as is.
 */
using System.Globalization;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaProperties
{
    public class FeaMaterial: IFeaItem
    {
        public string JsName { get; private set; }
        public string JsCode { get; private set; }
        public int NhId { get; set; }

        public double Yield { get; private set; }
        public double Young { get; private set; }
        public double Density { get; private set; }
        public double Tensile { get; private set; }

        /// <summary>
        /// These three are stored as ready-made script text with their units, so they are appended
        /// without any number formatting.
        /// </summary>
        private readonly string Poisson = "0.3";
        private readonly string Thermal = "1.2e-005 delC^-1";
        private readonly string Damping = "3e-5 N*s/mm";

        /// <summary>
        /// Density defaults to 7.85 tonne/m^3 and Young's modulus to 206000 MPa; with
        /// autoScriptName the name goes through FeaModelHelper, otherwise it is used unchanged.
        /// </summary>
        public FeaMaterial(string name, double yieldInMPa, double tensile, int nhId, bool autoScriptName, double densityInTonneM3 = 7.85, double youngInMPa = 206000)
        {
            if (autoScriptName)
            {
                JsName = FeaModelHelper.GetGenieMaterialJsName(name);
            }
            else
            {
                JsName = name;
            }

            Yield = yieldInMPa;
            NhId = nhId;
            Density = densityInTonneM3;
            Young = youngInMPa;
            Tensile = tensile;
            // JsCode is built once here, and since the values it uses have private setters it
            // cannot drift from them later.
            SetJsCode();
        }

        private void SetJsCode()
        {
            // Yield, density and Young's modulus are written with the invariant culture,
            // so the script always uses a dot as decimal separator.
            JsCode = JsName + " = MaterialLinear(" + Yield.ToString(CultureInfo.InvariantCulture) + " MPa, " + Density.ToString(CultureInfo.InvariantCulture) + " tonne/m^3, " + Young.ToString(CultureInfo.InvariantCulture) + " MPa, " + Poisson + ", " + Thermal + ", " + Damping;
            // A zero tensile leaves the argument out, e.g. yield 355 with the defaults gives
            // MaterialLinear(355 MPa, 7.85 tonne/m^3, 206000 MPa, 0.3, 1.2e-005 delC^-1, 3e-5
            // N*s/mm);
            if (Tensile == 0)
            {
                JsCode = JsCode + ");";
            }
            else
            {
                JsCode = JsCode + ", " + Tensile.ToString(CultureInfo.InvariantCulture) + " MPa);";
            }
        }

        /// <summary>
        /// Tensile and NhId keep their default of 0, so this script never has a tensile argument,
        /// and the name always goes through FeaModelHelper.
        /// </summary>
        public FeaMaterial(Material nhMaterial)
        {
            JsName = FeaModelHelper.GetGenieMaterialJsName(nhMaterial.Name);
            Yield = nhMaterial.Yield;
            Density = nhMaterial.Density;
            Young = nhMaterial.ModulusElasticity;
            SetJsCode();
        }
    }
}
