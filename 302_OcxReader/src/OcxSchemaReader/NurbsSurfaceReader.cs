/*
 * Builds a NurbsSurface from a schema NURBS surface. It reads the flattened control points, the U
 * and V knot vectors, the NURBS properties for each direction and the first face boundary contour.
 * The helper readers are created through the factory in the constructor and are used by ReadData
 * and ReadControlPointList.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using System;
using System.Collections.Generic;
using System.Linq;
namespace OcxReader.OcxSchemaReader
{
  public class NurbsSurfaceReader : DexEntityReaderBase<NURBSSurface_T, NurbsSurface>
  {
    /// <summary>
    /// Wraps one control point list into its own ControlPoint3DList, which keeps the list grouping
    /// that the flattened ReadData path drops.
    /// </summary>
    private Func<ControlPtList_T, ControlPoint3DList> ReadControlPointsAction => ReadControlPointList;

    private ControlPoint3DReader ControlPoint3DReader { get; }
    private Contour3DReader Contour3DReader { get; }
    /// <summary>
    /// The surface reader keeps its own KnotVectorReader because it does not derive from
    /// NurbsReaderBase.
    /// </summary>
    private KnotVectorReader KnotVectorReader { get; }

    protected override NurbsSurface ReadData(NURBSSurface_T dexNurbsSurface)
    {
      var nurbsSurface = new NurbsSurface()
      {
        ControlPoints3D = ReadCollection<ControlPoint_T, ControlPt3D>(
          CreateFlatControlPointsCollection(dexNurbsSurface), 
          ControlPoint3DReader.ReadAction),
        UKnotVector = ReadFirstItem<KnotVector_T, List<double>>(dexNurbsSurface.UknotVector, KnotVectorReader.ReadAction),
        VKnotVector = ReadFirstItem<KnotVector_T, List<double>>(dexNurbsSurface.VknotVector, KnotVectorReader.ReadAction),
        UNurbsProperties = ReadFirstItem<NURBSProperties_T, NurbsProperties>(dexNurbsSurface.U_NURBSproperties, ReadNurbsPropertiesAction),
        VNurbsProperties = ReadFirstItem<NURBSProperties_T, NurbsProperties>(dexNurbsSurface.V_NURBSproperties, ReadNurbsPropertiesAction),
        FaceBoundaryCurve = ReadFirstItem<Contour3D_T, List<OcxCurve>>(dexNurbsSurface.FaceBoundaryCurve, Contour3DReader.ReadAction)
      };

      ReadAttributes(dexNurbsSurface, nurbsSurface);

      return nurbsSurface;
    }

    private static IEnumerable<ControlPoint_T> CreateFlatControlPointsCollection(NURBSSurface_T dexNurbsSurface)
    {
      var controlPtList = dexNurbsSurface.ControlPtList.Cast<ControlPtList_T>().ToList();
      return NurbsReaderBase.GetControlPoints(controlPtList);
    }

    /// <summary>
    /// A static delegate, because ReadNurbsProperties uses no instance state.
    /// </summary>
    private static Func<NURBSProperties_T, NurbsProperties> ReadNurbsPropertiesAction => ReadNurbsProperties;

    private ControlPoint3DList ReadControlPointList(ControlPtList_T controlPointsList)
    {
      return new ControlPoint3DList()
      {
        ControlPoints3D = ReadCollection<ControlPoint_T, ControlPt3D>(controlPointsList.ControlPoint, ControlPoint3DReader.ReadAction)
      };
    }

    private static NurbsProperties ReadNurbsProperties(NURBSProperties_T properties)
    {
      return new NurbsProperties
      {
        NumberOfControlPoints = properties.numCtrlPts.Value,
        NumberOfKnots = properties.numKnots.Value,
        Form = properties.form.Exists() ? properties.form.Value : "open",
        Degree = properties.degree.Value,
        IsRational = properties.isRational.Exists() && properties.isRational.Value
      };
    }

    public NurbsSurfaceReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      ControlPoint3DReader = ReaderFactory.Create<ControlPoint3DReader>();
      Contour3DReader = ReaderFactory.Create<Contour3DReader>();
      KnotVectorReader = ReaderFactory.Create<KnotVectorReader>();
    }
  }
}
