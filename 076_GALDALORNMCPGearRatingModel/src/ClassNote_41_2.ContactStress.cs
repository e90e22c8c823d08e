/*
 * Computes the pitting side of a gear rating for the pinion or the wheel. It covers the endurance
 * limits (SigmaHlim, Sigma_H103, Sigma_H105), the influence factors Z_L, Z_V, Z_R, Z_W, Z_X and
 * Z_N, and the geometry factors Z_H, Z_E, Z_epsilon, Z_beta, Z_BD, Z_M and Z_K, and combines them
 * into the working stress Sigma_H and the permissible stress Sigma_HP. Many methods branch on
 * _data.CalculationStandard: the Obbebex path uses MaterialType tables and closed formulas, the
 * ISO path uses the ISO material groups and Utilities helpers, and bevel gears switch to ISO 10300
 * variants through IsIso10300. Sigma_HP multiplies SigmaHlim by SetZ_N_factor, Z_L, Z_V, Z_R,
 * ZwFactorInUse and Z_X_factor, then divides by _data.Hinp. SetZ_N_factor writes Z_N_103 and
 * Z_N_105, and Z_X_factor fills Z_X; all three are class fields indexed by (int)unit - 1.
 */
using System;
using System.Linq;


namespace GALDALOR.NMCP.GearRating.Model
{
	public partial class ClassNote_41_2
	{
		#region Public functions ISO6336:2005

		/// <summary>
		/// 25-2 SigmaHlim permissible contact stress (Pittung)
		/// calculated with values of surface hardness on the flanks
		/// 216-A40: ZGX_Hlim_Load_Sum
		/// </summary>
		public double SigmaHlim(DrivingMember unit)
		{
			// A user-entered endurance limit above zero is returned unchanged. The tables below
			// run only when the entered value is zero or negative.
			double dSigHlim = (unit == DrivingMember.Pinion) ? _data.PContactStressEnduranceLimit : _data.WContactStressEnduranceLimit;
			if (dSigHlim <= 0.0)
			{
				// Every branch below depends on the standard. If a material matches no case,
				// dSigHlim keeps the entered value, which is zero or negative.
				if (_data.CalculationStandard != CalculationStandard.Obbebex)
				{
					// Fixed values apply to the hardened groups. The other groups are linear in
					// the flank Vickers hardness; for example, AlloyedSteelInductionHardened with
					// HV 600 gives 0.7 * 600 + 800 = 1220.
					if (_data.IsIsoAndObbebexClass)
					{
						MaterialTypeIsoObbebex iMaterial = (unit == DrivingMember.Pinion) ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex;
						switch (iMaterial)
						{
							case MaterialTypeIsoObbebex.CasehardeningCaseHarden:
								dSigHlim = 1500.0;
								break;
							case MaterialTypeIsoObbebex.NitridingSteelGasNitrided:
								dSigHlim = 1250.0;
								break;
							case MaterialTypeIsoObbebex.AlloyedSteelNitrided:
								dSigHlim = 1000.0;
								break;
							case MaterialTypeIsoObbebex.AlloyedSteelInductionHardened: //HV of flank
								dSigHlim = 0.7 * HV_flank(unit) + 800.0;//b hardened
								break;
							case MaterialTypeIsoObbebex.AlloyedSteel: //HV of flank
								dSigHlim = 1.3 * HV_flank(unit) + 350.0;
								break;
							case MaterialTypeIsoObbebex.UnalloyedSteel: //HV of flank
								dSigHlim = 0.9 * HV_flank(unit) + 370.0;
								break;
							case MaterialTypeIsoObbebex.StructuralSteel: //HV of flank
								dSigHlim = 1.0 * HV_flank(unit) + 200.0;
								break;
							case MaterialTypeIsoObbebex.CastSteel:
							case MaterialTypeIsoObbebex.NodularCastIron: //HV of flank
								dSigHlim = 1.0 * HV_flank(unit) + 150.0;
								break;
							default:
								break;
						}
					}
					else
					{
						// ISO path: Utilities supplies slope a and intercept b for the material,
						// quality and treatment, and the limit is linear in the minimum flank
						// surface hardness.
						double minFlankSurfaceHardness = (unit == DrivingMember.Pinion) ? _data.PMinFlankSurfaceHardness : _data.WMinFlankSurfaceHardness;
						MaterialTypeIso materialTypeIso = (unit == DrivingMember.Pinion) ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
						MaterialQualityIso materialQualityIso = (unit == DrivingMember.Pinion) ? _data.PMaterialQualityIso : _data.WMaterialQualityIso;
						TreatmentIso treatmentIso = (unit == DrivingMember.Pinion) ? _data.PTreatmentIso : _data.WTreatmentIso;
						double a, b;
						// The hardness is also passed in, so the constants returned can depend on
						// the hardness range.
						Utilities.GetConstantsForAllowableStressNumberIso(materialTypeIso, materialQualityIso, treatmentIso, out a, out b, minFlankSurfaceHardness);
						dSigHlim = a * minFlankSurfaceHardness + b;
					}
				}
				else
				{
                    // Obbebex path: case-hardened and nitrided grades get fixed limits, while
                    // induction-hardened, quenched-and-tempered and carbon steels are linear in
                    // surface hardness. For example, QuenchedAndTempered with hardness 300 gives
                    // 350 + 1.4 * 300 = 770.
                    double surfaceHardness = (unit == DrivingMember.Pinion) ? _data.PSurfaceHardness : _data.WSurfaceHardness;
                    MaterialType iMaterialLoc = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
                    if (iMaterialLoc == MaterialType.CaseHardenedHighGrade)
                    {
                        dSigHlim = 1650.0;
                    }
                    else if (iMaterialLoc == MaterialType.CaseHardenedApprovedProcess)
                    {
                        dSigHlim = 1500.0;
                    }
                    else if (iMaterialLoc == MaterialType.CaseHardenedCrNiGenerally)
                    {
                        dSigHlim = 1500.0;
                    }
                    else if (iMaterialLoc == MaterialType.CaseHardenedMnCrGenerally)
                    {
                        dSigHlim = 1500.0;
                    }
                    else if (iMaterialLoc == MaterialType.GasNitridedApprovedGrade)
                    {
                        dSigHlim = 1250.0;
                    }
                    else if (iMaterialLoc == MaterialType.BathOrGasNitrided)
                    {
                        dSigHlim = 1000.0;
                    }
                    else if (iMaterialLoc == MaterialType.InductionHardenedRoot)
                    {
                        dSigHlim = 750.0 + 0.75 * surfaceHardness; //HV of surf
                    }
                    else if (iMaterialLoc == MaterialType.InductionHardenedFlank)
                    {
                        dSigHlim = 750.0 + 0.75 * surfaceHardness;
                    }
                    else if (iMaterialLoc == MaterialType.QuenchedAndTempered)
                    {
                        dSigHlim = 350.0 + 1.4 * surfaceHardness;
                    }
                    else if (iMaterialLoc == MaterialType.CarbonSteel)
                    {
                        dSigHlim = 250.0 + 1.5 * surfaceHardness;
                    }
                    ////Cast
                    if (((unit == DrivingMember.Pinion) ? _data.PMaterialMethod : _data.WMaterialMethod) == ManufacturingMethod.Cast)
                    {
                        // A cast part is derated after the table lookup, so 770 becomes 654.5.
                        dSigHlim *= 0.85;
                    }
                }
			}

			return dSigHlim;
		}

