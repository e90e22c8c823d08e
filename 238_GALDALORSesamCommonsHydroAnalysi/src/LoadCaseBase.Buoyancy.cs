using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis;

/// <summary>
/// The structure, buoyancy body and evaluation members of <see cref="LoadCaseBase"/> that its
/// Initialize and Update rest on.
/// </summary>
public abstract partial class LoadCaseBase
{
    /// <summary>
    /// Angles closer to zero than this count as zero.
    /// </summary>
    protected const double EpsilonD = 1e-9;

    protected LoadCaseBase()
    {
        Openings = new List<IOpening>();
        Compartments = new List<ICompartment>();
    }

    /// <summary>
    /// The name the load case is shown by.
    /// </summary>
    public string Name => Description;

    /// <summary>
    /// How the load case is evaluated.
    /// </summary>
    public LoadCaseModel Model { get; } = new LoadCaseModel();

    /// <inheritdoc />
    public abstract object Structure { get; }

    /// <inheritdoc />
    public virtual string Description => GetType().Name;

    /// <inheritdoc />
    public virtual ICargoTankLoadCaseInfo CargoTankInformation => null;

    /// <inheritdoc />
    public bool IsDamageStatistics { get; set; }

    /// <inheritdoc />
    public DeckTanksOpeningsStatus OpeningsInSubmergedDeckTanksStatus =>
        FloodSubmergedDeckTanks && Compartments.Any(c => c.IsDeckTank && c.Openings.Any())
            ? DeckTanksOpeningsStatus.HaveOpeningsInSubmergedDeckTank
            : DeckTanksOpeningsStatus.NoOpeningsInSubmergedDeckTank;

    /// <inheritdoc />
    public ILoadCase WithDeckTanksNotFlooded()
    {
        var clone = (LoadCaseBase)Clone();
        clone.loadCaseInfo = new LoadCaseInfo(clone);
        clone.FloodSubmergedDeckTanks = false;
        return clone;
    }

    /// <summary>
    /// Gives the load case the evaluator that Initialize and Update work on.
    /// </summary>
    protected void SetLoadCaseInfo(LoadCaseInfo info)
    {
        loadCaseInfo = info;
        bounds = null;
    }

    /// <summary>
    /// Places the body at the floating position (heel, trim, yaw and waterline, then the axis
    /// rotation of the position about its origin) and evaluates buoyancy and stability there.
    /// </summary>
    protected void UpdateBuoyancyBody(FloatingPosition position, Vector3D rotationAxis)
    {
        Heel = position.Heel;
        Trim = position.Trim;
        Yaw = position.Yaw;
        WaterlineZ = position.WaterlineZ;
        var transform = position.GetInputToGlobalTransform();
        if (position.AxisRotation.HasValue)
            transform = transform * position.AxisRotation.Value.ToMatrix3D();
        InputToGlobalTransform = transform;
        bounds = null;
        loadCaseInfo.EvaluateLoadCase(rotationAxis);
    }
}

/// <summary>
/// How compartments are evaluated: one after another or in parallel.
/// </summary>
public enum ComputeEngine
{
    Sequential,
    Parallel
}

/// <summary>
/// The evaluation settings of a load case.
/// </summary>
public class LoadCaseModel
{
    public ComputeEngine ComputeEngine { get; set; } = ComputeEngine.Parallel;
}
