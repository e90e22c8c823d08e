/*
 * Fills two parts of a gear-pair rating report: per-load-case safety factor arrays and a
 * contact-stress table in a FlowDocument. UpdateSafetyFactors copies pinion (index 0) and wheel
 * (index 1) safety factors for the 1-based load case iLc from _output into _safetyFactorH,
 * _safetyFactorF and _safetyFactorSubSurface. For load case 1, positive simplified ice-class
 * values can replace those entries. OutputWorstContactCase builds one table: influence factors
 * (different sets for cylindrical and other gears), contact stresses, safety factors, damage
 * ratios and warning rows. Its argument i chooses between the simplified ice-class results (i > 1)
 * and the per-load-case results.
 */
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

#pragma warning disable IDE0017
#pragma warning disable IDE1006
#pragma warning disable IDE0044, CA1861, CA1829

namespace GALDALOR.NMCP.GearRating.Win;

public partial class ucFull : TabPageBaseClass
{
	/// <summary>
	/// iLc is 1-based, so load case 1 reads LoadCaseResults[0]. Every array entry is overwritten on
	/// each call, so nothing carries over from an earlier load case. Any later reader of the three
	/// arrays sees only the most recent call.
	/// </summary>
	private void UpdateSafetyFactors(int iLc)
	{
		// The six assignments below set the defaults from the regular per-load-case results. The
		// ice-class block after them may lower individual entries.
		_safetyFactorH[0] = _output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorH;
		_safetyFactorH[1] = _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorH;

		_safetyFactorF[0] = _output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorF;
		_safetyFactorF[1] = _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorF;

		_safetyFactorSubSurface[0] = _output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorSubsurf;
		_safetyFactorSubSurface[1] = _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorSubsurf;

		// Each check below keeps the smaller of the regular and the simplified value, but only
		// when the simplified value is positive. A simplified value of zero or less leaves the
		// regular result in place.
		if (_output.BeSimplifiedWithIceClass && iLc == 1) // Simplified only for the nominal Load Case.
		{
			// Worked example: pinion SafetyFactorH 1.40 and simplified 1.20 gives 1.20. With a
			// simplified value of 0, the test fails and 1.40 stays. With a simplified value of
			// 1.50, the first test fails and 1.40 stays.
			if (_output.LoadCaseResults[0].PinionResults.SafetyFactorH > _output.SafetyFactorHIceClassSimple[0] &&
			    _output.SafetyFactorHIceClassSimple[0] > 0)
			{
				_safetyFactorH[0] = _output.SafetyFactorHIceClassSimple[0];
			}

			if (_output.LoadCaseResults[0].WheelResults.SafetyFactorH > _output.SafetyFactorHIceClassSimple[1] &&
			    _output.SafetyFactorHIceClassSimple[1] > 0)
			{
				_safetyFactorH[1] = _output.SafetyFactorHIceClassSimple[1];
			}

			if (_output.LoadCaseResults[0].PinionResults.SafetyFactorF > _output.SafetyFactorFIceClassSimple[0] &&
			    _output.SafetyFactorFIceClassSimple[0] > 0)
			{
				_safetyFactorF[0] = _output.SafetyFactorFIceClassSimple[0];
			}

			if (_output.LoadCaseResults[0].WheelResults.SafetyFactorF > _output.SafetyFactorFIceClassSimple[1] &&
			    _output.SafetyFactorFIceClassSimple[1] > 0)
			{
				_safetyFactorF[1] = _output.SafetyFactorFIceClassSimple[1];
			}

			if (_output.LoadCaseResults[0].PinionResults.SafetyFactorSubsurf >
			    _output.SafetyFactorSubsurfIceClassSimple[0] &&
			    _output.SafetyFactorSubsurfIceClassSimple[0] > 0)
			{
				_safetyFactorSubSurface[0] = _output.SafetyFactorSubsurfIceClassSimple[0];
			}

			if (_output.LoadCaseResults[0].WheelResults.SafetyFactorSubsurf >
			    _output.SafetyFactorSubsurfIceClassSimple[1] &&
			    _output.SafetyFactorSubsurfIceClassSimple[1] > 0)
			{
				_safetyFactorSubSurface[1] = _output.SafetyFactorSubsurfIceClassSimple[1];
			}
		}
	}