		/// <summary>
		/// 25-4 permissible contact stress - Grenzschlagwech selfestigkeit for Zn = 1000
		/// 216-A40: ZGX_Hlim_Load_Sum
		/// </summary>
		public double Sigma_H103(DrivingMember unit)
		{
			// The value is selected by the Obbebex MaterialType whatever the calculation standard
			// is. An unmatched material returns 0.
			double dSigHlim103 = 0.0;
			MaterialType iMaterial = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
			if (iMaterial == MaterialType.CaseHardenedHighGrade)
			{
				dSigHlim103 = 3100.0;
			}
			else if (iMaterial == MaterialType.CaseHardenedApprovedProcess)
			{
				dSigHlim103 = 3100.0;
            }
			else if (iMaterial == MaterialType.CaseHardenedCrNiGenerally)
			{
				dSigHlim103 = 3100.0;
			}
			else if (iMaterial == MaterialType.CaseHardenedMnCrGenerally)
			{
				dSigHlim103 = 3100.0;
			}
			else if (iMaterial == MaterialType.GasNitridedApprovedGrade)
			{
				// Nitrided grades scale the member's own SigmaHlim, so this depends on that
				// result, including any user-entered limit.
				dSigHlim103 = 1.3 * SigmaHlim(unit);
			}
			else if (iMaterial == MaterialType.BathOrGasNitrided)
			{
				dSigHlim103 = 1.3 * SigmaHlim(unit);
			}
			else if (iMaterial == MaterialType.InductionHardenedRoot)
			{
				// The induction-hardened and quenched-and-tempered grades scale the surface
				// hardness from HV_surf rather than SigmaHlim.
				double dSurfBH = HV_surf(unit);
				dSigHlim103 = 4.5 * dSurfBH;
			}
			else if (iMaterial == MaterialType.InductionHardenedFlank)
			{
				double dSurfBH = HV_surf(unit);
				dSigHlim103 = 4.5 * dSurfBH;
			}
			else if (iMaterial == MaterialType.QuenchedAndTempered)
			{
				double dSurfBH = HV_surf(unit);
				dSigHlim103 = 4.5 * dSurfBH;
			}
			else if (iMaterial == MaterialType.CarbonSteel)
			{
				dSigHlim103 = 1.6 * SigmaHlim(unit);
			}

			return dSigHlim103;
		}

		/// <summary>
		/// 25-3 permissible contact stress - Grenzschlagwech selfestigkeit for Zn = 100000
		/// 216-A40: ZGX_Hlim_Load_Sum
		/// </summary>
		public double Sigma_H105(DrivingMember unit)
		{
			// This mirrors Sigma_H103, with lower fixed values for the case-hardened grades and
			// 1.3 or 1.6 times SigmaHlim for the others. An unmatched material returns 0.
			double dSigHlim105 = 0.0;
            MaterialType iMaterial = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
            if (iMaterial == MaterialType.CaseHardenedHighGrade)
            {
                dSigHlim105 = 2500.0;
            }
            else if (iMaterial == MaterialType.CaseHardenedApprovedProcess)
            {
                dSigHlim105 = 2400.0;
            }
            else if (iMaterial == MaterialType.CaseHardenedCrNiGenerally)
            {
                dSigHlim105 = 2400.0;
            }
            else if (iMaterial == MaterialType.CaseHardenedMnCrGenerally)
            {
                dSigHlim105 = 2400.0;
            }
            else if (iMaterial == MaterialType.GasNitridedApprovedGrade)
            {
                dSigHlim105 = 1.3 * SigmaHlim(unit);
            }
            else if (iMaterial == MaterialType.BathOrGasNitrided)
            {
                dSigHlim105 = 1.3 * SigmaHlim(unit);
            }
            else if (iMaterial == MaterialType.InductionHardenedRoot)
            {
                dSigHlim105 = 1.6 * SigmaHlim(unit);
            }
            else if (iMaterial == MaterialType.InductionHardenedFlank)
            {
                dSigHlim105 = 1.6 * SigmaHlim(unit);
            }
            else if (iMaterial == MaterialType.QuenchedAndTempered)
            {
                dSigHlim105 = 1.6 * SigmaHlim(unit);
            }
            else if (iMaterial == MaterialType.CarbonSteel)
            {
                dSigHlim105 = 1.6 * SigmaHlim(unit);
            }

			return dSigHlim105;
		}

		/// <summary>
		/// The smaller SigmaHlim of the two members selects the ISO constants in Czl and in the Z_R
		/// exponent.
		/// </summary>
		private double GetAllowableStressNumberSofterPart()
		{
			double dSigma_H_Lim_Pinion = SigmaHlim(DrivingMember.Pinion);
			return Math.Min(SigmaHlim(DrivingMember.Wheel), dSigma_H_Lim_Pinion);
		}

		/// <summary>
		/// C_ZL from the softer limit: 0.83 below 850, 0.91 from 1200, and linear in between. A
		/// limit of 1000 gives 1000 / 4375 + 0.6357 = 0.8643. At 1200 the linear part also gives
		/// 0.9100, so the curve has no step.
		/// </summary>
		private double Czl()
		{
			double softerParAllowableStressNumberSofter = this.GetAllowableStressNumberSofterPart();
			double dBase_Stress = 0.83;
			if ((softerParAllowableStressNumberSofter >= 850.0) && (softerParAllowableStressNumberSofter < 1200.0))
			{
				dBase_Stress = ((softerParAllowableStressNumberSofter / 4375.0) + 0.6357);
			}
			else if (softerParAllowableStressNumberSofter >= 1200.0)
			{
				dBase_Stress = 0.91;
			}
			return dBase_Stress;
		}

		/// <summary>
		/// 26 Z_L factor
		/// 216-A40: ZGX_Z_L_Sum
		/// </summary>
		public double Z_L_factor(DrivingMember unit)
		{
			double dZ_L = 0;
			// Viscosity at 40 degrees is capped at 500. A zero or negative viscosity leaves Z_L at
			// 0.
			double dViscVal = Math.Min(_data.Viscosity40, 500.0);
			if (dViscVal > 0)
			{
				if (_data.CalculationStandard == CalculationStandard.Obbebex)
				{
					MaterialType iMaterial = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
					if ((iMaterial != MaterialType.QuenchedAndTempered) && (iMaterial != MaterialType.CarbonSteel))
					{
						// Obbebex uses fixed constants for hard and for through-hardened
						// materials. At viscosity 100: 1.2 + 1.34 = 2.54, squared 6.4516, so Z_L =
						// 0.91 + 0.36 / 6.4516 = 0.9658.
						dZ_L = 0.91 + (0.36 / ((1.2 + (134.0 / dViscVal)) * (1.2 + (134.0 / dViscVal))));
					}
					else
					{
						dZ_L = 0.83 + (0.68 / ((1.2 + (134.0 / dViscVal)) * (1.2 + (134.0 / dViscVal))));
					}
				}
				else
				{
					// ISO form with C_ZL from the softer member. With C_ZL 0.8643 and viscosity
					// 220: (1.2 + 0.609)^2 = 3.273, and 4 * 0.1357 / 3.273 = 0.166, so Z_L is
					// about 1.030. This branch reads Viscosity40 directly, without the 500 cap.
					double CZL = this.Czl();
					dZ_L = (CZL + ((4.0 * (1.0 - CZL)) / (Math.Pow((1.2 + (134.0 / _data.Viscosity40)), 2.0))));
				}
			}
			return dZ_L;
		}

