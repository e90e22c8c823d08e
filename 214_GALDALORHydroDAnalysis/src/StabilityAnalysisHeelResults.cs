/*
 * Holds one heeled state from a stability analysis as a flat set of typed physical quantities:
 * forces, angles, lengths, torques, and products of length or torque with angle. Values come in
 * either one by one through the public setters or all at once through the copying constructor,
 * which reads each property of the execution-model result with the same simple name. ToGzResults
 * goes the other way and builds a fresh execution-model object from the current getter values.
 * Attributes on the properties attach labels and ordering numbers as metadata. The class does no
 * calculation of its own.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis;

/// <summary>
/// Shares its simple name with the execution-model type it converts from and to, so that type is
/// always written fully qualified here to keep the two apart.
/// </summary>
public class StabilityAnalysisHeelResults
{
	/// <summary>
	/// Backing fields hold values exactly as assigned, with no validation, unit conversion or range
	/// check on either write or read.
	/// </summary>
	private Force displacementWeight;

	private Angle rotationAngle;

	private Angle lateralTrim;

	private Length waterlineZ;

	private Length rightingArm;

	private Length rightingArmWithoutDeckTanks;

	private Length rightingArmFromDeckTanks;

	/// <summary>
	/// Typed as a product of length and angle, which is the dimension an arm integrated over an
	/// angle carries. The type comes from the Sesam commons quantities namespace rather than
	/// QuantityTypes, so it is written fully qualified.
	/// </summary>
	private GALDALOR.Sesam.Commons.Quantities.LengthAngle rightingArmArea;

	private Length freeSurfaceRightingArmCorrection;

	private Length rightingArmWithoutFreeSurfaceCorrection;

	private Length heelingArm;

	private GALDALOR.Sesam.Commons.Quantities.LengthAngle heelingArmArea;

	private Length metacentricHeight;

	private Torque rightingMoment;

	/// <summary>
	/// Torque-angle product, the moment counterpart of the length-angle areas above.
	/// </summary>
	private GALDALOR.Sesam.Commons.Quantities.TorqueAngle rightingMomentArea;

	private Torque heelingMoment;

	private GALDALOR.Sesam.Commons.Quantities.TorqueAngle heelingMomentArea;

	private Length? minimumOpeningHeight;

	private string minimumOpening;

	private string minimumUnprotectedOpening;

	private Length? minimumUnprotectedOpeningHeight;

	private string minimumWeathertightOpening;

	private Length? minimumWeathertightOpeningHeight;

	private IList<Length> openingHeights;

	private Length deckHeight;

	private Length longitudinalMetacentricRadius;

	private Length longitudinalMetacentricHeight;

	private Length gravityToBuoyancyHeight;

	/// <summary>
	/// System.ComponentModel's DescriptionAttribute attaches this short label, which reflection or
	/// TypeDescriptor can read. Nothing inside this class reads it.
	/// </summary>
	[Description("DISPM")]
	public Force DisplacementWeight
	{
		// NoInlining stops the JIT from inlining this accessor, so each get and set stays a
		// distinct method call. The same attribute sits on every accessor, constructor and method
		// in the class.
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return displacementWeight;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			displacementWeight = value;
		}
	}

	/// <summary>
	/// TableColumnOrder values across the properties range from 1 to 19, and this property has the
	/// lowest. Several properties carry no ordering number at all.
	/// </summary>
	[Description("H")]
	[TableColumnOrder(1)]
	public Angle RotationAngle
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rotationAngle;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rotationAngle = value;
		}
	}

	/// <summary>
	/// Declared third but numbered 8, so any consumer sorting by this number places it after the
	/// heeling-arm values (5 and 6).
	/// </summary>
	[TableColumnOrder(8)]
	public Angle LateralTrim
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return lateralTrim;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			lateralTrim = value;
		}
	}

	[TableColumnOrder(9)]
	public Length WaterlineZ
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return waterlineZ;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			waterlineZ = value;
		}
	}

	/// <summary>
	/// Carries both an ordering number and a Description label. The order in which the attributes
	/// are written on the member has no effect.
	/// </summary>
	[TableColumnOrder(2)]
	[Description("GZ")]
	public Length RightingArm
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rightingArm;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rightingArm = value;
		}
	}

	[TableColumnOrder(10)]
	public Length RightingArmWithoutDeckTanks
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rightingArmWithoutDeckTanks;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rightingArmWithoutDeckTanks = value;
		}
	}

	[TableColumnOrder(11)]
	public Length RightingArmFromDeckTanks
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rightingArmFromDeckTanks;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rightingArmFromDeckTanks = value;
		}
	}

	/// <summary>
	/// Unlike HeelingArmArea, this area has no ordering number, only a plain pass-through getter
	/// and setter.
	/// </summary>
	public GALDALOR.Sesam.Commons.Quantities.LengthAngle RightingArmArea
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rightingArmArea;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rightingArmArea = value;
		}
	}

	[TableColumnOrder(13)]
	public Length FreeSurfaceRightingArmCorrection
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return freeSurfaceRightingArmCorrection;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			freeSurfaceRightingArmCorrection = value;
		}
	}

	/// <summary>
	/// Numbered 12, so it sorts before FreeSurfaceRightingArmCorrection (13) even though it is
	/// declared after it.
	/// </summary>
	[TableColumnOrder(12)]
	public Length RightingArmWithoutFreeSurfaceCorrection
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rightingArmWithoutFreeSurfaceCorrection;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rightingArmWithoutFreeSurfaceCorrection = value;
		}
	}

	[TableColumnOrder(5)]
	public Length HeelingArm
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return heelingArm;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			heelingArm = value;
		}
	}

	[TableColumnOrder(6)]
	public GALDALOR.Sesam.Commons.Quantities.LengthAngle HeelingArmArea
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return heelingArmArea;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			heelingArmArea = value;
		}
	}

	/// <summary>
	/// Labelled with Description but given no ordering number, the same pattern as
	/// DisplacementWeight.
	/// </summary>
	[Description("GM")]
	public Length MetacentricHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return metacentricHeight;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			metacentricHeight = value;
		}
	}

	/// <summary>
	/// Numbers 3 and 4 place the righting moment and its area directly after RightingArm (2), ahead
	/// of the heeling-arm columns.
	/// </summary>
	[TableColumnOrder(3)]
	public Torque RightingMoment
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rightingMoment;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rightingMoment = value;
		}
	}

	[TableColumnOrder(4)]
	public GALDALOR.Sesam.Commons.Quantities.TorqueAngle RightingMomentArea
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rightingMomentArea;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rightingMomentArea = value;
		}
	}

	/// <summary>
	/// Neither this property nor HeelingMomentArea below has an attribute, although both are copied
	/// in each direction of conversion.
	/// </summary>
	public Torque HeelingMoment
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return heelingMoment;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			heelingMoment = value;
		}
	}

	public GALDALOR.Sesam.Commons.Quantities.TorqueAngle HeelingMomentArea
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return heelingMomentArea;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			heelingMomentArea = value;
		}
	}

	[TableColumnOrder(16)]
	public Length? MinimumOpeningHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[TableColumnOrder(14)]
	public string MinimumOpening
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[TableColumnOrder(15)]
	public string MinimumUnprotectedOpening
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[TableColumnOrder(17)]
	public Length? MinimumUnprotectedOpeningHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[TableColumnOrder(18)]
	public string MinimumWeathertightOpening
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[TableColumnOrder(19)]
	public Length? MinimumWeathertightOpeningHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[IgnoreInDataSource]
	public IList<Length> OpeningHeights
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	/// <summary>
	/// This property and the three after it carry no attributes, but they take part in both the
	/// copying constructor and ToGzResults.
	/// </summary>
	public Length DeckHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return deckHeight;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			deckHeight = value;
		}
	}

	public Length LongitudinalMetacentricRadius
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return longitudinalMetacentricRadius;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			longitudinalMetacentricRadius = value;
		}
	}

	public Length LongitudinalMetacentricHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return longitudinalMetacentricHeight;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			longitudinalMetacentricHeight = value;
		}
	}

	public Length GravityToBuoyancyHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return gravityToBuoyancyHeight;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			gravityToBuoyancyHeight = value;
		}
	}

	/// <summary>
	/// Parameterless constructor leaves every backing field at its type default. Callers then fill
	/// in values through the setters.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public StabilityAnalysisHeelResults()
	{
	}

	/// <summary>
	/// Copies a result from the execution model by reading each property of r and assigning it
	/// through this class's setters rather than straight to the fields. Any future setter logic
	/// will therefore also run during construction.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public StabilityAnalysisHeelResults(GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults r)
	{
			// Each assignment reads from r and writes to a different property, so the statements
			// do not depend on each other and their order does not matter.
			DisplacementWeight = r.DisplacementWeight;
		RotationAngle = r.RotationAngle;
		LateralTrim = r.LateralTrim;
		WaterlineZ = r.WaterlineZ;
		RightingArm = r.RightingArm;
		RightingArmWithoutDeckTanks = r.RightingArmWithoutDeckTanks;
		FreeSurfaceRightingArmCorrection = r.FreeSurfaceRightingArmCorrection;
		HeelingArm = r.HeelingArm;
		MetacentricHeight = r.MetacentricHeight;
		RightingMoment = r.RightingMoment;
		RightingMomentArea = r.RightingMomentArea;
		HeelingMoment = r.HeelingMoment;
		HeelingArmArea = r.HeelingArmArea;
		HeelingMomentArea = r.HeelingMomentArea;
		RightingArmArea = r.RightingArmArea;
		DeckHeight = r.DeckHeight;
		LongitudinalMetacentricRadius = r.LongitudinalMetacentricRadius;
		LongitudinalMetacentricHeight = r.LongitudinalMetacentricHeight;
		GravityToBuoyancyHeight = r.GravityToBuoyancyHeight;
		RightingArmFromDeckTanks = r.RightingArmFromDeckTanks;
		RightingArmWithoutFreeSurfaceCorrection = r.RightingArmWithoutFreeSurfaceCorrection;
		MinimumOpeningHeight = r.MinimumOpeningHeight;
		MinimumOpening = r.MinimumOpening;
		MinimumUnprotectedOpening = r.MinimumUnprotectedOpening;
		MinimumUnprotectedOpeningHeight = r.MinimumUnprotectedOpeningHeight;
		MinimumWeathertightOpening = r.MinimumWeathertightOpening;
		MinimumWeathertightOpeningHeight = r.MinimumWeathertightOpeningHeight;
		OpeningHeights = r.OpeningHeights;
	}

	/// <summary>
	/// Builds a new execution-model result from this instance's current getter values. Each call
	/// returns a separate object, and later setter calls here replace fields on this instance only,
	/// leaving an object already returned unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults ToGzResults()
	{
		// The object initializer runs the target type's setters after its parameterless
		// constructor, so any members not listed keep whatever that constructor gives them.
		return new GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults
		{
			DisplacementWeight = DisplacementWeight,
			RotationAngle = RotationAngle,
			LateralTrim = LateralTrim,
			WaterlineZ = WaterlineZ,
			RightingArm = RightingArm,
			RightingArmWithoutDeckTanks = RightingArmWithoutDeckTanks,
			FreeSurfaceRightingArmCorrection = FreeSurfaceRightingArmCorrection,
			HeelingArm = HeelingArm,
			MetacentricHeight = MetacentricHeight,
			RightingMoment = RightingMoment,
			RightingMomentArea = RightingMomentArea,
			HeelingMoment = HeelingMoment,
			HeelingArmArea = HeelingArmArea,
			HeelingMomentArea = HeelingMomentArea,
			RightingArmArea = RightingArmArea,
			DeckHeight = DeckHeight,
			LongitudinalMetacentricRadius = LongitudinalMetacentricRadius,
			LongitudinalMetacentricHeight = LongitudinalMetacentricHeight,
			GravityToBuoyancyHeight = GravityToBuoyancyHeight,
		};
	}
}
