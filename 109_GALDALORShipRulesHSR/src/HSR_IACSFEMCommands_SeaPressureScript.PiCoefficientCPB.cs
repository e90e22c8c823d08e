using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using GRAPI;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.HSR
{
    partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        // Get the cargo hold pressure coefficients b's and CPB for a specific position (vertically) on the ship side-shell
        void GetPiCoefficientCPB(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue, out double b1, out double b2, out double b3, out double b4, out double b5, out double CPB)
        {
            //GP 5.8.5 #2 If the pressure coefficients calculated above are not satisfactory, direct calculations according to Pt.5 Ch.3 Sec.4 [11.2.1] to [11.2.5] are then used as the basis.

            dynamic b_coefficients = ruleClient.Rules.b_coeff_OK;
            // Members are bound at run time, so a misspelt name fails only when this runs.
            b_coefficients.posEnum = pressureCoeff;
            b_coefficients.rlsdef = rlsdef;

            // The same flag picks the assessment type for both rule objects, so b1 to b5 and CPB
            // always belong to one assessment.
            if (isForFatigue)
            {
                b_coefficients.assessment = this.ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                b_coefficients.assessment = this.ruleClient.Enums.AssessmentType.Strength;
            }
            // The coefficients are read only after position, rule definition and assessment type
            // are all set, so any new input has to be assigned above this point.
            b1 = b_coefficients.b1;
            b2 = b_coefficients.b2;
            b3 = b_coefficients.b3;
            b4 = b_coefficients.b4;
            b5 = b_coefficients.b5;

            //GP 5.8.5 #4 when the design is based on direct pressure calculations (i.e., when the piping option is not used and all
            //pressure coefficients work out satisfactory), the pressure coefficient CPB in Pt.5 Ch.3 Sec.4 [11.2.6] is to be taken equal to 0.0.
            dynamic CPB_OK = ruleClient.Rules.CPB_OK;
            // Unlike the b coefficients, CPB also needs the hull model and the shared common and
            // design-load data.
            CPB_OK.shipHM = shipHM;
            CPB_OK.rlsdef = rlsdef;
            // Pass the same position as for b1 to b5 so the pressure factor matches the
            // coefficients returned with it.
            CPB_OK.pressCoeffPos = pressureCoeff;
            CPB_OK.HSRCommon = HSRCommon;
            CPB_OK.HSRDesignLoads = HSRDesignLoads;
            if (isForFatigue)
            {
                CPB_OK.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                CPB_OK.assessment = ruleClient.Enums.AssessmentType.Strength;
            }

            CPB = CPB_OK.CPB;
        }
    }
}
