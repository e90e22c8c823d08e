/*
 * Immutable outcome of a prioritized hit test. The private constructor limits creation to four
 * factory methods, and each sets Type plus only the fields that kind uses: Model for legend and
 * standard hits, CustomObject and HitTestProvider for custom provider hits, and nothing for None.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using Model = OBBEBEX.One.Graphics.Model;

/// <summary>
/// Holds the outcome of a prioritized hit test in the view
/// </summary>
public class HitTestResult
{
    /// <summary>
    /// Callers switch on Type to know which of the other properties hold a value; the rest stay
    /// null.
    /// </summary>
    public HitTestResultType Type { get; }
    public Model Model { get; }
    public object CustomObject { get; }
    public IHitTestProvider HitTestProvider { get; }
    private HitTestResult(HitTestResultType type, Model model = null, object customObject = null, IHitTestProvider hitTestProvider = null)
    {
        Type = type;
        Model = model;
        CustomObject = customObject;
        HitTestProvider = hitTestProvider;
    }

    public static HitTestResult None()
    {
        return new HitTestResult(HitTestResultType.None);
    }
    public static HitTestResult FromLegend(Model legendModel)
    {
        return new HitTestResult(HitTestResultType.LegendModel, legendModel);
    }
    /// <summary>
    /// Model is left null here, so a custom provider hit is identified by CustomObject alone.
    /// </summary>
    public static HitTestResult FromCustomProvider(object customObject, IHitTestProvider provider)
    {
        return new HitTestResult(HitTestResultType.CustomProviderObject, null, customObject, provider);
    }
    public static HitTestResult FromStandardModel(Model model)
    {
        return new HitTestResult(HitTestResultType.StandardModel, model);
    }
}
