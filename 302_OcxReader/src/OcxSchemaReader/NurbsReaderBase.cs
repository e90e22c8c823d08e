/*
 * Holds helpers shared by the NURBS curve readers: order derivation, control point flattening and
 * rational flag evaluation. It also provides a KnotVectorReader created from the factory.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using System.Collections.Generic;
using System.Linq;

namespace OcxReader.OcxSchemaReader
{
  public class NurbsReaderBase : OcxSchemaReaderBase
  {
    protected KnotVectorReader KnotVectorReader { get; }

    protected static int ComputeNurbsOrder(List<double> knots, int controlPointsCount)
    {
      // Order equals knots minus control points. For example, 9 knots and 5 points give 4.
      return knots.Count - controlPointsCount;
    }

    /// <summary>
    /// Public so that NurbsSurfaceReader, which has no base in common with these readers, can reuse
    /// it. Lists are concatenated in order.
    /// </summary>
    public static List<ControlPoint_T> GetControlPoints(List<ControlPtList_T> controlPtList)
    {
      return controlPtList.SelectMany(x => x.ControlPoint.Cast<ControlPoint_T>()).ToList();
    }

    protected static bool GetRational(NURBSProperties_T nurbsProperties)
    {
      var isRational = nurbsProperties.isRational;
      // A missing isRational counts as rational (true). Only an explicit false yields false.
      return !isRational.Exists() || isRational.Value;
    }

    public NurbsReaderBase(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      KnotVectorReader = ReaderFactory.Create<KnotVectorReader>();
    }
  }
}
