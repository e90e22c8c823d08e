/*
 * Runs buckling and ultimate-capacity calculations through PulsCommando for two kinds of panel:
 * unstiffened plates held in a U3Element and stiffened panels held in an S3Element. Each public
 * method reads geometry, material, loads and imperfection amplitudes from the element passed by
 * ref. It fills in default imperfections when UserImperfections is 0, calls the matching
 * PulsCommando routine, and writes load-factor-scaled stresses, usage factors, requirement checks
 * and error and warning codes back onto that same element. The extended variants also hand back
 * two-dimensional result fields, which are reordered through SwapIndex. Any exception inside the
 * calculation block is logged to the errorList together with a dump of the inputs, then raised
 * again as a FatalTaskExecutionException.
 */
namespace GALDALOR.ShipRules.Common.Puls
{
    /// <summary>
    /// Holds no fields, so no state is kept between calls. Each method builds its own PulsCommando
    /// and works only on the element and the errorList it is given.
    /// </summary>
    public class HelpPulsCapacityModels
    {
        /// <summary>
        /// Unstiffened plate check without result fields. The element is both input and output: it
        /// may have ImperfectionPlate overwritten with a default, and after the call it carries
        /// UC*, BS* and LEB* stresses, usage factors, slenderness and aspect-ratio checks, and the
        /// error and warning codes. A failure inside the call is logged to errorList and rethrown
        /// as FatalTaskExecutionException, so callers only see a normal return when the result
        /// fields have been written.
        /// </summary>
        public void ComputeU3(ref U3Element U3Plate, ref Weldetec.TaskExecution.RuleErrorList errorList)
        {
            // A new calculator instance is made per call, so nothing from an earlier plate carries
            // over.
            PulsCommando myCommando = new PulsCommando();
            double rBoundCondUpper, rBoundCondLower, rBoundCondLeft, rBoundCondRight;
            // The four edge values are worked out before the inputs are gathered. They are passed
            // to the calculation in left, right, upper, lower order, which differs from the out
            // order used here.
            SetRotationalBoundaryConditions(U3Plate, out rBoundCondUpper, out rBoundCondLower, out rBoundCondLeft, out rBoundCondRight);              // sets rotational boundary conditions used by PULS

            // local variable declarations
            double LA, LB, T, LP1, rSig10A_1, rSig10B_1, rSig20A_1, rSig20B_1, rTau12_1, rSig10A_2, rSig10B_2, rSig20A_2, rSig20B_2, rTau12_2, E, NY, SIGF;
            int iLinearCalculation, iMembraneBound;
            // The in-plane support code is passed through unchanged as iMembraneBound. It is not
            // mapped the way the rotational supports are.
            iMembraneBound = U3Plate.InPlaneSupport;                   // sets the boundary condition for the inplane stress/strain

            // initialise input parameters
            T = U3Plate.PlateThickness;
            LA = U3Plate.PlateLength;
            LB = U3Plate.PlateWidth;
            E = U3Plate.EModulus;
            NY = U3Plate.PoissonsRatio;
            SIGF = U3Plate.YieldStressPlate;


            // set stress and pressure components
            rSig10A_2 = U3Plate.Sigma12;
            // The element's names and the local names cross over: Sigma12 feeds rSig10A_2 and
            // Sigma11 feeds rSig10B_2. The result block crosses them back, so UCSigma11 is built
            // from rSig10B_2, which means it is still Sigma11 scaled.
            rSig10B_2 = U3Plate.Sigma11;
            rSig20A_2 = U3Plate.Sigma21;
            rSig20B_2 = U3Plate.Sigma22;
            rTau12_2 = U3Plate.Tau12;
            LP1 = U3Plate.Pressure;

            // Taken straight from the element. This method does not check or change it.
            iLinearCalculation = U3Plate.LinearCalculation;

            // The first stress set (suffix _1) is zeroed here. Only the second set, which comes
            // from the element, carries load into the calculation.
            rSig10A_1 = 0.0;
            rSig10B_1 = 0.0;
            rSig20A_1 = 0.0;
            rSig20B_1 = 0.0;
            rTau12_1 = 0.0;

            // initialise output variables
            int iErrorCode = 0;
            int iMessageCode = 0;
            // The requirement flags start as eNotOK. If the call throws before assigning them, the
            // catch block logs that value.
            PEnumStatus bPlateSlendernessReq = PEnumStatus.eNotOK;
            PEnumStatus bAspectRatio = PEnumStatus.eNotOK;
            double rPlateSlendernessReq = 0.0;              // plate slenderness requirement
            double rPlateSlendernessActual = 0.0;           // actual plate slenderness
            double rAspectRatioReq = 0.0;
            double rAspectRatioActual = 0.0;

            double localEigenvalue = 0.0;
            double ultimateLoadFactor = 0;
            double buckStrengthLoadFactor = 0;


            // When the user has not given imperfections, the default amplitude is the shorter
            // plate side divided by 200. For example, LA = 2400 and LB = 800 gives 800 / 200 =
            // 4.0. The value is written back onto the element, so the caller sees it afterwards.
            if (U3Plate.UserImperfections == 0)
            {
                // overall geometric imperfection according to rule rule 2.4.1.1, set factor "ult_void_ratio" in PULS ini file to e0 = 0.5%
                if (LB < LA)
                {
                    // The test is strict. When LB equals LA the else branch runs, and LA / 200
                    // gives the same number.
                    U3Plate.ImperfectionPlate = LB / 200.0;
                }
                else
                {
                    // Reached when LA is the shorter side or the two sides are equal.
                    U3Plate.ImperfectionPlate = LA / 200.0;
                }
            }

            // design parameters specified in a // or 90 deg diretion Stresses are positive in positive pressure direction
            double rImpP = U3Plate.ImperfectionPlate;           // maximum amplitude of imperfection of the plate (user-specified amplitude), [mm]

            // The element's PurePressure value is read but then always replaced by the stress test
            // below. In this method the flag depends only on the applied stresses.
            int iPurePressure = U3Plate.PurePressure;

            double tolerance = 0.00001;
            // If any of the five applied stress components exceeds 1e-5 in magnitude, the case is
            // a combined load (0). Otherwise it is pure pressure (1). For example, all stresses at
            // 0 with a pressure load gives iPurePressure = 1.
            if ((System.Math.Abs(rSig10B_2) > tolerance) || (System.Math.Abs(rSig10A_2) > tolerance) || (System.Math.Abs(rSig20A_2) > tolerance) || (System.Math.Abs(rSig20B_2) > tolerance) || (System.Math.Abs(rTau12_2) > tolerance))
                iPurePressure = 0;
            else
                iPurePressure = 1;

            try
            {
                // Every input is passed by ref and the result values come back through out
                // parameters. iErrorCode and iMessageCode are ref, so the zeros set above are what
                // the callee sees on entry.
                myCommando.Calculate_U3_Steel(ref iLinearCalculation, ref rBoundCondLeft, ref rBoundCondRight, ref rBoundCondUpper, ref rBoundCondLower,
               ref LA, ref LB, ref T, ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2,
               ref rTau12_2, ref E, ref NY, ref SIGF, ref rImpP, ref iPurePressure, ref iMembraneBound, out bPlateSlendernessReq, out rPlateSlendernessReq, out rPlateSlendernessActual, out bAspectRatio, out rAspectRatioReq,
               out rAspectRatioActual, ref iErrorCode, ref iMessageCode, out localEigenvalue, out ultimateLoadFactor, out buckStrengthLoadFactor);

                // Only a zero error code lets the load factors be used. Any other code takes the
                // else branch, which clears the result stresses.
                if (iErrorCode == 0)
                {
                    // Each capacity stress is the applied component times the ultimate load
                    // factor. For example, Sigma11 = 100 with a factor of 1.5 gives UCSigma11 =
                    // 150.
                    U3Plate.UCSigma11 = rSig10B_2 * ultimateLoadFactor;
                    U3Plate.UCSigma12 = rSig10A_2 * ultimateLoadFactor;
                    U3Plate.UCSigma21 = rSig20A_2 * ultimateLoadFactor;
                    U3Plate.UCSigma22 = rSig20B_2 * ultimateLoadFactor;
                    U3Plate.UCTau12 = rTau12_2 * ultimateLoadFactor;
                    // The usage factor is the inverse of the load factor. For example, a factor of
                    // 1.25 gives a usage of 0.8. A zero or negative factor gives 0.0 and so avoids
                    // dividing by zero.
                    if (ultimateLoadFactor > 0.0)
                    {
                        U3Plate.UCUsageFactor = 1.0 / ultimateLoadFactor;
                    }
                    else
                    {
                        U3Plate.UCUsageFactor = 0.0;
                    }

                    // The buckling-strength results follow the same pattern as the ultimate ones,
                    // but use buckStrengthLoadFactor.
                    U3Plate.BSSigma11 = rSig10B_2 * buckStrengthLoadFactor;
                    U3Plate.BSSigma12 = rSig10A_2 * buckStrengthLoadFactor;
                    U3Plate.BSSigma21 = rSig20A_2 * buckStrengthLoadFactor;
                    U3Plate.BSSigma22 = rSig20B_2 * buckStrengthLoadFactor;
                    U3Plate.BSTau12 = rTau12_2 * buckStrengthLoadFactor;
                    if (buckStrengthLoadFactor > 0.0)
                    {
                        U3Plate.BSUsageFactor = 1.0 / buckStrengthLoadFactor;
                    }
                    else
                    {
                        U3Plate.BSUsageFactor = 0.0;
                    }

                    // For pure pressure, we used to assign equal to local eigenvale. We decided to back but return -1. Now we need to reset the value to -1
                    tolerance = 0.00001;
                    // This uses the same 1e-5 tolerance as the pure-pressure test above. When no
                    // in-plane stress is applied, both usage factors are forced to -1, and this
                    // overrides the values just computed.
                    if ((System.Math.Abs(rSig10B_2) < tolerance) && (System.Math.Abs(rSig10A_2) < tolerance) && (System.Math.Abs(rSig20A_2) < tolerance) && (System.Math.Abs(rSig20B_2) < tolerance) && (System.Math.Abs(rTau12_2) < tolerance))
                    {
                        U3Plate.BSUsageFactor = -1.0;
                        U3Plate.UCUsageFactor = -1.0;
                    }

                    // The local elastic buckling stresses are the applied components times the
                    // local eigenvalue. They are written even in the pure-pressure case.
                    U3Plate.LEBSigma11 = rSig10B_2 * localEigenvalue;
                    U3Plate.LEBSigma12 = rSig10A_2 * localEigenvalue;
                    U3Plate.LEBSigma21 = rSig20A_2 * localEigenvalue;
                    U3Plate.LEBSigma22 = rSig20B_2 * localEigenvalue;
                    U3Plate.LEBTau12 = rTau12_2 * localEigenvalue;
                }
                else
                {
                    // On an error code every result stress is cleared to zero.
                    U3Plate.UCSigma11 = 0.0;
                    U3Plate.UCSigma12 = 0.0;
                    U3Plate.UCSigma21 = 0.0;
                    U3Plate.UCSigma22 = 0.0;
                    U3Plate.UCTau12 = 0.0;

                    U3Plate.BSSigma11 = 0.0;
                    U3Plate.BSSigma12 = 0.0;
                    U3Plate.BSSigma21 = 0.0;
                    U3Plate.BSSigma22 = 0.0;
                    U3Plate.BSTau12 = 0.0;

                    U3Plate.LEBSigma11 = 0.0;
                    U3Plate.LEBSigma12 = 0.0;
                    U3Plate.LEBSigma21 = 0.0;
                    U3Plate.LEBSigma22 = 0.0;
                    U3Plate.LEBTau12 = 0.0;

                    // Here -1 marks that no usage factor is available, the same marker used for
                    // pure pressure.
                    U3Plate.BSUsageFactor = -1.0;
                    U3Plate.UCUsageFactor = -1.0;
                }

                // results
                U3Plate.ErrorCode = iErrorCode;
                U3Plate.WarningCode = iMessageCode;
                // This is written whether or not an error code came back. On an error the plate
                // keeps whatever eigenvalue the call returned, unlike the S3 methods, which store
                // 0 in that case.
                U3Plate.LocalEigenvalue = localEigenvalue;
                // The PEnumStatus results are stored as their integer values.
                U3Plate.SlendernessReqOK = (int)bPlateSlendernessReq;
                U3Plate.SlendernessReq = rPlateSlendernessReq;
                U3Plate.SlendernessActual = rPlateSlendernessActual;
                U3Plate.AspectRatioReqOK = (int)bAspectRatio;
                U3Plate.AspectRatioReq = rAspectRatioReq;
                U3Plate.AspectRatioActual = rAspectRatioActual;

            }
            catch
            {
                // The bare catch takes any exception, whether it comes from the call or from the
                // result writing that follows, because both sit inside the try. The first entry
                // names the routine and the second records every input and the current output
                // values, so the case can be reproduced.
                errorList.FatalError("Unmanaged exception in call to pulsComando.Calculate_U3(...)", "");
                errorList.FatalError(" ref iLinearCalculation:" + iLinearCalculation + " ref rBoundCondLeft:" + rBoundCondLeft + " ref rBoundCondRight" + rBoundCondRight + " ref rBoundCondUpper:" + rBoundCondUpper + " ref rBoundCondLower:" + rBoundCondLower + " ref LA" + LA + " ref LB:" + LB + " ref T:" + T + " ref LP1" + LP1 + " ref rSig10A_1:" + rSig10A_1 + " ref rSig10B_1:" + rSig10B_1 + " ref rSig20A_1:" + rSig20A_1 + " ref rSig20B_1:" + rSig20B_1 + " ref rTau12_1:" + rTau12_1 + " ref rSig10A_2:" + rSig10A_2 + " ref rSig10B_2:" + rSig10B_2 + " ref rSig20A_2:" + rSig20A_2 + " ref rSig20B_2:" + rSig20B_2 + " ref rTau12_2:" + rTau12_2 + " ref E:" + E + " ref NY:" + NY + "ref SIGF:" + SIGF + " ref iMembraneBound:" + iMembraneBound + " out bPlateSlendernessReq:" + bPlateSlendernessReq + " out bAspectRatio:" + bAspectRatio + " ref iErrorCode" + iErrorCode + " ref iMessageCode:" + iMessageCode + " out eigenvalue:" + localEigenvalue + " out ULSloadfactor" + ultimateLoadFactor + " out BSLoadFactor" + buckStrengthLoadFactor, "");
                // The new exception carries only the fixed message. The input dump and the details
                // of what failed are found in errorList.
                throw new GALDALOR.BRIX.TaskExecution.FatalTaskExecutionException("Unmanaged exception in call to pulsComando.Calculate_U3(...)");
            }
        }

