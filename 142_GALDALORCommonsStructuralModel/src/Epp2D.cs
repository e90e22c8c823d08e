/*
 * Wraps an Epp placed on a 2D model, together with its 2D plate intersections and the graphics
 * model they are drawn on. The longitudinal flag is set once in the constructor and can only be
 * read afterward.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel.Analyses;

namespace GALDALOR.Commons.StructuralModel
{
  /// <summary>
  /// EPP projected on model2D.
  /// </summary>
  public class Epp2D : IEpp2D
  {
    public List<EppPlateIntersection2D> EppPlateIntersections { get; } = new List<EppPlateIntersection2D>();
    /// <summary>
    /// The initial true is always overwritten by the constructor, the only place that writes it.
    /// </summary>
    private bool _isLongitudinal = true;
    public Epp2D(Epp epp, bool isLongitudinal)
    {
      Epp = epp;
      _isLongitudinal = isLongitudinal;
    }

    public Epp Epp { get; private set; }

    public IModel2D Model2DGrafic { get; set; }

    public bool IsLongitudinal
    {
      get { return _isLongitudinal; }
    }
  }
}