		/// <summary>
		/// 27 Rz10: Roughness
		/// </summary>
		public double Rz10(double dRoC)
		{
			// Mean peak-to-valley roughness of both flanks, rescaled to a 10 mm relative curvature
			// radius. With peaks 4 and 6 and radius 80: 5 * (10 / 80)^(1/3) = 5 * 0.5 = 2.5. A
			// radius of zero or less returns 0.
			double dRz10 = 0;

			if (dRoC > 0)
			{
				dRz10 = 0.5 * (_data.PMeanPeak + _data.WMeanPeak) * Math.Pow((10.0 / dRoC), (1.0 / 3.0));
			}
			return dRz10;
		}

		/// <summary>
		/// 28 Z_R factor
		/// 216-A40: ZGX_Z_R_Sum
		/// </summary>
		public double Z_R_factor(DrivingMember unit)
		{
			double dZ_R = 0;
			//dRoC is calculated if not set
			double dRoC = this.Rho_C();
			// For ISO 10300 the curvature radius from RadiusOfRelativeCurvatureCalculation
			// replaces Rho_C.
			if (this.IsIso10300()) //dRoC is changed symbol which consider profile crown effect take place
			{
				dRoC = RadiusOfRelativeCurvatureCalculation();
			}
			// If the radius or Rz10 is not positive, Z_R stays 0, and that zeroes every product it
			// enters.
			if (dRoC > 0)
			{
				double dRz10 = this.Rz10(dRoC);
				if (dRz10 > 0)
				{
					if (_data.CalculationStandard == CalculationStandard.Obbebex)
					{
						MaterialType iMaterial = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
						if ((iMaterial != MaterialType.QuenchedAndTempered) && (iMaterial != MaterialType.CarbonSteel))
						{
							dZ_R = Math.Pow((3.0 / dRz10), 0.08);
						}
						else
						{
							dZ_R = Math.Pow((3.0 / dRz10), 0.15);
						}
					}
					else
					{
						// The ISO exponent falls linearly from 0.15 at a softer limit of 850 to
						// 0.08 at 1200. A limit of 1000 gives 0.32 - 0.2 = 0.12, so Rz10 = 2.5
						// yields (3 / 2.5)^0.12 = 1.022.
						double softerParAllowableStressNumberSofter = this.GetAllowableStressNumberSofterPart();
						double exponent = 0.15;
						if ((softerParAllowableStressNumberSofter >= 850.0) && (softerParAllowableStressNumberSofter <= 1200.0))
						{
							exponent = 0.32 - 0.0002 * softerParAllowableStressNumberSofter;
						}
						else if (softerParAllowableStressNumberSofter > 1200.0)
						{
							exponent = 0.08;
						}
						dZ_R = Math.Pow((3.0 / dRz10), exponent);

					}

				}
			}
			return dZ_R;
		}

		/// <summary>
		/// 29 Z_V factor
		/// 216-A40: ZGX_Z_V_Sum
		/// </summary>
		public double Z_V_factor(DrivingMember unit, LoadData load)
		{
			double dZ_V = 0;
			// Z_V depends on the pitch line speed of this load. A speed of zero or less leaves Z_V
			// at 0.
			double dCircVel = LinRefSpeed_v(load);
			if (dCircVel > 0)
			{
				if (_data.CalculationStandard == CalculationStandard.Obbebex)
				{
					MaterialType iMaterial = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
					if (iMaterial != MaterialType.QuenchedAndTempered && iMaterial != MaterialType.CarbonSteel)
					{
						dZ_V = 0.93 + (0.14 / Math.Sqrt(0.8 + (32.0 / dCircVel)));
					}
					else
					{
						dZ_V = 0.85 + (0.3 / Math.Sqrt(0.8 + (32.0 / dCircVel)));
					}
				}
				else
				{
					// C_ZV is C_ZL + 0.02. At 10 m/s the root term is sqrt(0.8 + 3.2) = 2, so Z_V
					// = C_ZV + (1 - C_ZV) = 1.0 for any C_ZV.
					double CZV = this.Czl() + 0.02;
					dZ_V = CZV + ((2.0 * (1.0 - CZV)) / (Math.Sqrt(0.8 + (32.0 / dCircVel))));
				}
			}
			return dZ_V;
		}

		/// <summary>
		/// 30-A40 Zn1E7
		/// 216-A40: ZGX_Zn1E7
		/// </summary>
		public double Zn1E7(DrivingMember unit)
		{
			// An entered value of zero or less falls back to 1.3.
			double dZn1E7Pinion = (unit == DrivingMember.Pinion) ? _data.Zn1E7Pinion : _data.Zn1E7Wheel;
			return (dZn1E7Pinion <= 0.0) ? 1.3 : dZn1E7Pinion;
		}
		/// <summary>
		/// Return ZnStaticPinion setted by user or default value
		/// </summary>
		/// <param name="unit"></param>
		/// <returns></returns>
		private double ZnStatic(DrivingMember unit)
		{
			// Zero or negative means not entered. The default then comes from
			// DefaultZnFactorStaticISO for this member.
			double ZnStatic = (unit == DrivingMember.Pinion) ? _data.ZnStaticPinion : _data.ZnStaticWheel;
			if (ZnStatic <= 0.0)
			{
				ZnStatic = DefaultZnFactorStaticISO(unit);
			}
			return ZnStatic;
		}
		/// <summary>
		/// 30-A40 Zn10
		/// 216-A40: ZGX_Zn10
		/// </summary>
		public double Z_N10(DrivingMember unit)
		{
			// The user-entered long-life factor is returned as is, with no default. SetZ_N_factor
			// and the limited-life check use it as the value at the end of the curve.
			return (unit == DrivingMember.Pinion) ? _data.PContactStressesLifeFactor : _data.WContactStressesLifeFactor;
		}
		/// <summary>
		/// whether allowable some protective pitting to occur / parameter Protective_pittings
		/// </summary>
		/// <param name="unit"></param>
		/// <returns></returns>
		public bool AllowLimitedPitting(DrivingMember unit)
		{
			// Limited pitting is never allowed when the calculation type is GeneralWithIceClass,
			// whatever the member flags say.
			if (unit == DrivingMember.Pinion)
				return _data.LimitedPittingPinion && _data.CalculationType != CalculationType.GeneralWithIceClass;
			return _data.LimitedPittingWheel && _data.CalculationType != CalculationType.GeneralWithIceClass;
		}


