/*
 * Declares the contract for three plate calculations that take a long, fixed list of scalar inputs
 * and hand back results through ref, out and array arguments instead of a return value. Every
 * method returns void. The caller allocates the two-dimensional and one-dimensional arrays
 * beforehand, and an implementation can only fill their elements, because the array references
 * themselves are passed by value. The two stiffened-plate methods share an identical parameter
 * list, so the same prepared arguments can go to either one. PCallFortran implements the interface
 * by forwarding each call unchanged.
 */
using System;

namespace GALDALOR.ShipRules.Common.Puls
{
    /// <summary>
    /// Callers holding this interface can be given any implementation with the same shape.
    /// Parameters bind by position, and most of them share type double or Int32. An implementation
    /// must therefore keep the declared order exactly: swapping two doubles still compiles and
    /// silently delivers each value into the other's slot.
    /// </summary>
    public interface IPCallFortran
    {
      /// <summary>
      /// The scalar doubles and Int32 values are all passed by ref, so the implementation may
      /// overwrite any of them. A caller that reuses its variables for a later call cannot assume
      /// they still hold what it set. iErrorCode and iMessageCode are ref too, so codes can flow
      /// back to the caller. eigenvalue and ULSloadfactor are out, so they are definitely assigned
      /// once the call returns. The eleven arrays from C_LIN to aPressurePlot carry no size in the
      /// signature; whatever dimensions the implementation expects are not expressed here, so the
      /// caller has to size them.
      /// </summary>
      void UnstiffPlate(ref double rVersion, ref double rBoundCondLeft, ref double rBoundCondRight, ref double rBoundCondUpper, ref double rBoundCondLower, ref double LA, 
          ref double LB, ref double T, ref double LP1, ref double rSig10A_1, ref double rSig10B_1, ref double rSig20A_1, ref double rSig20B_1, ref double rTau12_1,
          ref double rSig10A_2, ref double rSig10B_2, ref double rSig20A_2, ref double rSig20B_2,ref double rTau12_2, ref double E, ref double NY, ref double SIGF, ref double Tolerance,
          ref double ETA, ref double rImp, ref double rHazRedFactor, ref double rTestVariable, ref Int32 MAXM, ref Int32 MAXN, ref Int32 MAXNI, 
          ref Int32 diskret1, ref Int32 diskret2, ref Int32 diskretCalc1, ref Int32 diskretCalc2, ref Int32 iCreateAnimation, ref Int32 iAluMat, ref Int32 iLatPressOnly, 
          ref Int32 iMembraneBound, ref Int32 iSubNumber, ref Int32 iSuppressGraphics, ref Int32 iLinear,
          ref Int32 iErrorCode, ref Int32 iMessageCode, out double eigenvalue, out double ULSloadfactor, double[,] C_LIN, double[,] C_INIT, double[,] C_NON_LIN,
          double[,] aEigMat, double[,] ULSDeflection, double[,] StressX, double[,] StressY, double[,] StressXY, double[,] StressEq, double[,] aImpMat, double[,] aPressurePlot);

      /// <summary>
      /// Unlike UnstiffPlate, the array results here are joined by a one-dimensional aLoadFactors
      /// and by five out doubles, from rGlobalEigenvalue to rAnimScaleFac. iErrorCode, iMessageCode
      /// and rTestVariable come after those outs rather than among the inputs. The flags prefixed
      /// f, like those prefixed i, are Int32 values rather than bool.
      /// </summary>
      void StiffenedPlateSteel(ref double rVersion, ref double E, ref double NY, ref double rG, ref double rSigFp, ref double LP1, 
          ref double rSig10A_1, ref double rSig10B_1, ref double rSig20A_1, ref double rSig20B_1, ref double rTau12_1,
          ref double rSig10A_2, ref double rSig10B_2, ref double rSig20A_2, ref double rSig20B_2, ref double rTau12_2, 
          ref double LA, ref double LB, ref double rStSpacing, ref double rHw, ref double rTw, ref double rBf, ref double rTf, ref double rTp,
          ref double rLocImpTol, ref double rGlobImpTol, ref double rGlobTiltTol, ref double rMeanStHeight, ref double rSecStHw,
          ref double rSecStTw, ref double rSecStBf, ref double rSecStTf, ref double rFlEccentricity,
          ref double rSigFs, ref double rSigUp, ref double rHazRedFactor, ref double ETA, ref double rStiffTiltAngle, 
          ref Int32 iNumSt, ref Int32 iNoSecStiffeners, ref Int32 iNumLS, 
          ref Int32 iNumTerms1, ref Int32 iNumTerms2, ref Int32 iTransBoundCond, ref Int32 iLocSinNumTerms1, ref Int32 iLocSinNumTerms2, ref Int32 iLocCosNumTerms1, 
          ref Int32 iLocCosNumTerms2, ref Int32 iMaxNi, ref Int32 iGrid1, ref Int32 iGrid2, ref Int32 iGrid3,
          ref Int32 iStressDiscX, ref Int32 iStressDiscY, ref Int32 iStressDiscZ, ref Int32 iHazPattern,
          ref Int32 iSubNumber, ref Int32 fSupressOutput, ref Int32 fWriteEigenvector, ref Int32 iCreateAnimation, ref Int32 iTypeOfSecStiff,
          ref Int32 iPurePressComp, ref Int32 iPrimStiffBound, ref Int32 iLinearEvalutation, out double rGlobalEigenvalue, out double rLocalEigenvalue,
          out double rGlobalDispAmp, out double LocalLatPressEffect, out double rAnimScaleFac,
          ref Int32 iErrorCode, ref Int32 iMessageCode, ref double rTestVariable, double[,] aC_Lin, double[,] aC_Init, double[,] aC_NL,
          double[,] aQ_Lin, double[,] aQ_Init, double[,] aQ_NL, double[,] aD_Lin, double[,] aD_Init, double[,] aD_NL,
          double[,] aDR_Lin, double[,] aDR_Init, double[,] aDR_NL, double[,] aEcc_Lin, double[,] aEcc_Init,
          double[,] aEcc_NL, double[,] aFlex_NL, double[] aLoadFactors,
          double[,] aBucklingMode, double[,] aPlateEigMode, double[,] aWebEigMode, double[,] aPlateCollapseMode, double[,] aWebCollapseMode, 
          double[,] aPlateImperfection, double[,] aWebImperfection,
          double[,] aStressX, double[,] aStressY, double[,] aStressXY, double[,] aStressEq, double[,] aStressWeb,
          double[,] aPressurePlot, double[,] aGlobalULSPlot, double[,] aGlobalImpPlot);

