/*
 * Extension methods on stiffeners. For 2D cross-section intersections they give web and flange
 * angles in degrees; for the underlying Stiffener they give profile dimensions, material strengths
 * and flags. Dimension getters read the first profile property entry in millimetres, and the
 * intersect's WebHeight prefers its override over that profile value.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
	public static class ExtensionsStiffener
	{
		/// <summary>
		/// Gives the web direction's angle in degrees from Atan2, between -180 and 180, so (0, 1)
		/// gives 90. A horizontal direction is handled separately as 0 or 180.
		/// </summary>
		public static double WebAngle( this Stiffener2DIntersect stiff)
		{
			if (stiff.WebDirection.Y == 0)
				return stiff.WebDirection.X < 0 ? 180 : 0;

			return Math.Atan2( stiff.WebDirection.Y, stiff.WebDirection.X) * 180 / Math.PI;
		}

		public static double WebHeight( this Stiffener2DIntersect stiff)
		{
			// Only null falls back to the profile; an override of zero is still used.
			return stiff.WebHeightOverride ?? stiff.Stiffener.WebHeight();
		}

		public static double WebHeight( this Stiffener stiff)
		{
			// Reads only entry 0, so the stiffener needs at least one profile property entry.
			return stiff.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
		}

		public static double Height( this Stiffener stiff)
		{			
			// Returns the same value as WebHeight.
			return stiff.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
		}

		public static LengthParameter HeightParameter( this Stiffener stiff)
		{
			return stiff.ProfilePropertyEntries[0].Properties.WebHeight;
		}


		public static double WebThickness( this Stiffener stiff)
		{
			return stiff.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter;
		}

		public static double FlangeBreadth( this Stiffener stiff)
		{
			return stiff.ProfilePropertyEntries[0].Properties.FlangeBreadth.ValueInMillimeter;
		}

		public static double FlangeThickness( this Stiffener stiff)
		{
			return stiff.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter;
		}

		
		public static double FlangeAngle( this Stiffener2DIntersect stiff)
		{
			// The path counts as reversed only when its end X is below its start X by more than
			// the snap tolerance. Forward gives 90 and Aft gives 270, swapped when reversed; any
			// other orientation gives 90.
			bool flVersPlus = stiff.Stiffener.Path.EndPoint.X < stiff.Stiffener.Path.StartPoint.X - GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap;

			switch (stiff.Stiffener.FlangeOrientationValue)
			{
				case FlangeOrientations.Forward:
					return flVersPlus ? 270 : 90;

				case FlangeOrientations.Aft:
					return flVersPlus ? 90 : 270;
			}

			return 90;
		}

		public static string RusCode( this Stiffener stiff)
		{
			return "";
		}

		public static double Yield( this Stiffener stiff)
		{
			// Yield and tensile strength are looked up through Materials by MaterialId.
			return Materials.GetYieldFromId( stiff.MaterialId);
		}

		public static double TensileStrength( this Stiffener stiff)
		{
			return Materials.GetTensileStrengthFromId( stiff.MaterialId);
		}

		public static double K( this Stiffener stiff)
		{
			return 0;
		}

		public static bool BuckStiff( this Stiffener stiff)
		{
			return stiff.BucklingStiffenerValue;
		}

		public static int StiffenerType( this Stiffener stiff)
		{
			return stiff.ProfilePropertyEntries[0].Properties.ProfileType;

		}
	

	}
}
