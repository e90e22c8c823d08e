using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;
/// <summary>
///     Wizard input internally calls commands to build geometry, all wizard-related code should be kept here.
///     The base class handles creating and storing an Untrimmed owner due to the fact that all sub-classes will
///     create these in the same way.
/// </summary>
public abstract class Global3DModelSurfaceWizardInput
{
    private const string UntrimmedOwnerName = "UntrimmedOwner";
    /// <summary>
    ///     Part that the surface will be created in upon execution.
    /// </summary>
    [XmlIgnore] public GeometryPartConceptModel Part { get; set; }
    /// <summary>
    ///     Name of the surface the script will produce.
    /// </summary>
    [XmlIgnore]
    public string Name { get; set; }
    /// <summary>
    ///     The decided top-level code of the surface that will be produced.
    ///     Determines what categorie of surface the user wants to create.
    /// </summary>
    [XmlIgnore]
    public EnumSurfaceFunctionType FunctionType { get; set; }
    /// <summary>
    ///     The decided Level 2 code of the surface that will be produced.
    ///     i.e what girder codes the user has chosen.
    /// </summary>
    [XmlIgnore]
    public EnumSurfaceFunctionTypeLevel2 FunctionType2 { get; set; }
    [XmlIgnore]
    public bool IsWaterTight { get; set; } = true;
    public SplitOptions SplitAtIntersectingGeometry { get; set; } = SplitOptions.SplitToSubSurfaces;
    public SplitOptions SplitAtKnuckleLines { get; set; } = SplitOptions.SplitToIndependentSurfaces;
    public bool Symmetric { get; set; }
    public bool CreateScantlingsPanels { get; protected set; } = true;
    public bool ReportErrorIfNoSurfacesFound { get; set; } = true;
    public bool AllowFreeEdges { get; set; }
    public List<SurfaceObjectLimitData> SuggestedLimits { get; } = new();

    /// <summary>
    ///     The concrete implementation will create a new untrimmed surface.
    ///     This surface is mostly used internally for trimming purposes such as curve fitting.
    /// </summary>
    private protected abstract Global3DModelOwnerSurface
        CreateUntrimmedOwnerGeometry();

    /// <summary>
    /// Codes and watertightness are applied after the geometry exists, because the owner must
    /// already hold its surfaces to pass them on.
    /// </summary>
    internal Global3DModelOwnerSurface CreateUntrimmedOwner()
    {
        var owner = CreateUntrimmedOwnerGeometry();
        owner.SetPositionCode(FunctionType);
        owner.SetGirderCode(FunctionType2);
        owner.SetWatertight(IsWaterTight);
        return owner;
    }

    /// <summary>
    ///     The method to end up with in the final script.
    /// </summary>
    protected abstract string ScriptMethodName { get; }
    /// <summary>
    ///     The parameters contained within GetScriptParametersString beyond the first common parameter (name),
    ///     the common parameters are added last. Geometry parameters are added to the string after the name input
    ///     in accordance with the API method, see sub-classes for examples.
    /// </summary>
    protected abstract List<object> GetGeometryScriptParameters();
    /// <summary>
    ///     Gets the script string for the wizard input.
    /// </summary>
    public string GetScriptString()
    {
        var parameters = GetScriptParametersString();
        // No return name is passed, so the script line is a bare call with no assignment.
        return GeometryScriptCommandsBase.GetScriptCommand(ScriptMethodName, null,parameters.ToArray());
    }

    /// <summary>
    ///     Gets the common list of parameters used for the scripting parameter.
    /// </summary>
    protected virtual List<object> GetScriptParametersString()
    {
        // Name always comes first, as an empty string when blank, so argument positions stay fixed
        // for the script method.
        var result = new List<object> { string.IsNullOrWhiteSpace(Name)? "":Name};
        result.AddRange(GetGeometryScriptParameters());
        result.Add(SplitAtIntersectingGeometry);
        result.Add(AllowFreeEdges);
        result.Add(Symmetric);
        // Copied to an object array so it is written as a script list of limits.
        var suggestedLimits = new object[SuggestedLimits.Count];
        for (var i = 0; i < SuggestedLimits.Count; i++)
        {
            suggestedLimits[i] = SuggestedLimits[i];
        }

        result.Add(suggestedLimits);
        result.Add(IsWaterTight);
        // Codes without a mapping are written as None, not dropped, so the argument count never
        // changes.
        result.Add(FunctionTypeConverters.TryGetPositionCode(FunctionType, out PositionCodes positionCode) ? positionCode : PositionCodes.Undefined);
        result.Add(FunctionTypeConverters.TryGetGirderCode(FunctionType2, out GirderCodes girderCode)
            ? girderCode
            : GirderCodes.None);

        return result;
    }

    protected string GetUntrimmedOwnerName()
    {
        // With Name "Deck" this gives "Deck UntrimmedOwner". Only null falls back to the bare
        // name; an empty Name gives " UntrimmedOwner".
        return Name is null ? UntrimmedOwnerName : Name + " " + UntrimmedOwnerName;
    }

    private string GetErrorStringBase()
    {
        //If no name has been assigned error string will say: "Could not create surface".
        return string.IsNullOrWhiteSpace(Name)
            ? "Could not create surface"
            : "Could not create surface " + Name;
    }

    internal string GetLimitLoopNotFoundErrorString()
    {
        return GetErrorStringBase() + ": Not able to find a closed set of limits and free-edges.";
    }

    internal string GetGenericErrorMessage()
    {
        return GetErrorStringBase() + ": An unknown error occured.";
    }

    public override string ToString()
    {
        return "3D model wizard input: " + Name;
    }
}
