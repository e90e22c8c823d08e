/*
 * Implements IPCallFortran as a thin pass-through. Each of the three methods hands its arguments,
 * in declared order, to one static method of UnsafeNativeMethods and returns, with no validation
 * or conversion of its own. Scalars go on by ref and out, so whatever the callee writes reaches
 * the caller's variables once the call returns. The arrays are passed as the same references the
 * caller supplied, so values written into their elements are visible to the caller afterwards. The
 * class keeps no fields, so instances are interchangeable and one instance can serve any number of
 * calls in any order.
 */
using System;

namespace GALDALOR.ShipRules.Common.Puls
{
  /// <summary>
  /// With no fields on this side, nothing carries over from one call to the next here. The outcome
  /// of a call depends only on its arguments and on what the UnsafeNativeMethods target does with
  /// them.
  /// </summary>
  public class PCallFortran : IPCallFortran
  {


    /// <summary>
    /// The parameters match IPCallFortran.UnstiffPlate one for one. Because they arrive by ref and
    /// are forwarded by ref, values written by the callee end up in the caller's own variables.
    /// </summary>
    public void UnstiffPlate(ref double rVersion, ref double rBoundCondLeft, ref double rBoundCondRight, ref double rBoundCondUpper,
   ref double rBoundCondLower, ref double LA, ref double LB, ref double T, ref double LP1, ref double rSig10A_1, ref double rSig10B_1,
   ref double rSig20A_1, ref double rSig20B_1, ref double rTau12_1, ref double rSig10A_2, ref double rSig10B_2, ref double rSig20A_2, ref double rSig20B_2,
   ref double rTau12_2, ref double E, ref double NY, ref double SIGF, ref double Tolerance, ref double ETA, ref double rImp,
   ref double rHazRedFactor, ref double rTestVariable, ref Int32 MAXM, ref Int32 MAXN, ref Int32 MAXNI, ref Int32 diskret1, ref Int32 diskret2, ref Int32 diskretCalc1, 
   ref Int32 diskretCalc2, ref Int32 iCreateAnimation, ref Int32 iAluMat, ref Int32 iLatPressOnly, ref Int32 iMembraneBound, ref Int32 iSubNumber, ref Int32 iSuppressGraphics,
   ref Int32 iLinear, ref Int32 iErrorCode, ref Int32 iMessageCode, out double eigenvalue, out double ULSloadfactor, double[,] C_LIN, double[,] C_INIT, double[,] C_NON_LIN,
   double[,] aEigMat, double[,] ULSDeflection, double[,] StressX, double[,] StressY, double[,] StressXY, double[,] StressEq, double[,] aImpMat, double[,] aPressurePlot)
    {
      // This is the single forwarding call to UNSTIFFENEDPLATEINTEL. Arguments bind by position
      // and nearly all are double or Int32, so a reordering here would still compile. For example,
      // swapping the first two boundary arguments would feed rBoundCondLeft into the slot the
      // callee reads second. Keep this list aligned with the callee's declaration. Passing
      // eigenvalue and ULSloadfactor as out assigns them, which meets this method's own out
      // contract without a separate assignment.
      UnsafeNativeMethods.UNSTIFFENEDPLATEINTEL(ref rVersion, ref rBoundCondLeft, ref rBoundCondRight, ref rBoundCondUpper, ref rBoundCondLower, ref LA, ref LB, ref T, ref LP1, ref rSig10A_1,
      ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2, ref E,
      ref NY, ref SIGF, ref Tolerance, ref ETA, ref rImp, ref rHazRedFactor, ref rTestVariable, ref MAXM, ref MAXN, ref MAXNI, ref diskret1,
      ref diskret2, ref diskretCalc1, ref diskretCalc2, ref iCreateAnimation, ref iAluMat, ref iLatPressOnly, ref iMembraneBound, ref iSubNumber, ref iSuppressGraphics, ref iLinear, ref iErrorCode,
      ref iMessageCode, out eigenvalue, out ULSloadfactor, C_LIN, C_INIT, C_NON_LIN, aEigMat, ULSDeflection, StressX, StressY,
      StressXY, StressEq, aImpMat, aPressurePlot
   );
      // Nothing is returned directly; every result travels back through the ref, out and array
      // arguments filled by the call above.
      return;
    }

