/*
 * Turns the model's keyed validation messages into report sections: out-of-range warnings,
 * overridden-default warnings, and errors from zero geometry input, negative input and
 * calculation. Each generator walks a key-to-message collection, and a switch sorts each message
 * into a component group by its parameter key. Groups that do not apply to the current
 * configuration are then dropped, and messages from the fatigue submodels are appended. Each
 * non-empty group is written by GenerateWarningList as a subheading plus a table into one of the
 * flow documents held by output. Error messages are also copied into DataModel.ErrorCollection as
 * they are reported.
 */
using GALDALOR.NMCP.Common.Win;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
  public partial class ResultGenerator
	{
		#region Private Methods
		/// <summary>
		/// Builds an empty four-column table with one row group. GridLength(double) uses
		/// device-independent pixel units, so the defaults give a width of 370 + 90 + 100 + 50 =
		/// 610. The table is added to the document before its columns are set up, so it is placed
		/// after whatever blocks doc already holds.
		/// </summary>
		private void CreateIntermediateResultTable(FlowDocument doc, Table tab, double col1Width = 370,
			double col2Width = 90, double col3Width = 100, double col4Width = 50)
		{
			doc.Blocks.Add(tab);
			// All four columns must exist before the Width assignments below, because indexing
			// Columns[3] on a table with fewer columns throws ArgumentOutOfRangeException.
			tab.Columns.Add(new TableColumn());
			tab.Columns.Add(new TableColumn());
			tab.Columns.Add(new TableColumn());
			tab.Columns.Add(new TableColumn());
			tab.RowGroups.Add(new TableRowGroup());
			tab.Columns[0].Width = new GridLength(col1Width);
			tab.Columns[1].Width = new GridLength(col2Width);
			tab.Columns[2].Width = new GridLength(col3Width);
			tab.Columns[3].Width = new GridLength(col4Width);

		}

		/// <summary>
		/// Produces the "Out of Range Warning(s)" section from model.GetErrors(). Messages are
		/// sorted into nine component groups plus five push-pull rod sub-lists. Groups made
		/// irrelevant by the configuration are cleared, and fatigue submodel messages are merged
		/// in. The section is written, and hasOutOfRangeWarning set, only when at least one counted
		/// group is non-empty.
		/// </summary>
		private void GenerateOutofRangeWarning()
		{
			List<string> generalAndPropellerOutofRangeWarningList = new List<string>();

			List<string> servoOutofRangeWarningList = new List<string>();

			List<string> servoCylinderAndClampingOutofRangeWarningList = new List<string>();

			List<string> bladeBoltOutofRangeWarningList = new List<string>();

			List<string> propellerHubAndBladeCarrierOutofRangeWarningList = new List<string>();

			List<string> crankPinOutofRangeWarningList = new List<string>();

			List<string> guideBlockAndRetainingWallOutofRangeWarningList = new List<string>();

			List<string> pushPullRodAndSleeveOutofRangeWarningList = new List<string>();

			List<string> iceClassInputOutofRangeWarningList = new List<string>();

			// These five lists hold messages for parts along the push-pull rod. They are never
			// written on their own; they are handed to GetPushPullRodList, whose result becomes
			// the push-pull rod group.
			List<string> ppLocatedOnSleeveWarningList = new List<string>();

			List<string> sleeveBucklingWarningList = new List<string>();

			List<string> intermediateBoltWarningList = new List<string>();

			List<string> sleeveThreadWarningList = new List<string>();

			List<string> conecntionWarningList = new List<string>();

			// Each entry's Key is a parameter name and its Value is the message text. Because the
			// cases compare against nameof, the keys must be the property names themselves. The
			// switch has no default, so a key with no matching case is silently left out of the
			// report.
			foreach (var v in model.GetErrors())
			{
				switch (v.Key)
				{
					case nameof(model.EnginePower):
					case nameof(model.PropellerSpeed):
					case nameof(model.Tho):
					case nameof(model.Nss):
					case nameof(model.SfMax):
					case nameof(model.SfHyd):
					case nameof(model.SfServo):
					case nameof(model.SfSs):
					case nameof(model.SfPitch):
					case nameof(model.SfHCdyn):
					case nameof(model.NumberOfBlades):
					case nameof(model.PropellerDiameterFacade):
					case nameof(model.C60):
					case nameof(model.Dfl):
					case nameof(model.Wblade):
					case nameof(model.HFlange):
					case nameof(model.Rgrav):
					case nameof(model.DeltaRatt):
					case nameof(model.CTHmax):
					case nameof(model.CFtmax):
					case nameof(model.EAR):
					case nameof(model.Vs):
						generalAndPropellerOutofRangeWarningList.Add(v.Value);
						break;
					// Any of these three messages is reported only while NhcDyn is positive. With
					// NhcDyn = 0, an out-of-range W or Mt is dropped along with NhcDyn's own
					// message.
					case nameof(model.NhcDyn):
					case nameof(model.W):
					case nameof(model.Mt):
						if (model.NhcDyn > 0)
						{
							generalAndPropellerOutofRangeWarningList.Add(v.Value);
						}
						break;
					// Npitch is reported only when Npitch > 0, so a zero value suppresses its own
					// out-of-range message.
					case nameof(model.Npitch):
						if (model.Npitch > 0)
						{
							generalAndPropellerOutofRangeWarningList.Add(v.Value);
						}
						break;
					case nameof(model.ServoDiameter):
					case nameof(model.DrodFwd):
					case nameof(model.DrodAft):
					case nameof(model.Pdes):
					case nameof(model.Poper):
					case nameof(model.Pnorm):
					case nameof(model.PD70):
					case nameof(model.PDMCR):
					case nameof(model.FC70):
						servoOutofRangeWarningList.Add(v.Value);
						break;
					// Both keys depend on Hubpress; with Hubpress false, their messages never
					// reach the servo group.
					case nameof(model.Pintpress):
					case nameof(model.Dcrdisk):
						//The two parameters will not be check when 'Pdm or d are unknown'
						//is checked .This has been determined after discussion with data model.
						if (model.Hubpress)
						{
							servoOutofRangeWarningList.Add(v.Value);
						}
						break;
					case nameof(model.TsCyl):
					case nameof(model.TsEnd):
					case nameof(model.Hcyl):
					case nameof(model.Kshape):
					case nameof(model.SigmaYCyl):
					case nameof(model.Ptest):
						servoCylinderAndClampingOutofRangeWarningList.Add(v.Value);
						break;
					case nameof(model.Dcblt):
					case nameof(model.Ncblt):
					case nameof(model.Kcblt):
					case nameof(model.SigmaYCblt):
					case nameof(model.Sigma0Cblt):
						//These parameters will not be check when 'None' is selected for this option.This has been determined after discussion with data model.
						if (model.IsClampingBoltsRelevant)
						{
							servoCylinderAndClampingOutofRangeWarningList.Add(v.Value);
						}
						break;
					case nameof(model.DbbShank):
					case nameof(model.NbbFwd):
					case nameof(model.NbbAft):
					case nameof(model.PCDbb):
					case nameof(model.Rtilt):
					case nameof(model.BetaMax):
					case nameof(model.BetaMean):
					case nameof(model.Ubb):
					case nameof(model.Mubb):
					case nameof(model.Kbb):
					case nameof(model.KsupMax):
					case nameof(model.KsupMean):
					case nameof(model.SigmaYBb):
					case nameof(model.Sigma0Bb):
					case nameof(model.DshPin):
					case nameof(model.DshPin_i):
					case nameof(model.NshPin):
					case nameof(model.PCDshPin):
					case nameof(model.SigmaY_ShPin):
						bladeBoltOutofRangeWarningList.Add(v.Value);
						break;
					case nameof(model.Pitchbb):
						//The pitch of blade bolts will be checked only when an user-specified value is selected for this option.This is determined after discussion with data model.
						if (model.SpecifyBoltThreadPitch)
						{
							bladeBoltOutofRangeWarningList.Add(v.Value);
						}
						break;
					// Tilt support messages count only for an ice class other than NoIceClass and
					// IceC. With either of those selected, they are dropped even when the value is
					// out of range.
					case nameof(model.KsupTiltFf):
					case nameof(model.KsupTiltFb):
					case nameof(model.KsupTiltFex):
						if (model.IceClass != IceClassEnum.NoIceClass && model.IceClass != IceClassEnum.IceC)
						{
							bladeBoltOutofRangeWarningList.Add(v.Value);
						}
						break;
					case nameof(model.Chcr):
					case nameof(model.Dblc):
					case nameof(model.Dblc_i):
					case nameof(model.Bblc):
					case nameof(model.Tblc):
					case nameof(model.Mublc):
					case nameof(model.Rablc):
					case nameof(model.SigmaY_blc):
					case nameof(model.SigmaU_blc):
						propellerHubAndBladeCarrierOutofRangeWarningList.Add(v.Value);
						break;
					case nameof(model.Rfblc):
						//Will only be checked when values specified by user are used in notch-location related stress calculation.This is judged by'NotchTypeBladeCarrier'.
						if (model.NotchTypeBladeCarrier != NotchTypeForGeometricalStressEnum.Other)
						{
							propellerHubAndBladeCarrierOutofRangeWarningList.Add(v.Value);
						}
						break;
					case nameof(model.Dcrp):
					case nameof(model.Hcrp):
					case nameof(model.HcrpRel):
					case nameof(model.Rcrp):
					case nameof(model.Rfcrp):
					case nameof(model.Racrp):
					case nameof(model.BetaCr):
					case nameof(model.PhiMcr):
					case nameof(model.SigmaYCrp):
					case nameof(model.SigmaUCrp):
						crankPinOutofRangeWarningList.Add(v.Value);
						break;
					// PhiMech reaches the crank pin group only when IsReliefValveForExternalLoad
					// is set.
					case nameof(model.PhiMech):
						if (model.IsReliefValveForExternalLoad)
						{
							crankPinOutofRangeWarningList.Add(v.Value);
						}
						break;
					case nameof(model.Bgb):
					case nameof(model.Hgb):
					case nameof(model.SigmaYGb):
					case nameof(model.Betagb):
					case nameof(model.Trw):
					case nameof(model.Hrw):
					case nameof(model.Hrwrel):
					case nameof(model.Rfrw):
					case nameof(model.Rarw):
					case nameof(model.Betarw):
					case nameof(model.SigmaY_rw):
					case nameof(model.SigmaU_rw):
						guideBlockAndRetainingWallOutofRangeWarningList.Add(v.Value);
						break;
					case nameof(model.Dpp):
					case nameof(model.Dipp):
					case nameof(model.DppMin):
					case nameof(model.DippMin):
					case nameof(model.SigmaYPp):
					case nameof(model.SigmaU_pp):
						pushPullRodAndSleeveOutofRangeWarningList.Add(v.Value);
						break;
					// Notch and sleeve geometry messages go to the sleeve sub-list, which reaches
					// the report only through GetPushPullRodList below.
					case nameof(model.Epp):
					case nameof(model.DnotchPp):
					case nameof(model.Dpps):
					case nameof(model.DinotchPp):
					case nameof(model.Rfpp):
					case nameof(model.Rapp):
						ppLocatedOnSleeveWarningList.Add(v.Value);
						break;
					case nameof(model.SigmaUSleeveNotch):
					case nameof(model.SigmaYSleeveNotch):
						//Will only be checked when notch_sleeve is selected (i.e.when node location is on sleeve) for 'Node Location of Fatigue Evaluation'
						//This is determined after discussion with Data model
						if (model.IsNodeLocationOnSleeve)
						{
							ppLocatedOnSleeveWarningList.Add(v.Value);
						}
						break;
					case nameof(model.DweldPp):
					case nameof(model.DiweldPp):
						sleeveBucklingWarningList.Add(v.Value);
						break;
					case nameof(model.Dpp_flbolt):
					case nameof(model.KppFlbolt):
					case nameof(model.SigmaY_pp_flbolt):
					case nameof(model.Sigma0PpFlbolt):
						intermediateBoltWarningList.Add(v.Value);
						break;
					case nameof(model.DoppThr):
					case nameof(model.DppThr):
					case nameof(model.DippThr):
					case nameof(model.LppThr):
					case nameof(model.SigmaYSleeve):
						sleeveThreadWarningList.Add(v.Value);
						break;
					case nameof(model.Dcross):
					case nameof(model.Tcross):
					case nameof(model.DppConn):
					case nameof(model.DiPpconn):
					case nameof(model.Ecross):
					case nameof(model.NuCross):
					case nameof(model.NuPp):
						conecntionWarningList.Add(v.Value);
						break;
					// These ice class inputs are collected unconditionally. The whole group is
					// cleared after the loop when no ice class is selected, so they only appear
					// when IceClassSelected is true.
					case nameof(model.C70):
					case nameof(model.C80):
					case nameof(model.E80):
					case nameof(model.RSFfFacade):
					case nameof(model.RSFbFacade):
					case nameof(model.BetaTiltFf):
					case nameof(model.BetaTiltFb):
					case nameof(model.BetaTiltFex):
					case nameof(model.AlphaIceFf):
					case nameof(model.AlphaIceFb):
					case nameof(model.AlphaIceFex):
					case nameof(model.Ff):
					case nameof(model.Fb):
					case nameof(model.Fexf):
					case nameof(model.Fexb):
					case nameof(model.SfIceDyn):
					case nameof(model.SfIceMax):
					case nameof(model.SfIceFex):
					case nameof(model.RSFexFacade):
					case nameof(model.RSFf):
					case nameof(model.RSFb):
					case nameof(model.RSFex):
					case nameof(model.Nice):
					case nameof(model.ThIce):
					case nameof(model.Pice):
					case nameof(model.PropellerDiamterRatio):
					case nameof(model.PhiIceMax):
					case nameof(model.PhiIceDyn):
						iceClassInputOutofRangeWarningList.Add(v.Value);
						break;
				}
			}

			// Clearing after sorting discards every servo cylinder and clamping bolt message at
			// once when the servo is not located in the hub. This includes messages already kept
			// by the IsClampingBoltsRelevant check.
			if (!model.IsServoLocatedInHub)
			{
				servoCylinderAndClampingOutofRangeWarningList.Clear();
			}

			if (!model.IceClassSelected)
			{
				iceClassInputOutofRangeWarningList.Clear();
			}

			// The push-pull rod list is replaced, not extended, by GetPushPullRodList's result.
			// That call receives the base group, the five sub-lists and the push-pull fatigue
			// model's errors. Any further message meant for this group must go through the call or
			// be added after it.
			pushPullRodAndSleeveOutofRangeWarningList = GetPushPullRodList(pushPullRodAndSleeveOutofRangeWarningList, ppLocatedOnSleeveWarningList, sleeveBucklingWarningList, intermediateBoltWarningList,
				sleeveThreadWarningList, conecntionWarningList, model.FatigueModelPushPullRod.GetErrors());

			// Blade carrier, crank pin and retaining wall fatigue submodels each contribute two
			// sets: their general errors and those for parameters related with Ni. Both are
			// appended after the base entries, so they are listed below them.
			propellerHubAndBladeCarrierOutofRangeWarningList.AddRange(model.FatigueModelBlc.GetErrors().Select(kvp => kvp.Value));
			propellerHubAndBladeCarrierOutofRangeWarningList.AddRange(model.FatigueModelBlc.GetErrorsForParametersRelatedWithNi().Select(kvp => kvp.Value));

			crankPinOutofRangeWarningList.AddRange(model.FatigueModelCrPin.GetErrors().Select(kvp => kvp.Value));
			crankPinOutofRangeWarningList.AddRange(model.FatigueModelCrPin.GetErrorsForParametersRelatedWithNi().Select(kvp => kvp.Value));

			guideBlockAndRetainingWallOutofRangeWarningList.AddRange(model.FatigueModelRw.GetErrors().Select(kvp => kvp.Value));
			guideBlockAndRetainingWallOutofRangeWarningList.AddRange(model.FatigueModelRw.GetErrorsForParametersRelatedWithNi().Select(kvp => kvp.Value));
			// Ni-related push-pull rod messages are added only when a notch or weld evaluation is
			// relevant and the push-pull rod itself is relevant.
			if (model.IsRelevantPpNotch || model.IsRelevantPpWeld)
			{
				if (model.IsPushPullRodRelevant)
				{
					pushPullRodAndSleeveOutofRangeWarningList.AddRange(model.FatigueModelPushPullRod.GetErrorsForParametersRelatedWithNi().Select(kvp => kvp.Value));
				}
			}

			// The section is written when any group has messages. The push-pull rod group counts
			// toward this only when IsPushPullRodRelevant is true.
			if (generalAndPropellerOutofRangeWarningList.Count != 0 || servoOutofRangeWarningList.Count != 0 || servoCylinderAndClampingOutofRangeWarningList.Count != 0 ||
				bladeBoltOutofRangeWarningList.Count != 0 || propellerHubAndBladeCarrierOutofRangeWarningList.Count != 0 ||
				crankPinOutofRangeWarningList.Count != 0 || guideBlockAndRetainingWallOutofRangeWarningList.Count != 0 ||
				((pushPullRodAndSleeveOutofRangeWarningList.Count != 0) && (model.IsPushPullRodRelevant)) || (iceClassInputOutofRangeWarningList.Count != 0))
			{
				// Set only when the section is written below; this method never sets it back to
				// false.
				hasOutOfRangeWarning = true;

				var doc = output.OutofRangeWarningDoc;
				// A blank line separates the section from content already in the out-of-range
				// document before the title is written.
				FlowDocumentReport.AppendLine(doc);
				FlowDocumentReport.WriteText(doc, "Out of Range Warning(s)", true, true);

				// The order of these calls fixes the order of component subsections in the report.
				// GenerateWarningList skips an empty list entirely, so a group with no messages
				// gets no subheading either.
				GenerateWarningList(doc, generalAndPropellerOutofRangeWarningList,
				" - General/Propeller Blade");

				GenerateWarningList(doc, servoOutofRangeWarningList,
				" - Servo");

				GenerateWarningList(doc, servoCylinderAndClampingOutofRangeWarningList,
				" - Servo Cylinder/Clamping Bolts");

				GenerateWarningList(doc, bladeBoltOutofRangeWarningList,
				" - Blade Bolts/Shear Pin");

				GenerateWarningList(doc, propellerHubAndBladeCarrierOutofRangeWarningList,
				" - Propeller Hub/Blade Carrier");

				GenerateWarningList(doc, crankPinOutofRangeWarningList,
				" - Crank Pin");

				GenerateWarningList(doc, guideBlockAndRetainingWallOutofRangeWarningList,
				" - Guide Block/Retaining Wall");

				GenerateWarningList(doc, pushPullRodAndSleeveOutofRangeWarningList,
				PushPullRodWarningHeard);

				GenerateWarningList(doc, iceClassInputOutofRangeWarningList,
				" - Ice Class Input");
			}
		}

		/// <summary>
		/// Writes one subsection: the description line, if any, then a fresh table from
		/// CreateWarningTable. An empty list writes nothing at all. A null or empty description
		/// writes just the table, which is how calculation errors appear without a subheading.
		/// </summary>
		private void GenerateWarningList(FlowDocument doc, List<string> warningList, string description)
		{
			if (warningList.Count > 0)
			{
				if (!string.IsNullOrEmpty(description))
				{
					FlowDocumentReport.WriteText(doc, description, false, false);
				}
				var table = new Table();
				CreateWarningTable(doc, table);
				foreach (var text in warningList)
				{
					// Each message becomes one row of two left-aligned cells, an empty first cell
					// and the message in the second; three messages give three rows.
					FlowDocumentReport.AddTableRow(table, new[] { string.Empty, text }, new String[] { "Left", "Left" });
				}
			}
		}

		/// <summary>
		/// Produces the "Override Default Value Warning(s)" section from
		/// model.GetOverrideDefaultValueWarning(). It uses the same grouping, configuration filters
		/// and layout as the out-of-range section, and sets hasOverrideDefaultValueWarning when the
		/// section is written.
		/// </summary>
		private void GenerateOverrideDefaultValueWarning()
		{
			List<string> generalAndPropellerOverrideDefaultValueWarningList = new List<string>();

			List<string> servoOverrideDefaultValueWarningList = new List<string>();

			List<string> servoCylinderAndClampingOverrideDefaultValueWarningList = new List<string>();

			List<string> bladeBoltOverrideDefaultValueWarningList = new List<string>();

			List<string> propellerHubAndBladeCarrierOverrideDefaultValueWarningList = new List<string>();

			List<string> crankPinOverrideDefaultValueWarningList = new List<string>();

			List<string> guideBlockAndRetainingWallOverrideDefaultValueWarningList = new List<string>();

			List<string> pushPullRodAndSleeveOverrideDefaultValueWarningList = new List<string>();

			List<string> iceClassInputOverrideDefaultValueWarningList = new List<string>();

			List<string> ppLocatedOnSleeveWarningList = new List<string>();

			List<string> sleeveBucklingWarningList = new List<string>();

			List<string> intermediateBoltWarningList = new List<string>();

			List<string> sleeveThreadWarningList = new List<string>();

			List<string> conecntionWarningList = new List<string>();

			// Keys here mix nameof values with literal labels such as "Sf_Max", "μbb" or
			// "E<sub>pp</sub>". A literal must match the emitted key character for character,
			// including symbols and spaces; otherwise the message falls through the switch and is
			// dropped.
			foreach (var v in model.GetOverrideDefaultValueWarning())
			{
				switch (v.Key)
				{
					case "NHCdyn":
					case nameof(model.Npitch):
					case "Sf_Max":
					case nameof(model.CTHmax):
					case nameof(model.CFtmax):
					case nameof(model.Wblade):
					case nameof(model.Nss):
					case "Sf_Hyd ": 
					case "Sf_servo": 
					case "Sf_Pitch":
					case "Sf_HCdyn":
					case "Sf_ss":
					case nameof(model.Rgrav):
					case "ΔRatt":
						generalAndPropellerOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case nameof(model.Hubpress):
					case nameof(model.Poper):
					case nameof(model.Pnorm):
					case nameof(model.Pdes):
						servoOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case nameof(model.Kshape):
					case nameof(model.Ptest):
					case "Servo Cylinder Material":
						servoCylinderAndClampingOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case nameof(model.Dcblt):
					case nameof(model.Kcblt):
						//The two parameters will not be check when 'None' is selected for this option.This has been determined after discussion with data model.
						if (model.IsClampingBoltsRelevant)
						{
							servoCylinderAndClampingOverrideDefaultValueWarningList.Add(v.Value);
						}
						break;
					case nameof(model.Ubb):
					case "μbb":
					case nameof(model.Kbb):
					case "Ksup_max":
					case nameof(model.Rtilt):
					case "βmean":
					case "βmax":
					case "Thread Type of Blade Bolt":
					case "Ksup_mean":
					case "Dbb_shank":
						bladeBoltOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case nameof(model.Pitchbb):
						//The pitch of blade bolts will be checked only when an user-specified value is selected for this option.This is determined after discussion with data model.
						if (model.SpecifyBoltThreadPitch)
						{
							bladeBoltOverrideDefaultValueWarningList.Add(v.Value);
						}
						break;
					// Same ice class rule as for the out-of-range tilt support keys: these
					// messages are dropped for NoIceClass and IceC.
					case "Ksup_tilt_Ff":
					case "Ksup_tilt_Fb":
					case "Ksup_tilt_Fex":
						if (model.IceClass != IceClassEnum.NoIceClass && model.IceClass != IceClassEnum.IceC)
						{
							bladeBoltOverrideDefaultValueWarningList.Add(v.Value);
						}
						break;
					case nameof(model.Bblc):
					case nameof(model.Chcr):
					case "μblc":
					case "Hub Material":
					case "Notch Location":
						propellerHubAndBladeCarrierOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case "βcr":
					case "φss":
					case nameof(model.HcrpRel):
					case "φMCR":
						crankPinOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case "βgb":
					case "βrw":
					case nameof(model.Hgb):
					case nameof(model.Hrw):
					case "Hrw_rel":
						guideBlockAndRetainingWallOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case "μpp":
					case "Ssf":
					case "E<sub>pp</sub>":
						pushPullRodAndSleeveOverrideDefaultValueWarningList.Add(v.Value);
						break;
					case "Dinotch_pp":
						ppLocatedOnSleeveWarningList.Add(v.Value);
						break;
					case "Dweld_pp":
					case "Diweld_pp":
						sleeveBucklingWarningList.Add(v.Value);
						break;
					case "σ0_pp_flbolt":
					case nameof(model.Dpp_flbolt):
					case "Kpp_flbolt":
						intermediateBoltWarningList.Add(v.Value);
						break;
					case "Dopp_thr":
					case "Dipp_thr":
					case "σy_sleeve":
						sleeveThreadWarningList.Add(v.Value);
						break;
					case nameof(model.Ecross):
					case "νCross":
					case "νpp":
					case "Dppconn":
					case "Dippconn":
						conecntionWarningList.Add(v.Value);
						break;
					case "rFf":
					case "rFb":
					case "Thice":
					case nameof(model.Pice):
					case nameof(model.Fexf):
					case nameof(model.Fexb):
					case nameof(model.RSFex):
					case "rFex":
					case nameof(model.Nice):
					case "Sf_ice_dyn":
					case "Sf_ice_max":
					case "Sf_ice_fex":
					case nameof(model.Ff):
					case nameof(model.Fb):
					case "φicemax":
					case "φicedyn":
						iceClassInputOverrideDefaultValueWarningList.Add(v.Value);
							break;
				}
			}

			// Same configuration filters as the out-of-range pass, applied after all keys have
			// been sorted.
			if (!model.IsServoLocatedInHub)
			{
				servoCylinderAndClampingOverrideDefaultValueWarningList.Clear();
			}

			if (!model.IceClassSelected)
			{
				iceClassInputOverrideDefaultValueWarningList.Clear();
			}

			// As before, the push-pull group is rebuilt by GetPushPullRodList, this time fed with
			// the push-pull fatigue model's override warnings.
			pushPullRodAndSleeveOverrideDefaultValueWarningList = GetPushPullRodList(pushPullRodAndSleeveOverrideDefaultValueWarningList, ppLocatedOnSleeveWarningList, 
				sleeveBucklingWarningList, intermediateBoltWarningList, sleeveThreadWarningList, conecntionWarningList, model.FatigueModelPushPullRod.GetOverrideDefaultValueWarning());

			// Each fatigue submodel contributes one set of override warnings here; this pass has
			// no Ni-related counterpart.
			propellerHubAndBladeCarrierOverrideDefaultValueWarningList.AddRange(model.FatigueModelBlc.GetOverrideDefaultValueWarning().Select(kvp => kvp.Value));

			crankPinOverrideDefaultValueWarningList.AddRange(model.FatigueModelCrPin.GetOverrideDefaultValueWarning().Select(kvp => kvp.Value));

			guideBlockAndRetainingWallOverrideDefaultValueWarningList.AddRange(model.FatigueModelRw.GetOverrideDefaultValueWarning().Select(kvp => kvp.Value));

			// Same trigger rule as the out-of-range section: push-pull messages count only when
			// the push-pull rod is relevant.
			if (generalAndPropellerOverrideDefaultValueWarningList.Count != 0 || servoOverrideDefaultValueWarningList.Count != 0 || 
				servoCylinderAndClampingOverrideDefaultValueWarningList.Count != 0 ||
				bladeBoltOverrideDefaultValueWarningList.Count != 0 || propellerHubAndBladeCarrierOverrideDefaultValueWarningList.Count != 0
				|| crankPinOverrideDefaultValueWarningList.Count != 0 || guideBlockAndRetainingWallOverrideDefaultValueWarningList.Count != 0
				|| ((pushPullRodAndSleeveOverrideDefaultValueWarningList.Count != 0) && (model.IsPushPullRodRelevant))
				|| (iceClassInputOverrideDefaultValueWarningList.Count != 0))
			{
				hasOverrideDefaultValueWarning = true;

				var doc = output.OverrideDefaultValueWarningDoc;
				FlowDocumentReport.AppendLine(doc);
				FlowDocumentReport.WriteText(doc, "Override Default Value Warning(s)", true, true);

				GenerateWarningList(doc, generalAndPropellerOverrideDefaultValueWarningList, 
					" - General/Propeller Blade");

				GenerateWarningList(doc, servoOverrideDefaultValueWarningList, 
					" - Servo");

				GenerateWarningList(doc, servoCylinderAndClampingOverrideDefaultValueWarningList, 
					" - Servo Cylinder/Clamping Bolts");

				GenerateWarningList(doc, bladeBoltOverrideDefaultValueWarningList, 
					" - Blade Bolts/Shear Pin");

				GenerateWarningList(doc, propellerHubAndBladeCarrierOverrideDefaultValueWarningList, 
					" - Propeller Hub/Blade Carrier");

				GenerateWarningList(doc, crankPinOverrideDefaultValueWarningList, 
					" - Crank Pin");

				GenerateWarningList(doc, guideBlockAndRetainingWallOverrideDefaultValueWarningList, 
					" - Guide Block/Retaining Wall");

				GenerateWarningList(doc, pushPullRodAndSleeveOverrideDefaultValueWarningList, 
					PushPullRodWarningHeard);

				GenerateWarningList(doc, iceClassInputOverrideDefaultValueWarningList, 
					" - Ice Class Input");

			}
		}

		/// <summary>
		/// Writes the "Error(s)" part of output.ErrorWarningDoc. A single header is written if any
		/// of the three error sources has entries. Then come the zero geometry, negative input and
		/// calculation error blocks, in that order. The header check has to come first, because
		/// each block writes only its own heading.
		/// </summary>
		private void GenerateErrorWarning()
		{
			var doc = output.ErrorWarningDoc;
			// When all three sources are empty, nothing is written, not even the separating blank
			// line.
			if (model.GetZeroGeometryInputError().Keys.Count != 0 || model.GetNegativeInputError().Keys.Count != 0 || DataModel.CalculationErrorCollection.Count != 0)
			{
				FlowDocumentReport.AppendLine(doc);
				FlowDocumentReport.WriteText(doc, "Error(s)", true, true);
			}
			if (model.GetZeroGeometryInputError().Keys.Count != 0)
			{
				GenerateZeroGeometryInputError(doc);
			}

			if (model.GetNegativeInputError().Keys.Count != 0)
			{
				GenerateNegativeValueError(doc);
			}

			if (DataModel.CalculationErrorCollection.Count != 0)
			{
				GenerateCalculationError(doc);
				// Calculation errors are copied into ErrorCollection after being written. Zero
				// geometry messages are copied inside GenerateZeroGeometryInputError instead.
				DataModel.ErrorCollection.AddRange(DataModel.CalculationErrorCollection);
			}
		}

		/// <summary>
		/// Writes a "Calculation Error" heading, then all calculation messages in one table.
		/// Passing string.Empty as the description means no extra subheading line.
		/// </summary>
		private void GenerateCalculationError(FlowDocument doc)
		{
			FlowDocumentReport.WriteText(doc, "Calculation Error", true, false);

			GenerateWarningList(doc, DataModel.CalculationErrorCollection, string.Empty);
		}

		/// <summary>
		/// Sorts model.GetZeroGeometryInputError() into the same component groups as the warnings
		/// and applies the servo and ice class filters. A "Zero Geometry Input Error" block is
		/// written only when a counted group is non-empty. The filtered messages are then appended
		/// to DataModel.ErrorCollection group by group, in report order.
		/// </summary>
		private void GenerateZeroGeometryInputError(FlowDocument doc)
		{
			List<string> generalAndPropellerInputErrorList = new List<string>();

			List<string> servoInputErrorList = new List<string>();

			List<string> servoCylinderAndClampingInputErrorList = new List<string>();

			List<string> bladeBoltInputErrorList = new List<string>();

			List<string> propellerHubAndBladeCarrierInputErrorList = new List<string>();

			List<string> crankPinInputErrorList = new List<string>();

			List<string> guideBlockAndRetainingWallInputErrorList = new List<string>();

			List<string> pushPullRodAndSleeveInputErrorList = new List<string>();

			List<string> iceClassInputInputErrorList = new List<string>();

			List<string> ppLocatedOnSleeveInputErrorList = new List<string>();

			List<string> sleeveBucklingInputErrorList = new List<string>();

			List<string> intermediateBoltInputErrorList = new List<string>();

			List<string> sleeveThreadInputErrorList = new List<string>();

			List<string> conecntionInputErrorList = new List<string>();

			// Keys mix nameof values with literal labels such as "DCrDisk", "Dflange" or
			// "Lpp_buckl". A key with no matching case is dropped.
			foreach (var v in model.GetZeroGeometryInputError())
			{
				switch (v.Key)
				{
					case nameof(model.Dp):
					case "Z":
					case nameof(model.C60):
					case "Dflange":
						generalAndPropellerInputErrorList.Add(v.Value);
						break;
					case "DCrDisk":
					case "Dservo":
						servoInputErrorList.Add(v.Value);
						break;
					case "Ts_cyl":
					case "Ts_end":
					case nameof(model.Hcyl):
						servoCylinderAndClampingInputErrorList.Add(v.Value);
						break;
					case nameof(model.Dcblt):
						//This parameter will not be check when 'None' is selected for this option.This has been determined after discussion with data model.
						if (model.IsClampingBoltsRelevant)
						{
							servoCylinderAndClampingInputErrorList.Add(v.Value);
						}
						break;
					case "DShPin":
					case nameof(model.PCDbb):
					case "Dbb_shank":
						bladeBoltInputErrorList.Add(v.Value);
						break;
					case nameof(model.Dblc):
					case nameof(model.Bblc):
					case nameof(model.Tblc):
					case "Diblc":
						propellerHubAndBladeCarrierInputErrorList.Add(v.Value);
						break;
					case nameof(model.Rfblc):
						//Will only be checked when values specified by user are used in notch-location related stress calculation.This is judged by'NotchTypeBladeCarrier'.
						if (model.NotchTypeBladeCarrier != NotchTypeForGeometricalStressEnum.Other)
						{
							propellerHubAndBladeCarrierInputErrorList.Add(v.Value);
						}
						break;
					case nameof(model.Dcrp):
					case nameof(model.Hcrp):
					case nameof(model.Rcrp):
					case nameof(model.Rfcrp):
						crankPinInputErrorList.Add(v.Value);
						break;
					case nameof(model.Bgb):
					case nameof(model.Hgb):
					case nameof(model.Trw):
					case nameof(model.Hrw):
					case nameof(model.Rfrw):
						guideBlockAndRetainingWallInputErrorList.Add(v.Value);
						break;
					case nameof(model.Dpp):
					case "Dpp_min":
					case "Lpp_buckl":
						pushPullRodAndSleeveInputErrorList.Add(v.Value);
						break;
					case "Rfpp":
					case nameof(model.Dpps):
					case "Dnotch_pp":
						ppLocatedOnSleeveInputErrorList.Add(v.Value);
						break;
					case "Dweld_pp":
						sleeveBucklingInputErrorList.Add(v.Value);
						break;
					case nameof(model.Dpp_flbolt):
						intermediateBoltInputErrorList.Add(v.Value);
						break;
					case "Dpp_thr":
					case "Lpp_thr":
					case "Dopp_thr":
						sleeveThreadInputErrorList.Add(v.Value);
						break;
					case "Dppconn":
					case nameof(model.Dcross):
					case nameof(model.Tcross):
						conecntionInputErrorList.Add(v.Value);
						break;
					case nameof(model.C70):
					case nameof(model.C80):
						iceClassInputInputErrorList.Add(v.Value);
						break;
				}
			}

			if (!model.IsServoLocatedInHub)
			{
				servoCylinderAndClampingInputErrorList.Clear();
			}

			if (!model.IceClassSelected)
			{
				iceClassInputInputErrorList.Clear();
			}

			// Null is passed where the other two passes give fatigue-model messages; the base list
			// and the five sub-lists are passed as usual.
			pushPullRodAndSleeveInputErrorList = GetPushPullRodList(pushPullRodAndSleeveInputErrorList, ppLocatedOnSleeveInputErrorList, sleeveBucklingInputErrorList, intermediateBoltInputErrorList,
				sleeveThreadInputErrorList, conecntionInputErrorList, null);

			if (generalAndPropellerInputErrorList.Count != 0 || servoInputErrorList.Count != 0 || servoCylinderAndClampingInputErrorList.Count != 0 ||
				bladeBoltInputErrorList.Count != 0 || propellerHubAndBladeCarrierInputErrorList.Count != 0 || crankPinInputErrorList.Count != 0 ||
				guideBlockAndRetainingWallInputErrorList.Count != 0 || ((pushPullRodAndSleeveInputErrorList.Count != 0) && (model.IsPushPullRodRelevant))
				|| (iceClassInputInputErrorList.Count != 0))
			{
				// The block heading comes first; each subsection below is skipped when its list is
				// empty.
				FlowDocumentReport.WriteText(doc, "Zero Geometry Input Error", true, false);

				GenerateWarningList(doc, generalAndPropellerInputErrorList,
				" - General/Propeller Blade");

				GenerateWarningList(doc, servoInputErrorList,
				" - Servo");

				GenerateWarningList(doc, servoCylinderAndClampingInputErrorList,
				" - Servo Cylinder/Clamping Bolts");

				GenerateWarningList(doc, bladeBoltInputErrorList,
				" - Blade Bolts/Shear Pin");

				GenerateWarningList(doc, propellerHubAndBladeCarrierInputErrorList,
				" - Propeller Hub/Blade Carrier");

				GenerateWarningList(doc, crankPinInputErrorList,
				" - Crank Pin");

				GenerateWarningList(doc, guideBlockAndRetainingWallInputErrorList,
				" - Guide Block/Retaining Wall");

				GenerateWarningList(doc, pushPullRodAndSleeveInputErrorList,
				PushPullRodWarningHeard);

				GenerateWarningList(doc, iceClassInputInputErrorList,
				" - Ice Class Input");

				// Copying happens only inside this branch, so when the block is not written, no
				// zero geometry message reaches ErrorCollection.
				DataModel.ErrorCollection.AddRange(generalAndPropellerInputErrorList);

				DataModel.ErrorCollection.AddRange(servoInputErrorList);

				DataModel.ErrorCollection.AddRange(servoCylinderAndClampingInputErrorList);

				DataModel.ErrorCollection.AddRange(bladeBoltInputErrorList);

				DataModel.ErrorCollection.AddRange(propellerHubAndBladeCarrierInputErrorList);

				DataModel.ErrorCollection.AddRange(crankPinInputErrorList);

				DataModel.ErrorCollection.AddRange(guideBlockAndRetainingWallInputErrorList);

				DataModel.ErrorCollection.AddRange(pushPullRodAndSleeveInputErrorList);

				DataModel.ErrorCollection.AddRange(iceClassInputInputErrorList);
			}
		}
		#endregion
	}
}
