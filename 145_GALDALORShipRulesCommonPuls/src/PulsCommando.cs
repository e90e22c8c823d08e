using System;
using System.Globalization;

namespace GALDALOR.ShipRules.Common.Puls
{
    public class PulsCommando
    {

        #region NonPublicMembers

        private int _LocSinNumTerms1;
        private int _LocSinNumTerms2;
        private int _LocCosNumTerms1;
        private int _LocCosNumTerms2;
        private int _diskret1;
        private int _diskret2;
        private int _iCreateAnimation;
        private int _MAXNI;
        private int _diskretCalc1;
        private int _diskretCalc2;
        private double _Tolerance;
        private double _ETA;
        private int _NumLS;
        private int _NumTerms1;
        private int _NumTerms2;
        private int _NumGridPointsX1;
        private int _NumGridPointsX2;
        private int _NumGridPointsX3;
        private int _StressNumGridX1;
        private int _StressNumGridX2;
        private int _StressNumGridX3;
        private PNumericalSettings _numericalSetting = new PNumericalSettings();
        private PSlendernessRequirements _slendernessRequirements = new PSlendernessRequirements();
        #endregion

        #region Public Interface
        public PulsCommando()
        {
        }

        public bool Calculate_U3_Steel
            (
            ref Int32 iLinearCalculation,           //(In)  0=nonlinear calculation, 1=linear calculation
            ref Double rBoundCondLeft,              //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double rBoundCondRight,             //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double rBoundCondUpper,             //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double rBoundCondLower,             //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double LA,                          //(In)  Length of the plate               [mm]
            ref Double LB,                          //(In)  Breadth of the plate              [mm]
            ref Double T,                           //(In)  Thickness of the plate            [mm]
            ref Double LP1,                         //(In)  Lateral Pressure                  [MPa]
            ref Double rSig10A_1,                   //(In)  Stress LongEdge I                 [MPa]
            ref Double rSig10B_1,                   //(In)  Stress LongEdge II                [MPa]
            ref Double rSig20A_1,                   //(In)  Stress ShortEdge I                [MPa]
            ref Double rSig20B_1,                   //(In)  Stress ShortEdge II               [MPa]
            ref Double rTau12_1,                    //(In)  Shear Stress                      [MPa]
            ref Double rSig10A_2,                   //(In)  Stress LongEdge I (parallel part) [MPa]
            ref Double rSig10B_2,                   //(In)  Stress LongEdge II (parallel part)[MPa]
            ref Double rSig20A_2,                   //(In)  Stress ShortEdge I (parallel part)[MPa]
            ref Double rSig20B_2,                   //(In)  Stress ShortEdge II (parallel part)[MPa]
            ref Double rTau12_2,                    //(In)  Shear Stress(parallel part)       [MPa]
            ref Double E,                           //(In)  Modulus of elasticity             [MPa]
            ref Double NY,                          //(In)  Poisson's Ratio 
            ref Double SIGF,                        //(In)  Yield Stress                      [MPa]
            ref Double rImp,                        //(In)  Least Average Residual Stress     [MPa]
            ref Int32 iLatPressOnly,                //(In)  0=All loads, 1=Only lateral pressure (with membrane boundary condition)
            ref Int32 iMembraneBound,               //(In)  Free=0, clamped=1, S.S.=2
            out PEnumStatus plateSlendernessReqOK,  //(Out) PEnumStatus enum for overall verification of the requirements. Should be checked rigorously before using the output results.
            out Double plateSlendernessReq,         //(Out) Maximum allowed strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
            out Double plateSlendernessActual,      //(Out) Actual strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
            out PEnumStatus aspectRatioOK,                //(Out) PEnumStatus enum for verification of plate panel aspect ratio vs. max aspect ratio for unstiffened plates.
            out Double aspectRatioReq,              //(Out) Max aspect ratio possible to compute for unstiffened plates
            out Double aspectRatioActual,           //(Out) Aspect ratio actual of plate panel
            ref Int32 iErrorCode,                   //(Out) Error code
            ref Int32 iMessageCode,                 //(Out) Message code
            out Double eigenvalue,                  //(Out) Buckling factor
            out Double ULSloadfactor,               //(Out) ULSloadfactor (Load factor wrt. plastic capacity)
            out Double BSLoadfactor                 //(Out) BSloadfactor (Load factor wrt. buckling capacity)

            )
        {
            // Writes the instance field, so an animation flag left by an earlier extended call is
            // reset to 0 before it is passed on by reference.
            _iCreateAnimation = 0;
            double[,] dummyC_LIN;
            double[,] dummyC_INIT;
            double[,] dummyC_NON_LIN;
            double[,] dummyULSDeflection;
            double[,] dummyStressX;
            double[,] dummyStressY;
            double[,] dummyStressXY;
            double[,] dummyStressEq;
            double[,] dummyaEigMat;
            double[,] dummyaImpMat;
            double[,] dummyaPressurePlot;
            // A HAZ factor of 0.0 and iAluMat 0 select the steel path of the unstiffened solver.
            double rHazRedFactor = 0.0;
            Int32 iAluMat = 0;
            Int32 iSuppressGraphics = 0;

            // The return value is ignored. This wrapper always returns true, so success must be
            // read from iErrorCode and the status outputs.
            Calculate_U3_extended(ref iLinearCalculation, ref rBoundCondLeft, ref rBoundCondRight, ref rBoundCondUpper, ref rBoundCondLower, ref LA, ref LB, ref T,
               ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2,
               ref rSig20B_2, ref rTau12_2, ref E, ref NY, ref SIGF, ref rImp, ref rHazRedFactor, ref _iCreateAnimation, ref iAluMat,
               ref iLatPressOnly, ref iMembraneBound, ref iSuppressGraphics, out plateSlendernessReqOK, out plateSlendernessReq, out plateSlendernessActual,
               out aspectRatioOK, out aspectRatioReq, out aspectRatioActual, ref iErrorCode, ref iMessageCode, out eigenvalue, out ULSloadfactor, out BSLoadfactor,
               out dummyC_LIN, out dummyC_INIT, out dummyC_NON_LIN, out dummyaEigMat, out dummyULSDeflection, out dummyStressX, out dummyStressY,
               out dummyStressXY, out dummyStressEq, out dummyaImpMat, out dummyaPressurePlot);

            return true;
        }

        public bool Calculate_U3_extended
            (
            ref Int32 iLinearCalculation,           //(In)  0=nonlinear calculation, 1=linear calculation
            ref Double rBoundCondLeft,              //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double rBoundCondRight,             //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double rBoundCondUpper,             //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double rBoundCondLower,             //(In)  Boundary condition: 2=Clamped, 3=S.S.  (-100 = symmetric on left side)
            ref Double LA,                          //(In)  Length of the plate               [mm]
            ref Double LB,                          //(In)  Breadth of the plate              [mm]
            ref Double T,                           //(In)  Thickness of the plate            [mm]
            ref Double LP1,                         //(In)  Lateral Pressure                  [MPa]
            ref Double rSig10A_1,                   //(In)  Stress LongEdge I                 [MPa]
            ref Double rSig10B_1,                   //(In)  Stress LongEdge II                [MPa]
            ref Double rSig20A_1,                   //(In)  Stress ShortEdge I                [MPa]
            ref Double rSig20B_1,                   //(In)  Stress ShortEdge II               [MPa]
            ref Double rTau12_1,                    //(In)  Shear Stress                      [MPa]
            ref Double rSig10A_2,                   //(In)  Stress LongEdge I (parallel part) [MPa]
            ref Double rSig10B_2,                   //(In)  Stress LongEdge II (parallel part)[MPa]
            ref Double rSig20A_2,                   //(In)  Stress ShortEdge I (parallel part)[MPa]
            ref Double rSig20B_2,                   //(In)  Stress ShortEdge II (parallel part)[MPa]
            ref Double rTau12_2,                    //(In)  Shear Stress(parallel part)       [MPa]
            ref Double E,                           //(In)  Modulus of elasticity             [MPa]
            ref Double NY,                          //(In)  Poisson's Ratio 
            ref Double SIGF,                        //(In)  Yield Stress                      [MPa]
            ref Double rImp,                        //(In)  Least Average Residual Stress     [MPa]		
            ref Double rHazRedFactor,               //(In)  Reduction factor due to HAZ (=1.0)
            ref Int32 iCreateAnimation,             //(In)  Don't delete this - not used in Unstiffened anyway
            ref Int32 iAluMat,                      //(In)  Put it 0!
            ref Int32 iLatPressOnly,                //(In)  0=All loads, 1=Only lateral pressure (with membrane boundary condition)
            ref Int32 iMembraneBound,               //(In)  Free=0, clamped=1, S.S.=2
            ref Int32 iSuppressGraphics,            //(In)  0=Produce 3D plot, 1=Non
            out PEnumStatus plateSlendernessReqOK,  //(Out) PEnumStatus enum for overall verification of the requirements. Should be checked rigorously before using the output results.
            out Double plateSlendernessReq,         //(Out) Maximum allowed strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
            out Double plateSlendernessActual,      //(Out) Actual strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
            out PEnumStatus aspectRatioOK,                //(Out) PEnumStatus enum for verification of plate panel aspect ratio vs. max aspect ratio for unstiffened plates.
            out Double aspectRatioReq,              //(Out) Max aspect ratio possible to compute for unstiffened plates
            out Double aspectRatioActual,           //(Out) Aspect ratio actual of plate panel
            ref Int32 iErrorCode,                   //(Out) Error code
            ref Int32 iMessageCode,                 //(Out) Message code
            out Double eigenvalue,                  //(Out) Buckling factor
            out Double ULSloadfactor,               //(Out) ULSloadfactor (Load factor wrt. plastic capacity)
            out Double BSLoadfactor,                //(Out) BSloadfactor (Load factor wrt. buckling capacity)
            out double[,] C_LIN,                    //(Out) Coefficient matrix for linear behaviour     
            out double[,] C_INIT,                   //(Out) Coefficient matrix for initial behaviour
            out double[,] C_NON_LIN,                //(Out) Coefficient matrix for ultimate behaviour
            out double[,] aEigMat,                  //(Out) Declared in TstiffPlate as aEigMod
            out double[,] ULSDeflection,            //(Out) Normalized deflection matrix of the ULS situation
            out double[,] StressX,                  //(Out) StressX matrix of the ULS situation
            out double[,] StressY,                  //(Out) StressY matrix of the ULS situation
            out double[,] StressXY,                 //(Out) Sig12 matrix of the ULS situation
            out double[,] StressEq,                 //(Out) Equivalent stress matrix of the ULS situation
            out double[,] aImpMat,                  //(Out) Normalized deflection matrix of the buckling mode
            out double[,] aPressurePlot             //(Out) Normalized deflection matrix of the initial shape  
            )
        {
            // Numerical settings are computed on every call from the LA/LB passed in, so a
            // different plate shape or an earlier stiffened check leaves nothing stale behind.
            SetNumParameters_U3(LA, LB);

            // This must run after SetNumParameters_U3, because the plot and stress matrices take
            // their size from _diskret1 × _diskret2. Before the first settings call both fields
            // are zero, which would give 0×0 arrays.
            SetDimOnMatrices_U3(out aEigMat, out ULSDeflection, out StressX, out StressY, out StressXY, out StressEq,
                out aImpMat, out aPressurePlot, out C_LIN, out C_INIT, out C_NON_LIN);

            // Slenderness and aspect-ratio results are only reported here. The solver is called
            // whatever they say, so callers must check plateSlendernessReqOK and aspectRatioOK
            // before trusting eigenvalue or the load factors.
            ValidateSlendernessReq_U3(LA, LB, T, out plateSlendernessReqOK, out plateSlendernessReq,
                out plateSlendernessActual, out aspectRatioOK, out aspectRatioReq, out aspectRatioActual);

            //Call fortran code
            PCallFortran aFortranCaller = new PCallFortran();
            Double dummyDouble = 2.0;
            Int32 dummyInt = 10;
            Double rConvergicDouble = 1205.77;
            // All plot and coefficient arrays go to the solver by reference to be filled in place,
            // so their sizes must match the grid counts passed in the same call
            // (_diskret1/_diskret2 and the 5×5 coefficient shape).
            aFortranCaller.UnstiffPlate(ref dummyDouble, ref rBoundCondLeft, ref rBoundCondRight, ref rBoundCondUpper, ref rBoundCondLower, ref LA, ref LB, ref T,
                                        ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2,
                                        ref rSig20B_2, ref rTau12_2, ref E, ref NY, ref SIGF, ref _Tolerance, ref _ETA, ref rImp, ref rHazRedFactor,
                                        ref rConvergicDouble, ref _LocSinNumTerms1, ref _LocSinNumTerms2, ref _MAXNI, ref _diskret1, ref _diskret2, ref _diskretCalc1, ref _diskretCalc2,
                                        ref iCreateAnimation, ref iAluMat, ref iLatPressOnly, ref iMembraneBound,
                                        ref dummyInt, ref iSuppressGraphics, ref iLinearCalculation, ref iErrorCode, ref iMessageCode, out eigenvalue,
                                        out ULSloadfactor, C_LIN, C_INIT, C_NON_LIN, aEigMat, ULSDeflection, StressX, StressY,
                                        StressXY, StressEq, aImpMat, aPressurePlot);

            //Calculate buckling load factor
            if ((ULSloadfactor > eigenvalue) && (eigenvalue > 0.0))
            {
                BSLoadfactor = eigenvalue;
            }
            else
            {
                BSLoadfactor = ULSloadfactor;
            }

            return true;
        }

