/*
 * Holds one compartment's hydrostatic result as a flat table row. It combines values copied from
 * the execution-model result with settings read from the compartment and, in the fuller
 * constructor, from the loading condition, content and damage. Everything is captured once in a
 * constructor; the X/Y/Z columns unpack the stored positions, and the L/T/V properties convert
 * them through the hydro model on every read. The grouping class sums FluidMass and
 * FreeSurfaceArea over these rows and weights CenterOfGravity by FluidMass.
 */
using System.ComponentModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using QuantityTypes.Csv;

namespace GALDALOR.HydroD.HydroModeling;

public class CompartmentResult
{
    /// <summary>
    /// Full constructor. The compartment and loadingCondition are dereferenced, so they must be
    /// non-null, while compartmentContent and damage may be null.
    /// </summary>
    public CompartmentResult(LoadingCondition loadingCondition, Compartment compartment, CompartmentContent compartmentContent, Damage? damage, GALDALOR.Sesam.Commons.Hydro.ExecutionModel.CompartmentResult result)
    {
        LoadingCondition = loadingCondition;
        Compartment = compartment;
        CompartmentContent = compartmentContent;
        DefiningContentConcept = compartmentContent?.GetCompartmentContents();
        // The damage concept is chosen in two steps: a damaged result first takes the content
        // concept, then any supplied damage replaces it. For example, an undamaged result with no
        // damage leaves it null, a damaged result with no damage gives the content concept, and
        // any non-null damage gives its damage case whatever IsDamaged says.
        if (result.IsDamaged)
        {
            DefiningDamageConcept = DefiningContentConcept;
        }
        if (damage != null)
        {
            DefiningDamageConcept = damage.GetDamageCase();
        }

        // In both constructors the hydro model is reached through the compartment's model, not
        // through the loading condition.
        CompartmentModel = compartment.GetCompartmentModel();
        HydroModel = CompartmentModel.GetHydroModel();
        Permeability = compartment.Permeability;
        ActualPermeability = compartment.ActualPermeability;
        StructureReduction = compartment.StructureReduction;
        ActualStructureReduction = compartment.ActualStructureReduction;
        PlateThicknessCorrection = compartment.PlateThicknessCorrection;
        IsDeckTank = compartment.IsDeckTank;
        Name = compartment.CompartmentName;
        Group = compartment.Group;
        LoadCaseNumber = compartment.LoadCaseNumber;
        var intactFluid = compartmentContent?.IntactFluid;
        // The content's nullable value is unwrapped and cast to Fluid. Missing content or no value
        // leaves IntactFluid null, and IntactFluidDensity then falls back to a new Density.
        IntactFluid = intactFluid.HasValue ? (Fluid)intactFluid.Value : null;
        // The result carries a plain number; multiplying it by the Frac unit makes it a Fraction
        // quantity, so 0.75 becomes 0.75 frac.
        ActualFillingFraction = result.FillingFraction * QuantityTypes.Fraction.Frac;
        var fillingFraction = compartmentContent?.FillingFraction;
        FillingFraction = fillingFraction.HasValue ? (FillingFraction)fillingFraction.Value : null;
        IntactFluidDensity = IntactFluid?.Density ?? new Density();
        // When the loading condition has no water density, a new Density is stored instead of
        // null.
        DamageFluidDensity = loadingCondition.GetWaterDensity() ?? new Density();
        IsDamaged = result.IsDamaged;
        // Missing content counts as having a free surface.
        HasFreeSurface = compartmentContent?.HasFreeSurfaceEffect() ?? true;
        IsFloodedByOpening = result.IsFloodedByOpening;
        CenterOfVolume = result.CenterOfVolume;
        CompartmentVolume = result.Volume;
        FluidVolume = result.FluidVolume;
        FluidDensity = result.FluidDensity;
        CenterOfGravity = result.FluidCenterOfGravity;
        FluidMass = result.FluidMass;
        FreeSurfaceArea = result.FreeSurfaceArea;
        FreeSurfaceCenter = result.FreeSurfaceCenter;
        FreeSurfaceZ = result.FreeSurfaceZ;
        FreeSurfaceGlobalZ = result.GlobalFreeSurfaceZ;
    }