        /// <summary>
        /// Maps each edge's integer rotational-support code to the double the calculation expects:
        /// 0 gives 0.0, 1 gives -1.0, 3 gives -2.0, and 2 passes through the user's value for that
        /// edge. Any other code leaves the 0.0 default. For example, RotationalSupportUpper = 2
        /// with RotationalSupportUpperValue = 0.35 gives rBoundCondUpper = 0.35.
        /// </summary>
        private void SetRotationalBoundaryConditions(U3Element U3Plate,
            out double rBoundCondUpper, out double rBoundCondLower, out double rBoundCondLeft,
            out double rBoundCondRight)
        {
            // mapping of rotational support from integer to PULS compliant double
            // general setting
            var rotSuppUpper = U3Plate.RotationalSupportUpper;
            var rotSuppLower = U3Plate.RotationalSupportLower;
            var rotSuppLeft = U3Plate.RotationalSupportLeft;
            var rotSuppRight = U3Plate.RotationalSupportRight;
            // Set before the chain so that the out parameter is assigned even when the code
            // matches none of the branches.
            rBoundCondUpper = 0.0;
            // The branches are checked in the order 0, 1, 3, 2. Only code 2 reads the user value.
            if (rotSuppUpper == 0)
                rBoundCondUpper = 0.0;
            else if (rotSuppUpper == 1)
                rBoundCondUpper = -1.0;
            else if (rotSuppUpper == 3)
                rBoundCondUpper = -2.0;
            else if (rotSuppUpper == 2)
                rBoundCondUpper = U3Plate.RotationalSupportUpperValue;

            // The lower edge uses the same mapping, with RotationalSupportLowerValue for code 2.
            rBoundCondLower = 0.0;
            if (rotSuppLower == 0)
                rBoundCondLower = 0.0;
            else if (rotSuppLower == 1)
                rBoundCondLower = -1.0;
            else if (rotSuppLower == 3)
                rBoundCondLower = -2.0;
            else if (rotSuppLower == 2)
                rBoundCondLower = U3Plate.RotationalSupportLowerValue;

            // The left edge uses the same mapping, with RotationalSupportLeftValue for code 2.
            rBoundCondLeft = 0.0;
            if (rotSuppLeft == 0)
                rBoundCondLeft = 0.0;
            else if (rotSuppLeft == 1)
                rBoundCondLeft = -1.0;
            else if (rotSuppLeft == 3)
                rBoundCondLeft = -2.0;
            else if (rotSuppLeft == 2)
                rBoundCondLeft = U3Plate.RotationalSupportLeftValue;

            // The right edge uses the same mapping, with RotationalSupportRightValue for code 2.
            rBoundCondRight = 0.0;
            if (rotSuppRight == 0)
                rBoundCondRight = 0.0;
            else if (rotSuppRight == 1)
                rBoundCondRight = -1.0;
            else if (rotSuppRight == 3)
                rBoundCondRight = -2.0;
            else if (rotSuppRight == 2)
                rBoundCondRight = U3Plate.RotationalSupportRightValue;
        }

