/*
 * Reads NURBS curve elements of the schema's 3D NURBS type into planar Nurbs2D models. Control
 * points from all control point lists are flattened and read as 3D points, then copied into 2D
 * points. The knot vector comes from the first knot vector entry. The order is derived from the
 * knot and point counts and checked against the declared degree. A rational flag that cannot be
 * read is logged and treated as false.
 */
using OCX_Schema.ocx;
using OcxReader.ExtensionMethods;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OcxReader.OcxSchemaReader
{

  public class Nurbs2DReader : NurbsReaderBase
  {
    /// <summary>
    /// A delegate so that ReadCollection can apply ReadNurbs2DEntry to each element of the input.
    /// </summary>
    private Func<NURBS3D_T, Nurbs2D> ReadNurbs2DEntryAction => ReadNurbs2DEntry;

    private ControlPoint3DReader ControlPoint3DReader { get; }

    public List<Nurbs2D> Read<T>(T dexNurbs) where T : IEnumerable
    {
      return ReadCollection(dexNurbs, ReadNurbs2DEntryAction);
    }

    public Nurbs2D ReadNurbs2DEntry(NURBS3D_T dexNurbsEntry)
    {
      // Each ControlPt3D is converted after reading, so the same ControlPoint3DReader serves both
      // the 2D and the 3D readers.
      var controlPoints = ReadCollection<ControlPoint_T, ControlPt3D>(GetFlatControlPointCollection(dexNurbsEntry), ControlPoint3DReader.ReadAction)
                .Select(CreateControlPt2D).ToList();
      var knotVector = ReadFirstItem<KnotVector_T, List<double>>(dexNurbsEntry.KnotVector, KnotVectorReader.ReadAction);

      // Can throw ArgumentException when the derived order disagrees with the declared degree.
      var nurbs2D = CreateNurbs2D(dexNurbsEntry, controlPoints, knotVector);
      ReadAttributes(dexNurbsEntry, nurbs2D);

      return nurbs2D;
    }

    private Nurbs2D CreateNurbs2D(NURBS3D_T dexNurbsEntry, List<ControlPt2D> controlPoints, List<double> knotVector)
    {
      // False is the fallback whenever GetRational throws for any reason.
      bool isRational = false;
      try
      {
        isRational = GetRational(dexNurbsEntry.NURBSproperties.First);
      }
      catch (Exception)
      {
        OcxLogger.LogWarning(message: $"Invalid definition of 'rational' attribute for NURBS2D. Setting rational to false.");
      }

      return new Nurbs2D
      {
        ControlPts = controlPoints,
        KnotVector = knotVector,
        Order = GetValidatedOrderValue(dexNurbsEntry, ComputeNurbsOrder(knotVector, controlPoints.Count)),
        Rational = isRational
      };
    }

    /// <summary>
    /// Point and Weight are carried over unchanged; only the target type differs.
    /// </summary>
    private static ControlPt2D CreateControlPt2D(ControlPt3D controlPoint3D)
    {
      return new ControlPt2D() { Point = controlPoint3D.Point, Weight = controlPoint3D.Weight };
    }

    private static IEnumerable<ControlPoint_T> GetFlatControlPointCollection(NURBS3D_T dexNurbsEntry)
    {
      var controlPtList = dexNurbsEntry.ControlPtList.Cast<ControlPtList_T>().ToList();
      return GetControlPoints(controlPtList);
    }

    private static long GetValidatedOrderValue(NURBS3D_T dexNurbsEntry, int order)
    {
      NURBS3D_T.MemberElement_NURBSproperties nurbsProperty = dexNurbsEntry.NURBSproperties;
      // The check is skipped when the properties or the degree are absent. In that case the
      // derived order is returned unchecked.
      if (nurbsProperty.Exists && nurbsProperty.First.degree.Exists() && (nurbsProperty.First.degree.Value + 1) != order)
      {
        // The GUID reference is put in the message so that the faulty curve can be found in the
        // source.
        throw new ArgumentException("Inconsistent order detected for Nurbs2D " + dexNurbsEntry.GUIDRef.GetValue());
      }

      return order;
    }

    public Nurbs2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      // The KnotVectorReader comes from the base constructor; only the control point reader is
      // created here.
      ControlPoint3DReader = ReaderFactory.Create<ControlPoint3DReader>();
    }
  }
}