        /// <summary>
        /// Checks the panel against the maximum aspect ratio and the plate slenderness limit. It
        /// only reports; it does not stop the calculation.
        /// </summary>
        public bool ValidateSlendernessReq_U3(double LA, double LB, double T,
            out PEnumStatus plateSlendernessReqOK, out double plateSlendernessReq, out double plateSlendernessActual,
            out PEnumStatus aspectRatioOK, out double aspectRatioReq, out double aspectRatioActual)
        {
            plateSlendernessReqOK = PEnumStatus.eOK;
            aspectRatioOK = PEnumStatus.eOK;

            //Aspect ratio check------------------------------------------
            if ((LB > (_numericalSetting.NumTermsLongestUnstiff - _numericalSetting.NumTermsAspectRatioAdditionUnstiff) * LA) ||
                (LA > (_numericalSetting.NumTermsLongestUnstiff - _numericalSetting.NumTermsAspectRatioAdditionUnstiff) * LB))
            {
                aspectRatioOK = PEnumStatus.eNotOK;
            }

            aspectRatioReq = _numericalSetting.NumTermsLongestUnstiff - _numericalSetting.NumTermsAspectRatioAdditionUnstiff;
            // With LA or LB at zero the division gives infinity or NaN in floating point; no
            // exception is raised.
            aspectRatioActual = Math.Max(LB / LA, LA / LB);

            //Plate slenderness check  ------------------------------------------
            if (T > 0.0)
            {
                // The slenderness is taken over the shorter edge. The 1e-6 margin lets a value
                // exactly at the limit pass despite rounding. When LB equals LA the second branch
                // applies.
                if (LB / T > _slendernessRequirements.PlateSlendernessReq + 0.000001
                    && LB < LA)
                {
                    plateSlendernessReqOK = PEnumStatus.eNotOK;
                }
                else if ((LA / T > _slendernessRequirements.PlateSlendernessReq + 0.000001)
                    && LA <= LB)
                {
                    plateSlendernessReqOK = PEnumStatus.eNotOK; //Not OK (<==)
                }
                // Example: LA 2400, LB 800, T 12 gives 800 / 12 = 66.67.
                plateSlendernessActual = Math.Min(LB, LA) / T;

            }
            else
            {
                plateSlendernessActual = 0.0;
            }

            plateSlendernessReq = _slendernessRequirements.PlateSlendernessReq;

            return true;
        }

        /// <summary>
        /// Picks the sin-term counts and integration grid sizes for the unstiffened solver from the
        /// plate shape.
        /// </summary>
        public bool SetNumParameters_U3(double LA, double LB)
        {
            //Finds the number of sin terms in the long direction (LocSinNumTerms1) and the number 
            //of sin terms in the short direction (LocSinNumTerms2), when having the length of the 
            //plate, LA, and the breadth of the plate, LB:

            Int32 rRatio;   //Variable description: ratio - hold

            if (LA >= LB)
            {
                if (LB > 0.0)
                {
                    // Math.Round uses banker's rounding by default. A ratio of 2.5 gives 2 and 3.5
                    // gives 4.
                    rRatio = (int)Math.Round(LA / LB);
                }
                else
                {
                    // A zero or negative breadth falls back to a ratio of 1, which avoids dividing
                    // by zero.
                    rRatio = 1;
                }

                // Example, assuming an addition of 2 and a longest count of 10: LA/LB = 3 gives 5
                // terms along LA. A ratio of 9 would be capped at 10.
                if (rRatio + _numericalSetting.NumTermsAspectRatioAdditionUnstiff < _numericalSetting.NumTermsLongestUnstiff)
                {
                    _LocSinNumTerms1 = rRatio + _numericalSetting.NumTermsAspectRatioAdditionUnstiff;
                }
                else
                {
                    _LocSinNumTerms1 = _numericalSetting.NumTermsLongestUnstiff;
                }
                _LocSinNumTerms2 = _numericalSetting.NumTermsShortestUnstiff;
            }
            else if ((LA < LB) && (LA > 0.0))
            {
                rRatio = (int)Math.Round(LB / LA);
                if (rRatio + _numericalSetting.NumTermsAspectRatioAdditionUnstiff < _numericalSetting.NumTermsLongestUnstiff)
                {
                    _LocSinNumTerms2 = rRatio + _numericalSetting.NumTermsAspectRatioAdditionUnstiff;
                }
                else
                {
                    _LocSinNumTerms2 = _numericalSetting.NumTermsLongestUnstiff;
                }

                _LocSinNumTerms1 = _numericalSetting.NumTermsShortestUnstiff;
            }

            //Finds the number of grid points in the long(_diskret1) and the short(_diskret2) direction.
            //Also has to find the number of grid points used in the iteration (_diskretCalc1 and _diskretCalc2).

            if (LB < LA)//The solution is done with the largest number of grid points in the
            {                                               //numerical integration in the direction with the largest amplitude
                _diskret1 = _numericalSetting.NumGridPointsLongestUnstiff;
                _diskret2 = _numericalSetting.NumGridPointsShortestUnstiff;
                // The iteration grids are kept the same as the plot grids in both orientations.
                _diskretCalc1 = _diskret1;
                _diskretCalc2 = _diskret2;
            }
            else
            {
                _diskret1 = _numericalSetting.NumGridPointsShortestUnstiff;
                _diskret2 = _numericalSetting.NumGridPointsLongestUnstiff;
                _diskretCalc1 = _diskret1;
                _diskretCalc2 = _diskret2;
            }

            //MaxNI is maximum number of iterations before convergence is forced.
            _MAXNI = _numericalSetting.MaxNiUnstiff;

            //Tolerance is the ratio between the first determinant before iteration and the last 
            //  determinant as shown:  (det(C(1))-det(C(MAXNI))/det(C(1)) 
            _Tolerance = _numericalSetting.ConvergenceToleranceUnstiff;

            //A parameter that depends on how fast the code wants to find a solution.
            _ETA = _numericalSetting.EtaUnstiff;

            return true;
        }