		/// <summary>
		/// 31 Z_N10 lifetime factor
		/// 216-A40: ZGX_Zn10
		/// </summary>
		public double SetZ_N_factor(LoadData load, DrivingMember unit, int iceBlockNo, double loadCycles)
		{
			// Life factor Z_N at a given number of load cycles. When loadCycles is NaN or zero,
			// the count comes from the ice block in ice extension mode and from LoadCycles
			// otherwise.
			double zn = 0;
			double dLoadCycles = loadCycles;
			//216-A40: ZGX_Zn10
			double dZNDefault = Z_N10(unit);
			//216-A40: F_bLoadCycles_ZNS
			if (double.IsNaN(loadCycles) || Utilities.IsEqual(loadCycles, 0.0))
			{
				dLoadCycles = (IsIceExtension) ? GetIceloadCyclesInBlock(unit, iceBlockNo) : LoadCycles(load, unit);
			}
			// An exact count of 1e10 with a positive Z_N10 returns Z_N10 at once. The Z_N_103 and
			// Z_N_105 arrays are then left unchanged.
			if (dLoadCycles == 1e10 && dZNDefault > 0)
			{
				return dZNDefault;
			}
			//216-A40: ZGX_Pitting_Resistance_Sum inits
			Z_N_103[(int)unit - 1] = 0.0;
			Z_N_105[(int)unit - 1] = 0.0;
			// The static Z_W, which is at least 1, is kept apart from the running Z_W inside
			// multFactor. The ratio between them feeds the short-life factors.
			double ZwResult = ZwFactorInUse(load, unit, true);
			// Z_X_factor may fill the Z_X cache on this first call. Any zero factor makes
			// multFactor zero, and the short-life branches below are then skipped.
			double multFactor = Z_L_factor(unit) * Z_V_factor(unit, load) * Z_R_factor(unit) * Z_X_factor(unit, load, iceBlockNo) * ZwFactorInUse(load, unit);
			//216-A40: ZGX_Pitting_Resistance_Sum

			if (_data.CalculationStandard == CalculationStandard.Obbebex)
			{
				MaterialType iMaterial = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
				if (iMaterial == MaterialType.GasNitridedApprovedGrade || iMaterial == MaterialType.BathOrGasNitrided)
				{
					if (!Utilities.IsEqual(multFactor, 0.0))
					{
						double dSigH105_zero_corrected = 1.0;
						// Nitrided grades: the correction factor is 1.0, so Z_N_105 = 1.3 *
						// ZwStatic / multFactor.
						Z_N_105[(int)unit - 1] = 1.3 * ZwResult * dSigH105_zero_corrected / multFactor;
					}
					// From 2e6 cycles upward, Utilities.LinearInterpolate is given the points 2e6
					// -> 1 and 1e10 -> Z_N10.
					if (dLoadCycles >= 2e6) // ZGX_Zn10 : ZN
					{
						zn = Utilities.LinearInterpolate(2e6, 1e10, 1, dZNDefault, dLoadCycles, true);
					}
					else if (!Utilities.IsEqual(multFactor, 0.0))
					{
						if (dLoadCycles > 1e5)
						{
							// The exponent makes the curve meet Z_N_105 at 1e5 cycles: log10(2e6 /
							// 1e5) = 1.301, and 1.301 * 0.7686 is 1.0.
							zn = Math.Pow(2e6 / dLoadCycles, 0.7686 * Math.Log10(Z_N_105[(int)unit - 1]));
						}
						else
						{
							zn = Z_N_105[(int)unit - 1];
						}
					}
				}
				else
				{
					// Here multFactor also takes in SigmaHlim, so Sigma_H103 and Sigma_H105 become
					// ratios to the running permissible level.
					multFactor *= this.SigmaHlim(unit);
					if (!Utilities.IsEqual(multFactor, 0.0))
					{
						double dSigH103_zero_corrected = 1.0;
						double dSigH105_zero_corrected = 1.0;
						Z_N_103[(int)unit - 1] = Sigma_H103(unit) * dSigH103_zero_corrected * ZwResult / multFactor;
						Z_N_105[(int)unit - 1] = Sigma_H105(unit) * dSigH105_zero_corrected * ZwResult / multFactor;
					}
					// From 5e7 cycles upward, LinearInterpolate is given the points 5e7 -> 1 and
					// 1e10 -> Z_N10.
					if (dLoadCycles >= 5e7)// ZGX_Zn10 : SIGMA_H_lim or SIGMA_H_lim_static
					{
						zn = Utilities.LinearInterpolate(5e7, 1e10, 1, dZNDefault, dLoadCycles, true);
					}
					else if (!Utilities.IsEqual(multFactor, 0.0))
					{
						if (dLoadCycles > 1e5)
						{
							// At 1e5 cycles, log10(5e7 / 1e5) = 2.699 and 2.699 * 0.37 is about
							// 1.0, so this part meets Z_N_105.
							zn = Math.Pow(5e7 / dLoadCycles, 0.37 * Math.Log10(Z_N_105[(int)unit - 1]));
						}
						else if (Utilities.IsEqual(dLoadCycles, 1e5))
						{
							zn = Z_N_105[(int)unit - 1];
						}
						else if (dLoadCycles > 1e3)
						{
							// Between 1e3 and 1e5 the factor rises from Z_N_105 to Z_N_103. At 1e3
							// the base is 100 and the exponent is 0.5 * 2 = 1, giving exactly
							// Z_N_103.
							zn = Z_N_105[(int)unit - 1] * Math.Pow(1e5 / dLoadCycles, 0.5 * Math.Log10(Z_N_103[(int)unit - 1] / Z_N_105[(int)unit - 1]));
						}
						else
						{
							zn = Math.Max(Z_N_103[(int)unit - 1], Z_N_105[(int)unit - 1]);
						}
					}
				}
			}
			else
			{
				//ISO
				double PermissibleContactStress_RA_D = GetRefPermissibleContactStressIso(load, unit);
				// ISO path: the life factor comes from Utilities.GetLifeFactorForContactStress. It
				// is given the static, 1e7 and long-life values together with the static and
				// reference permissible stresses.
				double PermissibleContactStress_stat_RA_d = GetStaticPermissibleContactStressIso(load, unit);

				MaterialTypeIso materialTypeIso = (unit == DrivingMember.Pinion) ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
				TreatmentIso treatmentIso = (unit == DrivingMember.Pinion) ? _data.PTreatmentIso : _data.WTreatmentIso;
				// The three values go in this order: static, 1e7, long life.
				// IsoPermissibleContactStressLimitedLife builds the same array.
				double[] parameters = new double[3] { ZnStatic(unit), Zn1E7(unit), dZNDefault };
				zn = Utilities.GetLifeFactorForContactStress(materialTypeIso, treatmentIso, dLoadCycles, parameters, PermissibleContactStress_stat_RA_d, PermissibleContactStress_RA_D, false, AllowLimitedPitting(unit));
			}
			return zn;
		}

		/// <summary>
		/// 31 Z_N10 lifetime factor
		/// 216-A40: ZGX_Zn10
		/// </summary>
		public double SetZ_N_factor(LoadData load, DrivingMember unit, int iceBlockNo = 0)
		{
			// NaN means the cycle count is taken from the load or the ice block inside the main
			// overload.
			return SetZ_N_factor(load, unit, iceBlockNo, double.NaN);
		}

		/// <summary>
		/// 32 Z_X factor
		/// 216-A40: ZGX_Sub_Z_X_Sum      
		/// </summary>
		public double Z_X_factor(DrivingMember unit, LoadData load, int iceBlockNo = 0)
		{
			// A negative entry in Z_X means not yet computed. Once set, the value is reused for
			// every later load and ice block.
			if (Z_X[(int)unit - 1] < 0.0)
			{
				if (_data.CalculationStandard == CalculationStandard.Obbebex)
				{
					// The Obbebex value is expected to be stored into Z_X by GetSubSurf_factors.
					// What the array holds after that call is returned.
					GetSubSurf_factors(unit, load, iceBlockNo);
				}
				else
				{
					// The ISO path caches 1.0.
					Z_X[(int)unit - 1] = 1.0;
				}
			}
			return Z_X[(int)unit - 1];
		}

		/// <summary>
		/// 33 Z_Hyp factor
		/// 216-A40: hyper geometric term not used in our case
		/// </summary>
		public double Z_Hyp_factor()
		{
			return 1.0;
		}
		/// <summary>
		/// 34 Z_W factor must not be < 1
		/// 216-A40: ZGX_Z_W_Sum
		/// </summary>
		public double ZwFactorInUse(LoadData load, DrivingMember unit, bool bStatic = false)
		{
			// Z_W below 1 is raised to 1, so the value of 0 returned for missing inputs becomes 1
			// here.
			return Math.Max(this.Z_W_factor(load, unit, bStatic), 1.0);
		}

		/// <summary>
		/// 34 Z_W factor
		/// 216-A40: ZGX_Z_W_Sum
		/// </summary>
		public double Z_W_factor(LoadData load, DrivingMember unit)
		{
			return Z_W_factor(load, unit, false);
		}

