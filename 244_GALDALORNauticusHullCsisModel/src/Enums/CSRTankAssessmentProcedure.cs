/*
 * Gives short labels for CSRTankAssessmentProcedureEnum values and a list of numbered entries
 * built from them. ShortText maps a procedure to text such as "SA HGSL, Mid". DataSource wraps
 * four of those labels in CSRTankAssessmentProcedureEntry objects, each paired with a literal key.
 * A fresh list is returned on each read.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Holds one integer procedure key with its label. Both properties are settable after
    /// construction.
    /// </summary>
    public class CSRTankAssessmentProcedureEntry
    {
        private int _assessmentProcedure;
        private string _displayString;

        public CSRTankAssessmentProcedureEntry(int assessmentProcedure, string displayString)
        {
            _assessmentProcedure = assessmentProcedure;
            _displayString = displayString;
        }

        public int AssessmentProcedure
        {
            get { return _assessmentProcedure; }
            set { _assessmentProcedure = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class CSRTankAssessmentProcedure
    {
        static public string ShortText(CSRTankAssessmentProcedureEnum type)
        {
            // The default covers values with no case, so the result is never null.
            string retVal = "<undefined>";
            switch (type)
            {
                case CSRTankAssessmentProcedureEnum.Undefined: retVal = "<undefined>"; break;
                case CSRTankAssessmentProcedureEnum.StrengthAssessmentMid: retVal = "SA, Mid"; break;
                case CSRTankAssessmentProcedureEnum.StrengthAssessmentHGSLAft: retVal = "SA HGSL, Aft"; break;
                case CSRTankAssessmentProcedureEnum.StrengthAssessmentHGSLMid: retVal = "SA HGSL, Mid"; break;
                case CSRTankAssessmentProcedureEnum.StrengthAssessmentHGSLFwd: retVal = "SA HGSL, Fwd"; break;
                case CSRTankAssessmentProcedureEnum.HopperFatigue: retVal = "Hopper fatigu"; break;
            }
            return retVal;
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Only the four strength-assessment procedures are listed, keyed 1 to 4 by
                // position. Undefined and HopperFatigue get text from ShortText but have no entry
                // here, so a list built from this property cannot select them.
                return new System.Collections.ArrayList()
                {
                    new CSRTankAssessmentProcedureEntry(1, ShortText(CSRTankAssessmentProcedureEnum.StrengthAssessmentMid)),
                    new CSRTankAssessmentProcedureEntry(2, ShortText(CSRTankAssessmentProcedureEnum.StrengthAssessmentHGSLAft)),
                    new CSRTankAssessmentProcedureEntry(3, ShortText(CSRTankAssessmentProcedureEnum.StrengthAssessmentHGSLMid)),
                    new CSRTankAssessmentProcedureEntry(4, ShortText(CSRTankAssessmentProcedureEnum.StrengthAssessmentHGSLFwd))
                };
            }
        }
    }
}