        /// <summary>
        /// Wrapper for a stiffened panel in steel. It derives the panel width, the web height and
        /// the plate-to-flange distance from the profile inputs, then forwards everything to
        /// Calculate_S3_extended.
        /// </summary>
        public bool Calculate_S3_Steel
            (
             ref Int32 iLinearCalculation,           //(In)  0=nonlinear calculation, 1=linear calculation
             ref Double E,                           //(In)  Modulus of elasticity [MPa]
             ref Double NY,                          //(In)  Poisson's ratio
             ref Double rSigFp,                      //(In)  Plate least average residual stress with tension equals positive [MPa]
             ref Double LP1,                         //(In)  Lateral pressure [MPa]
             ref Double rSig10A_1,                   //(In)  Longitudinal edge stress with tension equal positive [MPa]
             ref Double rSig10B_1,                   //(In)  Longitudinal load on short edge II. Not in use. rSig10B1=rSig10A1
             ref Double rSig20A_1,                   //(In)  Transverse edge stress with tension equals positive [MPa]
             ref Double rSig20B_1,                   //(In)  Transverse load on long edge II [MPa]
             ref Double rTau12_1,                    //(In)  Shear stress. Equals zero if pure normal stress cases. [MPa]
             ref Double rSig10A_2,                   //(In)  Longitudinal edge stress with tension equal positive [MPa]
             ref Double rSig10B_2,                   //(In)  Longitudinal load on short edge II. Not in use. rSig10B1=rSig10A1
             ref Double rSig20A_2,                   //(In)  Transverse edge stress with tension equals positive [MPa]
             ref Double rSig20B_2,                   //(In)  Transverse load on long edge II [MPa]
             ref Double rTau12_2,                    //(In)  Shear stress. Equals zero if pure normal stress cases. [MPa]
             ref Double LA,                          //(In)  Length of plate (long direction) [mm]
             ref Double rStSpacing,                  //(In)  Primary stiffener spacing [mm]
             ref Double rTw,                         //(In)  Thickness of web [mm]
             ref Double rBf,                         //(In)  Width of flange [mm]
             ref Double rTf,                         //(In)  Thickness of flange [mm]
             ref Double rTp,                         //(In)  Thickness of the plate [mm]
             ref Double rLocImpTol,                  //(In)  Permissible local imperfections, deviation from straightness, relative to stiffener spacing (= L/200).   PULS-document: Delta_pl=a/200
             ref Double rGlobImpTol,                 //(In)  Permissible global imperfections, deviation from straightness, relative to primary stiffener length. Not in use
             ref Double rGlobTiltTol,                //(In)  Ratio, permissible global imperfections. Inclination of stiffeners, relative to stiffener primary length. Not in use
             ref Double rStHeight,                   //(In)  Height of the primary stiffener including flange [mm]
             ref Double rSecStH,                     //(In)  Height of secondary stiffener [mm]
             ref Double rSecStTw,                    //(In)  Thickness of secondary stiffener [mm]
             ref Double rSecStBf,                    //(In)  Width of secondary stiffener flange [mm]
             ref Double rSecStTf,                    //(In)  Thickness of secondary stiffener flange [mm]
             ref Double rFlEccentricity,             //(In)  Eccentricity of the primary stiffener flange [mm]
             ref Double rSigFs,                      //(In)  Primary stiffener bending stress with tension positive [MPa]
             ref Double rStiffTiltAngle,             //(In)  Inclination angle of the primary stiffeners [deg]
             ref Int32 iNumSt,                       //(In)  Number of primary stiffeners
             ref Int32 iNoSecStiffeners,             //(In)  Number of secondary stiffeners
             ref Int32 iTransBoundCond,              //(In)  Support condition of the transverse panel edges (0=clamped; 1=simply supported).
             ref Int32 iTypeOfSecStiff,              //(In)  Option to add buckling brackets as secondary stiffeners
             ref Int32 iPurePressComp,               //(In)  Not in use, put it 0
             ref Int32 iPrimStiffBound,              //(In)  Boundary condition of the primary stiffeners
             ref Int32 iStiffenerType,               //(In)  0=fbT, 1=T, 2=flatbar
             ref Int32 iSecStiffenerType,            //(In)  0=fbT, 1=T, 2=flatbar
             out PEnumStatus plateSlendernessReqOK,  //(Out) PEnumStatus enum for overall verification of the requirements. Should be checked rigorously before using the output results.
             out Double plateSlendernessReq,         //(Out) Maximum allowed strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
             out Double plateSlendernessActual,      //(Out) Actual strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
             out PEnumStatus plateAspectRatioReqOK,        //(Out) PEnumStatus enum for verification of actual aspect ratio (panel and secondary stiffeners) vs. maximum aspect ratio possible to solve for stiffened panels.
             out Double plateAspectRatioReq,         //(Out) Maximum aspect ratio possible to compute for stiffened panels.
             out Double plateAspectRatioActual,      //(Out) Actual aspect ratio vs. maximum aspect ratio. If >1 is outside capacity, PULS will not provide results..
             out PEnumStatus webSlendernessReqOK,          //(Out) PEnumStatus enum for verification of the web slenderness requirement
             out Double webSlendernessReq,           //(Out) Maximum allowed slenderness of the web
             out Double webSlendernessActual,        //(Out) Actual slenderness of the web  
             out PEnumStatus flangeSlendernessReqOK,       //(Out) PEnumStatus enum for verification of the flange slenderness requirement 
             out Double flangeSlendernessReq,        //(Out) Maximum allowed slenderness of the flange
             out Double flangeSlendernessActual,     //(Out) Actual slenderness of the flange
             out PEnumStatus webFlangeRatioReqOK,          //(Out) PEnumStatus enum for verification of the web flange ratio
             out Double webFlangeRatioReq,           //(Out) Minimum allowed ratio between web height and width of flange
             out Double webFlangeRatioActual,        //(Out) Actual web flange ratio
             out PEnumStatus secStiffAspectRatioReqOK,     //(Out) PEnumStatus enum for verification of the actual aspect ratio of the panel and secondary stiffeners vs. maximum allowed aspect ratio. If >1 is outside capacity, PULS will not provide results.
             out Double secStiffAspectRatioReq,      //(Out) Maximum allowed aspect ratio between plate area and secondary stiffener.
             out Double secStiffAspectRatioActual,   //(Out) Actual aspect ratio between plate area and secondary stiffener.
             out PEnumStatus secWebSlendernessReqOK,       //(Out) PEnumStatus enum for verification of the secondary stiffener web slenderness vs. maximum allowed web slenderness
             out Double secWebSlendernessReq,        //(Out) Maximum allowed secondary stiffener web slenderness.
             out Double secWebSlendernessActual,     //(Out) Actual secondary stiffener web slenderness.
             out PEnumStatus secFlangeSlendernessReqOK,    //(Out) PEnumStatus enum for verification of the secondary stiffener flange slenderness vs. maximum allowed flange slenderness
             out Double secFlangeSlendernessReq,     //(Out) Maximum allowed secondary stiffener flange slenderness.
             out Double secFlangeSlendernessActual,  //(Out) Actual secondary stiffener flange slenderness.
             ref Int32 iErrorCode,                   //(Out) Error code
             ref Int32 iMessageCode,                 //(Out) Message code
             out Double rGlobalEigenvalue,           //(Out) Global buckling factor
             out Double rLocalEigenvalue,            //(Out) Local buckling factor
             out Double ULSLoadFactor,               //(Out) ULSloadfactor (Load factor wrt. plastic capacity)
             out Double BSLoadFactor,                //(Out) BSloadfactor (Load factor wrt. buckling capacity)
             out Int32 iCriticalFailureMode          //(Out) Failure mode, ranging from 1-# of stiffeners: identification of single stiffener panel - for identifying which local panel is critical (Not in use).
            )
        {
            // Isotropic shear modulus. Example: E 206000 MPa and NY 0.3 give 206000 / 2.6 ≈ 79231
            // MPa.
            Double G = E / (2.0 * (1.0 + NY));
            double[,] aC_Lin = new double[3, 3];
            double[,] aC_Init = new double[3, 3];
            double[,] aC_NL = new double[3, 3];
            double[,] aQ_Lin = new double[3, 3];
            double[,] aQ_Init = new double[3, 3];
            double[,] aQ_NL = new double[3, 3];
            double[,] aD_Lin = new double[3, 3];
            double[,] aD_Init = new double[3, 3];
            double[,] aD_NL = new double[3, 3];
            double[,] aDR_Lin = new double[3, 3];
            double[,] aDR_Init = new double[3, 3];
            double[,] aDR_NL = new double[3, 3];
            double[,] aEcc_Lin = new double[3, 3];
            double[,] aEcc_Init = new double[3, 3];
            double[,] aEcc_NL = new double[3, 3];
            double[,] aFlex_NL = new double[6, 6];
            double[] aLoadFactors;
            double[,] aBucklingMode;
            double[,] aPlateEigMode;
            double[,] aWebEigMode;
            double[,] aPlateCollapseMode;
            double[,] aWebCollapseMode;
            double[,] aPlateImperfection;
            double[,] aWebImperfection;
            double[,] aStressX;
            double[,] aStressY;
            double[,] aStressXY;
            double[,] aStressEq;
            double[,] aStressWeb;
            double[,] aPressurePlot;
            double[,] aGlobalULSPlot;
            double[,] aGlobalImpPlot;

            // iFlags goes into the fSupressOutput slot, so 1 means no figures are produced.
            Int32 iFlags = 1;
            Int32 iWriteEigenvector = 0;
            Int32 iCreateAnimation = 0;

            // Full panel width across all bays. Example: 3 stiffeners at 800 mm spacing give 4 ×
            // 800 = 3200 mm.
            Double SigDist = (iNumSt + 1) * rStSpacing;                // SigDist		[ mm]
            // rStHeight includes the flange, so the web height alone is the total minus the flange
            // thickness.
            Double StHeight = rStHeight - rTf;                         // StHeight		[ mm]
            // Example: web 290, plate 12, flange 10 gives 290 + 6 + 5 = 301 mm.
            Double StiffDist = StHeight + rTp / 2.0 + rTf / 2.0;	//StiffDist: Distance from middle of plate to the middle of the flange		[ mm]
            Double rHazRedFactor = 0.0;
            Int32 iHazPattern = 0;
            Double rSigUp = 0.0;
            Int32 isAluminum = 0;

            // The 3×3 arrays allocated above are replaced by the out parameters, except the Ecc
            // and Flex arrays, which are passed by value and used as given. The bool result is
            // discarded, and this method always returns true, so failures show only in iErrorCode
            // and the -1 outputs.
            Calculate_S3_extended(ref isAluminum, ref iLinearCalculation, ref E, ref NY, ref G, ref rSigFp, ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1,
                ref rSig20B_1, ref rTau12_1, ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2, ref LA, ref SigDist,
                ref rStSpacing, ref StHeight, ref rTw, ref rBf, ref rTf, ref rTp, ref rLocImpTol, ref rGlobImpTol, ref rGlobTiltTol,
                ref StiffDist, ref rSecStH, ref rSecStTw, ref rSecStBf, ref rSecStTf, ref rFlEccentricity, ref rSigFs, ref rSigUp, ref rHazRedFactor,
                ref rStiffTiltAngle, ref iNumSt, ref iNoSecStiffeners, ref iTransBoundCond, ref iHazPattern, ref iFlags, ref iWriteEigenvector,
                ref iCreateAnimation, ref iTypeOfSecStiff, ref iPurePressComp, ref iPrimStiffBound, ref iStiffenerType, ref iSecStiffenerType, out plateSlendernessReqOK,
                out plateSlendernessReq, out plateSlendernessActual, out plateAspectRatioReqOK, out plateAspectRatioReq, out plateAspectRatioActual,
                out webSlendernessReqOK, out webSlendernessReq, out webSlendernessActual, out flangeSlendernessReqOK, out flangeSlendernessReq, out flangeSlendernessActual,
                out webFlangeRatioReqOK, out webFlangeRatioReq, out webFlangeRatioActual, out secStiffAspectRatioReqOK, out secStiffAspectRatioReq, out secStiffAspectRatioActual,
                out secWebSlendernessReqOK, out secWebSlendernessReq, out secWebSlendernessActual, out secFlangeSlendernessReqOK, out secFlangeSlendernessReq, out secFlangeSlendernessActual,
                out rGlobalEigenvalue, out rLocalEigenvalue, out Double rGlobalDispAmp, out Double localLatPressEffect, out Double rAnimScaleFac, out ULSLoadFactor,
                out BSLoadFactor, out iCriticalFailureMode, out aC_Lin, out aC_Init, out aC_NL, out aQ_Lin,
                out aQ_Init, out aQ_NL, out aD_Lin, out aD_Init, out aD_NL, out aDR_Lin, out aDR_Init, out aDR_NL, aEcc_Lin, aEcc_Init, aEcc_NL,
                aFlex_NL, out aLoadFactors, out aBucklingMode, out aPlateEigMode, out aWebEigMode, out aPlateCollapseMode, out aWebCollapseMode,
                out aPlateImperfection, out aWebImperfection, out aStressX, out aStressY, out aStressXY, out aStressEq, out aStressWeb,
                out aPressurePlot, out aGlobalULSPlot, out aGlobalImpPlot,
                ref iErrorCode, ref iMessageCode);

            return true;
        }

        #endregion

        #region NonPublicMethodes

        /// <summary>
        /// Allocates the unstiffened result matrices from the current grid counts; the coefficient
        /// matrices are fixed at 5×5.
        /// </summary>
        private void SetDimOnMatrices_U3(out double[,] aEigMat, out double[,] ULSDeflection, out double[,] StressX, out double[,] StressY, out double[,] StressXY, out double[,] StressEq,
                                                   out double[,] aImpMat, out double[,] aPressurePlot, out double[,] C_LIN, out double[,] C_INIT, out double[,] C_NON_LIN)
        {
            aEigMat = new double[_diskret1, _diskret2];
            ULSDeflection = new double[_diskret1, _diskret2];
            StressX = new double[_diskret1, _diskret2];
            StressY = new double[_diskret1, _diskret2];
            StressXY = new double[_diskret1, _diskret2];
            StressEq = new double[_diskret1, _diskret2];
            aImpMat = new double[_diskret1, _diskret2];
            aPressurePlot = new double[_diskret1, _diskret2];
            C_LIN = new double[5, 5];
            C_INIT = new double[5, 5];
            C_NON_LIN = new double[5, 5];
        }

