using OBBEBEX.Commons.Mathematics;
using OBBEBEX.Sigma.FaultingCore.Data;
using GALDALOR.Sigma.Quantities.UI.ControlsModel;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Represents a plottable result component: a DOF or force entry identified by name and XML index.
/// </summary>
internal readonly record struct ResponseComponent(string Name, int Index)
{
    /// <summary>
    /// The name comes from the positive-direction DOF formatter; Index is the XML index used to
    /// match ComponentValues entries.
    /// </summary>
    public static ResponseComponent FromDof(DegreeOfFreedom dof) =>
        new(string.Format(new PositiveDirectionsDofFormatProvider(), "{0}", dof), dof.XmlIndex());

    /// <summary>
    /// The UI-localized force name is used as the series title.
    /// </summary>
    public static ResponseComponent FromForce(ForceComponent fc) =>
        new(fc.UILocalizedName(), fc.XmlIndex());
}