        /// <summary>
        /// Extended unstiffened plate check. It fills the element the same way ComputeU3 does, and
        /// also returns result fields: eigenmode, imperfection, stress components, equivalent
        /// stress, ultimate capacity and pressure response. Each field comes back reordered by
        /// SwapIndex. This path also passes the material type, the HAZ reduction factor and a mode
        /// count to Calculate_U3_extended.
        /// </summary>
        public void ComputeU3_extended(ref U3Element U3Plate,
            out double[,] eigenModes, out double[,] modelImperfections, out double[,] stressX, out double[,] stressY, out double[,] stressXY, out double[,] stressEq, out double[,] ultimateCapacity, out double[,] pressureResults, ref Weldetec.TaskExecution.RuleErrorList errorList)
        {
            PulsCommando myCommando = new PulsCommando();

            // Every out array is set to null first so that it is definitely assigned. If the call
            // throws, the caller never receives the arrays anyway, because the catch rethrows.
            eigenModes = null;
            modelImperfections = null;
            ultimateCapacity = null;
            pressureResults = null;
            stressX = null;
            stressY = null;
            stressXY = null;
            stressEq = null;

            double rBoundCondUpper, rBoundCondLower, rBoundCondLeft, rBoundCondRight;
            SetRotationalBoundaryConditions(U3Plate, out rBoundCondUpper, out rBoundCondLower, out rBoundCondLeft, out rBoundCondRight);              // sets rotational boundary conditions used by PULS

            // local variable declarations
            double LA, LB, T, LP1, rSig10A_1, rSig10B_1, rSig20A_1, rSig20B_1, rTau12_1, rSig10A_2, rSig10B_2, rSig20A_2, rSig20B_2, rTau12_2, E, NY, SIGF;
            int iLinearCalculation, iMembraneBound;
            iMembraneBound = U3Plate.InPlaneSupport;                   // sets the boundary condition for the inplane stress/strain

            // initialise input parameters
            T = U3Plate.PlateThickness;
            LA = U3Plate.PlateLength;
            LB = U3Plate.PlateWidth;
            E = U3Plate.EModulus;
            NY = U3Plate.PoissonsRatio;
            SIGF = U3Plate.YieldStressPlate;


            // set stress and pressure components
            rSig10A_2 = U3Plate.Sigma12;
            rSig10B_2 = U3Plate.Sigma11;
            rSig20A_2 = U3Plate.Sigma21;
            rSig20B_2 = U3Plate.Sigma22;
            rTau12_2 = U3Plate.Tau12;
            LP1 = U3Plate.Pressure;

            iLinearCalculation = U3Plate.LinearCalculation;

            rSig10A_1 = 0.0;
            rSig10B_1 = 0.0;
            rSig20A_1 = 0.0;
            rSig20B_1 = 0.0;
            rTau12_1 = 0.0;

            // initialise output variables
            int iErrorCode = 0;
            int iMessageCode = 0;
            PEnumStatus bPlateSlendernessReq = PEnumStatus.eNotOK;
            PEnumStatus bAspectRatio = PEnumStatus.eNotOK;
            double rPlateSlendernessReq = 0.0;              // plate slenderness requirement
            double rPlateSlendernessActual = 0.0;           // actual plate slenderness
            double rAspectRatioReq = 0.0;
            double rAspectRatioActual = 0.0;

            double localEigenvalue = 0.0;
            double ultimateLoadFactor = 0;
            double buckStrengthLoadFactor = 0;

            // Passed by ref as 0. The callee may change it, but the value is not read back here.
            var nbrOfModes = 0;


            if (U3Plate.UserImperfections == 0)
            {
                // overall geometric imperfection according to rule rule 2.4.1.1, set factor "ult_void_ratio" in PULS ini file to e0 = 0.5%
                if (LB < LA)
                {
                    U3Plate.ImperfectionPlate = LB / 200.0;
                }
                else
                {
                    U3Plate.ImperfectionPlate = LA / 200.0;
                }
            }

            // design parameters specified in a // or 90 deg diretion Stresses are positive in positive pressure direction
            double rImpP = U3Plate.ImperfectionPlate;           // maximum amplitude of imperfection of the plate (user-specified amplitude), [mm]


            double[,] U_ULS = null, Udot = null, S1 = null, S2 = null, S12 = null, Se = null, S2_2_2 = null, S4_2_1 = null, S5 = null, S1_2_2 = null, S1_2_3 = null;

            // Unlike ComputeU3, this path uses the element's PurePressure flag as given. There is
            // no stress-based override before the call.
            var iPurePressure = U3Plate.PurePressure;

            // Passed by ref as 0 to the extended call. The method does not read it afterwards.
            var opThrowErrorMessage = 0;
            // The element's MatType is cast to int here because the extended call takes the
            // material type as an integer.
            var iMatTypeU3 = (int)U3Plate.MatType;

            var rHazRedFactor = U3Plate.HazRedFactor;

            try
            {
                // The extended call returns the result fields in the callee's index order. They
                // are only reordered after the scalar results have been written.
                myCommando.Calculate_U3_extended(ref iLinearCalculation, ref rBoundCondLeft, ref rBoundCondRight, ref rBoundCondUpper, ref rBoundCondLower,
                     ref LA, ref LB, ref T, ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2,
                     ref rTau12_2, ref E, ref NY, ref SIGF, ref rImpP, ref rHazRedFactor, ref nbrOfModes, ref iMatTypeU3, ref iPurePressure, ref iMembraneBound, ref opThrowErrorMessage, out bPlateSlendernessReq, out rPlateSlendernessReq, out rPlateSlendernessActual, out bAspectRatio, out rAspectRatioReq,
                     out rAspectRatioActual, ref iErrorCode, ref iMessageCode, out localEigenvalue, out ultimateLoadFactor, out buckStrengthLoadFactor, out Se, out Udot, out S2, out S5, out U_ULS, out S1_2_2, out S1_2_3, out S12, out S2_2_2, out S4_2_1, out S1);


                // The scalar result handling matches ComputeU3. Only the result fields below are
                // extra.
                if (iErrorCode == 0)
                {
                    U3Plate.UCSigma11 = rSig10B_2 * ultimateLoadFactor;
                    U3Plate.UCSigma12 = rSig10A_2 * ultimateLoadFactor;
                    U3Plate.UCSigma21 = rSig20A_2 * ultimateLoadFactor;
                    U3Plate.UCSigma22 = rSig20B_2 * ultimateLoadFactor;
                    U3Plate.UCTau12 = rTau12_2 * ultimateLoadFactor;
                    if (ultimateLoadFactor > 0.0)
                    {
                        U3Plate.UCUsageFactor = 1.0 / ultimateLoadFactor;
                    }
                    else
                    {
                        U3Plate.UCUsageFactor = 0.0;
                    }

                    U3Plate.BSSigma11 = rSig10B_2 * buckStrengthLoadFactor;
                    U3Plate.BSSigma12 = rSig10A_2 * buckStrengthLoadFactor;
                    U3Plate.BSSigma21 = rSig20A_2 * buckStrengthLoadFactor;
                    U3Plate.BSSigma22 = rSig20B_2 * buckStrengthLoadFactor;
                    U3Plate.BSTau12 = rTau12_2 * buckStrengthLoadFactor;
                    if (buckStrengthLoadFactor > 0.0)
                    {
                        U3Plate.BSUsageFactor = 1.0 / buckStrengthLoadFactor;
                    }
                    else
                    {
                        U3Plate.BSUsageFactor = 0.0;
                    }

                    // For pure pressure, we used to assign equal to local eigenvale. We decided to back but return -1. Now we need to reset the value to -1
                    var tol = 0.00001;
                    // This uses the same pure-pressure test as the plain U3 path. It covers all
                    // five components, including both rSig10A_2 and rSig10B_2.
                    if ((System.Math.Abs(rSig10B_2) < tol) && (System.Math.Abs(rSig10A_2) < tol) && (System.Math.Abs(rSig20A_2) < tol) && (System.Math.Abs(rSig20B_2) < tol) && (System.Math.Abs(rTau12_2) < tol))
                    {
                        U3Plate.BSUsageFactor = -1.0;
                        U3Plate.UCUsageFactor = -1.0;
                    }

                    U3Plate.LEBSigma11 = rSig10B_2 * localEigenvalue;
                    U3Plate.LEBSigma12 = rSig10A_2 * localEigenvalue;
                    U3Plate.LEBSigma21 = rSig20A_2 * localEigenvalue;
                    U3Plate.LEBSigma22 = rSig20B_2 * localEigenvalue;
                    U3Plate.LEBTau12 = rTau12_2 * localEigenvalue;
                }
                else
                {
                    U3Plate.UCSigma11 = 0.0;
                    U3Plate.UCSigma12 = 0.0;
                    U3Plate.UCSigma21 = 0.0;
                    U3Plate.UCSigma22 = 0.0;
                    U3Plate.UCTau12 = 0.0;

                    U3Plate.BSSigma11 = 0.0;
                    U3Plate.BSSigma12 = 0.0;
                    U3Plate.BSSigma21 = 0.0;
                    U3Plate.BSSigma22 = 0.0;
                    U3Plate.BSTau12 = 0.0;

                    U3Plate.LEBSigma11 = 0.0;
                    U3Plate.LEBSigma12 = 0.0;
                    U3Plate.LEBSigma21 = 0.0;
                    U3Plate.LEBSigma22 = 0.0;
                    U3Plate.LEBTau12 = 0.0;

                    U3Plate.BSUsageFactor = -1.0;
                    U3Plate.UCUsageFactor = -1.0;
                }

                // results
                U3Plate.ErrorCode = iErrorCode;
                U3Plate.WarningCode = iMessageCode;
                // As in ComputeU3, this is stored even when the error code is non-zero.
                U3Plate.LocalEigenvalue = localEigenvalue;
                U3Plate.SlendernessReqOK = (int)bPlateSlendernessReq;
                U3Plate.SlendernessReq = rPlateSlendernessReq;
                U3Plate.SlendernessActual = rPlateSlendernessActual;
                U3Plate.AspectRatioReqOK = (int)bAspectRatio;
                U3Plate.AspectRatioReq = rAspectRatioReq;
                U3Plate.AspectRatioActual = rAspectRatioActual;

                // Transposing the arrays swaps from the y,x ordering from the optCloud to the x,y coordinates of the visualisation

                eigenModes = SwapIndex(S5);
                // Each field goes through SwapIndex, which allocates a new array, so the caller
                // gets fresh arrays rather than the ones the call returned. A null field from the
                // call would make SwapIndex throw, and that exception would land in the catch
                // below.
                stressX = SwapIndex(S1_2_2);
                stressY = SwapIndex(S1_2_3);
                stressXY = SwapIndex(S12);
                stressEq = SwapIndex(S2_2_2);
                modelImperfections = SwapIndex(S4_2_1);
                ultimateCapacity = SwapIndex(U_ULS);
                pressureResults = SwapIndex(S1);
            }
            catch
            {
                // The catch covers the call, the result writing and the SwapIndex conversions. The
                // dump does not list rImpP, rHazRedFactor, iMatTypeU3 or iPurePressure.
                errorList.FatalError("Unmanaged exception in call to pulsComando.Calculate_U3_extended(...)", "");
                errorList.FatalError(" ref iLinearCalculation:" + iLinearCalculation + " ref rBoundCondLeft:" + rBoundCondLeft + " ref rBoundCondRight" + rBoundCondRight + " ref rBoundCondUpper:" + rBoundCondUpper + " ref rBoundCondLower:" + rBoundCondLower + " ref LA" + LA + " ref LB:" + LB + " ref T:" + T + " ref LP1" + LP1 + " ref rSig10A_1:" + rSig10A_1 + " ref rSig10B_1:" + rSig10B_1 + " ref rSig20A_1:" + rSig20A_1 + " ref rSig20B_1:" + rSig20B_1 + " ref rTau12_1:" + rTau12_1 + " ref rSig10A_2:" + rSig10A_2 + " ref rSig10B_2:" + rSig10B_2 + " ref rSig20A_2:" + rSig20A_2 + " ref rSig20B_2:" + rSig20B_2 + " ref rTau12_2:" + rTau12_2 + " ref E:" + E + " ref NY:" + NY + "ref SIGF:" + SIGF + " ref iMembraneBound:" + iMembraneBound + " out bPlateSlendernessReq:" + bPlateSlendernessReq + " out bAspectRatio:" + bAspectRatio + " ref iErrorCode" + iErrorCode + " ref iMessageCode:" + iMessageCode + " out eigenvalue:" + localEigenvalue + " out ULSloadfactor" + ultimateLoadFactor + " out BSLoadFactor" + buckStrengthLoadFactor, "");
                throw new GALDALOR.BRIX.TaskExecution.FatalTaskExecutionException("Unmanaged exception in call to pulsComando.Calculate_U3_extended(...)");
            }
        }