		/// <summary>
		/// 34 Z_W factor
		/// 216-A40: ZGX_Z_W_Sum
		/// </summary>
		private double Z_W_factor(LoadData load, DrivingMember unit, bool bStatic)
		{
			// The unclamped hardness ratio factor. It is 0 if any roughness, viscosity, speed or
			// curvature input is not positive.
			double dZ_W = 0;
			double dViscVal = Math.Min(_data.Viscosity40, 500.0);
			double dCircVel = this.LinRefSpeed_v(load);
			double Rho_C = this.Rho_C();
			if (!Utilities.IsGreater(this._data.PMeanPeak * this._data.WMeanPeak * dViscVal * dCircVel * Rho_C, 0.0))
			{
				return dZ_W;
			}
			// The pinion is assumed hard by default. Obbebex swaps the roles when the pinion's
			// MaterialType comes later in the enum than the wheel's. ISO swaps them when the wheel
			// is surface hardened.
			DrivingMember iHard = DrivingMember.Pinion, iSoft = DrivingMember.Wheel;
			bool bIsSoftHard = IsIsoSufaceHardened(DrivingMember.Wheel);
			//WHEEL's surface is most soft and pinion's is most hard for ISO
			//ISO:  For gear materials with identical hardness values, Zw = 1.
			if ((_data.CalculationStandard == CalculationStandard.Obbebex && _data.PMaterialType > _data.WMaterialType)
				|| (_data.CalculationStandard == CalculationStandard.Iso && bIsSoftHard))
			{
				iHard = DrivingMember.Wheel;
				iSoft = DrivingMember.Pinion;
			}
			if (this.IsIso10300())
			{
				dZ_W = Z_W_Iso_10300(iHard, iSoft, bStatic);
			}
			else
			{
				MaterialType iMaterialHard = (iHard == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
				MaterialType iMaterialSoft = (iSoft == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
				// Conditions 1 and 2 cover a hardened member running against a through-hardened
				// one. Conditions 3 and 4 cover two through-hardened members. These tests rely on
				// the MaterialType enum order, with QuenchedAndTempered as the boundary.
				bool bCondition1 = (_data.CalculationStandard == CalculationStandard.Obbebex && iMaterialHard < MaterialType.QuenchedAndTempered
					&& iMaterialSoft >= MaterialType.QuenchedAndTempered);
				bool bCondition2 = _data.CalculationStandard == CalculationStandard.Iso && IsIsoSufaceHardened(iHard) && !IsIsoSufaceHardened(iSoft);
				bool bCondition3 = _data.CalculationStandard == CalculationStandard.Obbebex && iMaterialHard >= MaterialType.QuenchedAndTempered
					&& iMaterialHard <= iMaterialSoft;
				bool bCondition4 = _data.CalculationStandard == CalculationStandard.Iso && !IsIsoSufaceHardened(iHard);

				if (bCondition1 || bCondition2)
				{
					// case of new part pinion is hard and wheel is soft 
					double HBS_soft = SurfaceBrinellHardness(iSoft);
					if (HBS_soft < 130.0)
					{
						HBS_soft = 130.0;
					}
					else if (HBS_soft > 470.0)
					{
						HBS_soft = 470.0;
					}

					if (bStatic)
					{
						if (_data.CalculationStandard == CalculationStandard.Obbebex)
						{
							dZ_W = 1.05;
						}
						else
						{
							dZ_W = 1.05 - (HBS_soft - 130.0) / 6800.0;
						}
					}
					else
					{
						// An equivalent roughness from the hard and soft flank Rz, viscosity,
						// speed and curvature, clamped to the range 3 to 16, so the roughness term
						// stays at or below 1.
						double Rz10 = (Rz_fla(iHard) * Math.Pow((Rz_fla(iHard) / Rz_fla(iSoft)), 0.66) * Math.Pow((15000.0 / (dViscVal * dCircVel * Rho_C)), 0.33));
	                    if (Rz10 > 16.0)
	                    {
	                        Rz10 = 16.0;
	                    }
	                    if (Rz10 < 3.0)
	                    {
	                        Rz10 = 3.0;
	                    }
						dZ_W = (1.2 - (HBS_soft - 130.0) / 1700.0) * Math.Pow((3.0 / Rz10), 0.15);
                    }
					
                    // ISO rule versions after the first override Z_W for a nodular cast iron
                    // wheel. With HBS 200: 1.2 - (374 - 303.6) / 1700 = 1.159. Static use gives 1.
                    if (bCondition2 && (int)_data.ISO6336RuleVersion > 0 && _data.WMaterialTypeIso == MaterialTypeIso.CastIronMaterials && (_data.WTreatmentIso == TreatmentIso.NodularCastIronBainitic || _data.WTreatmentIso == TreatmentIso.NodularCastIronFerritic || _data.WTreatmentIso == TreatmentIso.NodularCastIronPerlitic))
                    {
                        if (bStatic)
                            dZ_W = 1;
                        else if (HBS_soft < 162)
                        {
                            dZ_W = 1.2;
                        }
                        else if (HBS_soft > 344)
                        {
                            dZ_W = 1;
                        }
                        else
                        {
                            dZ_W = 1.2 - (1.87 * HBS_soft - 303.6) / 1700.0;
                        }
                    }

						
				}
				else if (bCondition3 || bCondition4)
				{
					if (bStatic)
					{
						dZ_W = 1.0;
					}
					else
					{
						// Both Brinell values are compared, and iHard is moved to the harder
						// member. HBS_min ends up holding the larger value, so dRatio is at least
						// 1.
						double HBS_hard = SurfaceBrinellHardness(iHard);
						double HBS_soft = SurfaceBrinellHardness(iSoft);
						double HBS_min = HBS_hard;
						double HBS_max = HBS_soft;
						if (HBS_soft > HBS_hard)
						{
							iHard = (iHard == DrivingMember.Pinion) ? DrivingMember.Wheel : DrivingMember.Pinion;
							HBS_min = HBS_soft;
							HBS_max = HBS_hard;
						}
						if (HBS_max > 0)
						{
							double dRatio = HBS_min / HBS_max;
							// Ratios up to 1.2 give Z_W = 1. Above that, the ratio is capped at
							// 1.7 and the gear ratio at 20. A ratio of 1.5 with a gear ratio of 3
							// gives 1 + 2 * (0.01347 - 0.00829) = 1.0104.
							if (Utilities.IsLessOrEq(dRatio, 1.2))
							{
								dZ_W = 1;
							}
							else
							{
								if (dRatio > 1.7)
								{
									dRatio = 1.7;
								}
								double dGearRatioLoc = _data.Ratio;
								if (dGearRatioLoc > 20.0)
								{
									dGearRatioLoc = 20.0;
								}

								dZ_W = 1.0 + (dGearRatioLoc - 1.0) * (0.00898 * dRatio - 0.00829);
							}
						}
					}
				}
				else
				{
					dZ_W = 1.0;
				}
			}
			// Only the softer member keeps the computed value. The member marked hard, possibly
			// after the swap above, always gets 1.
			if (unit == iHard)
			{
				dZ_W = 1.0;
			}
			return dZ_W;
		}

		/// <summary>
		/// ISO 10300 hardness factor, with 1 for static use and for equal hardness. Otherwise it is
		/// linear in the soft hardness within 130 to 470; for example, HBW_soft 300 gives 1.1.
		/// </summary>
		private double Z_W_Iso_10300(DrivingMember iHard, DrivingMember iSoft, bool isStaic)
		{
			if (isStaic)
			{
				return 1.0;
			}
			double dZ_W = 1.0;
			double HBW_hard = SurfaceBrinellHardness(iHard);
			double HBW_soft = SurfaceBrinellHardness(iSoft);
			if (HBW_hard == HBW_soft)
			{
				dZ_W = 1.0;
			}
			else if (HBW_soft < 130.0)
			{
				dZ_W = 1.20;
			}
			else if (HBW_soft > 470.0)
			{
				dZ_W = 1.0;
			}
			else
			{
				dZ_W = 1.20 - (HBW_soft - 130.0) / 1700.0;
			}
			return dZ_W;
		}
		/// <summary>
		/// 35 Z_beta factor
		/// 216-A40: ZGX_Z_beta_Sum
		/// </summary>
		public double Z_beta_factor()
		{
			// 1 / sqrt(cos beta). A 15 degree helix gives 1 / sqrt(0.9659) = 1.0175. It is 0 when
			// the cosine is zero.
			double dZ_beta = 0;
			if (!Utilities.IsEqual((Math.Cos(_data.HelixAngle * DEG2RAD)), 0.0))
			{
				dZ_beta = 1.0 / Math.Sqrt(Math.Cos(_data.HelixAngle * DEG2RAD));
			}
			return dZ_beta;
		}

		/// <summary>
		/// 36 Z_epsilon factor
		/// 216-A40: ZGX_Z_eps_Sum
		/// </summary>
		public double Z_epsilon_factor()
		{
			double dZepsilon = 0;
			double dEpsAlfa = Epsilon_Alfa();
			// The overlap ratio is taken without load data, as block 0, with the last flag false;
			// Z_BD passes true instead.
			double dEpsBeta = Epsilon_Beta(null, 0, false);

			if (!Utilities.IsEqual(dEpsAlfa, 0.0))
			{
				if (dEpsBeta < 1.0)
				{
					// For an overlap ratio below 1, a transverse ratio of 1.6 and an overlap ratio
					// of 0.5 give sqrt(2.4 * 0.5 / 3 + 0.5 / 1.6) = sqrt(0.7125) = 0.844. From an
					// overlap ratio of 1, only 1 / epsilon_alpha is used.
					dZepsilon = Math.Sqrt((4.0 - dEpsAlfa) * (1.0 - dEpsBeta) / 3.0 + dEpsBeta / dEpsAlfa);
				}
				else
				{
					dZepsilon = Math.Sqrt(1.0 / dEpsAlfa);
				}
			}
			return dZepsilon;
		}

		/// <summary>
		/// 37 Z_E factor
		/// 216-A40: ZGX_Z_E_Sum
		/// </summary>
		public double Z_E_factor()
		{
			// The ISO path computes the elasticity factor from both moduli with Poisson 0.3 folded
			// into 0.91. Two moduli of 206000 give sqrt(1 / (pi * 8.835e-6)) = 189.8, the same
			// value returned otherwise.
			if (_data.CalculationStandard == CalculationStandard.Iso && _data.PElasticModule * _data.WElasticModule > 0)
			{
				return Math.Sqrt(1.0 / (Math.PI * (0.91 / _data.PElasticModule + 0.91 / _data.WElasticModule)));
			}
			return 189.8;//Young modulus comes as default value
		}

		/// <summary>
		/// 38 Z_H factor
		/// 216-A40: ZGX_Z_H_Sum
		/// </summary>
		public double Z_H_factor()
		{
			double dZh = 0;
			// Zone factor from the base helix and the transverse angles. A spur pair at 20 degrees
			// with no centre shift gives sqrt(1.8794 / (0.8830 * 0.3420)) = 2.495. It is 0 when
			// the working pressure angle is not positive.
			double dAlfa_tw = this.Alfa_tw();
			if (dAlfa_tw > 0.0)
			{
				dZh = Math.Sqrt((2.0 * Math.Cos(Beta_b()) * Math.Cos(dAlfa_tw)) / (Math.Pow(Math.Cos(Alfa_t()), 2) * Math.Sin(dAlfa_tw)));
			}
			return dZh;
		}

		/// <summary>
		/// 39 Z_BD factor
		/// 216-A40: ZGX_Z_BD_Sum
		/// </summary>
		public double Z_BD_factor(DrivingMember unit)
		{
			double dZ_BD = 0;
			double dBaseDia_d_bp = BaseDia_d_b(DrivingMember.Pinion); //d_bp
			double dBaseDia_d_bg = BaseDia_d_b(DrivingMember.Wheel); //d_bg
			// Zero base diameters or teeth counts return 0.
			if (Utilities.IsEqual(dBaseDia_d_bp * dBaseDia_d_bg * _data.PTeeth * _data.WTeeth, 0.0))
			{
				return dZ_BD;
			}
			double dEpsBeta = Epsilon_Beta(null, 0, true);
			double fFzCa = 1;
			// For ISO 6336 with a transverse contact ratio above 2, the factor is 1 before any
			// other test.
			if (this.IsIso6336() && Epsilon_Alfa() > 2)
				return 1;
			if (this.IsIso6336() && (int)this._data.ISO6336RuleVersion > 0)
			{
				// Newer ISO rule versions enter the flank modification option as f_ZCa, whose
				// square root is the limit for full overlap: 1.20 gives 1.0954.
				switch (this._data.FactorFzCa)
				{
					case FactorFzCaOptions.ModificationBasedOn3DProgram:
						fFzCa = 1.00;
						break;
					case FactorFzCaOptions.ModificationAccordingToExperience:
						fFzCa = 1.07;
						break;
					case FactorFzCaOptions.WithoutModification:
						fFzCa = 1.20;
						break;
					default:
						break;
				}
			}

			switch (unit)
			{
				case DrivingMember.Pinion:
					if (dEpsBeta >= 1.0)
					{
						dZ_BD = Math.Sqrt(fFzCa);
					}
					else
					{
						// Pinion: the addendum term of the pinion and the dedendum term of the
						// wheel build the single-pair factor, which is at least 1. It is then
						// blended toward sqrt(f_ZCa) in proportion to the overlap ratio. A
						// negative root argument leaves 0.
						double AHad = Math.Pow((_data.PTipDiameter / dBaseDia_d_bp), 2) - 1.0;
						if (AHad >= 0.0)
						{
							AHad = Math.Sqrt(AHad) - (2.0 * Math.PI / _data.PTeeth); // pinion addendum contact ratio
							double AHbd = Math.Pow((_data.WTipDiameter / dBaseDia_d_bg), 2) - 1.0;
							if (AHbd >= 0.0)
							{
								AHbd = Math.Sqrt(AHbd) - (2.0 * Math.PI / _data.WTeeth) * (Epsilon_Alfa()-1.0); //wheel dedendum addendum contact ratio
								double ZH = Math.Tan(Alfa_tw()) / Math.Sqrt(AHad * AHbd);
								ZH = Math.Max(ZH, 1.0);
								dZ_BD = ZH - dEpsBeta * (ZH - Math.Sqrt(fFzCa));
							}
						}
					}
					break;
				case DrivingMember.Wheel:
					// An internal wheel gets 1. Otherwise the wheel mirrors the pinion case with
					// the roles of the two members swapped.
					if (_data.GearType == GearType.CylindricalInternal)
					{
						dZ_BD = 1.0;
					}
					else if (dEpsBeta >= 1.0)
					{
						dZ_BD = Math.Sqrt(fFzCa);
					}
					else
					{
						double AHbd = Math.Pow(_data.WTipDiameter / dBaseDia_d_bg, 2) - 1.0;
						if (AHbd >= 0.0)
						{
							AHbd = Math.Sqrt(AHbd) - (2.0 * Math.PI / _data.WTeeth); // wheel addendum contact ratio
							double AHad = Math.Pow(_data.PTipDiameter / dBaseDia_d_bp, 2) - 1.0;
							if (AHad >= 0.0)
							{
								AHad = Math.Sqrt(AHad) - (2.0 * Math.PI / _data.PTeeth) * (Epsilon_Alfa() -1.0); //pinion dedendum contact ratio
								double ZH = Math.Tan(Alfa_tw()) / Math.Sqrt(AHad * AHbd);
								ZH = Math.Max(ZH, 1.0);
								dZ_BD = ZH - dEpsBeta * (ZH - Math.Sqrt(fFzCa));

							}
						}
					}
					break;
			}
			return dZ_BD;
		}
		/// <summary>
		/// 40 Z_M factor
		/// 216-A40: ZGX_Z_M_Sum
		/// </summary>
		public double Z_M_factor(LoadData load, int iceBlockNumber = 0)
		{
			// Bevel mid-zone factor, built from the virtual tip and base diameters of both
			// members.
			double dBase_dia_d_bp = BaseDia_d_b(DrivingMember.Pinion);
			double dBase_dia_d_bg = BaseDia_d_b(DrivingMember.Wheel);
			double dEff_tip_dia_d_vap = Bev_d_va(DrivingMember.Pinion);
			double dEff_tip_dia_d_vag = Bev_d_va(DrivingMember.Wheel);

			if (IsIso10300())
			{
				// ISO 10300 subtracts F1 * pi / z_v and F2 * pi / z_v, with F1 and F2 from
				// AuxiliaryFactor, from the virtual tip-to-base terms.
				double dAlfAlfa_t = Alfa_t();
				double z_vp = Bev_z_v(DrivingMember.Pinion);
				double z_vg = Bev_z_v(DrivingMember.Wheel);
				double F1 = AuxiliaryFactor(AuxiliaryFactors.F1, load, iceBlockNumber);
				double F2 = AuxiliaryFactor(AuxiliaryFactors.F2, load, iceBlockNumber);
				double RAa = Math.Sqrt(Math.Pow(dEff_tip_dia_d_vap / dBase_dia_d_bp, 2) - 1.0) - F1 * Math.PI / z_vp;
				double RAs = Math.Sqrt(Math.Pow(dEff_tip_dia_d_vag / dBase_dia_d_bg, 2) - 1.0) - F2 * Math.PI / z_vg;
				return Math.Tan(dAlfAlfa_t) / Math.Sqrt(RAa * RAs);
			}
			// Otherwise the base pitch times the transverse contact ratio is subtracted from each
			// tip-to-base length.
			double dBase_Pitch = BasePitch();
			dBase_Pitch = dBase_Pitch * Epsilon_Alfa();
			//Euqals to NET-CA 
			double dRAa = Math.Sqrt(dEff_tip_dia_d_vap * dEff_tip_dia_d_vap - dBase_dia_d_bp * dBase_dia_d_bp) - dBase_Pitch;
			double dRAs = Math.Sqrt(dEff_tip_dia_d_vag * dEff_tip_dia_d_vag - dBase_dia_d_bg * dBase_dia_d_bg) - dBase_Pitch;
			return Math.Sqrt(2.0 * Math.Cos(Beta_b()) * Math.Tan(Alfa_t()) * GetReferenceDia_d(DrivingMember.Pinion) * GetReferenceDia_d(DrivingMember.Wheel) / (dRAa * dRAs));
		}

		private double AuxiliaryFactor(AuxiliaryFactors type, LoadData load, int iceBlockNumber)
		{
			// F1 and F2 depend on the overlap ratio. With an overlap ratio of 0 or less they are 2
			// and 2 * (epsilon_alpha - 1). From 1 upward both equal epsilon_alpha. In between,
			// with epsilon_alpha 1.6 and an overlap ratio of 0.5, F1 = 1.8 and F2 = 1.4.
			double dEpsBeta = Epsilon_Beta(load, iceBlockNumber, false);
			double dEpsAlfa = Epsilon_Alfa();
			double factor = 0;
			if (type == AuxiliaryFactors.F1)
			{
				factor = 2.0;
				if (dEpsBeta < 1.0 && dEpsBeta > 0.0)
				{
					factor = 2.0 + (dEpsAlfa - 2.0) * dEpsBeta;
				}
				else if (dEpsBeta >= 1.0)
				{
					factor = dEpsAlfa;
				}
			}
			else if (type == AuxiliaryFactors.F2)
			{
				factor = 2.0 * (dEpsAlfa - 1.0);
				if (dEpsBeta < 1.0 && dEpsBeta > 0.0)
				{
					factor = 2.0 * dEpsAlfa - 2.0 + (2.0 - dEpsAlfa) * dEpsBeta;
				}
				else if (dEpsBeta >= 1.0)
				{
					factor = dEpsAlfa;
				}
			}
			return factor;
		}
		/// <summary>
		/// 41 Z_K factor
		/// </summary>
		public double Z_K_factor()
		{
			// The bevel factor is 0.85 for ISO 10300 and 0.8 otherwise.
			if (IsIso10300())
			{
				return 0.85;
			}
			//Constant given by the class rule
			return 0.8;
		}

		/// <summary>
		/// 42 Sigma_H : Contact stress
		/// 216-A40: ZGX_Contact_Stress_Sum
		/// </summary>
		public double Sigma_H( DrivingMember unit  , LoadData load)
		{
			return Sigma_H(unit, load, 0);
		}
		

		/// <summary>
		/// 42 Sigma_H :Contact stress
		/// 216-A40: ZGX_Contact_Stress_Sum
		/// </summary>
		public double Sigma_H( DrivingMember unit  , LoadData load, int iceBlockNo)
		{
			double dSigH = 0;
			// A zero pinion reference diameter, face width or ratio returns 0 before dividing.
			if (Utilities.IsEqual(GetReferenceDia_d(DrivingMember.Pinion) * _data.CommonFacewidth * _data.Ratio, 0.0))
			{
				return dSigH;
			}
			if (IsIceExtension)
			{
				// In ice extension mode the tangential load comes from the ice torque, and the
				// application and face load factors come from the arrays indexed by iceBlockNo.
				// The non-ice branch uses load's own factors.
				dSigH = F_t_TangentLoad(_data.IceClassData.TorqueOnPinion) * _data.IceClassData.KaIces[iceBlockNo]
                        * (_data.Ratio + 1.0) * _data.IceClassData.CommonClassNoteData.LoadSharingFactor * _data.IceClassData.CommonClassNoteData.DynamicFactor *
						_data.IceClassData.KhBetas[iceBlockNo] * KH_Alfa(load, iceBlockNo, false);
				dSigH /= (GetReferenceDia_d(DrivingMember.Pinion) * _data.CommonFacewidth * _data.Ratio);
			}
			else
			{
				dSigH = F_t_TangentLoad(load) * (_data.Ratio + 1.0) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor * load.CommonClassNoteData.DynamicFactor * load.KHb * KH_Alfa(load);
				dSigH /= (GetReferenceDia_d(DrivingMember.Pinion) * _data.CommonFacewidth * _data.Ratio);
			}
			// Cylindrical gears take the square root of Ft * (u + 1) / (d1 * b * u) times all K
			// factors, then multiply by Z_BD, Z_H, Z_E, Z_epsilon and Z_beta.
			if (IsCylGear())
			{
				dSigH = Math.Sqrt(dSigH);
				dSigH = dSigH * Z_BD_factor(unit) * Z_H_factor() * Z_E_factor() * Z_epsilon_factor() * Z_beta_factor();
			}
			else // ISO 10300, for beveal
			{
				// For bevel gears the square root is scaled by 1.05 * Z_M * Z_E * Z_K.
				dSigH = Math.Sqrt(dSigH);
				double ZM = Z_M_factor(load, iceBlockNo);
				double ZE = Z_E_factor();
				double ZK = Z_K_factor();
				dSigH = dSigH * 1.05 * ZM * ZE * ZK;
                // ISO 10300 discards the value above. It uses the nominal stress times the square
                // root of K_A * K_v * K_Hbeta * K_Halpha instead.
                if (IsIso10300())
                {
                    double dNominalContactStress= NominalContactStress(unit, load, iceBlockNo);
                    double KAlfa_beta = 1;
                    if (IsIceExtension)
                    {
                        KAlfa_beta = _data.IceClassData.KaIces[iceBlockNo] * _data.IceClassData.CommonClassNoteData.DynamicFactor *
                        _data.IceClassData.KhBetas[iceBlockNo] * KH_Alfa(load, iceBlockNo, false);
                    }
                    else
                    {
                        KAlfa_beta = load.ApplicationFactor * load.CommonClassNoteData.DynamicFactor*
                        load.KHb * KH_Alfa(load);
                    }
                    dSigH = dNominalContactStress * Math.Sqrt(KAlfa_beta);
                  }
			}
			return dSigH;
		}
		/// <summary>
		/// Nominal contact stress for bevel drive of ISO 10300
		/// </summary>
		/// <param name="unit"></param>
		/// <param name="load"></param>
		/// <param name="iceBlockNumber"></param>
		/// <returns></returns>
		private double NominalContactStress(DrivingMember unit, LoadData load, int iceBlockNumber)
		{
			// The nominal stress is sqrt(Fn / (contact line length * relative curvature radius))
			// multiplied by Z_M, Z_LS, Z_E and Z_K.
			double NormalLoad = NominalNormalForce(load);
			double mid = DistanceF(ContactLineType.MiddleSurfaceDurability, load, iceBlockNumber);
			double length_b = LengthOfContactLineCalculation(load, iceBlockNumber, mid, 0.0);
			double Rho_relative = RadiusOfRelativeCurvatureCalculation();
			double ZM = Z_M_factor( load, iceBlockNumber);
			double ZLS = LoadSharingFactorSurfaceDurability(load, iceBlockNumber);
			double ZE = Z_E_factor();
			double ZK = Z_K_factor();
			double dContactStress = Math.Sqrt(NormalLoad / (length_b * Rho_relative)) * ZM * ZLS * ZE * ZK;
			return dContactStress;
		}

		public double NominalNormalForce(LoadData load)
		{
			// Fn = F_t / (cos alpha_n * cos beta). Because the distribution factor is 1, a 20
			// degree pressure angle with no helix gives 1.064 * F_t. Despite its name, torque
			// holds the tangential force from F_t_TangentLoad.
			double KtBeta = 1; //default load distribution factor
			double torque = IsIceExtension ? F_t_TangentLoad(_data.IceClassData.TorqueOnPinion) : F_t_TangentLoad(load);
			double Alfa_n = this.Alfa_n();
			double helix_angle = _data.HelixAngle * DEG2RAD;
			double normalForceFn = torque * KtBeta / (Math.Cos(Alfa_n) * Math.Cos(helix_angle));
			return normalForceFn;
		}

		/// <summary>
		/// Permissible contact stress 
		/// 216-A40: ZGX_Permissible_Contact_Stress_Sum
		/// </summary>
		public double Sigma_HP(DrivingMember unit, LoadData load = null)
		{
			return Sigma_HP(unit, load, 0);
		}
		/// <summary>
		/// Permissible contact stress 
		/// 216-A40: ZGX_Permissible_Contact_Stress_Sum
		/// </summary>
		public double Sigma_HP(DrivingMember unit, LoadData load,int iceBlockNo)
		{
			double dSigHP = 0;
			// Hinp is the divisor, so a value of zero or less returns 0.
			if (_data.Hinp > 0)
			{
				double Zn = SetZ_N_factor(load, unit, iceBlockNo);
				double multFactor = Z_L_factor(unit) * Z_V_factor(unit, load) * Z_R_factor(unit);
				// Product of SigmaHlim, Z_N, Z_L, Z_V, Z_R, the clamped Z_W and Z_X, divided by
				// Hinp.
				dSigHP = SigmaHlim(unit) * Zn * multFactor * ZwFactorInUse(load, unit) * Z_X_factor(unit, load, iceBlockNo);
				dSigHP /= _data.Hinp;
				// When the ISO life factor exceeds 1, the whole product is replaced by the
				// limited-life permissible stress. That replacement value is not divided by Hinp.
				if (_data.CalculationStandard == CalculationStandard.Iso && Zn > 1.0)//Lhe >Lhlim
				{
					//ISO duration is over limit and life factor is limited to 1 enter the section when pitting occurs
					dSigHP = this.IsoPermissibleContactStressLimitedLife(unit, load, iceBlockNo);
					if (IsIso10300())
					{
						dSigHP *= Z_Hyp_factor();
					}
				}
			}
			return dSigHP;
		}
		/// <summary>
		/// Permissible contact stress for limit load cycles for ISO
		/// </summary>
		/// <param name="unit"></param>
		/// <param name="load"></param>
		/// <param name="iceBlockNo"></param>
		/// <param name="loadCycles"></param>
		/// <returns></returns>
		private double IsoPermissibleContactStressLimitedLife(DrivingMember unit, LoadData load, int iceBlockNo, double loadCycles = double.NaN)
		{
			// The cycle count is found the same way as in SetZ_N_factor.
			double dLoadCycles = loadCycles;
			//216-A40: F_bLoadCycles_ZNS
			if (double.IsNaN(loadCycles) || Utilities.IsEqual(loadCycles, 0.0))
			{
				dLoadCycles = (IsIceExtension) ? GetIceloadCyclesInBlock(unit, iceBlockNo) : LoadCycles(load, unit);
			}
			double allowableStress = 0;

			MaterialTypeIso materialTypeIso = (unit == DrivingMember.Pinion) ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
			TreatmentIso treatmentIso = (unit == DrivingMember.Pinion) ? _data.PTreatmentIso : _data.WTreatmentIso;

			double PermissibleContactStress_RA_D = GetRefPermissibleContactStressIso(load, unit);
			double PermissibleContactStress_stat_RA_d = GetStaticPermissibleContactStressIso(load, unit);
			double[] parameters = new double[3] { ZnStatic(unit), Zn1E7(unit), Z_N10(unit) };
			double LifeFactorForContactStress = Utilities.GetLifeFactorForContactStress(materialTypeIso, treatmentIso, dLoadCycles, parameters, PermissibleContactStress_stat_RA_d, PermissibleContactStress_RA_D, false, AllowLimitedPitting(unit));

			// The stress is the life factor times the reference permissible stress. It stays 0
			// unless the product is positive, and it is capped at the static permissible stress.
			if (LifeFactorForContactStress * PermissibleContactStress_RA_D > 0)
			{
				allowableStress = LifeFactorForContactStress * PermissibleContactStress_RA_D;
			}

			if (allowableStress > PermissibleContactStress_stat_RA_d)
			{
				allowableStress = PermissibleContactStress_stat_RA_d;
			}
			return allowableStress;
		}
		#endregion //ISO6336:2005

	}
}
