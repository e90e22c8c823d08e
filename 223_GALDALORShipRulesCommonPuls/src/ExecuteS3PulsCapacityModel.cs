/*
 * Runs one PULS capacity calculation for the S3Element stored under "S3Plate" in the execution
 * context and writes the results back onto that same element. ExecuteActivity copies the element's
 * geometry, material, stress and boundary properties into locals and passes each one by ref to
 * PulsCommando.Calculate_S3_Steel. It then scales the returned load factors and eigenvalues
 * against the input stresses to fill the element's UC, LEB, GEB and BS fields, along with the
 * requirement checks. A new error list is placed under "PulsErrorList" in the root context before
 * the call. That list is filled only if something inside the try block throws, after which the
 * activity raises FatalTaskExecutionException.
 */
using System;
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.TaskExecution;

namespace GALDALOR.ShipRules.Common.Puls {
    /// <summary>
    /// Takes Area Based Approximation model and calls SoftwareEngine "OggFlate" routin. 
    /// Returns correct PULS output to Generic S3 element
    /// </summary>
    public class ExecuteS3PulsCapacityModel : AtomicTaskActivity {

        /// <summary>
        /// Results reach callers only through the element held in the context, since the method
        /// returns nothing. If "S3Plate" is missing or is not an S3Element, the as-cast gives null.
        /// The first property read then throws NullReferenceException before the try block, so
        /// nothing is written to the error list.
        /// </summary>
        protected override void ExecuteActivity(ITask spawningTask
                                , IExecutionContext context) {

            // Prepare calculation
            S3Element mPlate = context["S3Plate"] as S3Element;
            List<string> errorList = new List<string>();
            // The list is new on every run and replaces any list an earlier run left in the root
            // context. A run that does not throw leaves it empty.
            context.RootContext["PulsErrorList"] = errorList;
            PulsCommando pulsComando = new PulsCommando();

            // Both load factors start at 0 and are set only by the call. If the call leaves them
            // at 0, the usage factors below fall back to 0 instead of dividing by zero.
            double BSLoadFactor = 0;
            double ULSloadfactor = 0; 
            //prepare calculation
            double LA;
            // Every input and output of Calculate_S3_Steel needs its own assignable local because
            // it is passed by ref. The call may overwrite any of them, inputs included.
            double rStSpacing;
            double rTw;
            double rBf;
            double rTf;
            double rTp;
            double rStHeight;
            double rSecStHw;
            double rSecStTw;
            double rSecStBf;
            double rSecStTf;
            double rSigFp;
            double rSigFs;
            int rNumSt;
            double rStiffTiltAngle;
            double LP1;
            int iNoSecStiffeners;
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
            double rLocalEigenvalue;
            double rGlobalEigenvalue;
            int iCriticalFailureMode;
            double rTestVariable;
            int iTransBoundCond = 0;
            int iPrimStiffBound;
            int iSecStiffBound;
            int iStiffenerType;
            int iSecondaryStiffenerType;
            int iLinearCalculation;
            // The status flags start at the enum's default value and are later cast to int for the
            // element, so the element stores the underlying number rather than the name.
            PEnumStatus bFlangeSlenderness = default(PEnumStatus);
            PEnumStatus bWebSlenderness = default(PEnumStatus);
            PEnumStatus bSecFlangeSlenderness = default(PEnumStatus);
            PEnumStatus bSecWebSlenderness = default(PEnumStatus);
            PEnumStatus bWebFlangeSlendReq = default(PEnumStatus);

            PEnumStatus bPlateSlendernessPlate = default(PEnumStatus);
            PEnumStatus bSecStiffAspectRatio = default(PEnumStatus);
            PEnumStatus bAspectRatio = default(PEnumStatus);

            // Each check returns a status flag, a required value (Req) and an actual value
            // (Actual). All of them start at 0, so the element receives 0 for any value the call
            // does not set.
            double rFlangeSlendernessReq = 0;
            double rWebSlendernessReq = 0;
            double rSecFlangeSlendernessReq=0;
            double rSecWebSlendernessReq=0;
            double rWebFlangeSlendReq=0;
            double rPlateSlendernessporReq=0;
            double rSecAspectRatio=0;
            double rAspectRatioporReq=0;

            double rFlangeSlendernessActual = 0;
            double rWSlenderActual = 0;
            double rSecFSlenderActual=0;
            double rSecWSlenderActual=0;
            double rWebFlangeSlendActual=0;
            double rPlateSlendernessporActual=0;
            double rSecAspectACtual=0;
            double rAspectRatioporActual=0;
            LA = mPlate.PanelLength;
            rStSpacing = mPlate.StiffenerSpacing;
            rTw = mPlate.WebThickness;
            rBf = mPlate.FlangeWidth;
            rTf = mPlate.FlangeThickness;
            rTp = mPlate.PlateThickness;
            rStHeight = mPlate.StiffenerHeight;
            rSecStHw = mPlate.SecondaryStiffenerHeight;
            rSecStTw = mPlate.SecondaryStiffenerWebThickness;
            rSecStBf = mPlate.SecondaryStiffenerFlangeWidth;
            rSecStTf = mPlate.SecondaryStiffenerFlangeThickness;
            rSecStTw = mPlate.SecondaryStiffenerWebThickness;
            rNumSt = mPlate.NoSecondaryStiffeners;
            iNoSecStiffeners = 0;
            iTransBoundCond = 0;
            iPrimStiffBound = mPlate.SecondaryStiffenerBoundary;
            iSecStiffBound = mPlate.StiffenerBoundary;
            iStiffenerType = mPlate.StiffenerType;
            rSecStHw = mPlate.SecondaryStiffenerHeight;
            rSecStTw = mPlate.SecondaryStiffenerWebThickness;
            rSecStBf = mPlate.SecondaryStiffenerFlangeWidth;
            rSecStTf = mPlate.SecondaryStiffenerFlangeThickness;
            iStiffenerType = mPlate.StiffenerType;

            rStiffTiltAngle = mPlate.TiltAngle;
            rNumSt = mPlate.NoPrimaryStiffeners;
            iNoSecStiffeners = mPlate.NoSecondaryStiffeners;
            iSecStiffBound = mPlate.SecondaryStiffenerBoundary;
            iPrimStiffBound = mPlate.StiffenerBoundary;
            iStiffenerType = mPlate.StiffenerType;
            iSecondaryStiffenerType = mPlate.SecondaryStiffenerType;
            // rVersion and iSubNumber are fixed values passed on every run and are not read from
            // the element.
            double rVersion = 2;
            int iSubNumber = 10;
            // Multiplying by 1.0 turns the element's No into the double the call expects. The same
            // value is echoed in the failure log.
            rTestVariable = mPlate.No * 1.0;
            E = mPlate.EModulus;
            NY = mPlate.PoissonsRatio;
            rSigFp = mPlate.YieldStressPlate;
            rSigFs = mPlate.YieldStressStiffener;
            // Only the _2 stress set carries the element's loads. Sigma1 feeds both rSig10A_2 and
            // rSig10B_2, Sigma21 and Sigma22 feed the two rSig20 values, and Tau12 feeds the
            // shear. All results below are scaled from these _2 values.
            rSig10A_2 = mPlate.Sigma1;
            rSig10B_2 = mPlate.Sigma1;
            rSig20A_2 = mPlate.Sigma21;
            rSig20B_2 = mPlate.Sigma22;
            rTau12_2 = mPlate.Tau12;
            LP1 = mPlate.Pressure;
            iLinearCalculation = mPlate.LinearCalculation;
            // The _1 stress set is always passed as zeros.
            rSig10A_1 = 0;
            rSig10B_1 = 0;
            rSig20A_1 = 0;
            rSig20B_1 = 0;
            rTau12_1 = 0;
            // A value of 0 after the call selects the result branch. A call that returns without
            // setting iErrorCode therefore counts as success.
            int iErrorCode = 0;
            int iMessageCode = 0;
            rLocalEigenvalue = 0;
            rGlobalEigenvalue = 0;
            iCriticalFailureMode = 0;
            // The try covers the call and every write to mPlate, so an exception from a property
            // setter is logged and rethrown exactly like one from the calculation.
            try {
                Console.WriteLine("Starting PULS");
                // Every argument is by ref, so the order must match the parameter list of
                // Calculate_S3_Steel. Swapping two arguments of the same type still compiles but
                // feeds the wrong values.
                pulsComando.Calculate_S3_Steel(ref rVersion, ref iSubNumber, ref iLinearCalculation,
                    ref E, ref NY, ref rSigFp,
                    ref LP1,
                    ref rSig10A_1, ref rSig10B_1,
                    ref rSig20A_1, ref rSig20B_1,
                    ref rTau12_1, ref rSig10A_2, ref rSig10B_2,
                    ref rSig20A_2, ref rSig20B_2, ref rTau12_2,
                    ref LA, ref rStSpacing, ref rTw,
                    ref rBf, ref rTf, ref rTp,
                    ref rStHeight, ref rSecStHw, ref rSecStTw,
                    ref rSecStBf, ref rSecStTf,
                    ref rSigFs, ref rStiffTiltAngle, ref rNumSt,
                    ref iNoSecStiffeners, ref iTransBoundCond,
                    ref iSecStiffBound, ref iPrimStiffBound, ref iStiffenerType,
                    ref iSecondaryStiffenerType, ref bPlateSlendernessPlate, ref rPlateSlendernessporReq,
                    ref rPlateSlendernessporActual, ref bAspectRatio, ref rAspectRatioporReq,
                    ref rAspectRatioporActual, ref bWebSlenderness, ref rWebSlendernessReq,
                    ref rWSlenderActual, ref bFlangeSlenderness, ref rFlangeSlendernessReq,
                    ref rFlangeSlendernessActual, ref bWebFlangeSlendReq, ref rWebFlangeSlendReq, ref rWebFlangeSlendActual,
                    ref bSecStiffAspectRatio, ref rSecAspectRatio, ref rSecAspectACtual,
                    ref bSecWebSlenderness, ref rSecWebSlendernessReq, ref rSecWSlenderActual,
                    ref bSecFlangeSlenderness, ref rSecFlangeSlendernessReq, ref rSecFSlenderActual,
                    ref iErrorCode,
                    ref iMessageCode, ref rGlobalEigenvalue, ref rLocalEigenvalue, ref ULSloadfactor,
                    ref BSLoadFactor, ref iCriticalFailureMode, ref rTestVariable);
                // update local and global buckling
                if (iErrorCode == 0) {
                    // Each result stress is an input stress times a factor from the call. For
                    // example, rSig10A_2 = 100 and ULSloadfactor = 2.5 give UCSigma1 = 250. The
                    // local and global eigenvalues scale the same inputs for the LEB and GEB
                    // fields.
                    mPlate.UCSigma1 = rSig10A_2 * ULSloadfactor;
                    mPlate.UCSigma21 = rSig20A_2 * ULSloadfactor;
                    mPlate.UCSigma22 = rSig20B_2 * ULSloadfactor;
                    mPlate.UCTau12 = rTau12_2 * ULSloadfactor;
                    mPlate.LEBSigma1 = rSig10A_2 * rLocalEigenvalue;
                    mPlate.LEBSigma21 = rSig20A_2 * rLocalEigenvalue;
                    mPlate.LEBSigma22 = rSig20B_2 * rLocalEigenvalue;
                    mPlate.LEBTau12 = rTau12_2 * rLocalEigenvalue;
                    mPlate.GEBSigma1 = rSig10A_2 * rGlobalEigenvalue;
                    mPlate.GEBSigma21 = rSig20A_2 * rGlobalEigenvalue;
                    mPlate.GEBSigma22 = rSig20B_2 * rGlobalEigenvalue;
                    mPlate.GEBTau12 = rTau12_2 * rGlobalEigenvalue;
                    mPlate.CriticalFailureMode = iCriticalFailureMode;
                    mPlate.LocalEigenvalue = rLocalEigenvalue;
                    mPlate.GlobalEigenvalue = rGlobalEigenvalue;
                    // The usage factor is the reciprocal of the load factor, so 2.5 gives 0.4. A
                    // load factor of 0 or below gives 0 instead.
                    if (ULSloadfactor > 0) {
                        mPlate.UCUsageFactor = 1.0 / ULSloadfactor;
                    } else {
                        mPlate.UCUsageFactor = 0;
                    }
                    // The BS fields follow the same pattern with BSLoadFactor. For example,
                    // BSLoadFactor = 4 with rSig20A_2 = 50 gives BSSigma21 = 200 and BSUsageFactor
                    // = 0.25.
                    mPlate.BSSigma1 = rSig10A_2 * BSLoadFactor;
                    mPlate.BSSigma21 = rSig20A_2 * BSLoadFactor;
                    mPlate.BSSigma22 = rSig20B_2 * BSLoadFactor;
                    mPlate.BSTau12 = rTau12_2 * BSLoadFactor;
                    if (BSLoadFactor > 0) {
                        mPlate.BSUsageFactor = 1.0 / BSLoadFactor;
                    } else {
                        mPlate.BSUsageFactor = 0;
                    }

                    // When all tested input stresses are zero, both usage factors are overwritten
                    // with -1. This test has to stay after the reciprocal steps, or they would
                    // replace the -1.
                    if (rSig10A_2 == 0.0 && rSig20A_2 == 0.0 && rSig20B_2 == 0.0 && rTau12_2 == 0.0) {
                        mPlate.BSUsageFactor = -1;
                        mPlate.UCUsageFactor = -1;
                    }
                } else {
                    // A non-zero error code resets every scaled stress and both eigenvalues to 0,
                    // and sets the failure mode and both usage factors to -1. A usage factor of -1
                    // therefore appears both here and for an all-zero load.
                    mPlate.UCSigma1 = 0;
                    mPlate.UCSigma21 = 0;
                    mPlate.UCSigma22 = 0;
                    mPlate.UCTau12 = 0;
                    mPlate.LEBSigma1 = 0;
                    mPlate.LEBSigma21 = 0;
                    mPlate.LEBSigma22 = 0;
                    mPlate.LEBTau12 = 0;
                    mPlate.GEBSigma1 = 0;
                    mPlate.GEBSigma21 = 0;
                    mPlate.GEBSigma22 = 0;
                    mPlate.GEBTau12 = 0;
                    mPlate.LocalEigenvalue = 0;
                    mPlate.GlobalEigenvalue = 0;
                    mPlate.BSSigma1 = 0;
                    mPlate.BSSigma21 = 0;
                    mPlate.BSSigma22 = 0;
                    mPlate.BSTau12 = 0;
                    mPlate.CriticalFailureMode = -1;
                    mPlate.BSUsageFactor = -1;
                    mPlate.UCUsageFactor = -1;
                }
                // The printed value is mPlate.UCUsageFactor as set above: the reciprocal of the
                // load factor, or 0 or -1 in the special cases.
                Console.WriteLine(String.Format("ULSloadfactor (S3):{0}", mPlate.UCUsageFactor));
                // These copies run after either branch. After a failed calculation the element
                // still carries the error and message codes and every status flag and Req/Actual
                // value the call returned.
                mPlate.ErrorCode = iErrorCode;
                mPlate.WarningCode = iMessageCode;
                mPlate.PlateSlendernessReqOK = (int)bPlateSlendernessPlate;
                mPlate.PlateSlendernessReq = rPlateSlendernessporReq;
                mPlate.PlateSlendernessActual = rPlateSlendernessporActual;
                mPlate.PlateAspectRatioReqOK = (int)bAspectRatio;
                mPlate.PlateAspectRatioReq = rAspectRatioporReq;
                mPlate.PlateAspectRatioActual = rAspectRatioporActual;
                mPlate.WebSlendernessReqOK = (int)bWebSlenderness;
                mPlate.WebSlendernessReq = rWebSlendernessReq;
                mPlate.WebSlendernessActual = rWSlenderActual;
                mPlate.FlangeSlendernessReqOK = (int)bFlangeSlenderness;
                mPlate.FlangeSlendernessReq = rFlangeSlendernessReq;
                mPlate.FlangeSlendernessActual = rFlangeSlendernessActual;
                mPlate.WebFlangeRatioReqOK = (int)bWebFlangeSlendReq;
                mPlate.WebFlangeRatioReq = rWebFlangeSlendReq;
                mPlate.WebFlangeRatioActual = rWebFlangeSlendActual;
                mPlate.SecStiffAspectRatioReqOK = (int)bSecStiffAspectRatio;
                mPlate.SecStiffAspectRatioReq = rSecAspectRatio;
                mPlate.SecStiffAspectRatioActual = rSecAspectACtual;
                mPlate.SecWebSlendernessReqOK = (int)bSecWebSlenderness;
                mPlate.SecWebSlendernessReq = rSecWebSlendernessReq;
                mPlate.SecWebSlendernessActual = rSecWSlenderActual;
                mPlate.SecFlangeSlendernessReqOK = (int)bSecFlangeSlenderness;
                mPlate.SecFlangeSlendernessReq = rSecFlangeSlendernessReq;
                mPlate.SecFlangeSlendernessActual = rSecFSlenderActual;
            } catch {
                errorList.Add("Unmanaged exception in call to pulsComando.Calculate_S3(...)");
                errorList.Add("ref rVersion:" + rVersion.ToString()
                       + " ref iSubNumber:" + iSubNumber.ToString()
                       + " ref iLinearCalculation:" + iLinearCalculation.ToString()
                       + " ref E:" + E.ToString()
                       + " ref NY:" + NY.ToString()
                       + " ref rSigFp:" + rSigFp.ToString()
                       + " ref LP1:" + LP1.ToString()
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
                       + " ref LA:" + LA.ToString()
                       + " ref rStSpacing:" + rStSpacing.ToString()
                       + " ref rTw:" + rTw.ToString()
                       + " ref rBf:" + rBf.ToString()
                       + " ref rTf:" + rTf.ToString()
                       + " ref rTp:" + rTp.ToString()
                       + " ref rStHeight:" + rStHeight.ToString()
                       + " ref rSecStHw:" + rSecStHw.ToString()
                       + " ref rSecStTw" + rSecStTw.ToString()
                       + " ref rSecStBf:" + rSecStBf.ToString()
                       + " ref rSecStTf:" + rSecStTf.ToString()
                       + " ref rSigFs:" + rSigFs.ToString()
                       + " ref rStiffTiltAngle:" + rStiffTiltAngle.ToString()
                       + " ref iNumSt:" + rNumSt.ToString()
                       + " ref iNoSecStiffeners:" + iNoSecStiffeners.ToString()
                       + " ref iTransBoundCond:" + iTransBoundCond.ToString()
                       + " ref iTypeOfSecStiff:" + iSecStiffBound.ToString()
                       + " ref iPrimStiffBound:" + iPrimStiffBound.ToString()
                       + " ref iStiffenerType:" + iStiffenerType.ToString()
                       + " ref iSecStiffenerType:" + iSecondaryStiffenerType.ToString()
                       + " out bFlangeSlendernessReq:" + bFlangeSlenderness.ToString()
                       + " out bWebSlendernessReq:" + bWebSlenderness.ToString()
                       + " out bSecFlangeSlendernessReq:" + bSecFlangeSlenderness.ToString()
                       + " out bSecWebSlendernessReq:" + bSecWebSlenderness.ToString()
                       + " out bWebFlangeSlendReq:" + bWebFlangeSlendReq.ToString()
                       + " out bPlateSlendernessReq:" + bPlateSlendernessPlate.ToString()
                       + " out bSecStiffAspectRatio:" + bSecStiffAspectRatio.ToString()
                       + " out bAspectRatio:" + bAspectRatio.ToString()
                       + " ref iErrorCode:" + iErrorCode.ToString()
                       + " ref iMessageCode:" + iMessageCode.ToString()
                       + " out rGlobalEigenvalue:" + rGlobalEigenvalue.ToString()
                       + " out rLocalEigenvalue:" + rLocalEigenvalue.ToString()
                       + " out ULSloadfactor:" + ULSloadfactor.ToString()
                       + " out BSLoadFactor:" + BSLoadFactor.ToString()
                       + " out iCriticalFailureMode:" + iCriticalFailureMode.ToString()
                       + " ref rTestVariable:" + rTestVariable.ToString()
                );
                // Both lines are already in the error list when this exception stops the task. The
                // caught exception is not attached to it.
                throw new FatalTaskExecutionException("Unmanaged exception in call to pulsComando.Calculate_S3(...)");
            }
        }
    }
}
