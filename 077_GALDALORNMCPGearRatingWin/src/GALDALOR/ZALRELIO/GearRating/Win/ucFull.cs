using System.Windows.Forms;
using GALDALOR.ZALRELIO.Common.Win;
using GALDALOR.ZALRELIO.GearRating.Model;
using Model = GALDALOR.ZALRELIO.GearRating.Model;

namespace GALDALOR.ZALRELIO.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// Returns the accuracy-grade standard text for the shown gear. Cylindrical gears fall back
        /// to ISO 1328-1 (1995) for any calculation standard other than ISO6336_New at the 2013
        /// edition or later.
        /// </summary>
        private string GetQualityClassDescription()
        {
            var qulalityClassDescription = "Specified grades of accuracy according to ISO 1328-1 (1995)";
            if (_output.IsCylGear)
            {
                if (_data.CalculationStandard == Model.CalculationStandard.ISO6336)
                {
                    qulalityClassDescription = "Specified grades of accuracy according to ISO 1328-1 (1995)";
                }
                else if (_data.CalculationStandard == Model.CalculationStandard.ISO6336_New)
                {
                    // Compared as integers, so any edition enumerated at or above
                    // ISO6336_Edition2013 also selects the 2013 text.
                    qulalityClassDescription = ((int)_data.ISO6336RuleVersion >= (int)Model.ISO6336RuleVersion.ISO6336_Edition2013)
                        ? "Specified grades of accuracy according to ISO 1328-1 (2013)"
                        : "Specified grades of accuracy according to ISO 1328-1 (1995)";
                }
            }
            else //bevel gear
            {
                // Only ISO6336 picks DIN 3965; every other calculation standard, including
                // ISO6336_New, picks ISO 17485.
                qulalityClassDescription = _data.CalculationStandard == Model.CalculationStandard.ISO6336 ?
                "Specified grades of accuracy according to DIN 3965 teil 2 (1986)"
                : "Specified grades of accuracy according to ISO 17485 (2006)";
            }

            return qulalityClassDescription;
        }
    }
}
