/*
 * Presents a stored UV path as a closed-loop template: the curve is the path's panel, height and
 * width are the spread of that panel's node positions, and validation succeeds only when the
 * path's curve reports itself valid.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.StructuralModel.Model;

public class GenericTemplateDefinition : ClosedLoopTemplateDefinition
{
    private RelationalProperty<GeneralUVPath> _path;
    public override GeneralPanel GetCurve()
    {
        return _path.Value.GeneralPanel;
    }

    public override double GetHeight()
    {
        return GetExtent(n => n.VPos.ValueInMeter);
    }

    public override double GetWidth()
    {
        return GetExtent(n => n.UPos.ValueInMeter);
    }

    /// <summary>
    /// The spread of the path's nodes along V (height) or U (width); 0 without a path or nodes.
    /// </summary>
    private double GetExtent(System.Func<UVNode, double> position)
    {
        var nodes = _path?.Value?.GeneralPanel?.UVNodes;
        return nodes == null || nodes.Count == 0 ? 0 : nodes.Max(position) - nodes.Min(position);
    }

    public override void Clear()
    {
        _path.Value?.Clear();
    }

    public override ResultItem Validate()
    {
        // A missing path value or curve turns the null-conditional chain into null, which ?? false
        // maps to an error result.
        if (_path.Value?.GetCurve()?.IsValid() ?? false)
            return new ResultItem() { Status = ResultStatus.Completed };
        return new ResultItem() { Status = ResultStatus.Error };
    }

    public override void CopyFrom(ClosedLoopTemplateDefinition originalDef)
    {
    }
}