        /// <summary>
        /// Runs a stiffened-panel check. It normalises the flange inputs, sizes the model, runs the
        /// rule checks, rejects some input combinations with codes 1001–1004, then calls the steel
        /// or aluminium solver and reduces its load factors.
        /// </summary>
        public bool Calculate_S3_extended
            (
            ref Int32 isAluminum,                           //(In)  0=steel, otherwise aluminium
            ref Int32 iLinearCalculation,                   //(In)  0=nonlinear calculation, 1=linear calculation
            ref Double E,                                   //(In)  Modulus of elasticity                         [MPa]
            ref Double NY,                                  //(In)  Poisson's ratio
            ref Double rG,                                  //(In)  Shear modulus                                 [MPa]
            ref Double rSigFp,                              //(In)  Plate least average residual stress           [MPa]
            ref Double LP1,                                 //(In)  Lateral pressure                              [MPa]
            ref Double rSig10A_1,                           //(In)  Longitudinal edge stress with tension
                                                            //      equal positive                                [MPa]
            ref Double rSig10B_1,                           //(In)  Longitudinal load on short edge II
                                                            //      (Not in use. rSig10B1=rSig10A1)
            ref Double rSig20A_1,                           //(In)  Transverse edge stress with tension
                                                            //      equals positive                               [MPa]
            ref Double rSig20B_1,                           //(In)  Transverse load on long edge II               [MPa]
            ref Double rTau12_1,                            //(In)  Shear stress. Equals zero if pure normal
                                                            //      stress cases.                                 [MPa]
            ref Double rSig10A_2,                           //(In)  Longitudinal edge stress with tension
                                                            //      equal positive                                [MPa]
            ref Double rSig10B_2,                           //(In)  Longitudinal load on short edge II. (Not in use.
                                                            //      rSig10B_1=rSig10A_1)
            ref Double rSig20A_2,                           //(In)  Transverse edge stress with tension
                                                            //      equals positive                               [MPa]
            ref Double rSig20B_2,                           //(In)  Transverse load on long edge II               [MPa]
            ref Double rTau12_2,                            //(In)  Shear stress. Equals zero if pure normal
                                                            //      stress cases.                                 [MPa]
            ref Double LA,                                  //(In)  Length of plate (long direction)              [mm]
            ref Double LB,                                  //(In)  Length of plate (short direction) = rStSpacing*(iNumSt+1) [mm]
            ref Double rStSpacing,                          //(In)  Primary stiffener spacing                     [mm]
            ref Double rHw,                                 //(In)  Height of web                                 [mm]
            ref Double rTw,                                 //(In)  Thickness of web                              [mm]
            ref Double rBf,                                 //(In)  Width of flange                               [mm]
            ref Double rTf,                                 //(In)  Thickness of flange                           [mm]
            ref Double rTp,                                 //(In)  Thickness of the plate                        [mm]
            ref Double rLocImpTol,                          //(In)  Permissible local imperfections, deviation
                                                            //      from straightness, relative to stiffener
                                                            //      spacing (= L/200). PULS-document: Delta_pl=a/200
            ref Double rGlobImpTol,                         //(In)  Permissible global imperfections, deviation from
                                                            //      straightness, relative to primary stiffener
                                                            //      length. Not in use.
            ref Double rGlobTiltTol,                        //(In)  Ratio, permissible global imperfections. Not in use.
                                                            //      Inclination of stiffeners, relative to stiffener
                                                            //      primary length.
            ref Double rMeanStHeight,                       //(In)  Mean distance between neutral axis of stiffener and
                                                            //      neutral axis of single attached plate         [mm]
            ref Double rSecStH,                             //(In)  Height of secondary stiffener                 [mm]
            ref Double rSecStTw,                            //(In)  Thickness of secondary stiffener              [mm]
            ref Double rSecStBf,                            //(In)  Width of secondary stiffener flange           [mm]
            ref Double rSecStTf,                            //(In)  Thickness of secondary stiffener flange       [mm]
            ref Double rFlEccentricity,                     //(In)  Eccentricity of the primary stiffener flange  [mm]
            ref Double rSigFs,                              //(In)  Primary stiffener bending stress with tension
                                                            //      positive                                      [MPa]
            ref Double rSigUp,                              //(In)  Primary stiffener bending stress with tension
                                                            //      positive                                      [MPa]
            ref Double rHazRedFactor,                       //(In)  Not in use
            ref Double rStiffTiltAngle,                     //(In)  Inclination angle of the primary stiffeners   [deg]
            ref Int32 iNumSt,                               //(In)  Number of primary stiffeners
            ref Int32 iNoSecStiffeners,                     //(In)  Number of secondary stiffeners
            ref Int32 iTransBoundCond,                      //(In)  Support condition of the transverse panel      
                                                            //      edges (0=clamped; 1=simply supported).
            ref Int32 iHazPattern,                          //(In)  Not in use, put it 0
            ref Int32 fSupressOutput,                       //(In)  0=Produce figures  1=Don't produce figures
            ref Int32 fWriteEigenvector,                    //(In)  0=No; 1=Yes. Not in use, put it 0.
            ref Int32 iCreateAnimation,                     //(In)  Not in use, put it 0
            ref Int32 iTypeOfSecStiff,                      //(In)  Option to add buckling brackets as secondary 
                                                            //      stiffeners
            ref Int32 iPurePressComp,                       //(In)  Not in use, put it 0
            ref Int32 iPrimStiffBound,                      //(In)  Boundary condition of the primary stiffeners
            ref Int32 iStiffenerType,                       //(In)  0=fbT, 1=T, 2=flatbar
            ref Int32 iSecStiffenerType,                    //(In)  0=fbT, 1=T, 2=flatbar
            out PEnumStatus plateSlendernessReqOK,          //(Out) PEnumStatus enum for overall verification of the requirements. Should be checked rigorously before using the output results.
            out Double plateSlendernessReq,                 //(Out) Maximum allowed strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
            out Double plateSlendernessActual,              //(Out) Actual strip slenderness, parameter: n in L/(T*sqrt(235/sigY)) - new CSR
            out PEnumStatus plateAspectRatioReqOK,                //(Out) PEnumStatus enum for verification of actual aspect ratio
            out Double plateAspectRatioReq,                 //(Out) Maximum aspect ratio vs. maximum aspect ratio possible to compute for stiffened panels.
            out Double plateAspectRatioActual,              //(Out) Actual aspect ratio between plate area and stiffeners.
            out PEnumStatus webSlendernessReqOK,                  //(Out) PEnumStatus enum for verification of the web slenderness requirement
            out Double webSlendernessReq,                   //(Out) Maximum allowed slenderness of the web
            out Double webSlendernessActual,                //(Out) Actual slenderness of the web  
            out PEnumStatus flangeSlendernessReqOK,               //(Out) PEnumStatus enum for verification of the flange slenderness requirement 
            out Double flangeSlendernessReq,                //(Out) Maximum allowed slenderness of the flange
            out Double flangeSlendernessActual,             //(Out) Actual slenderness of the flange
            out PEnumStatus webFlangeRatioReqOK,                  //(Out) PEnumStatus enum for verification of the web flange ratio
            out Double webFlangeRatioReq,                   //(Out) Minimum allowed ratio between web height and width of flange
            out Double webFlangeRatioActual,                //(Out) Actual web flange ratio
            out PEnumStatus secStiffAspectRatioReqOK,             //(Out) PEnumStatus enum for verification of the actual aspect ratio of the panel and secondary stiffeners vs. maximum allowed aspect ratio.
            out Double secStiffAspectRatioReq,              //(Out) Maximum allowed aspect ratio between plate area and secondary stiffener.
            out Double secStiffAspectRatioActual,           //(Out) Actual aspect ratio between plate area and secondary stiffener.
            out PEnumStatus secWebSlendernessReqOK,               //(Out) PEnumStatus enum for verification of the secondary stiffener web slenderness vs. maximum allowed web slenderness
            out Double secWebSlendernessReq,                //(Out) Maximum allowed secondary stiffener web slenderness.
            out Double secWebSlendernessActual,             //(Out) Actual secondary stiffener web slenderness.
            out PEnumStatus secFlangeSlendernessReqOK,            //(Out) PEnumStatus enum for verification of the secondary stiffener flange slenderness vs. maximum allowed flange slenderness
            out Double secFlangeSlendernessReq,             //(Out) Maximum allowed secondary stiffener flange slenderness.
            out Double secFlangeSlendernessActual,          //(Out) Actual secondary stiffener flange slenderness.
            out Double rGlobalEigenvalue,                   //(Out) Global buckling factor
            out Double rLocalEigenvalue,                    //(Out) Local buckling factor
            out Double rGlobalDispAmp,                      //(Out) Not in use
            out Double LocalLatPressEffect,                 //(Out) Not in use
            out Double rAnimScaleFac,                       //(Out) Not in use
            out Double ULSLoadFactor,                       //(Out) ULSloadfactor (Load factor wrt. plastic capacity)
            out Double BSLoadFactor,                        //(Out) BSloadfactor (Load factor wrt. buckling capacity)
            out Int32 iCriticalFailureMode,                 //(Out) Failure mode, ranging from 1-# of stiffeners: identification of single stiffener panel - for identifying which local panel is critical (Not in use).
            out double[,] aC_Lin,                           //(Out) Coefficient matrix for linear behaviour.        
            out double[,] aC_Init,                          //(Out) Coefficient matrix for initial behaviour.
            out double[,] aC_NL,                            //(Out) Coefficient matrix for ultimate behaviour
            out double[,] aQ_Lin,                           //(Out) Coefficient matrix for linear behaviour.
            out double[,] aQ_Init,                          //(Out) Coefficient matrix for initial behaviour.
            out double[,] aQ_NL,                            //(Out) Coefficient matrix for ultimate behaviour
            out double[,] aD_Lin,                           //(Out) Coefficient matrix for linear behaviour.
            out double[,] aD_Init,                          //(Out) Coefficient matrix for initial behaviour.
            out double[,] aD_NL,                            //(Out) Coefficient matrix for ultimate behaviour
            out double[,] aDR_Lin,                          //(Out) Coefficient matrix for linear behaviour.
            out double[,] aDR_Init,                         //(Out) Coefficient matrix for initial behaviour.
            out double[,] aDR_NL,                           //(Out) Coefficient matrix for ultimate behaviour
            double[,] aEcc_Lin,                             //(Out) Not in use.
            double[,] aEcc_Init,                            //(Out) Not in use.
            double[,] aEcc_NL,                              //(Out) Not in use.
            double[,] aFlex_NL,                             //(Out) Not in use.
            out double[] aLoadFactors,                      //(Out) Resulting minimum load factor array in (nLS).
            out double[,] aBucklingMode,                    //(Out) Normalized deflection matrix of the buckling mode
            out double[,] aPlateEigMode,                    //(Out) Plate mode around eigenvalue
            out double[,] aWebEigMode,                      //(Out) Stiffener web mode around eigenvalue
            out double[,] aPlateCollapseMode,               //(Out) Normalized deflection matrix in the collapse mode, divided by LocalEigenvalue
            out double[,] aWebCollapseMode,                 //(Out) Normalized deflection matrix of the stiffener torsion mode
            out double[,] aPlateImperfection,               //(Out) Normalized deflection matrix of the initial shape
            out double[,] aWebImperfection,                 //(Out) Normalized deflection matrix of the stiffener torsion imperfection shape
            out double[,] aStressX,                         //(Out) StressX matrix
            out double[,] aStressY,                         //(Out) StressY matrix 
            out double[,] aStressXY,                        //(Out) Sig12 matrix
            out double[,] aStressEq,                        //(Out) Equivalent stress matrix     
            out double[,] aStressWeb,                       //(Out) Normalized stress matrix of the torsion mode
            out double[,] aPressurePlot,                    //(Out) Normalized deflection matrix, divided by total applied lateral pressure 
            out double[,] aGlobalULSPlot,                   //(Out) Normalized deflection matrix of the global behaviour (divided by GlobalEigenvalue)
            out double[,] aGlobalImpPlot,                   //(Out) Normalized deflection matrix of the imperfection shape in the global direction
            ref Int32 iErrorCode,                           //(Out) Error code
            ref Int32 iMessageCode)                         //(Out) Message code       
        {
            //If the stiffener is a flatbar - it has no flange - so to prevent possible errors we set bf and tf
            //to zero here 
            if (iStiffenerType == 2)
            {
                rBf = 0.0;
                rTf = 0.0;
            }
            if (iSecStiffenerType == 2)
            {
                rSecStBf = 0.0;
                rSecStTf = 0.0;
            }

            double rSecStEffHeight = 0.0;
            // Effective secondary height measured to the plate mid-plane and the flange
            // mid-thickness. Example: H 150, flange 10, plate 12 gives 150 - 5 + 6 = 151 mm. It
            // stays 0 when no height is given.
            if (rSecStH > 0.0)
            {
                rSecStEffHeight = rSecStH - (0.5 * rSecStTf) + (0.5 * rTp);
            }

            // This must come before SetDimOnMatrices_S3 and the solver call, since array sizes and
            // term counts come from the fields it sets.
            SetNumParameters_S3(LA, rStSpacing, iNumSt, iNoSecStiffeners);
            SetDimOnMatrices_S3(out aStressX, out aStressY, out aStressXY, out aStressEq, out aStressWeb, out aWebEigMode,
                out aWebCollapseMode, out aWebImperfection, out aBucklingMode, out aPlateEigMode, out aPlateCollapseMode, out aPlateImperfection,
                out aPressurePlot, out aGlobalULSPlot, out aGlobalImpPlot, out aLoadFactors, out aC_Lin, out aC_Init,
                out aC_NL, out aQ_Lin, out aQ_Init, out aQ_NL, out aD_Lin, out aD_Init, out aD_NL, out aDR_Lin, out aDR_Init, out aDR_NL);

            // The aspect-ratio and slenderness outputs are filled before the input guards below,
            // so they are still valid when the method returns false.
            CheckAspectRatio_S3(LA, rStSpacing, iNoSecStiffeners,
                out plateAspectRatioReqOK, out plateAspectRatioReq, out plateAspectRatioActual,
                out secStiffAspectRatioReqOK, out secStiffAspectRatioReq, out secStiffAspectRatioActual);

            ValidateSlendernessReq_S3(LA, rStSpacing, rHw, rTw, rBf, rTf, rTp, rFlEccentricity, rSecStH, rSecStTw, rSecStBf, rSecStTf, iStiffenerType, iSecStiffenerType,
                iNoSecStiffeners, out plateSlendernessReqOK, out plateSlendernessReq, out plateSlendernessActual,
                out webSlendernessReqOK, out webSlendernessReq, out webSlendernessActual, out flangeSlendernessReqOK, out flangeSlendernessReq, out flangeSlendernessActual,
                out webFlangeRatioReqOK, out webFlangeRatioReq, out webFlangeRatioActual,
                out secWebSlendernessReqOK, out secWebSlendernessReq, out secWebSlendernessActual, out secFlangeSlendernessReqOK, out secFlangeSlendernessReq, out secFlangeSlendernessActual);

            //Misc. input checks from the PULS team.

            // Primary stiffeners height are not allowed to be lower than the secondary.
            if ((iNoSecStiffeners > 0) && (rHw + rTf < rSecStH))
            {
                iErrorCode = 1001;
                rLocalEigenvalue = -1.0;
                rGlobalDispAmp = -1.0;
                LocalLatPressEffect = -1.0;
                rAnimScaleFac = -1.0;
                ULSLoadFactor = -1.0;
                BSLoadFactor = -1.0;
                iCriticalFailureMode = -1;
                rGlobalEigenvalue = -1.0;
                return false;
            }

            //Not allowed to exceed numbers of sinLong-13 (stiffenerdevelopermode notes)
            if (iNoSecStiffeners > (_numericalSetting.LocSinNumTerms1Stiff - 13))
            {
                iErrorCode = 1002;
                rLocalEigenvalue = -1.0;
                rGlobalDispAmp = -1.0;
                LocalLatPressEffect = -1.0;
                rAnimScaleFac = -1.0;
                ULSLoadFactor = -1.0;
                BSLoadFactor = -1.0;
                iCriticalFailureMode = -1;
                rGlobalEigenvalue = -1.0;
                return false;
            }


            //If we have brackets as secondary stiffeners - they can not be tilted.
            if ((iNoSecStiffeners > 0) && (Math.Abs(rStiffTiltAngle) > 0.0) && (iTypeOfSecStiff == 2))
            {
                iErrorCode = 1003;
                rLocalEigenvalue = -1.0;
                rGlobalDispAmp = -1.0;
                LocalLatPressEffect = -1.0;
                rAnimScaleFac = -1.0;
                ULSLoadFactor = -1.0;
                BSLoadFactor = -1.0;
                iCriticalFailureMode = -1;
                rGlobalEigenvalue = -1.0;
                return false;
            }

            //Not allowed to exceed numbers of sinLeftRight-1 (stiffenerdevelopermode notes)
            if ((iNoSecStiffeners > 0) && ((rStSpacing / LA) * (iNoSecStiffeners + 1) > (_numericalSetting.LocSinNumTerms2Stiff - 1)))
            {
                iErrorCode = 1004;
                rLocalEigenvalue = -1.0;
                rGlobalDispAmp = -1.0;
                LocalLatPressEffect = -1.0;
                rAnimScaleFac = -1.0;
                ULSLoadFactor = -1.0;
                BSLoadFactor = -1.0;
                iCriticalFailureMode = -1;
                rGlobalEigenvalue = -1.0;
                return false;
            }

            //Runs the function STIFFENEDPLATESTEEL in S3-dll.
            //call gateway
            PCallFortran aFortranCaller = new PCallFortran();
            // The second longitudinal edge stress is forced equal to the first. Being ref, this
            // also overwrites the caller's rSig10B values.
            rSig10B_1 = rSig10A_1;
            rSig10B_2 = rSig10A_2;
            Double dummyDouble = 2.0;
            Int32 dummyInt = 10;
            Double rConvergicDouble = 1205.77;

            // Any non-zero isAluminum selects the aluminium solver. The argument list is otherwise
            // identical.
            if (isAluminum == 0)
            {
                aFortranCaller.StiffenedPlateSteel(
                ref dummyDouble, ref E, ref NY, ref rG, ref rSigFp,
                ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1,
                ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2,
                ref LA, ref LB, ref rStSpacing, ref rHw, ref rTw, ref rBf, ref rTf, ref rTp,
                ref rLocImpTol, ref rGlobImpTol, ref rGlobTiltTol,
                ref rMeanStHeight,
                ref rSecStEffHeight, ref rSecStTw, ref rSecStBf, ref rSecStTf, ref rFlEccentricity,
                ref rSigFs, ref rSigUp, ref rHazRedFactor, ref _ETA, ref rStiffTiltAngle,
                ref iNumSt, ref iNoSecStiffeners, ref _NumLS, ref _NumTerms1, ref _NumTerms2,
                ref iTransBoundCond, ref _LocSinNumTerms1, ref _LocSinNumTerms2,
                ref _LocCosNumTerms1, ref _LocCosNumTerms2, ref _MAXNI, ref _NumGridPointsX1,
                ref _NumGridPointsX2, ref _NumGridPointsX3, ref _StressNumGridX1, ref _StressNumGridX2,
                ref _StressNumGridX3, ref iHazPattern, ref dummyInt, ref fSupressOutput, ref fWriteEigenvector, ref iCreateAnimation,
                ref iTypeOfSecStiff, ref iPurePressComp, ref iPrimStiffBound, ref iLinearCalculation, out rGlobalEigenvalue, out rLocalEigenvalue,
                out rGlobalDispAmp, out LocalLatPressEffect, out rAnimScaleFac, ref iErrorCode, ref iMessageCode, ref rConvergicDouble,
                aC_Lin, aC_Init, aC_NL, aQ_Lin, aQ_Init, aQ_NL, aD_Lin, aD_Init, aD_NL,
                aDR_Lin, aDR_Init, aDR_NL, aEcc_Lin, aEcc_Init, aEcc_NL, aFlex_NL, aLoadFactors,
                aBucklingMode, aPlateEigMode, aWebEigMode, aPlateCollapseMode, aWebCollapseMode, aPlateImperfection,
                aWebImperfection, aStressX, aStressY, aStressXY, aStressEq, aStressWeb,
                aPressurePlot, aGlobalULSPlot, aGlobalImpPlot);

            }
            else
            {
                aFortranCaller.StiffenedPlateAlum(
                ref dummyDouble, ref E, ref NY, ref rG, ref rSigFp,
                ref LP1, ref rSig10A_1, ref rSig10B_1, ref rSig20A_1, ref rSig20B_1, ref rTau12_1,
                ref rSig10A_2, ref rSig10B_2, ref rSig20A_2, ref rSig20B_2, ref rTau12_2,
                ref LA, ref LB, ref rStSpacing, ref rHw, ref rTw, ref rBf, ref rTf, ref rTp,
                ref rLocImpTol, ref rGlobImpTol, ref rGlobTiltTol,
                ref rMeanStHeight,
                ref rSecStEffHeight, ref rSecStTw, ref rSecStBf, ref rSecStTf, ref rFlEccentricity,
                ref rSigFs, ref rSigUp, ref rHazRedFactor, ref _ETA, ref rStiffTiltAngle,
                ref iNumSt, ref iNoSecStiffeners, ref _NumLS, ref _NumTerms1, ref _NumTerms2,
                ref iTransBoundCond, ref _LocSinNumTerms1, ref _LocSinNumTerms2,
                ref _LocCosNumTerms1, ref _LocCosNumTerms2, ref _MAXNI, ref _NumGridPointsX1,
                ref _NumGridPointsX2, ref _NumGridPointsX3, ref _StressNumGridX1, ref _StressNumGridX2,
                ref _StressNumGridX3, ref iHazPattern, ref dummyInt, ref fSupressOutput, ref fWriteEigenvector, ref iCreateAnimation,
                ref iTypeOfSecStiff, ref iPurePressComp, ref iPrimStiffBound, ref iLinearCalculation, out rGlobalEigenvalue, out rLocalEigenvalue,
                out rGlobalDispAmp, out LocalLatPressEffect, out rAnimScaleFac, ref iErrorCode, ref iMessageCode, ref rConvergicDouble,
                aC_Lin, aC_Init, aC_NL, aQ_Lin, aQ_Init, aQ_NL, aD_Lin, aD_Init, aD_NL,
                aDR_Lin, aDR_Init, aDR_NL, aEcc_Lin, aEcc_Init, aEcc_NL, aFlex_NL, aLoadFactors,
                aBucklingMode, aPlateEigMode, aWebEigMode, aPlateCollapseMode, aWebCollapseMode, aPlateImperfection,
                aWebImperfection, aStressX, aStressY, aStressXY, aStressEq, aStressWeb,
                aPressurePlot, aGlobalULSPlot, aGlobalImpPlot);

            }

            // This must follow the solver call: the load-factor array and eigenvalues are only
            // meaningful once the solver has filled them.
            CalculateUCandBSloadFactorS3(_NumLS, rLocalEigenvalue, rGlobalEigenvalue, out iCriticalFailureMode, out BSLoadFactor, out ULSLoadFactor, aLoadFactors);

            return true;
        }