    /// <summary>
    /// This has the same shape as StiffenedPlateAlum below; only the target of the forwarding call
    /// differs.
    /// </summary>
    public void StiffenedPlateSteel(ref double rVersion, ref double E, ref double NY, ref double rG, ref double rSigFp, ref double LP1,
    ref double rSig10A_1, ref double rSig10B_1, ref double rSig20A_1, ref double rSig20B_1, ref double rTau12_1, ref double rSig10A_2,
    ref double rSig10B_2, ref double rSig20A_2, ref double rSig20B_2, ref double rTau12_2, ref double LA, ref double LB, ref double rStSpacing,
    ref double rHw, ref double rTw, ref double rBf, ref double rTf, ref double rTp, ref double rLocImpTol,
    ref double rGlobImpTol, ref double rGlobTiltTol, ref double rMeanStHeight, ref double rSecStHw, ref double rSecStTw, ref double rSecStBf, ref double rSecStTf,
    ref double rFlEccentricity, ref double rSigFs, ref double rSigUp, ref double rHazRedFactor, ref double ETA, ref double rStiffTiltAngle,
    ref Int32 iNumSt, ref Int32 iNoSecStiffeners, ref Int32 iNumLS, ref Int32 iNumTerms1, ref Int32 iNumTerms2, ref Int32 iTransBoundCond, ref Int32 iLocSinNumTerms1,
    ref Int32 iLocSinNumTerms2, ref Int32 iLocCosNumTerms1, ref Int32 iLocCosNumTerms2, ref Int32 iMaxNi, ref Int32 iGrid1,
    ref Int32 iGrid2, ref Int32 iGrid3, ref Int32 iStressDiscX, ref Int32 iStressDiscY, ref Int32 iStressDiscZ, ref Int32 iHazPattern,
    ref Int32 iSubNumber, ref Int32 fSupressOutput, ref Int32 fWriteEigenvector, ref Int32 iCreateAnimation, ref Int32 iTypeOfSecStiff,
    ref Int32 iPurePressComp, ref Int32 iPrimStiffBound, ref Int32 iLinearEvalutation, out double rGlobalEigenvalue, out double rLocalEigenvalue,
    out double rGlobalDispAmp, out double LocalLatPressEffect, out double rAnimScaleFac, ref Int32 iErrorCode, ref Int32 iMessageCode, ref double rTestVariable,
    double[,] aC_Lin, double[,] aC_Init, double[,] aC_NL, double[,] aQ_Lin, double[,] aQ_Init, double[,] aQ_NL,
    double[,] aD_Lin, double[,] aD_Init, double[,] aD_NL, double[,] aDR_Lin, double[,] aDR_Init,
    double[,] aDR_NL, double[,] aEcc_Lin, double[,] aEcc_Init, double[,] aEcc_NL, double[,] aFlex_NL, double[] aLoadFactors,
    double[,] aBucklingMode, double[,] aPlateEigMode, double[,] aWebEigMode, double[,] aPlateCollapseMode, double[,] aWebCollapseMode,
    double[,] aPlateImperfection, double[,] aWebImperfection, double[,] aStressX, double[,] aStressY, double[,] aStressXY, double[,] aStressEq,
    double[,] aStressWeb, double[,] aPressurePlot, double[,] aGlobalULSPlot, double[,] aGlobalImpPlot)
    {
      // Forwards to PANELBUCKLINGSTINTEL in declared order. Passing rGlobalEigenvalue through
      // rAnimScaleFac as out assigns all five, which satisfies this method's own out parameters.
      // The 32 array arguments, from aC_Lin to aGlobalImpPlot, are handed over as the caller's own
      // references, so a null or undersized array goes straight through with no check here.
      UnsafeNativeMethods.PANELBUCKLINGSTINTEL(ref rVersion, ref E, ref NY, ref rG, ref rSigFp, ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1, ref rSig10A_2,
      ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2, ref LA, ref LB, ref rStSpacing, ref rHw, ref rTw,
      ref rBf, ref rTf, ref rTp, ref rLocImpTol, ref rGlobImpTol,
      ref rGlobTiltTol, ref rMeanStHeight, ref rSecStHw, ref rSecStTw, ref rSecStBf, ref rSecStTf,
      ref rFlEccentricity, ref rSigFs, ref rSigUp, ref rHazRedFactor, ref ETA, ref rStiffTiltAngle,
      ref iNumSt, ref iNoSecStiffeners, ref iNumLS, ref iNumTerms1, ref iNumTerms2, ref iTransBoundCond, ref iLocSinNumTerms1,
      ref iLocSinNumTerms2, ref iLocCosNumTerms1, ref iLocCosNumTerms2, ref iMaxNi, ref iGrid1,
      ref iGrid2, ref iGrid3, ref iStressDiscX, ref iStressDiscY, ref iStressDiscZ, ref iHazPattern,
      ref iSubNumber, ref fSupressOutput, ref fWriteEigenvector, ref iCreateAnimation, ref iTypeOfSecStiff,
      ref iPurePressComp, ref iPrimStiffBound, ref iLinearEvalutation, out rGlobalEigenvalue, out rLocalEigenvalue,
      out rGlobalDispAmp, out LocalLatPressEffect, out rAnimScaleFac, ref iErrorCode, ref iMessageCode, ref rTestVariable,
      aC_Lin, aC_Init, aC_NL, aQ_Lin, aQ_Init,
      aQ_NL, aD_Lin, aD_Init, aD_NL, aDR_Lin,
      aDR_Init, aDR_NL, aEcc_Lin, aEcc_Init, aEcc_NL,
      aFlex_NL, aLoadFactors, aBucklingMode, aPlateEigMode, aWebEigMode,
      aPlateCollapseMode, aWebCollapseMode, aPlateImperfection, aWebImperfection, aStressX,
      aStressY, aStressXY, aStressEq, aStressWeb, aPressurePlot, aGlobalULSPlot, aGlobalImpPlot);
      // Once the call above completes, the results are in the caller's variables and arrays.
      return;
    }

