/*
 * Computes strain and stress for each ply layer of a laminated beam and exposes the calculation's
 * inputs as properties that notify on change. SetStrainAndStressBeam first checks that the
 * caller's per-layer lists match the layer tables in length. It then walks two groups of layers,
 * web bonding plus capping, then pad plus inner skin plus outer skin. For each group it looks up
 * the ply material, calls the external beam routine and writes the results back onto each layer.
 * Most value properties store a backing field and call SetValue only when the value changes. Each
 * property named with an Expression suffix reads and writes the Expression of another member of
 * the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using BoundaryConditionTypeClass = GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.BoundaryConditionTypeClass;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {
        /// <summary>
        /// Returns false and leaves every layer result untouched when the list lengths do not match
        /// the tables. Otherwise it resets each layer and computes its result, returning true. EI
        /// is the whole-section value, passed unchanged to every call; the list entries supply one
        /// value per layer.
        /// </summary>
        private bool SetStrainAndStressBeam(double EI, List<double> outer_ei, List<double> webVert_ei, List<double> inner_ei, out double Mbmax)
        {
            // An out parameter must be assigned on every path, including the early false return,
            // so Mbmax starts at 0.
            Mbmax = 0;
            // For example, 2 web bonding layers and 1 capping layer require outer_ei to hold
            // exactly 3 entries. The second group is checked the same way: inner_ei needs one
            // entry for each inner skin, outer skin and pad layer combined.
            if (outer_ei.Count != WebBondingLayerTable.Count + CappingLayerTable.Count ||
                webVert_ei.Count != WebsVerticalLayerTable.Count
                || inner_ei.Count != InnerSkinLayerTable.Count + OuterSkinLayerTable.Count + PadLayerTable.Count)
            {
                return false;
            }

            // These receive the outputs of each rule call and are overwritten on the next call, so
            // nothing carries over between layers.
            double MB = 0;
            double strain = 0;
            double stress = 0;
            int icase = 0;

            // The order of this combined list matters, because a layer's position in it selects
            // its entry in outer_ei. Web bonding layers come first, followed by capping layers.
            var resylaErrmsgLog = new List<PlyLayer>();
            resylaErrmsgLog.AddRange(WebBondingLayerTable);
            resylaErrmsgLog.AddRange(CappingLayerTable);

            foreach (var item in resylaErrmsgLog)
            {
                //Reset Resylt
                item.PlyStrain = 0;
                item.PlyStress = 0;

                // Picks the first ply whose Name matches the layer's PlyName. A null result means
                // no ply has that name, so the layer keeps zero results.
                var plyResult = PlyTable.FirstOrDefault(prop => prop.Name == item.PlyName);
                // A layer needs both a known ply and at least one ply count to be computed. A
                // count of zero or less leaves its strain and stress at zero.
                if (plyResult != null && item.NoOfPlies > 0)
                {
                    // An orientation of 0 uses the E11 modulus; any other orientation value uses
                    // E22.
                    var e = item.PlyOrientation == 0 ? plyResult.E11 : plyResult.E22;
                    // The layer's position in the combined list picks its ei value. For example,
                    // with two web bonding layers, the first capping layer sits at position 2 and
                    // uses outer_ei[2]. Messages from the routine go to messageLog.
                    OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPlyBeam(1, mBoundaryCondition, mPDesign, mRuYacht_UnsupportedL.ValueInMeter,
                        mCurvature.ValueInMeter, mRuYacht_LoadWidth.ValueInMeter, outer_ei[resylaErrmsgLog.IndexOf(item)], EI,
                        e, out MB, out strain, out stress, out icase, messageLog);
                    // Each successful call overwrites Mbmax, so the method ends holding the moment
                    // from the last layer that was computed.
                    Mbmax = MB;
                    // The routine's strain is scaled by 100 before it is stored, so a returned
                    // 0.002 is stored as 0.2. Stress is stored as returned.
                    item.PlyStrain = strain * 100;
                    item.PlyStress = stress;
                }
                else
                {
                    // Layers that were skipped are set to zero here as well, so they never show a
                    // result from an earlier run.
                    item.PlyStrain = 0;
                    item.PlyStress = 0;
                }

            }

            //Substitute just inner skin and outer skin lists with PadLayerTable + innerskins + outerskins
            resylaErrmsgLog.Clear();
            // The second group is ordered pad, then inner skin, then outer skin, and that order
            // indexes inner_ei. With 1 pad and 2 inner skin layers, the first outer skin layer
            // uses inner_ei[3].
            resylaErrmsgLog.AddRange(PadLayerTable);
            resylaErrmsgLog.AddRange(InnerSkinLayerTable);
            resylaErrmsgLog.AddRange(OuterSkinLayerTable);

            //INNERSKIN
            foreach (var item in resylaErrmsgLog)
            {
                //Reset Resylt
                item.PlyStrain = 0;
                item.PlyStress = 0;

                var plyResult = PlyTable.FirstOrDefault(prop => prop.Name == item.PlyName);
                if (plyResult != null && item.NoOfPlies>0)
                {
                    var e = item.PlyOrientation == 0 ? plyResult.E11 : plyResult.E22;
                    OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPlyBeam(1, mBoundaryCondition, mPDesign, mRuYacht_UnsupportedL.ValueInMeter,
                        mCurvature.ValueInMeter, mRuYacht_LoadWidth.ValueInMeter, inner_ei[resylaErrmsgLog.IndexOf(item)], EI,
                        e, out MB, out strain, out stress, out icase, messageLog);
                    // Any layer computed in this second group replaces the Mbmax value left by the
                    // first group.
                    Mbmax = MB;
                    item.PlyStrain = strain * 100;
                    item.PlyStress = stress;
                }
                else
                {
                    item.PlyStrain = 0;
                    item.PlyStress = 0;
                }

            }

            // Returns true once the lengths matched, even if no layer was actually computed.
            return true;
        }
        /// <summary>
        /// Every value property below follows the same pattern. The getter returns the backing
        /// field, and the setter returns early on an equal value, so SetValue from the base model
        /// runs only for real changes.
        /// </summary>
        public string RulesId
        {
            get => _rulesId;
            set
            {
                // String == compares contents, so assigning an equal string, or null when the
                // field is already null, does nothing.
                if (value == _rulesId) return;
                SetValue(ref _rulesId, value, () => RulesId);
            }
        }

        public string RulesDescription
        {
            get => _rulesDescription;
            set
            {
                if (value == _rulesDescription) return;
                SetValue(ref _rulesDescription, value, () => RulesDescription);
            }
        }

        /// <summary>
        /// XmlIgnore keeps this property out of XML serialization. It stores nothing itself and
        /// reads and writes mBreadth.Expression directly, without the equality check the value
        /// properties use.
        /// </summary>
        [XmlIgnore]
        public string mBreadthExpression { 
            get=>mBreadth.Expression;
            set => mBreadth.Expression = value;
        }

        [XmlIgnore]
        public double mCa
        {
            get => _ca;
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN twice does
                // not call SetValue a second time.
                if (value.Equals(_ca)) return;
                SetValue(ref _ca, value, () => mCa);
            }
        }

        [XmlIgnore]
        public double mCB
        {
            get => _CB;
            set
            {
                if (value.Equals(_CB)) return;
                SetValue(ref _CB, value, () => mCB);
            }
        }

        /// <summary>
        /// This property has no XmlIgnore attribute, so XmlSerializer writes it out along with the
        /// other public read/write properties that lack the attribute.
        /// </summary>
        public double mDelta
        {
            get => _delta;
            set
            {
                if (value.Equals(_delta)) return;
                SetValue(ref _delta, value, () => mDelta);
            }
        }

        [XmlIgnore]
        public string mDepthExpression
        {
            get => mDepth.Expression;
            set => mDepth.Expression = value;
        }

        [XmlIgnore]
        public string mGZExpression
        {
            get => mGZ.Expression;
            set => mGZ.Expression = value;
        }

        [XmlIgnore]
        public string mHeightExpression
        {
            get => mHeight.Expression;
            set => mHeight.Expression = value;
        }

        [XmlIgnore]
        public bool mIsBilgeKeel
        {
            get => _isbilgekeel;
            set
            {
                if (value.Equals(_isbilgekeel)) return;
                SetValue(ref _isbilgekeel, value, () => mIsBilgeKeel);
            }
        }

        /// <summary>
        /// An integer with the same change-check pattern; int.Equals compares the values directly.
        /// </summary>
        public int mN_years
        {
            get => _n_years;
            set
            {
                if (value.Equals(_n_years)) return;
                SetValue(ref _n_years, value, () => mN_years);
            }
        }
        
        /// <summary>
        /// A string property with XmlIgnore, so this value is not saved to XML.
        /// </summary>
        [XmlIgnore]
        public string mRSA
        {
            get => _RSA;
            set
            {
                if (value == _RSA) return;
                SetValue(ref _RSA, value, () => mRSA);
            }
        }

        [XmlIgnore]
        public string mRSAHSLC
        {
            get => _RSAHSLC;
            set
            {
                if (value == _RSAHSLC) return;
                SetValue(ref _RSAHSLC, value, () => mRSAHSLC);
            }
        }

        [XmlIgnore]
        public string mScantLenExpression
        {
            get => mScantLen.Expression;
            set => mScantLen.Expression = value;
        }

        /// <summary>
        /// This property has no XmlIgnore, so it is serialized together with mSLSteps below.
        /// </summary>
        public double mSLAlpha
        {
            get => _slAlpha;
            set
            {
                if (value.Equals(_slAlpha)) return;
                SetValue(ref _slAlpha, value, () => mSLAlpha);
            }
        }

        public int mSLSteps
        {
            get => _sLSteps;
            set
            {
                if (value.Equals(_sLSteps)) return;
                SetValue(ref _sLSteps, value, () => mSLSteps);
            }
        }

        /// <summary>
        /// This Expression property has no XmlIgnore, so XmlSerializer writes it out, unlike
        /// mTSCExpression and mScantLenExpression.
        /// </summary>
        public string mTDammageExpression
        {
            get => mTDammage.Expression;
            set => mTDammage.Expression = value;
        }

        [XmlIgnore]
        public string mTSCExpression
        {
            get => mTSC.Expression;
            set => mTSC.Expression = value;
        }

        [XmlIgnore]
        public double mV0
        {
            get => _V0;
            set
            {
                if (value.Equals(_V0)) return;
                SetValue(ref _V0, value, () => mV0);
            }
        }

        public double mAeffPillar
        {
            get => _aeffPillar;
            set
            {
                if (value.Equals(_aeffPillar)) return;
                SetValue(ref _aeffPillar, value, () => mAeffPillar);
            }
        }

        public double mAlpha
        {
            get => _alpha;
            set
            {
                if (value.Equals(_alpha)) return;
                SetValue(ref _alpha, value, () => mAlpha);
            }
        }

        [XmlIgnore]
        public double mAspectRatio
        {
            get => _aspectRatio;
            set
            {
                if (value.Equals(_aspectRatio)) return;
                SetValue(ref _aspectRatio, value, () => mAspectRatio);
            }
        }

        [XmlIgnore]
        public double mAspectRatioCorrected
        {
            get => _aspectRatioCorrected;
            set
            {
                if (value.Equals(_aspectRatioCorrected)) return;
                SetValue(ref _aspectRatioCorrected, value, () => mAspectRatioCorrected);
            }
        }

        [XmlIgnore]
        public double mAwA
        {
            get => _awa;
            set
            {
                if (value.Equals(_awa)) return;
                SetValue(ref _awa, value, () => mAwA);
            }
        }

        [XmlIgnore]
        public double mAwB
        {
            get => _awb;
            set
            {
                if (value.Equals(_awb)) return;
                SetValue(ref _awb, value, () => mAwB);
            }
        }

        [XmlIgnore]
        public double mAx
        {
            get => _ax;
            set
            {
                if (value.Equals(_ax)) return;
                SetValue(ref _ax, value, () => mAx);
            }
        }

        [XmlIgnore]
        public double mAy
        {
            get => _ay;
            set
            {
                if (value.Equals(_ay)) return;
                SetValue(ref _ay, value, () => mAy);
            }
        }

        [XmlIgnore]
        public double mAz
        {
            get => _az;
            set
            {
                if (value.Equals(_az)) return;
                SetValue(ref _az, value, () => mAz);
            }
        }

        /// <summary>
        /// SetStrainAndStressBeam passes this integer straight to the beam rule routine.
        /// BoundaryConditionTypeEnum reads the same field.
        /// </summary>
        public int mBoundaryCondition
        {
            get => _boundaryCondition;
            set
            {
                if (value.Equals(_boundaryCondition)) return;
                SetValue(ref _boundaryCondition, value, () => mBoundaryCondition);
            }
        }

        /// <summary>
        /// A read-only view that casts the stored integer to the enum without any range check. An
        /// integer that no enum member defines comes back as an unnamed enum value instead of an
        /// error.
        /// </summary>
        [XmlIgnore]
        public BoundaryConditionTypeClass.EBoundaryConditionType BoundaryConditionTypeEnum
        {
            get=> (BoundaryConditionTypeClass.EBoundaryConditionType)_boundaryCondition;
        }

        /// <summary>
        /// The four Expression properties from here to mBTankExpression have no XmlIgnore, so they
        /// are serialized. Each one forwards to the Expression of its matching member.
        /// </summary>
        public string mBreadthPlateParallelSigLExpression
        {
            get => mBreadthPlateParallelSigL.Expression;
            set => mBreadthPlateParallelSigL.Expression = value;
        }

        public string mBreadthPlateTransverseSigLExpression
        {
            get => mBreadthPlateTransverseSigL.Expression;
            set => mBreadthPlateTransverseSigL.Expression = value;
        }

        public string mBslashExpression
        {
            get => mBslash.Expression;
            set => mBslash.Expression = value;
        }

        public string mBsuperstructureExpression
        {
            get => mBsuperstructure.Expression;
            set => mBsuperstructure.Expression = value;
        }

        public string mBTankExpression
        {
            get => mBTank.Expression;
            set => mBTank.Expression = value;
        }

        /// <summary>
        /// Marked with XmlIgnore, so it is not saved to XML, unlike mCF and mCP that follow.
        /// </summary>
        [XmlIgnore]
        public double mCki
        {
            get => _cki;
            set
            {
                if (value.Equals(_cki)) return;
                SetValue(ref _cki, value, () => mCki);
            }
        }

        public double mCF
        {
            get => _cF;
            set
            {
                if (value.Equals(_cF)) return;
                SetValue(ref _cF, value, () => mCF);
            }
        }

        public double mCP
        {
            get => _cP;
            set
            {
                if (value.Equals(_cP)) return;
                SetValue(ref _cP, value, () => mCP);
            }
        }

        /// <summary>
        /// mCurvature.ValueInMeter is one of the inputs SetStrainAndStressBeam passes to the rule
        /// routine. This property exposes only the Expression of that member.
        /// </summary>
        public string mCurvatureExpression
        {
            get => mCurvature.Expression;
            set => mCurvature.Expression = value;
        }

        public double mCZ
        {
            get => _cZ;
            set
            {
                if (value.Equals(_cZ)) return;
                SetValue(ref _cZ, value, () => mCZ);
            }
        }

        /// <summary>
        /// Serialized, and written through the usual equality-checked SetValue path.
        /// </summary>
        public double mDeltaPTank
        {
            get => _deltaPTank;
            set
            {
                if (value.Equals(_deltaPTank)) return;
                SetValue(ref _deltaPTank, value, () => mDeltaPTank);
            }
        }

        public double mEModPillar
        {
            get => _eModPillar;
            set
            {
                if (value.Equals(_eModPillar)) return;
                SetValue(ref _eModPillar, value, () => mEModPillar);
            }
        }

        [XmlIgnore]
        public double mEtaP
        {
            get => _etap;
            set
            {
                if (value.Equals(_etap)) return;
                SetValue(ref _etap, value, () => mEtaP);
            }
        }

        public double mEy
        {
            get => _ey;
            set
            {
                if (value.Equals(_ey)) return;
                SetValue(ref _ey, value, () => mEy);
            }
        }

        public double mEz
        {
            get => _ez;
            set
            {
                if (value.Equals(_ez)) return;
                SetValue(ref _ez, value, () => mEz);
            }
        }

        /// <summary>
        /// mFA and mFB below are both excluded from XML. Their setters otherwise follow the same
        /// pattern as the other value properties.
        /// </summary>
        [XmlIgnore]
        public double mFA
        {
            get => _fa;
            set
            {
                if (value.Equals(_fa)) return;
                SetValue(ref _fa, value, () => mFA);
            }
        }

        [XmlIgnore]
        public double mFB
        {
            get => _fb;
            set
            {
                if (value.Equals(_fb)) return;
                SetValue(ref _fb, value, () => mFB);
            }
        }

        [XmlIgnore]
        public double mFEHelicopter
        {
            get => _fEHelicopter;
            set
            {
                if (value.Equals(_fEHelicopter)) return;
                SetValue(ref _fEHelicopter, value, () => mFEHelicopter);
            }
        }

        [XmlIgnore]
        public double mFEWheel
        {
            get => _fEWheel;
            set
            {
                if (value.Equals(_fEWheel)) return;
                SetValue(ref _fEWheel, value, () => mFEWheel);
            }
        }

        [XmlIgnore]
        public double mFEdynHelicopter
        {
            get => _fEdynHelicopter;
            set
            {
                if (value.Equals(_fEdynHelicopter)) return;
                SetValue(ref _fEdynHelicopter, value, () => mFEdynHelicopter);
            }
        }

        [XmlIgnore]
        public double mFEdynWheel
        {
            get => _fEdynWheel;
            set
            {
                if (value.Equals(_fEdynWheel)) return;
                SetValue(ref _fEdynWheel, value, () => mFEdynWheel);
            }
        }

        /// <summary>
        /// The static force values from here to mFETWheel have no XmlIgnore, so they are
        /// serialized. The wheel and helicopter values just above them are excluded from XML.
        /// </summary>
        public double mFEstat
        {
            get => _fEstat;
            set
            {
                if (value.Equals(_fEstat)) return;
                SetValue(ref _fEstat, value, () => mFEstat);
            }
        }

        public double mFEstatHelicopter
        {
            get => _fEstatHelicopter;
            set
            {
                if (value.Equals(_fEstatHelicopter)) return;
                SetValue(ref _fEstatHelicopter, value, () => mFEstatHelicopter);
            }
        }

        public double mFEstatHelicopterLanding
        {
            get => _fEstatHelicopterLanding;
            set
            {
                if (value.Equals(_fEstatHelicopterLanding)) return;
                SetValue(ref _fEstatHelicopterLanding, value, () => mFEstatHelicopterLanding);
            }
        }

        public double mFEstatHelicopterCrashLanding
        {
            get => _fEstatHelicopterCrashLanding;
            set
            {
                if (value.Equals(_fEstatHelicopterCrashLanding)) return;
                SetValue(ref _fEstatHelicopterCrashLanding, value, () => mFEstatHelicopterCrashLanding);
            }
        }

        public double mFEstatWheel
        {
            get => _fEstatwheel;
            set
            {
                if (value.Equals(_fEstatwheel)) return;
                SetValue(ref _fEstatwheel, value, () => mFEstatWheel);
            }
        }

        public double mFETWheel
        {
            get => _fETWheel;
            set
            {
                if (value.Equals(_fETWheel)) return;
                SetValue(ref _fETWheel, value, () => mFETWheel);
            }
        }

        [XmlIgnore]
        public double mfL
        {
            get => _fL;
            set
            {
                if (value.Equals(_fL)) return;
                SetValue(ref _fL, value, () => mfL);
            }
        }

        [XmlIgnore]
        public double mFm
        {
            get => _fm;
            set
            {
                if (value.Equals(_fm)) return;
                SetValue(ref _fm, value, () => mFm);
            }
        }

        [XmlIgnore]
        public double mFmax
        {
            get => _fmax;
            set
            {
                if (value.Equals(_fmax)) return;
                SetValue(ref _fmax, value, () => mFmax);
            }
        }

        public double mFootPrint
        {
            get => _footPrint;
            set
            {
                if (value.Equals(_footPrint)) return;
                SetValue(ref _footPrint, value, () => mFootPrint);
            }
        }

        /// <summary>
        /// A bool that is serialized; bool.Equals compares the values, so assigning the same value
        /// does nothing.
        /// </summary>
        public bool mIsCalcFootPrint
        {
            get => _isCalcFootPrint;
            set
            {
                if (value.Equals(_isCalcFootPrint)) return;
                SetValue(ref _isCalcFootPrint, value, () => mIsCalcFootPrint);
            }
        }

        public double mFPillar
        {
            get => _fPillar;
            set
            {
                if (value.Equals(_fPillar)) return;
                SetValue(ref _fPillar, value, () => mFPillar);
            }
        }

        public double mFshear
        {
            get => _fshear;
            set
            {
                if (value.Equals(_fshear)) return;
                SetValue(ref _fshear, value, () => mFshear);
            }
        }

        /// <summary>
        /// A bool excluded from XML, using the same equality check before SetValue.
        /// </summary>
        [XmlIgnore]
        public bool mIsTransverseGlobalLoadAbsorption
        {
            get => _isTransverseGlobalLoadAbsorption;
            set
            {
                if (value.Equals(_isTransverseGlobalLoadAbsorption)) return;
                SetValue(ref _isTransverseGlobalLoadAbsorption, value, () => mIsTransverseGlobalLoadAbsorption);
            }
        }

        /// <summary>
        /// The six tank Expression properties from here on have no XmlIgnore, so all of them are
        /// serialized. Each one reads and writes the Expression of its own matching member.
        /// </summary>
        public string mH1TankExpression
        {
            get => mH1Tank.Expression;
            set => mH1Tank.Expression = value;
        }

        public string mH2TankExpression
        {
            get => mH2Tank.Expression;
            set => mH2Tank.Expression = value;
        }

        public string mH3TankExpression
        {
            get => mH3Tank.Expression;
            set => mH3Tank.Expression = value;
        }

        public string mH1SlashTankExpression
        {
            get => mH1SlashTank.Expression;
            set => mH1SlashTank.Expression = value;
        }

        public string mH2SlashTankExpression
        {
            get => mH2SlashTank.Expression;
            set => mH2SlashTank.Expression = value;
        }

        public string mH3SlashTankExpression
        {
            get => mH3SlashTank.Expression;
            set => mH3SlashTank.Expression = value;
        }
    }
}