	/// <summary>
	/// iLc is the 1-based load case that feeds the per-load-case rows. When i &gt; 1, the life
	/// factor, stress, permissible stress, safety factor and damage ratio rows come from the
	/// simplified ice-class arrays instead. The other rows still come from iLc or from
	/// load-case-independent output values. Value rows follow a five-cell layout: label, pinion
	/// value, middle cell, wheel value, unit.
	/// </summary>
	private void OutputWorstContactCase(FlowDocument doc, int iLc, int i)
	{
		// 1.1. Factors for contact stresses Table

		var tblContactFactors = AddTable(doc);

		// The load data for the same load case is handed on, together with i, to the routine that
		// writes the KA and NL rows.
		var loadInput = _data.GetLoadData(iLc);

		// This section title and the "Contact stresses" title further down are added with the same
		// arguments (14, true). The two headings are therefore formatted alike.
		FlowDocumentReport.AddTableRow(tblContactFactors, new[] {"Factors for contact stresses"}, 14, true);

		FlowDocumentReport.AddTableRow(
			tblContactFactors,
			new[] {"The results are based on:"});

		//  Add(KA and NL) Table rows
		GetKAandNLToDoc(loadInput, tblContactFactors, i);

		// Get factors
		if (_output.IsCylGear)
		{
			// The inner single-contact zone factor has separate pinion and wheel values, so it
			// fills both value cells. The middle cell stays blank.
			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Zone factor for inner point of single pair contact, Z", "B,D", FontVariants.Subscript),
			                               new Paragraph(new Run(_output.Z_BD_factor[0].ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_BD_factor[1].ToString("F3"))),
			                               new Paragraph(new Run("-")));

			// A single value shared by the pair goes in the middle cell, with both gear cells left
			// blank. The same pattern is used for Z_E, Z_ε, Z_β, Z_M and Z_K.
			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Zone factor for pitch point, Z", "H", FontVariants.Subscript),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_H_factor.ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("-")));

			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Elasticity factor, Z", "E", FontVariants.Subscript),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_E_factor.ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("-")));

			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Contact ratio factor, Z", "ε", FontVariants.Subscript),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_epsilon_factor.ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("-")));

			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Helix angle factor, Z", "β", FontVariants.Subscript),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_beta_factor.ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("-")));
		}
		else
		{
			// Non-cylindrical gears get the mid-zone factor and the bevel gear factor in place of
			// the zone, contact ratio and helix angle rows.
			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Mid-zone factor, Z", "M", FontVariants.Subscript),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_M_factor.ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("-")));

			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Elasticity factor, Z", "E", FontVariants.Subscript),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_E_factor.ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("-")));


			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Bevel gear factor, Z", "K", FontVariants.Subscript),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(_output.Z_K_factor.ToString("F3"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("-")));

			// Only this factor is read per load case, from LoadCaseResults[iLc - 1]. The other
			// shared factors in this block do not depend on iLc.
			if (_output.IsISO10300)
			{
				FlowDocumentReport.AddTableRow(tblContactFactors,
				                               FlowDocumentReport.AddTypographySymbol("Load sharing factor factor, Z", "LS", FontVariants.Subscript),
				                               new Paragraph(new Run("")),
				                               new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Z_LS_factor.ToString("F3"))),
				                               new Paragraph(new Run("")),
				                               new Paragraph(new Run("-")));
			}
		}


		// The life factor switches sources on i, like the stress rows below. The lubrication and
		// roughness rows that follow always use the same pair-level arrays whatever i or iLc is.
		var z_n = i > 1 ? _output.ZnFactorIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.SetZ_N_factor;
		var z_nw = i > 1 ? _output.ZnFactorIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.SetZ_N_factor;

		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Life factor, Z", "N", FontVariants.Subscript),
		                               new Paragraph(new Run(z_n.ToString("F3"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(z_nw.ToString("F3"))),
		                               new Paragraph(new Run("-")));

		// Z_L and Z_R are indexed only by gear (0 pinion, 1 wheel). Z_V, Z_W and Z_X are taken
		// from the selected load case.
		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Lubrication factor, Z", "L", FontVariants.Subscript),
		                               new Paragraph(new Run(_output.Z_L_factor[0].ToString("F3"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(_output.Z_L_factor[1].ToString("F3"))),
		                               new Paragraph(new Run("-")));

		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Speed factor, Z_v", "", FontVariants.Normal),
		                               new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Z_V_factor.ToString("F3"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Z_V_factor.ToString("F3"))),
		                               new Paragraph(new Run("-")));

		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Roughness factor, Z_R", "", FontVariants.Normal),
		                               new Paragraph(new Run(_output.Z_R_factor[0].ToString("F3"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(_output.Z_R_factor[1].ToString("F3"))),
		                               new Paragraph(new Run("-")));

		// The work hardening values are kept in locals because they are needed twice: for the row
		// and for the wear check just after it.
		var z_w = _output.LoadCaseResults[iLc - 1].PinionResults.Z_W_factor;
		var z_ww = _output.LoadCaseResults[iLc - 1].WheelResults.Z_W_factor;

		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Work hardening factor, Z_W", "", FontVariants.Normal),
		                               new Paragraph(new Run(z_w.ToString("F3"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(z_ww.ToString("F3"))),
		                               new Paragraph(new Run("-")));

		// The warning row appears when either gear's value is below 1. For example, 0.98 for the
		// pinion and 1.00 for the wheel still triggers it. The displayed values are not changed;
		// only the warning text refers to 1.0.
		if (z_w < 1 || z_ww < 1)
		{
			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               new[] {FlowDocumentReport.AddTypographySymbol("WARNING! Z", "W", FontVariants.Subscript,
			                                                                      "< 1 indicates a potential wear problem! (Z", "W", FontVariants.Subscript,
			                                                                      " = 1.0 used in calculation)")}, 13, true, false);
		}

		// The size factor is per gear and per load case, like the speed and work hardening
		// factors.
		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Size factor, Z", "X", FontVariants.Subscript),
		                               new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Z_X_factor.ToString("F3"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Z_X_factor.ToString("F3"))),
		                               new Paragraph(new Run("-")));

		// The depth-to-550 HV notes can appear only when the load case flags the limit as
		// exceeded. Each gear is then checked on its own against one third of its top land
		// thickness.
		if (_output.LoadCaseResults[iLc - 1].IsOutTheLimitDepthTo550Hv)
		{
			// Worked example: S_an[0] = 1.5 mm gives a limit of 0.5 mm. A pinion max depth of 0.6
			// mm adds the two note rows; 0.5 mm does not, because the comparison is strict.
			if (_data.PDepthTo550HVmax > _output.S_an[0] / 3.0)
			{
				FlowDocumentReport.AddTableRow(tblContactFactors, new[] {"NB! For the pinion, the max. depth to 550 HV should not exceed 1/3 of " +
				                                                         "the top land thickness, San, (San/3 = " + Utilities.Double2String(_output.S_an[0] / 3.0) + " mm)"}, 13, true);

				FlowDocumentReport.AddTableRow(tblContactFactors, new[] {"unless adequate tip relief is applied!"}, 13, true);
			}

			if (_data.WDepthTo550HVmax > _output.S_an[1] / 3.0)
			{
				FlowDocumentReport.AddTableRow(tblContactFactors, new[] {"NB! For the wheel, the max. depth to 550 HV should not exceed 1/3 of " +
				                                                         "the top land thickness, San, (San/3 = " + Utilities.Double2String(_output.S_an[1] / 3.0) + " mm)"}, 13, true);

				FlowDocumentReport.AddTableRow(tblContactFactors, new[] {"unless adequate tip relief is applied!"}, 13, true);
			}
		}

		// 2.3. Contact stresses

		FlowDocumentReport.AddTableRow(tblContactFactors, new[] {"Contact stresses"}, 14, true);

		//General rows...
		var contactStressesP = i > 1 ? _output.SigmaHIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.SigmaH;
		// All six values below switch sources on i together, so stress, permissible stress and
		// safety factor in this section always come from the same source.
		var contactStressesW = i > 1 ? _output.SigmaHIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.SigmaH;

		// The permissible stresses are compared with the calculated stresses at the end to decide
		// the stress warning.
		var cPermissibleP = i > 1 ? _output.SigmaHPermissibleIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.Sigma_HP;
		var cPermissibleW = i > 1 ? _output.SigmaHPermissibleIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.Sigma_HP;
		var cSetSafetyFactorP = i > 1 ? _output.SafetyFactorHIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorH;
		var cSetSafetyFactorW = i > 1 ? _output.SafetyFactorHIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorH;


		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Calculated contact stress, σ", "H", FontVariants.Subscript),
		                               new Paragraph(new Run(contactStressesP.ToString("F1"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(contactStressesW.ToString("F1"))),
		                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Permissible contact stress, σ", "HP", FontVariants.Subscript),
		                               new Paragraph(new Run(cPermissibleP.ToString("F1"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(cPermissibleW.ToString("F1"))),
		                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

		// The required safety factor is a single input value shown in the middle cell. It is the
		// threshold for the safety factor warning at the end.
		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Required safety factor, S", "H", FontVariants.Subscript),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(_data.Hinp.ToString("F2"))),
		                               new Paragraph(new Run("")),
		                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

		// The calculated safety factors are printed with two decimals. The tolerance in the final
		// warning test is matched to that rounding.
		FlowDocumentReport.AddTableRow(tblContactFactors,
		                               FlowDocumentReport.AddTypographySymbol("Calculated safety factor, S", "H calc", FontVariants.Subscript),
		                               new Paragraph(new Run(cSetSafetyFactorP.ToString("F2"))),
		                               new Paragraph(new Run("")),
		                               new Paragraph(new Run(cSetSafetyFactorW.ToString("F2"))),
		                               FlowDocumentReport.AddTypographySymbol("-", "", FontVariants.Normal));

		// if > 0
		var dratioP = i > 1 ? _output.DamageRatioHIceClassSimple[0] : _output.DratioH[iLc - 1, 0];
		// The damage ratio row uses iLc, so it comes from the same load case as the rest of this
		// section. The row is left out when neither ratio is positive,
		// and a gear whose ratio is not positive gets an empty cell.
		var dratioW = i > 1 ? _output.DamageRatioHIceClassSimple[1] : _output.DratioH[iLc - 1, 1];
		// The first branch fills both gear cells with the ratios in E2 format. The two branches
		// after it cover the cases where only one gear has a positive ratio.
		if (dratioP > 0 && dratioW > 0)
		{
			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Damage ratio for contact stress, DH", "",
			                                                                      FontVariants.Normal),
			                               new Paragraph(new Run(dratioP.ToString("E2"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(dratioW.ToString("E2"))),
			                               FlowDocumentReport.AddTypographySymbol("-", "", FontVariants.Normal));
		}
		else if (dratioP > 0)
		{
			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Damage ratio for contact stress, DH", "",
			                                                                      FontVariants.Normal),
			                               new Paragraph(new Run(dratioP.ToString("E2"))),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("")),
			                               FlowDocumentReport.AddTypographySymbol("-", "", FontVariants.Normal));
		}
		else if (dratioW > 0)
		{
			FlowDocumentReport.AddTableRow(tblContactFactors,
			                               FlowDocumentReport.AddTypographySymbol("Damage ratio for contact stress, DH", "",
			                                                                      FontVariants.Normal),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run("")),
			                               new Paragraph(new Run(dratioW.ToString("E2"))),
			                               FlowDocumentReport.AddTypographySymbol("-", "", FontVariants.Normal));
		}

		// The test is strict, so a stress exactly equal to its permissible value adds no warning.
		// One row covers both gears.
		if (contactStressesP > cPermissibleP || contactStressesW > cPermissibleW)
		{
			FlowDocumentReport.AddTableRow(
			                               tblContactFactors, new[] {"WARNING! Contact stress exceeds the permissible value!"}, 13, true);
		}

		// The 0.005 margin is half of the last printed digit, so the warning agrees with the
		// rounded figures. Required 1.20 and calculated 1.196 (shown as 1.20): 1.201 is not below
		// 1.20, so no warning. Calculated 1.194 (shown as 1.19): 1.199 is below 1.20, so the
		// warning is added.
		if (cSetSafetyFactorP + 0.005 < _data.Hinp || cSetSafetyFactorW + 0.005 < _data.Hinp)
		{
			FlowDocumentReport.AddTableRow(
			                               tblContactFactors, new[] {"WARNING! Required safety factor for contact stress not attained!"}, 13, true);
		}
	}
}
