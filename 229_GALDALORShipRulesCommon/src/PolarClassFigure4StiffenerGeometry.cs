/*
 * Holds the gross dimensions and corrosion additions of a plated stiffener and derives net
 * thicknesses and heights from them, clamping each at zero. The net values feed two calls into
 * PolarClassRulesStructuralRequirements that return the actual shear area and plastic section
 * modulus. Those two properties are computed on every read, so setting the gross properties first
 * is all that is needed.
 */
using System;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
	public class PolarClassFigure4StiffenerGeometry
	{
		public PolarClassFigure4StiffenerGeometry()
		{
			StiffenerHeight_h = 0;
			FlangeBreadth_bf = 0;
			FlangeEccentricity_bw = 0;
			StiffenerSpacing_s = 0;
			StiffenerSpan_Sw = 0;
			WebThickness_tw = 0;
			FlangeThickness_tf = 0;
			PlateThickness_tp = 0;
			PlateReqNetThickness = 0;
			CorrosionAddition_ts_plating = 0;
			CorrosionAddition_ts_internal = 0;
			// The web defaults to standing normal to the plating, while every other dimension
			// starts at zero.
			PlateToStiffWebAngle_psiw = 90;
		}

		public double StiffenerHeight_h { get; set; }
		public double FlangeBreadth_bf { get; set; }
		public double FlangeEccentricity_bw { get; set; }
		public double StiffenerSpacing_s { get; set; }
		public double StiffenerSpan_Sw { get; set; }
		public double WebThickness_tw { get; set; }
		public double FlangeThickness_tf { get; set; }
		public double PlateThickness_tp { get; set; }
		public double PlateReqNetThickness { get; set; }
		public double CorrosionAddition_ts_plating { get; set; }		//ts1 = ts2 = ts3.
		public double CorrosionAddition_ts_internal { get; set; }		//ts1 = ts2 = ts3.
		public double PlateToStiffWebAngle_psiw { get; set; }

		public double NetWebThickness_twn
		{
			get
			{
				return Math.Max(0.0, WebThickness_tw - CorrosionAddition_ts_internal);
			}
		}
		public double NetFlangeThickness_tfn
		{
			get
			{
				return Math.Max(0.0, FlangeThickness_tf - CorrosionAddition_ts_internal);
			}
		}
		public double NetPlateThickness_tpn
		{
			get
			{
				return Math.Max(0.0, PlateThickness_tp - CorrosionAddition_ts_plating);
			}
		}
		/// <summary>
		/// Uses the larger of the corroded plate thickness and the required net thickness; for
		/// example tp 12, ts 2 and a required 11 gives 11.
		/// </summary>
		public double NetPlateThickness_tp
		{
			get
			{
				return Math.Max(NetPlateThickness_tpn, PlateReqNetThickness);
			}
		}
		public double NetFlangeBreadth_bf
		{
			get
			{
				return Math.Max(0.0, FlangeBreadth_bf - CorrosionAddition_ts_internal);
			}
		}
		public double StiffenerWebHeight_hw
		{
			get
			{
				return Math.Max(0.0, StiffenerHeight_h - FlangeThickness_tf);
			}
		}
		public double NetStiffenerWebHeight_hw
		{
			get
			{
				// With flange left after corrosion, the web runs from h minus the gross tf plus
				// the internal corrosion addition; for example h 300, tf 15, ts 2 gives 287. With
				// no flange left, the corrosion is taken off h instead.
				if (NetFlangeThickness_tfn > 0)
					return Math.Max(0.0, StiffenerHeight_h - FlangeThickness_tf + CorrosionAddition_ts_internal);
				else
					return Math.Max(0.0, StiffenerHeight_h - CorrosionAddition_ts_internal);
			}
		}
		public double FlangeCenterHeight_hfc
		{
			get
			{
				return Math.Max(0.0, StiffenerHeight_h - 0.5 * FlangeThickness_tf);
			}
		}

		public double ActualShearArea_Aw
		{
			get
			{
				return PolarClassRulesStructuralRequirements.PolarClassActualNetEffectiveShearArea(StiffenerHeight_h, NetWebThickness_twn, PlateToStiffWebAngle_psiw);
			}
		}

		public double ActualPlasticSectionModulus_Zp
		{
			get
			{
				return PolarClassRulesStructuralRequirements.PolarClassActualNetEffectivePlasticSectionModulus(StiffenerSpacing_s,
					NetPlateThickness_tpn, NetPlateThickness_tp, NetStiffenerWebHeight_hw, NetWebThickness_twn,
					NetFlangeBreadth_bf, NetFlangeThickness_tfn, FlangeEccentricity_bw, PlateToStiffWebAngle_psiw);
			}
		}
	}
}