        /// <summary>
        /// Returns a new array of the same shape. It copies olddata row by row into a flat buffer,
        /// then fills the result so that element [j, i] takes buffer position i * size1 + j, which
        /// reads the row-major buffer back in column-major order. For a square n by n input this
        /// gives the transpose, flip[j, i] = old[i, j]. For a 2 by 3 input [[a,b,c],[d,e,f]] the
        /// buffer is a,b,c,d,e,f and the result is [[a,c,e],[b,d,f]], still 2 by 3. A null input
        /// makes GetLength throw.
        /// </summary>
        private double[,] SwapIndex(double[,] olddata)
        {
            // Gives the number of rows.
            var size1 = olddata.GetLength(0);
            // Gives the number of columns.
            var size2 = olddata.GetLength(1);
            var flipdata = new double[size1, size2];
            // Holds all size1 * size2 values in row-major order.
            var tmparray = new double[size1 * size2];
            for (int i = 0; i < size1; i++)
                for (int j = 0; j < size2; j++)
                    tmparray[(i * size2) + j] = olddata[i, j];
            // Both loops stay inside the bounds: j < size1 and i < size2 match the result's
            // dimensions, and i * size1 + j never goes past size1 * size2 - 1.
            for (int i = 0; i < size2; i++)
                for (int j = 0; j < size1; j++)
                    flipdata[j, i] = tmparray[(i * size1) + j];
            return flipdata;
        }

        #region S3

