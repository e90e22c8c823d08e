using System;
using System.Collections.Generic;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.ProfileLibrary;


namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// Exposed to the rule interface under the name PrLCP as an object type.
    /// </summary>
    [RuleInterfaceVisible("PrLCP", "object", false, "The interface to load calculation point (LCP)")]
    public class PrLCP : IPcLoadCalculationPoint
    {
        private MPoint _pos;
        private double _pCurS;
        private double _pCurSred;
        private double _pCurD;
        private double _pCurTot;
        private double _pAdjS;
        private double _pAdjSred;
        private double _pAdjD;
        private double _pAdjTot;
        private double _lAlong;
        private double _unitShearForceZ;
        private double _unitWarping;
        private double _staticSectorialMoment;
        private double _angleSternSlamming;


        /// <summary>
        /// All pressures, length and section values start at zero. They stay zero until a
        /// calculation sets them.
        /// </summary>
        public PrLCP(double y, double z)
        {
            _pos = new MPoint(y, z);
            _pCurS = 0.0;
            _pCurSred = 0.0;
            _pCurD = 0.0;
            _pCurTot = 0.0;
            _pAdjS = 0.0;
            _pAdjSred = 0.0;
            _pAdjD = 0.0;
            _pAdjTot = 0.0;
            _lAlong = 0.0;
            _unitShearForceZ = 0.0;
            _unitWarping = 0.0;
            _staticSectorialMoment = 0.0;
            _angleSternSlamming = 0.0;
        }
        public PrLCP(MPoint pos)
        {
            // Builds a separate MPoint from the Y and Z of the argument instead of keeping the
            // caller's instance.
            _pos = new MPoint(pos.Y, pos.Z);
            _pCurS = 0.0;
            _pCurSred = 0.0;
            _pCurD = 0.0;
            _pCurTot = 0.0;
            _pAdjS = 0.0;
            _pAdjSred = 0.0;
            _pAdjD = 0.0;
            _pAdjTot = 0.0;
            _lAlong = 0.0;
            _unitShearForceZ = 0.0;
            _unitWarping = 0.0;
            _staticSectorialMoment = 0.0;
            _angleSternSlamming = 0.0;

        }
        /// <summary>
        /// Same as the y-z constructor, but also sets the length along the member.
        /// </summary>
        public PrLCP(double y, double z, double l)
        {
            _pos = new MPoint(y, z);
            _pCurS = 0.0;
            _pCurSred = 0.0;
            _pCurD = 0.0;
            _pCurTot = 0.0;
            _pAdjS = 0.0;
            _pAdjSred = 0.0;
            _pAdjD = 0.0;
            _pAdjTot = 0.0;
            _lAlong = l;
            _unitShearForceZ = 0.0;
            _unitWarping = 0.0;
            _staticSectorialMoment = 0.0;
        }
        public PrLCP(MPoint pos, double l)
        {
            // Builds a separate MPoint from the Y and Z of the argument instead of keeping the
            // caller's instance.
            _pos = new MPoint(pos.Y, pos.Z);
            _pCurS = 0.0;
            _pCurSred = 0.0;
            _pCurD = 0.0;
            _pCurTot = 0.0;
            _pAdjS = 0.0;
            _pAdjSred = 0.0;
            _pAdjD = 0.0;
            _pAdjTot = 0.0;
            _lAlong = l;
            _unitShearForceZ = 0.0;
            _unitWarping = 0.0;
            _staticSectorialMoment = 0.0;
            _angleSternSlamming = 0.0;
        }
        #region IPrLoadCalculationPoint Members

        /// <summary>
        /// The y-z position of the LCP (in xy-csys)
        /// </summary>
        public MPoint Position
        {
            get { return _pos; }
            // The setter stores the given instance directly. Unlike the MPoint constructors, it
            // does not build a separate point from Y and Z.
            set { _pos = value; }
        }
        /// <summary>
        /// The PC class for get Position
        /// </summary>
        public IPcPoint pcPosition
        {
            get
            {
                // A new PanelPointClass is built on every read, so changes made to the returned
                // object never reach this point's position.
                PanelPointClass xpcPos = new PanelPointClass();
                // With no position, the returned point keeps the Y and Z that PanelPointClass
                // starts with instead of failing.
                if (Position != null)
                {
                    xpcPos.Y = Position.Y;
                    xpcPos.Z = Position.Z;
                }
                return xpcPos;
            }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the current panel
        /// </summary>
        public double PCurrentS
        {
            get { return _pCurS; }
            set { _pCurS = value; }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the current panel
        /// </summary>
        public double PCurrentSred
        {
            get { return _pCurSred; }
            set { _pCurSred = value; }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the current panel
        /// </summary>
        public double PCurrentD
        {
            get { return _pCurD; }
            set { _pCurD = value; }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the current panel
        /// </summary>
        public double PCurrentTot
        {
            get { return _pCurTot; }
            set { _pCurTot = value; }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the adjacent panel
        /// </summary>
        public double PAdjacentS
        {
            get { return _pAdjS; }
            set { _pAdjS = value; }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the adjacent panel
        /// </summary>
        public double PAdjacentSred
        {
            get { return _pAdjSred; }
            set { _pAdjSred = value; }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the adjacent panel
        /// </summary>
        public double PAdjacentD
        {
            get { return _pAdjD; }
            set { _pAdjD = value; }
        }
        /// <summary>
        /// The pressure calculated on this load calculation point, with reference to an element loaded on the adjacent panel
        /// </summary>
        public double PAdjacentTot
        {
            get { return _pAdjTot; }
            set { _pAdjTot = value; }
        }
        /// <summary>
        /// The length along the member of this load calculation point
        /// </summary>
        public double LengthAlongMember
        {
            get { return _lAlong; }
            set { _lAlong = value; }
        }

        public double UnitShearForceZ
        {
            get { return _unitShearForceZ; }
            set { _unitShearForceZ = value; }
        }
        public double UnitWarping
        {
            get { return _unitWarping; }
            set { _unitWarping = value; }
        }
        public double StaticSectorialMoment
        {
            get
            {
                return _staticSectorialMoment;
            }
            set
            {
                _staticSectorialMoment = value;
            }
        }

        public double AngleHorizontalPlane
        {
            get;
            set;
        }

        public double AngleHorizontalPlaneAft
        {
            get;
            set;
        }

        public double AngleHorizontalPlaneFwd
        {
            get;
            set;
        }

        // Cg[rad]
        public double AngleBowImpact
        {
            get;
            set;
        }
        public double E_extent
        {
            get;
            set;
        }

        // Ca[rad]
        public double AngleBowImpactAft
        {
            get;
            set;
        }

        // Cf[rad]
        public double AngleBowImpactFwd
        {
            get;
            set;
        }
        // zj [m]
        public double BowImpactAngle_ZPos
        {
            get;
            set;
        }
        public double AngleSternSlamming
        {
            get { return _angleSternSlamming; }
            set { _angleSternSlamming = value; }
        }
        #region Setter and getter methods

        /// <summary>
        /// Method used to reset LCP pressures.
        /// </summary>
        public void ResetPresures()
        {
            _pCurS = 0.0;
            _pCurSred = 0.0;
            _pCurD = 0.0;
            _pCurTot = 0.0;
            _pAdjS = 0.0;
            _pAdjSred = 0.0;
            _pAdjD = 0.0;
            _pAdjTot = 0.0;
        }

        /// <summary>
        /// Method used to get LCP pressures.
        /// </summary>
        public void GetPressure(PressureSideEnum pressureSide, out double pS, out double pD, out double PTot)
        {
            // The out values start at zero so that every path, including an unhandled side,
            // assigns them before return.
            pS = 0.0;
            pD = 0.0;
            PTot = 0.0;

            switch (pressureSide)
            {
                case PressureSideEnum.Current:
                    pS = PCurrentS;
                    pD = PCurrentD;
                    PTot = PCurrentTot;
                    break;
                case PressureSideEnum.Adjacent:
                    pS = PAdjacentS;
                    pD = PAdjacentD;
                    PTot = PAdjacentTot;
                    break;
                case PressureSideEnum.Combined:
                    // Additional side is the net of adjacent over current for every component.
                    // Example: adjacent 30 static, 5 dynamic, 35 total against current 12, 2, 14
                    // gives 18, 3, 21.
                    pS = PAdjacentS - PCurrentS;
                    pD = PAdjacentD - PCurrentD;
                    PTot = PAdjacentTot - PCurrentTot;
                    break;
                // First semi-additional case: the current side enters only through its reduced
                // static pressure, and the adjacent dynamic pressure passes through unchanged.
                // Example: adjacent 30 static, 5 dynamic, 35 total with current reduced static 10
                // gives 20, 5, 25.
                case PressureSideEnum.CombinedCurRed:
                    pS = PAdjacentS - PCurrentSred;
                    pD = PAdjacentD;
                    PTot = PAdjacentTot - PCurrentSred;
                    break;
                // Second semi-additional case mirrors the first: the adjacent side enters only
                // through its reduced static pressure, so the dynamic part is just the current
                // dynamic pressure negated. Example: adjacent reduced static 25 with current 12
                // static, 2 dynamic, 14 total gives 13, -2, 11.
                case PressureSideEnum.CombinedAdjRed:
                    pS = PAdjacentSred - PCurrentS;
                    pD = -PCurrentD;
                    PTot = PAdjacentSred - PCurrentTot;
                    break;
                // An unlisted side returns all three pressures as zero because of the defaults set
                // above.
                default:
                    break;
            }



        }

        #endregion


        #endregion
        /// <summary>
        /// The LCP under calculation. Needed to access the PC method for getting PC_class position
        /// </summary>
        public IPcLoadCalculationPoint pcLCP
        {
            // Each read returns this point itself, so pcPosition is built from Position.
            get { return this; }
        }
        /// <summary>
        /// Interface implementation whose members, apart from pcPosition, throw when used.
        /// </summary>
        public class CPcLoadCalculationPoint : IPcLoadCalculationPoint
        {
            private PanelPointClass xpcPosition;
            /// <summary>
            /// The PC class for get Position
            /// </summary>
            public IPcPoint pcPosition
            {
                get { return xpcPosition; }
            }
            public double PCurrentS
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double PCurrentD
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double PCurrentSred
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double PCurrentTot
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double PAdjacentS
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double PAdjacentD
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double PAdjacentSred
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double PAdjacentTot
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public double LengthAlongMember
            {
                get  { throw new NotImplementedException(); }            
            }

            public void GetPressure(PressureSideEnum pressureSide, out double pS, out double pD, out double PTot)
            {
                throw new NotImplementedException();
            }
        }

    }
    /// <summary>
    /// Named list type for load calculation points. It adds no members to List.
    /// </summary>
    public class ListPrLCP : List<PrLCP>
    {
    }

}
