/*
 * Holds a hull profile described by section properties instead of plate sizes: cross-section and
 * shear areas, second moments, section moduli, shear-centre offsets and warping constant, each
 * kept in one Pf value holder. Every holder is shown twice, as an SI quantity marked XmlIgnore and
 * as a double in the millimetre or centimetre unit its name gives, and of the two only the double
 * reaches XML. Profile height and flange width are derived, not entered: each half is an inertia
 * divided by a section modulus, with the square root of an area, clamped to 10–500, as the
 * fallback when moduli are missing. Every property setter raises DimensionIsUpdated, while
 * copying, cloning and interpolation either go through these setters or write the holders
 * directly.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using log4net;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
	/// <summary>
	/// The height, width, thickness and table Z-module members used below come from
	/// DimensionBaseImplementation; this type adds only the directly specified section properties
	/// and the rules that derive height and width from them.
	/// </summary>
	public class DimensionsForSpecifiedProperties : DimensionBaseImplementation
	{
		#region  Constructors

		/// <summary>
		/// Leaves every section property at the zero its holder was created with. XmlSerializer
		/// needs a public parameterless constructor like this one to rebuild instances from project
		/// files.
		/// </summary>
		public DimensionsForSpecifiedProperties()
		{
			RussianCode = String.Empty;
		}

		/// <summary>
		/// Takes each property in the unit its parameter name gives and then derives profile height
		/// and flange width. Field initializers have already run by now, so every holder exists and
		/// starts at zero.
		/// </summary>
		public DimensionsForSpecifiedProperties(double crossSectionAreaInSquareMillimeter,
												double shearAreaYValueInSquareMillimeter,
												double shearAreaZValueInSquareMillimeter,
												double inertiaIxxInQuadroCentimeter,
												double inertiaIyyInQuadroCentimeter,
												double inertiaIzzInQuadroCentimeter,
												double secModWxInCubicCentimeter,
												double secModWyTopInCubicCentimeter,
												double secModWyBotInCubicCentimeter,
												double secModWzPlussInCubicCentimeter,
												double secModWzMinusInCubicCentimeter,
												double shearCenterOffsetYInMillimeter,
												double shearCenterOffsetZInMillimeter,
												double warpingConstantCwInCentimeter6)
		{
			// Writing the holders directly skips the property setters, so their height and width
			// recomputation does not run here; the derivation below takes its place.
			CrossSectionAreaValue.ValueInSquareMilliMeter = crossSectionAreaInSquareMillimeter;
			ShearAreaYValue.ValueInSquareMilliMeter = shearAreaYValueInSquareMillimeter;
			ShearAreaZValue.ValueInSquareMilliMeter = shearAreaZValueInSquareMillimeter;

			InertiaIxxValue.ValueInQuadroCentimeters = inertiaIxxInQuadroCentimeter;
			InertiaIyyValue.ValueInQuadroCentimeters = inertiaIyyInQuadroCentimeter;
			InertiaIzzValue.ValueInQuadroCentimeters = inertiaIzzInQuadroCentimeter;
			SecModWxValue.ValueInCubicCentimeter = secModWxInCubicCentimeter;
			SecModWyTopValue.ValueInCubicCentimeter = secModWyTopInCubicCentimeter;
			SecModWyBotValue.ValueInCubicCentimeter = secModWyBotInCubicCentimeter;
			SecModWzPlussValue.ValueInCubicCentimeter = secModWzPlussInCubicCentimeter;
			SecModWzMinusValue.ValueInCubicCentimeter = secModWzMinusInCubicCentimeter;
			ShearCenterOffsetYValue.ValueInMillimeter = shearCenterOffsetYInMillimeter;
			ShearCenterOffsetZValue.ValueInMillimeter = shearCenterOffsetZInMillimeter;
			WarpingCwValue.ValueInCentimeters6 = warpingConstantCwInCentimeter6;

			// Half-height and half-width candidates start at zero, so a profile with no positive
			// area and no positive moduli ends with a height and width of zero.
			PfLengthValue tmpDimsH = 0;
			PfLengthValue tmpDimsB = 0;
			PfLengthValue tmpDimtop = 0;
			PfLengthValue tmpDimsbot = 0;

			// Fallback: each half is half the side of a square with the given area, with the side
			// clamped to 10–500. Example: 2500 mm² gives side 50 and halves of 25, so height and
			// width are 50; 40 mm² gives side 6.3, raised to 10, so halves are 5.
			if (crossSectionAreaInSquareMillimeter > 1e-09)
			{
				double dim = Math.Sqrt(CrossSectionAreaValue.ValueInSquareMilliMeter);
				if (dim > 500) dim = 500;
				if (dim < 10) dim = 10;
				tmpDimsH.ValueInMillimeter = dim * 0.5;
				tmpDimsB.ValueInMillimeter = dim * 0.5;
				tmpDimtop.ValueInMillimeter = dim * 0.5;
				tmpDimsbot.ValueInMillimeter = dim * 0.5;
			}

			// Where a modulus is positive, inertia over modulus (the distance to that extreme
			// fibre) replaces the fallback half. Each half is chosen on its own, so with only one
			// positive modulus in a pair a computed half is added to a fallback half.
			if (SecModWyTopValue > 1e-09)
				tmpDimsH = InertiaIyyValue / SecModWyTopValue;

			if (SecModWyBotValue > 1e-09)
				tmpDimsB = InertiaIyyValue / SecModWyBotValue;

			if (SecModWzPlussValue > 1e-09)
				tmpDimtop = InertiaIzzValue / SecModWzPlussValue;

			if (SecModWzMinusValue > 1e-09)
				tmpDimsbot = InertiaIzzValue / SecModWzMinusValue;

			// Width sums the two halves taken from Izz, and height sums the two taken from Iyy.
			// Both are stored in millimetres on the base class.
			FlangeWidthInMillimeter = tmpDimtop.ValueInMillimeter + tmpDimsbot.ValueInMillimeter;
			ProfileHeightInMillimeter = tmpDimsH.ValueInMillimeter + tmpDimsB.ValueInMillimeter;
		}

		#endregion

		/// <summary>
		/// One holder per quantity, created once and changed in place. The SI property and the
		/// unit-specific double property of a quantity both read and write the same holder. The
		/// copy and average methods write these holders directly, so they skip setter side effects.
		/// </summary>
		internal readonly PfAreaValue CrossSectionAreaValue = new PfAreaValue(0);
		internal readonly PfAreaValue ShearAreaYValue = new PfAreaValue(0);
		internal readonly PfAreaValue ShearAreaZValue = new PfAreaValue(0);
		internal readonly PfInertiaValue InertiaIxxValue = new PfInertiaValue(0);
		internal readonly PfInertiaValue InertiaIyyValue = new PfInertiaValue(0);
		internal readonly PfInertiaValue InertiaIzzValue = new PfInertiaValue(0);
		internal readonly PfSecModValue SecModWxValue = new PfSecModValue(0);
		internal readonly PfSecModValue SecModWyTopValue = new PfSecModValue(0);
		internal readonly PfSecModValue SecModWyBotValue = new PfSecModValue(0);
		internal readonly PfSecModValue SecModWzPlussValue = new PfSecModValue(0);
		internal readonly PfSecModValue SecModWzMinusValue = new PfSecModValue(0);
		internal readonly PfLengthValue ShearCenterOffsetYValue = new PfLengthValue(0);
		internal readonly PfLengthValue ShearCenterOffsetZValue = new PfLengthValue(0);
		internal readonly PfWarpingValue WarpingCwValue = new PfWarpingValue(0);

		#region  Public Properties

		/// <summary>
		/// The SI views below convert through the holder's metre-based value and are kept out of
		/// XML. Setting any of them marks the dimension as updated, but none of them recomputes
		/// height or width, unlike some of the unit-specific setters further down.
		/// </summary>
		[XmlIgnore]
		public Area CrossSectionArea
		{
			get { return new Area(CrossSectionAreaValue.ValueInSquareMeter); }
			set
			{
				CrossSectionAreaValue.ValueInSquareMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public Area ShearAreaY
		{
			get { return new Area(ShearAreaYValue.ValueInSquareMeter); }
			set
			{
				ShearAreaYValue.ValueInSquareMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public Area ShearAreaZ
		{
			get { return new Area(ShearAreaZValue.ValueInSquareMeter); }
			set
			{
				ShearAreaZValue.ValueInSquareMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public SecondMomentOfArea InertiaIxx
		{
			get { return new SecondMomentOfArea(InertiaIxxValue.ValueInQuadroMeter); }
			set
			{
				InertiaIxxValue.ValueInQuadroMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public SecondMomentOfArea InertiaIyy
		{
			get { return new SecondMomentOfArea(InertiaIyyValue.ValueInQuadroMeter); }
			set
			{
				InertiaIyyValue.ValueInQuadroMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public SecondMomentOfArea InertiaIzz
		{
			get { return new SecondMomentOfArea(InertiaIzzValue.ValueInQuadroMeter); }
			set
			{
				InertiaIzzValue.ValueInQuadroMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public MomentOfArea SecModWx
		{
			get { return new MomentOfArea(SecModWxValue.ValueInCubicMeter); }
			set
			{
				SecModWxValue.ValueInCubicMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public MomentOfArea SecModWyTop
		{
			get { return new MomentOfArea(SecModWyTopValue.ValueInCubicMeter); }
			set
			{
				SecModWyTopValue.ValueInCubicMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public MomentOfArea SecModWyBot
		{
			get { return new MomentOfArea(SecModWyBotValue.ValueInCubicMeter); }
			set
			{
				SecModWyBotValue.ValueInCubicMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public MomentOfArea SecModWzPluss
		{
			get { return new MomentOfArea(SecModWzPlussValue.ValueInCubicMeter); }
			set
			{
				SecModWzPlussValue.ValueInCubicMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public MomentOfArea SecModWzMinus
		{
			get { return new MomentOfArea(SecModWzMinusValue.ValueInCubicMeter); }
			set
			{
				SecModWzMinusValue.ValueInCubicMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public Length ShearCenterOffsetY
		{
			get { return new Length(ShearCenterOffsetYValue.ValueInMeter); }
			set
			{
				ShearCenterOffsetYValue.ValueInMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		[XmlIgnore]
		public Length ShearCenterOffsetZ
		{
			get { return new Length(ShearCenterOffsetZValue.ValueInMeter); }
			set
			{
				ShearCenterOffsetZValue.ValueInMeter = value.Amount;
				DimensionIsUpdated = true;
			}
		}

		#region In Units specific to this profile type and stored in project files

		/// <summary>
		/// Setting the area here leaves height and width alone; only the constructor uses the
		/// cross-section area as a size fallback.
		/// </summary>
		public double CrossSectionAreaInSquareMillimeter
		{
			get { return CrossSectionAreaValue.ValueInSquareMilliMeter; }
			set
			{
				CrossSectionAreaValue.ValueInSquareMilliMeter = value;
				DimensionIsUpdated = true;
			}
		}

		public double ShearAreaYInSquareMillimeter
		{
			get { return ShearAreaYValue.ValueInSquareMilliMeter; }
			set
			{
				ShearAreaYValue.ValueInSquareMilliMeter = value;
				// A shear area Y write also acts as a size fallback: the full side of a square of
				// that area, clamped to 10–500, becomes the height when either Wy modulus is not
				// positive, and the width when either Wz modulus is not positive. Example: 900 mm²
				// sets 30 mm, and 400000 mm² is capped at 500 mm.
				double dim = Math.Sqrt(value);
				if (dim > 500) dim = 500;
				if (dim < 10) dim = 10;
				if (SecModWyBotInCubicCentimeter <= 0 || SecModWyTopInCubicCentimeter <= 0) ProfileHeightInMillimeter = dim;
				if (SecModWzMinusValue <= 0 || SecModWzPlussValue <= 0) FlangeWidthInMillimeter = dim;
				DimensionIsUpdated = true;
			}
		}

		public double ShearAreaZInSquareMillimeter
		{
			get { return ShearAreaZValue.ValueInSquareMilliMeter; }
			set
			{
				ShearAreaZValue.ValueInSquareMilliMeter = value;
				DimensionIsUpdated = true;
			}
		}

		public double InertiaIxxInQuadroCentimeter
		{
			get { return InertiaIxxValue.ValueInQuadroCentimeters; }
			set
			{
				InertiaIxxValue.ValueInQuadroCentimeters = value;
				DimensionIsUpdated = true;
			}
		}

		public double InertiaIyyInQuadroCentimeter
		{
			get { return InertiaIyyValue.ValueInQuadroCentimeters; }
			set
			{
				// Changing Iyy does not recompute the height. The height follows a new Iyy only
				// when a Wy modulus is set afterwards while both Wy moduli are positive.
				InertiaIyyValue.ValueInQuadroCentimeters = value;
				DimensionIsUpdated = true;
			}
		}

		public double InertiaIzzInQuadroCentimeter
		{
			get { return InertiaIzzValue.ValueInQuadroCentimeters; }
			set
			{
				// Changing Izz does not recompute the width. The width follows a new Izz only when
				// a Wz modulus is set afterwards while both Wz moduli are positive.
				InertiaIzzValue.ValueInQuadroCentimeters = value;
				DimensionIsUpdated = true;
			}
		}

		public double SecModWxInCubicCentimeter
		{
			get { return SecModWxValue.ValueInCubicCentimeter; }
			set
			{
				SecModWxValue.ValueInCubicCentimeter = value;
				DimensionIsUpdated = true;
			}
		}

		public double SecModWyTopInCubicCentimeter
		{
			get { return SecModWyTopValue.ValueInCubicCentimeter; }
			set
			{
				SecModWyTopValue.ValueInCubicCentimeter = value;
				// Height is recomputed only while both Wy moduli are positive, so setting the
				// first of the pair leaves the height as it was. The sum uses the current Iyy.
				// Example: Iyy over WyTop giving 100 mm plus Iyy over WyBot giving 150 mm yields a
				// height of 250 mm.
				if (SecModWyBotInCubicCentimeter > 0 && SecModWyTopInCubicCentimeter > 0)
				{
					PfLengthValue v = InertiaIyyValue / SecModWyTopValue + InertiaIyyValue / SecModWyBotValue;
					ProfileHeightInMillimeter = v.ValueInMillimeter;
				}
				DimensionIsUpdated = true;
			}
		}

		public double SecModWyBotInCubicCentimeter
		{
			get { return SecModWyBotValue.ValueInCubicCentimeter; }
			set
			{
				SecModWyBotValue.ValueInCubicCentimeter = value;
				// Same rule as the top modulus, so the two Wy setters may be called in either
				// order and the second one fixes the height.
				if (SecModWyBotInCubicCentimeter > 0 && SecModWyTopInCubicCentimeter > 0)
				{
					PfLengthValue v = InertiaIyyValue / SecModWyTopValue + InertiaIyyValue / SecModWyBotValue;
					ProfileHeightInMillimeter = v.ValueInMillimeter;
				}
				DimensionIsUpdated = true;
			}
		}

		public double SecModWzPlussInCubicCentimeter
		{
			get { return SecModWzPlussValue.ValueInCubicCentimeter; }
			set
			{
				SecModWzPlussValue.ValueInCubicCentimeter = value;
				// Width follows the Wz pair the way height follows the Wy pair: both moduli must
				// be positive, and the two halves come from the current Izz.
				if (SecModWzMinusValue > 0 && SecModWzPlussValue > 0)
				{
					PfLengthValue v = InertiaIzzValue / SecModWzMinusValue + InertiaIzzValue / SecModWzPlussValue;
					FlangeWidthInMillimeter = v.ValueInMillimeter;
				}
				DimensionIsUpdated = true;
			}
		}

		public double SecModWzMinusInCubicCentimeter
		{
			get { return SecModWzMinusValue.ValueInCubicCentimeter; }
			set
			{
				SecModWzMinusValue.ValueInCubicCentimeter = value;
				// Whichever of the two Wz setters runs while both moduli are positive recomputes
				// the width.
				if (SecModWzMinusValue > 0 && SecModWzPlussValue > 0)
				{
					PfLengthValue v = InertiaIzzValue / SecModWzMinusValue + InertiaIzzValue / SecModWzPlussValue;
					FlangeWidthInMillimeter = v.ValueInMillimeter;
				}
				DimensionIsUpdated = true;
			}
		}

		public double ShearCenterOffsetYInMillimeter
		{
			get { return ShearCenterOffsetYValue.ValueInMillimeter; }
			set
			{
				ShearCenterOffsetYValue.ValueInMillimeter = value;
				DimensionIsUpdated = true;
			}
		}

		public double ShearCenterOffsetZInMillimeter
		{
			get { return ShearCenterOffsetZValue.ValueInMillimeter; }
			set
			{
				ShearCenterOffsetZValue.ValueInMillimeter = value;
				DimensionIsUpdated = true;
			}
		}

		public double WarpingConstantCwInCentimeter6
		{
			get { return WarpingCwValue.ValueInCentimeters6; }
			set
			{
				WarpingCwValue.ValueInCentimeters6 = value;
				DimensionIsUpdated = true;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Copies from any dimension type. A null source leaves this object unchanged, and a source
		/// of this type gets a full copy. Any other type passes only the geometry both types share,
		/// leaving every section property here as it was.
		/// </summary>
		public override void CopyFrom(IDimensionInterface otherDim)
		{
			if (otherDim == null) return;

			DimensionsForSpecifiedProperties otherDimensions = otherDim as DimensionsForSpecifiedProperties;
			if (otherDimensions != null)
			{
				CopyFromSpecProp(otherDimensions);
				return;
			}

			// If not this specific instance/type, set the stuff it has in common
			ProfileHeightInMillimeter = otherDim.ProfileHeightInMillimeter;
			WebThicknessInMillimeter = otherDim.WebThicknessInMillimeter;

			FlangeWidthInMillimeter = otherDim.FlangeWidthInMillimeter;
			FlangeThicknessInMillimeter = otherDim.FlangeThicknessInMillimeter;

			TableZmoduleWithStandardPlateInCubicMeter = otherDim.TableZmoduleWithStandardPlateInCubicMeter;
		}

		/// <summary>
		/// Any exception from the copy is caught and discarded, so the caller gets no error.
		/// </summary>
		public void CopyFrom(DimensionsForSpecifiedProperties otherProf)
		{
			try
			{
				CopyFromSpecProp(otherProf);
			}
			catch (Exception)
			{
			}
		}

		private void CopyFromSpecProp(DimensionsForSpecifiedProperties otherProf)
		{
			if (otherProf == null) return;

			// cf records how far the copy has got. It is raised after the area, after the first
			// shear-centre offset and after the profile height.
			int cf = 99910;
			try
			{
				// Copies every holder in SI units straight from the source's fields, so no setter
				// runs. Height and width are taken from the source as stored, not recomputed from
				// the moduli.
				CrossSectionAreaValue.ValueInSquareMeter = otherProf.CrossSectionAreaValue.ValueInSquareMeter;
				cf = 99911;
				ShearAreaYValue.ValueInSquareMeter = otherProf.ShearAreaYValue.ValueInSquareMeter;
				ShearAreaZValue.ValueInSquareMeter = otherProf.ShearAreaZValue.ValueInSquareMeter;

				InertiaIxxValue.ValueInQuadroMeter = otherProf.InertiaIxxValue.ValueInQuadroMeter;
				InertiaIyyValue.ValueInQuadroMeter = otherProf.InertiaIyyValue.ValueInQuadroMeter;
				InertiaIzzValue.ValueInQuadroMeter = otherProf.InertiaIzzValue.ValueInQuadroMeter;
				SecModWxValue.ValueInCubicMeter = otherProf.SecModWxValue.ValueInCubicMeter;
				SecModWyTopValue.ValueInCubicMeter = otherProf.SecModWyTopValue.ValueInCubicMeter;
				SecModWyBotValue.ValueInCubicMeter = otherProf.SecModWyBotValue.ValueInCubicMeter;
				SecModWzPlussValue.ValueInCubicMeter = otherProf.SecModWzPlussValue.ValueInCubicMeter;
				SecModWzMinusValue.ValueInCubicMeter = otherProf.SecModWzMinusValue.ValueInCubicMeter;
				ShearCenterOffsetYValue.ValueInMeter = otherProf.ShearCenterOffsetYValue.ValueInMeter;
				cf = 99915;
				ShearCenterOffsetZValue.ValueInMeter = otherProf.ShearCenterOffsetZValue.ValueInMeter;
				WarpingCwValue.ValueInMeter6 = otherProf.WarpingCwValue.ValueInMeter6;
				ProfileHeightLengthValue.ValueInMeter = otherProf.ProfileHeightLengthValue.ValueInMeter;
				cf = 99917;
				FlangeWidthLengthValue.ValueInMeter = otherProf.FlangeWidthLengthValue.ValueInMeter;
				TableZmoduleWithStandardPlateInCubicMeter = otherProf.TableZmoduleWithStandardPlateInCubicMeter;
			}
			catch (Exception)
			{
				// On failure the cross-section area is overwritten with the cf value reached so
				// far, and every holder not yet copied keeps what it held before.
				CrossSectionAreaValue.ValueInSquareMeter = cf;
			}
		}

		#region IDimensionInterface Members

		/// <summary>
		/// Returns a new instance with its own holders, filled through the public unit-specific
		/// setters, so their side effects run in initializer order.
		/// </summary>
		public override IDimensionInterface CopyThis()
		{
			// The initializer runs in source order. The section-modulus setters recompute height
			// and width when both moduli of a pair are positive, and the ShearAreaY setter does so
			// when a pair is not both positive. Height and width are set last, so the copy keeps
			// the stored values of this profile. Because Iyy and Izz are assigned before the
			// moduli, the recomputed height and width use the copied inertias.
			var newDim = new DimensionsForSpecifiedProperties
			{
				TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter,
				CrossSectionAreaInSquareMillimeter = CrossSectionAreaValue.ValueInSquareMilliMeter,
				ShearAreaYInSquareMillimeter = ShearAreaYValue.ValueInSquareMilliMeter,
				ShearAreaZInSquareMillimeter = ShearAreaZValue.ValueInSquareMilliMeter,
				InertiaIxxInQuadroCentimeter = InertiaIxxValue.ValueInQuadroCentimeters,
				InertiaIyyInQuadroCentimeter = InertiaIyyValue.ValueInQuadroCentimeters,
				InertiaIzzInQuadroCentimeter = InertiaIzzValue.ValueInQuadroCentimeters,
				SecModWxInCubicCentimeter = SecModWxValue.ValueInCubicCentimeter,
				SecModWyTopInCubicCentimeter = SecModWyTopValue.ValueInCubicCentimeter,
				SecModWyBotInCubicCentimeter = SecModWyBotValue.ValueInCubicCentimeter,
				SecModWzPlussInCubicCentimeter = SecModWzPlussValue.ValueInCubicCentimeter,
				SecModWzMinusInCubicCentimeter = SecModWzMinusValue.ValueInCubicCentimeter,
				ShearCenterOffsetYInMillimeter = ShearCenterOffsetYValue.ValueInMillimeter,
				ShearCenterOffsetZInMillimeter = ShearCenterOffsetZValue.ValueInMillimeter,
				WarpingConstantCwInCentimeter6 = WarpingCwValue.ValueInCentimeters6,
				ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter,
				FlangeWidthInMillimeter = FlangeWidthLengthValue.ValueInMillimeter
			};

			return newDim;
		}

		/// <summary>
		/// Interpolates toward profDim: each section property becomes this + taperingFactor ×
		/// (other − this), so a factor of 0 returns this profile's values and 1 returns the
		/// other's. Example: areas of 1000 and 2000 mm² with a factor of 0.25 give 1250 mm².
		/// Height, flange width and table Z-module are plain midpoints whatever the factor.
		/// </summary>
		public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface profDim, double taperingFactor = 0.5)
		{
			DimensionsForSpecifiedProperties newDims = new DimensionsForSpecifiedProperties();
			// Starts from a copy of this. Because `this` has the derived type, the overload taking
			// DimensionsForSpecifiedProperties is chosen. When profDim is null or of another type,
			// this copy is returned unchanged.
			newDims.CopyFrom(this);

			if (profDim is DimensionsForSpecifiedProperties)
			{
				DimensionsForSpecifiedProperties dims = (DimensionsForSpecifiedProperties)profDim;

				newDims.ProfileHeight = (ProfileHeight + dims.ProfileHeight) / 2;
				newDims.FlangeWidth = (FlangeWidth + dims.FlangeWidth) / 2;
				newDims.TableZmoduleWithStandardPlate = (TableZmoduleWithStandardPlate + dims.TableZmoduleWithStandardPlate) / 2;

				// Interpolated values go straight into the holders, so the setters do not rerun
				// the height and width derivation. The midpoints set above stand even when the
				// factor is not 0.5.
				newDims.CrossSectionAreaValue.ValueInSquareMilliMeter = CrossSectionAreaValue.ValueInSquareMilliMeter + taperingFactor * (dims.CrossSectionAreaInSquareMillimeter - CrossSectionAreaValue.ValueInSquareMilliMeter);

				newDims.ShearAreaYValue.ValueInSquareMilliMeter = ShearAreaYValue.ValueInSquareMilliMeter + taperingFactor * (dims.ShearAreaYInSquareMillimeter - ShearAreaYValue.ValueInSquareMilliMeter);
				newDims.ShearAreaZValue.ValueInSquareMilliMeter = ShearAreaZValue.ValueInSquareMilliMeter + taperingFactor * (dims.ShearAreaZInSquareMillimeter - ShearAreaZValue.ValueInSquareMilliMeter);
				newDims.InertiaIxxValue.ValueInQuadroCentimeters = InertiaIxxValue.ValueInQuadroCentimeters + taperingFactor * (dims.InertiaIxxInQuadroCentimeter - InertiaIxxValue.ValueInQuadroCentimeters);
				newDims.InertiaIyyValue.ValueInQuadroCentimeters = InertiaIyyValue.ValueInQuadroCentimeters + taperingFactor * (dims.InertiaIyyInQuadroCentimeter - InertiaIyyValue.ValueInQuadroCentimeters);
				newDims.InertiaIzzValue.ValueInQuadroCentimeters = InertiaIzzValue.ValueInQuadroCentimeters + taperingFactor * (dims.InertiaIzzInQuadroCentimeter - InertiaIzzValue.ValueInQuadroCentimeters);
				newDims.SecModWxValue.ValueInCubicCentimeter = SecModWxValue.ValueInCubicCentimeter + taperingFactor * (dims.SecModWxInCubicCentimeter - SecModWxValue.ValueInCubicCentimeter);
				newDims.SecModWyTopValue.ValueInCubicCentimeter = SecModWyTopValue.ValueInCubicCentimeter + taperingFactor * (dims.SecModWyTopInCubicCentimeter - SecModWyTopValue.ValueInCubicCentimeter);
				newDims.SecModWyBotValue.ValueInCubicCentimeter = SecModWyBotValue.ValueInCubicCentimeter + taperingFactor * (dims.SecModWyBotInCubicCentimeter - SecModWyBotValue.ValueInCubicCentimeter);
				newDims.SecModWzPlussValue.ValueInCubicCentimeter = SecModWzPlussValue.ValueInCubicCentimeter + taperingFactor * (dims.SecModWzPlussInCubicCentimeter - SecModWzPlussValue.ValueInCubicCentimeter);
				newDims.SecModWzMinusValue.ValueInCubicCentimeter = SecModWzMinusValue.ValueInCubicCentimeter + taperingFactor * (dims.SecModWzMinusInCubicCentimeter - SecModWzMinusValue.ValueInCubicCentimeter);
				newDims.ShearCenterOffsetYValue.ValueInMillimeter = ShearCenterOffsetYValue.ValueInMillimeter + taperingFactor * (dims.ShearCenterOffsetYInMillimeter - ShearCenterOffsetYValue.ValueInMillimeter);
				newDims.ShearCenterOffsetZValue.ValueInMillimeter = ShearCenterOffsetZValue.ValueInMillimeter + taperingFactor * (dims.ShearCenterOffsetZInMillimeter - ShearCenterOffsetZValue.ValueInMillimeter);
				newDims.WarpingCwValue.ValueInCentimeters6 = WarpingCwValue.ValueInCentimeters6 + taperingFactor * (dims.WarpingCwValue.ValueInCentimeters6 - WarpingCwValue.ValueInCentimeters6);
			}

			return newDims;
		}

		#endregion

		/// <summary>
		/// For this type the web height is the whole profile height; no flange thickness is taken
		/// off.
		/// </summary>
		[XmlIgnore]
		internal override PfLengthValue WebHeightLengthValue
		{
			get { return ProfileHeightLengthValue; }
		}

		public override string ToString()
		{
			// DisplayUnit is static on Quantity<Length>, so this switches every Length formatted
			// afterwards to millimetres, not only the ones here. The "0.###" format with the
			// invariant culture gives at most three decimals and a dot as separator.
			Quantity<Length>.DisplayUnit = Length.Millimeter;
			return "Spec.prop.: " +
			       ProfileHeight.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " x " +
			       FlangeWidth.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) +
			       ", area: " + CrossSectionArea.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