        /// <summary>
        /// Reduces the per-limit-state load factors to a ULS factor, caps it by a positive global
        /// eigenvalue, and then takes the lesser of that and a positive local eigenvalue as the
        /// buckling-strength factor.
        /// </summary>
        private void CalculateUCandBSloadFactorS3(int iNumLS, double rLocalEigenvalue, double rGlobalEigenvalue,
            out int iCriticalFailureMode, out double BSLoadFactor, out double ULSLoadFactor, double[] aLoadFactors)
        {
            //Find the minimum load factor
            double minLocalValue = aLoadFactors[0];
            iCriticalFailureMode = 1;
            // The failure mode is 1-based. On a tie the earlier limit state is kept because the
            // comparison is strict. Example: {1.3, 0.8, 0.8} gives ULS 0.8 with mode 2.
            for (int i = 1; i < iNumLS; ++i)
            {
                if (minLocalValue > aLoadFactors[i])
                {
                    iCriticalFailureMode = i + 1;
                    minLocalValue = aLoadFactors[i];
                }
            }
            ULSLoadFactor = minLocalValue;

            //Take care of global buckling or plasticity
            if ((ULSLoadFactor > rGlobalEigenvalue) && (rGlobalEigenvalue > 0.0))
            {
                ULSLoadFactor = rGlobalEigenvalue;
            }

            //Calculate BSLoadfactor - including global buckling or plasticity
            if ((ULSLoadFactor > rLocalEigenvalue) && (rLocalEigenvalue > 0.0))
            {
                BSLoadFactor = rLocalEigenvalue;
            }
            else
            {
                BSLoadFactor = ULSLoadFactor;
            }
        }