        /// <summary>
        /// Stiffened panel check without result fields. It reads primary and secondary stiffener
        /// geometry, imperfections and loads from the element and calls Calculate_S3_Steel. It then
        /// writes ultimate, buckling-strength, local and global eigenvalue results, the critical
        /// failure mode and eight requirement checks back onto the element. Failures are logged to
        /// errorList and rethrown as FatalTaskExecutionException.
        /// </summary>
        public void ComputeS3(ref S3Element S3Plate, ref Weldetec.TaskExecution.RuleErrorList errorList)
        {
            PulsCommando myCommando = new PulsCommando();

            double LA, rStSpacing, rTw, rBf, rTf, T, rStHeight, rSecStHw, rSecStTw, rSecStBf, rSecStTf, rStiffTiltAngle, rSigFp, rSigFs, rImpP, rImpS, rImpTilt;
            int iNumSt, iNoSecStiffeners, iLinearCalculation, iPurePressure, iTransBoundCond, iTypeOfSecStiff, iPrimStiffBound, iStiffenerType, iSecStiffenerType;

            // The stiffener type code decides below whether the flange eccentricity is recomputed.
            iStiffenerType = S3Plate.StiffenerType;

            iSecStiffenerType = S3Plate.SecondaryStiffenerType;       // integer is same dor secondary stiffener

            LA = S3Plate.PanelLength;
            rStSpacing = S3Plate.StiffenerSpacing;
            rTw = S3Plate.WebThickness;
            rBf = S3Plate.FlangeWidth;
            rTf = S3Plate.FlangeThickness;
            T = S3Plate.PlateThickness;
            rStHeight = S3Plate.StiffenerHeight;
            rSecStHw = S3Plate.SecondaryStiffenerHeight;
            rSecStTw = S3Plate.SecondaryStiffenerWebThickness;
            rSecStBf = S3Plate.SecondaryStiffenerFlangeWidth;
            rSecStTf = S3Plate.SecondaryStiffenerFlangeThickness;
            rStiffTiltAngle = S3Plate.TiltAngle;
            iNumSt = S3Plate.NoPrimaryStiffeners;
            iNoSecStiffeners = S3Plate.NoSecondaryStiffeners;
            iTransBoundCond = S3Plate.InPlaneSupport;
            iTypeOfSecStiff = S3Plate.SecondaryStiffenerBoundary;
            iPrimStiffBound = S3Plate.StiffenerBoundary;
            iLinearCalculation = S3Plate.LinearCalculation;

            // The default imperfections are a plate amplitude of stiffener spacing / 200 and a
            // stiffener amplitude and tilt of panel length / 1000. For example, a spacing of 800
            // and LA = 3000 give 4.0, 3.0 and 3.0. All three are written back onto the element.
            if (S3Plate.UserImperfections == 0)
            {
                // overall geometric imperfection according to rule rule 2.4.1.1, set factor "ult_void_ratio" in PULS ini file to e0 = 0.5%
                S3Plate.ImperfectionPlate = rStSpacing / 200.0;
                // The same LA / 1000 value is used both for the axial amplitude and for the tilt
                // input on the next line.
                S3Plate.ImperfectionStiffener = LA / 1000.0;                         // overall geometric imperfection (e0) of stiffener according to rule rule 2.4.2.1, set factor "ult_stiff_ratio" in PULS ini file to e0 = 0.1%
                S3Plate.ImperfectionStiffenerTilt = LA / 1000.0;
            }
            rImpP = S3Plate.ImperfectionPlate;           // maximum amplitude of imperfection of the plate (user-specified amplitude), [mm]
            rImpS = S3Plate.ImperfectionStiffener;                         // amplitude (user-specified) of axial imperfection of the primary stiffeners, [mm]
            rImpTilt = S3Plate.ImperfectionStiffenerTilt;                      // initial tilt angle (user-specified) of the primary stiffeners, [degrees]
            // This is overwritten below by the stress-based test, so the element's own flag does
            // not reach the call here.
            iPurePressure = S3Plate.PurePressure;            // 1 = pure pressure,  0 = otherwise

            // output variables
            PEnumStatus bFlangeSlendernessReq = default(PEnumStatus);   // OK/Not OK indicator
            PEnumStatus bWebSlendernessReq = default(PEnumStatus);      // OK/Not OK indicator
            PEnumStatus bSecFlangeSlendernessReq = default(PEnumStatus);  // OK/Not OK indicator
            PEnumStatus bSecWebSlendernessReq = default(PEnumStatus);      // OK/Not OK indicator
            PEnumStatus bWebFlangeSlendReq = default(PEnumStatus);      // OK/Not OK indicator
            PEnumStatus bPlateSlendernessReq = default(PEnumStatus);    // OK/Not OK indicator
            PEnumStatus bSecStiffAspectRatio = default(PEnumStatus);    // OK/Not OK indicator
            PEnumStatus bAspectRatio = default(PEnumStatus);            // OK/Not OK indicator

            double rPlateSlendernessReq = 0.0;              // plate slenderness requirement
            double rPlateSlendernessActual = 0.0;           // actual plate slenderness
            double rPlateAspectRatioReq = 0.0;              // requirement plate aspect ratio
            double rPlateAspectRatioActual = 0.0;           // actual plate aspect ratio
            double rWebSlendernessReq = 0.0;                // web slenderness requirement
            double rWebSlendernessActual = 0.0;             // actual web slenderness
            double rFlangeSlendernessReq = 0.0;             // flange slenderness requirement
            double rFlangeSlendernessActual = 0.0;          // actual flange slenderness
            double rWebFlangeRatioReq = 0.0;                // web to flange ratio requirement
            double rWebFlangeRatioActual = 0.0;             // actual web to flange ratio
            double rSecStiffAspectRatioReq = 0.0;           // requirement secondary stiffener aspect ratio
            double rSecStiffAspectRatioActual = 0.0;        // actual secondary stiffener aspect ratio
            double rSecWebSlendernessReq = 0.0;             // secondary web slenderness requirement
            double rSecWebSlendernessActual = 0.0;          // actual secondary web slenderness
            double rSecFlangeSlendernessReq = 0.0;          // secondary flange slenderness requirement
            double rSecFlangeSlendernessActual = 0.0;       // actual secondary flange slenderness



            // For stiffener types 0 and 4 the eccentricity is recomputed as half the flange width
            // minus half the web thickness and stored on the element. For example, bf = 100 and tw
            // = 10 give 45. For other types the element's existing value is passed through
            // unchanged.
            if (iStiffenerType == 0 || iStiffenerType == 4)
                S3Plate.FlangeEccentricity = rBf / 2.0 - rTw / 2.0;
            double flangeEccentricity = S3Plate.FlangeEccentricity;

            int iErrorCode = 0;
            int iMessageCode = 0;


            // initialise input and output variables
            double E1 = S3Plate.EModulus;
            double NY1 = S3Plate.PoissonsRatio;
            rSigFp = S3Plate.YieldStressPlate;                 // characteristic yield stress for plating, [N/mm2], 0 for pure stiffener analysis
            rSigFs = S3Plate.YieldStressStiffener;                 // characteristic yield stress for stiffener, [N/mm2], 0 for pure stiffener analysis
            double rSig10A_2 = S3Plate.Sigma1;                 // applied stress in local x-direction for plate loads [N/mm2]
            // Both x-direction inputs take Sigma1, so rSig10A_2 and rSig10B_2 are always equal in
            // this method. The results below only scale rSig10A_2.
            double rSig10B_2 = S3Plate.Sigma1;                 // applied stress in local x-direction for stiffener loads [N/mm2]
            double rSig20A_2 = S3Plate.Sigma21;                 // applied stress in local y-direction for stiffener loads [N/mm2]
            double rSig20B_2 = S3Plate.Sigma22;                 // applied stress in local y-direction for plate loads [N/mm2]
            double rTau12_2 = S3Plate.Tau12;
            double LP1 = S3Plate.Pressure;                 // pressure in 0 or 90 deg direction

            // As in the U3 path, the first load set is zero, so only the element's stresses load
            // the panel.
            double rSig10A_1 = 0.0;
            double rSig10B_1 = 0.0;
            double rSig20A_1 = 0.0;
            double rSig20B_1 = 0.0;
            double rTau12_1 = 0.0;

            double localEigenvalue = 0.0;
            double globalEigenvalue = 0.0;

            // Filled by the call. On an error code the element gets -1 instead.
            int iCriticalFailureMode = 0;

            // initialise output parameters
            double ultimateLoadFactor = 0.0;
            double buckStrengthLoadFactor = 0.0;

            double tolerance = 0.00001;
            // Same rule as in ComputeU3: any component above 1e-5 in magnitude means combined
            // loading (0), and otherwise the case is pure pressure (1).
            if ((System.Math.Abs(rSig10A_2) > tolerance) || (System.Math.Abs(rSig10B_2) > tolerance) || (System.Math.Abs(rSig20A_2) > tolerance) || (System.Math.Abs(rSig20B_2) > tolerance) || (System.Math.Abs(rTau12_2) > tolerance))
                iPurePressure = 0;
            else
                iPurePressure = 1;

            try
            {

                // The secondary stiffener and tilt inputs are passed even when iNoSecStiffeners is
                // zero. The call returns eight requirement flags with their required and actual
                // values, as well as the global and local eigenvalues and the critical failure
                // mode.
                myCommando.Calculate_S3_Steel(ref iLinearCalculation, ref E1, ref NY1, ref rSigFp, ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1,
            ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2, ref LA, ref rStSpacing, ref rTw, ref rBf,
            ref rTf, ref T, ref rImpP, ref rImpS, ref rImpTilt, ref rStHeight, ref rSecStHw, ref rSecStTw, ref rSecStBf, ref rSecStTf, ref flangeEccentricity, ref rSigFs, ref rStiffTiltAngle,
            ref iNumSt, ref iNoSecStiffeners, ref iTransBoundCond, ref iTypeOfSecStiff, ref iPurePressure, ref iPrimStiffBound, ref iStiffenerType, ref iSecStiffenerType,
            out bPlateSlendernessReq, out rPlateSlendernessReq, out rPlateSlendernessActual, out bAspectRatio, out rPlateAspectRatioReq, out rPlateAspectRatioActual,
            out bWebSlendernessReq, out rWebSlendernessReq, out rWebSlendernessActual, out bFlangeSlendernessReq, out rFlangeSlendernessReq, out rFlangeSlendernessActual,
            out bWebFlangeSlendReq, out rWebFlangeRatioReq, out rWebFlangeRatioActual, out bSecStiffAspectRatio, out rSecStiffAspectRatioReq, out rSecStiffAspectRatioActual,
            out bSecWebSlendernessReq, out rSecWebSlendernessReq, out rSecWebSlendernessActual, out bSecFlangeSlendernessReq, out rSecFlangeSlendernessReq, out rSecFlangeSlendernessActual,
            ref iErrorCode, ref iMessageCode, out globalEigenvalue, out localEigenvalue, out ultimateLoadFactor, out buckStrengthLoadFactor, out iCriticalFailureMode);

                // A non-zero error code skips all scaling and takes the else branch, which clears
                // the results.
                if (iErrorCode == 0)
                {
                    // There is no separate stiffener x-stress result. UCSigma1 scales rSig10A_2,
                    // which equals Sigma1.
                    S3Plate.UCSigma1 = rSig10A_2 * ultimateLoadFactor;
                    S3Plate.UCSigma21 = rSig20A_2 * ultimateLoadFactor;
                    S3Plate.UCSigma22 = rSig20B_2 * ultimateLoadFactor;
                    S3Plate.UCTau12 = rTau12_2 * ultimateLoadFactor;

                    S3Plate.LEBSigma1 = rSig10A_2 * localEigenvalue;
                    S3Plate.LEBSigma21 = rSig20A_2 * localEigenvalue;
                    S3Plate.LEBSigma22 = rSig20B_2 * localEigenvalue;
                    S3Plate.LEBTau12 = rTau12_2 * localEigenvalue;

                    // The global buckling stresses scale the same components by the global
                    // eigenvalue instead of the local one.
                    S3Plate.GEBSigma1 = rSig10A_2 * globalEigenvalue;
                    S3Plate.GEBSigma21 = rSig20A_2 * globalEigenvalue;
                    S3Plate.GEBSigma22 = rSig20B_2 * globalEigenvalue;
                    S3Plate.GEBTau12 = rTau12_2 * globalEigenvalue;

                    S3Plate.CriticalFailureMode = iCriticalFailureMode;

                    S3Plate.LocalEigenvalue = localEigenvalue;
                    S3Plate.GlobalEigenvalue = globalEigenvalue;

                    // The usage is the inverse load factor. For example, 2.0 gives 0.5. A zero or
                    // negative factor gives 0.0.
                    if (ultimateLoadFactor > 0.0)
                        S3Plate.UCUsageFactor = 1.0 / ultimateLoadFactor;
                    else
                        S3Plate.UCUsageFactor = 0.0;

                    S3Plate.BSSigma1 = rSig10A_2 * buckStrengthLoadFactor;
                    S3Plate.BSSigma21 = rSig20A_2 * buckStrengthLoadFactor;
                    S3Plate.BSSigma22 = rSig20B_2 * buckStrengthLoadFactor;
                    S3Plate.BSTau12 = rTau12_2 * buckStrengthLoadFactor;
                    if (buckStrengthLoadFactor > 0.0)
                        S3Plate.BSUsageFactor = 1.0 / buckStrengthLoadFactor;
                    else
                        S3Plate.BSUsageFactor = 0.0;

                    // For pure pressure, we used to assign equal to local eigenvale. We decided to back but return -1. Now we need to reset the value to -1
                    var tol = 0.00001;
                    // rSig10B_2 is left out of this test. That does not change the outcome,
                    // because rSig10B_2 equals rSig10A_2 here. All four components under 1e-5 set
                    // both usage factors to -1.
                    if ((System.Math.Abs(rSig10A_2) < tol) && (System.Math.Abs(rSig20A_2) < tol) && (System.Math.Abs(rSig20B_2) < tol) && (System.Math.Abs(rTau12_2) < tol))
                    {
                        S3Plate.BSUsageFactor = -1.0;
                        S3Plate.UCUsageFactor = -1.0;
                    }
                }
                else
                {
                    // On an error code the eigenvalues are also cleared to zero here, unlike the
                    // U3 paths.
                    S3Plate.UCSigma1 = 0.0;
                    S3Plate.UCSigma21 = 0.0;
                    S3Plate.UCSigma22 = 0.0;
                    S3Plate.UCTau12 = 0.0;

                    S3Plate.LEBSigma1 = 0.0;
                    S3Plate.LEBSigma21 = 0.0;
                    S3Plate.LEBSigma22 = 0.0;
                    S3Plate.LEBTau12 = 0.0;

                    S3Plate.GEBSigma1 = 0.0;
                    S3Plate.GEBSigma21 = 0.0;
                    S3Plate.GEBSigma22 = 0.0;
                    S3Plate.GEBTau12 = 0.0;

                    S3Plate.LocalEigenvalue = 0.0;
                    S3Plate.GlobalEigenvalue = 0.0;

                    S3Plate.BSSigma1 = 0.0;
                    S3Plate.BSSigma21 = 0.0;
                    S3Plate.BSSigma22 = 0.0;
                    S3Plate.BSTau12 = 0.0;

                    // Here -1 marks that no critical failure mode was determined.
                    S3Plate.CriticalFailureMode = -1;

                    S3Plate.BSUsageFactor = -1.0;
                    S3Plate.UCUsageFactor = -1.0;
                }

                // The codes and requirement checks are written whatever the error code, so on
                // failure the element shows whatever the call left in them.
                S3Plate.ErrorCode = iErrorCode;
                S3Plate.WarningCode = iMessageCode;
                S3Plate.PlateSlendernessReqOK = (int)bPlateSlendernessReq;
                S3Plate.PlateSlendernessReq = rPlateSlendernessReq;
                S3Plate.PlateSlendernessActual = rPlateSlendernessActual;
                S3Plate.PlateAspectRatioReqOK = (int)bAspectRatio;
                S3Plate.PlateAspectRatioReq = rPlateAspectRatioReq;
                S3Plate.PlateAspectRatioActual = rPlateAspectRatioActual;
                S3Plate.WebSlendernessReqOK = (int)bWebSlendernessReq;
                S3Plate.WebSlendernessReq = rWebSlendernessReq;
                S3Plate.WebSlendernessActual = rWebSlendernessActual;
                S3Plate.FlangeSlendernessReqOK = (int)bFlangeSlendernessReq;
                S3Plate.FlangeSlendernessReq = rFlangeSlendernessReq;
                S3Plate.FlangeSlendernessActual = rFlangeSlendernessActual;
                S3Plate.WebFlangeRatioReqOK = (int)bWebFlangeSlendReq;
                S3Plate.WebFlangeRatioReq = rWebFlangeRatioReq;
                S3Plate.WebFlangeRatioActual = rWebFlangeRatioActual;
                S3Plate.SecStiffAspectRatioReqOK = (int)bSecStiffAspectRatio;
                S3Plate.SecStiffAspectRatioReq = rSecStiffAspectRatioReq;
                S3Plate.SecStiffAspectRatioActual = rSecStiffAspectRatioActual;
                S3Plate.SecWebSlendernessReqOK = (int)bSecWebSlendernessReq;
                S3Plate.SecWebSlendernessReq = rSecWebSlendernessReq;
                S3Plate.SecWebSlendernessActual = rSecWebSlendernessActual;
                S3Plate.SecFlangeSlendernessReqOK = (int)bSecFlangeSlendernessReq;
                S3Plate.SecFlangeSlendernessReq = rSecFlangeSlendernessReq;
                S3Plate.SecFlangeSlendernessActual = rSecFlangeSlendernessActual;
            }
            catch
            {
                // The dump lists the geometry and the requirement flags, but not the imperfection
                // amplitudes, the flange eccentricity or iPurePressure.
                errorList.FatalError("Unmanaged exception in call to pulsComando.Calculate_S3(...)", "");
                errorList.FatalError(" ref iLinearCalculation:" + iLinearCalculation + " ref E:" + E1 + " ref NY:" + NY1 + " ref rSigFp:" + rSigFp + " ref LP1:" + LP1 +
                        " ref rSig10A_1:" + rSig10A_1 + " ref rSig10B_1:" + rSig10B_1 + " ref rSig20A_1:" + rSig20A_1 + " ref rSig20B_1:" + rSig20B_1 +
                        " ref rTau12_1:" + rTau12_1 + " ref rSig10A_2:" + rSig10A_2 + " ref rSig10B_2:" + rSig10B_2 + " ref rSig20A_2:" + rSig20A_2 + " ref rSig20B_2:" + rSig20B_2 +
                        " ref rTau12_2:" + rTau12_2 + " ref LA:" + LA + " ref rStSpacing:" + rStSpacing + " ref rTw:" + rTw + " ref rBf:" + rBf + " ref rTf:" + rTf +
                        " ref rTp:" + T + " ref rStHeight:" + rStHeight + " ref rSecStHw:" + rSecStHw + " ref rSecStTw" + rSecStTw + " ref rSecStBf:" + rSecStBf + " ref rSecStTf:" + rSecStTf +
                        " ref rSigFs:" + rSigFs + " ref rStiffTiltAngle:" + rStiffTiltAngle + " ref iNumSt:" + iNumSt + " ref iNoSecStiffeners:" + iNoSecStiffeners + " ref iTransBoundCond:" + iTransBoundCond +
                        " ref iTypeOfSecStiff:" + iTypeOfSecStiff + " ref iPrimStiffBound:" + iPrimStiffBound +
                        " ref iStiffenerType:" + iStiffenerType + " ref iSecStiffenerType:" + iSecStiffenerType +
                        " out bFlangeSlendernessReq:" + bFlangeSlendernessReq + " out bWebSlendernessReq:" + bWebSlendernessReq + " out bSecFlangeSlendernessReq:" + bSecFlangeSlendernessReq +
                        " out bSecWebSlendernessReq:" + bSecWebSlendernessReq + " out bWebFlangeSlendReq:" + bWebFlangeSlendReq + " out bPlateSlendernessReq:" + bPlateSlendernessReq +
                        " out bSecStiffAspectRatio:" + bSecStiffAspectRatio + " out bAspectRatio:" + bAspectRatio + " ref iErrorCode:" + iErrorCode + " ref iMessageCode:" + iMessageCode +
                        " out rGlobalEigenvalue:" + globalEigenvalue + " out rLocalEigenvalue:" + localEigenvalue +
                        " out ULSloadfactor:" + ultimateLoadFactor + " out BSLoadFactor:" + buckStrengthLoadFactor + " out iCriticalFailureMode:" + iCriticalFailureMode, "");
                throw new GALDALOR.BRIX.TaskExecution.FatalTaskExecutionException("Unmanaged exception in call to pulsComando.Calculate_S3(...)");
            }
        }

