/*
 * Generates standard bulk-carrier loading conditions around a middle hold and appends them to the
 * caller's list. It first collects cargo holds, empty holds and seagoing ballast holds. Outside
 * test mode it checks that enough holds exist and that none has near-zero volume. It then picks a
 * parent dialog by design-or-fatigue, dry cargo strength notation and cargo region, and fills it
 * with ship particulars, bulkhead positions and per-hold data kept in three slots. After OK, each
 * loading pattern, hog/sag pass and selected load case yields one or more conditions, each given
 * hold cargo or flooding loads, ballast tank loads, shear force correction and target hull girder
 * loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using Enums = GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO;

public partial class FEMLoadCondAndCompLoadsCtrl: LoadCondAndCompLoadsCtrl
{
	#region Standard loading conditions (GALRETO)
	/// <summary>
	/// designLoadConditions chooses design dialogs and probability level LL10E8, versus fatigue
	/// dialogs and LL10E4. midHoldIsEmptyHold marks the middle slot empty and, for ESP design,
	/// selects the MidHoldEmpty dialogs.
	/// </summary>
	private void CreateStandardLoadConditionsMelvenixRv5Bulk(bool designLoadConditions, int midHoldNo, bool midHoldIsEmptyHold, Enums.CargoRegionEnum cargoRegion, List<CompAndLoadsDS.CLoadCondition>? loadingConditions)

	{
		// With no list to append to, the method returns before any dialog or message box is shown.
		if (loadingConditions == null)
		{
			return;
		}

		// Get bulk cargo holds for dialog
		List<CompAndLoadsDS.CCompartment?> bulkCargoHolds = new();
		// The list is filled in place and later padded to three slots, where slot index 1 is meant
		// to be the middle hold.
		MelvenixRv5CommandComp.GetCSISCargoHoldCompartments(midHoldNo, bulkCargoHolds);

		// Get empty holds for mid hold empty loading conditions
		List<int> emptyHolds = new();
		// Hold numbers in this list force a slot to empty, and for NewCSR fatigue they decide
		// between BC_A and BC_B.
		MelvenixRv5CommandComp.GetEmptyHolds(emptyHolds);

		// Get ballast holds in sea-going condition
		List<int> ballastHolds = new();
		// Hold numbers in this list mark a slot as a water ballast cargo hold instead of a plain
		// bulk cargo hold.
		MelvenixRv5CommandComp.GetHoldsAssignedAsBallastHoldsSeagoing(ballastHolds);

		// In test mode the hold-count checks and the padding below are skipped, so the list is
		// used exactly as returned.
		if (!_testMode)
		{
			switch (cargoRegion)
			{
				default:
				{
					// Midship regions need the hold on each side of the middle hold, so fewer than
					// three holds stops generation.
					if (bulkCargoHolds.Count < 3)
					{
						// Only used for the message text; for example midHoldNo 4 reports the area
						// "Hold 5 to Hold 3".
						int t0 = midHoldNo + 1;
						int t1 = midHoldNo - 1;

						// A count of 0 gives "No"; otherwise the text reads "Only 1" or "Only 2".
						string message = bulkCargoHolds.Count == 0 ? "No" : "Only " + Convert.ToString(bulkCargoHolds.Count);
						message += " compartments with type \"Bulk cargo hold\" were found in the area Hold " + t0 + " to Hold " + t1 + "\n\n";
						message += "Was not able to create standard loading conditions\n\n";
						message += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";
						MessageBox.Show(message, @"Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					break;
				}

				case Enums.CargoRegionEnum.AftmostCargoHold:
				{
					// The aftmost region needs just two holds, the middle one and the next one.
					if (bulkCargoHolds.Count < 2)
					{
						int t0 = midHoldNo;
						int t1 = midHoldNo - 1;
						string message = bulkCargoHolds.Count == 0 ? "No" : "Only " + Convert.ToString(bulkCargoHolds.Count);
						message += " compartments with type \"Bulk cargo hold\" were found in the area Hold " + t0 + " to Hold " + t1 + "\n\n";
						message += "Was not able to create standard loading conditions\n\n";
						message += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";
						MessageBox.Show(message, @"Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					if (bulkCargoHolds.Count == 2)
					{
						// The null goes in front so the two found holds take slots 1 and 2; for
						// example [A, B] becomes [null, A, B].
						bulkCargoHolds.Insert(0, null); //Insert dummy hold
					}
					break;
				}

				case Enums.CargoRegionEnum.ForemostCargoHold:
				{
					// The foremost region also needs two holds, and the message range starts at
					// midHoldNo + 1 and ends at midHoldNo.
					if (bulkCargoHolds.Count < 2)
					{
						int t0 = midHoldNo + 1;
						int t1 = midHoldNo;
						string message = bulkCargoHolds.Count == 0 ? "No" : "Only " + Convert.ToString(bulkCargoHolds.Count);
						message += " compartments with type \"Bulk cargo hold\" were found in the area Hold " + t0 + " to Hold " + t1 + "\n\n";
						message += "Was not able to create standard loading conditions\n\n";
						message += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";
						MessageBox.Show(message, @"Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					if (bulkCargoHolds.Count == 2)
					{
						// Here the null goes at the end, so the two holds keep slots 0 and 1 and
						// slot 2 is the dummy.
						bulkCargoHolds.Add(null); //Add dummy hold
					}
					break;
				}
			} //End of switch-statement
		}

		// Check volume V_full
		if (!_testMode)
		{
			// Volumes below this tiny threshold are treated as zero, so rounding noise on an empty
			// geometry is also caught.
			const double minimumVolumeVfull = 0.000001;

			// Collects one name per line; a non-empty string means at least one hold failed, and
			// null dummy slots are skipped.
			string holdNamesVvullIsZero = "";
			foreach (var t in bulkCargoHolds)
			{
				if (t != null)
				{
					if (FEMCommands_Compartments.GetCSISCompartmentVolume(t) < minimumVolumeVfull)
					{
						holdNamesVvullIsZero += t.mName;
						holdNamesVvullIsZero += "\n";
					}
				}
			}

			if (holdNamesVvullIsZero.Length > 0)
			{
				var message = "The Volume (V_full) is less or equal to 0 for the following cargo hold(s):\n\n";
				message += holdNamesVvullIsZero;
				message += "\nThis may result in incorrect cargo hold loads.";
				message += "\n\nDo you want to continue?";
					
				// Answering No leaves loadingConditions unchanged; Yes carries on despite the zero
				// volumes.
				if (MessageBox.Show(this, message, @"Create loading conditions", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					return;
				}
			}
		}

		// Create and initialize MELVENIX-RV5 parent load condition dialog
		HSR_ParentLCDialogBulk? dialog = null;

		// Stays none when no notation case matches; in that case dialog also stays null and the
		// method returns before showing anything.
		var classNotation = EnumClassNotationsBulk.none;

		if (designLoadConditions)
		{
			switch (_ctrl.DryCargoStrengthNotation)
			{
				case Enums.DryCargoStrengthNotations.Types.ESP:
					// ESP is passed on as class notation BC_A, and the dialog variant then depends
					// on whether the middle hold is empty.
					classNotation = EnumClassNotationsBulk.BULKCARRIER_BC_A;

					if (midHoldIsEmptyHold)
					{
						switch (cargoRegion)
						{
							case Enums.CargoRegionEnum.AftmostCargoHold:
								dialog = new HSR_Design_Bulk_BCA_MidHoldEmpty_AftMost();
								break;
							case Enums.CargoRegionEnum.ForemostCargoHold:
								dialog = new HSR_Design_Bulk_BCA_MidHoldEmpty_ForeMost();
								break;
							default:
								dialog = new HSR_Design_Bulk_BCA_MidHoldEmpty();
								break;
						}
					}
					else
					{
						switch (cargoRegion)
						{
							case Enums.CargoRegionEnum.AftmostCargoHold:
								dialog = new HSR_Design_Bulk_BCA_MidHoldLoaded_AftMost();
								break;
							case Enums.CargoRegionEnum.ForemostCargoHold:
								dialog = new HSR_Design_Bulk_BCA_MidHoldLoaded_ForeMost();
								break;
							default:
								dialog = new HSR_Design_Bulk_BCA_MidHoldLoaded();
								break;
						}
					}
					break;

				// BC_B and BC_C share one set of dialogs, and only the class notation set below
				// tells them apart.
				case Enums.DryCargoStrengthNotations.Types.BC_C:
				case Enums.DryCargoStrengthNotations.Types.BC_B:
					switch (cargoRegion)
					{
						case Enums.CargoRegionEnum.AftmostCargoHold:
							dialog = new HSR_Design_Bulk_BCB_BCC_AftMost();
							break;
						case Enums.CargoRegionEnum.ForemostCargoHold:
							dialog = new HSR_Design_Bulk_BCB_BCC_ForeMost();
							break;
						default:
							dialog = new HSR_Design_Bulk_BCB_BCC();
							break;
					}

					classNotation = _ctrl.DryCargoStrengthNotation == Enums.DryCargoStrengthNotations.Types.BC_C ? EnumClassNotationsBulk.BULKCARRIER_BC_C : EnumClassNotationsBulk.BULKCARRIER_BC_B;
					break;

				default:
					MessageBox.Show("Standard loading combinations for selected class notation is not yet implemented");
					break;
			}
		}
		else
		{
			// Cleared only for unsupported notations, so no fatigue dialog is created and the
			// method returns at the null check.
			bool fatigueLoadingConditionCreate = true;
			switch (_ctrl.DryCargoStrengthNotation)
			{
				case Enums.DryCargoStrengthNotations.Types.ESP:
					classNotation = EnumClassNotationsBulk.BULKCARRIER_BC_A;
					break;

				case Enums.DryCargoStrengthNotations.Types.BC_C:
					classNotation = EnumClassNotationsBulk.BULKCARRIER_BC_C;
					break;

				case Enums.DryCargoStrengthNotations.Types.BC_B:
					classNotation = EnumClassNotationsBulk.BULKCARRIER_BC_B;
					break;

				// NewCSR is handled only in the fatigue branch: BC_A if any hold is assigned
				// empty, otherwise BC_B. In the design branch it falls to the default message.
				case Enums.DryCargoStrengthNotations.Types.NewCSR:
					if (emptyHolds.Count > 0)
					{
						classNotation = EnumClassNotationsBulk.BULKCARRIER_BC_A;
					}
					else
					{
						classNotation = EnumClassNotationsBulk.BULKCARRIER_BC_B;
					}
					break;

				default:
					fatigueLoadingConditionCreate = false;
					MessageBox.Show("Standard loading combinations for selected class notation is not yet implemented");
					break;
			}

			if (fatigueLoadingConditionCreate)
			{
				switch (cargoRegion)
				{
					case Enums.CargoRegionEnum.AftmostCargoHold:
						dialog = new HSR_Fatigue_Bulk_AftMost();
						break;

					case Enums.CargoRegionEnum.ForemostCargoHold:
						dialog = new HSR_Fatigue_Bulk_ForeMost();
						break;

					default:
						dialog = new HSR_Fatigue_Bulk();
						break;
				}
			}
		}

		//Show dialog
		if (dialog == null)
		{
			// Reached when the notation is unsupported; the message box has already been shown.
			return;
		}

		dialog.CargoRegion = cargoRegion;

		dialog.SetCSISShip(_ctrl.Ship);
		dialog.SetEditCompartmentController(_ctrl);
		dialog.SetSetupDirectory(_ctrl.GetSetupDirectory());
		dialog.DataDirectory = _ctrl.GetRootDirectory();

		// The dialog takes the class notation as its integer enum value.
		dialog.SetClassNotation(Convert.ToInt32(classNotation));

		dialog.SetnoMP(ShipData.GetShipnoMP());
		dialog.SetScantlingDraught(ShipData.GetShipT());

		// Only the first out value is used; the second is discarded here, as for the normal and
		// heavy ballast draughts below.
		ShipData.GetShipMinimumBallastDraught(out var minimumBallastDraught, out _);
		dialog.SetMinimumBallastDraught(minimumBallastDraught);

		ShipData.GetShipNormalBallastDraught(out var normalBallastDraught, out _);
		dialog.SetNormalBallastDraught(normalBallastDraught);

		ShipData.GetShipHeavyBallastDraught(out var heavyBallastDraught, out _);
		dialog.SetHeavyBallastDraught(heavyBallastDraught);
		
		dialog.SetB(ShipData.GetShipB());

		// The bulkhead positions are taken at the middle hold, not at the first slot.
		MelvenixRv5CommandLoad.GetTransverseBulkheadPositionsForHoldNo(midHoldNo, out var aftTransverseBulkheadLongPosAtHold, out var foreTransverseBulkheadLongPosAtHold);
		dialog.SetBulkheadPositions(aftTransverseBulkheadLongPosAtHold, foreTransverseBulkheadLongPosAtHold);

		//Set cargo data in dialog
		var bulkHoldType = new CompartmentTypeEnum[3];
		// All per-hold arrays have exactly three slots matching the dialog setters; null slots
		// keep the defaults (first enum value, false, 0.0).
		var bulkHoldEmpty = new bool[3];
		var bulkHoldMFull = new double[3];
		var bulkHoldMh = new double[3];
		var bulkHoldMhd = new double[3];
		var bulkHoldMass = new double[3];
		var bulkHoldVolume = new double[3];

		for (int bulkHoldNo = 0; bulkHoldNo < bulkCargoHolds.Count; bulkHoldNo++)
		{
			var hold = bulkCargoHolds[bulkHoldNo];
			if (hold != null)
			{
				var holdNo = FEMCommands_Compartments.GetCSISCompartmentHoldNo(hold);
				// The check is by hold number, so every compartment with that number in the
				// ballast list becomes a WB hold.
				if (ballastHolds.Contains(holdNo))
				{
					bulkHoldType[bulkHoldNo] = CompartmentTypeEnum.BulcCargoWBHold;
				}
				else
				{
					bulkHoldType[bulkHoldNo] = CompartmentTypeEnum.BulkCargoHold;
				}

				// && binds tighter than ||, so a slot is empty if its hold is listed empty, or if
				// it is slot 1 and the middle hold is flagged empty.
				if (emptyHolds.Contains(holdNo) || bulkHoldNo == 1 && midHoldIsEmptyHold)
				{
					bulkHoldEmpty[bulkHoldNo] = true;
				}

				bulkHoldMFull[bulkHoldNo] = GALRETOFEMCommands_Compartments.GetCSISCompartmentMFull(hold);
				bulkHoldMh[bulkHoldNo] = FEMCommands_Compartments.GetCSISCompartmentMh(hold);
				bulkHoldMhd[bulkHoldNo] = FEMCommands_Compartments.GetCSISCompartmentMhd(hold);
				// bulkHoldMass holds a volume: the compartment volume minus its hatch volume. It
				// is passed to the density calculation with the other per-hold values.
				bulkHoldMass[bulkHoldNo] = FEMCommands_Compartments.GetCSISCompartmentVolume(hold) - MelvenixRv5CommandComp.GetCSISCompartmentHatchVolume(hold);
				bulkHoldVolume[bulkHoldNo] = FEMCommands_Compartments.GetCSISCompartmentVolume(hold);
			}
		}

		dialog.SetCargoHoldType(bulkHoldType[0], bulkHoldType[1], bulkHoldType[2]);
		dialog.SetCargoHoldEmpty(bulkHoldEmpty[0], bulkHoldEmpty[1], bulkHoldEmpty[2]);
		dialog.SetMFull(bulkHoldMFull[0], bulkHoldMFull[1], bulkHoldMFull[2]);
		dialog.SetMH(bulkHoldMh[0], bulkHoldMh[1], bulkHoldMh[2]);
		dialog.SetMHD(bulkHoldMhd[0], bulkHoldMhd[1], bulkHoldMhd[2]);
		dialog.SetMidHoldEmpty(midHoldIsEmptyHold);
		// SetUp is called after every setter, so the dialog works with the complete ship and hold
		// data.
		dialog.SetUp();

		// Test mode does not show the dialog and proceeds as if OK had been pressed, using
		// whatever defaults SetUp produced.
		var dialogOkResult = true;
		if (!_testMode)
		{
			dialogOkResult = dialog.ShowDialog() == DialogResult.OK;
		}

		if (dialogOkResult) // Selected OK
		{
			// The cursor is saved so it can be restored after generation; in test mode it is
			// neither changed nor restored.
			var cursor = Cursor.Current;
			if (!_testMode)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			var targetPositions = "";
			// Midship conditions pass an empty target position string to both target position
			// parameters of the create calls.
			if (cargoRegion != Enums.CargoRegionEnum.MidshipCargoArea)
			{
				targetPositions = dialog.GetTargetPositions();
			}

			// Get ballast compartments
			List<CompAndLoadsDS.CCompartment?> foreSideBallast = new();
			List<CompAndLoadsDS.CCompartment?> centerBallast = new();
			List<CompAndLoadsDS.CCompartment?> aftSideBallast = new();
			
			MelvenixRv5CommandComp.GetCSISBallastCompartments(foreSideBallast, centerBallast, aftSideBallast);
			var targetSFBMCurveVBM = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosVBM(IsFatigue, cargoRegion);
			var targetSFBMCurveHBM = GALRETOFEMCommands_LoadConditions.GetTargetCalcPosHBM(IsFatigue, cargoRegion);
			// This counter grows by one before each name is built, so the first generated
			// condition uses the returned value plus one.
			var ballastFreeToBallastNo = MelvenixRv5CommandLoad.GetMaximumNamePrefixNumber(IsFatigue, midHoldNo);

			// Get still water loads for hull girder bending and shear
			List<CompAndLoadsDS.CLoadCondition> bendingMomentsShearForceLoadCases = new();
			// These prescribed still water conditions are the table for interpolating displacement
			// and waterplane area by draught.
			MelvenixRv5CommandLoad.GetCSISLoadingConditionsPrescr(IsFatigue, bendingMomentsShearForceLoadCases);

			// Generate load conditions
			for (int index = 1; index <= dialog.GetLoadingPatternCount(); index++)
			{
				// Set result load condition data
				MelvenixRv5CommandLoad.SetDraught(dialog.GetDraught(index));
				// These setters run once per loading pattern, before any condition of that pattern
				// is created, so every condition in the pattern shares draught, GM, kr,
				// displacement and waterplane area.
				MelvenixRv5CommandLoad.SetGM(dialog.GetGM(index));
				MelvenixRv5CommandLoad.Setkr(dialog.Getkr(index));
				// Displacement is interpolated at the pattern's draught from the prescribed still
				// water conditions loaded above.
				MelvenixRv5CommandLoad.SetDisplacement(MelvenixRv5CommandLoad.InterpolateDisplacement(ShipHm, dialog.GetDraught(index), bendingMomentsShearForceLoadCases));
				MelvenixRv5CommandLoad.SetWaterPlaneArea(MelvenixRv5CommandLoad.InterpolateWaterPlaneArea(ShipHm, dialog.GetDraught(index), bendingMomentsShearForceLoadCases));
				MelvenixRv5CommandLoad.SetIsHarbourCondition(dialog.isHarbourCondition(index));

				if (designLoadConditions)
				{
					// The probability level is also fixed per pattern: LL10E8 for design
					// conditions, LL10E4 for fatigue.
					MelvenixRv5CommandLoad.SetProbLevel((short)ProbLevel.LL10E8);
				}
				else
				{
					MelvenixRv5CommandLoad.SetProbLevel((short)ProbLevel.LL10E4);
				}
				// for HSR dialog hogging/sagging
				for (int i00 = 1; i00 <= 2; i00++)
				{
					// Pass 1 is hogging and pass 2 is sagging; SetIsHoggingCondition below is true
					// only on pass 1.
					Enums.HSRHogSagEnum hogSag = Enums.HSRHogSagEnum.Hog;
					if (i00 != 1)
					{
						hogSag = Enums.HSRHogSagEnum.Sag;
					}

					// For HSR dialog selected LC
					for (var LC000 = 1; LC000 <= dialog.GetLoadCaseCount(index); LC000++)
					{
						// Only load cases selected in the dialog for the current hog/sag pass
						// produce conditions.
						if (dialog.isLoadCaseSelected(index, LC000, hogSag))
						{
							MelvenixRv5CommandLoad.SetLoadCase(Convert.ToInt16(dialog.GetLoadCase(index, LC000)));
							MelvenixRv5CommandLoad.SetIsHoggingCondition(i00 == 1);

							Enums.HSRMomentCorrectionEnum VBMCorr = dialog.GetVBMCorrection(index, LC000);
							Enums.HSRShearForceCorrectionEnum TSFCorr = dialog.GetVSFCorrection(index, LC000, hogSag);
							Enums.HSRMomentCorrectionEnum HBMCorr = dialog.GetHBMCorrection(index, LC000);
							Enums.HSRMomentCorrectionEnum TMCorr = dialog.GetTMCorrection(index, LC000);
							// Seagoing_Ex is the default; the design first operational load case
							// switches to Operating_SD, and every fatigue case uses Fatigue.
							Enums.HSRLoadScenarioEnum loadscen = Enums.HSRLoadScenarioEnum.Seagoing_Ex;
							// Hull girder load case
							if (designLoadConditions) // Design
							{
								if (dialog.GetLoadCase(index, LC000) == Enums.HSRLoadCaseEnum.FIRST_OPERATIONAL_LOAD_CASE)
								{
									loadscen = Enums.HSRLoadScenarioEnum.Operating_SD;
								}
							}
							else // Fatigue
							{
								loadscen = Enums.HSRLoadScenarioEnum.Fatigue;
							}

							// Get load condition type
							Enums.LoadingTypeEnum loadingCondition = dialog.GetCondition(index);

							// Get still water loads factors
							double factorbm = dialog.GetBendingMomentFactor(index, LC000, hogSag);
							double factorsf = dialog.GetShearForceFactor(index, LC000, hogSag);

							// Target calc pos TM
							Enums.TargetTMPositionEnum targetTMPosition =
								MelvenixRv5CommandLoad.GetTargetCalcPosTM(cargoRegion, midHoldNo, dialog.GetLoadCase(index, LC000));
							var targetAppPosTMDialogParameter = MelvenixRv5CommandLoad.GetDefaultTargetAppPosTM(cargoRegion, midHoldNo, dialog.GetLoadCase(index, LC000));

							List<bool> DoubleTimesFactorOnBulkheadForces = new();
							List<Enums.TargetSFBulkheadEnum> loadConditionTargetSFBM = new();
							// Max TSF in hold loaded condition
							var noLC = dialog.GetMaxSFLC(index, LC000, hogSag, DoubleTimesFactorOnBulkheadForces, loadConditionTargetSFBM);
							// GetMaxSFLC returns the count and fills both lists, and
							// loadConditionTargetSFBM is read at each index up to that count, so
							// one condition is made per returned target.
							for (int LC001 = 0; LC001 < noLC; LC001++)
							{
								ballastFreeToBallastNo++;
								// Uses the incremented counter together with the total count and
								// the target for this condition.
								string lcName = dialog.GetLoadConditionName(index, LC000, hogSag, ballastFreeToBallastNo, noLC, loadConditionTargetSFBM[LC001]);
								CompAndLoadsDS.CLoadCondition? CurrLC;
								if (designLoadConditions)
								{
									// Design conditions pass 0.0 and 1.00 as fixed values and an
									// empty string in the position before the trailing 2, which
									// fatigue conditions do not take.
									CurrLC = MelvenixRv5CommandLoad.CreateCSISDesignLoadCondition(lcName, midHoldNo, loadscen, 0.0, VBMCorr, TSFCorr, HBMCorr, TMCorr, targetSFBMCurveVBM, targetSFBMCurveHBM, targetTMPosition, factorbm, factorsf, 1.00, loadConditionTargetSFBM[LC001], targetPositions, targetPositions, targetAppPosTMDialogParameter, "", 2);
								}
								else
								{
									CurrLC = MelvenixRv5CommandLoad.CreateCSISFatigueLoadCondition(lcName, midHoldNo, loadingCondition, VBMCorr, TSFCorr, HBMCorr, TMCorr, targetSFBMCurveVBM, targetSFBMCurveHBM, targetTMPosition, factorbm, factorsf, loadConditionTargetSFBM[LC001], targetPositions, targetPositions, targetAppPosTMDialogParameter, 2);
								}

								// The condition joins the caller's list before its loads are
								// created; the loads are then added to the same CurrLC object.
								loadingConditions.Add(CurrLC);

								// Create bulk cargo load and free floodable
								for (var i001 = 1; i001 <= 3; i001++)
								{
									// Dialog hold numbers 1..3 map to list indices 0..2, and
									// compart can be a null dummy slot in the aft or fore regions.
									var compart = bulkCargoHolds[i001 - 1];
									var cargoType = dialog.GetCargoHoldContent(index, i001);

									switch (cargoType)
									{
										// The dialog content code is an int compared with enum
										// values; a code matching neither this group nor Liquid
										// creates no hold load.
										case (int) CompLoadTypeEnum.Bulk:
										case (int) CompLoadTypeEnum.HeavyBulk:
										case (int) CompLoadTypeEnum.BULKheavyInnerHoldInBallastCondition:
										case (int) CompLoadTypeEnum.Vehicle:
										case (int) CompLoadTypeEnum.BULKlightInnerHoldInBallastCondition:
										case (int) CompLoadTypeEnum.RORONoCargo:
										{
											// Cargo
											var mass = dialog.GetCargoHoldMass(index, i001);
											// Density is derived from the hold's Mh, Mhd, net
											// volume, MFull and total volume together with the
											// dialog cargo mass and the load type.
											var density = MelvenixRv5CommandLoad.GetBulkCargoDensity(cargoType, IsFatigue, loadingCondition, bulkHoldMh[i001 - 1], bulkHoldMhd[i001 - 1], bulkHoldMass[i001 - 1], bulkHoldMFull[i001 - 1], bulkHoldVolume[i001 - 1],
												mass);
											// Density is rounded to four decimals, with midpoints
											// rounded away from zero.
											density = Math.Round(density, 4, MidpointRounding.AwayFromZero);

											// RORONoCargo and heavy inner hold ballast cases get
											// height 0.0, Vehicle and light inner hold ballast
											// cases get 30.0, and Bulk and HeavyBulk fall to 35.0.
											var heightHeavyCargo = cargoType switch
											{
												(int) CompLoadTypeEnum.RORONoCargo or (int) CompLoadTypeEnum.BULKheavyInnerHoldInBallastCondition
													or (int) CompLoadTypeEnum.BULKheavyOrLightInnerHoldsInBallastCondition => 0.0,
												(int) CompLoadTypeEnum.Vehicle or  (int) CompLoadTypeEnum.BULKlightInnerHoldInBallastCondition => 30.0,
												_ => 35.0
											};

											// The absolute value of the content code is cast back
											// to the load type enum.
											MelvenixRv5CommandLoad.CreateCSISDryCargoLoad(CurrLC, compart, (CompLoadTypeEnum) Math.Abs(cargoType), mass, density, heightHeavyCargo);

											break;
										}

										case (int) CompLoadTypeEnum.Liquid:
										{
											// Free-floodable
											const double densityFr = DensitySw;
											// The bounding box fills these six values by ref; they
											// start at zero in case the call leaves them unset.
											double xmin1 = 0;
											double xmax1 = 0;
											double ymin1 = 0;
											double ymax1 = 0;
											double zmin1 = 0;
											double zmax1 = 0;
											FEMCommands_Compartments.GetCSISCompartmentBoundingBox(compart, ref xmin1, ref ymin1, ref zmin1, ref xmax1, ref ymax1, ref zmax1);
											// The hold is flooded with the seawater density
											// constant, and only zmax1 from the bounding box is
											// passed on, together with 0.0.
											MelvenixRv5CommandLoad.CreateCSISLiquidLoad(CurrLC, compart, (CompLoadTypeEnum) cargoType, densityFr, 0.0, zmax1);
											break;
										}
									} // End of switch
								} // End of for loop holds

								// Create ballast tank loads for ballast condition for BC and FM
								for (int i001 = 1; i001 <= 3; i001++)
								{
									// Codes for the fore side, centre and aft side ballast groups
									// next to this hold; they remain 0 if the dialog does not set
									// them.
									int foreBallastCond = 0;
									int centerBallastCond = 0;
									int aftBallastCond = 0;
									dialog.GetTankContent(index, i001, ref foreBallastCond, ref centerBallastCond, ref aftBallastCond);

									var compartment = bulkCargoHolds[i001 - 1];

									//Find master hold
									CompAndLoadsDS.CCompartment? masterHoldCompartment = null;
									// A master hold number outside 1..3 leaves
									// masterHoldCompartment null; inside the range it maps to slot
									// number - 1.
									var masterHoldNo = dialog.GetMasterHoldForTankContent(index, i001);
									if (masterHoldNo > 0 && masterHoldNo <= 3)
									{
										masterHoldCompartment = bulkCargoHolds[masterHoldNo-1];
									}

									// Three calls per hold, one per ballast group, each with the
									// content code the dialog gave for that group.
									MelvenixRv5CommandLoad.CreateBallastCompartmentLoadsBulkCarrier(CurrLC, compartment, masterHoldCompartment, foreSideBallast, foreBallastCond);
									MelvenixRv5CommandLoad.CreateBallastCompartmentLoadsBulkCarrier(CurrLC, compartment, masterHoldCompartment, centerBallast, centerBallastCond);
									MelvenixRv5CommandLoad.CreateBallastCompartmentLoadsBulkCarrier(CurrLC, compartment, masterHoldCompartment, aftSideBallast, aftBallastCond);
								} // End of for loop holds

								// Runs only after all cargo, flooding and ballast loads are on the
								// condition, and before the target hull girder loads are set.
								MelvenixRv5CommandLoad.CalculateShearForceCorrectionAtBulkheadPositions(CurrLC);
								MelvenixRv5CommandLoad.GetTargetHullGirderLoads(CurrLC);
							} // End of for loop loadconditions
						}
					} // End of for loop load cases
				}
			} // End of for loop loading patterns

			// The saved cursor is restored only when it was changed, so test mode never touches
			// Cursor.Current.
			if (!_testMode)
			{
				Cursor.Current = cursor;
			}
		} //End of if-statement for OK
	}
	#endregion
}
