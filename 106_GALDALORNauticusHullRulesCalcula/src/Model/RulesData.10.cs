/*
 * Recomputes rule results for the RulesData model, one section at a time. Each Refresh method sets
 * RulesInfo to a heading, calls a fixed series of OBBEBEXRuYachtRuleBase routines with model
 * fields as inputs, and copies their out values into model fields and, for some sections, into
 * result tables that are cleared and rebuilt. Inside a method, outputs of one call often feed the
 * next, such as end forces into shear area and slenderness into pillar limits. Across methods the
 * fields are shared: mFEstatWheel written by the deck-load refresh feeds the wheel-plating
 * footprint, and mAz, mFm, mfL and mSigmaLim are written by several methods, so the method run
 * last sets them. Every Refresh method ends by returning true.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
  /// <summary>
  /// Model for the GenericData Control MVC
  /// </summary>
  public partial class RulesData: GenericDataBaseModel
	{
		#region Private Methods

		#region 3.3 Sea pressures
		/// <summary>
		/// Walks every value of ERuYachtElementType in enum order. For each one it picks a side
		/// code and a surface code, runs the four sea-pressure routines, and adds a pressure row
		/// and a coefficient row. Values that match no case in the switch keep the side and surface
		/// of the previous iteration, because both variables are declared outside the loop.
		/// </summary>
		private bool RefreshRuYachtPt3Ch3Sect3SeaPressures(string propertyName)
		  {
		    // Sea pressures
		    RulesInfo = "Sea pressures";

		    int errorCode = 0;
		    const int isExpanded = 1;

		    int side = 0;
		    int surface = 0;

		    double localPressure = 0.0;
		    double localPStat = 0.0;
		    double localPDyn = 0.0;
		    double localCP = 0.0;
		    double localCZ = 0.0;
		    double localCF = 0.0;
		    double localN1 = 0.0;
		    double localN2 = 0.0;
		    double localN3 = 0.0;
		    double localN4 = 0.0;

		    // Partial factor applied to every sea-pressure row as PGamma = gamma * P. For example,
		    // P = 50 gives PGamma = 70.
		    double gamma = 1.4;



		    // Both tables are emptied before the loop re-adds every row, so repeated refreshes do
		    // not pile up duplicate rows.
		    SeaPressureTable.Clear();
		    SeaPressureSurfaceCoefficientsTable.Clear();

		    foreach (RuYachtElementTypeClass.ERuYachtElementType eRuYachtEl
		             in Enum.GetValues(typeof (RuYachtElementTypeClass.ERuYachtElementType)))
		      {
		        // Maps the element type to the codes the rule routines expect. GeneralShell gives
		        // side 0 and surface 0, BowDoor side 1, StemStructure side 2, WeatherDeck and
		        // ObservationDeck side 3 and surface 5, and the four wall types side 4 with
		        // surfaces 6 to 9. The shell cases set surface 0 before the inner switch, so all
		        // three share it.
		        switch (eRuYachtEl)
		          {
		            // Shellplatings, Superstructure above freeboad deck, Deckhouses and cabinets. Machinery casing
		            case RuYachtElementTypeClass.ERuYachtElementType.GeneralShell:
		            case RuYachtElementTypeClass.ERuYachtElementType.BowDoor:
		            case RuYachtElementTypeClass.ERuYachtElementType.StemStructure:

		              surface = 0;
		              switch (eRuYachtEl)
		                {
		                  case RuYachtElementTypeClass.ERuYachtElementType.GeneralShell:
		                    side = 0;
		                    break;
		                  case RuYachtElementTypeClass.ERuYachtElementType.BowDoor:
		                    side = 1;
		                    break;
		                  case RuYachtElementTypeClass.ERuYachtElementType.StemStructure:
		                    side = 2;
		                    break;
		                }
		              break;
		              // Weather deck and floors under external gangways
		            case RuYachtElementTypeClass.ERuYachtElementType.WeatherDeck:
		            case RuYachtElementTypeClass.ERuYachtElementType.ObservationDeck:
		              side = 3;
		              surface = 5;

		              break;

		              //	Ends of superstructure and deckhouses
		            case RuYachtElementTypeClass.ERuYachtElementType.UnprotectedFrontWall:
		            case RuYachtElementTypeClass.ERuYachtElementType.ProtectedFrontWall:
		            case RuYachtElementTypeClass.ERuYachtElementType.SideWall:
		            case RuYachtElementTypeClass.ERuYachtElementType.AftEndWall:



		              side = 4;
		              switch (eRuYachtEl)
		                {

		                  case RuYachtElementTypeClass.ERuYachtElementType.ProtectedFrontWall:
		                    surface = 6;
		                    break;
		                  case RuYachtElementTypeClass.ERuYachtElementType.UnprotectedFrontWall:
		                    surface = 7;
		                    break;
		                  case RuYachtElementTypeClass.ERuYachtElementType.SideWall:
		                    surface = 8;
		                    break;
		                  case RuYachtElementTypeClass.ERuYachtElementType.AftEndWall:
		                    surface = 9;
		                    break;
		                }
		              break;


		          } // end of switch



		        // Returns the total sea pressure and its static and dynamic parts for the current
		        // side and surface. The same vessel inputs are passed on every iteration, so only
		        // side and surface vary.
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_1_PS(isExpanded, mScantLen.ValueInMeter, mXdL,
		            mRuYacht_T.ValueInMeter, mCB, mV0,
		            mN_years,
		            mRSA, mZPos.ValueInMeter,
		            mRuYacht_CPType, side, surface, mAlpha,
		            mLength.ValueInMeter, mBsuperstructure.ValueInMeter, mBslash.ValueInMeter,
		            out localPressure, out localPStat, out localPDyn,
		            out errorCode, messageLog);

		        // Cp depends only on the CP type and length, so it comes out the same on every
		        // iteration. Only the GeneralShell value is kept, in mCP.
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_1_Cp(isExpanded, mRuYacht_CPType, mLength.ValueInMeter, out localCP, out errorCode, messageLog);

		        // cF and cZ are chosen by the side code alone. Surface is not passed here, so the
		        // four wall types get the same cF.
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_kF_cZ(isExpanded,
		          mScantLen.ValueInMeter, mXdL, mCB,
		          mRuYacht_T.ValueInMeter, mV0, mZPos.ValueInMeter, mRSA,
		          side,
		          mAlpha,
		          out localCF, out localCZ,
		          out errorCode, messageLog);

		        // n1 to n4 are chosen by the surface code. N4 is not written to the coefficient
		        // table and reaches the model only through mN4 for GeneralShell.
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_n1_n2_n3(isExpanded,
		          mScantLen.ValueInMeter, mXdL, mRuYacht_T.ValueInMeter, mZPos.ValueInMeter, surface, mRSA,
		          mBsuperstructure.ValueInMeter, mBslash.ValueInMeter,
		          out localN1, out localN2, out localN3, out localN4,
		          out errorCode, messageLog);


		        // BowDoor and StemStructure share one row, named from both element names joined by
		        // " / ". The row holds the values computed with the BowDoor side code 1, not the
		        // StemStructure side code 2.
		        if (eRuYachtEl == RuYachtElementTypeClass.ERuYachtElementType.BowDoor)
		          {
		            SeaPressureTable.Add(new Rule_Load
		              {
		                Name =
		                  new RuYachtElementTypeClass(eRuYachtEl).Name + " / " +
		                  new RuYachtElementTypeClass(RuYachtElementTypeClass.ERuYachtElementType.StemStructure).Name,
		                P = localPressure,
		                Pstat = localPStat,
		                Pdyn = localPDyn,
		                PGamma = gamma*localPressure
		              });

		            SeaPressureSurfaceCoefficientsTable.Add(new SeaPressureSurfaceCoefficients
		              {
		                Name =
		                  new RuYachtElementTypeClass(eRuYachtEl).Name + " / " +
		                  new RuYachtElementTypeClass(RuYachtElementTypeClass.ERuYachtElementType.StemStructure).Name,
		                N1 = localN1,
		                N2 = localN2,
		                N3 = localN3,
		                Cf = localCF
		              });
		          }
		        else
		          {
		            // StemStructure adds no rows of its own on its iteration, because it is
		            // already covered by the combined BowDoor row.
		            if (eRuYachtEl != RuYachtElementTypeClass.ERuYachtElementType.StemStructure)
		              {
		                SeaPressureTable.Add(new Rule_Load
		                  {
		                    Name = new RuYachtElementTypeClass(eRuYachtEl).Name,
		                    P = localPressure,
		                    Pstat = localPStat,
		                    Pdyn = localPDyn,
		                    PGamma = gamma*localPressure
		                  });


		                SeaPressureSurfaceCoefficientsTable.Add(new SeaPressureSurfaceCoefficients
		                  {
		                    Name = new RuYachtElementTypeClass(eRuYachtEl).Name,
		                    N1 = localN1,
		                    N2 = localN2,
		                    N3 = localN3,
		                    Cf = localCF
		                  });
		              }

		          }


		        // The scalar result fields hold the GeneralShell results only. The other element
		        // types appear only in the two tables.
		        if (eRuYachtEl == RuYachtElementTypeClass.ERuYachtElementType.GeneralShell)
		          {
		            mPS = localPressure;
		            mPSstat = localPStat;
		            mPSdyn = localPDyn;
		            mCP = localCP;
		            mCZ = localCZ;
		            mCF = localCF;
		            mN1 = localN1;
		            mN2 = localN2;
		            mN3 = localN3;
		            mN4 = localN4;

		          }
		      }
		    gamma = 1.0;
		    // Smallest p
		    OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_2_PBK(isExpanded,
		      mScantLen.ValueInMeter, mXdL, out localPressure, out errorCode, messageLog);

		    // The smallest pressure PBK is computed once after the loop, from scantling length and
		    // mXdL only. It is stored in mPBK and not added to SeaPressureTable.
		    mPBK = localPressure;

		    return true;
		  }
		#endregion

		#region 3.3.3 Tank and Bulkhead Pressures
		/// <summary>
		/// Runs five independent tank and bulkhead pressure routines; none of their outputs feeds
		/// another. It rebuilds TankLoadTable in a fixed row order: upright PT1, heeling PT1, PT2,
		/// PT3, PWT. The results are also mirrored into scalar fields and into the H1 to H3 length
		/// fields.
		/// </summary>
		private bool RefreshRuYachtPt3Ch3Sect3TankPressures(string propertyName)
		    {
		        // Tank and Bulkhead pressures
		        RulesInfo = "Tank and Bulkhead pressures";

		        TankLoadTable.Clear();

		        const int isExpanded = 1;


		        int errorCode;

		        double localPT1heel;
		        double localPT1heelstat;
		        double localPT1heeldyn;

		        double localPT1up = 0.0;
		        double localPT1stat = 0.0;
		        double localPT1dyn = 0.0;
		        double localPT2Total = 0.0;
		        double localPT2 = 0.0;
		        double localPT2dyn = 0.0;
		        double localPT3 = 0.0;
		        double localPT3stat = 0.0;
		        double localPT3dyn = 0.0;
		        double localAz = 0.0;
		        double localAzPT3 = 0.0;
		        double localH1 = 0.0;
		        double localH2 = 0.0;
		        double localH3 = 0.0;

		        double localPWT = 0.0;
		        double localPWT_stat = 0.0;
		        double localPWT_dyn = 0.0;
		        double gamma;

		    // This local value 2 is the roll-stability code passed to the PT1 heeling, PT1 upright
		    // and PT3 routines.
		    int mRuYacht_RollStability = 2;
                // Heeling
        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_1_PT1heel(isExpanded, mIsBilgeKeel, mScantLen.ValueInMeter, mXdL, mCB, mV0, mBreadth.ValueInMeter, mDepth.ValueInMeter, mRSA, mZPos.ValueInMeter,
		                                                          mRuYacht_RollStability, mN_years, mH1SlashTank.ValueInMeter, mRhoTank, mBTank.ValueInMeter, mYTank.ValueInMeter,
		                                                          mDeltaPTank,
		                                                          out localPT1heel, out localPT1heelstat, out localPT1heeldyn,
		                                                          out errorCode, messageLog);
		        // Besides the upright pressure and its parts, this call returns the acceleration
		        // Az and height H1. These are kept in mAz and mH1Tank.
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_1_PT1up(isExpanded, mScantLen.ValueInMeter, mXdL, mCB, mV0, mBreadth.ValueInMeter, mDepth.ValueInMeter, mRSA, mZPos.ValueInMeter,
		                                                          mRuYacht_RollStability, mN_years, mH1SlashTank.ValueInMeter, mRhoTank,
		                                                          mDeltaPTank,
		                                                          out localPT1up, out localPT1stat, out localPT1dyn, out localAz,
		                                                         out localH1,
		                                                          out errorCode, messageLog);
		        // PT2 comes back as a total, a static part and a dynamic part. The table row and
		        // mPT2stat use only the static part.
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_2_PT2(isExpanded, mZPos.ValueInMeter, mH2SlashTank.ValueInMeter, mRhoTank, mDeltaPTank,
		                                                          out localPT2Total, out localPT2, out localPT2dyn, out localH2,
		                                                          out errorCode, messageLog);
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_3_PT3(isExpanded, mScantLen.ValueInMeter, mXdL, mCB, mV0, mBreadth.ValueInMeter, mDepth.ValueInMeter, mRSA, mZPos.ValueInMeter, mRuYacht_RollStability, mN_years, mH3SlashTank.ValueInMeter, mRhoTank, mDeltaPTank,
		                                                          out localPT3, out localPT3stat, out localPT3dyn, out localAzPT3, out localH3,
		                                                          out errorCode, messageLog);
		        // PWT depends only on the damage draught mTDammage and the position mZPos.
		        OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_4_PWT(isExpanded, mTDammage.ValueInMeter, mZPos.ValueInMeter,
		                                                         out localPWT, out localPWT_stat, out localPWT_dyn,
		                                                         out errorCode, messageLog);


		        // The heeling and upright PT1 rows use factor 1.4. PT2, PT3 and PWT use 1.05. For
		        // example, PT3 = 100 gives PGamma = 105.
		        gamma = 1.4;
		        TankLoadTable.Add(new Rule_Load
		                              {
		                                  Name = "Upright condition (PT1)",
		                                  P = localPT1up,
		                                  Pstat = localPT1stat,
		                                  Pdyn = localPT1dyn,
		                                  PGamma = localPT1up*gamma
		                              });
		        gamma = 1.4;
		        TankLoadTable.Add(new Rule_Load
		                              {
		                                  Name = "Heeling condition (PT1)",
		                                  P = localPT1heel,
		                                  Pstat = localPT1heelstat,
		                                  Pdyn = localPT1heeldyn,
		                                  PGamma = localPT1heel*gamma
		                              });

		        // The PT2 row is purely static: P and Pstat are both localPT2 and Pdyn is 0.
		        gamma = 1.05;
		        TankLoadTable.Add(new Rule_Load
		                              {
		                                  Name = "Max. static design pressure (PT2)",
		                                  P = localPT2,
		                                  Pstat = localPT2,
		                                  Pdyn = 0,
		                                  PGamma = localPT2*gamma
		                              });
		        gamma = 1.05;
		        TankLoadTable.Add(new Rule_Load
		                              {
		                                  Name = "Filled spaces of moderate size (PT3)",
		                                  P = localPT3,
		                                  Pstat = localPT3stat,
		                                  Pdyn = localPT3dyn,
		                                  PGamma = localPT3*gamma
		                              });

		        gamma = 1.05;
		        TankLoadTable.Add(new Rule_Load
		                              {
		                                  Name = "Watertight bulkheads (PWT)",
		                                  P = localPWT,
		                                  Pstat = localPWT_stat,
		                                  Pdyn = localPWT_dyn,
		                                  PGamma = localPWT*gamma
		                              });


		        // Heel
		        mPT1heel = localPT1heel;
		        mPT1heelstat = localPT1heelstat;
		        mPT1heeldyn = localPT1heeldyn;

		        // Upright
		        mPT1up = localPT1up;
		        mPT1upstat = localPT1stat;
		        mPT1updyn = localPT1dyn;

		        // PT2
		        mPT2stat = localPT2;

		        // PT3
		        mPT3 = localPT3;
		        mPT3stat = localPT3stat;
		        mPT3dyn = localPT3dyn;


		        mAz = localAz;
		        // The heights are written through ValueInMeter of the unit-valued fields, because
		        // the routines return metres.
		        mH1Tank.ValueInMeter = localH1;
		        mH2Tank.ValueInMeter = localH2;
		        mH3Tank.ValueInMeter = localH3;


		        // PWT
		        mPWT = localPWT;
		        mPWTstat = localPWT_stat;
		        mPWTdyn = localPWT_dyn;



		        return true;
		    }
		#endregion

		#region 3.3.4
		/// <summary>
		/// Branches on mRuYacht_DeckLoadType. Value 0 rebuilds the deck-load table per deck type,
		/// value 1 computes vehicle wheel loads, and any other value computes helicopter loads.
		/// RuYacht_DeckLoadTable is cleared only in branch 0, so the other branches leave its
		/// earlier rows in place.
		/// </summary>
		private bool RefreshRuYachtPt3Ch3Sect3DeckLoads(string propertyName)
		        {

		  const int isExpanded = 1;
		  int errorCode = 0;
		  double gamma = 1.4;

		  if (mRuYacht_DeckLoadType == 0)
		    {

		      // Weather deck and Superstructure decks

		      double localPD = 0.0;
		      double localPDstat = 0.0;
		      double localPDdyn = 0.0;
		      double localAz = 0.0;
		      RulesInfo = "Deck loads";
		      RuYacht_DeckLoadTable.Clear();

		      foreach (RuYachtDeckTypeClass.ERuYachtDeckType localRuYachtDeck
		               in Enum.GetValues(typeof (RuYachtDeckTypeClass.ERuYachtDeckType)))
		        {
		          // The static deck pressure is looked up per deck type, passing the enum value as
		          // its integer.
		          OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_2_PDstat(isExpanded, (int) localRuYachtDeck,
		                                                                    out localPDstat,
		                                                                    out errorCode, messageLog);
		          // Deck code 2 is passed to the PD routine for every deck type. Only the static
		          // pressure differs from row to row.
		          int mRuYacht_Deck = 2;

		          // mPDstat acts as a lower bound on the rule static pressure. For example, a rule
		          // value of 3 with mPDstat 5 uses 5 both in the PD call and in the row's Pstat.
		          OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_2_PD(isExpanded, mScantLen.ValueInMeter, mXdL,
		                                                              mCB, mV0, mRSA, mZPos.ValueInMeter, mRuYacht_Deck,
		                                                              mN_years, Math.Max(localPDstat, mPDstat),
		                                                              out localPD, out localPDdyn, out localAz,
		                                                              out errorCode, messageLog);

		          RuYacht_DeckLoadTable.Add(new Rule_Load
		                                    {
		                                      Name = new RuYachtDeckTypeClass(localRuYachtDeck).Name,
		                                      P = localPD,
		                                      Pstat = Math.Max(localPDstat, mPDstat),
		                                      Pdyn = localPDdyn,
		                                      PGamma = gamma*localPD
		                                    });

		          // Only the General deck feeds the scalar fields. mPDstat_Result keeps the plain
		          // rule value, while mPDstat_UsedForCalculation keeps the bounded value. mAz is
		          // overwritten here after the tank refresh may have set it.
		          if (localRuYachtDeck == RuYachtDeckTypeClass.ERuYachtDeckType.General)
		            {
		              mPD = localPD;
		              mPDdyn = localPDdyn;
		              mPDstat_UsedForCalculation = Math.Max(localPDstat, mPDstat);
		              mPDstat_Result = localPDstat;
		              mAz = localAz;
		            }
		        }
		    }
		  else if (mRuYacht_DeckLoadType == 1)
		    {
		      // Static deck loads
		      RulesInfo = "Static deck loads";

		      // All surfaces

		      // Vehicles

		      int mRuYacht_WheelBody = 2;
		      // Wheels

		      double localFEWheel = 0.0;
		      double localFEdynWheel = 0.0;
		      double localFEstatWheel;

		      // The static wheel force comes from the deck weight mWDeck and the wheel count
		      // mNWheels. It then feeds the FE routine with body code 2, which returns the total
		      // and dynamic wheel forces.
		      OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Vehicle(isExpanded, mWDeck, mNWheels,
		                                                                  out localFEstatWheel, out errorCode,
		                                                                  messageLog);

		      OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FE(isExpanded, mScantLen.ValueInMeter, mXdL, mCB, mV0,
		                                                      mRSA, mZPos.ValueInMeter, mRuYacht_WheelBody,
		                                                      mN_years,
		                                                      localFEstatWheel, out localFEWheel, out localFEdynWheel,
		                                                      out errorCode, messageLog);

		      mFEWheel = localFEWheel;
		      mFEdynWheel = localFEdynWheel;
		      mFEstatWheel = localFEstatWheel;


		    }
		  else
		    {
		      // Helicopter deck loads
		      RulesInfo = "Static deck loads";

		      int mRuYacht_HelicopterBody = 2;

		      // The helicopter routine is called three times with different flag pairs. (true,
		      // false) is stored as landing, (true, true) as crash landing, and (false, false)
		      // becomes the static wheel force for the FE call.
		      double localFEstatHelicopter;
		      double localFEstatWheel;
		      double localFEWheel = 0.0;
		      double localFEdynWheel = 0.0;

		      // Landing
		      OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Helicopter(isExpanded, true, false, mMaxTakeOffWeight,
		                                                                  out localFEstatHelicopter, out errorCode,
		                                                                  messageLog);
		      mFEstatHelicopterLanding = localFEstatHelicopter;

		      // Crash landing
		      OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Helicopter(isExpanded, true, true, mMaxTakeOffWeight,
		                                                                  out localFEstatHelicopter, out errorCode,
		                                                                  messageLog);
		      mFEstatHelicopterCrashLanding = localFEstatHelicopter;

		      OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Helicopter(isExpanded, false, false, mMaxTakeOffWeight,
		                                                                  out localFEstatWheel, out errorCode,
		                                                                  messageLog);

		      mRuYacht_HelicopterBody = 2;
		      // The results go into the same mFEWheel, mFEdynWheel and mFEstatWheel fields as the
		      // vehicle branch. The wheel-plating refresh therefore reads whichever branch ran
		      // last.
		      OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FE(isExpanded, mScantLen.ValueInMeter, mXdL, mCB, mV0,
		                                                      mRSA, mZPos.ValueInMeter, mRuYacht_HelicopterBody,
		                                                      mN_years,
		                                                      localFEstatWheel, out localFEWheel, out localFEdynWheel,
		                                                      out errorCode, messageLog);

		      mFEWheel = localFEWheel;
		      mFEdynWheel = localFEdynWheel;
		      mFEstatWheel = localFEstatWheel;
		    }
		  return true;
		}
		#endregion  

		#region 4 Bottom structures
		#region 4.3.3 Plate thickness
		#region 4.3.3.2
		// Hull structures

		private bool RefreshRuYachtPt3Ch4Sect3AllMinThicknesses(string propertyName)
		{

		  // Minimum thickness
		  RulesInfo = "Minimum thickness";

		  int errorCode;
		  double localTmin;

		  // Five calls to the same tmin routine, one per element kind or zone, each writing a
		  // minimum thickness in millimetres. The flat plate keel, chain locker and other-plating
		  // calls all pass z = 0.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_4_tmin(1, (int) RuYachtTminElementTypeClass.ERuYachtTminElementType.FlatPlateKeel,
		                                                      mRSA,
		                                                      0,
		                                                      mDepth.ValueInMeter,
		                                                      mScantLen.ValueInMeter,
		                                                      mRy,
		                                                      out localTmin,
		                                                      out errorCode, messageLog);
		  mTminFlatPlateKeel.ValueInMillimeter = localTmin;

		  double localZPos = 0.0;
		  // z = 0 gives the shell minimum for the zone below the c0 limit.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_4_tmin(1, (int) RuYachtTminElementTypeClass.ERuYachtTminElementType.Shell,
		                                                      mRSA,
		                                                      localZPos,
		                                                      mDepth.ValueInMeter,
		                                                      mScantLen.ValueInMeter,
		                                                      mRy,
		                                                      out localTmin,
		                                                      out errorCode, messageLog);
		  mTminShellZLowerzC0.ValueInMillimeter = localTmin;

		  // c0 is computed here from scantling length and RSA only. It is used only to place a
		  // probe point in the upper zone.
		  double zC0;
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_c0(1, mScantLen.ValueInMeter, mRSA,
		                                                   out zC0,
		                                                      out errorCode, messageLog);

		  // Puts z 1 m above the zone limit so the upper-zone shell minimum is returned. For
		  // example, depth 4 and c0 2 give z = 4 + 1 + 1 = 6.
		  localZPos = mDepth.ValueInMeter + zC0/2 + 1;

		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_4_tmin(1, (int) RuYachtTminElementTypeClass.ERuYachtTminElementType.Shell,
		                                                      mRSA,
		                                                      localZPos, // > mDepth+c0/2
		                                                      mDepth.ValueInMeter,
		                                                      mScantLen.ValueInMeter,
		                                                      mRy,
		                                                      out localTmin,
		                                                      out errorCode, messageLog);
		  mTminShellZGreaterzC0.ValueInMillimeter = localTmin;


		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_4_tmin(1, (int) RuYachtTminElementTypeClass.ERuYachtTminElementType.ChainLocker,
		                                                      mRSA,
		                                                      0,
		                                                      mDepth.ValueInMeter,
		                                                      mScantLen.ValueInMeter,
		                                                      mRy,
		                                                      out localTmin,
		                                                      out errorCode, messageLog);
		  mTminChainLocker.ValueInMillimeter = localTmin;



		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_4_tmin(1, (int) RuYachtTminElementTypeClass.ERuYachtTminElementType.AllStrengthRelevantPlating,
		                                                      mRSA,
		                                                      0,
		                                                      mDepth.ValueInMeter,
		                                                      mScantLen.ValueInMeter,
		                                                      mRy,
		                                                      out localTmin,
		                                                      out errorCode, messageLog);
		  mTminOther.ValueInMillimeter = localTmin;



		  return true;
		}
		#endregion
		#region 4.3.3.5
		// Subject to lateral pressure

		private bool RefreshRuYachtPt3Ch4Sect3PlateThickness(string propertyName)
		{

		  // Calculation
		  RulesInfo = "Plate net thickness";
		  int errorCode;
		  double localTnet;
		  double localFm;
		  double localfL;
		  double localAlpha;
		  double localCa;

		  // Computes the plate net thickness from the two plate breadths, radius, pressure mPin,
		  // material values mRm and mRy, the stresses mSigmaL and mTauL, and mGamma. The
		  // stiffening flags select the case. The factors fL, Fm, alpha and Ca come back alongside
		  // the thickness.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_5_3_tnetplate(1,
		                                                             mBreadthPlateParallelSigL.ValueInMeter,
		                                                             mBreadthPlateTransverseSigL.ValueInMeter,
		                                                             mRplate.ValueInMeter,
		                                                             mPin,
		                                                             mRm,
		                                                             mRy,
		                                                             mSigmaL,
		                                                             mTauL,
		                                                             mGamma,
		                                                             mIsLongitudinalStiffened,
		                                                             mIsShellOrStrengthDeck,
		                                                             out localTnet,
		                                                             out localfL,
		                                                             out localFm,
		                                                             out localAlpha,
		                                                             out localCa,
		                                                             out errorCode, messageLog);

		  mFm = localFm;
		  mfL = localfL;
		  mTnet.ValueInMillimeter = localTnet;
		  mRuYacht_Alpha = localAlpha;
		  mCa = localCa;

		  // mZC0
		  double zC0 = 0.0;
		  // The ZC0 routine here also uses the draught, unlike the c0 routine in the
		  // minimum-thickness refresh. Its result is stored in mZC0.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_ZC0(1, mScantLen.ValueInMeter,
		                                                     mRuYacht_T.ValueInMeter, mRSA,
		                                                     out zC0,
		                                                     out errorCode, messageLog);

		  mZC0.ValueInMeter = zC0;
		  return true;
		}

		#endregion

		#region 4.3.5.3  Plating imposed by Wheel loads or single point loads
		/// <summary>
		/// Net thickness of plating under a wheel or point load. The footprint used is either
		/// recomputed or the value already in mFootPrint.
		/// </summary>
		private bool RefreshRuYachtPt3Ch4Sect3WheelThickness(string propertyName)
		{

		  // Calculation
		  RulesInfo = "Plating wheel and single point loads";
		  int errorCode = 0;

		  // When enabled, the footprint is derived from mFEstatWheel and tyre pressure mPtyre. Run
		  // the deck-load refresh first so mFEstatWheel is current.
		  if (mIsCalcFootPrint)
		    {
		      double localFootPrint;
		      OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_f(1, mFEstatWheel, mPtyre,
		                                                           out localFootPrint,
		                                                           out errorCode, messageLog);
		      mFootPrint = localFootPrint;
		    }
		  // mTnetWheel
		  double localTnetWheel = 0.0;

		  double localePlateFieldGammaplate = 0.0;
		  double localeWheelCGammaplate = 0.0;
		  double localeFm = 0.0;
		  // Min and Max pass the shorter breadth first and the longer second, whichever direction
		  // each lies in. For example, 0.6 and 0.4 are passed as 0.4 then 0.6.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_5_4_tnet(1,
                                                               Math.Min(mBreadthPlateParallelSigL.ValueInMeter,
                                                                        mBreadthPlateTransverseSigL.ValueInMeter),
                                                               Math.Max(mBreadthPlateParallelSigL.ValueInMeter,
                                                                        mBreadthPlateTransverseSigL.ValueInMeter),
                                                               mFootPrint,
                                                               mFETWheel,
                                                               mRm,
                                                               mRy,
                                                               mGamma,
                                                               out localTnetWheel,
                                                               out localeFm,
                                                               out localeWheelCGammaplate,
                                                               out localePlateFieldGammaplate,
                                                                out errorCode,                        
                                                                messageLog);

		  mFm = localeFm;
		  mTnetWheel.ValueInMillimeter = localTnetWheel;
		  mWheel_C = localeWheelCGammaplate;
		  mPlateField = localePlateFieldGammaplate;
		  return true;
		}
		#endregion


		#region 4.3.6 Hull stiffening of bottom, platforms and double bottom

		/// <summary>
		/// IsStiffener selects the stiffener or girder case in the ma and end-force routines. End
		/// forces FA and FB feed the shear-area routine. End moments MA and MB and the maximum Mmax
		/// feed the section-modulus routine. StiffenerTable is rebuilt with a moment row and a
		/// section-modulus row.
		/// </summary>
		private bool RefreshRuYachtPt3Ch4Sect3StiffenerGirderAshrWel(string propertyName, bool IsStiffener)
		{

		  // Calculation
		  RulesInfo = "Stiffener and Girder requirements";
		  int errorCode;


		  StiffenerTable.Clear();

		  // Girders UDL
		  //  UDL :Uniformly distributed load

		  // 4.3.5.6.1

		  bool isStiffenerLocal = IsStiffener;

		  double localMa2;

		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_ma(1,
		                               isStiffenerLocal,
		                               mSpacing.ValueInMeter,
		                               mUnsupportedSpan.ValueInMeter,
		                               out localMa2,
		                               out errorCode, messageLog);
		  mMa2 = localMa2;



		  double localFA = 0.0;
		  double localFB = 0.0;
		  double localMA = 0.0;
		  double localMB = 0.0;
		  double localMmax = 0.0;
		  // Returns the end forces, end moments and maximum moment from spacing, span, the end
		  // pressures mPAtA and mPAtB, mnk and the restraint flags at A and B.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_1_1_Tab_3_FAB_MAB(1,
		                                   isStiffenerLocal,
		       mSpacing.ValueInMeter,
		       mUnsupportedSpan.ValueInMeter,
		       mPAtA,
		       mPAtB,
		       mnk,
		       mIsRestrainedAtA,
		       mIsRestrainedAtB,
		       out localFA, out localFB,
		       out localMA, out localMB,
		       out localMmax,
		       out errorCode, messageLog);

		  mFA = localFA;
		  mFB = localFB;
		  mMA = localMA;
		  mMB = localMB;
		  mMmax = localMmax;


		  double localAwAKickor = 0.0;
		  double localSigmaLim = 0.0;
		  double localFm = 0.0;
		  // The shear-area routine runs once per end, A then B. mSigmaLim and mFm take whatever
		  // the latest call returns.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Ashr(1, localFA,mGamma, mRm, mRy, out localAwAKickor, out localSigmaLim, out localFm, out errorCode, messageLog);
		  mAwA = localAwAKickor;
		  mSigmaLim = localSigmaLim;
		  mFm = localFm;

		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Ashr(1, localFB, mGamma, mRm, mRy, out localAwAKickor, out localSigmaLim, out localFm, out errorCode, messageLog);
		  mAwB = localAwAKickor;
		  mSigmaLim = localSigmaLim;
		  mFm = localFm;

		  double localWelA = 0.0;
		  double localWelB = 0.0;
		  double localPhiFL = 0.0;

		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Wel(1, localMA, mGamma, mSigmaL, mRm, mRy, mKsp, out localWelA, out localSigmaLim, out localFm, out localPhiFL, out errorCode, messageLog);
		  mSigmaLim = localSigmaLim;
		  mFm = localFm;
		  mfL = localPhiFL;
		  mWelA = localWelA;

		  // After this call, mSigmaLim, mFm and mfL hold the end-B results. The Mmax call below
		  // updates only mWel.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Wel(1, localMB, mGamma, mSigmaL, mRm, mRy, mKsp, out localWelB, out localSigmaLim, out localFm, out localPhiFL, out errorCode, messageLog);
		  mSigmaLim = localSigmaLim;
		  mFm = localFm;
		  mfL = localPhiFL;
		  mWelB = localWelB;


		  double localWel = 0.0;
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Wel(1, localMmax, mGamma, mSigmaL, mRm, mRy, mKsp, out localWel, out localSigmaLim, out localFm, out localPhiFL, out errorCode, messageLog);

		  mWel = localWel;

		  // Each row reads end A, span maximum, end B across PositionA, MaxDeflection and
		  // PositionB. The MaxDeflection column carries Mmax here and Wel in the next row.
		  StiffenerTable.Add(new StiffenerResult
		                       {
			                     Position = "Nominal bending moment (kNm)",
			                     PositionA = mMA,
			                     MaxDeflection =mMmax,
			                     PositionB = mMB
		                       });

		  StiffenerTable.Add(new StiffenerResult
		                       {
		                         Position = "Required el. section mod. (cm³)",
		                         PositionA = mWelA,
		                         MaxDeflection = mWel,
		                         PositionB = mWelB
		                       });

		  return true;
		}
		#endregion  // 4.3.6

		#region 4.3.7 Hull stiffening of bottom, platforms and double bottom

		/// <summary>
		/// Gets Lambda0 and EtaP from the pillar type. It then computes slenderness lambda and
		/// SigmaKi from the pillar geometry and modulus. Lambda feeds both the maximum stress and
		/// the maximum force routines. Actual stress comes from force over area, and the bending
		/// limit from all pillar inputs.
		/// </summary>
		private bool RefreshRuYachtPt3Ch4Sect3Pillars(string propertyName)
		{
		  // Calculation
		  RulesInfo = "Pillar requirements";
		  int errorCode;
		  double localLambda0;
		  double localEtaP;
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Lambda0(1, mRuYacht_PillarType, out localLambda0, out localEtaP, out errorCode, messageLog);
		  mLambda0 = localLambda0;
		  mEtaP = localEtaP;

		  double localSigmaXmax = 0.0;
		  double localLampda = 0.0;
		  double localFmax = 0.0;
		  double localKappaPillar = 0.0;
		  double localPhiFL = 0.0;
		  double localSigmaKi = 0.0;

		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Lambda(1, mRuYacht_PillarType, mRy, mIsPillar,
                                                                mEModPillar, mKsPillar, mLsPillar.ValueInMeter,
                                                                mAeffPillar,
                                                                out localLampda, out localSigmaKi,
		                                                  out errorCode, messageLog);
		  mLambda = localLampda;
		  mSigmaKi = localSigmaKi;


		  // The slenderness from the previous call is passed on directly, so these limits depend
		  // on that call's result.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_SigmaxMax(1, mRuYacht_PillarType,
                                                                     localLampda, mRy, mRm, out localSigmaXmax,
                                                                     out localKappaPillar, out localPhiFL, out errorCode,
                                                                     messageLog);
		  mSigmaXmax = localSigmaXmax;
		  mPhiPillar = localPhiFL;
		  mKappaPillar = localKappaPillar;

		  double localSigmaX = 0.0;
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Sigmax(1, mFPillar, mAeffPillar, out localSigmaX, out errorCode, messageLog);
		  mSigmaX = localSigmaX;


		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Fmax(1, mRuYacht_PillarType, localLampda, mRy, mRm, mAeffPillar,
                                                              out localFmax, out errorCode, messageLog);
		  mFmax = localFmax;


		  double localMbMax = 0.0;
		  double localCki = 0.0;

		  // This call also returns phi, but only the local is updated; mPhiPillar keeps the value
		  // from the SigmaxMax call.
		  OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_2_Mbmax(1, mRuYacht_PillarType, mRy, mRm, mWsPillar, mIsPillar, mEModPillar, mLsPillar.ValueInMeter, mFPillar, mAeffPillar, mKsPillar,
                                                               out localMbMax, out localCki,out localPhiFL,
		                                                 out errorCode, messageLog);
		  mMbMax = localMbMax;
		  mCki = localCki;




		  return true;
		}
		#endregion 

		#endregion 

		#endregion

		#region 5.6.2.3 Laminate
		/// <summary>
		/// Fills FibreTable with one row per fibre enum value that has no row of the same Name yet.
		/// Existing rows, including edited values, are left unchanged.
		/// </summary>
		public void InitRuYachtPt3Ch5Sect6FibreTable()
		{
		  double localRho;
		  double localEParallel;
		  double localEPerpendicular;
		  double localG12;
		  double localNue;

		  localRho = 0.0;
		  localEParallel = 0.0;
		  localEPerpendicular = 0.0;
		  localG12 = 0.0;
		  localNue = 0.0;

		  int errorCode = 0;

		  foreach (RuYachtFibreTypeClass.ERuYachtFibreType eFibreType in Enum.GetValues(typeof(RuYachtFibreTypeClass.ERuYachtFibreType)))
		    {


		      // Matching is by the display Name of the fibre type, which stops a second row being
		      // added on repeated calls.
		      if (FibreTable.FirstOrDefault(p => p.Name == new RuYachtFibreTypeClass(eFibreType).Name) == null)
		        {
		          // Not found
		          // Init table

		          if (eFibreType.ToString().Contains("UserDefined"))
		            {
		              // Enum values whose name contains "UserDefined" get a row of zeros for the
		              // user to fill in.
		              FibreTable.Add(new FibreOrMatrixLine()
		                               {
		                                 Name = new RuYachtFibreTypeClass(eFibreType).Name,
		                                 Rho = 0,
		                                 EParallel = 0,
		                                 EPerpendicular = 0,
		                                 G12 = 0,
		                                 Nue = 0
		                               }
		                );
		            }
		          else
		            {

		              // Rule fibres get their density, moduli, G12 and Poisson value from the rule
		              // routine. When the routine returns false, no row is added, and a later call
		              // will try again.
		              if (OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_RuleFibres(1,
		                  (int)eFibreType,
		                out localRho,
		                out localEParallel,
		                out localEPerpendicular,
		                out localG12,
		                out localNue,
		                out errorCode, messageLog))
		                {
		                  FibreTable.Add(new FibreOrMatrixLine()
		                  {
		                    Name = new RuYachtFibreTypeClass(eFibreType).Name,
		                    Rho = localRho,
		                    EParallel = localEParallel,
		                    EPerpendicular = localEPerpendicular,
		                    G12 = localG12,
		                    Nue = localNue
		                  });
		                }
		            }

		        } 

		    }


		}

		#endregion


		#endregion
	}
}
