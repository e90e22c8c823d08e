/*
 * Checks one end-bracket data row, runs its rule checks through a rule client, and writes the
 * recommended values and statuses back onto the same row. Execute validates the inputs, clears old
 * results, checks the rule edition and works out the applied corrosion addition. It then calls
 * InvokeRule_EndBrackets_GrossWebThickness_OK, which sets inputs on a dynamic rule object and
 * reads its outputs. When an edge profile is given, Execute also looks the profile up and runs
 * edge stiffener height and slenderness rules. Any thrown exception ends the run, its message goes
 * to mInfo, and Execute returns false.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.ProfileWindows;
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
	public class EndBracketsCalc : BracketCalcBase
	{
		public override string TableName => "EndBrackets";

		/// <summary>
		/// The rule client stored here is read later by InvokeRule_EndBrackets_GrossWebThickness_OK
		/// through _ruleClient.Rules.
		/// </summary>
		public EndBracketsCalc(RuleInprocClient ruleClient)
		{
			CalcBase.Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
			this._ruleClient = ruleClient;
		}

		/// <summary>
		/// Returns true when every calculation step finished, and false when the row is not an
		/// EndBracketsRow or any step threw. Whether the bracket passes is stored separately in
		/// mStatus.
		/// </summary>
		public override bool Execute(System.Data.DataRow datarow)
		{
			CalcBase.Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
			GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.EndBracketsRow endBracketsRow = datarow as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.EndBracketsRow;
			if (endBracketsRow == null)
			{
				return false;
			}
			try
			{
				// Depth, Length and Thickness must be set and at least 1.0, and the corrosion
				// addition must be set and not negative. Each failed check throws, so the catch
				// block writes its message to mInfo.
				if (endBracketsRow.IsmDepthNull() || endBracketsRow.mDepth < 1.0)
				{
					throw new System.Exception("Check input: Depth");
				}
				if (endBracketsRow.IsmLengthNull() || endBracketsRow.mLength < 1.0)
				{
					throw new System.Exception("Check input: Length");
				}
				if (endBracketsRow.IsmThicknessNull() || endBracketsRow.mThickness < 1.0)
				{
					throw new System.Exception("Check input: Thickness");
				}
				if (endBracketsRow.IsmCorrAdditionInpNull() || endBracketsRow.mCorrAdditionInp < 0.0)
				{
					throw new System.Exception("Check input: Total corrosion addition");
				}
				// Results are cleared only after all four input checks have passed.
				CalcBase.ClearResults(endBracketsRow);
				int ruleEdition = Ship.ShipData.RuleEdition;
				// For an IsCSR_H ship, edition 202107 is below 202201 and throws. For any other
				// ship, 202107 passes and only earlier editions throw.
				if ((Ship.ShipData.IsCSR_H() && ruleEdition < 202201) || (ruleEdition < 202107 && !Ship.ShipData.IsCSR_H()))
				{
					throw new System.Exception("Rule revision not supported");
				}
				double materiaYieldlById = base.GetMateriaYieldlById(endBracketsRow.mMaterialId);
				bool withEdgeStiff = !endBracketsRow.IsmEdgeProfileNull() && !string.IsNullOrEmpty(endBracketsRow.mEdgeProfile);
				// IsCSR_H ships use the input corrosion addition as given. Other ships get a value
				// from the base class, computed from the plate thickness and the input addition.
				double appliedCorrAddition = 0.0;
				if (Ship.ShipData.IsCSR_H())
				{
					appliedCorrAddition = endBracketsRow.mCorrAdditionInp;
				}
				else
				{
					base.Invoke_GetAppliedCorrAdd_OK(endBracketsRow.mThickness, endBracketsRow.mCorrAdditionInp, out appliedCorrAddition);
				}
				endBracketsRow.mCorrAdditionApplied = appliedCorrAddition;
				// These are reset so that a row without an edge profile reports zero web and
				// flange corrosion.
				endBracketsRow.mTcWebUsed = 0.0;
				endBracketsRow.mTcFlangeUsed = 0.0;
				string ruleReference;
				string dbOnlb_status;
				double C;
				double t_b_net;
				double t_b_gross;
				string statusString;
				this.InvokeRule_EndBrackets_GrossWebThickness_OK(withEdgeStiff, endBracketsRow.mDepth, endBracketsRow.mLength, materiaYieldlById, appliedCorrAddition, endBracketsRow.mThickness, out ruleReference, out dbOnlb_status, out C, out t_b_net, out t_b_gross, out statusString);
				endBracketsRow.mSlendCoefficientCtb = C;
				endBracketsRow.mRec_tb_net = t_b_net;
				endBracketsRow.mRec_tb_gross = t_b_gross;
				endBracketsRow.mStatusProportions = statusString;
				// An empty or "OK" dbOnlb_status keeps the status from statusString. Any other
				// value replaces it.
				if (dbOnlb_status != "" && dbOnlb_status != "OK")
				{
					endBracketsRow.mStatusProportions = dbOnlb_status;
				}
				if (withEdgeStiff)
				{
					double materiaYieldlById2 = base.GetMateriaYieldlById(endBracketsRow.mEdgeMaterialId);
					// The profile text is parsed into identification data, and the full profile is
					// looked up from it. Its gross web height becomes the actual hw used by the
					// height rule.
					IdentificationData identificationData = IdentificationData.Parse(endBracketsRow.mEdgeProfile);
					StiffenerProfile profile = Library.GetProfile(identificationData);
					endBracketsRow.mActual_hw = profile.GrossWebHeightInMillimeter;
					double flangeThicknessInMillimeter = identificationData.FlangeThicknessInMillimeter;
					// RecalculateProperties runs before ResultsFromCalculation is read. For hollow
					// box profiles, the equivalent flange thickness replaces the parsed one. This
					// thickness is used only in the non-IsCSR_H corrosion split below.
					profile.RecalculateProperties();
					if (profile.Category == ProfileCategory.HollowBoxCategory)
					{
						flangeThicknessInMillimeter = profile.ResultsFromCalculation.EquivFlangeThickInMillimeter;
					}
					// Undefined, flat bar and bulb types are rejected. Every other type goes on to
					// the height and slenderness checks.
					StiffenerTypeEnum stiffenerType = PcUtils.GetStiffenerType((int)identificationData.ProfileType);
					switch (stiffenerType)
					{
					case StiffenerTypeEnum.Undefined:
					case StiffenerTypeEnum.FlatBar:
					case StiffenerTypeEnum.Bulb:
						throw new System.Exception("Check input: Stiffener type not supported.");
					default:
					{
						double webCorrAddition = 0.0;
						double flangeCorrAddition = 0.0;
						if (Ship.ShipData.IsCSR_H())
						{
							webCorrAddition = endBracketsRow.mCorrAdditionInp;
							flangeCorrAddition = endBracketsRow.mCorrAdditionInp;
						}
						else
						{
							base.Invoke_GetAppliedCorrAddForStiffener_OK(stiffenerType == StiffenerTypeEnum.TBar, identificationData.WebThicknessInMillimeter, flangeThicknessInMillimeter, endBracketsRow.mCorrAdditionInp, out webCorrAddition, out flangeCorrAddition);
						}
						// edgeStiffenerFlatbarOrBulb is passed as the negation of this value. A
						// type other than TBar or RolledAngles therefore passes true, even though
						// flat bars and bulbs were already rejected.
						bool withBracket = stiffenerType == StiffenerTypeEnum.TBar || stiffenerType == StiffenerTypeEnum.RolledAngles;
						string ruleReference2;
						double single_slend_gross_rc;
						double single_hw_net_rc;
						double single_hw_gross_rc;
						string statusString2;
						// The bracket corrosion addition and the stiffener flange value flangeCorrAddition are
						// passed here, not the web value webCorrAddition.
						this.InvokeRule_EdgeStiffener_hw_gross_OK(isTrippingBracket: false, isEndBracket: true, edgeStiffenerFlatbarOrBulb: !withBracket, endBracketsRow.mLength, materiaYieldlById2, endBracketsRow.mActual_hw, appliedCorrAddition, flangeCorrAddition, out ruleReference2, out single_slend_gross_rc, out single_hw_net_rc, out single_hw_gross_rc, out statusString2);
						endBracketsRow.mSlendCoefficientChw = single_slend_gross_rc;
						endBracketsRow.mRec_hw_net = single_hw_net_rc;
						endBracketsRow.mRec_hw_gross = single_hw_gross_rc;
						endBracketsRow.mStatus_hw = statusString2;
						double profileHeightInMillimeter = identificationData.ProfileHeightInMillimeter;
						double resStiffSsGross;
						double resStiffSwGross;
						double resStiffSfGross;
						double resStiffBf;
						double resStiffStf;
						string statusString3;
						// IsCSR_H ships use the CSR slenderness rule. Other ships use the general
						// rule, with all four option flags false.
						if (Ship.ShipData.IsCSR_H())
						{
							this.Invoke_StiffenerSlendernessRequirements_gross_RC_CSR_OK(stiffenerType, endBracketsRow.mThickness, profileHeightInMillimeter, identificationData.WebThicknessInMillimeter, identificationData.FlangeWidthInMillimeter, identificationData.FlangeThicknessInMillimeter, materiaYieldlById2, appliedCorrAddition, webCorrAddition, flangeCorrAddition, out resStiffSsGross, out resStiffSwGross, out resStiffSfGross, out resStiffBf, out resStiffStf, out statusString3);
						}
						else
						{
							bool option1 = false;
							bool option2 = false;
							bool option3 = false;
							bool option4 = false;
							this.Invoke_StiffenerSlendernessRequirements_gross_RC_OK(stiffenerType, option1, option2, option3, option4, endBracketsRow.mThickness, profileHeightInMillimeter, identificationData.WebThicknessInMillimeter, identificationData.FlangeWidthInMillimeter, identificationData.FlangeThicknessInMillimeter, materiaYieldlById2, appliedCorrAddition, webCorrAddition, flangeCorrAddition, out resStiffSsGross, out resStiffSwGross, out resStiffSfGross, out resStiffBf, out resStiffStf, out statusString3);
						}
						endBracketsRow.mResStfTwSlendGr = resStiffSwGross;
						endBracketsRow.mResStfTfSlendGr = resStiffStf;
						endBracketsRow.mResStfBf = resStiffBf;
						// Records the web and flange corrosion additions actually used by the
						// stiffener checks.
						endBracketsRow.mTcWebUsed = webCorrAddition;
						endBracketsRow.mTcFlangeUsed = flangeCorrAddition;
						endBracketsRow.mStatus_slenderness = statusString3;
						break;
					}
					}
				}
				// mStatus becomes false if any of the three statuses contains "NOT". They are
				// checked in order, and a null status is skipped.
				endBracketsRow.mStatus = true;
				if (!endBracketsRow.IsmStatusProportionsNull() && endBracketsRow.mStatusProportions.Contains("NOT"))
				{
					endBracketsRow.mStatus = false;
				}
				else if (!endBracketsRow.IsmStatus_hwNull() && endBracketsRow.mStatus_hw.Contains("NOT"))
				{
					endBracketsRow.mStatus = false;
				}
				else if (!endBracketsRow.IsmStatus_slendernessNull() && endBracketsRow.mStatus_slenderness.Contains("NOT"))
				{
					endBracketsRow.mStatus = false;
				}
				return true;
			}
			catch (System.Exception ex)
			{
				// Execute returns false after this, and mStatus is not set by the failed run.
				CalcBase.Log.ErrorFormat("Exception: {0}", ex);
				endBracketsRow.mInfo = ex.Message;
				System.Console.WriteLine(ex.ToString());
			}
			return false;
		}

		/// <summary>
		/// Copies the inputs onto the dynamic rule object and reads its results back. It always
		/// returns true. Because the members are bound at runtime, a missing member throws, and
		/// Execute's catch handles that.
		/// </summary>
		private bool InvokeRule_EndBrackets_GrossWebThickness_OK(bool withEdgeStiff, double d_b, double l_b, double R_eH, double t_c_applied, double t_b_actual, out string ruleReference, out string dbOnlb_status, out double C, out double t_b_net, out double t_b_gross, out string statusString)
		{
			dynamic rules = this._ruleClient.Rules.EndBrackets_GrossWebThickness_OK;
			rules.withEdgeStiff = withEdgeStiff;
			rules.d_b = d_b;
			rules.l_b = l_b;
			rules.R_eH = R_eH;
			rules.t_c_applied = t_c_applied;
			rules.t_b_actual = t_b_actual;
			if (Ship.ShipData.IsGALRETO())
			{
				// Set only for GALRETO ships; other ships leave isTcOverridden at whatever
				// the rule object holds.
				rules.isTcOverridden = false;
			}
			// Outputs are read only after every input has been assigned.
			C = rules.C;
			t_b_net = rules.t_b_net;
			t_b_gross = rules.t_b_gross;
			ruleReference = rules.ruleReference;
			statusString = rules.statusString;
			dbOnlb_status = rules.dbOnlb_status;
			return true;
		}
	}
}