    /// <summary>
    /// This matches StiffenedPlateSteel parameter for parameter, so a caller can change material by
    /// choosing the method alone, with the same variables and arrays.
    /// </summary>
    public void StiffenedPlateAlum(ref double rVersion, ref double E, ref double NY, ref double rG, ref double rSigFp, ref double LP1,
    ref double rSig10A_1, ref double rSig10B_1, ref double rSig20A_1, ref double rSig20B_1, ref double rTau12_1, ref double rSig10A_2,
    ref double rSig10B_2, ref double rSig20A_2, ref double rSig20B_2, ref double rTau12_2, ref double LA, ref double LB, ref double rStSpacing,
    ref double rHw, ref double rTw, ref double rBf, ref double rTf, ref double rTp, ref double rLocImpTol,
    ref double rGlobImpTol, ref double rGlobTiltTol, ref double rMeanStHeight, ref double rSecStHw, ref double rSecStTw, ref double rSecStBf, 
    ref double rSecStTf, ref double rFlEccentricity, ref double rSigFs, ref double rSigUp, ref double rHazRedFactor, ref double ETA, 
    ref double rStiffTiltAngle, ref Int32 iNumSt, ref Int32 iNoSecStiffeners, ref Int32 iNumLS, 
    ref Int32 iNumTerms1, ref Int32 iNumTerms2, ref Int32 iTransBoundCond, ref Int32 iLocSinNumTerms1,
    ref Int32 iLocSinNumTerms2, ref Int32 iLocCosNumTerms1, ref Int32 iLocCosNumTerms2, ref Int32 iMaxNi, ref Int32 iGrid1,
    ref Int32 iGrid2, ref Int32 iGrid3, ref Int32 iStressDiscX, ref Int32 iStressDiscY, ref Int32 iStressDiscZ, 
    ref Int32 iHazPattern, ref Int32 iSubNumber, ref Int32 fSupressOutput, ref Int32 fWriteEigenvector, ref Int32 iCreateAnimation,
    ref Int32 iTypeOfSecStiff, ref Int32 iPurePressComp, ref Int32 iPrimStiffBound, ref Int32 iLinearEvalutation, out double rGlobalEigenvalue, 
    out double rLocalEigenvalue, out double rGlobalDispAmp, out double LocalLatPressEffect, out double rAnimScaleFac, 
    ref Int32 iErrorCode, ref Int32 iMessageCode, ref double rTestVariable, double[,] aC_Lin, double[,] aC_Init, double[,] aC_NL,
    double[,] aQ_Lin, double[,] aQ_Init, double[,] aQ_NL, double[,] aD_Lin, double[,] aD_Init, double[,] aD_NL, double[,] aDR_Lin,
    double[,] aDR_Init, double[,] aDR_NL, double[,] aEcc_Lin, double[,] aEcc_Init, double[,] aEcc_NL, double[,] aFlex_NL,
    double[] aLoadFactors, double[,] aBucklingMode, double[,] aPlateEigMode, double[,] aWebEigMode, double[,] aPlateCollapseMode,
    double[,] aWebCollapseMode, double[,] aPlateImperfection, double[,] aWebImperfection, double[,] aStressX, double[,] aStressY, double[,] aStressXY,
    double[,] aStressEq, double[,] aStressWeb, double[,] aPressurePlot, double[,] aGlobalULSPlot, double[,] aGlobalImpPlot)
    {

      // Forwards to PANELBUCKLINGALINTEL. Apart from the target name, this call is identical to
      // the one in StiffenedPlateSteel. An edit to the argument list in one should be repeated in
      // the other, so both stay aligned with the shared interface signature.
      UnsafeNativeMethods.PANELBUCKLINGALINTEL(ref rVersion, ref E, ref NY, ref rG, ref rSigFp, ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1, ref rSig10A_2,
          ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2, ref LA, ref LB, ref rStSpacing, ref rHw, ref rTw,
          ref rBf, ref rTf, ref rTp, ref rLocImpTol, ref rGlobImpTol,
          ref rGlobTiltTol, ref rMeanStHeight, ref rSecStHw, ref rSecStTw, ref rSecStBf, ref rSecStTf,
          ref rFlEccentricity, ref rSigFs, ref rSigUp, ref rHazRedFactor, ref ETA, ref rStiffTiltAngle,
          ref iNumSt, ref iNoSecStiffeners, ref iNumLS, ref iNumTerms1, ref iNumTerms2, ref iTransBoundCond, ref iLocSinNumTerms1,
          ref iLocSinNumTerms2, ref iLocCosNumTerms1, ref iLocCosNumTerms2, ref iMaxNi, ref iGrid1,
          ref iGrid2, ref iGrid3, ref iStressDiscX, ref iStressDiscY, ref iStressDiscZ, ref iHazPattern,
          ref iSubNumber, ref fSupressOutput, ref fWriteEigenvector, ref iCreateAnimation, ref iTypeOfSecStiff,
          ref iPurePressComp, ref iPrimStiffBound, ref iLinearEvalutation, out rGlobalEigenvalue, out rLocalEigenvalue,
          out rGlobalDispAmp, out LocalLatPressEffect, out rAnimScaleFac, ref iErrorCode, ref iMessageCode, ref rTestVariable,
          aC_Lin, aC_Init, aC_NL, aQ_Lin, aQ_Init, 
          aQ_NL, aD_Lin, aD_Init, aD_NL, aDR_Lin, 
          aDR_Init, aDR_NL, aEcc_Lin, aEcc_Init, aEcc_NL,
          aFlex_NL, aLoadFactors, aBucklingMode, aPlateEigMode, aWebEigMode, 
          aPlateCollapseMode, aWebCollapseMode, aPlateImperfection, aWebImperfection, aStressX,
          aStressY, aStressXY, aStressEq, aStressWeb, aPressurePlot, aGlobalULSPlot, aGlobalImpPlot);
      // As in the other two methods, the only results are those written through the arguments.
      return;
    }

  }

}