        /// <summary>
        /// Reports the bay aspect ratio and the secondary-stiffener field ratio against the
        /// sin-term capacity of the stiffened model. It does not stop the run.
        /// </summary>
        private bool CheckAspectRatio_S3(double LA, double rStSpacing, int iNoSecStiffeners,
        out PEnumStatus plateAspectRatioReqOK, out double plateAspectRatioReq, out double plateAspectRatioActual,
        out PEnumStatus secStiffAspectRatioReqOK, out double secStiffAspectRatioReq, out double secStiffAspectRatioActual)
        {
            plateAspectRatioReqOK = PEnumStatus.eOK;
            plateAspectRatioReq = 0.0;
            plateAspectRatioActual = 0.0;

            // With a spacing of 0 or below, the plate ratio stays eOK with both values 0.
            if (rStSpacing > 0.0)
            {
                // Allowed bay shape: spacing up to (LocSinNumTerms2Stiff - 1) × LA, and LA up to
                // (LocSinNumTerms1Stiff - 5) × spacing. The small margin lets a ratio exactly at
                // the limit pass.
                if ((rStSpacing > (_numericalSetting.LocSinNumTerms2Stiff - 1) * LA) ||
                    (LA > (_numericalSetting.LocSinNumTerms1Stiff - 5) * rStSpacing + 0.0000001))
                {
                    plateAspectRatioReqOK = PEnumStatus.eNotOK;
                }

                if (LA >= rStSpacing)
                {
                    plateAspectRatioActual = LA / rStSpacing;
                    plateAspectRatioReq = _numericalSetting.LocSinNumTerms1Stiff - 5;
                }
                else
                {
                    // A zero LA here gives infinity in floating point, not an exception.
                    plateAspectRatioActual = rStSpacing / LA;
                    plateAspectRatioReq = _numericalSetting.LocSinNumTerms2Stiff - 1;
                }
            }

            secStiffAspectRatioReqOK = PEnumStatus.eOK;
            secStiffAspectRatioActual = 0.0;
            secStiffAspectRatioReq = _numericalSetting.LocSinNumTerms2Stiff - 1;

            // With no secondary stiffeners the status is eNA and the actual ratio stays 0.
            if (iNoSecStiffeners == 0)
            {
                secStiffAspectRatioReqOK = PEnumStatus.eNA;
            }
            else
            {
                if (LA > 0.0)
                {
                    // Example: spacing 800, LA 3200 and 3 secondary stiffeners give (800 / 3200) ×
                    // 4 = 1.0.
                    secStiffAspectRatioActual = (rStSpacing / LA) * (iNoSecStiffeners + 1);
                    //Check if we could be part of the 2DOF situation
                    if (((rStSpacing / LA) * (iNoSecStiffeners + 1)) > (_numericalSetting.LocSinNumTerms2Stiff - 1))
                    {
                        secStiffAspectRatioReqOK = PEnumStatus.eNotOK;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Compares plate, web, flange and web-to-flange ratios of the primary and secondary
        /// stiffeners with the rule limits. Each check returns its own status, limit and actual
        /// value.
        /// </summary>
        public bool ValidateSlendernessReq_S3(double LA, double rStSpacing, double rHw, double rTw, double rBf, double rTf, double rTp, double rFlEccentricity,
        double rSecStH, double rSecStTw, double rSecStBf, double rSecStTf, int iStiffenerType, int iSecStiffenerType, int iNoSecStiffeners,
        out PEnumStatus plateSlendernessReqOK, out double plateSlendernessReq, out double plateSlendernessActual,
        out PEnumStatus webSlendernessReqOK, out double webSlendernessReq, out double webSlendernessActual,
        out PEnumStatus flangeSlendernessReqOK, out double flangeSlendernessReq, out double flangeSlendernessActual,
        out PEnumStatus webFlangeRatioReqOK, out double webFlangeRatioReq, out double webFlangeRatioActual,
        out PEnumStatus secWebSlendernessReqOK, out double secWebSlendernessReq, out double secWebSlendernessActual,
        out PEnumStatus secFlangeSlendernessReqOK, out double secFlangeSlendernessReq, out double secFlangeSlendernessActual)
        {
            // The integer type codes are cast directly. The comment on the inputs gives 0 = fbT, 1
            // = T, 2 = flatbar; stUser is also handled below.
            PEnumStiffenerTypeConst iStiffType = (PEnumStiffenerTypeConst)iStiffenerType;
            PEnumStiffenerTypeConst iSecStiffType = (PEnumStiffenerTypeConst)iSecStiffenerType;

            plateSlendernessReqOK = PEnumStatus.eOK;
            plateSlendernessActual = 0.0;
            plateSlendernessReq = _slendernessRequirements.PlateSlendernessReq;
            if (rTp > 0.0)
            {
                //Primary stiffener
                Double rStiffDist = LA / (iNoSecStiffeners + 1);
                // The plate is checked over the shorter of the two spans. When spacing equals the
                // field length, the first branch decides.
                if (rStSpacing / rTp > _slendernessRequirements.PlateSlendernessReq && rStSpacing <= rStiffDist)
                {
                    plateSlendernessReqOK = PEnumStatus.eNotOK;
                }
                //Secondary stiffener
                else if (rStiffDist / rTp > _slendernessRequirements.PlateSlendernessReq && rStSpacing >= rStiffDist)
                {
                    plateSlendernessReqOK = PEnumStatus.eNotOK;
                }
                //The smallest of prim & secStiffDist will be used in PULS.
                plateSlendernessActual = Math.Min(rStSpacing, rStiffDist) / rTp;
            }

            //Check flange slenderness--------------------------------------------
            flangeSlendernessReqOK = PEnumStatus.eOK;
            flangeSlendernessReq = _slendernessRequirements.FlangeSlendernessReq;
            flangeSlendernessActual = 0.0;

            // A flatbar, or a flange thickness of 0 or below, gives eNA for the flange check with
            // an actual value of 0.
            if (iStiffType != PEnumStiffenerTypeConst.stFlatbar && rTf > 0.0)
            {
                if (iStiffType == PEnumStiffenerTypeConst.stAngle)
                {
                    // Outstand of an offset flange measured from the web centre. Example: bf 100,
                    // tw 10, tf 12 gives 95 / 12 = 7.92.
                    flangeSlendernessActual = (rBf - rTw / 2.0) / rTf;
                    //Check if requirement is fulfilled:
                    if ((rBf - rTw / 2.0) / rTf > _slendernessRequirements.FlangeSlendernessReq)
                    {
                        flangeSlendernessReqOK = PEnumStatus.eNotOK;
                    }
                }
                else if (iStiffType == PEnumStiffenerTypeConst.stT)
                {
                    // A symmetric flange has half its width on each side. Example: bf 150, tf 15
                    // gives 150 / 30 = 5.0.
                    flangeSlendernessActual = rBf / (2.0 * rTf);
                    //Check if requirement is fulfilled:
                    if (rBf / (2.0 * rTf) > _slendernessRequirements.FlangeSlendernessReq)
                    {
                        flangeSlendernessReqOK = PEnumStatus.eNotOK;
                    }
                }
                //Flange slenderness for given flange eccentricity, respectively same as fbt and T
                else if (iStiffType == PEnumStiffenerTypeConst.stUser)
                {
                    // For stUser the outstand is half the width plus the eccentricity magnitude,
                    // so either sign of offset counts the same.
                    flangeSlendernessActual = (rBf / 2.0 + Math.Abs(rFlEccentricity)) / rTf;
                    //Check if requirement is fulfilled:
                    if ((rBf / 2.0 + Math.Abs(rFlEccentricity)) / rTf > _slendernessRequirements.FlangeSlendernessReq)
                    {
                        flangeSlendernessReqOK = PEnumStatus.eNotOK;
                    }
                }
            }
            else
            {
                flangeSlendernessReqOK = PEnumStatus.eNA;
            }

            //Check secondary flange slenderness----------------------------------
            secFlangeSlendernessReqOK = PEnumStatus.eOK;
            secFlangeSlendernessReq = _slendernessRequirements.SecFlangeSlendernessReq;
            secFlangeSlendernessActual = 0.0;

            // The secondary flange is checked only for fbT and T. Other types keep eOK unless the
            // override below applies.
            if (iSecStiffType != PEnumStiffenerTypeConst.stFlatbar && rSecStTf > 0.0 && iNoSecStiffeners > 0)
            {
                if (iSecStiffType == PEnumStiffenerTypeConst.stAngle)
                {
                    secFlangeSlendernessActual = (rSecStBf - rSecStTw / 2.0) / rSecStTf;
                    //Check if requirement is fulfilled:
                    if ((rSecStBf - rSecStTw / 2.0) / rSecStTf > _slendernessRequirements.SecFlangeSlendernessReq)
                    {
                        secFlangeSlendernessReqOK = PEnumStatus.eNotOK;
                    }
                }
                else if (iSecStiffType == PEnumStiffenerTypeConst.stT)
                {
                    secFlangeSlendernessActual = rSecStBf / (2.0 * rSecStTf);
                    //Check if requirement is fulfilled:
                    if (rSecStBf / (2.0 * rSecStTf) > _slendernessRequirements.SecFlangeSlendernessReq)
                    {
                        secFlangeSlendernessReqOK = PEnumStatus.eNotOK;
                    }
                }
            }
            // This runs after the checks, so a flatbar or zero secondary stiffeners always ends as
            // eNA.
            if (iSecStiffType == PEnumStiffenerTypeConst.stFlatbar || iNoSecStiffeners == 0)
            {
                secFlangeSlendernessReqOK = PEnumStatus.eNA;
            }

            //Check web slenderness-----------------------------------------------

            webSlendernessReqOK = PEnumStatus.eOK;
            webSlendernessReq = 0.0;
            webSlendernessActual = 0.0;

            // A web thickness of 0 or below gives eNA, and the limit is then reported as 0.
            if (rTw > 0.0)
            {
                //Check web slenderness of primary stiffeners: (a0-requirement)
                //Web area
                if (iStiffType != PEnumStiffenerTypeConst.stFlatbar)
                {
                    // For flanged profiles the web slenderness includes the flange thickness.
                    // Example: hw 290, tf 10, tw 10 gives 30.0.
                    webSlendernessActual = (rHw + rTf) / rTw;
                    webSlendernessReq = _slendernessRequirements.WebSlendernessReq;
                }
                else
                {
                    webSlendernessActual = rHw / rTw;
                    webSlendernessReq = _slendernessRequirements.WebFlatSlendernessReq;
                }

                //Check if requirement is fulfilled:
                if (webSlendernessActual > (webSlendernessReq + 0.0000001))
                {
                    webSlendernessReqOK = PEnumStatus.eNotOK;
                }
            }
            else
            {
                webSlendernessReqOK = PEnumStatus.eNA;
            }

            //Check web slenderness of secondary stiffeners
            secWebSlendernessReqOK = PEnumStatus.eOK;
            secWebSlendernessReq = 0.0;
            secWebSlendernessActual = 0.0;

            // The secondary web uses the full rSecStH as given, not the effective height passed to
            // the solver.
            if (rSecStTw > 0.0 && (iNoSecStiffeners > 0))
            {
                secWebSlendernessActual = rSecStH / rSecStTw;
                if (iSecStiffType != PEnumStiffenerTypeConst.stFlatbar)
                {
                    secWebSlendernessReq = _slendernessRequirements.SecWebSlendernessReq;

                    if (rSecStH / rSecStTw > _slendernessRequirements.SecWebSlendernessReq)
                    {
                        secWebSlendernessReqOK = PEnumStatus.eNotOK;
                    }
                }
                else
                {
                    secWebSlendernessReq = _slendernessRequirements.SecWebFlatSlendernessReq;

                    if (rSecStH / rSecStTw > _slendernessRequirements.SecWebFlatSlendernessReq)
                    {
                        secWebSlendernessReqOK = PEnumStatus.eNotOK;
                    }
                }
            }
            // This overrides any result above, so zero secondary stiffeners always give eNA.
            if (iNoSecStiffeners == 0)
            {
                secWebSlendernessReqOK = PEnumStatus.eNA;
            }

            //Check web flange-ratio----------------------------------------------
            webFlangeRatioReqOK = PEnumStatus.eOK;
            webFlangeRatioReq = _slendernessRequirements.WebFlangeSlendReq;
            webFlangeRatioActual = 0.0;
            //Web/flange ratio
            if (iStiffType == PEnumStiffenerTypeConst.stFlatbar)
            {
                webFlangeRatioReqOK = PEnumStatus.eNA;
            }
            else if (rBf > 0.0)
            {
                if ((iStiffType == PEnumStiffenerTypeConst.stAngle) ||
                    (iStiffType == PEnumStiffenerTypeConst.stT) ||
                   (iStiffType == PEnumStiffenerTypeConst.stUser))
                {
                    // Example: hw 290, bf 100 gives 2.9.
                    webFlangeRatioActual = rHw / rBf;

                    if (rHw / rBf > _slendernessRequirements.WebFlangeSlendReq)
                    {
                        webFlangeRatioReqOK = PEnumStatus.eNotOK;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the stiffened-model term counts, the grid sizes and the iteration settings into the
        /// instance fields read by SetDimOnMatrices_S3 and the solver call.
        /// </summary>
        public bool SetNumParameters_S3(double LA, double rStSpacing, int iNumSt, int iNoSecStiffeners)
        {
            //Finds the number of sin terms in the longitudinal direction from the ratio between
            //the panel length and the stiffener spacing.
            Int32 rRatio;

            if (rStSpacing > 0.0)
            {
                // Math.Round rounds halves to even, so LA/spacing = 4.5 gives 4.
                rRatio = (int)Math.Round(LA / rStSpacing);
            }
            else
            {
                rRatio = 1;
            }

            // Keeps at least one term per secondary field. Example: a ratio of 2 with 3 secondary
            // stiffeners becomes 4.
            if (rRatio < iNoSecStiffeners + 1)
            {
                rRatio = iNoSecStiffeners + 1;
            }

            // Example: LA 4000, spacing 800 gives a ratio of 5, so 10 terms if
            // LocSinNumTerms1Stiff is at least 10. Otherwise the setting caps it.
            if (rRatio + 5 <= _numericalSetting.LocSinNumTerms1Stiff)
            {
                _LocSinNumTerms1 = rRatio + 5;
            }
            else
            {
                _LocSinNumTerms1 = _numericalSetting.LocSinNumTerms1Stiff;
            }

            // The same field ratio as the aspect check. Up to 4.0 a fixed 5 terms are used; above
            // it, the configured maximum. LA of 0 gives infinity, which takes the else branch.
            if ((rStSpacing / LA) * (iNoSecStiffeners + 1) <= 4.0)
            {
                _LocSinNumTerms2 = 5;
            }
            else
            {
                _LocSinNumTerms2 = _numericalSetting.LocSinNumTerms2Stiff;
            }

            _LocCosNumTerms1 = _numericalSetting.LocCosNumTerms1Stiff;
            _LocCosNumTerms2 = _numericalSetting.LocCosNumTerms2Stiff;
            _NumTerms1 = _numericalSetting.NumTerms1Stiff;
            _NumTerms2 = _numericalSetting.NumTerms2Stiff;
            _NumLS = _numericalSetting.Def_NumLS;

            //Grid points used for plots and stresses
            _NumGridPointsX1 = _numericalSetting.NumGridPointsX1Stiff;
            // Points per bay times bays, plus one closing point. Example: 3 stiffeners and 10 per
            // spacing give 4 × 10 + 1 = 41.
            _NumGridPointsX2 = (iNumSt + 1) * _numericalSetting.NumGridPointsPerStiffenerSpacingX2Stiff + 1;
            _NumGridPointsX3 = _numericalSetting.NumGridPointsX3Stiff;
            _StressNumGridX1 = _NumGridPointsX1;
            // Stress grids cover a single bay, so one spacing's points plus the end point.
            _StressNumGridX2 = _numericalSetting.NumGridPointsPerStiffenerSpacingX2Stiff + 1;
            _StressNumGridX3 = _NumGridPointsX3;

            _MAXNI = _numericalSetting.MaxNiStiff;
            _Tolerance = _numericalSetting.ConvergenceToleranceStiff;
            _ETA = _numericalSetting.EtaStiff;

            return true;
        }

        /// <summary>
        /// Allocates the stiffened result arrays from the grid fields. Its dimensions must match
        /// the grid counts passed to the solver in the same call.
        /// </summary>
        private void SetDimOnMatrices_S3(out double[,] StressX, out double[,] StressY, out double[,] StressXY, out double[,] StressEq, out double[,] aStressWeb,
            out double[,] aWebEigMode, out double[,] aWebCollapseMode, out double[,] aWebImperfection, out double[,] aBucklingMode, out double[,] aPlateEigMode,
            out double[,] aPlateCollapseMode, out double[,] aPlateImperfection, out double[,] aPressurePlot, out double[,] aGlobalULSPlot, out double[,] aGlobalImpPlot,
            out double[] aLoadFactors, out double[,] aC_Lin, out double[,] aC_Init, out double[,] aC_NL, out double[,] aQ_Lin, out double[,] aQ_Init, out double[,] aQ_NL,
            out double[,] aD_Lin, out double[,] aD_Init, out double[,] aD_NL, out double[,] aDR_Lin, out double[,] aDR_Init, out double[,] aDR_NL)
        {
            StressX = new double[_StressNumGridX1, _StressNumGridX2];
            StressY = new double[_StressNumGridX1, _StressNumGridX2];
            StressXY = new double[_StressNumGridX1, _StressNumGridX2];
            StressEq = new double[_StressNumGridX1, _StressNumGridX2];
            aStressWeb = new double[_StressNumGridX1, _StressNumGridX3];
            aWebEigMode = new double[_NumGridPointsX1, _NumGridPointsX3];
            aWebCollapseMode = new double[_NumGridPointsX1, _NumGridPointsX3];
            aWebImperfection = new double[_NumGridPointsX1, _NumGridPointsX3];
            aBucklingMode = new double[_NumGridPointsX1, _NumGridPointsX2];
            aPlateEigMode = new double[_NumGridPointsX1, _NumGridPointsX2];
            aPlateCollapseMode = new double[_NumGridPointsX1, _NumGridPointsX2];
            aPlateImperfection = new double[_NumGridPointsX1, _NumGridPointsX2];
            aPressurePlot = new double[_NumGridPointsX1, _NumGridPointsX2];
            aGlobalULSPlot = new double[_NumGridPointsX1, _NumGridPointsX2];
            aGlobalImpPlot = new double[_NumGridPointsX1, _NumGridPointsX2];
            // One entry per limit state. CalculateUCandBSloadFactorS3 reads this same _NumLS.
            aLoadFactors = new double[_NumLS];
            aC_Lin = new double[3, 3];
            aC_Init = new double[3, 3];
            aC_NL = new double[3, 3];
            aQ_Lin = new double[3, 3];
            aQ_Init = new double[3, 3];
            aQ_NL = new double[3, 3];
            aD_Lin = new double[3, 3];
            aD_Init = new double[3, 3];
            aD_NL = new double[3, 3];
            aDR_Lin = new double[3, 3];
            aDR_Init = new double[3, 3];
            aDR_NL = new double[3, 3];
        }

        /// <summary>
        /// Only code 1 has a specific text. Any other code is reported as unknown, but the method
        /// still returns true.
        /// </summary>
        public static bool GetWarningStringS3(Int32 iWarningCode, out String sWarningString)
        {
            sWarningString = "PULS warning: ";

            if (iWarningCode == 001)
            {
                sWarningString = sWarningString + "The high slenderness of the plate has caused numerical instabilities. The results may be inaccurate.";
            }
            else
            {
                sWarningString = sWarningString + "Unknown warning code: " + iWarningCode.ToString();
            }
            return true;
        }

        /// <summary>
        /// Code 101 gets the reference pressure for first bending yield of a clamped strip over the
        /// shorter edge.
        /// </summary>
        public static bool GetWarningStringU3(double pressure, double panelLength, double panelWidth, double plateThickness, double sigYieldPlate,
            Int32 iWarningCode, out String sWarningString)
        {
            sWarningString = "PULS warning: ";

            if (iWarningCode == 101)
            {
                double refpressure = 0.0;
                if (panelLength >= panelWidth)
                {
                    // Example: yield 235 MPa, t 12, width 800 gives 2 × 235 × 0.015² ≈ 0.106 MPa.
                    refpressure = 2.0 * sigYieldPlate * Math.Pow((plateThickness / panelWidth), 2.0);
                }
                else
                {
                    refpressure = 2.0 * sigYieldPlate * Math.Pow((plateThickness / panelLength), 2.0);
                }
                // The invariant culture keeps a dot as the decimal separator whatever the machine
                // locale.
                sWarningString = sWarningString + "The applied pressure (p = " + pressure.ToString(CultureInfo.InvariantCulture)
                    + " MPa) exceeds the reference pressure (pt = 2*sf*(t/Li)**2 = " + refpressure.ToString(CultureInfo.InvariantCulture) + " MPa). "
                    + "The reference pressure indicates first bending yield of a clamped unit plate strip. "
                    + "A solution beyond the reference pressure will be sought, though it has limited validity.";
            }
            else
            {
                sWarningString = sWarningString + "Unknown warning code: " + iWarningCode.ToString();
            }
            return true;
        }

        /// <summary>
        /// Maps solver codes and the local 1001–1004 codes to text. It returns false only for an
        /// unmapped code, with the raw number appended.
        /// </summary>
        public static bool GetErrorString(Int32 iErrorCode, out String sErrorString)
        {
            sErrorString = "PULS error: ";

            // Literals such as 008 and 009 are plain decimal in C#; the leading zeros carry no
            // meaning.
            if (iErrorCode == 001)
            {
                sErrorString = sErrorString + "The E module must be positive.";
            }
            else if (iErrorCode == 002)
            {
                sErrorString = sErrorString + "The shear module must be positive.";
            }
            else if (iErrorCode == 003)
            {
                sErrorString = sErrorString + "The yield criteria must be positive.";
            }
            else if (iErrorCode == 004)
            {
                sErrorString = sErrorString + "The number of sniped stiffeners must be positive.";
            }
            else if (iErrorCode == 005)
            {
                sErrorString = sErrorString + "The length of the panel must be positive.";
            }
            else if (iErrorCode == 006)
            {
                sErrorString = sErrorString + "The number of stiffeners must be positive.";
            }
            else if (iErrorCode == 007)
            {
                sErrorString = sErrorString + "The spacing between stiffeners must be positive.";
            }
            else if (iErrorCode == 008)
            {
                sErrorString = sErrorString + "The heigth of the stiffner must be positive.";
            }
            else if (iErrorCode == 009)
            {
                sErrorString = sErrorString + "The thickness of the web must be positive.";
            }
            else if (iErrorCode == 010)
            {
                sErrorString = sErrorString + "The flange width must be positive.";
            }
            else if (iErrorCode == 011)
            {
                sErrorString = sErrorString + "The thickness of the flange must be positive.";
            }
            else if (iErrorCode == 012)
            {
                sErrorString = sErrorString + "The thickness of the plate must be positive.";
            }
            else if (iErrorCode == 013)
            {
                sErrorString = sErrorString + "The MeanStiffenerHeight must be positive.";
            }
            else if (iErrorCode == 014)
            {
                sErrorString = sErrorString + "Something is wrong with the flange properties.";
            }
            else if (iErrorCode == 015)
            {
                sErrorString = sErrorString + "The tolerances must be positive.";
            }
            else if (iErrorCode == 016)
            {
                sErrorString = sErrorString + "Something is wrong with the OutFileId.";
            }
            else if (iErrorCode == 017)
            {
                sErrorString = sErrorString + "Something is wrong with the aluminium properties.";
            }
            else if (iErrorCode == 018)
            {
                sErrorString = sErrorString + "Something is wrong with the aluminium properties.";
            }
            else if (iErrorCode == 019)
            {
                sErrorString = sErrorString + "Something is wrong with the aluminium properties.";
            }
            else if (iErrorCode == 020)
            {
                sErrorString = sErrorString + "At least one of the in-plane loads must be non-zero.";
            }
            else if (iErrorCode == 021)
            {
                sErrorString = sErrorString + "The numerical parameters must be non-zero.";
            }
            else if (iErrorCode == 022)
            {
                sErrorString = sErrorString + "The pressure is too high.";
            }
            else if (iErrorCode == 023)
            {
                sErrorString = sErrorString + "The pressure can not be zero.";
            }
            else if (iErrorCode == 024)
            {
                sErrorString = sErrorString + "In only pressure mode the in-plane loads must be zero.";
            }
            else if (iErrorCode == 025)
            {
                sErrorString = sErrorString + "The global slenderness exceeds 4. Please reduce stiffener span or increase stiffener height.";
            }
            else if (iErrorCode == 026)
            {
                sErrorString = sErrorString + "The flange is not properly defined.";
            }
            else if (iErrorCode == 027)
            {
                sErrorString = sErrorString + "The secondary stiffeners are not defined.";
            }
            else if (iErrorCode == 028)
            {
                sErrorString = sErrorString + "The pure pressure option can not be used with girder option.";
            }
            else if (iErrorCode == 029)
            {
                sErrorString = sErrorString + "Loads can not be specified for the free membrane in girder option.";
            }
            else if (iErrorCode == 030 || iErrorCode == 1004)
            {
                sErrorString = sErrorString + "The area limited by the primary and secondary stiffeners exceeds the allowable aspect ratio.";
            }
            else if (iErrorCode >= 031 && iErrorCode <= 036)
            {
                sErrorString = sErrorString + "The input into OrthotropicBuckling2010.dll are wrong.";
            }
            else if (iErrorCode == 037)
            {
                sErrorString = sErrorString + "Something is wrong in TransfromToSpecialForm.";
            }
            else if (iErrorCode == 038)
            {
                sErrorString = sErrorString + "Something is wrong in GiveinputData.";
            }
            else if (iErrorCode == 039)
            {
                sErrorString = sErrorString + "OrthotropicBuckling2010.dll not corresponding to PulsComClasses.dll";
            }
            else if (iErrorCode == 040)
            {
                sErrorString = sErrorString + "Prestress is not allowed for girder membrane option.";
            }
            else if (iErrorCode == 041)
            {
                sErrorString = sErrorString + "The stiffener tilt angle must be less than 45 degrees.";
            }
            else if (iErrorCode == 042)
            {
                sErrorString = sErrorString + "Lateral pressure is not allowed for sniped primary stiffener.";
            }
            else if (iErrorCode == 050)
            {
                sErrorString = sErrorString + "Something is wrong with the size of rEta.";
            }
            else if (iErrorCode == 051)
            {
                sErrorString = sErrorString + "Yield not reached.";
            }
            else if (iErrorCode == 052)
            {
                sErrorString = sErrorString + "A negative utilisation factor is found.";
            }
            else if (iErrorCode == 053)
            {
                sErrorString = sErrorString + "MacroMat2010.dll not corresponding to PulsComClasses.dll.";
            }
            else if (iErrorCode == 069)
            {
                sErrorString = sErrorString + "OrthotropicBuckling2010.dll not corresponding to PulsComClasses.dll";
            }
            else if (iErrorCode == 071)
            {
                sErrorString = sErrorString + "Something is wrong in BracketAll";
            }
            else if (iErrorCode == 072)
            {
                sErrorString = sErrorString + "Something is wrong in SolveAllLS";
            }
            else if (iErrorCode == 073)
            {
                sErrorString = sErrorString + "LimitStates2010.dll is not corresponding to PulsComClasses.dll";
            }
            else if (iErrorCode == 080)
            {
                sErrorString = sErrorString + "PanelBuckling2010.dll do not correspond to PulsComClasses.dll. " +
                    "Please contact your responsible Classification Society for updates.";
            }
            else if (iErrorCode == 101)
            {
                sErrorString = sErrorString + "The geometric properties must be non-zero";
            }
            else if (iErrorCode == 102)
            {
                sErrorString = sErrorString + "The material properties must be non-zero";
            }
            else if (iErrorCode == 103)
            {
                sErrorString = sErrorString + "One or more in-plane loads must be non-zero";
            }
            else if (iErrorCode == 104)
            {
                sErrorString = sErrorString + "The Haz-reduction-factor must be non-zero";
            }
            else if (iErrorCode == 105)
            {
                sErrorString = sErrorString + "Something is wrong with the given loads";
            }
            else if (iErrorCode == 106)
            {
                sErrorString = sErrorString + "The pressure must be non-zero";
            }
            else if (iErrorCode == 107)
            {
                sErrorString = sErrorString + "In only-pressure-mode the in-plane loads must be zero";
            }
            else if (iErrorCode == 108)
            {
                sErrorString = sErrorString + "The pure pressure option can not be used with girder option";
            }
            else if (iErrorCode == 109)
            {
                sErrorString = sErrorString + "Something is wrong in EigenproblemHandler";
            }
            else if (iErrorCode == 110)
            {
                sErrorString = sErrorString + "The applied prestress is too high.";
            }
            else if (iErrorCode == 111)
            {
                sErrorString = sErrorString + "The lateral pressure gives edge membrane stresses above yield. "
                    + "There is no in-plane capacity left according to the PULS theory.";
            }
            else if (iErrorCode == 112)
            {
                sErrorString = sErrorString + "Something wrong in dgetrs/dgetrf";
            }
            else if (iErrorCode == 113)
            {
                sErrorString = sErrorString + "Loads can not be specified for the free membrane in girder option.";
            }
            else if (iErrorCode == 114)
            {
                sErrorString = sErrorString + "When running in only pressure mode - bending stresses all boundaries must be clamped, or all boundaries must be simply supported.";
            }
            else if (iErrorCode == 115)
            {
                sErrorString = sErrorString + "Parallel sides must be specified as corrugated.";
            }
            else if (iErrorCode == 116)
            {
                sErrorString = sErrorString + "Can not have corrugation both vertically and horizontally.";
            }
            else if (iErrorCode == 117)
            {
                sErrorString = sErrorString + "Corrugated panel only valid for integrated panel option.";
            }
            else if (iErrorCode == 120)
            {
                sErrorString = sErrorString + "UnstiffenedPlate2010.dll do not correspond to PulsComClasses.dll. " +
                    "Please contact your responsible Classification Society for updates.";
            }
            else if (iErrorCode == 180)
            {
                sErrorString = sErrorString + "UnstiffenedPlate2010.dll do not correspond to PulsComClasses.dll. " +
                    "Please contact your responsible Classification Society for updates.";
            }
            else if (iErrorCode == 301)
            {
                sErrorString = sErrorString + "The applied prestress is too high.";
            }
            else if (iErrorCode == 501)
            {
                sErrorString = sErrorString + "Something went wrong transfering data from PanelBuckling2010.dll.";
            }
            else if (iErrorCode == 502)
            {
                sErrorString = sErrorString + "Something went wrong transfering data from UnstiffenedPlate2010.dll.";
            }
            else if (iErrorCode == 1000)
            {
                sErrorString = sErrorString + "Sending input to PanelBuckling2010.dll went wrong.";
            }
            else if (iErrorCode == 1001)
            {
                sErrorString = sErrorString + "The secondary stiffeners are higher than the primary stiffeners. This is not allowed.";
            }
            else if (iErrorCode == 1002)
            {

                // A fresh settings object is built because this method is static. It reproduces
                // the limit checked in Calculate_S3_extended only while that object starts with
                // the same values.
                PNumericalSettings _numericalSetting = new PNumericalSettings();
                sErrorString = sErrorString + "The number of secondary stiffeners can not exceed" + (_numericalSetting.LocSinNumTerms1Stiff - 13).ToString() + ".";
            }
            else if (iErrorCode == 1003)
            {
                sErrorString = sErrorString + "Stiffener can not be tilted when the secondary stiffeners are tripping brackets.";
            }
            else
            {
                sErrorString = sErrorString + "The calculation failed. The following error code was returned from PULS: " + iErrorCode.ToString() + " ";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds an error text with the lower of the bending-yield and shear-limited pressures for
        /// the stiffener section, rounded to two decimals with a dot separator.
        /// </summary>
        public static string PressureErrorString(double webHeight, double webThickness, double flangeWidth, double flangeThickness, double plateThickness, double stiffenerSpacing,
            double panelLength, double stiffenerTiltAngle, double flangeEccentricity, double sigYieldPlate, double sigYieldStiffener)
        {
            double latPrYield;
            double latPrShearY;
            CalcParameters(webHeight, webThickness, flangeWidth, flangeThickness, plateThickness, stiffenerSpacing, panelLength, stiffenerTiltAngle, flangeEccentricity,
                sigYieldPlate, sigYieldStiffener, out latPrYield, out latPrShearY);
            Double latGovPress = Math.Min(latPrYield, latPrShearY);

            return "PULS error: The pressure must be below " + latGovPress.ToString("F2", CultureInfo.InvariantCulture) + " N/mm2.";
        }

        #endregion

        /// <summary>
        /// Estimates two allowed lateral pressures from the plate-and-stiffener section: first
        /// yield at the plate or flange, and shear yield in the web.
        /// </summary>
        private static void CalcParameters(double webHeight, double webThickness, double flangeWidth, double flangeThickness, double plateThickness, double stiffenerSpacing,
            double panelLength, double stiffenerTiltAngle, double flangeEccentricity, double sigYieldPlate, double sigYieldStiffener,
            out double latPrYield, out double latPrShearY)
        {
            Double hw = webHeight; // {mm}
            Double tw = webThickness; // {mm}
            Double tf = flangeThickness; // {mm}
            Double tp = plateThickness; // {mm}
            Double s = stiffenerSpacing; // {mm}
            Double la = panelLength; // {mm}
            Double neutralAx;
            Double sf = sigYieldPlate; // {MPa}
            Double ss = sigYieldStiffener; // {MPa}

            Double staticMoment;
            Double rNeutralAxis;
            Double rInert;
            CalculateInertia(stiffenerSpacing, stiffenerTiltAngle, plateThickness, webHeight, webThickness, flangeWidth,
                flangeThickness, flangeEccentricity, out rNeutralAxis, out rInert);
            neutralAx = rNeutralAxis;

            // Section modulus at plate and at flange
            Double sectionModulusPlate = rInert / neutralAx;
            // The distance to the flange mid-thickness is web plus half flange plus half plate,
            // minus the neutral-axis height.
            Double sectionModulusFlange = rInert / (hw + 0.5 * tf + 0.5 * tp - neutralAx);

            // First moment about the neutral axis, used in the shear-flow formula τ = V·S / (I·t).
            staticMoment = s * tp * neutralAx + Math.Pow(neutralAx - 0.5 * tp, 2.0) * 0.5 * tw;
            // 1.732051 is √3, so ss/√3 is the von Mises shear yield stress. Capacity V = τy · tw ·
            // I / S.
            Double shearCapacity = ss / 1.732051 * tw * rInert / staticMoment;

            Double pressureYield;
            // The side that reaches yield first governs. Example: if Wf × ss is below Wp × sf, the
            // flange decides.
            if (sectionModulusFlange * ss < sectionModulusPlate * sf)
            {
                // From the clamped-beam end moment M = q·L²/12 with line load q = p·s, solved for
                // p with M = σ·W.
                pressureYield = 12.0 * ss * sectionModulusFlange / (s * Math.Pow(la, 2.0));
            }
            else
            {
                pressureYield = 12.0 * sf * sectionModulusPlate / (s * Math.Pow(la, 2.0));
            }
            // The support shear of a uniformly loaded span is q·L/2 with q = p·s, so p = 2V /
            // (s·L).
            Double pressureShear = shearCapacity * 2.0 / (s * la);

            latPrYield = pressureYield;
            latPrShearY = pressureShear;
        }

        /// <summary>
        /// Computes the neutral-axis height and second moment of area for a plate strip of one
        /// spacing plus a tilted web and flange. Heights are measured from the plate mid-plane.
        /// </summary>
        private static void CalculateInertia(double stiffenerSpacing, double stiffenerTiltAngle, double plateThickness, double webHeight,
            double webThickness, double flangeWidth, double flangeThickness, double flangeEccentricity,
            out double rNeutralAxis, out double rInertia)
        {
            Double stiffenerAngle = stiffenerTiltAngle;
            Double webPart, flangePart, totalPart;
            Double inertiaPlate, inertiaWeb, inertiaFlange;

            // The tilt is given in degrees and converted to radians for Math.Cos and Math.Sin.
            stiffenerAngle = stiffenerAngle * Math.PI / 180.0;
            double totalStiffenerArea = stiffenerSpacing * plateThickness + webHeight * webThickness + flangeWidth * flangeThickness;
            // The plate strip has its centroid at the reference line, so it adds area but no first
            // moment. Example: with no tilt, a 290×10 web adds 2900 × (6 + 145).
            webPart = webHeight * webThickness * (plateThickness / 2.0 + webHeight * Math.Cos(stiffenerAngle) / 2.0);
            flangePart = flangeWidth * flangeThickness * (plateThickness / 2.0 + flangeThickness * Math.Cos(stiffenerAngle) / 2.0 +
                webHeight * Math.Cos(stiffenerAngle) + flangeEccentricity * Math.Sin(stiffenerAngle));
            totalPart = webPart + flangePart;
            // A total area of 0 gives NaN or infinity here, which then carries through to the
            // pressures.
            rNeutralAxis = totalPart / totalStiffenerArea;
            // Height of the flange centroid above the plate mid-plane minus the neutral axis,
            // including the sideways shift from eccentricity under tilt.
            double axesDistance = webHeight * Math.Cos(stiffenerAngle) + plateThickness / 2.0 + flangeThickness / 2.0 *
                Math.Cos(stiffenerAngle) + flangeEccentricity * Math.Sin(stiffenerAngle) - rNeutralAxis;

            // Own bending of the plate strip plus the parallel-axis term, with its centroid at
            // distance rNeutralAxis.
            inertiaPlate = stiffenerSpacing * (Math.Pow(plateThickness, 3.0) / 12.0) + stiffenerSpacing * plateThickness * Math.Pow(rNeutralAxis, 2.0);
            // The local terms of the web and flange are rotated by the tilt using cos² and sin²,
            // plus parallel-axis terms to the neutral axis.
            inertiaWeb = (1.0 / 12.0) * webThickness * Math.Pow(webHeight, 3) * Math.Pow(Math.Cos(stiffenerAngle), 2) +
                (1.0 / 12.0) * webHeight * Math.Pow(webThickness, 3) * Math.Pow(Math.Sin(stiffenerAngle), 2)
                + webThickness * webHeight * Math.Pow((webHeight * Math.Cos(stiffenerAngle) / 2.0 + plateThickness / 2.0 - rNeutralAxis), 2);
            inertiaFlange = (1.0 / 12.0) * flangeWidth * Math.Pow(flangeThickness, 3) * Math.Pow(Math.Cos(stiffenerAngle), 2) +
                (1.0 / 12.0) * flangeThickness * Math.Pow(flangeWidth, 3) * Math.Pow(Math.Sin(stiffenerAngle), 2) +
                flangeWidth * flangeThickness * Math.Pow(axesDistance, 2);

            rInertia = inertiaPlate + inertiaWeb + inertiaFlange;
        }
    }
}
