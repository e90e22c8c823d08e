using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public class FeaMaterial : IFeaItem
    {
        public string JsName { get; private set; }

        public string JsCode { get; private set; }

        public int NhId { get; set; }

        public double Yield { get; private set; } //Nh: MPa

        public double Young { get; private set; } //in MPa

        public double Density { get; private set; } //in tonne/m^3

        public double Tensile { get; private set; }

        private readonly string Poisson = "0.3";

        //I don't know in what strange unit /°C appears but that's the correct unit.
        private readonly string Thermal = "1.2e-005 delC^-1"; 

        private readonly string Damping = "3e-5 N*s/mm";

        public FeaMaterial(string name, double yieldInMPa, double tensile, int nhId, bool autoScriptName, double densityInTonneM3 = 7.85, double youngInMPa = 2.06e5)
        {
            // With autoScriptName the helper derives the script name from the given name;
            // otherwise the name is used verbatim and must already be a valid script identifier.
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

            SetJsCode();
        }

        public FeaMaterial(Material nhMaterial)
        {
            JsName = FeaModelHelper.GetGenieMaterialJsName(nhMaterial.Name);
            Yield = nhMaterial.Yield;
            NhId = nhMaterial.mId;

            // The source density is divided by 1000 to give tonne/m^3, e.g. 7850 becomes 7.85.
            Density = nhMaterial.Density / 1000.0;
            Young = nhMaterial.ModulusElasticity;
            Tensile = nhMaterial.TensileStrength;

            SetJsCode();
        }

        private void SetJsCode()
        {
            //FEA note in Genie:
            //param 3: [sigma_y] Specified yield stress.
            //param 4: [rho] Specified mass density.
            //param 5: [E] Specified Young's modulus.
            //param 6: [nu] Specified Poisson's ratio.
            //param 7: [alpha] Specified coefficient of thermal expansion.
            //param 8: [eta] Specified critical damping fraction.
            //param 9 : [alpha_u] Specified ultimate strain at failure, default is 0.
            JsCode = JsName + " = MaterialLinear(" + Yield.ToString("0.#", CultureInfo.InvariantCulture) + " MPa, " +
                Density.ToString("0.#######", CultureInfo.InvariantCulture) + " tonne/m^3, " + Young.ToString("0.#", CultureInfo.InvariantCulture) + " MPa, " + Poisson + ", " + Thermal + ", " + Damping;

            // A tensile value of exactly zero leaves out the optional ultimate-strength argument,
            // so the call ends after the damping value.
            if (Tensile == 0)
            {
                JsCode = JsCode + ");";
            }
            else
            {
                JsCode = JsCode + ", " + Tensile.ToString("0.#", CultureInfo.InvariantCulture) + " MPa);";
            }
        }
    }
}
