/*
 * Stand-in for the native PULS buckling solvers (unstiffenedplateintel.DLL and
 * panelbucklingintel.DLL), which the maker ships and which can't be had here.
 * It solves nothing: each entry point leaves every result at zero and reports the error
 * code -1, so GALDALOR.ShipRules.Common.Puls runs and the caller sees a failed calculation.
 * All arguments are passed by address (cdecl); only those up to the message code are named.
 */

#define STANDIN_ERROR (-1)

static void fail(int *iErrorCode, int *iMessageCode)
{
    *iErrorCode = STANDIN_ERROR;
    *iMessageCode = 0;
}

void UNSTIFFENEDPLATEINTEL(
    double *rVersion, double *rBoundCondLeft, double *rBoundCondRight, double *rBoundCondUpper, double *rBoundCondLower,
    double *LA, double *LB, double *T, double *LP1,
    double *rSig10A_1, double *rSig10B_1, double *rSig20A_1, double *rSig20B_1, double *rTau12_1,
    double *rSig10A_2, double *rSig10B_2, double *rSig20A_2, double *rSig20B_2, double *rTau12_2,
    double *E, double *NY, double *SIGF, double *Tolerance, double *ETA, double *rImp, double *rHazRedFactor, double *rTestVariable,
    int *MAXM, int *MAXN, int *MAXNI, int *diskret1, int *diskret2, int *diskretCalc1, int *diskretCalc2,
    int *iCreateAnimation, int *iAluMat, int *iLatPressOnly, int *iMembraneBound, int *iSubNumber, int *iSuppressGraphics, int *iLinear,
    int *iErrorCode, int *iMessageCode, double *eigenvalue, double *ULSloadfactor)
{
    *eigenvalue = 0.0;
    *ULSloadfactor = 0.0;
    fail(iErrorCode, iMessageCode);
}

/* The steel and aluminium panel routines take the same arguments. */
#define PANEL_ARGS \
    double *rVersion, double *E, double *NY, double *rG, double *rSigFp, double *LP1, \
    double *rSig10A_1, double *rSig10B_1, double *rSig20A_1, double *rSig20B_1, double *rTau12_1, \
    double *rSig10A_2, double *rSig10B_2, double *rSig20A_2, double *rSig20B_2, double *rTau12_2, \
    double *LA, double *LB, double *rStSpacing, double *rHw, double *rTw, double *rBf, double *rTf, double *rTp, \
    double *rLocImpTol, double *rGlobImpTol, double *rGlobTiltTol, double *rMeanStHeight, double *rSecStHw, \
    double *rSecStTw, double *rSecStBf, double *rSecStTf, double *rFlEccentricity, \
    double *rSigFs, double *rSigUp, double *rHazRedFactor, double *ETA, double *rStiffTiltAngle, \
    int *iNumSt, int *iNoSecStiffeners, int *iNumLS, int *iNumTerms1, int *iNumTerms2, int *iTransBoundCond, \
    int *iLocSinNumTerms1, int *iLocSinNumTerms2, int *iLocCosNumTerms1, int *iLocCosNumTerms2, int *iMaxNi, \
    int *iGrid1, int *iGrid2, int *iGrid3, int *iStressDiscX, int *iStressDiscY, int *iStressDiscZ, int *iHazPattern, \
    int *iSubNumber, int *fSupressOutput, int *fWriteEigenvector, int *iCreateAnimation, int *iTypeOfSecStiff, \
    int *iPurePressComp, int *iPrimStiffBound, int *iLinearEvalutation, \
    double *rGlobalEigenvalue, double *rLocalEigenvalue, double *rGlobalDispAmp, double *LocalLatPressEffect, double *rAnimScaleFac, \
    int *iErrorCode, int *iMessageCode

static void panel(double *rGlobalEigenvalue, double *rLocalEigenvalue, double *rGlobalDispAmp, double *LocalLatPressEffect,
                  double *rAnimScaleFac, int *iErrorCode, int *iMessageCode)
{
    *rGlobalEigenvalue = 0.0;
    *rLocalEigenvalue = 0.0;
    *rGlobalDispAmp = 0.0;
    *LocalLatPressEffect = 0.0;
    *rAnimScaleFac = 0.0;
    fail(iErrorCode, iMessageCode);
}

void PANELBUCKLINGSTINTEL(PANEL_ARGS)
{
    panel(rGlobalEigenvalue, rLocalEigenvalue, rGlobalDispAmp, LocalLatPressEffect, rAnimScaleFac, iErrorCode, iMessageCode);
}

void PANELBUCKLINGALINTEL(PANEL_ARGS)
{
    panel(rGlobalEigenvalue, rLocalEigenvalue, rGlobalDispAmp, LocalLatPressEffect, rAnimScaleFac, iErrorCode, iMessageCode);
}
