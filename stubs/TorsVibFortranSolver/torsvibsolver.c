/*
 * Stand-in for the maker's native torsional vibration solver
 * (galdalor.nauticus.nmcp.torsvib.fortransolver.dll), which can't be had here.
 * It solves nothing: the frequency-domain solver writes no result files and reports the input as
 * incorrect (0), and the cylinder pressure, crank force and harmonic routines write nothing into
 * the result arrays the callers hand in (freshly allocated, so all zero) and give a zero mean
 * indicated pressure, so the callers run and show empty results. All arguments are passed by
 * address (cdecl).
 */

void FORTRANTVCSOLVER(int *inputFileDirArray, int *inputFileDirLen, int *inputFileNameArray, int *inputFileNameLen,
    int *resultFileDirArray, int *resultFileDirLen, int *dataCheckingResult, int *commandCode)
{
    *dataCheckingResult = 0;
}

void CALCULATETANGENTIALRADIALFORCE(double *massConnectingRod, double *crankshaftMassCylinder, double *chargeAirPressure,
    double *pressureBelowPiston, double *connectingRodRatio, double *engineSpeed, double *engineStroke, double *cylinderDiameter,
    int *totalCrankAngle, double *crankAngles, double *cylinderPressures, double *tangentialForce, double *tangentialMassForce,
    double *tangentialGasForce, double *radialForce, double *radialMassForce, double *radialGasForce)
{
}

/* cylPressures holds 350 values; meanIndicatedPressure is an output. */
void THEORETICALCYLINDERPRESSURE(double *powerMcr, double *speedMcr, int *compressionOnly, int *strokes, double *cylDiameter,
    double *strokeLength, double *conrodRatio, double *compRatio, double *chargeairPressure, double *chargeairTemperature,
    double *speed, double *power, double *maxPressure, double *compressionPressure, double *compressionExponent,
    double *expansionExponent, double *thermalEfficiency, double *mechanicalEfficiency, double *formFactor,
    double *angleIgnition, double *angleEndOfCombustion, double *angleExhaustStarts, double *angleInletStart,
    double *angleInletClose, double *cylPressures, double *meanIndicatedPressure)
{
    *meanIndicatedPressure = 0.0;
}

/* n crank angles of one pressure curve in, m sine and cosine components out. */
void CYLINDERPRESSURETOHARMONIC(int *n, int *m, double *p, double *phi, double *lambda, double *sineComponent, double *cosineComponent)
{
}