        /// <summary>
        /// Extended stiffened panel check. It takes a pre-stress state (sigma1Pre, sigma2Pre,
        /// tauPre) as the first load set, so the calculation starts from a preloaded panel. It
        /// returns mode, imperfection, stress and capacity fields, a local lateral pressure effect,
        /// an array of load factors, and several 3 by 3 stiffness matrices, all non-scalar fields
        /// reordered through SwapIndex. The element is updated with the same scalar results as in
        /// ComputeS3.
        /// </summary>
        public void ComputeS3_extended(ref S3Element S3Plate, double sigma1Pre, double sigma2Pre, double tauPre,
            out double[,] plateEigenModes, out double[,] webEigenModes, out double[,] plateCollapseModes, out double[,] webCollapseModes,
            out double[,] plateImperfections, out double[,] webImperfections, out double[,] globalImperfections, out double[,] bucklingMode,
            out double[,] stressX, out double[,] stressY, out double[,] stressXY, out double[,] stressEq, out double[,] stressWeb, out double[,] ultimateCapacity,
            out double[,] pressureResults, out double localLatPressEffect, out double[] loadFactors, out double[,] extStiffMatrixCL,
            out double[,] extStiffMatrixCI_CL, out double[,] extStiffMatrixCU_CL, out double[,] bendStiffMatrixDL, out double[,] bendStiffMatrixDI_DL, out double[,] bendStiffMatrixDU_DL, out double[,] nbendStiffMatrixDLN, out double[,] nbendStiffMatrixDIN_DLN, out double[,] nbendStiffMatrixDUN_DLN,
             ref Weldetec.TaskExecution.RuleErrorList errorList)
        {
            PulsCommando myCommando = new PulsCommando();

            double LA, rStSpacing, rTw, rBf, rTf, T, rStHeight, rSecStHw, rSecStTw, rSecStBf, rSecStTf, rStiffTiltAngle, rSigFp, rSigFs, rImpP, rImpS, rImpTilt;
            int iNumSt, iNoSecStiffeners, iLinearCalculation, iPurePressure, iTransBoundCond, iTypeOfSecStiff, iPrimStiffBound, iStiffenerType, iSecStiffenerType;

            // Only some out arrays are nulled here. The others, such as plateCollapseModes and
            // bucklingMode, first get their values from the call's out arguments.
            plateEigenModes = null;
            webEigenModes = null;
            plateImperfections = null;
            webImperfections = null;
            ultimateCapacity = null;
            pressureResults = null;
            stressX = null;
            stressY = null;
            stressXY = null;
            stressEq = null;
            stressWeb = null;
            extStiffMatrixCL = null;
            extStiffMatrixCI_CL = null;
            extStiffMatrixCU_CL = null;
            bendStiffMatrixDL = null;
            bendStiffMatrixDI_DL = null;
            bendStiffMatrixDU_DL = null;
            nbendStiffMatrixDLN = null;
            nbendStiffMatrixDIN_DLN = null;
            nbendStiffMatrixDUN_DLN = null;


            iStiffenerType = S3Plate.StiffenerType;

            iSecStiffenerType = S3Plate.SecondaryStiffenerType;       // integer is same dor secondary stiffener

            LA = S3Plate.PanelLength;
            rStSpacing = S3Plate.StiffenerSpacing;
            rTw = S3Plate.WebThickness;
            rBf = S3Plate.FlangeWidth;
            rTf = S3Plate.FlangeThickness;
            T = S3Plate.PlateThickness;
            rStHeight = S3Plate.StiffenerHeight;
            rSecStHw = S3Plate.SecondaryStiffenerHeight;
            rSecStTw = S3Plate.SecondaryStiffenerWebThickness;
            rSecStBf = S3Plate.SecondaryStiffenerFlangeWidth;
            rSecStTf = S3Plate.SecondaryStiffenerFlangeThickness;
            rStiffTiltAngle = S3Plate.TiltAngle;
            iNumSt = S3Plate.NoPrimaryStiffeners;
            iNoSecStiffeners = S3Plate.NoSecondaryStiffeners;
            iTransBoundCond = S3Plate.InPlaneSupport;
            iTypeOfSecStiff = S3Plate.SecondaryStiffenerBoundary;
            iPrimStiffBound = S3Plate.StiffenerBoundary;
            iLinearCalculation = S3Plate.LinearCalculation;

            if (S3Plate.UserImperfections == 0)
            {
                // overall geometric imperfection according to rule rule 2.4.1.1, set factor "ult_void_ratio" in PULS ini file to e0 = 0.5%
                S3Plate.ImperfectionPlate = rStSpacing / 200.0;
                S3Plate.ImperfectionStiffener = LA / 1000.0;                         // overall geometric imperfection (e0) of stiffener according to rule rule 2.4.2.1, set factor "ult_stiff_ratio" in PULS ini file to e0 = 0.1%
                S3Plate.ImperfectionStiffenerTilt = LA / 1000.0;
            }
            rImpP = S3Plate.ImperfectionPlate;           // maximum amplitude of imperfection of the plate (user-specified amplitude), [mm]
            rImpS = S3Plate.ImperfectionStiffener;                         // amplitude (user-specified) of axial imperfection of the primary stiffeners, [mm]
            rImpTilt = S3Plate.ImperfectionStiffenerTilt;                      // initial tilt angle (user-specified) of the primary stiffeners, [degrees]

            // These are pre-sized 3 by 3 buffers, with a 6 by 6 one for shear. The ones passed as
            // out are replaced by whatever the call assigns.
            double[,] extStiffMatrixCL_row = new double[3, 3];
            double[,] extStiffMatrixCI_CL_row = new double[3, 3];
            double[,] extStiffMatrixCU_CL_row = new double[3, 3];
            double[,] coupStiffMatrixBL_row = new double[3, 3];
            double[,] coupStiffMatrixBI_BL_row = new double[3, 3];
            double[,] coupStiffMatrixBU_BL_row = new double[3, 3];
            double[,] bendStiffMatrixDL_row = new double[3, 3];
            double[,] bendStiffMatrixDI_DL_row = new double[3, 3];
            double[,] bendStiffMatrixDU_DL_row = new double[3, 3];
            double[,] nbendStiffMatrixDLN_row = new double[3, 3];
            double[,] nbendStiffMatrixDIN_DLN_row = new double[3, 3];
            double[,] nbendStiffMatrixDUN_DLN_row = new double[3, 3];
            // The three ncoup buffers and the shear buffer are passed by value, without out. The
            // callee receives these allocated arrays, and none of them is returned to the caller.
            double[,] ncoupStiffMatrixBLN_row = new double[3, 3];
            double[,] ncoupStiffMatrixBIN_BLN_row = new double[3, 3];
            double[,] ncoupStiffMatrixBUN_BLN_row = new double[3, 3];
            double[,] shearStiffMatrixF_row = new double[6, 6];

            // Unlike ComputeS3, the element's flag is passed as given. No stress-based override is
            // applied in this method.
            iPurePressure = S3Plate.PurePressure;            // 1 = pure pressure,  0 = otherwise

            // local variable declarations
            double HazRedFactorAction = S3Plate.HazRedFactor;
            // Both enums are cast to int, since the extended call takes integer codes for the
            // material and the HAZ pattern.
            var iMatType = (int)S3Plate.MatType;            // material grade
            var HazPattern = (int)S3Plate.HazPattern;
            double rSigUltPlate = S3Plate.SigUltPlate;
            // Total panel breadth: stiffener count plus one, times the spacing. For example, 5
            // stiffeners at 800 give 4800.
            double totalLength = (iNumSt + 1) * rStSpacing;

            // output variables
            localLatPressEffect = 0.0;
            PEnumStatus bFlangeSlendernessReq = default(PEnumStatus);   // OK/Not OK indicator
            PEnumStatus bWebSlendernessReq = default(PEnumStatus);      // OK/Not OK indicator
            PEnumStatus bSecFlangeSlendernessReq = default(PEnumStatus);  // OK/Not OK indicator
            PEnumStatus bSecWebSlendernessReq = default(PEnumStatus);      // OK/Not OK indicator
            PEnumStatus bWebFlangeSlendReq = default(PEnumStatus);      // OK/Not OK indicator
            PEnumStatus bPlateSlendernessReq = default(PEnumStatus);    // OK/Not OK indicator
            PEnumStatus bSecStiffAspectRatio = default(PEnumStatus);    // OK/Not OK indicator
            PEnumStatus bAspectRatio = default(PEnumStatus);            // OK/Not OK indicator

            double rPlateSlendernessReq = 0.0;              // plate slenderness requirement
            double rPlateSlendernessActual = 0.0;           // actual plate slenderness
            double rPlateAspectRatioReq = 0.0;              // requirement plate aspect ratio
            double rPlateAspectRatioActual = 0.0;           // actual plate aspect ratio
            double rWebSlendernessReq = 0.0;                // web slenderness requirement
            double rWebSlendernessActual = 0.0;             // actual web slenderness
            double rFlangeSlendernessReq = 0.0;             // flange slenderness requirement
            double rFlangeSlendernessActual = 0.0;          // actual flange slenderness
            double rWebFlangeRatioReq = 0.0;                // web to flange ratio requirement
            double rWebFlangeRatioActual = 0.0;             // actual web to flange ratio
            double rSecStiffAspectRatioReq = 0.0;           // requirement secondary stiffener aspect ratio
            double rSecStiffAspectRatioActual = 0.0;        // actual secondary stiffener aspect ratio
            double rSecWebSlendernessReq = 0.0;             // secondary web slenderness requirement
            double rSecWebSlendernessActual = 0.0;          // actual secondary web slenderness
            double rSecFlangeSlendernessReq = 0.0;          // secondary flange slenderness requirement
            double rSecFlangeSlendernessActual = 0.0;       // actual secondary flange slenderness

            // For bulb stiffeners (type 2) the flange values from the input are zeroed so that
            // they add no flange. This happens before the web height is derived, so for a bulb the
            // web height equals the full stiffener height.
            if (iStiffenerType == 2)
            {
                // bulb flats input file has bf and tf greater than zero
                rBf = 0.0;
                rTf = 0.0;
            }

            if (iSecStiffenerType == 2)
            {
                // bulb flats input file has bf and tf greater than zero
                rSecStBf = 0.0;
                rSecStTf = 0.0;
            }

            // The web height is the stiffener height less the flange thickness.
            double webHeight = rStHeight - rTf;
            // This measures from mid-plate to mid-flange. For example, height 300, tf 15 and plate
            // t 12 give a web of 285 and 285 + 6 + 7.5 = 298.5. A bulb with tf = 0 and height 300
            // gives 300 + 6 = 306.
            double stiffenerHeightMidPlate = webHeight + T / 2.0 + rTf / 2.0;

            // Same rule as in ComputeS3. It uses rBf after the bulb zeroing, although the bulb
            // type 2 never enters this branch.
            if (iStiffenerType == 0 || iStiffenerType == 4)
                S3Plate.FlangeEccentricity = rBf / 2.0 - rTw / 2.0;
            double flangeEccentricity = S3Plate.FlangeEccentricity;

            double E1 = S3Plate.EModulus;
            double NY1 = S3Plate.PoissonsRatio;
            rSigFp = S3Plate.YieldStressPlate;                 // characteristic yield stress for plating, [N/mm2], 0 for pure stiffener analysis
            rSigFs = S3Plate.YieldStressStiffener;                 // characteristic yield stress for stiffener, [N/mm2], 0 for pure stiffener analysis
            double rSig10A_2 = S3Plate.Sigma1;                 // applied stress in local x-direction for plate loads [N/mm2]
            double rSig10B_2 = S3Plate.Sigma1;                 // applied stress in local x-direction for stiffener loads [N/mm2]
            double rSig20A_2 = S3Plate.Sigma21;                 // applied stress in local y-direction for stiffener loads [N/mm2]
            double rSig20B_2 = S3Plate.Sigma22;                 // applied stress in local y-direction for plate loads [N/mm2]
            double rTau12_2 = S3Plate.Tau12;
            double LP1 = S3Plate.Pressure;                 // pressure in 0 or 90 deg direction

            // The pre-stress arguments form the first load set. Both x-direction entries take
            // sigma1Pre and both y-direction entries take sigma2Pre.
            double rSig10A_1 = sigma1Pre;
            double rSig10B_1 = sigma1Pre;
            double rSig20A_1 = sigma2Pre;
            double rSig20B_1 = sigma2Pre;
            double rTau12_1 = tauPre;

            int iCriticalFailureMode = 0;

            double localEigenvalue = 0.0;
            double globalEigenvalue = 0.0;


            // initialise output parameters
            double ultimateLoadFactor = 0.0;
            double plateUtilisation = 0.0;
            double stiffenerUtilisation = 0.0;
            double buckStrengthLoadFactor = 0.0;
            // Set before the call so that the out parameter is assigned even when the call throws.
            loadFactors = null;


            int iErrorCode = 0;
            int iMessageCode = 0;
            int opThrowErrorMessage = 0;
            int itypePointError = 0;
            // Fixed at 1, so the call is always asked for the influence stiffness matrices that
            // are returned below.
            int CalculateInfluenceMatrices = 1;

            // This is called before the try block. Anything it throws goes straight to the caller,
            // without the errorList entries or the FatalTaskExecutionException wrapping.
            myCommando.SetNumParameters_S3(LA, rStSpacing, iNumSt, iNoSecStiffeners);
            // Isotropic shear modulus G = E / (2(1 + ν)). For example, E = 206000 and ν = 0.3 give
            // about 79231.
            double rShearModulus = E1 / (2.0 * (1.0 + NY1));                                             // shear modulus

            try
            {
                // The derived geometry values (totalLength, webHeight, stiffenerHeightMidPlate)
                // are passed here in place of the raw stiffener height. The callee returns the
                // scalar results together with all the fields and matrices handled below.
                myCommando.Calculate_S3_extended(ref iMatType, ref iLinearCalculation, ref E1, ref NY1, ref rShearModulus, ref rSigFp, ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1,
                        ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2, ref LA, ref totalLength, ref rStSpacing, ref webHeight, ref rTw, ref rBf,
                        ref rTf, ref T, ref rImpP, ref rImpS, ref rImpTilt, ref stiffenerHeightMidPlate, ref rSecStHw, ref rSecStTw, ref rSecStBf, ref rSecStTf, ref flangeEccentricity, ref rSigFs,
                        ref rSigUltPlate, ref HazRedFactorAction, ref rStiffTiltAngle, ref iNumSt, ref iNoSecStiffeners, ref iTransBoundCond, ref HazPattern,
                        ref CalculateInfluenceMatrices, ref opThrowErrorMessage, ref itypePointError, ref iTypeOfSecStiff, ref iPurePressure, ref iPrimStiffBound, ref iStiffenerType, ref iSecStiffenerType,
                        out bPlateSlendernessReq, out rPlateSlendernessReq, out rPlateSlendernessActual, out bAspectRatio, out rPlateAspectRatioReq, out rPlateAspectRatioActual,
                        out bWebSlendernessReq, out rWebSlendernessReq, out rWebSlendernessActual, out bFlangeSlendernessReq, out rFlangeSlendernessReq, out rFlangeSlendernessActual,
                        out bWebFlangeSlendReq, out rWebFlangeRatioReq, out rWebFlangeRatioActual, out bSecStiffAspectRatio, out rSecStiffAspectRatioReq, out rSecStiffAspectRatioActual,
                        out bSecWebSlendernessReq, out rSecWebSlendernessReq, out rSecWebSlendernessActual, out bSecFlangeSlendernessReq, out rSecFlangeSlendernessReq, out rSecFlangeSlendernessActual,
                        out globalEigenvalue, out localEigenvalue, out plateUtilisation, out localLatPressEffect, out stiffenerUtilisation, out ultimateLoadFactor, out buckStrengthLoadFactor, out iCriticalFailureMode,
                        out extStiffMatrixCL_row, out extStiffMatrixCI_CL_row, out extStiffMatrixCU_CL_row, out coupStiffMatrixBL_row, out coupStiffMatrixBI_BL_row, out coupStiffMatrixBU_BL_row,
                        out bendStiffMatrixDL_row, out bendStiffMatrixDI_DL_row, out bendStiffMatrixDU_DL_row, out nbendStiffMatrixDLN_row, out nbendStiffMatrixDIN_DLN_row, out nbendStiffMatrixDUN_DLN_row,
                        ncoupStiffMatrixBLN_row, ncoupStiffMatrixBIN_BLN_row, ncoupStiffMatrixBUN_BLN_row, shearStiffMatrixF_row,
                        out loadFactors, out bucklingMode, out plateEigenModes, out webEigenModes, out plateCollapseModes, out webCollapseModes, out plateImperfections, out webImperfections,
                        out stressX, out stressY, out stressXY, out stressEq, out stressWeb, out pressureResults, out ultimateCapacity, out globalImperfections, ref iErrorCode, ref iMessageCode);

                // The scalar result handling matches ComputeS3. The pre-stress inputs do not enter
                // the scaling, which uses only the second load set.
                if (iErrorCode == 0)
                {
                    S3Plate.UCSigma1 = rSig10A_2 * ultimateLoadFactor;
                    S3Plate.UCSigma21 = rSig20A_2 * ultimateLoadFactor;
                    S3Plate.UCSigma22 = rSig20B_2 * ultimateLoadFactor;
                    S3Plate.UCTau12 = rTau12_2 * ultimateLoadFactor;

                    S3Plate.LEBSigma1 = rSig10A_2 * localEigenvalue;
                    S3Plate.LEBSigma21 = rSig20A_2 * localEigenvalue;
                    S3Plate.LEBSigma22 = rSig20B_2 * localEigenvalue;
                    S3Plate.LEBTau12 = rTau12_2 * localEigenvalue;

                    S3Plate.GEBSigma1 = rSig10A_2 * globalEigenvalue;
                    S3Plate.GEBSigma21 = rSig20A_2 * globalEigenvalue;
                    S3Plate.GEBSigma22 = rSig20B_2 * globalEigenvalue;
                    S3Plate.GEBTau12 = rTau12_2 * globalEigenvalue;

                    S3Plate.CriticalFailureMode = iCriticalFailureMode;

                    S3Plate.LocalEigenvalue = localEigenvalue;
                    S3Plate.GlobalEigenvalue = globalEigenvalue;

                    if (ultimateLoadFactor > 0.0)
                        S3Plate.UCUsageFactor = 1.0 / ultimateLoadFactor;
                    else
                        S3Plate.UCUsageFactor = 0.0;

                    S3Plate.BSSigma1 = rSig10A_2 * buckStrengthLoadFactor;
                    S3Plate.BSSigma21 = rSig20A_2 * buckStrengthLoadFactor;
                    S3Plate.BSSigma22 = rSig20B_2 * buckStrengthLoadFactor;
                    S3Plate.BSTau12 = rTau12_2 * buckStrengthLoadFactor;
                    if (buckStrengthLoadFactor > 0.0)
                        S3Plate.BSUsageFactor = 1.0 / buckStrengthLoadFactor;
                    else
                        S3Plate.BSUsageFactor = 0.0;

                    // For pure pressure, we used to assign equal to local eigenvale. We decided to back but return -1. Now we need to reset the value to -1
                    var tol = 0.00001;
                    // Same pure-pressure test as in ComputeS3. rSig10B_2 is left out because it
                    // equals rSig10A_2.
                    if ((System.Math.Abs(rSig10A_2) < tol) && (System.Math.Abs(rSig20A_2) < tol) && (System.Math.Abs(rSig20B_2) < tol) && (System.Math.Abs(rTau12_2) < tol))
                    {
                        S3Plate.BSUsageFactor = -1.0;
                        S3Plate.UCUsageFactor = -1.0;
                    }

                }
                else
                {
                    S3Plate.UCSigma1 = 0.0;
                    S3Plate.UCSigma21 = 0.0;
                    S3Plate.UCSigma22 = 0.0;
                    S3Plate.UCTau12 = 0.0;

                    S3Plate.LEBSigma1 = 0.0;
                    S3Plate.LEBSigma21 = 0.0;
                    S3Plate.LEBSigma22 = 0.0;
                    S3Plate.LEBTau12 = 0.0;

                    S3Plate.GEBSigma1 = 0.0;
                    S3Plate.GEBSigma21 = 0.0;
                    S3Plate.GEBSigma22 = 0.0;
                    S3Plate.GEBTau12 = 0.0;

                    S3Plate.LocalEigenvalue = 0.0;
                    S3Plate.GlobalEigenvalue = 0.0;

                    S3Plate.BSSigma1 = 0.0;
                    S3Plate.BSSigma21 = 0.0;
                    S3Plate.BSSigma22 = 0.0;
                    S3Plate.BSTau12 = 0.0;

                    // Same failure markers as in ComputeS3: failure mode -1 and usage factors -1.
                    S3Plate.CriticalFailureMode = -1;

                    S3Plate.BSUsageFactor = -1.0;
                    S3Plate.UCUsageFactor = -1.0;
                }

                // As in ComputeS3, these are copied whatever the error code.
                S3Plate.ErrorCode = iErrorCode;
                S3Plate.WarningCode = iMessageCode;
                S3Plate.PlateSlendernessReqOK = (int)bPlateSlendernessReq;
                S3Plate.PlateSlendernessReq = rPlateSlendernessReq;
                S3Plate.PlateSlendernessActual = rPlateSlendernessActual;
                S3Plate.PlateAspectRatioReqOK = (int)bAspectRatio;
                S3Plate.PlateAspectRatioReq = rPlateAspectRatioReq;
                S3Plate.PlateAspectRatioActual = rPlateAspectRatioActual;
                S3Plate.WebSlendernessReqOK = (int)bWebSlendernessReq;
                S3Plate.WebSlendernessReq = rWebSlendernessReq;
                S3Plate.WebSlendernessActual = rWebSlendernessActual;
                S3Plate.FlangeSlendernessReqOK = (int)bFlangeSlendernessReq;
                S3Plate.FlangeSlendernessReq = rFlangeSlendernessReq;
                S3Plate.FlangeSlendernessActual = rFlangeSlendernessActual;
                S3Plate.WebFlangeRatioReqOK = (int)bWebFlangeSlendReq;
                S3Plate.WebFlangeRatioReq = rWebFlangeRatioReq;
                S3Plate.WebFlangeRatioActual = rWebFlangeRatioActual;
                S3Plate.SecStiffAspectRatioReqOK = (int)bSecStiffAspectRatio;
                S3Plate.SecStiffAspectRatioReq = rSecStiffAspectRatioReq;
                S3Plate.SecStiffAspectRatioActual = rSecStiffAspectRatioActual;
                S3Plate.SecWebSlendernessReqOK = (int)bSecWebSlendernessReq;
                S3Plate.SecWebSlendernessReq = rSecWebSlendernessReq;
                S3Plate.SecWebSlendernessActual = rSecWebSlendernessActual;
                S3Plate.SecFlangeSlendernessReqOK = (int)bSecFlangeSlendernessReq;
                S3Plate.SecFlangeSlendernessReq = rSecFlangeSlendernessReq;
                S3Plate.SecFlangeSlendernessActual = rSecFlangeSlendernessActual;


                // Each field is replaced by a new reordered copy. For the 3 by 3 stiffness
                // matrices below, SwapIndex is a true transpose, since they are square.
                plateEigenModes = SwapIndex(plateEigenModes);
                webEigenModes = SwapIndex(webEigenModes);
                plateCollapseModes = SwapIndex(plateCollapseModes);
                webCollapseModes = SwapIndex(webCollapseModes);
                plateImperfections = SwapIndex(plateImperfections);
                webImperfections = SwapIndex(webImperfections);
                globalImperfections = SwapIndex(globalImperfections);
                bucklingMode = SwapIndex(bucklingMode);
                stressX = SwapIndex(stressX);
                stressY = SwapIndex(stressY);
                stressXY = SwapIndex(stressXY);
                stressEq = SwapIndex(stressEq);
                stressWeb = SwapIndex(stressWeb);
                ultimateCapacity = SwapIndex(ultimateCapacity);
                pressureResults = SwapIndex(pressureResults);
                // Only the extension and the two bending matrix families are returned. The
                // coupling matrices received through out are not passed to the caller.
                extStiffMatrixCL = SwapIndex(extStiffMatrixCL_row);
                extStiffMatrixCI_CL = SwapIndex(extStiffMatrixCI_CL_row);
                extStiffMatrixCU_CL = SwapIndex(extStiffMatrixCU_CL_row);
                bendStiffMatrixDL = SwapIndex(bendStiffMatrixDL_row);
                bendStiffMatrixDI_DL = SwapIndex(bendStiffMatrixDI_DL_row);
                bendStiffMatrixDU_DL = SwapIndex(bendStiffMatrixDU_DL_row);
                nbendStiffMatrixDLN = SwapIndex(nbendStiffMatrixDLN_row);
                nbendStiffMatrixDIN_DLN = SwapIndex(nbendStiffMatrixDIN_DLN_row);
                nbendStiffMatrixDUN_DLN = SwapIndex(nbendStiffMatrixDUN_DLN_row);
            }
            catch
            {
                // The catch also covers the result writing and every SwapIndex call. A null field
                // from the call would end up here as a fatal error.
                errorList.FatalError("Unmanaged exception in call to pulsComando.Calculate_S3_Steel_extended(...)", "");
                errorList.FatalError(" ref iLinearCalculation:" + iLinearCalculation + " ref E:" + E1 + " ref NY:" + NY1 + " ref rSigFp:" + rSigFp + " ref LP1:" + LP1 +
                        " ref rSig10A_1:" + rSig10A_1 + " ref rSig10B_1:" + rSig10B_1 + " ref rSig20A_1:" + rSig20A_1 + " ref rSig20B_1:" + rSig20B_1 +
                        " ref rTau12_1:" + rTau12_1 + " ref rSig10A_2:" + rSig10A_2 + " ref rSig10B_2:" + rSig10B_2 + " ref rSig20A_2:" + rSig20A_2 + " ref rSig20B_2:" + rSig20B_2 +
                        " ref rTau12_2:" + rTau12_2 + " ref LA:" + LA + " ref rStSpacing:" + rStSpacing + " ref rTw:" + rTw + " ref rBf:" + rBf + " ref rTf:" + rTf +
                        " ref rTp:" + T + " ref rStHeight:" + rStHeight + " ref rSecStHw:" + rSecStHw + " ref rSecStTw" + rSecStTw + " ref rSecStBf:" + rSecStBf + " ref rSecStTf:" + rSecStTf +
                        " ref rSigFs:" + rSigFs + " ref rStiffTiltAngle:" + rStiffTiltAngle + " ref iNumSt:" + iNumSt + " ref iNoSecStiffeners:" + iNoSecStiffeners + " ref iTransBoundCond:" + iTransBoundCond +
                        " ref iTypeOfSecStiff:" + iTypeOfSecStiff + " ref iPrimStiffBound:" + iPrimStiffBound +
                        " ref iStiffenerType:" + iStiffenerType + " ref iSecStiffenerType:" + iSecStiffenerType +
                        " out bFlangeSlendernessReq:" + bFlangeSlendernessReq + " out bWebSlendernessReq:" + bWebSlendernessReq + " out bSecFlangeSlendernessReq:" + bSecFlangeSlendernessReq +
                        " out bSecWebSlendernessReq:" + bSecWebSlendernessReq + " out bWebFlangeSlendReq:" + bWebFlangeSlendReq + " out bPlateSlendernessReq:" + bPlateSlendernessReq +
                        " out bSecStiffAspectRatio:" + bSecStiffAspectRatio + " out bAspectRatio:" + bAspectRatio + " ref iErrorCode:" + iErrorCode + " ref iMessageCode:" + iMessageCode +
                        " out rGlobalEigenvalue:" + globalEigenvalue + " out rLocalEigenvalue:" + localEigenvalue +
                        " out ULSloadfactor:" + ultimateLoadFactor + " out BSLoadFactor:" + buckStrengthLoadFactor + " out iCriticalFailureMode:" + iCriticalFailureMode, "");
                // As in the other methods, the rethrown exception holds only the routine name. The
                // input dump is in errorList.
                throw new GALDALOR.BRIX.TaskExecution.FatalTaskExecutionException("Unmanaged exception in call to pulsComando.Calculate_S3_Steel_extended(...)");
            }
        }
        #endregion
    }
}