    /// <summary>
    /// Reduced constructor with no loading condition, content or damage. LoadingCondition,
    /// CompartmentContent, both defining concepts, IntactFluid and FillingFraction stay null, and
    /// IsDamaged, IsFloodedByOpening, IsDeckTank and HasFreeSurface stay false. FreeSurfaceArea,
    /// FreeSurfaceZ, FreeSurfaceGlobalZ, IntactFluidDensity and DamageFluidDensity are never
    /// assigned.
    /// </summary>
    public CompartmentResult(Compartment compartment, GALDALOR.Sesam.Commons.Hydro.ExecutionModel.CompartmentResult result)
    {
        Compartment = compartment;
        CompartmentModel = compartment.GetCompartmentModel();
        HydroModel = CompartmentModel.GetHydroModel();
        Permeability = compartment.Permeability;
        ActualPermeability = compartment.ActualPermeability;
        StructureReduction = compartment.StructureReduction;
        ActualStructureReduction = compartment.ActualStructureReduction;
        PlateThicknessCorrection = compartment.PlateThicknessCorrection;
        Name = compartment.CompartmentName;
        Group = compartment.Group;
        LoadCaseNumber = compartment.LoadCaseNumber;
        ActualFillingFraction = result.FillingFraction * QuantityTypes.Fraction.Frac;
        CenterOfVolume = result.CenterOfVolume;
        CompartmentVolume = result.Volume;
        FluidVolume = result.FluidVolume;
        FluidDensity = result.FluidDensity;
        CenterOfGravity = result.FluidCenterOfGravity;
        FluidMass = result.FluidMass;
        FreeSurfaceCenter = result.FreeSurfaceCenter;
    }

    /// <summary>
    /// TableColumnOrder numbers the columns from 1 to 30 starting here; properties without the
    /// attribute have no position in that order.
    /// </summary>
    [TableColumnOrder(1)]
    public string Name { get; private set; }

    [TableColumnOrder(2)]
    [Description("LC No.")]
    public int LoadCaseNumber { get; private set; }

    [TableColumnOrder(3)]
    public string Group { get; private set; }

    [TableColumnOrder(4)]
    public Concept? DefiningContentConcept { get; private set; }

    [TableColumnOrder(5)]
    public Concept? DefiningDamageConcept { get; private set; }

    [TableColumnOrder(6)]
    [Description("Perm")]
    public Permeability Permeability { get; private set; }

    [TableColumnOrder(7)]
    [Description("Fluid")]
    public Fluid IntactFluid { get; private set; }

    [TableColumnOrder(8)]
    [Description("Damaged")]
    public bool IsDamaged { get; private set; }

    [TableColumnOrder(9)]
    public bool HasFreeSurface { get; private set; }

    [TableColumnOrder(10)]
    public Fraction ActualPermeability { get; private set; }

    [TableColumnOrder(11)]
    [Description("Flooded")]
    public bool IsFloodedByOpening { get; private set; }

    [TableColumnOrder(12)]
    [Description("FillFrac")]
    public Fraction ActualFillingFraction { get; private set; }

    [TableColumnOrder(13)]
    [Description("StructureReduction")]
    public Fraction ActualStructureReduction { get; private set; }

    [TableColumnOrder(14)]
    public bool PlateThicknessCorrection { get; private set; }

    [TableColumnOrder(15)]
    [Description("VOL")]
    public Volume CompartmentVolume { get; private set; }

    [TableColumnOrder(16)]
    [Description("VOL Fluid")]
    public Volume FluidVolume { get; private set; }

    [TableColumnOrder(17)]
    [Description("Density")]
    public Density FluidDensity { get; private set; }

    [TableColumnOrder(18)]
    [Description("Mass")]
    public Mass FluidMass { get; private set; }

