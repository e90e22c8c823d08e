/*
 * Reads NURBS curve elements into Nurbs3D models that keep their 3D control points. The points are
 * flattened across all control point lists, and the first knot vector entry supplies the knots.
 * The order is derived from the knot and point counts without any degree check. The rational flag
 * is evaluated only so that a warning is logged when it cannot be read.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OcxReader.OcxSchemaReader
{
  public class Nurbs3DReader : NurbsReaderBase
  {
    private Func<NURBS3D_T, Nurbs3D> ReadNurbs3DEntryAction => ReadNurbs3DEntry;

    private ControlPoint3DReader ControlPoint3DReader { get; }

    public List<Nurbs3D> Read<T>(T dexNurbs) where T : IEnumerable
    {
      return ReadCollection(dexNurbs, ReadNurbs3DEntryAction);
    }

    public Nurbs3D ReadNurbs3DEntry(NURBS3D_T dexNurbsEntry)
    {
      // Points keep the order of their lists and of their positions within each list.
      var controlPoints = ReadCollection<ControlPoint_T, ControlPt3D>(CreateFlatControlPointCollection(dexNurbsEntry), ControlPoint3DReader.ReadAction);
      var knotVector = ReadFirstItem<KnotVector_T, List<double>>(dexNurbsEntry.KnotVector, KnotVectorReader.ReadAction);

      // Used to determine whether to use required log entry.
      try
      {
        // The returned flag is discarded; CreateNurbs3D sets no rational value.
        GetRational(dexNurbsEntry.NURBSproperties.First);
      }
      catch (Exception)
      {
        // Reading continues after the warning, so a bad flag never stops the curve from being
        // built.
        OcxLogger.LogWarning(message: $"Invalid definition of 'rational' attribute for NURBS2D. Setting rational to false.");
      }

      var nurbs3D = CreateNurbs3D(controlPoints, knotVector);
      ReadAttributes(dexNurbsEntry, nurbs3D);

      return nurbs3D;
    }

    private static Nurbs3D CreateNurbs3D(List<ControlPt3D> controlPoints, List<double> knotVector)
    {
      return new Nurbs3D()
      {
        ControlPoints3D = controlPoints,
        KnotVector = knotVector,
        Order = ComputeNurbsOrder(knotVector, controlPoints.Count)
      };
    }

    private static IEnumerable<ControlPoint_T> CreateFlatControlPointCollection(NURBS3D_T dexNurbsEntry)
    {
      var controlPtList = dexNurbsEntry.ControlPtList.Cast<ControlPtList_T>().ToList();
      return GetControlPoints(controlPtList);
    }

    public Nurbs3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      // The KnotVectorReader comes from the base constructor.
      ControlPoint3DReader = ReaderFactory.Create<ControlPoint3DReader>();
    }
  }
}
