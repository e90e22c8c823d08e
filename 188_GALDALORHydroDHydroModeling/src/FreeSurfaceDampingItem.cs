/*
 * One free-surface damping table row: a non-negative coefficient and a positive integer index,
 * both changed through SetValue.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(FreeSurfaceDamping))]
public class FreeSurfaceDampingItem : WorkspaceObject
{
    private double dampingCoefficient;
    private int index;
    
    #region constructors
    public FreeSurfaceDampingItem()
    {
    }
    #endregion

    #region properties

    [Scriptable]
    [GreaterThanOrEqualTo(0d)]
    public double DampingCoefficient
    {
        get { return dampingCoefficient; }
        set { SetValue(ref dampingCoefficient, value); }
    }
    [Scriptable]
    [GreaterThanZero]
    public int Index
    {
        get { return index; }
        set { SetValue(ref index, value); }
    }
    #endregion
}
