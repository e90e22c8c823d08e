using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.SurfaceConcepts;

/// <summary>
/// The point definition.
/// </summary>
public abstract class PointDefinition: WorkspaceObject
{
    /// <summary>
    /// Gets or sets a value indicating whether [is on plane boundary].
    /// </summary>
    /// <value><c>true</c> if [is on plane boundary]; otherwise, <c>false</c>.</value>
    public bool IsOnPlaneBoundary
    {
        // Plain auto property, so it raises no change notification.
        get ;
        set;
    }
        
    /// <summary>
    /// Evaluates the definition and returns the intersection curve point.
    /// </summary>
    /// <returns>the point</returns>
    public abstract CurvePoint Evaluate();

    /// <summary>
    /// Updates the references. If there are any references that are not resolved.
    /// </summary>
    public abstract void UpdateReferences();

    /// <summary>
    /// Creates the copy.
    /// </summary>
    /// <param name="pointConcept">The point concept.</param>
    /// <param name="transInfo">The transform information.</param>
    /// <param name="mapping">The stored mappings for copies if necessary.</param>
    public abstract PointDefinition CreateCopy(PointConcept pointConcept, TransformationInfo transInfo, ICopyMappings mapping);
        
    /// <summary>
    /// Model objects this definition depends on, used for ordering; unset references are left out.
    /// </summary>
    internal abstract IEnumerable<ISortableObject> GetSources();
        
    #region parent point concept

    /// <summary>
    /// Gets the parent point concept of the point definition.
    /// </summary>
    /// <value>
    /// The parent point.
    /// </value>
    protected PointConcept ParentPoint => this.GetParent() as PointConcept;

    #endregion

    /// <summary>
    /// Gets the parent curve of point.
    /// </summary>
    /// <returns>the parent curve or null</returns>
    public Curve GetParentCurveOfPoint()
    {
        // Returns a curve only when this definition lies under a curve point concept; otherwise
        // null.
        Curve pntCurve = null;
        if (this.GetAncestor<CurvePointConcept>(false) == null)
            return null;

        var cc = this.GetAncestor<CurveConcept>(false);
        if (cc != null)
        {
            pntCurve = cc.Curve;
        }

        return pntCurve;
    }

    /// <summary>
    /// Gets the referring curves.
    /// </summary>
    /// <value>The referring curves.</value>
    public virtual IEnumerable<CurveConcept> ReferredCurves => new List<CurveConcept>();

    /// <summary>
    /// Defaults to no data flow links; derived definitions add their own references.
    /// </summary>
    public override void UpdateDataFlowRelations()
    {
    }

    /// <summary>
    /// Gets the X expression.
    /// </summary>
    /// <returns>the X expression</returns>
    internal string GetXExpression()
    {
        if (TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate.X, out var expression))
        {
            return expression;
        }

        return GetFallbackCoordinateExpression(EnumCoordinate.X);
    }

    /// <summary>
    /// Gets the Y expression.
    /// </summary>
    /// <returns>the Y expression</returns>
    internal string GetYExpression()
    {
        if (TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate.Y, out var expression))
        {
            return expression;
        }

        return GetFallbackCoordinateExpression(EnumCoordinate.Y);
    }

    /// <summary>
    /// Gets the Z expression.
    /// </summary>
    /// <returns>the Z expression</returns>
    internal string GetZExpression()
    {
        if (TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate.Z, out var expression))
        {
            return expression;
        }

        return GetFallbackCoordinateExpression(EnumCoordinate.Z);
    }

    /// <summary>
    /// Tries to get a definition-specific coordinate expression for the given coordinate.
    /// </summary>
    /// <param name="coordinate">The coordinate to get the expression for.</param>
    /// <param name="expression">The expression if available.</param>
    /// <returns>True if a specific expression is available and its out param represents it; False otherwise.</returns>
    protected virtual bool TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate coordinate, out string expression)
    {
        // Default: no definition-specific expression, so callers use the evaluated coordinate.
        expression = null;
        return false;
    }

    /// <summary>
    /// Gets the absolute value of given coordinate as expression in MM.
    /// </summary>
    private string GetFallbackCoordinateExpression(EnumCoordinate coordinate)
    {
        // The coordinate is taken as meters and written in millimeters, e.g. 1.25 becomes "1250
        // mm". Without a parent point the number is empty, giving " mm".
        return $"{ParentPoint?.Point.GetCoordinate(coordinate) * 1000}{" mm"}";
    }
}