    /// <summary>
    /// The COG, COV and COF component columns read X, Y and Z from the Position3D properties
    /// further down, which are themselves excluded from the data source and from CSV output.
    /// </summary>
    [TableColumnOrder(19)]
    [Description("COG X")]
    public Length CenterOfGravityX { get { return CenterOfGravity.X; } }

    [TableColumnOrder(20)]
    [Description("COG Y")]
    public Length CenterOfGravityY { get { return CenterOfGravity.Y; } }

    [TableColumnOrder(21)]
    [Description("COG Z")]
    public Length CenterOfGravityZ { get { return CenterOfGravity.Z; } }

    [TableColumnOrder(22)]
    [Description("COV X")]
    public Length CenterOfVolumeX { get { return CenterOfVolume.X; } }

    [TableColumnOrder(23)]
    [Description("COV Y")]
    public Length CenterOfVolumeY { get { return CenterOfVolume.Y; } }

    [TableColumnOrder(24)]
    [Description("COV Z")]
    public Length CenterOfVolumeZ { get { return CenterOfVolume.Z; } }

    [TableColumnOrder(25)]
    public Length FreeSurfaceZ { get; private set; }

    [TableColumnOrder(26)]
    public Length FreeSurfaceGlobalZ { get; private set; }

    [TableColumnOrder(27)]
    [Description("Area")]
    public Area FreeSurfaceArea { get; private set; }

    [TableColumnOrder(28)]
    [Description("COF X")]
    public Length FreeSurfaceCenterX { get { return FreeSurfaceCenter.X; } }

    [TableColumnOrder(29)]
    [Description("COF Y")]
    public Length FreeSurfaceCenterY { get { return FreeSurfaceCenter.Y; } }

    [TableColumnOrder(30)]
    [Description("COF Z")]
    public Length FreeSurfaceCenterZ { get { return FreeSurfaceCenter.Z; } }

    public StructureReduction StructureReduction { get; private set; }

    [IgnoreInDataSource]
    [Description("COG")]
    [CsvIgnore]
    public Position3D CenterOfGravity { get; private set; }

    [IgnoreInDataSource]
    [Description("COV")]
    [CsvIgnore]
    public Position3D CenterOfVolume { get; private set; }
    public Compartment Compartment { get; private set; }

    [Description("Content")]
    public CompartmentContent? CompartmentContent { get; private set; }
    public CompartmentModel CompartmentModel { get; private set; }
    public Density DamageFluidDensity { get; private set; }

    [Description("FillFrac0")]
    public FillingFraction? FillingFraction { get; private set; }

    [IgnoreInDataSource]
    [Description("COF")]
    [CsvIgnore]
    public Position3D FreeSurfaceCenter { get; private set; }
    public HydroModel HydroModel { get; private set; }

    [Description("Density0")]
    public Density IntactFluidDensity { get; private set; }

    [Description("DeckTank")]
    public bool IsDeckTank { get; private set; }
    public LoadingCondition LoadingCondition { get; private set; }

    /// <summary>
    /// These L/T/V values are not stored. Each read passes the stored position to the hydro model
    /// and returns the nullable Length it gives back.
    /// </summary>
    [Description("COG L")]
    public Length? LongitudinalCenterOfGravity { get { return HydroModel.GetLongitudinal(CenterOfGravity); } }

    [Description("COF L")]
    public Length? LongitudinalFreeSurfaceCenter { get { return HydroModel.GetLongitudinal(FreeSurfaceCenter); } }

    [Description("COG T")]
    public Length? TransverseCenterOfGravity { get { return HydroModel.GetTransverse(CenterOfGravity); } }

    [Description("COF T")]
    public Length? TransverseFreeSurfaceCenter { get { return HydroModel.GetTransverse(FreeSurfaceCenter); } }

    [Description("COG V")]
    public Length? VerticalCenterOfGravity { get { return HydroModel.GetBaselineVertical(CenterOfGravity); } }

    [Description("COF V")]
    public Length? VerticalFreeSurfaceCenter { get { return HydroModel.GetBaselineVertical(FreeSurfaceCenter); } }
}
