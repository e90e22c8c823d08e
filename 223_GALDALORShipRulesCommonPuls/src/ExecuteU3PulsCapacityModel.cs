/*
 * Runs one PULS capacity calculation for the U3Element stored under "U3Plate" in the execution
 * context and writes the results back onto that element. ExecuteActivity turns the element's four
 * rotational support codes into numeric boundary values and copies plate size, material and
 * stresses into locals. It passes all of them by ref to PulsCommando.Calculate_U3. On a zero error
 * code, the returned ULS and BS load factors and the local eigenvalue scale the input stresses
 * into the element's UC, BS and LEB fields; on any other code those fields are cleared. If
 * anything in the try block throws, the arguments are logged to the "PulsErrorList" list in the
 * root context and FatalTaskExecutionException is raised.
 */
using System;
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.TaskExecution;

namespace GALDALOR.ShipRules.Common.Puls {
    /// <summary>
    /// Takes Area Based Approximation model and calls SoftwareEngine "OggFlate" routin. 
    /// Returns correct PULS output to Generic U3 element
    /// </summary>
    public class ExecuteU3PulsCapacityModel : AtomicTaskActivity {

        /// <summary>
        /// If "U3Plate" is missing or is not a U3Element, mPlate is null and the first property
        /// read throws NullReferenceException. That happens outside the try, so nothing is logged.
        /// </summary>
        protected override void ExecuteActivity(ITask spawningTask
                                , IExecutionContext context) {

            U3Element mPlate = context["U3Plate"] as U3Element;
            List<string> errorList = new List<string>();
            // A new list replaces any earlier one on each run, and it stays empty unless the try
            // block throws.
            context.RootContext["PulsErrorList"] = errorList;
            PulsCommando pulsComando = new PulsCommando();
            //prepare calculation
            double rBoundCondLeft;
            double rBoundCondRight;
            double rBoundCondUpper;
            double rBoundCondLower;
            int iLinearCalculation;
            double LA;
            double LB;
            double T;
            double LP1;

            double rSig10A_1;
            double rSig10B_1;
            double rSig20A_1;
            double rSig20B_1;
            double rTau12_1;

            double rSig10A_2;
            double rSig10B_2;
            double rSig20A_2;
            double rSig20B_2;
            double rTau12_2;

            double E;
            double NY;
            double SIGF;
            double rTestVariable;

            int iMembraneBound;
            double pBSLoadFactor;
            int iErrorCode;
            int iMessageCode;

            // All four edges map their support code the same way. Code 0 gives 0, code 1 gives -1,
            // code 2 gives the edge's own value, and any other code keeps the initial 0. For
            // example, RotationalSupportLeft = 2 with RotationalSupportLeftValue = 0.3 passes 0.3
            // as rBoundCondLeft.
            int rotsupupper = mPlate.RotationalSupportUpper;
            int rotsuplower = mPlate.RotationalSupportLower;
            int rotsupleft = mPlate.RotationalSupportLeft;
            int rotsupright = mPlate.RotationalSupportRight;

            rBoundCondUpper = 0;
            if (rotsupupper == 0) {
                rBoundCondUpper = 0;
            }
            if (rotsupupper == 1) {
                rBoundCondUpper = -1;
            }
            if (rotsupupper == 2) {
                rBoundCondUpper = mPlate.RotationalSupportUpperValue;
            }


            rBoundCondLower = 0;
            if (rotsuplower == 0) {
                rBoundCondLower = 0;
            }
            if (rotsuplower == 1) {
                rBoundCondLower = -1;
            }
            if (rotsuplower == 2) {
                rBoundCondLower = mPlate.RotationalSupportLowerValue;
            }

            rBoundCondLeft = 0;
            if (rotsupleft == 0) {
                rBoundCondLeft = 0;
            }
            if (rotsupleft == 1) {
                rBoundCondLeft = -1;
            }
            if (rotsupleft == 2) {
                rBoundCondLeft = mPlate.RotationalSupportLeftValue;
            }

            rBoundCondRight = 0;
            if (rotsupright == 0) {
                rBoundCondRight = 0;
            }
            if (rotsupright == 1) {
                rBoundCondRight = -1;
            }
            if (rotsupright == 2) {
                rBoundCondRight = mPlate.RotationalSupportRightValue;
            }

            // in plane support bound 1:inplane support, 0:inplane cannot be assumed.
            int iInPlaneSupportBound = mPlate.InPlaneSupport;
            iMembraneBound = iInPlaneSupportBound;
            T = mPlate.PlateThickness;
            // LA takes the plate length and LB the plate width, and T carries the thickness.
            LA = mPlate.PlateLength;
            LB = mPlate.PlateWidth;
            E = mPlate.EModulus;
            NY = mPlate.PoissonsRatio;
            SIGF = mPlate.YieldStressPlate;
            // All five element stresses, including Sigma12 as rSig10B_2, go into the _2 set that
            // the results are scaled from. The _1 set is passed as zeros.
            rSig10A_2 = mPlate.Sigma11;
            rSig10B_2 = mPlate.Sigma12;
            rSig20A_2 = mPlate.Sigma21;
            rSig20B_2 = mPlate.Sigma22;
            rTau12_2 = mPlate.Tau12;
            LP1 = mPlate.Pressure;

            iLinearCalculation = mPlate.LinearCalculation;

            rSig10A_1 = 0;
            rSig10B_1 = 0;
            rSig20A_1 = 0;
            rSig20B_1 = 0;
            rTau12_1 = 0;
            // These fixed values are passed on every run and are not taken from the element.
            double rVersion = 2;
            int iSubNumber = 10;
            // Multiplying by 1.0 turns No into the double the call takes.
            rTestVariable = mPlate.No * 1.0;

            // These are arrived at in calculation
            iErrorCode = 0;
            iMessageCode = 0;
            Console.WriteLine("Starting PULS");
            // Status flags start as NotCalculated and numeric outputs start at 0. Any output the
            // call leaves untouched reaches the element with these values.
            GALDALOR.ShipRules.Common.Puls.PEnumStatus bSlendernessPlate = PEnumStatus.NotCalculated;
            GALDALOR.ShipRules.Common.Puls.PEnumStatus bAspectRatio = PEnumStatus.NotCalculated;
            double rPlateSlendernessReq = 0;
            double rPlateSlendernessActual = 0;
            double rAspectRatioReq = 0;
            double rAspectRatioActual = 0;
            double rLocalEigenvalue = 0;
            double rULSLoadFactor = 0;
            pBSLoadFactor = 0;
            // Calculate (Versjon 2.0)
            // ULS condition
            try {
                // Every argument is by ref, so the order must match the parameter list of
                // Calculate_U3 exactly.
                pulsComando.Calculate_U3(ref rVersion, ref iSubNumber, ref iLinearCalculation,
                ref rBoundCondLeft,
                ref rBoundCondRight,
                ref rBoundCondUpper,
                ref rBoundCondLower,
                ref LA,
                ref LB,
                ref T,
                ref LP1,
                ref rSig10A_1,
                ref rSig10B_1,
                ref rSig20A_1,
                ref rSig20B_1,
                ref rTau12_1,
                ref rSig10A_2,
                ref rSig10B_2,
                ref rSig20A_2,
                ref rSig20B_2,
                ref rTau12_2,
                ref E,
                ref NY,
                ref SIGF, ref rTestVariable,
                ref iMembraneBound, ref bSlendernessPlate, ref rPlateSlendernessReq, ref rPlateSlendernessActual, ref bAspectRatio, ref rAspectRatioReq, ref rAspectRatioActual,
                ref iErrorCode, ref iMessageCode, ref rLocalEigenvalue, ref rULSLoadFactor, ref pBSLoadFactor);
                // This prints the raw load factor returned by the call, before either branch runs.
                Console.WriteLine(String.Format("ULSloadfactor (U3):{0}", rULSLoadFactor));
                // update local buckling (no stiffeners!)
                if (iErrorCode == 0) {
                    // For example, rSig10B_2 = 80 and rULSLoadFactor = 1.25 give UCSigma12 = 100
                    // and UCUsageFactor = 0.8. A factor of 0 or below gives a usage factor of 0.
                    mPlate.UCSigma11 = rSig10A_2 * rULSLoadFactor;
                    mPlate.UCSigma12 = rSig10B_2 * rULSLoadFactor;
                    mPlate.UCSigma21 = rSig20A_2 * rULSLoadFactor;
                    mPlate.UCSigma22 = rSig20B_2 * rULSLoadFactor;
                    mPlate.UCTau12 = rTau12_2 * rULSLoadFactor;
                    if (rULSLoadFactor > 0) {
                        mPlate.UCUsageFactor = 1.0 / rULSLoadFactor;
                    } else {
                        mPlate.UCUsageFactor = 0;
                    }
                    // The BS fields use pBSLoadFactor in the same way. For example, 2.0 gives
                    // BSUsageFactor = 0.5.
                    mPlate.BSSigma11 = rSig10A_2 * pBSLoadFactor;
                    mPlate.BSSigma12 = rSig10B_2 * pBSLoadFactor;
                    mPlate.BSSigma21 = rSig20A_2 * pBSLoadFactor;
                    mPlate.BSSigma22 = rSig20B_2 * pBSLoadFactor;
                    mPlate.BSTau12 = rTau12_2 * pBSLoadFactor;
                    if (pBSLoadFactor > 0) {
                        mPlate.BSUsageFactor = 1.0 / pBSLoadFactor;
                    } else {
                        mPlate.BSUsageFactor = 0;
                    }
                    // This zero-stress test runs after both reciprocals, so an all-zero load
                    // leaves both usage factors at -1.
                    if (rSig10A_2 == 0.0 && rSig10B_2 == 0.0 && rSig20A_2 == 0.0 && rSig20B_2 == 0.0 && rTau12_2 == 0.0) {
                        mPlate.BSUsageFactor = -1;
                        mPlate.UCUsageFactor = -1;
                    }
                    // LEB stresses are scaled by the local eigenvalue only. This call returns no
                    // global eigenvalue or failure mode.
                    mPlate.LEBSigma11 = rSig10A_2 * rLocalEigenvalue;
                    mPlate.LEBSigma12 = rSig10B_2 * rLocalEigenvalue;
                    mPlate.LEBSigma21 = rSig20A_2 * rLocalEigenvalue;
                    mPlate.LEBSigma22 = rSig20B_2 * rLocalEigenvalue;
                    mPlate.LEBTau12 = rTau12_2 * rLocalEigenvalue;
                } else {
                    // The error branch clears the stresses and sets the usage factors to -1.
                    // LocalEigenvalue is not set here because the code after this branch writes
                    // it.
                    mPlate.UCSigma11 = 0;
                    mPlate.UCSigma12 = 0;
                    mPlate.UCSigma21 = 0;
                    mPlate.UCSigma22 = 0;
                    mPlate.UCTau12 = 0;
                    mPlate.BSSigma11 = 0;
                    mPlate.BSSigma12 = 0;
                    mPlate.BSSigma21 = 0;
                    mPlate.BSSigma22 = 0;
                    mPlate.BSTau12 = 0;
                    mPlate.LEBSigma11 = 0;
                    mPlate.LEBSigma12 = 0;
                    mPlate.LEBSigma21 = 0;
                    mPlate.LEBSigma22 = 0;
                    mPlate.LEBTau12 = 0;
                    mPlate.BSUsageFactor = -1;
                    mPlate.UCUsageFactor = -1;

                }
                mPlate.ErrorCode = iErrorCode;
                mPlate.WarningCode = iMessageCode;
                // This runs after either branch, so after an error it holds whatever the call left
                // in rLocalEigenvalue, which starts at 0.
                mPlate.LocalEigenvalue = rLocalEigenvalue;
                // Casting the status flags stores their underlying enum numbers in the ReqOK
                // fields.
                mPlate.SlendernessReqOK = (int)bSlendernessPlate;
                mPlate.SlendernessReq = rPlateSlendernessReq;
                mPlate.SlendernessActual = rPlateSlendernessActual;
                mPlate.AspectRatioReqOK = (int)bAspectRatio;
                mPlate.AspectRatioReq = rAspectRatioReq;
                mPlate.AspectRatioActual = rAspectRatioActual;
            } catch {
                // Any exception from the call or from the writes above lands here. The logged
                // values are the by-ref arguments as they stood at the failure.
                errorList.Add("Unmanaged exception in call to pulsComando.Calculate_U3(...)");
                errorList.Add("ref rVersion:" + rVersion.ToString()
                       + " ref iSubNumber:" + iSubNumber.ToString()
                       + " ref iLinearCalculation:" + iLinearCalculation.ToString()
                       + " ref rBoundCondLeft:" + rBoundCondLeft.ToString()
                       + " ref rBoundCondRight" + rBoundCondRight.ToString()
                       + " ref rBoundCondUpper:" + rBoundCondUpper.ToString()
                       + " ref rBoundCondLower:" + rBoundCondLower.ToString()
                       + " ref LA" + LA.ToString()
                       + " ref LB:" + LB.ToString()
                       + " ref T:" + T.ToString()
                       + " ref LP1" + LP1.ToString()
                       + " ref rSig10A_1:" + rSig10A_1.ToString()
                       + " ref rSig10B_1:" + rSig10B_1.ToString()
                       + " ref rSig20A_1:" + rSig20A_1.ToString()
                       + " ref rSig20B_1:" + rSig20B_1.ToString()
                       + " ref rTau12_1:" + rTau12_1.ToString()
                       + " ref rSig10A_2:" + rSig10A_2.ToString()
                       + " ref rSig10B_2:" + rSig10B_2.ToString()
                       + " ref rSig20A_2:" + rSig20A_2.ToString()
                       + " ref rSig20B_2:" + rSig20B_2.ToString()
                       + " ref rTau12_2:" + rTau12_2.ToString()
                       + " ref E:" + E.ToString()
                       + " ref NY:" + NY.ToString()
                       + "ref SIGF:" + SIGF.ToString()
                       + " ref rTestVariable:" + rTestVariable.ToString()
                       + " ref iMembraneBound:" + iMembraneBound.ToString()
                       + " out bPlateSlendernessReq:" + bSlendernessPlate.ToString()
                       + " out bAspectRatio:" + bAspectRatio
                       + " ref iErrorCode" + iErrorCode.ToString()
                       + " ref iMessageCode:" + iMessageCode.ToString()
                       + " out eigenvalue:" + rLocalEigenvalue.ToString()
                       + " out ULSloadfactor" + rULSLoadFactor.ToString()
                       + " out BSLoadFactor" + pBSLoadFactor.ToString()
                );
                // The list holds both lines before this exception stops the task. The caught
                // exception is not attached to it.
                throw new FatalTaskExecutionException("Unmanaged exception in call to pulsComando.Calculate_U3(...)");
            }
        }
    }
}
