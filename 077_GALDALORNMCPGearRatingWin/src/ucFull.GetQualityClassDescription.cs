using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using Model = GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// Returns the accuracy-grade standard text for the shown gear. Cylindrical gears fall back
        /// to ISO 1328-1 (1995) for any calculation standard other than Iso at the 2019
        /// edition or later.
        /// </summary>
        private string GetQualityClassDescription()
        {
            var qulalityClassDescription = "Specified grades of accuracy according to ISO 1328-1 (1995)";
            if (_output.IsCylGear)
            {
                if (_data.CalculationStandard == Model.CalculationStandard.Obbebex)
                {
                    qulalityClassDescription = "Specified grades of accuracy according to ISO 1328-1 (1995)";
                }
                else if (_data.CalculationStandard == Model.CalculationStandard.Iso)
                {
                    // Compared as integers, so any edition enumerated at or above
                    // Edition2019 also selects the 2013 text.
                    qulalityClassDescription = ((int)_data.ISO6336RuleVersion >= (int)Model.ISO6336RuleVersion.Edition2019)
                        ? "Specified grades of accuracy according to ISO 1328-1 (2013)"
                        : "Specified grades of accuracy according to ISO 1328-1 (1995)";
                }
            }
            else //bevel gear
            {
                // Only Obbebex picks DIN 3965; the other calculation standard,
                // Iso, picks ISO 17485.
                qulalityClassDescription = _data.CalculationStandard == Model.CalculationStandard.Obbebex ?
                "Specified grades of accuracy according to DIN 3965 teil 2 (1986)"
                : "Specified grades of accuracy according to ISO 17485 (2006)";
            }

            return qulalityClassDescription;
        }
    }
}
