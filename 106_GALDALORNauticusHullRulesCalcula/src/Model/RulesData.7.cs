/*
 * Recomputes rule-based hull results for one calculation model at a time and copies them into
 * RulesData fields and result tables. Refresh is the entry point: inside an initialization scope
 * it calls RefreshPre, runs the refresh method that matches the model's runtime type, then calls
 * RefreshPost. The methods here each set RulesInfo and call static rule-base routines that return
 * values through out parameters. They store those values in fields and, for some models, rebuild a
 * table or graph after clearing it. Later rule calls often take values produced by earlier ones,
 * so the order of calls inside each method matters.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using System;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
	public partial class RulesData : GenericDataBaseModel
	{
		/// <summary>
		/// Gets all Pt5 Ch2 partial factors from one rule-base call and copies them into fields.
		/// The position is passed as mXdL times the main length L, scaled by 1000. For example,
		/// mXdL 0.5 and L 200 give 100000. The method returns true whatever res reports, so callers
		/// cannot see a rule failure in the return value.
		/// </summary>
		private bool RefreshRulesPt5Ch2 (String propertyName)
		{			
			RulesInfo = "Pt5 Ch2 HGUS";

			int res;
			double gammaW, gammaWH, gammaWH_HMON, gammaWH_general, gammadU, unused, gammaW2, mWiv_M, mWiv_MR;

			OBBEBEXPrescriptiveRuleBase.OBBEBEX_Pt5_Ch2_Sec4_2_6_2(0, ShipHM, mXdL * ShipHM.MainDimensions.L * 1000, _mWIV_UseWIVLevel2, _mWIV_MD, _mWIV_MSW, _mWIV_MWV, out gammaW, out gammaWH, out gammaWH_HMON, out gammaWH_general, out gammadU, out unused, out gammaW2, out mWiv_M, out mWiv_MR, out res, messageLog);
			mPt5Ch2_GammaW = gammaW;
			mPt5Ch2_GammaW2 = gammaW2;
			mPt5Ch2_GammaWH = gammaWH;
			mPt5Ch2_GammaWH_HMON = gammaWH_HMON;
			mPt5Ch2_GammaWH_general = gammaWH_general;
			mPt5Ch2_GammadU = gammadU;
			mPt5Ch2_GammaW2 = gammaW2;
			mWIV_M = mWiv_M;
			mWIV_MR = mWiv_MR;

			return true;
		}
		/// <summary>
		/// Dispatches one refresh to the rule method that matches the model's runtime type. The is
		/// checks run top to bottom, and only the first match runs. A model that matches no branch
		/// leaves retVal false, but RefreshPre and RefreshPost still run.
		/// </summary>
		public bool Refresh(RulesBaseModel model, String propertyName)
		{
			bool retVal = false;
			// RefreshPre, the chosen refresh and RefreshPost all run inside this scope. It is
			// disposed after RefreshPost, or when an exception leaves the block.
			using (new GALDALOR.Commons.Plugin.Service.Model.InitializationScope(false, false))
			{

				RefreshPre(true);

				if (model is RulesBendingModel)
				{
					retVal = RefreshRulesBending(propertyName);
				}
				else if (model is RulesS11AIyModel)
				{
					retVal = RefreshRulesS11AIy(propertyName);
				}
				else if (model is RulesS11ASigPermModel)
				{
					retVal = RefreshRulesS11ASigPerm(propertyName);
				}
				else if (model is RulesDesignModel)
				{
					retVal = RefreshRulesDesign(propertyName);
				}
				else if (model is RulesPt5Ch2Model)
				{
					retVal = RefreshRulesPt5Ch2(propertyName);
				}
				else if (model is IACSLoadCalculationFactorsModel)
				{
					retVal = RefreshIACSLoadCalculationFactors(propertyName);
				}
				else if (model is IACSPressuresModel)
				{
					retVal = RefreshIACSPressures(propertyName);
				}
				else if (model is RuNavalPt3Ch1GeneralDataModel)
				{
					retVal = RefreshRuNavalPt3Ch1GeneralData(propertyName);
				}
				else if (model is RuNavalPt3Ch1AccelerationModel)
				{
					retVal = RefreshRuNavalPt3Ch1Acceleration(propertyName);
				}
				else if (model is RuNavalPt3Ch1StiffenerAsWelModel)
				{
                   retVal = RefreshRuNavalPt3Ch1StiffenerGirderAsWel(propertyName, true);
                }
				else if (model is RuNavalPt3Ch1GirderAsWelModel)
				{
                    retVal = RefreshRuNavalPt3Ch1StiffenerGirderAsWel(propertyName, false);
                }
				else if (model is RuNavalPt3Ch1PillarsModel)
				{
                    retVal = RefreshRuNavalPt3Ch1Pillars(propertyName);
                }
				else if (model is RuNavalPt3Ch1SeaLoadsModel)
				{
					retVal = RefreshRuNavalPt3Ch1SeaLoads(propertyName);
				}
				else if (model is RuNavalPt3Ch1DeckLoadsModel)
				{
					retVal = RefreshRuNavalPt3Ch1DeckLoads(propertyName);
				}
				else if (model is RuNavalPt3Ch1TankLoadsModel)
				{
					retVal = RefreshRuNavalPt3Ch1TankLoads(propertyName);
				}				
				else if (model is RuNavalPt3Ch1HullGirderLoadsModel)
				{
					retVal = RefreshRuNavalPt3Ch1HullGirderLoads(propertyName);
				}
				else if (model is RuNavalPt3Ch1UltimateLoadsModel)
				{
					retVal = RefreshRuNavalPt3Ch1UltimateLoads(propertyName);
				}
				else if (model is RuNavalPt3Ch1HGStressModel)
				{
					retVal = RefreshRuNavalPt3Ch1HGStress(propertyName);
				}
				else if (model is RuNavalPt3Ch1MinThicknessModel)
				{
					retVal = RefreshRuNavalPt3Ch1MinThickness(propertyName);
				}
				else if (model is RuNavalPt3Ch1PlateThicknessModel)
				{
					// The non-short-circuit & makes all three refreshes run even when an earlier
					// one returns false. The result is true only if every one returns true.
					retVal = RefreshRuNavalPt3Ch1PlateThickness(propertyName) & RefreshRuNavalPt3Ch1WheelLoadPlateThickness(propertyName) & RefreshRuNavalPt3Ch1MinThickness(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect2SeaPressuresModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect2SeaPressures(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect2DeckLoadsModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect2DeckLoads(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect2TankPressuresModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect2TankPressures(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect2HullGirderLoadsModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect2HullGirderLoads(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect3GeneralDataModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect3GeneralData(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect3AccelerationModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect3Acceleration(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect3HullGirderLoadsModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect3HullGirderLoads(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect3SeaPressuresModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect3SeaPressures(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect3TankPressuresModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect3TankPressures(propertyName);
				}
				else if (model is RuYachtPt3Ch3Sect3DeckLoadsModel)
				{
					retVal = RefreshRuYachtPt3Ch3Sect3DeckLoads(propertyName);
				}
				else if (model is RuYachtPt3Ch4Sect3PlateThicknessModel)
				{
					// As with the naval plate thickness branch, & runs plate, wheel and minimum
					// thickness refreshes every time and combines their results.
					retVal = RefreshRuYachtPt3Ch4Sect3PlateThickness(propertyName) & RefreshRuYachtPt3Ch4Sect3WheelThickness(propertyName) & RefreshRuYachtPt3Ch4Sect3AllMinThicknesses(propertyName); ;
				}
				else if (model is RuYachtPt3Ch4Sect3StiffenerAshrWelModel)
				{
					retVal = RefreshRuYachtPt3Ch4Sect3StiffenerGirderAshrWel(propertyName, true);
				}
				else if (model is RuYachtPt3Ch4Sect3GirderAshrWelModel)
				{
					retVal = RefreshRuYachtPt3Ch4Sect3StiffenerGirderAshrWel(propertyName, false);
				}
				else if (model is RuYachtPt3Ch4Sect3PillarsModel)
				{
					retVal = RefreshRuYachtPt3Ch4Sect3Pillars(propertyName);
				}
				else if (model is RuYachtPt3Ch5Sect6PlyModel)
				{
					// All three ply refreshes run in this order. The branch reports true only when
					// each one does.
					retVal = RefreshRuYachtPt3Ch5Sect6Ply(propertyName) & RefreshRuYachtPt3Ch5Sect6UpdatePlyTableData(propertyName) & RefreshRuYachtPt3Ch5Sect6MaterialProperties(propertyName);
				}
			else if (model is RuYachtPt3Ch5Sect6CoreModel)
			{
			}
			else if (model is RuYachtPt3Ch5Sect6PanelBendingModel)
				{
					retVal = RefreshRuYachtPt3Ch5Sect6UpdatePanelTableData(propertyName) & RefreshRuYachtPt3Ch5Sect6PlateFacts(propertyName);
				}
				else if (model is RuYachtPt3Ch5Sect6BeamBendingModel)
				{
					retVal = RefreshRuYachtPt3Ch5Sect6UpdateBeamTableData(propertyName) & RefreshRuYachtPt3Ch5Sect6BeamProperties(propertyName);
				}

				RefreshPost();

			}

			return retVal;
		}

		#region RuNaval
		/// <summary>
		/// Computes the general coefficients c0, cv, CHS and CLC from scantling length, breadth,
		/// speed and delta. It then rebuilds the fixed four-row table that pairs each RSA label
		/// with its naval label.
		/// </summary>
		private bool RefreshRuNavalPt3Ch1GeneralData(string propertyName)
		{
			RulesInfo = "General naval design values";
			// Clearing first keeps repeated refreshes from adding the four rows again.
			RSATable.Clear();
			
			var res = 0;

			OBBEBEXRuNavalRuleBase.MELVENIX_RUNAV_Pt3_Ch4_Sec1_1_6_c0(1, mScantLen.ValueInMeter, mRSA, out var c0, out res, messageLog);
			mC0 = c0;
			double cv = 0;
			OBBEBEXRuNavalRuleBase.MELVENIX_RUNAV_Pt3_Ch4_Sec1_1_6_cv(1, mScantLen.ValueInMeter, mV0, out cv, out res, messageLog);
			mCv = cv;			
			double CHS = 0;
			OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_HighSpeedCoefficient(1, mV0, mDelta, out CHS, out res, messageLog);            
			mCHS = CHS;
			// CLC is an out argument, so the callee must assign it, and the CHS value copied in
			// here is never read.
			var CLC = CHS;
			OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_LightCraftCoefficient(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter, mDelta, out CLC, out res, messageLog);
			mCLC = CLC;

			RSATable.Add(new RSAResult(){ RSA_NH20 = "unlimited", RSA_Navy = "R0" });
			RSATable.Add(new RSAResult() { RSA_NH20 = "RSA(200)", RSA_Navy = "R1" });
			RSATable.Add(new RSAResult() { RSA_NH20 = "RSA(50)", RSA_Navy = "R3" });
			RSATable.Add(new RSAResult() { RSA_NH20 = "RSA(SW)", RSA_Navy = "RE" });

			return true;
		}

		/// <summary>
		/// Stores the acceleration components at the current position mXdL. It then rebuilds
		/// AccelerationGraph by repeating the same rule call along the length, with all other
		/// inputs unchanged.
		/// </summary>
		private bool RefreshRuNavalPt3Ch1Acceleration(string propertyName)
		{
			RulesInfo = "Design values of acceleration components";
			var res = 0;

			OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_ax_ay_az(1, ShipHM, mXdL, mScantLen.ValueInMeter, mCB, mBreadth.ValueInMeter, mV0, mDelta, mN_years, mRSA, mRuNaval_fQSect5, mZPos.ValueInMeter, out var ax, out var ay, out var az, out res, messageLog);
            mAx = ax;
			mAy = ay;
			mAz = az;

			AccelerationGraph.Clear();

			// With n = 20 the loop samples 21 positions from 0 to 1 in steps of 0.05. For example,
			// i = 7 gives 0.35. The double cast keeps i / n from being integer division, which
			// would give 0 for every i below n.
			int n = 20;
			for (int i = 0; i <= n; i++)
			{
				OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_ax_ay_az(0, ShipHM, i / (double)n, mScantLen.ValueInMeter, mCB, mBreadth.ValueInMeter, mV0, mDelta, mN_years, mRSA, mRuNaval_fQSect5, mZPos.ValueInMeter, out var accx, out var accy, out var accz, out res, messageLog);
				AccelerationGraph.Add(new AccelerationGraphEntry("", i / (double)n, accx, accy, accz));
			}

			return true;
		}

        /// <summary>
        /// Computes end forces and moments for a stiffener or girder, then the required shear areas
        /// and section moduli at both ends and for the maximum moment. The flag passed in becomes
        /// the IsVertical argument of both load rules.
        /// </summary>
        private bool RefreshRuNavalPt3Ch1StiffenerGirderAsWel(string propertyName, bool IsStiffener)
		{
			RulesInfo = "Stiffener and Girder requirements";
			StiffenerTable.Clear();
			var res = 0;
			
			bool IsVertical = IsStiffener;

            // The moment from this first rule is stored as mMa2. The local ma is then reused as
            // the out target for the end moment at A.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_2_ma(1, IsVertical, mSpacing.ValueInMeter, mUnsupportedSpan.ValueInMeter, out var ma, out res, messageLog);
            mMa2 = ma;
            ma = 0;

            // These locals shadow fields of the same names, so the results below are copied back
            // through this.
            double mFA = 0, mFB = 0, mMB = 0, PmAB = 0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_3_1_Tab_5_FAB_MAB(1, IsVertical, mSpacing.ValueInMeter, mUnsupportedSpan.ValueInMeter, mPAtA, mPAtB, mnk, mIsRestrainedAtA, mIsRestrainedAtB, out mFA, out mFB, out ma, out mMB, out PmAB, out res, messageLog);
            this.mFA = mFA;
            this.mFB = mFB;
            this.mMA = ma;
            this.mMB = mMB;
            this.mMmax = PmAB;

            double As = 0, sigmaLim = 0, fm = 0;
            // The shear area is computed twice with the same material inputs, once per end force.
            // mSigmaLim and mFm end up holding the values from the later calls.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_As(1, mFA, mRuNaval_GammaM, mRm, mRy, mSigmaL, out As, out sigmaLim, out fm, out res, messageLog);
            mAwA = As;
            mSigmaLim = sigmaLim;
            mFm = fm;            

            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_As(1, mFB, mRuNaval_GammaM, mRm, mRy, mSigmaL, out As, out sigmaLim, out fm, out res, messageLog);
            mAwB = As;
            mSigmaLim = sigmaLim;
            mFm = fm;

            double wel = 0, fL = 0;
            // The section modulus at A takes mMA, the field just set from the table rule, so this
            // call must stay after that copy.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_Wel(1, mMA, mRuNaval_GammaM, mSigmaL, mRm, mRy, mKsp, out wel, out sigmaLim, out fm, out fL, out res, messageLog);
            mSigmaLim = sigmaLim;
            mFm = fm;
            mfL = fL;
            mWelA = wel;

            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_Wel(1, mMB, mRuNaval_GammaM, mSigmaL, mRm, mRy, mKsp, out wel, out sigmaLim, out fm, out fL, out res, messageLog);
            mSigmaLim = sigmaLim;
            mFm = fm;
            mfL = fL;
            mWelB = wel;

            // Only the modulus for the maximum moment is kept from this call. mSigmaLim, mFm and
            // mfL keep the values from the end B call.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_Wel(1, mMmax, mRuNaval_GammaM, mSigmaL, mRm, mRy, mKsp, out wel, out sigmaLim, out fm, out fL, out res, messageLog);
            mWel = wel;

            // Each row lists end A, the maximum value and end B, with the maximum placed in the
            // MaxDeflection column.
            StiffenerTable.Add(new StiffenerResult() { Position = "Nominal bending moment (kNm)", PositionA = mMA, MaxDeflection = mMmax, PositionB = mMB });
            StiffenerTable.Add(new StiffenerResult() { Position = "Required el. section mod. (cm³)", PositionA = mWelA, MaxDeflection = mWel, PositionB = mWelB });

            return true;
        }

        /// <summary>
        /// Runs the pillar buckling chain for the selected pillar type. The slenderness lambda from
        /// the second call feeds every later call, so the calls must stay in this order. The
        /// reference stress output k is stored as mSigmaKi.
        /// </summary>
        private bool RefreshRuNavalPt3Ch1Pillars(string propertyName)
        {
            RulesInfo = "Pillar requirements";
            var res = 0;
         
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda0(1, mRuNaval_PillarType, out var lambda0, out var etaP, out res, messageLog);
            mLambda0 = lambda0;
            mEtaP = etaP;

            double lambda = 0, k = 0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda(1, mRuNaval_PillarType, mRy, mIsPillar, mEModPillar, mKsPillar, mLsPillar.ValueInMeter, mAeffPillar, out lambda, out k, out res, messageLog);
            mLambda = lambda;
            mSigmaKi = k;

            double sigmax = 0, kappa = 0, phi = 0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_SigmaxMax(1, mRuNaval_PillarType, lambda, mRy, mRm, out sigmax, out kappa, out phi, out res, messageLog);
            mSigmaXmax = sigmax;
            mKappaPillar = kappa;
            mPhiPillar = phi;

            double sigmax2 = 0;
            // Unlike the permissible stress above, this stress also depends on the applied force
            // mFPillar and the effective area.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_3_Sigmax(1, mFPillar, mAeffPillar, mRuNaval_PillarType, lambda, mRy, mRm, out sigmax2, out res, messageLog);
            mSigmaX = sigmax2;

            double fmax = 0;
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Fmax(1, mRuNaval_PillarType, lambda, mRy, mRm, mAeffPillar, out fmax, out res, messageLog);
            mFmax = fmax;

            double mbmax = 0, cki = 0;
            // The maximum bending moment also uses the section modulus, inertia, elastic modulus,
            // span and applied force, and it returns the factor stored in mCki.
            OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_3_Mbmax(1, mRuNaval_PillarType, lambda, mRy, mRm, mWsPillar, mIsPillar, mEModPillar, mLsPillar.ValueInMeter, mFPillar, mAeffPillar, mKsPillar, out mbmax, out cki, out res, messageLog);
            mMbMax = mbmax;
            mCki = cki;

            return true;
        }

        /// <summary>
        /// Computes sea pressures and surface coefficients for every element type in the enum,
        /// filling both tables. The General Shell results are copied into the scalar fields. A
        /// bilge keel row is added after the loop.
        /// </summary>
        private bool RefreshRuNavalPt3Ch1SeaLoads(string propertyName)
		{
			RulesInfo = "External sea loads";

			var res = 0;
            var rule = 0;
            var elem = 0;
			SeaPressureTable.Clear(); 
			SeaPressureSurfaceCoefficientsTable.Clear(); 

			double CP = 0, CZ = 0, CF = 0, N1 = 0, N2 = 0, N3 = 0, N4 = 0;
			
			// Determine general sea pressures, including surface coefficients
			foreach (GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass.ERuNavalElementType elementType in Enum.GetValues(typeof(GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass.ERuNavalElementType)))
			{
				double PS = 0, PSstat = 0, PSdyn = 0;
				 
				// Maps each element type to the rule and elem codes used by the pressure and
				// coefficient rules. Weather and observation decks share one pair. A type without
				// a case keeps the pair set in the previous pass, because rule and elem are
				// declared outside the loop.
				switch (elementType)
				{
					case RuNavalElementTypeClass.ERuNavalElementType.GeneralShell:
						rule = 0;
						elem = 0;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.BowDoor:
						rule = 1;
						elem = 0;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.StemStructure:
						rule = 2;
						elem = 0;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.WeatherDeck:
						rule = 3;
						elem = 5;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.ObservationDeck:
						rule = 3;
						elem = 5;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.UnprotectedFrontWall:
						rule = 4;
						elem = 7;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.ProtectedFrontWall:
						rule = 4;
						elem = 6;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.SideWall:
						rule = 4;
						elem = 8;
						break;
					case RuNavalElementTypeClass.ERuNavalElementType.AftEndWall:
						rule = 4;
						elem = 9;
						break;
				}

				// PS is returned alongside its static and dynamic parts. The table shows PS as
				// PGamma and the plain sum PSstat + PSdyn as P.
				OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_PS(1, mScantLen.ValueInMeter, mXdL, mRuNaval_T.ValueInMeter, mCB, mV0, mRSA, mN_years, mZPos.ValueInMeter, mRuNaval_CPType, rule, elem, mAlpha, mLength.ValueInMeter, mBsuperstructure.ValueInMeter, mBslash.ValueInMeter, out PS, out PSstat, out PSdyn, out res, messageLog);
				OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_Cp(1, mRuNaval_CPType, mLength.ValueInMeter, out CP, out res, messageLog);
				OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAV_Pt3_Ch4_Sec4_1_1_KFcZn4(1, mScantLen.ValueInMeter, mXdL, mCB, mRuNaval_T.ValueInMeter, mV0, mZPos.ValueInMeter, mRSA, rule, mAlpha, out CF, out CZ, out N4, out res, messageLog);
				
				OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_n1_n2_n3(1, mScantLen.ValueInMeter, mXdL, mRuNaval_T.ValueInMeter, mZPos.ValueInMeter, elem, mRSA, mBsuperstructure.ValueInMeter, mBslash.ValueInMeter, out N1, out N2, out N3, out N4, out res, messageLog);

				if (elementType == GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass.ERuNavalElementType.BowDoor)
				{
					// Bow door and stem structure share one table row named after both, filled
					// with the bow door results. The stem structure pass is skipped by the next
					// condition.
					SeaPressureTable.Add(new Rule_Load() { Name = $"{new RuNavalElementTypeClass(elementType).Name} / {new RuNavalElementTypeClass(RuNavalElementTypeClass.ERuNavalElementType.StemStructure).Name}", P = PSstat + PSdyn, Pstat = PSstat, Pdyn = PSdyn, PGamma = PS });
					SeaPressureSurfaceCoefficientsTable.Add(new SeaPressureSurfaceCoefficients() { Name = $"{new RuNavalElementTypeClass(elementType).Name} / {new RuNavalElementTypeClass(RuNavalElementTypeClass.ERuNavalElementType.StemStructure).Name}", N1 = N1, N2 = N2, N3 = N3, Cf = CF });
				}
				else if (elementType != GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuNavalElementTypeClass.ERuNavalElementType.StemStructure)
				{
					SeaPressureTable.Add(new Rule_Load() { Name = $"{new RuNavalElementTypeClass(elementType).Name}", P = PSstat + PSdyn, Pstat = PSstat, Pdyn = PSdyn, PGamma = PS });
					SeaPressureSurfaceCoefficientsTable.Add(new SeaPressureSurfaceCoefficients() { Name = $"{new RuNavalElementTypeClass(elementType).Name}", N1 = N1, N2 = N2, N3 = N3, Cf = CF });
				}

				// Update properties with General Shell
				if (elementType == RuNavalElementTypeClass.ERuNavalElementType.GeneralShell)
				{
					// Only the General Shell pass sets the scalar pressure and coefficient fields.
					// Other element types appear only in the tables.
					mPS = PS;
					mPSstat = PSstat;
					mPSdyn = PSdyn;
					mCP = CP;
					mCZ = CZ;
					mCF = CF;
					mN1 = N1;
					mN2 = N2;
					mN3 = N3;
					mN4 = N4;
				}
			}

			double pbk = 0, pbkdyn = 0;
			OBBEBEXRuNavalRuleBase.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_3_PBK(1, mScantLen.ValueInMeter, mXdL, out pbk, out pbkdyn, out res, messageLog);
			// The static part is the total minus the dynamic part. For example, pbk 30 and pbkdyn
			// 12 give Pstat 18. P and PGamma both take the total.
			SeaPressureTable.Add(new Rule_Load() { Name = "Total bilge keel load", P = pbk, Pstat = pbk - pbkdyn, Pdyn = pbkdyn, PGamma = pbk, });
			mPBK = pbk;

			// As in the other methods here, true is returned whatever res reports.
			return true;
		}        
        #endregion
    }
}