      /// <summary>
      /// This has the same parameter names, types and order as StiffenedPlateSteel. Keeping the two
      /// lists identical is what lets a caller switch between them without rebuilding its
      /// arguments.
      /// </summary>
      void StiffenedPlateAlum(ref double rVersion, ref double E, ref double NY, ref double rG, ref double rSigFp, ref double LP1,
          ref double rSig10A_1, ref double rSig10B_1, ref double rSig20A_1, ref double rSig20B_1, ref double rTau12_1,
          ref double rSig10A_2, ref double rSig10B_2, ref double rSig20A_2, ref double rSig20B_2, ref double rTau12_2,
          ref double LA, ref double LB, ref double rStSpacing, ref double rHw, ref double rTw, ref double rBf, ref double rTf, ref double rTp,
          ref double rLocImpTol, ref double rGlobImpTol, ref double rGlobTiltTol, ref double rMeanStHeight, ref double rSecStHw,
          ref double rSecStTw, ref double rSecStBf, ref double rSecStTf, ref double rFlEccentricity,
          ref double rSigFs, ref double rSigUp, ref double rHazRedFactor, ref double ETA, ref double rStiffTiltAngle,
          ref Int32 iNumSt, ref Int32 iNoSecStiffeners, ref Int32 iNumLS,
          ref Int32 iNumTerms1, ref Int32 iNumTerms2, ref Int32 iTransBoundCond, ref Int32 iLocSinNumTerms1, ref Int32 iLocSinNumTerms2, ref Int32 iLocCosNumTerms1,
          ref Int32 iLocCosNumTerms2, ref Int32 iMaxNi, ref Int32 iGrid1, ref Int32 iGrid2, ref Int32 iGrid3,
          ref Int32 iStressDiscX, ref Int32 iStressDiscY, ref Int32 iStressDiscZ, ref Int32 iHazPattern,
          ref Int32 iSubNumber, ref Int32 fSupressOutput, ref Int32 fWriteEigenvector, ref Int32 iCreateAnimation, ref Int32 iTypeOfSecStiff,
          ref Int32 iPurePressComp, ref Int32 iPrimStiffBound, ref Int32 iLinearEvalutation, out double rGlobalEigenvalue, out double rLocalEigenvalue,
          out double rGlobalDispAmp, out double LocalLatPressEffect, out double rAnimScaleFac,
          ref Int32 iErrorCode, ref Int32 iMessageCode, ref double rTestVariable, double[,] aC_Lin, double[,] aC_Init, double[,] aC_NL,
          double[,] aQ_Lin, double[,] aQ_Init, double[,] aQ_NL, double[,] aD_Lin, double[,] aD_Init, double[,] aD_NL,
          double[,] aDR_Lin, double[,] aDR_Init, double[,] aDR_NL, double[,] aEcc_Lin, double[,] aEcc_Init,
          double[,] aEcc_NL, double[,] aFlex_NL, double[] aLoadFactors,
          double[,] aBucklingMode, double[,] aPlateEigMode, double[,] aWebEigMode, double[,] aPlateCollapseMode, double[,] aWebCollapseMode,
          double[,] aPlateImperfection, double[,] aWebImperfection,
          double[,] aStressX, double[,] aStressY, double[,] aStressXY, double[,] aStressEq, double[,] aStressWeb,
          double[,] aPressurePlot, double[,] aGlobalULSPlot, double[,] aGlobalImpPlot);
    }
}
