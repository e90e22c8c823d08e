/*
 * Computes the tooth root bending factors for a pinion or wheel, chosen by the DrivingMember
 * argument, plus a few permissible contact stress values, under OBBEBEX, ISO 6336 or ISO 10300
 * rules read from _data. Most per-member inputs come from _data through a pinion/wheel switch. The
 * ice-extension path reads class-note data from _data.IceClassData instead of from the LoadData.
 * Y_S, Rho_F and Q_s are read from per-member arrays, and Set_Y_F_factors is called first whenever
 * the stored entry is zero. Several accessors overwrite the shared _commonClassNoteData field on
 * each call, so it holds whichever source the last of them picked. Y_M_factor, Y_N_factor and
 * Y_drelT combine these pieces, choosing formulas by material, treatment, load description and
 * cycle count.
 */
using System;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{
	public partial class ClassNote_41_2
	{
        /// <summary>
        /// Picks the fillet radius by rule set. Under ISO 10300 a non-generated wheel returns
        /// rho_fp times the module, so 0.3 with module 4 gives 1.2. Under ISO 6336, Edition2019 or
        /// later switches to the shaper-cutter parameters for internal gears and for any generating
        /// method other than hobbing. Edition2006 and the non-ISO standards use
        /// CalcualteFilletRadius. An ISO 6336 edition that is neither Edition2006 nor at least
        /// Edition2019 leaves the result at 0.
        /// </summary>
        private double FilletRadiusAtContactPoint(DrivingMember unit, double rho_fp, bool isNonGenertedWheel, bool isInternalGear)
		{
			double fillet_radius = 0.0;
			if (IsIso10300())
			{
				if (isNonGenertedWheel)
				{
					//wheel
					return rho_fp * _data.Module;
				}

				// This is the generated tools fillet radius
				fillet_radius = CalcualteFilletRadius(unit, rho_fp);
			}
			else if (IsIso6336())
			{
				if (_data.ISO6336RuleVersion == ISO6336RuleVersion.Edition2006)
				{
					// This is the generated tools fillet radius
					fillet_radius = CalcualteFilletRadius(unit, rho_fp);
				}
				else if (_data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
				{
					var generatingM = GeneratingMethod(unit);
					if (isInternalGear || generatingM != ToolGeneratedMethod.GeneratedWithHob)
					{
						// Only the first out value, the tool fillet radius, is used here; the
						// other two outputs are discarded.
						this.CalculateNormalFactorParametersForGearWithShaperCutterISO6336(unit, isInternalGear, out var rho_Fp0_iso, out var rho_pr0, out var  x_E);
						fillet_radius = rho_Fp0_iso;
					}
					else
					{
						// This is the generated tools fillet radius
						fillet_radius = CalcualteFilletRadius(unit, rho_fp);
					}	
				}
			}
			else
			{
				// This is the generated tools fillet radius
				fillet_radius = CalcualteFilletRadius(unit, rho_fp); ;
			}
			return fillet_radius;
		}

		/// <summary>
		/// Adds a correction built from the virtual tooth count, the angle in Theta and the value
		/// in Gparam to rho_fp, then scales by the module. Theta and Gparam are indexed by the enum
		/// value minus one, and Theta goes straight into Math.Cos, so it holds radians. Example:
		/// rho_fp 0.38, E 0.5, angle 0, z_n 20, module 4 gives 2·0.25/(20−1) ≈ 0.0263, so
		/// 4·(0.38+0.0263) ≈ 1.625. The denominator is zero when z_n·cos²β equals 2E.
		/// </summary>
		private double CalcualteFilletRadius(DrivingMember unit, double rho_fp)
		{
			var m_n = _data.Module;

			var z_n = Spur_z_n(unit);
			var beta = Theta[(int)unit - 1];
			var E_param = Gparam[(int)unit - 1];

			var cosBeta = Math.Cos(beta);
			var fillet_radius = m_n * (rho_fp + ((2 * E_param * E_param) / (cosBeta * ((z_n * cosBeta * cosBeta) - (2 * E_param)))));

			return fillet_radius;
		}

		// Function to return the proturberance value depending on input
		private double Pro(DrivingMember unit)
		{
			return unit == DrivingMember.Pinion ? _data.PToolProtuberance : _data.WToolProtuberance;
		}

		public double ToothThicknessModFactor(DrivingMember unit)
		{
			return unit == DrivingMember.Pinion ? _data.PToothThicknessModFactor : _data.WToothThicknessModFactor;
		}

		// Function to return the generated method depending on input
		public ToolGeneratedMethod GeneratingMethod(DrivingMember unit)
		{
			return unit == DrivingMember.Pinion ? _data.PGeneratedMethod : _data.WGeneratedMethod;
		}

		// Function to return the notch depth depending on input
		private double T_g(DrivingMember unit)
		{
			return unit == DrivingMember.Pinion ? _data.PGrindingNotchDepth : _data.WGrindingNotchDepth;
		}

		// Function to return the notch radius depending on input
		private double Ro_g(DrivingMember unit)
		{
			return unit == DrivingMember.Pinion ? _data.PGrindingNotchRadius : _data.WGrindingNotchRadius;
		}

		// Function to return the grind notch in a boolean depending on input
		private bool GrindNotch(DrivingMember unit)
		{
			return unit == DrivingMember.Pinion ? _data.PGrindNotch : _data.WGrindNotch;
		}

		// Function to return the peak depending on input
		private double Ry_fil(DrivingMember unit)
		{
			return unit == DrivingMember.Pinion ? _data.PPeak : _data.WPeak;
		}

		private double TangShrinkfitPrestress(LoadData load, DrivingMember unit)
		{
			// Stores the chosen source in the shared _commonClassNoteData. The null-conditional
			// reads make a missing ice data block, a missing load or a missing class-note record
			// give 0, which then makes Sig_fit zero.
			_commonClassNoteData = IsIceExtension ? _data?.IceClassData?.CommonClassNoteData : load?.CommonClassNoteData;
			if (_commonClassNoteData != null)
			{
				return unit == DrivingMember.Pinion
					? _commonClassNoteData.PTangShrinkfitPrestress
					: _commonClassNoteData.WTangShrinkfitPrestress;
			}
			return 0;
		}
		
		
		public double Y_S_factor(DrivingMember unit)
		{
			// A stored zero counts as not yet computed, so Set_Y_F_factors is called for this
			// member before the array entry, indexed by the enum value minus one, is read.
			if (Utilities.IsEqual(Y_S[(int)unit - 1], 0))
			{
				this.Set_Y_F_factors(unit);
			}

			return Y_S[(int)unit - 1];
		}

		// Y_Beta factor calculater
		public double Y_Beta_factor(LoadData load)
		{
			return Y_Beta_factor(load, 0);
		}

		/// <summary>
		/// Applies the helix factor only for helix angles up to 25 degrees. Under OBBEBEX, larger
		/// angles are also accepted when both members' equivalent tip relief reaches half the
		/// effective mesh stiffness. ISO always applies it, whatever the eligibility check says.
		/// </summary>
		public double Y_Beta_factor(LoadData load, int iceBlockNo)
		{
			double factor = 1;
			var eligible = _data.HelixAngle <= 25;
			// The tip relief test runs only for OBBEBEX above 25 degrees. The margin is half of
			// C_eff, computed with application factor 0 and the ice flag for the ice extension, or
			// with KA_Max2 otherwise. Both members must reach it.
			if (!eligible && _data.CalculationStandard == CalculationStandard.Obbebex)
			{
				var flash = new FlashTemperatureScuffingMelvenixMethod(_data);
				double allowableProfileModificationMargin;
				if (IsIceExtension)
				{
					allowableProfileModificationMargin = 0.5 * flash.C_eff(load, 0, true, iceBlockNo);
				}
				else
				{
					allowableProfileModificationMargin = 0.5 * flash.C_eff(load, KA_Max2(load), false, iceBlockNo);
				}

				if (EquTipRelief_C_aeq(DrivingMember.Pinion) >= allowableProfileModificationMargin &&
				    EquTipRelief_C_aeq(DrivingMember.Wheel) >= allowableProfileModificationMargin)
				{
					eligible = true;
				}
			}

			// If neither condition holds, the factor stays at 1.
			if (eligible || _data.CalculationStandard == CalculationStandard.Iso)
			{
				// in DIN 3990, this is only applied for helical angles < 30°.
				var betaLimit = Math.Min(_data.HelixAngle, 30);

				// The overlap ratio is capped at 1 and the helix angle at 30. Example: 20 degrees
				// with overlap 1.3 gives 1 − 1·20/120 ≈ 0.833. Edition2019 or later divides this
				// by cos³20° ≈ 0.830, giving about 1.004.
				var epsBetaLimit = Math.Min(Epsilon_Beta(load, iceBlockNo), 1);

				// An ISO edition that is neither Edition2006 nor at least Edition2019 keeps the
				// factor at 1.
				if (_data.CalculationStandard == CalculationStandard.Iso)
				{
					if (_data.ISO6336RuleVersion == ISO6336RuleVersion.Edition2006)
					{
						factor = 1 - epsBetaLimit * betaLimit / 120;
					}
					else if (_data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
					{
						factor = (1 - epsBetaLimit * betaLimit / 120) /
						         (Math.Pow(Math.Cos(betaLimit * DEG2RAD), 3));
					}
				}
				else
				{
					factor = 1 - epsBetaLimit * betaLimit / 120;
				}
			}

			return factor;
		}

		//based on ISO 9.2.1, it differs for iso 6336.1 opr 3
		public double DirectionChanges(LoadData load, DrivingMember unit, bool isIcExtension)
		{
			// The source is chosen by the isIcExtension argument, not by IsIceExtension, and is
			// stored in the shared _commonClassNoteData. There is no null check here, so a null
			// load or ice data block throws.
			_commonClassNoteData = isIcExtension ? _data.IceClassData.CommonClassNoteData : load.CommonClassNoteData;
			return unit == DrivingMember.Pinion
				? _commonClassNoteData.PDirectionChanges
				: _commonClassNoteData.WDirectionChanges;
		}

		public double StressRatio(LoadData load, DrivingMember unit, bool isIcExtension)
		{
			// Uses the same source selection and shared-field update as DirectionChanges.
			// Y_M_factor uses this value as R for unequal idler or planet loading.
			_commonClassNoteData = isIcExtension ? _data.IceClassData.CommonClassNoteData : load.CommonClassNoteData;
			return unit == DrivingMember.Pinion
				? _commonClassNoteData.PStressRatio
				: _commonClassNoteData.WStressRatio;
		}

		/// <summary>
		/// The ISO-with-OBBEBEX-class combination and ISO 10300 always return 1. A zero tooth count
		/// returns 0. Otherwise N1 and N2 are chosen by material and treatment, and the formula is
		/// chosen by load description.
		/// </summary>
		public double Y_M_factor(DrivingMember unit, LoadData load, bool isStatic = false)
		{
			//^digress: This function returns the Yz calculation as described in 0056/1999-0003 final.doc v2.0
			if (_data.CalculationStandard == CalculationStandard.Iso &&
			    _data.IsIsoAndObbebexClass == true || IsIso10300())
			{
				return 1.0; // ISO 10300-method 1
			}

			var factor = 0.0;
			if (Utilities.IsEqual(Z(unit), 0.0))
			{
				return factor;
			}
			
		
			double Nmin;

			// Nmin is the cycle count used by the full-load interpolation. Under the ice
			// extension, a configured count of exactly 1 or 3e6 is used as it is, and any other
			// value falls back to the per-member ice count. Otherwise it is LoadCycles for the
			// member.
			if (IsIceExtension)
			{
				if (Utilities.IsEqual(_data.IceClassData.LoadCyclesForY_M_Factor,1))
				{
					Nmin = 1;
				}
				else if (Utilities.IsEqual(_data.IceClassData.LoadCyclesForY_M_Factor,3e6))
				{
					Nmin = 3e6;
				}
				else
				{
					Nmin = unit == DrivingMember.Pinion ? _data.IceClassData.Nice_pinion : _data.IceClassData.Nice_wheel;
				}
			}
			else
			{
				Nmin = LoadCycles(load, unit);
			}

			//New for changing Y_M_factors based on material

			var nitridedSteel = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
			// castSteel holds the manufacturing method, and nitridedSteel holds the OBBEBEX
			// material type. isoStandard excludes the ISO-with-OBBEBEX-class case, which has
			// already returned 1.
			var castSteel = unit == DrivingMember.Pinion ? _data.PMaterialMethod : _data.WMaterialMethod;
			MaterialTypeIso npMaterialTypeIso = (unit == DrivingMember.Pinion) ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
			TreatmentIso npTreatmentIso = (unit == DrivingMember.Pinion) ? _data.PTreatmentIso : _data.WTreatmentIso;
			var isoStandard = _data.CalculationStandard == CalculationStandard.Iso && _data.IsIsoAndObbebexClass == false;
			var melvenixStandard = _data.CalculationStandard == CalculationStandard.Obbebex;
			var statLoadCycle = GetStaticLoadCycleForToothRootStress(unit);
			// calculate1 marks shot-peened case-hardened ISO steel, or OBBEBEX material that is
			// cast or shot-peened. It is tested before calculate3, so a shot-peened case-hardened
			// gear gets N1 0.4 and N2 0.6 rather than the Y_S-dependent N1.
			var calculate1 = (isoStandard && npMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel &&
				ShotPeened(unit)) || (melvenixStandard && (castSteel == ManufacturingMethod.Cast || ShotPeened(unit)));
			var calculate2 = (isoStandard && npMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel) ||
			                 (melvenixStandard && (nitridedSteel == MaterialType.CaseHardenedHighGrade ||
			                                  nitridedSteel == MaterialType.CaseHardenedApprovedProcess ||
			                                  nitridedSteel == MaterialType.CaseHardenedCrNiGenerally ||
			                                  nitridedSteel == MaterialType.CaseHardenedMnCrGenerally));
			var calculate3 = !ShotPeened(unit) && calculate2;
			var calculate4 = (isoStandard && (npMaterialTypeIso == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride || npMaterialTypeIso == MaterialTypeIso.WroughtSteelsNitrocarburized)) ||
			                 (melvenixStandard && (nitridedSteel == MaterialType.GasNitridedApprovedGrade ||
			                                  nitridedSteel == MaterialType.BathOrGasNitrided));
			var calculate5 = (isoStandard && (npMaterialTypeIso == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels)) ||
			                 (melvenixStandard && (nitridedSteel == MaterialType.InductionHardenedRoot));
			// calculate6 applies only to ISO, covering normalized or cast steel with cast
			// treatment, cast iron and through-hardened cast steel. It shares the 0.4/0.6 pair
			// with calculate1.
			var calculate6 = (isoStandard && (npMaterialTypeIso == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel && npTreatmentIso == TreatmentIso.CastSteels ||
			                                  npMaterialTypeIso == MaterialTypeIso.CastIronMaterials ||
			                                  npMaterialTypeIso == MaterialTypeIso.ThroughHardendedCastSteel));

			double N1, N2;
			if (calculate1 || calculate6)
			{
				N1 = 0.4;
				N2 = 0.6;
			}
			else if (calculate3)
			{
				// Non-cylindrical gears use a fixed 2 here, giving N1 = 0.8 − 0.3 = 0.5.
				var Yu = IsCylGear() ? Y_S_factor(unit) : 2;
				N1 = 0.8 - 0.15 * Yu;
				N2 = 0.7;
			}
			else if (calculate4)
			{
				N1 = 0.3;
				N2 = 0.3;
			}
			else if (calculate5)
			{
				N1 = 0.4;
				N2 = 0.6;
			}
			else
			{
				N1 = 0.3;
				N2 = 0.5;
			}
			
			// −1.2 is the default stress ratio. Only the unequal idler case can replace it, with
			// the value from StressRatio.
			var R_value = -1.2;
			var sigma_fit = Sig_fit(unit, load);
			var loadDescription = LoadDescription.Unknown;
			
			if (IsIceExtension)
			{
				loadDescription = unit == DrivingMember.Pinion
					? _data.IceClassData.CommonClassNoteData.PLoadDescription
					: _data.IceClassData.CommonClassNoteData.WLoadDescription;
			}
			else if (load?.CommonClassNoteData!=null)
			{
				loadDescription = unit == DrivingMember.Pinion
					? load.CommonClassNoteData.PLoadDescription
					: load.CommonClassNoteData.WLoadDescription;
			}

			// Equation varies on load characteristics
			switch (loadDescription)
			{
				// Load descriptions without a case, such as Unknown, leave the factor at 0.
				case LoadDescription.Unidirectional:
					if (isStatic == true)
					{
						factor = 1;
					}
					else
					{
						// With no shrink-fit prestress sigma_fit is 0 and the factor is 1. A
						// positive prestress lowers it by 2N1/(1+N1) times sigma_fit/SigmaFE.
						factor = 1 - ((2 * N1 / (1 + N1)) * sigma_fit / this.SigmaFE(unit));
					}

					break;

				case LoadDescription.IdlerPlanetEqual:
					if (isoStandard)
					{
						factor = 0.7;
					}
					else if (isStatic == true)
					{
						// The static case uses only N2: with N2 0.5 and R −1.2 it gives 1/(1 +
						// 1.2·0.5/1.5) = 1/1.4 ≈ 0.714.
						factor = 1 / (1 - (R_value * ((1 - N2) / (1 + N2))));
					}
					else
					{
						factor = (1 / (1 - (R_value * ((1 - N1) / (1 + N1))))) -
						         ((2 * N1 / ((1 + N1) * (1 - R_value))) *
						          sigma_fit / this.SigmaFE(unit));
					}

					break;

				case LoadDescription.IdlerPlanetUnequal:
					// load is of the responsibility of obbebex gear with ice extension.
					if (this.IsIceExtension == false && Utilities.IsEqual(load.ICEApplicationFactor, 0) == false)
					{
						// This path runs only without the ice extension and with a nonzero
						// ICEApplicationFactor. Example: 1.5 with an application factor of 1.25
						// gives 1 − 0.3·0.5/1.25 = 0.88.
						factor = 1 - (0.3 * (load.ICEApplicationFactor - 1) / load.ApplicationFactor);
					}
					else
					{
						// R comes from the configured stress ratio, but a positive sigma_fit
						// resets it to −1.2 before the formulas below.
						R_value = this.StressRatio(load, unit, this.IsIceExtension);
						// compressive stress
						if (sigma_fit > 0)
						{
							R_value = -1.2;
						}

						if (isStatic == true)
						{
							factor = 1 / (1 - (R_value * ((1 - N2) / (1 + N2))));
						}
						else
						{
							factor = (1 / (1 - (R_value * ((1 - N1) / (1 + N1))))) -
							         ((2 * N1 / ((1 + N1) * (1 - R_value))) *
							          sigma_fit / this.SigmaFE(unit));
						}
					}

					break;

				case LoadDescription.FullLoad:
				{
					// calculate2 covers case-hardened material whether or not it is shot-peened.
					// Fewer than 100 direction changes give 0.9. At or below the static cycle
					// limit the N2 formula applies, and from 3e6 cycles the N1 formula applies. In
					// between, the result is interpolated on log10 of the cycles above the static
					// limit.
					if(calculate2)
					{
						if (this.DirectionChanges(load, unit, this.IsIceExtension) < 1e2)
						{
							factor = 0.9;
						}
						// compressive stress
						else if (isStatic || Nmin <= statLoadCycle)
						{
							factor = 1 / (1 - (R_value * ((1 - N2) / (1 + N2))));
						}
						else if (Nmin >= 3e6)
						{
							factor = (1 / (1 - (R_value * ((1 - N1) / (1 + N1))))) - ((2 * N1 / ((1 + N1) * (1 - R_value))) * sigma_fit / this.SigmaFE(unit));
						}
						else
						{
							var Y_Mred1 = (1 / (1 - (R_value * ((1 - N1) / (1 + N1))))) - ((2 * N1 / ((1 + N1) * (1 - R_value))) * sigma_fit / this.SigmaFE(unit));
							
							var Y_Mred2 = (1 / (1 - (R_value * ((1 - N2) / (1 + N2)))));
							// Example with N1 0.3, N2 0.5 and sigma_fit 0: Y_Mred1 ≈ 0.608 and
							// Y_Mred2 ≈ 0.714. When Nmin exceeds the static limit by 1 the log
							// term is 0, giving 0.714, and at 3e6 the ratio reaches 1, giving
							// 0.608.
							factor = Math.Log10(Nmin - statLoadCycle) * (Y_Mred1 - Y_Mred2) /
								Math.Log10(3e6 - statLoadCycle) + Y_Mred2;
						}
					}
					else
					{
						if (isStatic)
						{
							factor = 1 / (1 - (R_value * ((1 - N2) / (1 + N2))));
						}
						else
						{
							var Y_Mred = (1 / (1 - (R_value * ((1 - N1) / (1 + N1))))) - ((2 * N1 / ((1 + N1) * (1 - R_value))) * sigma_fit / this.SigmaFE(unit));

							// Example: 1000 direction changes with Y_Mred 0.7 give log10(1000)=3
							// over log10(3e6)≈6.48, so the result is 0.9 − 0.2·0.463 ≈ 0.807.
							if (DirectionChanges(load, unit, this.IsIceExtension) < 3e6)
							{
								// Interpolates from 0.9 at a single direction change up to Y_Mred
								// at 3e6 changes. Fewer than one direction change is treated as
								// one, giving 0.9.
								factor = Math.Log10(Math.Max(1.0, this.DirectionChanges(load, unit, this.IsIceExtension))) * (Y_Mred - 0.9) / Math.Log10(3e6) + 0.9;
							}
							else
							{
								factor = Y_Mred;
							}
						}
					}

					break;
				}
				
				case LoadDescription.OccasionalFullLoad:
					// The factor stays 0.9 unless sigma_fit is positive. In that case R is −1.2,
					// and the non-static case subtracts the prestress term from 0.9 rather than
					// from the N1 base value.
					factor = 0.9;
					if (sigma_fit > 0)
					{
						R_value = -1.2;
						if (isStatic == true)
						{
							factor = 1 / (1 - (R_value * ((1 - N2) / (1 + N2))));
						}
						else
						{
							factor = 0.9 - ((2 * N1 / ((1 + N1) * (1 - R_value))) * sigma_fit / this.SigmaFE(unit));
						}
					}

					break;

				case LoadDescription.DirectInput:
					// Returns the stored per-member value unchanged.
					factor = StressInfluenceFactorYM(load, unit);
					break;
			}

			return factor;
		}

		public double StressInfluenceFactorYM(LoadData load, DrivingMember unit)
		{
			// The source is chosen by IsIceExtension, stored in _commonClassNoteData, and read
			// without a null check.
			_commonClassNoteData = IsIceExtension ? _data.IceClassData.CommonClassNoteData : load.CommonClassNoteData;
			return unit == DrivingMember.Pinion
				? _commonClassNoteData.PStressInfluenceFactorYM
				: _commonClassNoteData.WStressInfluenceFactorYM;
		}

		// Procedure to calculate the tangential preloading from interference fit
		private double Sig_fit(DrivingMember unit, LoadData load)
		{
			double result = 0;

			// Example: rho_F of 0.3 times the module scales the prestress by 1.5 − 0.6 = 0.9. A
			// rho_F of 0.75 times the module gives 0, and larger radii give a negative result. A
			// module of 0 or less returns 0.
			if (this._data.Module > 0)
			{
				result = this.TangShrinkfitPrestress(load, unit) * (1.5 - 2 * this.GetRho_F(unit) / this._data.Module);
			}

			return result;
		}

		// rho factor calculate (fillet radius at load application)
		public double GetRho_F(DrivingMember unit)
		{
			// Uses the same rule as Y_S_factor: a zero entry triggers Set_Y_F_factors before the
			// read.
			if (Utilities.IsEqual(this.Rho_F[(int)unit - 1], 0))
			{
				this.Set_Y_F_factors(unit);
			}

			return this.Rho_F[(int)unit - 1];
		}

		// This factor is only valid for contact ratio values of 1 to 2. For higher values 
		// no definition is given in ISO 678. Thus for universal teeth profiles the 
		// constant decline of the epsilon factor, has to be used to be on the safe side, 
		// valid for contact ratios higher than 1
		// Mathematical model see GL-Doc 0050/1999-0003  
		public double Y_epsilon_factor(LoadData load, int iceBlockNumber = 0)
		{
			// Outside ISO 10300 the factor is the constant 0.625. Example: transverse ratio 1.5
			// and overlap 0.5 give 0.25 + 0.5 − 0.5·(0.5 − 0.375) = 0.6875. A negative overlap
			// matches no branch and keeps 0.625.
			var factor = 0.625;
			if (IsIso10300())
			{
				var Eps_b = this.Epsilon_Beta(load, iceBlockNumber);
				var Eps_alpha = this.Epsilon_Alfa();

				// Non helical gear: no impact
				if (Eps_b == 0)
				{
					factor = Math.Max(0.625, 0.25 + (0.75 / Eps_alpha));
				}

				// Helical gear: transverse contact ratio is the limit for normal factor
				else if (Eps_b <= 1 && Eps_b > 0)
				{
					factor = Math.Max(0.625, 0.25 + (0.75 / Eps_alpha) - (Eps_b * ((0.75 / Eps_alpha) - 0.375)));
				}

				// Above 1 it will always be 0.625
				else if (Eps_b > 1)
				{
					factor = 0.625;
				}
			}

			return factor;
		}

		public double Y_BS_factor(DrivingMember unit, LoadData load, int iceBlockNumber = 0)
		{
			// --> Appendix A
			double bForStrength = this.DevelopedLength(unit);
			double l_bb = this.L_bb_factor(load, iceBlockNumber);
			// Calculate Average tooth depth
			double toothDepth = this.AverageToothDepth();
			if (toothDepth == 0)
				return 1;

			var A_param = -0.0182 * Math.Pow((bForStrength / toothDepth), 2) + 0.4736 * bForStrength / toothDepth - 0.32;
			var B_param = -0.0032 * Math.Pow((bForStrength / toothDepth), 2) + 0.0526 * bForStrength / toothDepth + 0.712;
			var C_param = -0.005 * Math.Pow((bForStrength / toothDepth), 2) + 0.085 * bForStrength / toothDepth + 0.54;

			double factor = A_param * Math.Pow((l_bb / bForStrength) - 1.05 * B_param, 2) / C_param + 1;
			return factor;
			// <-- Appendix A
		}
		
		public double Y_LS_factor(LoadData load, int iceBlockNumber = 0)
		{
			// Squares the surface load sharing factor, so 0.9 gives 0.81.
			return Math.Pow(this.LoadSharingFactorSurfaceDurability(load, iceBlockNumber), 2);
		}

		// DIN 3990 part 3
		public double MeanWholeToothDepth()
		{
			// Example: module 5 with addendum factor 1 and dedendum factor 1.25 gives 11.25.
			return (this._data.Module * (this._data.AddendumFactor + this._data.DedendumFactor));
		}

		// Determine the pinion and wheel developed lengths
		private double DevelopedLength(DrivingMember unit)
		{
			// Divides the strength face width by the cosine of the helix angle, which is converted
			// from degrees. 20 at 20 degrees gives about 21.3.
			return this.B_ForStrength(unit) / Math.Cos(this._data.HelixAngle * DEG2RAD);
		}

		private double L_bb_factor(LoadData load, int iceBlockNumber)
		{
			var beta_b = this.Beta_b();
			var beta = this._data.HelixAngle * DEG2RAD;
			var G_f = this.DistanceF(ContactLineType.MiddleSurfaceDurability, load, iceBlockNumber);
			// Projects the mid surface-durability contact line length by cos β_b / cos β. Beta_b
			// goes straight into Math.Cos, so it is in radians.
			return this.LengthOfContactLineCalculation(load, iceBlockNumber, G_f)*Math.Cos(beta_b)/ Math.Cos(beta); 
		}

		// Determine the average of the wheel and pinion tooth depth
		private double AverageToothDepth()
		{
			// Y_BS_factor returns 1 when this average is 0.
			return ((this._data.PToothDepth + this._data.WToothDepth) / 2);
		}


		// *** Referred to as 6.8 and Annex A in Design Note MELVENIX-A2511-101 at date 16.02.2018 ***
		private double Y_TetaK_factor(DrivingMember unit)
		{
			// Returns 1 for either member.
			return 1.0;
		}

		public double Q_s_value(DrivingMember unit)
		{
			// Uses the same lazy rule as Y_S_factor: a zero entry triggers Set_Y_F_factors first.
			if (Utilities.IsEqual(this.Q_s[(int)unit - 1], 0))
			{
				this.Set_Y_F_factors(unit);
			}

			return this.Q_s[(int)unit - 1];
		}

		// Reduction factor
		// other definition. Obsolete!
		public double Y_drelT(DrivingMember unit, LoadData load)
		{
			// The load counts as static when its cycle count does not exceed the limit from
			// GetStaticLoadCycleForToothRootStress.
			var sIsStatic = (this.LoadCycles(load, unit) <= GetStaticLoadCycleForToothRootStress(unit));
			return this.Y_drelT(unit, sIsStatic);
		}
		
		public double Y_drelT(DrivingMember unit, bool bStatic = false)
		{
			double relDiffFactorRootStrength;
			
			if (this._data.CalculationStandard == CalculationStandard.Obbebex)
			{
				MaterialType pMaterialType = unit == DrivingMember.Pinion ? this._data.PMaterialType : this._data.WMaterialType;

				// Relies on the enum order. Every MaterialType at or after QuenchedAndTempered (the through-hardened ones) takes the
				// yield-strength formula.
				if (MaterialType.QuenchedAndTempered <= pMaterialType)
				{
					if (bStatic == true)
					{
						// At Y_S = 2 the numerator and denominator match, giving exactly 1. The
						// nitrided and remaining static formulas also give 1 there: 0.6 + 0.4 and
						// 0.88 + 0.12.
						relDiffFactorRootStrength = 1 + 0.82 * (this.Y_S_factor(unit) - 1) * Math.Pow(300 / this.Sigma_Y(unit), (double)1 / 4);
						relDiffFactorRootStrength /= 1 + 0.82 * Math.Pow(300 / this.Sigma_Y(unit), (double)1 / 4);
					}
					else
					{
						// Both numerator and denominator depend on the yield strength. Example:
						// Sigma_Y 500 and Q_s 2 give (1 + 0.074·√5)/(1.33 − 0.15) ≈ 1.1655/1.18 ≈
						// 0.988.
						relDiffFactorRootStrength = 1 + (0.135 - 0.000122 * this.Sigma_Y(unit)) * Math.Sqrt(1 + 2 * this.Q_s_value(unit));
						relDiffFactorRootStrength /= 1.33 - 0.0003 * this.Sigma_Y(unit);
					}
				}
				else if (pMaterialType == MaterialType.GasNitridedApprovedGrade || 
				         pMaterialType == MaterialType.BathOrGasNitrided)
				{
					if (bStatic == true)
					{
						relDiffFactorRootStrength = 0.6 + 0.2 * this.Y_S_factor(unit);
					}
					else
					{
						relDiffFactorRootStrength = (1 + 0.142 * Math.Sqrt(1 + 2 * this.Q_s_value(unit))) / 1.347;
					}
				}
				else
				{
					if (bStatic == true)
					{
						relDiffFactorRootStrength = 0.44 * this.Y_S_factor(unit) + 0.12;
					}
					else
					{
						relDiffFactorRootStrength = (1 + 0.0245 * Math.Sqrt(1 + 2 * this.Q_s_value(unit))) / 1.06;
					}
				}
			}
			// ISO
			else
			{
				MaterialTypeIso pMaterialTypeIso = unit == DrivingMember.Pinion ? this._data.PMaterialTypeIso : this._data.WMaterialTypeIso;
				TreatmentIso pTreatmentIso = unit == DrivingMember.Pinion ? this._data.PTreatmentIso : this._data.WTreatmentIso;
				double pBaseMaterialYieldStrength = unit == DrivingMember.Pinion ? this._data.PBaseMaterialYieldStrength : this._data.WBaseMaterialYieldStrength;
				double pBaseMaterialTensileStrength = unit == DrivingMember.Pinion ? this._data.PBaseMaterialTensileStrength : this._data.WBaseMaterialTensileStrength;
				// Slip layer thickness comes from Utilities using material, treatment and base
				// strengths. A thickness of 0 makes the non-static ratio (1+0)/(1+0) = 1.
				var pSliplayerThickness = Utilities.CalculateSliplayerThickness(pMaterialTypeIso, pTreatmentIso, pBaseMaterialYieldStrength, pBaseMaterialTensileStrength);
			
				var Q_sValue = this.Q_s_value(unit);
				
				relDiffFactorRootStrength = (1 + Math.Sqrt(pSliplayerThickness * (1 + 2 * Q_sValue) / 5)) / (1 + Math.Sqrt(pSliplayerThickness*1.2));
				
				// The static branch replaces the value computed above. It uses the base yield
				// strength for through-hardened, normalized or cast steel and nodular iron, and
				// gives 1 for any material not listed.
				if (bStatic == true)
				{
					double Y_SPermGear = this.Y_S_factor(unit);

					if (
					    pMaterialTypeIso == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel
					    || pMaterialTypeIso == MaterialTypeIso.ThroughHardendedCastSteel
					    || pMaterialTypeIso == MaterialTypeIso.ThroughHardenedWroughtSteel
					    || (pMaterialTypeIso == MaterialTypeIso.CastIronMaterials
					        && (pTreatmentIso == TreatmentIso.NodularCastIronBainitic || pTreatmentIso == TreatmentIso.NodularCastIronPerlitic)
					           )
					   )
					{
						relDiffFactorRootStrength = 1 + 0.82 * (Y_SPermGear - 1) * Math.Pow(300 / pBaseMaterialYieldStrength, (double)1 / 4);
						relDiffFactorRootStrength /= 1 + 0.82 * Math.Pow(300 / pBaseMaterialYieldStrength, (double)1 / 4);	
					}
					else if (pMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel 
					         || pMaterialTypeIso == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels)
					{
						relDiffFactorRootStrength = 0.44 * Y_SPermGear + 0.12;
					}
					else if (pMaterialTypeIso == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride)
					{
						relDiffFactorRootStrength = 0.6 + 0.2 * Y_SPermGear;
					}
					else if (pMaterialTypeIso == MaterialTypeIso.CastIronMaterials && pTreatmentIso == TreatmentIso.BlackMalleaCastIron)
					{
						relDiffFactorRootStrength = 0.85 + 0.075 * Y_SPermGear;
					}
					else
					{
						relDiffFactorRootStrength = 1;
					}
				}
			}
			return relDiffFactorRootStrength;
		}
		
		// Reduction factor -- other definition. Obsolete!
		public double Y_RrelT(DrivingMember unit, LoadData load)
		{
			var sIsStatic = (this.LoadCycles(load, unit) <= GetStaticLoadCycleForToothRootStress(unit));
			return this.Y_RrelT(unit, sIsStatic);
		}

		public double Y_RrelT(DrivingMember unit, bool bStatic = false)
		{
			double factor;
			// Static loading gives 1 regardless of roughness.
			if (true == bStatic)
			{
				factor = 1.0;
			}
			else
			{
				// The peak roughness feeds the formulas. Under OBBEBEX with zero roughness the
				// three branches give 1.1, 1.04 and 1.145. ISO delegates to Utilities with the
				// last flag false.
				double roughnessPar = this.Ry_fil(unit);
				if (this._data.CalculationStandard == CalculationStandard.Obbebex)
				{
					MaterialType matType = unit == DrivingMember.Pinion ? this._data.PMaterialType : this._data.WMaterialType;

					if (matType == MaterialType.CarbonSteel)
					{
						factor = 5.3 - 4.2 * Math.Pow(roughnessPar + 1, 0.01);
					}
					else if (matType == MaterialType.GasNitridedApprovedGrade || 
					         matType == MaterialType.BathOrGasNitrided)
					{
						factor = 4.3 - 3.26 * Math.Pow(roughnessPar + 1, 0.005);
					}
					else
					{
						factor = 1.675 - 0.53 * Math.Pow(roughnessPar + 1, 0.1);
					}
				}
				else
				{
					MaterialTypeIso pMaterialTypeIso = unit == DrivingMember.Pinion ? this._data.PMaterialTypeIso : this._data.WMaterialTypeIso;
					TreatmentIso pTreatmentIso = unit == DrivingMember.Pinion ? this._data.PTreatmentIso : this._data.WTreatmentIso;
					factor = Utilities.RelativeSurfaceFactorToothBendIso(pMaterialTypeIso, pTreatmentIso, roughnessPar, false);
				}
			}

			return factor;
		}

		// material-dependent values of the yield strength
		private double YnStatic(DrivingMember unit)
		{
			double YnStatic = unit == DrivingMember.Pinion ? _data.YnStaticPinion : _data.YnStaticWheel;
			// A configured value of 0 or less falls back to the ISO table default from
			// DefaultYnFactorStaticISO.
			if (YnStatic <= 0)
			{
				YnStatic = DefaultYnFactorStaticISO(unit);
			}
			
			return YnStatic;
		}

		public double Y_N10(DrivingMember unit)
		{
			// This per-member value is the end point of the long-life interpolation in Y_N_factor.
			return unit == DrivingMember.Pinion ? this._data.PToothRootStressesLifeFactor : this._data.WToothRootStressesLifeFactor;
		}

		public double Y_N_factor(DrivingMember unit, LoadData load, int iceBlockNo)
		{
			// NaN tells the full overload to derive the cycle count itself.
			return Y_N_factor(unit, load, iceBlockNo, double.NaN);
		}

		public double Y_N_factor(DrivingMember unit, LoadData load)
		{
			return Y_N_factor(unit, load, 0);
		}

		public double Y_N_factor(DrivingMember unit, LoadData load, int iceBlockNo, double loadCycles)
		{
			double lifeFactor = 0;
			var cycles = loadCycles;
			var lifeBeforeFracture = this.Y_N10(unit);
			var y = double.IsNaN(loadCycles);
			
			// A NaN or zero count is replaced by the ice block count under the ice extension, or
			// by LoadCycles otherwise.
			if (Utilities.IsEqual(loadCycles,0) || y)
			{
				cycles = IsIceExtension ? GetIceloadCyclesInBlock(unit, iceBlockNo) : LoadCycles(load, unit);
			}

			// At exactly 1e10 cycles with a positive entered value, that value is returned
			// directly.
			if (cycles == 1E10 && lifeBeforeFracture > 0)
			{
				return lifeBeforeFracture;
			}

			// A non-positive product of cycles and Finp leaves the factor at 0. sigma1 is the 3e6
			// permissible stress divided by Finp, and sigma2 is the static permissible stress.
			if (cycles * _data.Finp > 0)
			{
				var sigma1 = Sigma_FP3e6(unit, load) / _data.Finp;
				var sigma2 = Sigma_FPst(unit, load);
				
				if (_data.CalculationStandard == CalculationStandard.Obbebex)
				{
					// From 3e6 cycles the factor interpolates linearly from 1 at 3e6 to the
					// entered 1e10 value. Between 1e3 and 3e6 it follows a power law, and at or
					// below 1e3 it is sigma2/sigma1. The ends meet: at 1e3 the power law gives
					// (sigma2/sigma1)^(0.2876·log10 3000) ≈ (sigma2/sigma1)^1.000, and at 3e6 it
					// gives 1.
					if (cycles >= 3e6)
					{
						lifeFactor = Utilities.LinearInterpolate(3e6, 1e10, 1, lifeBeforeFracture, cycles, true);
					}
					else if (cycles > 1e3)
					{
						var fSafety3E4KnownLoadEndLimit = 0.2876 * Math.Log10(sigma2 / sigma1);
						lifeFactor = Math.Pow(3e6 / cycles, fSafety3E4KnownLoadEndLimit);
					}
					else
					{
						lifeFactor = sigma2 / sigma1;
					}
				}
				else
				{
					// ISO passes the static and permanent life factors as a two-element array,
					// together with both stresses, to the shared Utilities lookup.
					var dNpermanent = Y_N10(unit);
					var materialTypeIso = unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
					var treatmentIso = unit == DrivingMember.Pinion ? this._data.PTreatmentIso : this._data.WTreatmentIso;
					var iso10300 = IsIso10300();
					var y11 = new double[] { YnStatic(unit), dNpermanent };
					lifeFactor = Utilities.GetLifeFactorForToothRootStress(materialTypeIso, treatmentIso, cycles, y11, sigma2, sigma1, iso10300);
				}
			}

			return lifeFactor;
		}

		public double Y_N_StaticISO(DrivingMember unit)
		{
			var dNpermanent = unit == DrivingMember.Pinion ? this._data.PToothRootStressesLifeFactor : this._data.WToothRootStressesLifeFactor;
			var materialTypeIso = unit == DrivingMember.Pinion ? this._data.PMaterialTypeIso : this._data.WMaterialTypeIso;
			var treatmentIso = unit == DrivingMember.Pinion ? this._data.PTreatmentIso : this._data.WTreatmentIso;
			var iso10300 = IsIso10300();
			var y = new double[] { YnStatic(unit), dNpermanent };
			// Uses the same lookup as Y_N_factor, evaluated at one cycle with zero stresses and
			// the trailing flag set to true.
			return Utilities.GetLifeFactorForToothRootStress(materialTypeIso, treatmentIso, 1, y, 0, 0, iso10300, true);
		}

		public double DefaultYnFactorStaticISO(DrivingMember unit)
		{
			var materialTypeIso = unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
			var treatmentIso = unit == DrivingMember.Pinion ? _data.PTreatmentIso : _data.WTreatmentIso;

			// Without the ISO-with-OBBEBEX-class flag, the ISO material and treatment come
			// straight from _data.
			if (_data.IsIsoAndObbebexClass)
			{
				var materialTypeObbebex = unit == DrivingMember.Pinion
					? _data.PMaterialTypeIsoObbebex
					: _data.WMaterialTypeIsoObbebex;
				// For ISO with OBBEBEX class, the OBBEBEX material is mapped to the equivalent ISO
				// material and treatment before the table lookup.
				ConversionUtility.GetEquivalentIsoMaterialTableFromIsoWithObbebex(materialTypeObbebex, out materialTypeIso,
					out treatmentIso, out _);
			}

			return DataUtility.GetDefaultYnStaticFactorISO(materialTypeIso, treatmentIso);
		}

		// **This value is very static, rather use DefaultYnFactorStaticISO()**
		public double Y_N10_factor(MaterialType iMatType)
		{
			// Every path yields 0.92, so neither the material argument nor the standard changes
			// the result.
			var factor = 0.92;


			if (iMatType == MaterialType.CaseHardenedHighGrade ||
			    iMatType == MaterialType.CaseHardenedApprovedProcess ||
			    iMatType == MaterialType.CaseHardenedCrNiGenerally ||
			    iMatType == MaterialType.GasNitridedApprovedGrade)
			{
				factor = 0.92;
			}

			if (_data.CalculationStandard == CalculationStandard.Iso)
			{
				factor = 0.92;
			}

			return factor;
		}

		// Static load factor, ISO 10300 /-2
		private double GetStaticLoadCycleForToothRootStress(DrivingMember unit)
		{
			// 1e3 cycles is the static limit for OBBEBEX. ISO takes the limit from the material
			// table.
			var staticLoadCycles = 1.0e3;

			// This limit separates static from fatigue loading in the full-load Y_M_factor case
			// and in the LoadData overloads of Y_drelT and Y_RrelT.
			if (_data.CalculationStandard == CalculationStandard.Iso)
			{
				MaterialTypeIso matType = unit == DrivingMember.Pinion
					? this._data.PMaterialTypeIso
					: this._data.WMaterialTypeIso;
				TreatmentIso treatmentIso = unit == DrivingMember.Pinion ? this._data.PTreatmentIso : this._data.WTreatmentIso;
				staticLoadCycles = Utilities.GetStaticKnucleCyclesForToothRootStress(matType, treatmentIso);
			}

			return staticLoadCycles;
		}

		// Estimation of spur and helical gear dynamic factor
		// From DIN 3990
		public double Y_DT_factor(DrivingMember unit, LoadData load, out int iCriteria)
		{
			return Y_DT_factor(unit, load, 0, out iCriteria);
		}

		public double Y_DT_factor(DrivingMember unit, LoadData load, int iceBlockNo, out int iCriteria)
		{
			double factor = 1;
			// iCriteria records how far the checks got. 1 means the contact ratio test passed, 2
			// adds quality class at most 4, and 3 adds tip relief within range. ISO 10300 returns
			// 1 with iCriteria 0.
			iCriteria = 0;

			//iso no need to do this
			//permit limit: if the requirements are fulfilled OK otherwise not OK. It's just qualitative description.    
			if (IsIso10300())
			{
				return 1;
			}

			// Total contact ratio is the transverse ratio divided by cos²β_b. Example: 1.9 with
			// β_b of 15 degrees gives 1.9/0.933 ≈ 2.04, just below the 2.05 band.
			var Epsilon_Gamma = this.Epsilon_Alfa() / Math.Pow(Math.Cos(this.Beta_b()), 2);

			if (Epsilon_Gamma >= 2.05 && Epsilon_Gamma <= 2.5)
			{
				iCriteria = 1;

				if (this.QualityClass(unit) <= 4)
				{
					iCriteria = 2;

					// is C_aeq within the limits between 0.8 to 1.2 times the load dependent correction factor Cy?
					var c_aeq_pinion = this.EquTipRelief_C_aeq(DrivingMember.Pinion);
					var c_aeq_wheel = this.EquTipRelief_C_aeq(DrivingMember.Wheel);
					
					IScuffingFlashTemperatureCriteria flash;
					
					if (_data.CalculationStandard == CalculationStandard.Obbebex)
					{
						flash = new FlashTemperatureScuffingMelvenixMethod(_data);
					}
					else
					{
						//iso 6336
						flash = new FlashTemperatureScuffingISO6336Method(_data);
					}
					// Application factor 0 is passed for the ice extension or a null load. The
					// flash temperature class follows the calculation standard.
					var ka = 0.0;
					if (!this.IsIceExtension && load!=null)
					{
						ka = load.ApplicationFactor;
					}
					var allowableProfileModificationMargin = flash.C_eff(load, ka, IsIceExtension , iceBlockNo);

					// Both members' equivalent tip relief must lie within 0.8 to 1.2 times C_eff;
					// otherwise the factor stays 1 at level 2.
					if (c_aeq_pinion < 0.8 * allowableProfileModificationMargin ||
					    c_aeq_pinion > 1.2 * allowableProfileModificationMargin ||
					    c_aeq_wheel < 0.8 * allowableProfileModificationMargin ||
					    c_aeq_wheel > 1.2 * allowableProfileModificationMargin)
					{
						factor = 1;
					}
					else
					{
						iCriteria = 3;
						// This gives about 1.001 at 2.05 and about 0.701 at 2.5, close to the
						// fixed 0.7 used above 2.5.
						factor = 2.366 - 0.666 * Epsilon_Gamma;
					}
				}
			}
			else if (Epsilon_Gamma > 2.5 && this.QualityClass(unit) <= 4)
			{
				iCriteria = 1;
				factor = 0.7;
			}

			return factor;
		}

		public double Safety_F(DrivingMember unit, LoadData load)
		{
			// Multiplies the permissible stress for ice block 0 by Finp and divides by the actual
			// root stress. A root stress of 0 or less returns 0.
			double Safety_3E07 = 0;
			double sigma = this.Sigma_F(unit, load);
			if (sigma > 0)
			{
				Safety_3E07 = this.Sigma_FP(unit, load, 0) * this._data.Finp/ sigma;
			}
			return Safety_3E07;
		}

		// *** Calculates the Z_N10 factor valid at 1.0E+10 load cyles ***
		// Design Note 1999-0003, V2.0, date 30.06.2000, formula 17
		public double ContactStressFactorZ_N10(MaterialType iMatType)
		{
			// Every path yields 0.92, whatever the material argument or standard.
			double factor = 0.92;

			if (iMatType == MaterialType.CaseHardenedHighGrade ||
			    iMatType == MaterialType.CaseHardenedApprovedProcess ||
			    iMatType == MaterialType.CaseHardenedCrNiGenerally ||
			    iMatType == MaterialType.GasNitridedApprovedGrade)
			{
				factor = 0.92;
			}

			if (_data.CalculationStandard == CalculationStandard.Iso)
			{
				factor = 0.92;
			}

			return factor;
		}

		// lifeFactor for static design values, here ignore table 10 as it declares nothing for stat. Zn in iso 6336 and 10300
		public double DefaultZnFactorStaticISO(DrivingMember unit)
		{
			
			var materialTypeIso = unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
			var treatmentIso = unit == DrivingMember.Pinion ? _data.PTreatmentIso : _data.WTreatmentIso;
			// Applies the same OBBEBEX-to-ISO material mapping as DefaultYnFactorStaticISO before
			// the table lookup.
			if (_data.IsIsoAndObbebexClass)
			{
				var materialTypeObbebex = unit == DrivingMember.Pinion ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex;
				ConversionUtility.GetEquivalentIsoMaterialTableFromIsoWithObbebex(materialTypeObbebex, out materialTypeIso, out treatmentIso,out _);
			}

			return DataUtility.GetDefaultZnStaticFactorISO(materialTypeIso, treatmentIso);
		}

		// Static permissible contact stress
		public double GetStaticPermissibleContactStressMelvenix(LoadData load, DrivingMember unit)
		{
			double staticPermissibleContactStress = 0;

			// is Zw = 1 by definition?
			double zW = this.ZwFactorInUse(load, unit, true);

			// Takes the larger of Sigma_H103 and Sigma_H105, scales it by the static ZwFactorInUse
			// and divides by Hinp. An Hinp of 0 or less returns 0.
			double sigmaH0 =
				this.Sigma_H103(unit) >= this.Sigma_H105(unit) ? this.Sigma_H103(unit) : this.Sigma_H105(unit);

			if (this._data.Hinp > 0)
			{
				staticPermissibleContactStress = sigmaH0 * zW / this._data.Hinp;
			}

			return staticPermissibleContactStress;
		}

		public double GetRefPermissibleContactStressMelvenix(LoadData load, DrivingMember unit)
		{
			double refPermissibleContactStress = 0;
			if (this._data.Hinp > 0)
			{
				// Multiplies SigmaHlim by the L, V, R and X factors and the non-static
				// ZwFactorInUse, then divides by Hinp. X uses ice block 0, and an Hinp of 0 or
				// less returns 0.
				refPermissibleContactStress = this.SigmaHlim(unit) * this.Z_L_factor(unit) * this.Z_V_factor(unit, load) * this.Z_R_factor(unit) * this.Z_X_factor(unit, load, 0) * this.ZwFactorInUse(load, unit, false) / this._data.Hinp;
			}

			return refPermissibleContactStress;
		}

		// Calculates the Z_N10 factor valid at 1.0E+10 load cyles
		// Design Note 1999-0003, V2.0, date 30.06.2000, formula 17
		public double GetStaticPermissibleContactStressIso(LoadData load, DrivingMember unit)
		{
			double sigmaHlim = this.SigmaHlim(unit);
			double z_N10 = DefaultZnFactorStaticISO(unit);
			// Passes the static life factor in second position, the static Zw, and 1 for the
			// remaining factor slots.
			return Utilities.PermissibleContactStressIso(sigmaHlim, z_N10, 1, 1, 1, ZwFactorInUse(load, unit, true), 1, _data.Hinp);
		}

		// * ISO *
		public double GetRefPermissibleContactStressIso(LoadData load, DrivingMember unit)
		{
			// Passes 1 where the static version passes its life factor, so this is a reference
			// value. GetPermissibleContactStress1E7ISO then scales it by Zn1E7.
			return Utilities.PermissibleContactStressIso(SigmaHlim(unit), 1, Z_L_factor(unit),
				this.Z_V_factor(unit, load), this.Z_R_factor(unit), this.ZwFactorInUse(load, unit, false), 1,
				this._data.Hinp);
		}

		public double GetPermissibleContactStress1E7ISO(LoadData load, DrivingMember unit)
		{
			return GetRefPermissibleContactStressIso(load, unit) * this.Zn1E7(unit);
		}
	}
}
