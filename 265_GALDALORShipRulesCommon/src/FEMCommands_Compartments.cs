using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Altova.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Obrezo.Hull.CrossSection;
using GRAPI;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.Common;

/// <summary>
/// This class matches compartments in the XML hull model to the compartment database rows and
/// derives their geometry. Database rows store lengths in millimetres, and the methods here return
/// metres.
/// </summary>
public class FEMCommands_Compartments : FEMCommands_Parent
{
    /// <summary>CSR compartment type of the container holds (cellular container holds).</summary>
    public const int containerHoldType = (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CellularContainerHold;

    protected FEMCommands_Plates _plateCmd;

    private FEMCommands_CrossSections _crossSecCmd;

    private FEMCommands_TransverseBulkheads _transBhdCmd;

    private List<HatchData> _hatchData;

    private Dictionary<XmlNode, List<Vector>> _compGeometryPointsDictionary;

    protected List<double> _mainTransverseBHDPositions;

    /// <summary>
    /// The ship model is created on first use from the vessel id and then reused.
    /// </summary>
    public GALDALOR.Nauticus.Hull.Model.Ship Ship => ShipHM ?? (_shipHM = new GALDALOR.Nauticus.Hull.Model.Ship(_vesselID));

    /// <summary>
    /// The plate, cross-section and bulkhead helpers are created on first use and share this
    /// instance's state.
    /// </summary>
    protected FEMCommands_Plates plateCmd
    {
        get
        {
            if (_plateCmd == null)
            {
                _plateCmd = new FEMCommands_Plates(this);
            }
            return _plateCmd;
        }
        set
        {
            _plateCmd = value;
        }
    }

    protected FEMCommands_CrossSections crossSecCmd
    {
        get
        {
            if (_crossSecCmd == null)
            {
                _crossSecCmd = new FEMCommands_CrossSections(this);
            }
            return _crossSecCmd;
        }
        set
        {
            _crossSecCmd = value;
        }
    }

    protected FEMCommands_TransverseBulkheads transBhdCmd
    {
        get
        {
            if (_transBhdCmd == null)
            {
                _transBhdCmd = new FEMCommands_TransverseBulkheads(this);
            }
            return _transBhdCmd;
        }
        set
        {
            _transBhdCmd = value;
        }
    }

    public FEMCommands_Compartments(CsisShip csisShip)
        : base(csisShip)
    {
        _plateCmd = null;
        _crossSecCmd = null;
        _transBhdCmd = null;
        _hatchData = new List<HatchData>();
        _compGeometryPointsDictionary = new Dictionary<XmlNode, List<Vector>>();
        _mainTransverseBHDPositions = null;
    }

    /// <summary>
    /// The state is copied from the given command first. The caches then start empty, so no hatch
    /// or point data carries over.
    /// </summary>
    public FEMCommands_Compartments(FEMCommands_Parent command)
        : base(command.GetCSISShip())
    {
        Initialize(command);
        _plateCmd = null;
        _crossSecCmd = null;
        _transBhdCmd = null;
        _hatchData = new List<HatchData>();
        _compGeometryPointsDictionary = new Dictionary<XmlNode, List<Vector>>();
        _mainTransverseBHDPositions = null;
    }

    /// <summary>
    /// This is a linear search over all XML compartments for a matching database id. A null row or
    /// empty id gives null.
    /// </summary>
    public CompartmentType GetXMLCompartment(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return null;
        }
        if (csisComp.IsC_OIDNull() || csisComp.C_OID == "")
        {
            return null;
        }
        List<CompartmentType> list = new List<CompartmentType>();
        GetXMLCompartments(list);
        CompartmentType result = null;
        bool flag = false;
        for (int i = 0; i < list.Count && !flag; i++)
        {
            CompartmentType compartmentType = list[i];
            if (GetXMLCompartmentCSISId(compartmentType) == csisComp.C_OID)
            {
                flag = true;
                result = compartmentType;
            }
        }
        return result;
    }

    /// <summary>
    /// Only the first System and Compartments element is read, and compartments are appended to the
    /// caller's list.
    /// </summary>
    public void GetXMLCompartments(List<CompartmentType> xmlCompartments)
    {
        if (xmlCompartments == null)
        {
            return;
        }
        if (_GRAPIRoot != null && _GRAPIRoot.System2 != null && _GRAPIRoot.System2.Count > 0)
        {
            SystemType systemType = _GRAPIRoot.System2.First;
            if (systemType.Compartments != null && systemType.Compartments.Count > 0)
            {
                CompartmentsType compartmentsType = systemType.Compartments.First;
                if (compartmentsType.Compartment != null && compartmentsType.Compartment.Count > 0)
                {
                    for (int i = 0; i < compartmentsType.Compartment.Count; i++)
                    {
                        xmlCompartments.Add(compartmentsType.Compartment.At(i));
                    }
                }
            }
        }
    }

    public void GetXMLCompartmentBoundingBox(CompartmentType xmlComp, ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
    {
        if (xmlComp == null)
        {
            return;
        }
        // These defaults hold when the XML has no bounding box. In that case every extent is zero
        // and the callers' volume and length results are 0.0.
        double num = 0.0;
        double num2 = 0.0;
        double num3 = 0.0;
        double num4 = 0.0;
        double num5 = 0.0;
        double num6 = 0.0;
        if (xmlComp.BoundingBox != null && xmlComp.BoundingBox.Count > 0)
        {
            BoundingBoxType boundingBoxType = xmlComp.BoundingBox.First;
            if (boundingBoxType != null && boundingBoxType.Pmax != null && boundingBoxType.Pmax.Count > 0)
            {
                PointType pointType = boundingBoxType.Pmax.First;
                num = xXMLtoGLOBAL(pointType.X.Value);
                num2 = yXMLtoGLOBAL(pointType.Y.Value);
                num3 = zXMLtoGLOBAL(pointType.Z.Value);
            }
            if (boundingBoxType != null && boundingBoxType.Pmin != null && boundingBoxType.Pmin.Count > 0)
            {
                PointType pointType2 = boundingBoxType.Pmin.First;
                num4 = xXMLtoGLOBAL(pointType2.X.Value);
                num5 = yXMLtoGLOBAL(pointType2.Y.Value);
                num6 = zXMLtoGLOBAL(pointType2.Z.Value);
            }
        }
        // Min and max are taken per axis, so a box whose Pmin and Pmax are stored swapped still
        // comes out ordered. A missing Pmin or Pmax leaves that corner at 0.0, so the box then
        // reaches the origin on every axis.
        xmin = Math.Min(num, num4);
        ymin = Math.Min(num2, num5);
        zmin = Math.Min(num3, num6);
        xmax = Math.Max(num, num4);
        ymax = Math.Max(num2, num5);
        zmax = Math.Max(num3, num6);
    }

    public void GetXMLCompartmentBoundingBox(CompartmentType xmlComp, Vector pmin, Vector pmax)
    {
        if (xmlComp != null && pmin != null && pmax != null)
        {
            GetXMLCompartmentBoundingBox(xmlComp, ref pmin.x, ref pmin.y, ref pmin.z, ref pmax.x, ref pmax.y, ref pmax.z);
        }
    }

    /// <summary>
    /// The volume of the axis-aligned box in global coordinates is an upper bound on the real
    /// volume.
    /// </summary>
    public double GetXMLCompartmentBoundingBoxVolume(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return 0.0;
        }
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetXMLCompartmentBoundingBox(xmlComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        return (xmax - xmin) * (ymax - ymin) * (zmax - zmin);
    }

    public double GetXMLCompartmentFillHeightFromBoundingBox(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return 0.0;
        }
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetXMLCompartmentBoundingBox(xmlComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        return zmax;
    }

    public void GetXMLCompartmentCentreOfGravity(CompartmentType xmlComp, ref double x, ref double y, ref double z)
    {
        if (xmlComp == null)
        {
            return;
        }
        if (xmlComp.CompartmentVolume != null && xmlComp.CompartmentVolume.Count > 0)
        {
            CompartmentVolumeType compartmentVolumeType = xmlComp.CompartmentVolume.First;
            if (compartmentVolumeType != null && compartmentVolumeType.CentreOfGravity != null && compartmentVolumeType.CentreOfGravity.Count > 0)
            {
                PointType pointType = compartmentVolumeType.CentreOfGravity.First;
                if (pointType != null)
                {
                    x = xXMLtoGLOBAL(pointType.X.Value);
                    y = yXMLtoGLOBAL(pointType.Y.Value);
                    z = zXMLtoGLOBAL(pointType.Z.Value);
                }
            }
        }
    }

    public void GetXMLCompartmentCentreOfGravity(CompartmentType xmlComp, Vector cog)
    {
        if (xmlComp != null && cog != null)
        {
            GetXMLCompartmentCentreOfGravity(xmlComp, ref cog.x, ref cog.y, ref cog.z);
        }
    }

    public double GetXMLCompartmentBreadth(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return 0.0;
        }
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetXMLCompartmentBoundingBox(xmlComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        return ymax - ymin;
    }

    public double GetXMLCompartmentLength(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return 0.0;
        }
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetXMLCompartmentBoundingBox(xmlComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        return xmax - xmin;
    }

    /// <summary>
    /// Converts to rule units, then corrects the magnitude against the database volume if one
    /// exists.
    /// </summary>
    public double GetXMLCompartmentVolume(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return 0.0;
        }
        double result = 0.0;
        if (xmlComp.CompartmentVolume != null && xmlComp.CompartmentVolume.Count > 0)
        {
            CompartmentVolumeType compartmentVolumeType = xmlComp.CompartmentVolume.First;
            if (compartmentVolumeType != null && compartmentVolumeType.Volume2 != null)
            {
                result = volumeXMLtoRULE(compartmentVolumeType.Volume2.Value);
            }
        }
        CCompartment cSISCompartment = GetCSISCompartment(xmlComp);
        if (cSISCompartment != null)
        {
            double cSISCompartmentVolume = GetCSISCompartmentVolume(cSISCompartment);
            // A database or hull model volume of zero or less would make the log ratio undefined,
            // so the rescaling is skipped.
            if (cSISCompartmentVolume > 0.0 && result > 0.0)
            {
                // If the hull model volume and the compartment database volume differ by a power
                // of ten, the hull model value is rescaled to the database magnitude. For example,
                // 1.2e6 against 1200 gives log10(1000) = 3, so the result is divided by 1000 and
                // becomes 1200. The rounded exponent must exceed 2, so ratios below roughly 316
                // (10^2.5) are left alone. Real differences in volume are therefore never touched.
                double num = Math.Round(Math.Log10(result / cSISCompartmentVolume), 0, MidpointRounding.AwayFromZero);
                // An exponent of 0, 1 or 2 means the two sources already agree in magnitude, and
                // the value passes through unchanged.
                if (Math.Abs(num) > 2.0)
                {
                    result /= Math.Pow(10.0, num);
                }
            }
        }
        return result;
    }

    public void GetXMLCompartmentPointInTank(CompartmentType xmlComp, ref double x, ref double y, ref double z)
    {
        if (xmlComp == null)
        {
            return;
        }
        if (xmlComp.PointInCompartment != null && xmlComp.PointInCompartment.Count > 0)
        {
            PointType pointType = xmlComp.PointInCompartment.First;
            if (pointType != null)
            {
                x = xXMLtoGLOBAL(pointType.X.Value);
                y = yXMLtoGLOBAL(pointType.Y.Value);
                z = zXMLtoGLOBAL(pointType.Z.Value);
            }
        }
    }

    public void GetXMLCompartmentPointInTank(CompartmentType xmlComp, Vector pnt)
    {
        if (xmlComp != null && pnt != null)
        {
            GetXMLCompartmentPointInTank(xmlComp, ref pnt.x, ref pnt.y, ref pnt.z);
        }
    }

    public static string GetXMLCompartmentName(CompartmentType xmlComp)
    {
        string result = "";
        if (xmlComp == null)
        {
            return result;
        }
        if (xmlComp.CompartmentName != null && xmlComp.CompartmentName.Exists())
        {
            result = xmlComp.CompartmentName.Value;
        }
        return result;
    }

    public static void SetXMLCompartmentName(CompartmentType xmlComp, string name)
    {
        if (xmlComp == null)
        {
            return;
        }
        xmlComp.CompartmentName.Value = name;
    }

    public void GetXMLCompartmentGeometryPoints(CompartmentType xmlComp, List<Vector> points)
    {
        if (xmlComp != null && points != null)
        {
            // Converted points are cached per XML node, so the coordinate conversion runs once per
            // compartment. The cache holds its own copy, so callers may change their list freely.
            if (_compGeometryPointsDictionary.TryGetValue(xmlComp.Node, out var value))
            {
                points.AddRange(value);
                return;
            }

            if (xmlComp.Points != null && xmlComp.Points.Count > 0)
            {
                PointsType pointsType = xmlComp.Points.First;
                if (pointsType != null && pointsType.Point != null)
                {
                    for (int i = 0; i < pointsType.Point.Count; i++)
                    {
                        PointType pointType = pointsType.Point.At(i);
                        Vector vector = new Vector();
                        vector.x = xXMLtoGLOBAL(pointType.X.Value);
                        vector.y = yXMLtoGLOBAL(pointType.Y.Value);
                        vector.z = zXMLtoGLOBAL(pointType.Z.Value);
                        points.Add(vector);
                    }

                    // A copy is stored rather than the caller's list. Later changes to the
                    // caller's list must not alter the cache, and points the caller added before
                    // this call also end up in the cache.
                    _compGeometryPointsDictionary.Add(xmlComp.Node, new List<Vector>(points));
                }
            }
        }
    }

    public void GetXMLCompartmentGeometryPoints(CompartmentType xmlComp, Vector pmin, Vector pmax, double tolerance, List<Vector> points)
    {
        List<Vector> list = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, list);
        foreach (Vector item in list)
        {
            if (item.isInsideBoundingBox(pmin, pmax, tolerance))
            {
                points.Add(item);
            }
        }
    }

    public static void SetXMLCompartmentUpdateName(CompartmentType xmlComp, bool update)
    {
        if (xmlComp != null)
        {
            xmlComp.UpdateName.Value = update.ToString();
        }
    }

    public static PlatesType GetXMLCompartmentPlateByID(CompartmentType xmlComp, string plateID)
    {
        if (xmlComp == null)
        {
            return null;
        }
        PlatesType result = null;
        List<PlatesType> list = new List<PlatesType>();
        GetXMLCompartmentPlates(xmlComp, list);
        for (int i = 0; i < list.Count && result == null; i++)
        {
            PlatesType platesType = list[i];
            if (FEMCommands_Plates.GetXMLPlateID(platesType).Equals(plateID))
            {
                result = platesType;
            }
        }
        return result;
    }

    public static PlatesType GetXMLCompartmentPlateByTruncatedID(CompartmentType xmlComp, string truncatedID)
    {
        if (xmlComp == null)
        {
            return null;
        }
        PlatesType result = null;
        List<PlatesType> list = new List<PlatesType>();
        GetXMLCompartmentPlates(xmlComp, list);
        for (int i = 0; i < list.Count && result == null; i++)
        {
            PlatesType platesType = list[i];
            if (FEMCommands_Plates.GetXMLPlateTruncatedID(platesType).Equals(truncatedID))
            {
                result = platesType;
            }
        }
        return result;
    }

    public static void GetXMLCompartmentPlates(CompartmentType xmlComp, List<PlatesType> xmlPlates)
    {
        if (xmlComp != null && xmlComp.Plates != null && xmlPlates != null)
        {
            int i = 0;
            for (int count = xmlComp.Plates.Count; i < count; i++)
            {
                PlatesType item = xmlComp.Plates.At(i);
                xmlPlates.Add(item);
            }
        }
    }

    public static void GetXMLCompartmentBoundingPlates(CompartmentType xmlComp, List<PlatesType> xmlPlates)
    {
        if (xmlComp != null && xmlPlates != null)
        {
            List<PlatesType> list = new List<PlatesType>();
            GetXMLCompartmentPlates(xmlComp, list);
            List<string> list2 = new List<string>();
            { 
                foreach (var platesType in list)
                {
                    list2.Add(FEMCommands_Plates.GetXMLPlateTruncatedID(platesType));
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                // Plates are compared by truncated ID. Two plate entries with the same truncated
                // ID count as the same physical plate met from both sides.
                string text = list2[i];
                int num = 0;
                // The count stops at 2 because only "exactly one" matters here. A plate ID seen
                // once is on the boundary, and a repeated one is shared inside the compartment.
                for (int j = 0; j < list2.Count&&num <= 1; j++)
                {
                    if (list2[j] == text)
                    {
                        num++;
                    }
                }
                if (num == 1)
                {
                    xmlPlates.Add(list[i]);
                }
            }
        }
    }

    public static void GetXMLCompartmentInternalPlates(CompartmentType xmlComp, List<PlatesType> xmlPlates)
    {
        if (xmlComp != null && xmlPlates != null)
        {
            List<PlatesType> list = new List<PlatesType>();
            GetXMLCompartmentPlates(xmlComp, list);
            List<string> list2 = new List<string>();
            { 
                foreach (var platesType in list)
                {
                    list2.Add(FEMCommands_Plates.GetXMLPlateTruncatedID(platesType));
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                string text = list2[i];
                int num = 0;
                for (int j = 0; j < list2.Count; j++)
                {
                    if (list2[j] == text)
                    {
                        num++;
                    }
                }
                // This is the counterpart of GetXMLCompartmentBoundingPlates. Any truncated ID
                // seen two or more times marks an internal plate, and every duplicate entry is
                // returned.
                if (num >= 2)
                {
                    xmlPlates.Add(list[i]);
                }
            }
        }
    }

    public static void GetXMLCompartmentStiffeners(CompartmentType xmlComp, List<BeamsType> xmlStiffeners)
    {
        if (xmlComp != null && xmlComp.Beams != null && xmlStiffeners != null)
        {
            int i = 0;
            for (int count = xmlComp.Beams.Count; i < count; i++)
            {
                BeamsType item = xmlComp.Beams.At(i);
                xmlStiffeners.Add(item);
            }
        }
    }

    public double GetXMLCompartmentCorrosionAddition(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return 0.0;
        }
        if (xmlComp.CorrosionAddition == null || !xmlComp.CorrosionAddition.Exists())
        {
            return 0.0;
        }
        return lengthXMLtoRULE(xmlComp.CorrosionAddition.Value);
    }

    public void SetXMLCompartmentCorrosionAddition(CompartmentType xmlComp, double corrosionAddition)
    {
        if (xmlComp != null && xmlComp.CorrosionAddition != null)
        {
            xmlComp.CorrosionAddition.Value = lengthRULEtoXML(corrosionAddition);
        }
    }

    /// <summary>
    /// The highest point at a heel angle in degrees. With no geometry or plates, the result is
    /// (0,0,0).
    /// </summary>
    public Vector GetXMLCompartmentHighestPointInHeel(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, list);
        // Without explicit geometry points, the section outline is rebuilt from the bounding
        // plates. This applies only to plates that IsXMLPlateLongitudinal accepts with the 20.0
        // argument, which is passed unchanged to that check.
        if (list.Count <= 0)
        {
            List<PlatesType> list2 = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, list2);
            foreach (PlatesType item in list2)
            {
                if (plateCmd.IsXMLPlateLongitudinal(item, 20.0))
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(item, pmin, pmax);
                    Vector vector2 = plateCmd.GetXMLPlateNormalVector(item);
                    Vector vector3 = new Vector(0.0, pmax.y - pmin.y, pmax.z - pmin.z);
                    Vector vector4 = new Vector(0.0, pmax.y - pmin.y, pmin.z - pmax.z);
                    // A longitudinal plate spans its y-z box along one of the two diagonals. The
                    // diagonal closer to perpendicular to the plate normal is the one lying in the
                    // plate, and its two end points are used as outline points.
                    double num = Math.Abs(vector2.angle(vector3) - 90.0);
                    double num2 = Math.Abs(vector2.angle(vector4) - 90.0);
                    if (num < num2)
                    {
                        // Only y and z matter in heel, so x is set to 0.
                        list.Add(new Vector(0.0, pmin.y, pmin.z));
                        list.Add(new Vector(0.0, pmax.y, pmax.z));
                    }
                    else
                    {
                        list.Add(new Vector(0.0, pmin.y, pmax.z));
                        list.Add(new Vector(0.0, pmax.y, pmin.z));
                    }
                }
            }
        }
        // This sentinel is lower than any real projected height, so the first point always
        // replaces it. With an empty point list the result stays at (0,0,0).
        double num3 = -9.999E+100;
        foreach (Vector item2 in list)
        {
            // The point is projected on the vertical axis of a ship heeled by the given angle in
            // degrees: z·cos + y·sin. A positive angle favours starboard-side y > 0. For example,
            // at 2°, y = 10 and z = 20 give 20·0.99939 + 10·0.03490 ≈ 20.33.
            double num8 = item2.z * Math.Cos(angle * Math.PI / 180.0) + item2.y * Math.Sin(angle * Math.PI / 180.0);
            if (num8 > num3)
            {
                num3 = num8;
                // Only y and z are copied. The x of the returned vector stays 0.
                vector.y = item2.y;
                vector.z = item2.z;
            }
        }
        return vector;
    }

    public Vector GetXMLCompartmentHighestPointInPitch(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, list);
        if (list.Count <= 0)
        {
            List<PlatesType> list2 = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, list2);
            foreach (PlatesType item in list2)
            {
                Vector vector2 = plateCmd.GetXMLPlateNormalVector(item);
                // For pitch, plates whose normal is within 20° of the x-z plane are kept, using
                // asin(|ny|). These are the plates that show up in a profile view.
                if (vector2 != null && Math.Asin(Math.Abs(vector2.y)) * 180.0 / Math.PI < 20.0)
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(item, pmin, pmax);
                    Vector v = new Vector(pmax.x - pmin.x, 0.0, pmax.z - pmin.z);
                    Vector v2 = new Vector(pmax.x - pmin.x, 0.0, pmin.z - pmax.z);
                    double num = Math.Abs(vector2.angle(v) - 90.0);
                    double num2 = Math.Abs(vector2.angle(v2) - 90.0);
                    if (num < num2)
                    {
                        list.Add(new Vector(pmin.x, 0.0, pmin.z));
                        list.Add(new Vector(pmax.x, 0.0, pmax.z));
                    }
                    else
                    {
                        list.Add(new Vector(pmin.x, 0.0, pmax.z));
                        list.Add(new Vector(pmax.x, 0.0, pmin.z));
                    }
                }
            }
        }
        double num3 = -9.999E+100;
        foreach (Vector item2 in list)
        {
            // This is the pitch projection, z·cos − x·sin. A positive angle favours smaller x. For
            // example, at 2°, x = 100 and z = 20 give 20·0.99939 − 100·0.03490 ≈ 16.50.
            double num8 = item2.z * Math.Cos(angle * Math.PI / 180.0) - item2.x * Math.Sin(angle * Math.PI / 180.0);
            if (num8 > num3)
            {
                num3 = num8;
                // Only x and z are copied. The y of the returned vector stays 0.
                vector.x = item2.x;
                vector.z = item2.z;
            }
        }
        return vector;
    }

    public Vector GetXMLCompartmentLowestPointInHeel(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, list);
        if (list.Count <= 0)
        {
            List<PlatesType> list2 = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, list2);
            foreach (PlatesType item in list2)
            {
                if (plateCmd.IsXMLPlateLongitudinal(item, 20.0))
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(item, pmin, pmax);
                    Vector vector2 = plateCmd.GetXMLPlateNormalVector(item);
                    Vector vector3 = new Vector(0.0, pmax.y - pmin.y, pmax.z - pmin.z);
                    Vector vector4 = new Vector(0.0, pmax.y - pmin.y, pmin.z - pmax.z);
                    double num = Math.Abs(vector2.angle(vector3) - 90.0);
                    double num2 = Math.Abs(vector2.angle(vector4) - 90.0);
                    if (num < num2)
                    {
                        list.Add(new Vector(0.0, pmin.y, pmin.z));
                        list.Add(new Vector(0.0, pmax.y, pmax.z));
                    }
                    else
                    {
                        list.Add(new Vector(0.0, pmin.y, pmax.z));
                        list.Add(new Vector(0.0, pmax.y, pmin.z));
                    }
                }
            }
        }
        // This sentinel is higher than any real projected height, so the first point always
        // replaces it. An empty list returns (0,0,0).
        double num3 = 9.999E+100;
        foreach (Vector item2 in list)
        {
            double num8 = item2.z * Math.Cos(angle * Math.PI / 180.0) + item2.y * Math.Sin(angle * Math.PI / 180.0);
            if (num8 < num3)
            {
                num3 = num8;
                vector.y = item2.y;
                vector.z = item2.z;
            }
        }
        return vector;
    }

    public Vector GetXMLCompartmentLowestPointInPitch(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, list);
        if (list.Count <= 0)
        {
            List<PlatesType> list2 = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, list2);
            foreach (PlatesType item in list2)
            {
                Vector vector2 = plateCmd.GetXMLPlateNormalVector(item);
                if (vector2 != null && Math.Asin(Math.Abs(vector2.y)) * 180.0 / Math.PI < 20.0)
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(item, pmin, pmax);
                    Vector v = new Vector(pmax.x - pmin.x, 0.0, pmax.z - pmin.z);
                    Vector v2 = new Vector(pmax.x - pmin.x, 0.0, pmin.z - pmax.z);
                    double num = Math.Abs(vector2.angle(v) - 90.0);
                    double num2 = Math.Abs(vector2.angle(v2) - 90.0);
                    if (num < num2)
                    {
                        list.Add(new Vector(pmin.x, 0.0, pmin.z));
                        list.Add(new Vector(pmax.x, 0.0, pmax.z));
                    }
                    else
                    {
                        list.Add(new Vector(pmin.x, 0.0, pmax.z));
                        list.Add(new Vector(pmax.x, 0.0, pmin.z));
                    }
                }
            }
        }
        double num3 = 9.999E+100;
        foreach (Vector item2 in list)
        {
            double num8 = item2.z * Math.Cos(angle * Math.PI / 180.0) - item2.x * Math.Sin(angle * Math.PI / 180.0);
            if (num8 < num3)
            {
                num3 = num8;
                vector.x = item2.x;
                vector.z = item2.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// True when any bounding plate of weather-deck type is open to the outside.
    /// </summary>
    public bool GetXMLCompartmentWeatherDeckAsTankTop(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return false;
        }
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetXMLCompartmentBoundingBox(xmlComp, pmin, pmax);
        List<PlatesType> list = new List<PlatesType>();
        GetXMLCompartmentBoundingPlates(xmlComp, list);
        bool result = false;
        for (int i = 0; i < list.Count && !result; i++)
        {
            PlatesType platesType = list[i];
            int xMLPlateStructureType = FEMCommands_Plates.GetXMLPlateStructureType(platesType);
            // Plates with structure type 119 or 107 count as weather deck only when no compartment
            // lies on the other side. The plate must be exposed, not shared with a compartment
            // above.
            if (xMLPlateStructureType == 119 || xMLPlateStructureType == 107)
            {
                CompartmentType xMLPlateCompartmentOnOtherSide = plateCmd.GetXMLPlateCompartmentOnOtherSide(platesType);
                if (xMLPlateCompartmentOnOtherSide == null)
                {
                    result = true;
                }
            }
        }
        return result;
    }

    public static string GetXMLCompartmentCSISId(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return "";
        }
        string result = "";
        if (xmlComp.CompartmentID != null && xmlComp.CompartmentID.Exists())
        {
            result = xmlComp.CompartmentID.Value;
        }
        return result;
    }

    public static void SetXMLCompartmentCSISId(CompartmentType xmlComp, string id)
    {
        if (xmlComp != null && xmlComp.CompartmentID != null)
        {
            xmlComp.CompartmentID.Value = id;
        }
    }

    public CCompartment GetCSISCompartment(CompartmentType xmlComp)
    {
        if (xmlComp == null)
        {
            return null;
        }
        string xMLCompartmentCSISId = GetXMLCompartmentCSISId(xmlComp);
        if (xMLCompartmentCSISId == "")
        {
            return null;
        }
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list);
        CCompartment result = null;
        bool flag = false;
        for (int i = 0; i < list.Count && !flag; i++)
        {
            CCompartment cCompartment = list[i];
            // Rows with a null C_OID are skipped before comparing. An empty XML id already
            // returned null above, so an empty string never matches.
            if (!cCompartment.IsC_OIDNull() && cCompartment.C_OID == xMLCompartmentCSISId)
            {
                flag = true;
                result = cCompartment;
            }
        }
        return result;
    }

    public void GetCSISCompartments(List<CCompartment> csisCompartments)
    {
        if (csisCompartments == null)
        {
            return;
        }
        if (_csisShip == null)
        {
            return;
        }
        CompAndLoadsDS dataSet = _csisShip.CompAndLoads.DataSet;
        if (dataSet != null)
        {
            DataRow[] array = dataSet.CCompartmentTable.Select();
            foreach (DataRow dataRow in array)
            {
                CCompartment cCompartment = (CCompartment)dataRow;
                // Only top-level compartments are listed. Rows with a parent C_OID are
                // sub-compartments and are left out.
                if (cCompartment.IsmCompParentC_OIDNull() || cCompartment.mCompParentC_OID == "")
                {
                    csisCompartments.Add(cCompartment);
                }
            }
        }
    }

    public void GetCSISCompartments(List<CCompartment> csisCompartments, int typeCSR)
    {
        if (csisCompartments == null)
        {
            return;
        }
        if (_csisShip == null)
        {
            return;
        }
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list);
        for (int i = 0; i < list.Count; i++)
        {
            CCompartment cCompartment = list[i];
            // The Contains check keeps a compartment that was already added, by an earlier call or
            // as a mirror, from being added twice.
            if (GetCSISCompartmentCSRType(cCompartment) == typeCSR && !csisCompartments.Contains(cCompartment))
            {
                csisCompartments.Add(cCompartment);
                // The mirrored twin of each matching compartment is added even if it was not
                // returned on its own. It receives the hold number of the compartment it mirrors,
                // so both halves sort and filter by the same hold.
                CCompartment mirroredCSISCompartment = CompartmentsDSF.GetMirroredCSISCompartment(ShipHM.CsisShip.CompAndLoads.DataSet, cCompartment);
                if (mirroredCSISCompartment != null && !csisCompartments.Contains(mirroredCSISCompartment))
                {
                    // This writes to the database row itself. The mirror's stored hold number
                    // changes, not just the list entry.
                    mirroredCSISCompartment.mHoldNo = cCompartment.mHoldNo;
                    csisCompartments.Add(mirroredCSISCompartment);
                }
            }
        }
    }

    public void GetCSISCompartments(List<CCompartment> csisCompartments, int typeCSR, double minx, double maxx)
    {
        if (csisCompartments == null)
        {
            return;
        }
        if (_csisShip == null)
        {
            return;
        }
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list, typeCSR);
        for (int i = 0; i < list.Count; i++)
        {
            CCompartment cCompartment = list[i];
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(cCompartment, pmin, pmax);
            // The filter uses the longitudinal centre of the bounding box. A compartment
            // straddling minx or maxx is included only if its middle lies strictly between them.
            double num = (pmin.x + pmax.x) / 2.0;
            if (num > minx && num < maxx)
            {
                csisCompartments.Add(cCompartment);
            }
        }
    }

    public static int GetCSISCompartmentContent(CCompartment csisComp, bool isUsingLflFuel)
    {
        int result = 0;
        if (csisComp == null)
        {
            return result;
        }
        // This maps the CSR compartment type to a content code. Types other than 1, 2, 3, 4 and 9
        // return 0.
        switch (GetCSISCompartmentCSRType(csisComp))
        {
            case 1:
                result = 1;
                break;
            case 2:
                result = 5;
                break;
            case 3:
                result = 2;
                break;
            case 4:
                if (isUsingLflFuel)
                {
                    result = 16;
                }
                else
                {
                    result = 16;
                }
                break;
            case 9:
                result = 19;
                break;
            default:
                result = 0;
                break;
        }
        return result;
    }

    public static string GetCSISCompartmentName(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentName(csisComp);
    }

    public static int GetCSISCompartmentMELVENIXType(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentMELVENIXType(csisComp);
    }

    public static int GetCSISCompartmentCSRType(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);
    }

    public static bool GetCSISCompartmentWaterBallast(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentWaterBallast(csisComp);
    }

    public static bool GetCSISCompartmentBulkCargo(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentBulkCargo(csisComp);
    }

    public static bool GetCSISCompartmentHeavyLiquidCargo(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentHeavyLiquidCargo(csisComp);
    }

    public static bool GetCSISCompartmentLiquidCargo(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentLiquidCargo(csisComp);
    }

    public static bool GetCSISCompartmentOilCargo(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentOilCargo(csisComp);
    }

    public static bool GetCSISCompartmentBallastWaterExchangeByFlowThrough(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentBallastWaterExchangeByFlowThrough(csisComp);
    }

    public static double GetCSISCompartmentMaxOverflowHeightForFlowThroughBWE(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentTopOfFlowThroughBWE(csisComp);
    }

    public static double GetCSISCompartmentBallastWaterExchangeOverpressureByFlowThrough(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentOverpressureFlowThroughBWE(csisComp);
    }

    public static bool GetCSISCompartmentHeatingCoils(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentHeatingCoils(csisComp);
    }

    public static double GetCSISCompartmentLength(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentLength(csisComp);
    }

    public static double GetCSISCompartmentTopOfAirPipe(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentTopOfAirPipe(csisComp);
    }

    public static double GetCSISCompartmentWLHeightDamagedCondition(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentWLHeightDamagedCondition(csisComp);
    }

    public static double GetCSISCompartmentOverpumpingPressure(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentOverpumpingPressure(csisComp);
    }

    public static double GetCSISCompartmentOverpressure(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentOverpressure(csisComp);
    }

    public static double GetCSISCompartmentVolume(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentVolume(csisComp);
    }

    public static void SetCSISCompartmentVolume(CCompartment csisComp, double volume)
    {
        if (csisComp == null)
        {
            return;
        }
        CCompGeometryAttr[] array = null;
        array = csisComp.GetCCompGeometryAttrRows();
        if (array != null && array.Length != 0)
        {
            // Only the first geometry attribute row is written. A compartment with no such row
            // keeps no volume and is left unchanged.
            array[0].mVolume = volume;
        }
    }

    public static double GetCSISCompartmentLowerStoolVolume(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentLowerStoolVolume(csisComp);
    }

    public static void GetCSISCompartmentCentreOfGravity(CCompartment csisComp, ref double xCOG, ref double yCOG, ref double zCOG)
    {
       CompartmentsDSF.GetCSISCompartmentCentreOfGravity(csisComp, ref xCOG, ref yCOG, ref zCOG);
    }

    public static void GetCSISCompartmentCentreOfGravity(CCompartment csisComp, Vector cog)
    {
        if (csisComp != null && cog != null)
        {
            GetCSISCompartmentCentreOfGravity(csisComp, ref cog.x, ref cog.y, ref cog.z);
        }
    }

    /// <summary>
    /// Returns the centre of gravity of the part filled up to height zMax, from the cross section
    /// at the compartment mid-length.
    /// </summary>
    public bool GetCSISCompartmentCentreOfGravity(CCompartment csisComp, double zMax, ref double xCOG, ref double yCOG, ref double zCOG)
    {
        if (csisComp == null)
        {
            return false;
        }
        GetCSISCompartmentCentreOfGravity(csisComp, ref xCOG, ref yCOG, ref zCOG);
        Vector pointmin = new Vector();
        Vector pointmax = new Vector();
        GetCSISCompartmentBoundingBox(csisComp, pointmin, pointmax);
        // If the fill height reaches within 0.1 of the top of the bounding box, the full database
        // centre of gravity is used as is. The cross-section integration is skipped.
        if (zMax > pointmax.z - 0.1)
        {
            return true;
        }
        // A partly filled centre of gravity needs the matching cross-section compartment. Without
        // one, the result is false and the full-compartment centre of gravity already written to
        // the ref parameters is left in place.
        MCompartment mCompartment = MapCSISCompartmentToCrossSectionCompartment(csisComp);
        if (mCompartment == null)
        {
            return false;
        }
        double num = 0.0;
        double num2 = 0.0;
        double num3 = 0.0;
        foreach (MCell cell in mCompartment.Cells)
        {
            double miny = 0.0;
            double minz = 0.0;
            double maxy = 0.0;
            double maxz = 0.0;
            GetCSCellBoundingBox(cell, ref miny, ref minz, ref maxy, ref maxz);
            // Cells lying wholly above the fill level hold no liquid and add nothing.
            if (minz >= zMax)
            {
                continue;
            }
            double area = 0.0;
            double y = 0.0;
            double z = 0.0;
            if (maxz > zMax)
            {
                List<MNode> polygon = new List<MNode>();
                CreatePolygonFromSegments(GetCSCellSegments(cell), polygon);
                List<MNode> polygon2 = CopyPolygon(polygon);
                // Cross-section polygons are in millimetres. zMax is scaled by 1000 before
                // trimming, and the area (mm² → m², /1e6) and centroid (mm → m, /1000) are scaled
                // back.
                TrimPolygonZ(polygon2, zMax * 1000.0, false);
                area = CalcualteAreaPolygon(polygon2, ref y, ref z) / 1000000.0;
                y /= 1000.0;
                z /= 1000.0;
            }
            else
            {
                area = GetCSCellArea(cell);
                GetCSCellCentreOfGravity(cell, ref y, ref z);
            }

            // Each cell adds its area-weighted moment. The combined centroid is the sum of area·y
            // and area·z divided by the total area.
            num += area;
            num2 += area * y;
            num3 += area * z;
        }

        bool result = true;
        // A total area of zero means nothing lies below zMax. The result is then false, and yCOG
        // and zCOG keep the database values.
        if (num > 0.0)
        {
            // Only y and z are recomputed. xCOG keeps the value from the database, because a cross
            // section gives no longitudinal extent.
            yCOG = num2 / num;
            zCOG = num3 / num;
        }
        else
        {
            result = false;
        }
        // A symmetric compartment is centred on the centreline by definition. Its y is forced to 0
        // whatever the integration gave.
        if (mCompartment.SymmetricCompartment)
        {
            yCOG = 0.0;
        }
        return result;
    }

    public static void SetCSISCompartmentCentreOfGravity(CCompartment csisComp, double xCOG, double yCOG, double zCOG)
    {
        if (csisComp == null)
        {
            return;
        }
        CCompGeometryAttr[] array = null;
        array = csisComp.GetCCompGeometryAttrRows();
        if (array != null && array.Length != 0)
        {
            CCompGeometryAttr cCompGeometryAttr = array[0];
            // The database stores centres of gravity in millimetres. Input in metres is scaled by
            // 1000.
            cCompGeometryAttr.mCompXcog = xCOG * 1000.0;
            cCompGeometryAttr.mCompYcog = yCOG * 1000.0;
            cCompGeometryAttr.mCompZcog = zCOG * 1000.0;
        }
    }

    public static void GetCSISCompartmentBoundingBox(CCompartment csisComp, ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
    {
        CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
    }

    public static void GetCSISCompartmentBoundingBox(CCompartment csisComp, Vector pmin, Vector pmax)
    {
        if (csisComp != null && pmin != null && pmax != null)
        {
            GetCSISCompartmentBoundingBox(csisComp, ref pmin.x, ref pmin.y, ref pmin.z, ref pmax.x, ref pmax.y, ref pmax.z);
        }
    }

    public static double GetCSISCompartmentBoundingBoxLength(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
        return pmax.x - pmin.x;
    }

    public static double GetCSISCompartmentBoundingBoxBreadth(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
        return pmax.y - pmin.y;
    }

    public static double GetCSISCompartmentBoundingBoxHeight(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
        return pmax.z - pmin.z;
    }

    public static double GetCSISCompartmentBoundingBoxVolume(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        return (xmax - xmin) * (ymax - ymin) * (zmax - zmin);
    }

    public void GetCSISCompartmentMaxBoundingBox(CCompartment csisComp, ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
    {
        if (csisComp != null)
        {
            GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
            int cSISCompartmentCSRType = GetCSISCompartmentCSRType(csisComp);
            // For compartment types 2 and 12, the box is raised to the hatch top. The hatch space
            // above the deck then counts toward the compartment envelope.
            if (cSISCompartmentCSRType == 2 || cSISCompartmentCSRType == 12)
            {
                double cSISCompartmentTopOfHatch = GetCSISCompartmentTopOfHatch(csisComp);
                // Math.Max keeps the box top when the hatch top is lower or unset.
                zmax = Math.Max(zmax, cSISCompartmentTopOfHatch);
            }
        }
    }

    protected double GetCSISCompartmentMaxBoundingBoxVolume(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetCSISCompartmentMaxBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        return (xmax - xmin) * (ymax - ymin) * (zmax - zmin);
    }

    public static int GetCSISCompartmentPointsInTank(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0;
        }
        int result = 0;
        CPointInTank[] array = null;
        array = csisComp.GetCPointInTankRows();
        if (array != null)
        {
            result = array.Length;
        }
        return result;
    }

    public static bool GetCSISCompartmentPointInTank(CCompartment csisComp, int pointIndex, ref double x, ref double y, ref double z)
    {
        if (csisComp == null)
        {
            return false;
        }
        bool result = false;
        CPointInTank[] array = null;
        array = csisComp.GetCPointInTankRows();
        // An index at or beyond the row count returns false and leaves x, y and z untouched. A
        // null coordinate inside a valid row also keeps the caller's value, yet the result is
        // true.
        if (array != null && array.Length > pointIndex)
        {
            CPointInTank cPointInTank = array[pointIndex];
            if (!cPointInTank.IsmXNull())
            {
                // Points in tank are stored in millimetres and are returned in metres.
                x = cPointInTank.mX / 1000.0;
            }
            if (!cPointInTank.IsmYNull())
            {
                y = cPointInTank.mY / 1000.0;
            }
            if (!cPointInTank.IsmZNull())
            {
                z = cPointInTank.mZ / 1000.0;
            }
            result = true;
        }
        return result;
    }

    public static bool GetCSISCompartmentPointInTank(CCompartment csisComp, int pointIndex, Vector pnt)
    {
        if (csisComp == null)
        {
            return false;
        }
        if (pnt == null)
        {
            return false;
        }
        return GetCSISCompartmentPointInTank(csisComp, pointIndex, ref pnt.x, ref pnt.y, ref pnt.z);
    }

    /// <summary>
    /// Overlap per axis of the two database boxes. A null input gives zeros.
    /// </summary>
    public static void GetCSISCompartmentsBoundingBoxOverlap(CCompartment csisComp1, CCompartment csisComp2, ref double overlapX, ref double overlapY, ref double overlapZ)
    {
        overlapX = 0.0;
        overlapY = 0.0;
        overlapZ = 0.0;
        if (csisComp1 == null || csisComp2 == null)
        {
            return;
        }
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetCSISCompartmentBoundingBox(csisComp1, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        double xmin2 = 0.0;
        double ymin2 = 0.0;
        double zmin2 = 0.0;
        double xmax2 = 0.0;
        double ymax2 = 0.0;
        double zmax2 = 0.0;
        GetCSISCompartmentBoundingBox(csisComp2, ref xmin2, ref ymin2, ref zmin2, ref xmax2, ref ymax2, ref zmax2);
        overlapX = GetOverlapLength(xmax, xmin, xmax2, xmin2);
        overlapY = GetOverlapLength(ymax, ymin, ymax2, ymin2);
        overlapZ = GetOverlapLength(zmax, zmin, zmax2, zmin2);
    }

    public static double GetCSISCompartmentTopOfHatch(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentTopOfHatch(csisComp);
    }

    public static double GetCSISCompartmentLengthOfHatch(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentLengthOfHatch(csisComp);
    }

    public static double GetCSISCompartmentBreadthOfHatch(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(csisComp);
    }

    public static int GetCSISCompartmentHoldNo(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentHoldNo(csisComp);
    }

    public static double GetCSISCompartmentMh(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentMh(csisComp);
    }

    public static double GetCSISCompartmentMhd(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentMhd(csisComp);
    }

    /// <summary>
    /// The hatch volume above the cambered deck, from the database hatch size and the cross section
    /// at mid-length.
    /// </summary>
    public double GetCSISCompartmentHatchVolume(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        if (_csisShip == null)
        {
            return 0.0;
        }
        double num = 0.0;
        double scantlingDraught = ShipHM.MainDimensions.D;
        double bB = ShipHM.MainDimensions.B;
        double cSISCompartmentTopOfHatch = GetCSISCompartmentTopOfHatch(csisComp);
        double cSISCompartmentBreadthOfHatch = GetCSISCompartmentBreadthOfHatch(csisComp);
        double cSISCompartmentLengthOfHatch = GetCSISCompartmentLengthOfHatch(csisComp);
        double xmin = 0.0;
        double ymin = 0.0;
        double zmin = 0.0;
        double xmax = 0.0;
        double ymax = 0.0;
        double zmax = 0.0;
        GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
        double xPos = (xmin + xmax) / 2.0;
        double crownHeight = 0.0;
        double deckCamberKnuckleY = 0.0;
        // Without a cross section at the hatch centre, crown and knuckle stay 0. The deck is then
        // treated as flat at D, and the outboard trapezoid is always used.
        MCrossSection crossSectionAtX = crossSecCmd.GetCrossSectionAtX(xPos);
        if(crossSectionAtX!=null)
        {
            crownHeight = crossSecCmd.GetCrossSectionDeckCamber(crossSectionAtX);
            deckCamberKnuckleY = crossSecCmd.GetCrossSectionDeckCamberKnuckle(crossSectionAtX);
        }

        // Hatch volume counts only the part above the deck at the centreline, which is scantling
        // depth D plus camber crown height. A hatch top at or below that gives 0.
        if (cSISCompartmentTopOfHatch > scantlingDraught + crownHeight)
        {
            // This is the flat part between the camber knuckles: height above the crown × breadth
            // (capped at the knuckle span 2·yKnuckle) × hatch length. For example, a top at 27, D
            // = 24, crown 0.5, breadth 16, knuckle y 10 and length 14 give 2.5·16·14 = 560.
            num = (cSISCompartmentTopOfHatch - (scantlingDraught + crownHeight)) * Math.Min(cSISCompartmentBreadthOfHatch, 2.0 * deckCamberKnuckleY) * cSISCompartmentLengthOfHatch;
            if (cSISCompartmentBreadthOfHatch > 2.0 * deckCamberKnuckleY)
            {
                // Where the hatch is wider than the knuckle span, the parts outboard of the
                // knuckles are added as trapezoids. The deck falls linearly from the crown at the
                // knuckle to 0 at B/2, so the outboard height grows.
                double num2 = cSISCompartmentTopOfHatch - (scantlingDraught + crownHeight);
                double num3 = num2;
                if (bB / 2.0 - deckCamberKnuckleY > 0.0)
                {
                    // Extra height at the hatch side = crown × (half hatch breadth − yKnuckle) /
                    // (B/2 − yKnuckle). The divisor guard keeps a knuckle at or beyond B/2 from
                    // dividing by zero.
                    num3 = num2 + crownHeight * (cSISCompartmentBreadthOfHatch / 2.0 - deckCamberKnuckleY) / (bB / 2.0 - deckCamberKnuckleY);
                }
                // The trapezoid averages the inner height num2 and the outer height num3 over the
                // outboard breadth on both sides.
                num += (num2 + num3) / 2.0 * (cSISCompartmentBreadthOfHatch - 2.0 * deckCamberKnuckleY) * cSISCompartmentLengthOfHatch;
            }
        }
        return num;
    }

    public static bool GetCSISCompartmentMaxPointsInHeel(CCompartment csisComp, ref double yPo, ref double zPo, ref double ySb, ref double zSb)
    {
        return CompartmentsDSF.GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb);
    }

    public static double GetCSISCompartmentFreeSurfaceCentreY(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentFreeSurfaceCentreY(csisComp);
    }

    public static double GetCSISCompartmentFreeSurfaceCentreX(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
        return (pmin.x + pmax.x) / 2.0;
    }

    public static int GetCSRCompartmentTypeFromMELVENIXType(int melvenixType)
    {
        return CompartmentsDSF.GetCSRCompartmentTypeFromMELVENIXType(melvenixType);
    }

    public static int GetMELVENIXCompartmentTypeFromCSRType(int csrType)
    {
        return CompartmentsDSF.GetMELVENIXCompartmentTypeFromCSRType(csrType);
    }

    public static void GetRelevantCargoFromCSRType(int csrType, ref bool waterBallast, ref bool oilCargo, ref bool liquidCargo, ref bool heavyLiquidCargo, ref bool bulkCargo)
    {
        MCompartment3D.GetRelevantCargo(csrType, ref waterBallast, ref oilCargo, ref liquidCargo, ref heavyLiquidCargo, ref bulkCargo);
    }

    /// <summary>
    /// The live container bays are appended and then sorted fore and aft by centre.
    /// </summary>
    public static void GetCSISCompartmentContainerBays(CCompartment csisComp, List<CContainerBay> containerBays)
    {
        if (csisComp == null)
        {
            return;
        }
        if (containerBays == null)
        {
            return;
        }
        CContainerBay[] cContainerBayRows = csisComp.GetCContainerBayRows();
        if (cContainerBayRows != null && cContainerBayRows.Length != 0)
        {
            CContainerBay[] array = cContainerBayRows;
            foreach (CContainerBay cContainerBay in array)
            {
                // Deleted and detached rows are skipped. Reading their fields would throw.
                if (cContainerBay != null && cContainerBay.RowState != DataRowState.Deleted && cContainerBay.RowState != DataRowState.Detached)
                {
                    containerBays.Add(cContainerBay);
                }
            }
        }
        // This is an exchange sort by bay centre x, smallest first. It also sorts bays the caller
        // had in the list before this call.
        for (int j = 0; j < containerBays.Count - 1; j++)
        {
            for (int k = j + 1; k < containerBays.Count; k++)
            {
                CContainerBay cContainerBay2 = containerBays[j];
                CContainerBay cContainerBay3 = containerBays[k];
                double cSISContainerBayXAft = GetCSISContainerBayXAft(cContainerBay2);
                cSISContainerBayXAft = (cSISContainerBayXAft + GetCSISContainerBayXFwd(cContainerBay2)) / 2.0;
                if ((GetCSISContainerBayXAft(cContainerBay3) + GetCSISContainerBayXFwd(cContainerBay3)) / 2.0 < cSISContainerBayXAft)
                {
                    containerBays[j] = cContainerBay3;
                    containerBays[k] = cContainerBay2;
                }
            }
        }
    }

    /// <summary>
    /// Collects outline points from the first available source: heel points, stored geometry, or
    /// box top corners.
    /// </summary>
    public void GetCSISCompartmentGeometryPoints(CCompartment csisComp, List<Vector> points)
    {
        if (csisComp == null)
        {
            return;
        }
        if (points == null)
        {
            return;
        }
        double xAft = 0.0;
        double yPoAft = 0.0;
        double zPoAft = 0.0;
        double ySbAft = 0.0;
        double zSbAft = 0.0;
        double xFwd = 0.0;
        double yPoFwd = 0.0;
        double zPoFwd = 0.0;
        double ySbFwd = 0.0;
        double zSbFwd = 0.0;
        // The max points in heel at the aft and forward ends are the preferred outline. When they
        // exist, only those four corners are returned.
        if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeelEx(csisComp, ref xAft, ref yPoAft, ref zPoAft, ref ySbAft, ref zSbAft, ref xFwd, ref yPoFwd, ref zPoFwd, ref ySbFwd, ref zSbFwd, true))
        {
            points.Add(new Vector(xAft, yPoAft, zPoAft));
            points.Add(new Vector(xAft, ySbAft, zSbAft));
            points.Add(new Vector(xFwd, yPoFwd, zPoFwd));
            points.Add(new Vector(xFwd, ySbFwd, zSbFwd));
            return;
        }
        CGeometryPointRow[] geometryPoints = CompartmentsDSF.GetGeometryPoints(csisComp);
        if (geometryPoints != null && geometryPoints.Length != 0)
        {
            CGeometryPointRow[] array = geometryPoints;
            foreach (CGeometryPointRow cGeometryPointRow in array)
            {
                if (cGeometryPointRow.RowState != DataRowState.Deleted && cGeometryPointRow.RowState != DataRowState.Detached)
                {
                    points.Add(new Vector(cGeometryPointRow.mX, cGeometryPointRow.mY, cGeometryPointRow.mZ));
                }
            }
        }
        // The last fallback is the four top corners of the bounding box. Heel and pitch extremes
        // then come from the box.
        if (points.Count <= 0)
        {
            double xmin2 = 0.0;
            double ymin2 = 0.0;
            double zmin2 = 0.0;
            double xmax2 = 0.0;
            double ymax2 = 0.0;
            double zmax2 = 0.0;
            CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref xmin2, ref ymin2, ref zmin2, ref xmax2, ref ymax2, ref zmax2);
            points.Add(new Vector(xmin2, ymin2, zmax2));
            points.Add(new Vector(xmin2, ymax2, zmax2));
            points.Add(new Vector(xmax2, ymin2, zmax2));
            points.Add(new Vector(xmax2, ymax2, zmax2));
        }
        // For type 2 compartments, the four hatch-top corners are always appended, centred on the
        // box mid-x and on the centreline. Pitch and heel extremes then reach the hatch coaming.
        if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComp) == 2)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
            double num = (pmax.x + pmin.x) / 2.0;
            double cSISCompartmentBreadthOfHatch = GetCSISCompartmentBreadthOfHatch(csisComp);
            double cSISCompartmentLengthOfHatch = GetCSISCompartmentLengthOfHatch(csisComp);
            double cSISCompartmentTopOfHatch = GetCSISCompartmentTopOfHatch(csisComp);
            points.Add(new Vector(num - cSISCompartmentLengthOfHatch / 2.0, cSISCompartmentBreadthOfHatch / 2.0, cSISCompartmentTopOfHatch));
            points.Add(new Vector(num - cSISCompartmentLengthOfHatch / 2.0, (0.0 - cSISCompartmentBreadthOfHatch) / 2.0, cSISCompartmentTopOfHatch));
            points.Add(new Vector(num + cSISCompartmentLengthOfHatch / 2.0, cSISCompartmentBreadthOfHatch / 2.0, cSISCompartmentTopOfHatch));
            points.Add(new Vector(num + cSISCompartmentLengthOfHatch / 2.0, (0.0 - cSISCompartmentBreadthOfHatch) / 2.0, cSISCompartmentTopOfHatch));
        }
    }

    public Vector GetCSISCompartmentHighestPointInHeel(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, list);
        double num = -9.999E+100;
        foreach (Vector item in list)
        {
            double num6 = item.z * Math.Cos(angle * Math.PI / 180.0) + item.y * Math.Sin(angle * Math.PI / 180.0);
            if (num6 > num)
            {
                num = num6;
                vector.y = item.y;
                vector.z = item.z;
            }
        }
        return vector;
    }

    public Vector GetCSISCompartmentHighestPointInPitch(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, list);
        double num = -9.999E+100;
        foreach (Vector item in list)
        {
            double num6 = item.z * Math.Cos(angle * Math.PI / 180.0) - item.x * Math.Sin(angle * Math.PI / 180.0);
            if (num6 > num)
            {
                num = num6;
                vector.x = item.x;
                vector.z = item.z;
            }
        }
        return vector;
    }

    public Vector GetCSISCompartmentLowestPointInHeel(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, list);
        double num = 9.999E+100;
        foreach (Vector item in list)
        {
            double num6 = item.z * Math.Cos(angle * Math.PI / 180.0) + item.y * Math.Sin(angle * Math.PI / 180.0);
            if (num6 < num)
            {
                num = num6;
                vector.y = item.y;
                vector.z = item.z;
            }
        }
        return vector;
    }

    public Vector GetCSISCompartmentLowestPointInPitch(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> list = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, list);
        double num = 9.999E+100;
        foreach (Vector item in list)
        {
            double num6 = item.z * Math.Cos(angle * Math.PI / 180.0) - item.x * Math.Sin(angle * Math.PI / 180.0);
            if (num6 < num)
            {
                num = num6;
                vector.x = item.x;
                vector.z = item.z;
            }
        }
        return vector;
    }

    public static bool GetCSISCompartmentPrismaticHold(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentPrismaticHold(csisComp);
    }

    public static string GetCSISContainerBayName(CContainerBay containerBay)
    {
        if (containerBay == null)
        {
            return "";
        }
        if (containerBay.IsmNameNull())
        {
            return "";
        }
        return containerBay.mName;
    }

    public static double GetCSISContainerBayXAft(CContainerBay containerBay)
    {
        if (containerBay == null)
        {
            return 0.0;
        }
        if (containerBay.IsmXAftNull())
        {
            return 0.0;
        }
        return containerBay.mXAft / 1000.0;
    }

    public static double GetCSISContainerBayXFwd(CContainerBay containerBay)
    {
        if (containerBay == null)
        {
            return 0.0;
        }
        if (containerBay.IsmXFwdNull())
        {
            return 0.0;
        }
        return containerBay.mXFwd / 1000.0;
    }

    /// <summary>
    /// All container bays of type 12 holds, sorted by bay centre x.
    /// </summary>
    public void GetCSISContainerBays(List<CContainerBay> containerBays)
    {
        if (containerBays == null)
        {
            return;
        }
        if (_csisCompAndLoadsDS == null)
        {
            return;
        }
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list, 12);
        foreach (CCompartment item in list)
        {
            GetCSISCompartmentContainerBays(item, containerBays);
        }
        for (int i = 0; i < containerBays.Count - 1; i++)
        {
            for (int j = i + 1; j < containerBays.Count; j++)
            {
                CContainerBay cContainerBay = containerBays[i];
                CContainerBay cContainerBay2 = containerBays[j];
                double cSISContainerBayXAft = GetCSISContainerBayXAft(cContainerBay);
                cSISContainerBayXAft = (cSISContainerBayXAft + GetCSISContainerBayXFwd(cContainerBay)) / 2.0;
                double cSISContainerBayXAft2 = GetCSISContainerBayXAft(cContainerBay2);
                cSISContainerBayXAft2 = (cSISContainerBayXAft2 + GetCSISContainerBayXFwd(cContainerBay2)) / 2.0;
                if (cSISContainerBayXAft > cSISContainerBayXAft2)
                {
                    containerBays[i] = cContainerBay2;
                    containerBays[j] = cContainerBay;
                }
            }
        }
    }

    public static bool GetCSISContainerBay40ft(CContainerBay containerBay)
    {
        if (containerBay == null)
        {
            return false;
        }
        double cSISContainerBayXAft = GetCSISContainerBayXAft(containerBay);
        double cSISContainerBayXFwd = GetCSISContainerBayXFwd(containerBay);
        double num = 12.192;
        // A bay counts as 40 ft when its length exceeds 80 % of 12.192 m, that is more than 9.7536
        // m. A 20 ft bay of about 6.1 m fails this test.
        return cSISContainerBayXFwd - cSISContainerBayXAft > 0.8 * num;
    }

    public static void GetCSCompartmentBoundingBox(MCompartment csCompartment, ref double miny, ref double minz, ref double maxy, ref double maxz)
    {
        if (csCompartment == null)
        {
            return;
        }
        if (csCompartment.Bounding == null)
        {
            CreateMCompartmentBoundingBox(csCompartment);
        }
        BoundingBox bounding = csCompartment.Bounding;
        // Bounding U and V are y and z in millimetres. They are returned in metres.
        miny = bounding.MinU / 1000.0;
        maxy = bounding.MaxU / 1000.0;
        minz = bounding.MinV / 1000.0;
        maxz = bounding.MaxV / 1000.0;
        // A symmetric compartment stores only one side. The box is mirrored so that it spans −maxy
        // to maxy.
        if (csCompartment.SymmetricCompartment)
        {
            miny = 0.0 - maxy;
        }
    }

    public bool GetCSCompartmentWeatherDeckAsTankTop(MCompartment csCompartment)
    {
        if (csCompartment == null)
        {
            return false;
        }
        bool result = false;
        foreach (MCell cell in csCompartment.Cells)
        {
            foreach (MSegment segment in cell.Segments)
            {
                if (segment == null)
                {
                    continue;
                }
                int cSCrossSectionSegmentStructureType = FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(segment);
                if (cSCrossSectionSegmentStructureType == 107 || cSCrossSectionSegmentStructureType == 119)
                {
                    // A weather-deck segment has the cell on one side and nothing on the other. A
                    // segment shared with another cell is not exposed.
                    if (segment.LeftCell == cell && segment.RightCell == null)
                    {
                        result = true;
                    }
                    else if (segment.RightCell == cell && segment.LeftCell == null)
                    {
                        result = true;
                    }
                }
            }
        }
        return result;
    }

    protected static List<MSegment> GetCSCompartmentBoundingSegments(MCompartment csCompartment)
    {
        List<MSegment> list = new List<MSegment>();
        if (csCompartment != null)
        {
            List<MSegment> list2 = new List<MSegment>();
            foreach (MCell cell in csCompartment.Cells)
            {
                list2.AddRange(cell.Segments);
            }
            for (int i = 0; i < list2.Count; i++)
            {
                MSegment item = list2[i];
                int num = 0;
                for (int j = 0; j < list2.Count; j++)
                {
                    if (list2[j] == item)
                    {
                        num++;
                    }
                }
                // A segment listed by only one cell is on the compartment boundary. Segments
                // listed by two cells separate cells inside it.
                if (num == 1)
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }

    protected static void GetCSCellBoundingBox(MCell csCell, ref double miny, ref double minz, ref double maxy, ref double maxz)
    {
        if (csCell == null)
        {
            return;
        }
        BoundingBox boundingBox = new BoundingBox();
        csCell.GetBoundingBox(ref boundingBox);
        miny = boundingBox.MinU / 1000.0;
        maxy = boundingBox.MaxU / 1000.0;
        minz = boundingBox.MinV / 1000.0;
        maxz = boundingBox.MaxV / 1000.0;
    }

    protected static double GetCSCellArea(MCell csCell)
    {
        if (csCell == null)
        {
            return 0.0;
        }
        return csCell.Area / 1000000.0;
    }

    protected static void GetCSCellCentreOfGravity(MCell csCell, ref double yCOG, ref double zCOG)
    {
        if (csCell != null)
        {
            yCOG = csCell.yCg / 1000.0;
            zCOG = csCell.zCg / 1000.0;
        }
    }

    protected List<MSegment> GetCSCellSegments(MCell csCell)
    {
        List<MSegment> list = new List<MSegment>();
        if (csCell != null)
        {
            list.AddRange(csCell.Segments);
            // A symmetric cell stores only the half on one side of the centreline. The two nodes
            // lying on y ≈ 0 (within 0.1) are joined by a new segment so that the half polygon
            // closes.
            if (csCell.IsSymmetric)
            {
                List<MNode> list2 = new List<MNode>();
                foreach (MSegment item in list)
                {
                    if (Math.Abs(item.StartNode.Y) < 0.1)
                    {
                        list2.Add(item.StartNode);
                    }
                    else if (Math.Abs(item.EndNode.Y) < 0.1)
                    {
                        list2.Add(item.EndNode);
                    }
                }
                // The closing segment is added only when exactly two centreline nodes are found.
                // Otherwise the half polygon stays open.
                if (list2.Count == 2)
                {
                    MSegment mSegment = new MSegment();
                    mSegment.StartNode = list2[0];
                    mSegment.EndNode = list2[1];
                    list.Add(mSegment);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// The tank-top breadth from the first available source. A null database row gives 0.
    /// </summary>
    public double GetCompartmentTankTopBreadth(CCompartment csisComp, CompartmentType xmlComp, double rotAngle)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double num = 0.0;
        double yPo = 0.0;
        double zPo = 0.0;
        double ySb = 0.0;
        double zSb = 0.0;
        // The breadth of the tank top comes first from the database max points in heel. Otherwise
        // the highest points when heeled both ways are used, from XML geometry if given and else
        // from database geometry.
        if (GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb))
        {
            num = Math.Abs(yPo - ySb);
        }
        else if (xmlComp != null)
        {
            // Heeling by −angle and +angle picks the highest port and starboard points. The
            // breadth is their y distance.
            Vector vector = GetXMLCompartmentHighestPointInHeel(xmlComp, 0.0 - rotAngle);
            Vector vector2 = GetXMLCompartmentHighestPointInHeel(xmlComp, rotAngle);
            num = Math.Abs(vector.y - vector2.y);
        }
        else
        {
            Vector vector3 = GetCSISCompartmentHighestPointInHeel(csisComp, 0.0 - rotAngle);
            Vector vector4 = GetCSISCompartmentHighestPointInHeel(csisComp, rotAngle);
            num = Math.Abs(vector3.y - vector4.y);
        }
        return num;
    }

    public double GetCompartmentTankTopLength(CCompartment csisComp, CompartmentType xmlComp, double rotAngle)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double num = 0.0;
        if (xmlComp != null)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
            double num2 = pmax.x - pmin.x;
            // A zero-length database box would divide by zero below, so 0 is returned.
            if (num2 < 0.01)
            {
                return 0.0;
            }
            Vector pmin2 = new Vector();
            Vector pmax2 = new Vector();
            GetXMLCompartmentBoundingBox(xmlComp, pmin2, pmax2);
            // The XML geometry is used only when its length covers more than 80 % of the database
            // length. Otherwise the database geometry is used, as the XML model is taken to be
            // only part of the compartment.
            if ((pmax2.x - pmin2.x) / num2 > 0.8)
            {
                Vector vector = GetXMLCompartmentHighestPointInPitch(xmlComp, rotAngle);
                // Pitch by +angle favours the aft end and −angle the forward end. The top length
                // is the x distance between the two highest points.
                num = Math.Abs(GetXMLCompartmentHighestPointInPitch(xmlComp, 0.0 - rotAngle).x - vector.x);
            }
            else
            {
                Vector vector2 = GetCSISCompartmentHighestPointInPitch(csisComp, rotAngle);
                num = Math.Abs(GetCSISCompartmentHighestPointInPitch(csisComp, 0.0 - rotAngle).x - vector2.x);
            }
        }
        else
        {
            Vector vector3 = GetCSISCompartmentHighestPointInPitch(csisComp, rotAngle);
            num = Math.Abs(GetCSISCompartmentHighestPointInPitch(csisComp, 0.0 - rotAngle).x - vector3.x);
        }
        return num;
    }

    public double GetCompartmentTankBottomLength(CCompartment csisComp, CompartmentType xmlComp, double rotAngle)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double num = 0.0;
        if (xmlComp != null)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
            double num2 = pmax.x - pmin.x;
            if (num2 < 0.01)
            {
                return 0.0;
            }
            Vector pmin2 = new Vector();
            Vector pmax2 = new Vector();
            GetXMLCompartmentBoundingBox(xmlComp, pmin2, pmax2);
            // The bottom length requires 90 % coverage, stricter than the 80 % for the top length.
            if ((pmax2.x - pmin2.x) / num2 > 0.9)
            {
                // The lowest points in pitch give the aft and forward ends of the tank bottom.
                Vector vector = GetXMLCompartmentLowestPointInPitch(xmlComp, 0.0 - rotAngle);
                num = Math.Abs(GetXMLCompartmentLowestPointInPitch(xmlComp, rotAngle).x - vector.x);
            }
            else
            {
                Vector vector2 = GetCSISCompartmentLowestPointInPitch(csisComp, 0.0 - rotAngle);
                num = Math.Abs(GetCSISCompartmentLowestPointInPitch(csisComp, rotAngle).x - vector2.x);
            }
        }
        else
        {
            Vector vector3 = GetCSISCompartmentLowestPointInPitch(csisComp, 0.0 - rotAngle);
            num = Math.Abs(GetCSISCompartmentLowestPointInPitch(csisComp, rotAngle).x - vector3.x);
        }
        return num;
    }

    public double GetCompartmentTankHeight(CCompartment csisComp, CompartmentType xmlComp)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        if (xmlComp == null)
        {
            return 0.0;
        }
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetXMLCompartmentBoundingBox(xmlComp, pmin, pmax);
        double num = pmax.z - pmin.z;
        double yPo = 0.0;
        double zPo = 0.0;
        double ySb = 0.0;
        double zSb = 0.0;
        if (GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb))
        {
            // The height is raised to reach the higher of the port and starboard heel points when
            // these lie above the XML box top.
            double val = Math.Max(zPo, zSb);
            num = Math.Max(num, val - pmin.z);
        }
        return num;
    }

    /// <summary>
    /// The hatch end positions, half breadths and top height, for type 2 only, cached after the
    /// first call.
    /// </summary>
    public bool GetCompartmentHatcDimensions(CCompartment csisComp, CompartmentType xmlComp, out double xAft, out double xKnu, out double xFwd, out double yPoAft, out double yPoKnu, out double yPoFwd, out double zTop, out bool isRectangular)
    {
        xAft = 0.0;
        xKnu = 0.0;
        xFwd = 0.0;
        yPoAft = 0.0;
        yPoKnu = 0.0;
        yPoFwd = 0.0;
        zTop = 0.0;
        isRectangular = true;
        if (csisComp == null)
        {
            return false;
        }
        // Hatch dimensions exist only for type 2 compartments. All others return false with zeroed
        // output.
        if (GetCSISCompartmentCSRType(csisComp) != 2)
        {
            return false;
        }
        bool result = false;
        // Results are cached per compartment in _hatchData. Repeat calls return the first result
        // even if the bulkhead positions or the XML have changed since.
        for (int i = 0; i < _hatchData.Count && !result; i++)
        {
            HatchData hatchData = _hatchData[i];
            if (hatchData.csisComp == csisComp)
            {
                xAft = hatchData.xAft;
                xKnu = hatchData.xKnu;
                xFwd = hatchData.xFwd;
                yPoAft = hatchData.yPoAft;
                yPoKnu = hatchData.yPoKnu;
                yPoFwd = hatchData.yPoFwd;
                zTop = hatchData.zTop;
                isRectangular = hatchData.IsRectangular;
                result = true;
            }
        }
        if (result)
        {
            return true;
        }
        // Both branches below always succeed, so every type 2 compartment that gets this far is
        // cached.
        result = true;
        if (xmlComp == null)
        {
            Vector vector = new Vector();
            Vector vector2 = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, vector, vector2);
            List<double> list = new List<double>();
            transBhdCmd.GetTransBulkheadPositions(list);
            double num = vector.x;
            double num2 = vector2.x;
            double num3 = 9.999E+100;
            double num4 = 9.999E+100;
            // Each end of the box snaps to the nearest transverse bulkhead. With no bulkheads
            // listed, the box ends are kept.
            for (int j = 0; j < list.Count; j++)
            {
                double num5 = Math.Abs((double)list[j] - vector.x);
                if (num5 < num3)
                {
                    num3 = num5;
                    num = (double)list[j];
                }
                double num6 = Math.Abs((double)list[j] - vector2.x);
                if (num6 < num4)
                {
                    num4 = num6;
                    num2 = (double)list[j];
                }
            }
            double cSISCompartmentLengthOfHatch = GetCSISCompartmentLengthOfHatch(csisComp);
            double cSISCompartmentBreadthOfHatch = GetCSISCompartmentBreadthOfHatch(csisComp);
            yPoAft = cSISCompartmentBreadthOfHatch / 2.0;
            yPoKnu = cSISCompartmentBreadthOfHatch / 2.0;
            yPoFwd = cSISCompartmentBreadthOfHatch / 2.0;
            zTop = GetCSISCompartmentTopOfHatch(csisComp);
            // The hatch is centred between the two bulkheads. For example, bulkheads at 100 and
            // 130 with hatch length 20 give xAft = 105, xFwd = 125, xKnu = 115.
            xAft = num + (num2 - num - cSISCompartmentLengthOfHatch) / 2.0;
            xFwd = num2 - (num2 - num - cSISCompartmentLengthOfHatch) / 2.0;
            xKnu = (xAft + xFwd) / 2.0;
            isRectangular = true;
        }
        else
        {
            // A small 2° tilt makes the highest point in pitch or heel fall on a corner of the
            // flat hatch top, not at a random point of it.
            double angle = 2.0;
            Vector vector3 = GetXMLCompartmentHighestPointInPitch(xmlComp, angle);
            Vector vector4 = GetXMLCompartmentHighestPointInPitch(xmlComp, 0.0 - angle);
            Vector vector5 = GetXMLCompartmentHighestPointInHeel(xmlComp, angle);
            Vector vector6 = GetXMLCompartmentHighestPointInHeel(xmlComp, 0.0 - angle);
            xAft = vector3.x;
            xFwd = vector4.x;
            xKnu = (xAft + xFwd) / 2.0;
            yPoAft = vector5.y;
            yPoKnu = vector5.y;
            yPoFwd = vector5.y;
            // zTop is the highest of the four corner heights, so a sloped top still gives the
            // coaming top.
            zTop = Math.Max(Math.Max(vector3.z, vector4.z), Math.Max(vector5.z, vector6.z));
            isRectangular = true;
            double num7 = 9.999E+100;
            double num8 = -9.999E+100;
            List<Vector> list2 = new List<Vector>();
            // Points on the hatch top along the aft edge, within 0.01, give the real half breadth
            // there.
            GetXMLCompartmentGeometryPoints(xmlComp, new Vector(xAft, 0.0 - yPoAft, zTop), new Vector(xAft, yPoAft, zTop), 0.01, list2);
            foreach (Vector item in list2)
            {
                num7 = Math.Min(num7, item.y);
                num8 = Math.Max(num8, item.y);
            }
            double num9 = 9.999E+100;
            double num10 = -9.999E+100;
            List<Vector> list3 = new List<Vector>();
            GetXMLCompartmentGeometryPoints(xmlComp, new Vector(xFwd, 0.0 - yPoFwd, zTop), new Vector(xFwd, yPoFwd, zTop), 0.01, list3);
            foreach (Vector item2 in list3)
            {
                num9 = Math.Min(num9, item2.y);
                num10 = Math.Max(num10, item2.y);
            }
            // If the half breadth at the aft and forward edges differs by more than 0.01, the
            // hatch is tapered. It is then treated as non-rectangular with a knuckle.
            if (Math.Abs(num8 - num10) > 0.01)
            {
                double num11 = Math.Max(num8, num10);
                double num12 = 9.999E+100;
                double num13 = -9.999E+100;
                List<Vector> list4 = new List<Vector>();
                // The knuckle is the x where the wider half breadth starts along the hatch top
                // side.
                GetXMLCompartmentGeometryPoints(xmlComp, new Vector(xAft, num11, zTop), new Vector(xFwd, num11, zTop), 0.01, list4);
                foreach (Vector item3 in list4)
                {
                    num12 = Math.Min(num12, item3.x);
                    num13 = Math.Max(num13, item3.x);
                }
                // The knuckle is taken from the end farther from its own hatch edge. A point at
                // the aft edge itself tells nothing about where the taper starts.
                if (Math.Abs(num12 - xAft) < Math.Abs(num13 - xFwd))
                {
                    xKnu = num13;
                }
                else
                {
                    xKnu = num12;
                }
                yPoAft = num8;
                yPoKnu = num11;
                yPoFwd = num10;
                isRectangular = false;
            }
        }
        // The result is cached only here. An early return above never caches a non-type-2
        // compartment.
        _hatchData.Add(new HatchData(csisComp, xAft, xKnu, xFwd, yPoAft, yPoKnu, yPoFwd, zTop, isRectangular));
        return result;
    }

    public static bool GetCargoHoldShearForceCorrrectionGeometry(CCompartment csisComp, out double breadthOfFlatIBb0, out double breadthOfHoldBH, out double lengthOfFlatIBl0, out double lengthOfHoldlH)
    {
        return CompartmentsDSF.GetCSISCompartmentShearForceCorrrectionGeometry(csisComp, out  breadthOfFlatIBb0, out  breadthOfHoldBH, out  lengthOfFlatIBl0, out  lengthOfHoldlH);
    }

    /// <summary>
    /// The hold volume below the top wing tanks: total volume minus wing-section and hatch-side
    /// spaces. False if the inputs or geometry are missing.
    /// </summary>
    public bool GetCargoHoldVolumeBelowTopWingTank(CCompartment csisComp, CompartmentType xmlComp, List<PlatesType> boundingPlates, out double volumeBelowTopWingTank, out double areaAtTopSideTankBottom, out double hHPU)
    {
        volumeBelowTopWingTank = 0.0;
        hHPU = 0.0;
        areaAtTopSideTankBottom = 0.0;
        if (csisComp == null)
        {
            return false;
        }
        if (xmlComp == null)
        {
            return false;
        }
        if (boundingPlates == null)
        {
            return false;
        }
        Vector pointmin = new Vector();
        Vector pointmax = new Vector();
        GetCSISCompartmentBoundingBox(csisComp, pointmin, pointmax);
        double xPos = (pointmin.x + pointmax.x) / 2.0;
        // The top-wing geometry is taken at the hold mid-length. Without a cross section there,
        // nothing can be computed and the result is false.
        if (!GetCargoHoldHeightToTopWingTank(csisComp, xPos, out hHPU, out var yTop, out var zTop, out var yBot, out var zBot))
        {
            return false;
        }
        List<Vector> list = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, list);
        if (list.Count <= 0)
        {
            GetCSISCompartmentGeometryPoints(csisComp, list);
        }
        if (list.Count <= 0)
        {
            return false;
        }
        double num = 0.1;
        // The tolerance on z is 0.1 throughout. The tolerance on y is opened to 1.0 for
        // non-prismatic holds, whose top-wing corner shifts along the length.
        double num2 = 0.1;
        if (!GetCSISCompartmentPrismaticHold(csisComp))
        {
            num2 = 1.0;
        }
        List<Vector> list2 = new List<Vector>();
        foreach (Vector item in list)
        {
            // These are points at the lower corner of the top wing tank. Their x span, once
            // sorted, gives the hold length at that height.
            if (Math.Abs(item.y - yTop) < num2 && Math.Abs(item.z - zTop) < num)
            {
                list2.Add(item);
            }
        }
        // Sorts the corner points by x, so the first is the aft end and the last the forward end.
        for (int i = 0; i < list2.Count - 1; i++)
        {
            for (int j = i + 1; j < list2.Count; j++)
            {
                Vector vector = list2[i];
                Vector vector2 = list2[j];
                if (vector2.x < vector.x)
                {
                    list2[i] = vector2;
                    list2[j] = vector;
                }
            }
        }
        // Without at least two corner points, the database length is used as the top length.
        double num3 = GetCSISCompartmentLength(csisComp);
        if (list2.Count > 1)
        {
            num3 = list2[list2.Count - 1].x - list2[0].x;
        }
        double cSISCompartmentLength = GetCSISCompartmentLength(csisComp);
        List<MNode> list3 = new List<MNode>();
        // This closed quadrilateral, in millimetres, is the hold section between the top-wing
        // sloping plates, mirrored to port. The repeated first node closes it.
        list3.Add(new MNode(yBot * 1000.0, zBot * 1000.0));
        list3.Add(new MNode((0.0 - yBot) * 1000.0, zBot * 1000.0));
        list3.Add(new MNode((0.0 - yTop) * 1000.0, zTop * 1000.0));
        list3.Add(new MNode(yTop * 1000.0, zTop * 1000.0));
        list3.Add(new MNode(yBot * 1000.0, zBot * 1000.0));
        double y = 0.0;
        double z = 0.0;
        double area = CalcualteAreaPolygon(list3, ref y, ref z) / 1000000.0;
        z /= 1000.0;
        // The section area times a length from InterpolateValue, evaluated at the section's
        // centroid height, gives the prismatic volume between the sloping plates.
        double num4 = area * InterpolateValue(zBot, zTop, cSISCompartmentLength, num3, z);
        double hatchXAft = 0.0;
        double hatchXKnu = 0.0;
        double hatchXFwd = 0.0;
        double hatchYPoAft = 0.0;
        double hatchYPoKnu = 0.0;
        double hatchYPoFwd = 0.0;
        double hatchZTop = 0.0;
        bool isRectangular = true;
        GetCompartmentHatcDimensions(csisComp, xmlComp, out hatchXAft, out hatchXKnu, out hatchXFwd, out hatchYPoAft, out hatchYPoKnu, out hatchYPoFwd, out hatchZTop, out isRectangular);
        double tolerance = 0.01;
        // The widest hatch half breadth bounds the coaming region on both sides.
        double num5 = Math.Max(hatchYPoAft, hatchYPoFwd);
        double num6 = 0.0 - num5;
        double num7 = pointmin.x;
        if (list2.Count > 1)
        {
            num7 = list2[0].x;
        }
        // These are the highest points above the top-wing corner at the aft end of the hold, at
        // the hatch side. They catch a raised end bulkhead or stool.
        double num8 = zTop;
        foreach (Vector item2 in list)
        {
            if (Math.Abs(item2.x - num7) < tolerance && Math.Abs(item2.y - num5) < tolerance && item2.z > zTop + tolerance)
            {
                num8 = Math.Max(num8, item2.z);
            }
        }
        double num9 = pointmax.x;
        if (list2.Count > 1)
        {
            num9 = list2[list2.Count - 1].x;
        }
        double num10 = zTop;
        foreach (Vector item3 in list)
        {
            if (Math.Abs(item3.x - num9) < tolerance && Math.Abs(item3.y - num5) < tolerance && item3.z > zTop + tolerance)
            {
                num10 = Math.Max(num10, item3.z);
            }
        }
        // The lowest bounding plate at the aft hatch end gives where the hatch end coaming meets
        // the deck.
        double num11 = hatchZTop;
        Vector boxMinAft = new Vector(hatchXAft - tolerance, num6 - tolerance, zTop - tolerance);
        Vector boxMaxAft = new Vector(hatchXAft + tolerance, num5 + tolerance, hatchZTop + tolerance);
        foreach (PlatesType boundingPlate in boundingPlates)
        {
            if (plateCmd.IsXMLPlateInsideBox(boundingPlate, boxMinAft, boxMaxAft))
            {
                Vector pmin = new Vector();
                Vector pmax = new Vector();
                plateCmd.GetXMLPlateBoundingBox(boundingPlate, pmin, pmax);
                num11 = Math.Min(num11, pmin.z);
            }
        }
        double num12 = hatchZTop;
        Vector boxMinFwd = new Vector(hatchXFwd - tolerance, num6 - tolerance, zTop - tolerance);
        Vector boxMaxFwd = new Vector(hatchXFwd + tolerance, num5 + tolerance, hatchZTop + tolerance);
        foreach (PlatesType boundingPlate2 in boundingPlates)
        {
            if (plateCmd.IsXMLPlateInsideBox(boundingPlate2, boxMinFwd, boxMaxFwd))
            {
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                plateCmd.GetXMLPlateBoundingBox(boundingPlate2, pmin2, pmax2);
                num12 = Math.Min(num12, pmin2.z);
            }
        }
        // This is the longitudinal profile, in x-z and millimetres, of the space above the
        // top-wing corner up to the hatch top. Optional nodes are added only where the end heights
        // rise above zTop.
        list3 = new List<MNode>();
        list3.Add(new MNode(num7 * 1000.0, zTop * 1000.0));
        list3.Add(new MNode(num9 * 1000.0, zTop * 1000.0));
        if (num10 > zTop)
        {
            list3.Add(new MNode(num9 * 1000.0, num10 * 1000.0));
        }
        list3.Add(new MNode(hatchXFwd * 1000.0, num12 * 1000.0));
        list3.Add(new MNode(hatchXFwd * 1000.0, hatchZTop * 1000.0));
        list3.Add(new MNode(hatchXAft * 1000.0, hatchZTop * 1000.0));
        list3.Add(new MNode(hatchXAft * 1000.0, num11 * 1000.0));
        if (num8 > zTop)
        {
            list3.Add(new MNode(num7 * 1000.0, num8 * 1000.0));
        }
        list3.Add(new MNode(num7 * 1000.0, zTop * 1000.0));
        double num13 = CalcualteAreaPolygon(list3, ref y, ref z);
        num13 /= 1000000.0;
        // The profile area times the full hatch breadth (2·half breadth) adds the space above the
        // wing tanks to the subtracted volume.
        num4 += num13 * 2.0 * num5;
        // The volume below the top wing tank is whatever remains of the compartment volume after
        // the wing-tank section and hatch spaces are subtracted.
        volumeBelowTopWingTank = GetXMLCompartmentVolume(xmlComp) - num4;
        // This is the plan area at the bottom of the top-side tank: full length × twice the half
        // breadth there.
        areaAtTopSideTankBottom = 2.0 * cSISCompartmentLength * yBot;
        return true;
    }

    /// <summary>
    /// Reads the top-wing corners at xMid. Fewer than two points gives false.
    /// </summary>
    public bool GetCargoHoldHeightToTopWingTank(CCompartment csisComp, double xMid, out double hHPU, out double yTop, out double zTop, out double yBot, out double zBot)
    {
        hHPU = 0.0;
        yTop = 0.0;
        zTop = 0.0;
        yBot = 0.0;
        zBot = 0.0;
        if (csisComp == null)
        {
            return false;
        }
        MCrossSection crossSectionAtX = crossSecCmd.GetCrossSectionAtX(xMid);
        if (crossSectionAtX == null)
        {
            return false;
        }
        double crossSectionInnerBottomHeight = crossSecCmd.GetCrossSectionInnerBottomHeight(crossSectionAtX);
        List<double> values = new List<double>();
        List<double> values2 = new List<double>();
        crossSecCmd.GetCrossSectionTopWingGeometry(crossSectionAtX, values, values2);
        if (values.Count < 2)
        {
            return false;
        }
        yTop = values[0];
        zTop = values2[0];
        // The last value is skipped on purpose. It is the bottom corner, read separately below.
        for (int i = 1; i < values.Count - 1; i++)
        {
            if (Math.Abs(values[0] - values[i]) < 0.01)
            {
                yTop = values[i];
                zTop = values2[i];
            }
        }
        yBot = values[values.Count - 1];
        zBot = values2[values2.Count - 1];
        // hHPU is the height from the inner bottom to the lower corner of the top wing.
        hHPU = zBot - crossSectionInnerBottomHeight;
        return true;
    }

    /// <summary>
    /// Maps XML to database compartments, writes ids and a log, and shows a dialog if requested.
    /// </summary>
    public bool MapCompartments(bool showResult)
    {
        List<CompartmentType> list = new List<CompartmentType>();
        GetXMLCompartments(list);
        List<CCompartment> list2 = new List<CCompartment>();
        for (int i = 0; i < list.Count; i++)
        {
            list2.Add(null);
        }
        List<CCompartment> list3 = new List<CCompartment>();
        GetCSISCompartments(list3);
        // Matching runs from strictest to loosest. Point in tank, then box volume, then section
        // area. Each step fills only the entries still null and removes the matched database
        // compartment, so one database compartment maps once.
        MapCompartmentsByPointInTank(list, list2, list3);
        MapCompartmentsByBoundingBoxVolume(list, list2, list3);
        MapCompartmentsByBoundingBoxAreaYZ(list, list2, list3);
        for (int j = 0; j < list.Count; j++)
        {
            CCompartment cCompartment = list2[j];
            // Only successful matches write a database id back to the XML. Unmatched XML
            // compartments keep their old id.
            if (cCompartment != null && !cCompartment.IsC_OIDNull())
            {
                SetXMLCompartmentCSISId(list[j], cCompartment.C_OID);
            }
        }
        // The log is overwritten on each run, not appended.
        using (StreamWriter streamWriter = new StreamWriter(Path.Combine(_logDirectory, "CompartmentLog.txt"), append: false))
        {
            string value = "Genie compartment".PadRight(60, ' ');
            string value2 = "Nauticus Hull compartment";
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            streamWriter.WriteLine(value + value2);
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            for (int k = 0; k < list.Count; k++)
            {
                double num = 0.0;
                double num2 = 0.0;
                double num3 = 0.0;
                CompartmentType compartmentType = list[k];
                value = GetXMLCompartmentName(compartmentType);
                // An unnamed XML compartment is listed by its point in tank, converted back to XML
                // coordinates. Log lines can then be traced to the model file.
                if (value.Length == 0)
                {
                    GetXMLCompartmentPointInTank(compartmentType, ref num, ref num2, ref num3);
                    num = xGLOBALtoXML(num);
                    num2 = yGLOBALtoXML(num2);
                    num3 = zGLOBALtoXML(num3);
                    value = "(" + num.ToString("F03") + ", " + num2.ToString("F03") + ", " + num3.ToString("F03") + ")";
                }
                value = value.PadRight(60, ' ');
                CCompartment cCompartment2 = list2[k];
                value2 = ((cCompartment2 != null) ? cCompartment2.mName : "No mapping found!");
                streamWriter.WriteLine(value + value2);
            }

            value = "Genie compartment";
            value2 = "Nauticus Hull compartment".PadRight(30, ' ');
            streamWriter.WriteLine("");
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            streamWriter.WriteLine(value2 + value);
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            double num4 = 9.999E+100;
            double num5 = -9.999E+100;
            // The x extent of all XML compartments bounds the second table. Only database
            // compartments overlapping the modelled length by more than 0.5 are listed.
            foreach (CompartmentType item in list)
            {
                Vector pmin = new Vector();
                Vector pmax = new Vector();
                GetXMLCompartmentBoundingBox(item, pmin, pmax);
                num4 = Math.Min(num4, pmin.x);
                num5 = Math.Max(num5, pmax.x);
            }
            List<CCompartment> list4 = new List<CCompartment>();
            // The list is reloaded because the matching steps removed every mapped compartment
            // from it.
            list3.Clear();
            GetCSISCompartments(list3);
            foreach (CCompartment item2 in list3)
            {
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                GetCSISCompartmentBoundingBox(item2, pmin2, pmax2);
                if (GetOverlapLength(num4, num5, pmin2.x, pmax2.x) > 0.5)
                {
                    list4.Add(item2);
                }
            }
            foreach (CCompartment item3 in list4)
            {
                value2 = GetCSISCompartmentName(item3).PadRight(30, ' ');
                CompartmentType xMLCompartment = GetXMLCompartment(item3);
                value = ((xMLCompartment == null) ? "No mapping found!" : GetXMLCompartmentName(xMLCompartment));
                streamWriter.WriteLine(value2 + value);
            }
        }
        if (showResult)
        {
            CompartmentMappingDlg compartmentMappingDlg = new CompartmentMappingDlg();
            for (int l = 0; l < list.Count; l++)
            {
                CompartmentType xmlComp = list[l];
                CCompartment cCompartment3 = list2[l];
                if (xmlComp != null && cCompartment3 == null)
                {
                    string xMLCompartmentName = GetXMLCompartmentName(xmlComp);
                    compartmentMappingDlg.AddNotMappedCompartment(xMLCompartmentName);
                }
                else if (xmlComp != null)
                {
                    string xMLCompartmentName2 = GetXMLCompartmentName(xmlComp);
                    string mName = cCompartment3.mName;
                    compartmentMappingDlg.AddMappedCompartments(xMLCompartmentName2, mName);
                }
            }
            // Cancelling the dialog returns false. The XML ids have already been written above
            // either way.
            if (compartmentMappingDlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
        }
        return true;
    }

    private void MapCompartmentsByPointInTank(List<CompartmentType> xmlCompartments, List<CCompartment> csisCompartments, List<CCompartment> csisAllComps)
    {
        double num = 0.1;
        for (int i = 0; i < csisCompartments.Count; i++)
        {
            if (csisCompartments[i] != null)
            {
                continue;
            }
            CompartmentType compartmentType = xmlCompartments[i];
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            GetXMLCompartmentPointInTank(compartmentType, ref x, ref y, ref z);
            bool flag = false;
            for (int j = 0; j < csisAllComps.Count && !flag; j++)
            {
                CCompartment cCompartment = csisAllComps[j];
                int num2 = GetCSISCompartmentPointsInTank(cCompartment);
                for (int k = 0; k < num2 && !flag; k++)
                {
                    double x2 = 0.0;
                    double y2 = 0.0;
                    double z2 = 0.0;
                    GetCSISCompartmentPointInTank(cCompartment, k, ref x2, ref y2, ref z2);
                    // A match needs a point in tank within 0.1 of the XML point in tank. The first
                    // database compartment found wins.
                    if (Math.Sqrt(Math.Pow(x - x2, 2.0) + Math.Pow(y - y2, 2.0) + Math.Pow(z - z2, 2.0)) < num)
                    {
                        flag = true;
                        csisCompartments[i] = cCompartment;
                        // Removing at j is safe because the flag ends both inner loops at once.
                        csisAllComps.RemoveAt(j);
                    }
                }
            }
        }
    }

    private void MapCompartmentsByBoundingBoxVolume(List<CompartmentType> xmlCompartments, List<CCompartment> csisCompartments, List<CCompartment> csisAllComps)
    {
        for (int i = 0; i < csisCompartments.Count; i++)
        {
            if (csisCompartments[i] != null)
            {
                continue;
            }
            CompartmentType xmlComp = xmlCompartments[i];
            double xMLCompartmentBoundingBoxVolume = GetXMLCompartmentBoundingBoxVolume(xmlComp);
            if (!(xMLCompartmentBoundingBoxVolume > 0.0))
            {
                continue;
            }
            double xmin = 0.0;
            double ymin = 0.0;
            double zmin = 0.0;
            double xmax = 0.0;
            double ymax = 0.0;
            double zmax = 0.0;
            GetXMLCompartmentBoundingBox(xmlComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
            CCompartment cCompartment = null;
            double num = 0.0;
            for (int j = 0; j < csisAllComps.Count; j++)
            {
                CCompartment cCompartment2 = csisAllComps[j];
                double cSISCompartmentMaxBoundingBoxVolume = GetCSISCompartmentMaxBoundingBoxVolume(cCompartment2);
                if (!(cSISCompartmentMaxBoundingBoxVolume > 0.0))
                {
                    continue;
                }
                double num2 = 0.0;
                if (cSISCompartmentMaxBoundingBoxVolume > xMLCompartmentBoundingBoxVolume)
                {
                    // The ratio of the smaller to the larger box volume must exceed 0.8 before
                    // overlap is checked.
                    num2 = xMLCompartmentBoundingBoxVolume / cSISCompartmentMaxBoundingBoxVolume;
                }
                else
                {
                    num2 = cSISCompartmentMaxBoundingBoxVolume / xMLCompartmentBoundingBoxVolume;
                }
                if (!(num2 > 0.8))
                {
                    continue;
                }
                double xmin2 = 0.0;
                double ymin2 = 0.0;
                double zmin2 = 0.0;
                double xmax2 = 0.0;
                double ymax2 = 0.0;
                double zmax2 = 0.0;
                GetCSISCompartmentMaxBoundingBox(cCompartment2, ref xmin2, ref ymin2, ref zmin2, ref xmax2, ref ymax2, ref zmax2);
                double overlapLength = GetOverlapLength(xmax, xmin, xmax2, xmin2);
                double overlapLength2 = GetOverlapLength(ymax, ymin, ymax2, ymin2);
                double overlapLength3 = GetOverlapLength(zmax, zmin, zmax2, zmin2);
                double num3 = overlapLength * overlapLength2 * overlapLength3;
                double num4 = num3 / xMLCompartmentBoundingBoxVolume;
                double num5 = num3 / cSISCompartmentMaxBoundingBoxVolume;
                // The score is the overlap volume as a fraction of the larger of the two boxes
                // (the min of both fractions). It is 1 only for identical boxes.
                double num6 = Math.Min(num4, num5);
                if (num6 > num)
                {
                    cCompartment = cCompartment2;
                    num = num6;
                }
            }
            // The best candidate is accepted only above 0.8, so a poor best match stays unmapped.
            if (cCompartment != null && num > 0.8)
            {
                csisCompartments[i] = cCompartment;
                csisAllComps.Remove(cCompartment);
            }
        }
    }

    private void MapCompartmentsByBoundingBoxAreaYZ(List<CompartmentType> xmlCompartments, List<CCompartment> csisCompartments, List<CCompartment> csisAllComps)
    {
        for (int i = 0; i < csisCompartments.Count; i++)
        {
            if (csisCompartments[i] != null)
            {
                continue;
            }
            CompartmentType xmlComp = xmlCompartments[i];
            double xmin = 0.0;
            double ymin = 0.0;
            double zmin = 0.0;
            double xmax = 0.0;
            double ymax = 0.0;
            double zmax = 0.0;
            GetXMLCompartmentBoundingBox(xmlComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
            // This step uses only the y-z section area, for compartments whose length differs
            // between the two models.
            double num = (ymax - ymin) * (zmax - zmin);
            if (!(num > 0.0))
            {
                continue;
            }
            CCompartment cCompartment = null;
            double num2 = 0.0;
            for (int j = 0; j < csisAllComps.Count; j++)
            {
                CCompartment cCompartment2 = csisAllComps[j];
                double xmin2 = 0.0;
                double ymin2 = 0.0;
                double zmin2 = 0.0;
                double xmax2 = 0.0;
                double ymax2 = 0.0;
                double zmax2 = 0.0;
                GetCSISCompartmentMaxBoundingBox(cCompartment2, ref xmin2, ref ymin2, ref zmin2, ref xmax2, ref ymax2, ref zmax2);
                double num3 = (ymax2 - ymin2) * (zmax2 - zmin2);
                if (!(num3 > 0.0))
                {
                    continue;
                }
                double num4 = 0.0;
                if (num3 > num)
                {
                    num4 = num / num3;
                }
                else
                {
                    num4 = num3 / num;
                }
                if (!(num4 > 0.9))
                {
                    continue;
                }
                double overlapLength = GetOverlapLength(xmax, xmin, xmax2, xmin2);
                double overlapLength2 = GetOverlapLength(ymax, ymin, ymax2, ymin2);
                double overlapLength3 = GetOverlapLength(zmax, zmin, zmax2, zmin2);
                // The x overlap must still cover more than 75 % of the XML length. Otherwise only
                // the section would be compared, and a compartment in another hold with the same
                // section would match.
                if (overlapLength > 0.0 && xmax - xmin > 0.0 && overlapLength / (xmax - xmin) > 0.75)
                {
                    double num5 = overlapLength2 * overlapLength3;
                    double num6 = num5 / num;
                    double num7 = num5 / num3;
                    double num8 = Math.Min(num6, num7);
                    if (num8 > num2)
                    {
                        cCompartment = cCompartment2;
                        num2 = num8;
                    }
                }
            }
            // The section threshold is 0.9, stricter than the 0.8 volume threshold.
            if (cCompartment != null && num2 > 0.9)
            {
                csisCompartments[i] = cCompartment;
                csisAllComps.Remove(cCompartment);
            }
        }
    }

    public CCompartment MapCrossSectionCompartmentToCSISCompartment(MCompartment csCompartment, double xPos, List<CCompartment> csisCompartments)
    {
        if (csCompartment == null)
        {
            return null;
        }
        if (csisCompartments == null)
        {
            return null;
        }
        if (csisCompartments.Count <= 0)
        {
            return null;
        }
        double miny = 0.0;
        double num = 0.0;
        double minz = 0.0;
        double maxz = 0.0;
        GetCSCompartmentBoundingBox(csCompartment, ref miny, ref minz, ref num, ref maxz);
        double num2 = (num - miny) * (maxz - minz);
        if (num2 <= 0.0)
        {
            return null;
        }
        CCompartment cCompartment = null;
        double num3 = 0.0;
        foreach (CCompartment csisCompartment in csisCompartments)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisCompartment, pmin, pmax);
            // Only database compartments whose x range contains the section position are
            // considered.
            if (xPos < pmin.x || xPos > pmax.x)
            {
                continue;
            }
            double num4 = (pmax.y - pmin.y) * (pmax.z - pmin.z);
            if (!(num4 > 0.0))
            {
                continue;
            }
            double num5 = 0.0;
            if (num4 > num2)
            {
                num5 = num2 / num4;
            }
            else
            {
                num5 = num4 / num2;
            }
            // Section areas must agree within a factor of 0.85.
            if (!(num5 > 0.85))
            {
                continue;
            }
            double num6 = GetOverlapLength(num, miny, pmax.y, pmin.y);
            double num7 = GetOverlapLength(maxz, minz, pmax.z, pmin.z);
            double num8 = num6 * num7;
            double num9 = num8 / num2;
            double num10 = num8 / num4;
            double num11 = Math.Min(num9, num10);
            if (num11 > num3)
            {
                cCompartment = csisCompartment;
                num3 = num11;
            }
        }
        CCompartment result = null;
        // The best overlap score must exceed 0.85, or null is returned.
        if (cCompartment != null && num3 > 0.85)
        {
            result = cCompartment;
        }
        return result;
    }

    public MCompartment MapCSISCompartmentToCrossSectionCompartment(CCompartment csisCompartment)
    {
        if (csisCompartment == null)
        {
            return null;
        }
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetCSISCompartmentBoundingBox(csisCompartment, pmin, pmax);
        double xPos = (pmin.x + pmax.x) / 2.0;
        MCrossSection crossSectionAtX = crossSecCmd.GetCrossSectionAtX(xPos);
        if (crossSectionAtX == null)
        {
            return null;
        }
        MCompartment result = null;
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list);
        for (int i = 0; i < crossSectionAtX.Compartments.Count && result == null; i++)
        {
            MCompartment mCompartment = crossSectionAtX.Compartments[i];
            // Each cross-section compartment is mapped back, and the one landing on the requested
            // compartment is returned. The mapping rules then match in both directions.
            CCompartment cCompartment = MapCrossSectionCompartmentToCSISCompartment(mCompartment, xPos, list);
            if (cCompartment == csisCompartment)
            {
                result = mCompartment;
            }
        }
        return result;
    }

    public static bool isXMLCompartmentInArray(CompartmentType xmlComp, List<CompartmentType> array)
    {
        if (xmlComp == null)
        {
            return false;
        }
        if (xmlComp.Node == null)
        {
            return false;
        }
        if (array == null)
        {
            return false;
        }
        bool result = false;
        for (int i = 0; i < array.Count && !result; i++)
        {
            CompartmentType compartmentType = array[i];
            if (compartmentType != null && compartmentType.Node != null)
            {
                // Compares XML nodes by reference, so two wrappers of the same node count as
                // equal.
                result = compartmentType.Node == xmlComp.Node;
            }
        }
        return result;
    }

    public void UpdateXMLCompartmentsName(bool useCSISNames)
    {
        if (_GRAPIRoot == null || _GRAPIRoot.System2 == null || _GRAPIRoot.System2.Count <= 0)
        {
            return;
        }
        List<CompartmentType> list = new List<CompartmentType>();
        GetXMLCompartments(list);
        foreach (CompartmentType item in list)
        {
            bool flag = true;
            if (useCSISNames)
            {
                CCompartment cSISCompartment = GetCSISCompartment(item);
                if (cSISCompartment != null)
                {
                    string cSISCompartmentName = GetCSISCompartmentName(cSISCompartment);
                    SetXMLCompartmentName(item, GetValidGenieName(cSISCompartmentName));
                    SetXMLCompartmentUpdateName(item, update: true);
                    flag = false;
                }
            }
            // Compartments not renamed from the database lose their UpdateName flag, so it marks
            // only names set on this run.
            if (flag && item.UpdateName.Exists())
            {
                item.UpdateName.Remove();
            }
        }
    }

    /// <summary>
    /// Hold numbers are read only when the empty-holds option is set.
    /// </summary>
    public void GetEmptyHolds(List<int> emptyHolds)
    {
        if (emptyHolds == null)
        {
            return;
        }
        if (_csisShip == null || _csisShip.ShipData == null || _csisShip.ShipData.CVesselClassNotationsAttr == null)
        {
            return;
        }
        if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsOptNull() && _csisShip.ShipData.CVesselClassNotationsAttr.mEmptyHoldsOpt && !_csisShip.ShipData.CVesselClassNotationsAttr.IsmEmptyHoldsNull())
        {
            string mEmptyHolds = _csisShip.ShipData.CVesselClassNotationsAttr.mEmptyHolds;
            if (mEmptyHolds.Length > 0)
            {
                // "OR" and "AND" become separators after upper-casing. For example, "1 and 3"
                // becomes "1 , 3", which gives holds 1 and 3.
                mEmptyHolds = mEmptyHolds.ToUpper();
                mEmptyHolds = mEmptyHolds.Replace("OR", ",");
                mEmptyHolds = mEmptyHolds.Replace("AND", ",");
                GetHoldsFromString(mEmptyHolds, emptyHolds);
            }
        }
    }

    public void GetHoldsAssignedAsBallastHoldsHarbour(List<int> ballastHolds)
    {
        if (ballastHolds == null)
        {
            return;
        }
        if (_csisShip == null || _csisShip.ShipData == null || _csisShip.ShipData.CVesselClassNotationsAttr == null)
        {
            return;
        }
        if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsHarbourNull())
        {
            string mWaterBallastHoldsHarbour = _csisShip.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsHarbour;
            GetHoldsFromString(mWaterBallastHoldsHarbour, ballastHolds);
        }
    }

    public void GetHoldsAssignedAsBallastHoldsSeagoing(List<int> ballastHolds)
    {
        if (ballastHolds == null)
        {
            return;
        }
        if (_csisShip == null || _csisShip.ShipData == null || _csisShip.ShipData.CVesselClassNotationsAttr == null)
        {
            return;
        }
        if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull())
        {
            string mWaterBallastHoldsSea = _csisShip.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea;
            GetHoldsFromString(mWaterBallastHoldsSea, ballastHolds);
        }
    }

    protected void GetHoldsFromString(string holdsString, List<int> holdNos)
    {
        // An empty string adds nothing.
        if (holdsString.Length <= 0)
        {
            return;
        }
        if (holdNos == null)
        {
            return;
        }
        char[] separator = new char[1] { ',' };
        string[] array = holdsString.Split(separator);
        if (array == null || array.Length == 0)
        {
            return;
        }
        for (int i = 0; i < array.Length; i++)
        {
            string text = "";
            string text2 = array[i];
            // Only digits are kept from each part. For example, "No.4" gives 4, and parts without
            // digits are dropped.
            for (int j = 0; j < text2.Length; j++)
            {
                char c = text2[j];
                if (c >= '0' && c <= '9')
                {
                    text += c;
                }
            }
            if (text.Length > 0)
            {
                int item = Convert.ToInt32(text);
                holdNos.Add(item);
            }
        }
    }

    public virtual CargoRegionEnum GetCargoRegion(int holdNo)
    {
        return CargoRegionEnum.Undefined;
    }

    public virtual CargoRegionEnum GetCargoRegion(double x)
    {
        return CargoRegionEnum.Undefined;
    }

    public void GetCSISCargoHoldCompartments(int midHoldNo, List<int> compartmentTypes, List<CCompartment> cargoHoldCompartments)
    {
        if (_csisShip == null)
        {
            return;
        }
        if (compartmentTypes == null)
        {
            return;
        }
        if (cargoHoldCompartments == null)
        {
            return;
        }
        List<CCompartment> list = new List<CCompartment>();
        foreach (int compartmentType in compartmentTypes)
        {
            GetCSISCompartments(list, compartmentType);
        }
        List<int> list2 = new List<int>();
        // This covers the middle hold and one hold on each side, the three-hold stretch of the
        // model.
        list2.Add(midHoldNo + 1);
        list2.Add(midHoldNo);
        list2.Add(midHoldNo - 1);
        for (int i = 0; i < list.Count; i++)
        {
            CCompartment cCompartment = list[i];
            if (cCompartment != null)
            {
                int cSISCompartmentHoldNo = GetCSISCompartmentHoldNo(cCompartment);
                if (list2.IndexOf(cSISCompartmentHoldNo) >= 0)
                {
                    cargoHoldCompartments.Add(cCompartment);
                }
            }
        }
        // The selected holds are sorted by box centre x, aft to forward.
        for (int j = 0; j < cargoHoldCompartments.Count - 1; j++)
        {
            for (int k = j + 1; k < cargoHoldCompartments.Count; k++)
            {
                CCompartment cCompartment2 = cargoHoldCompartments[j];
                CCompartment cCompartment3 = cargoHoldCompartments[k];
                Vector pmin = new Vector();
                Vector pmax = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment2, pmin, pmax);
                double num = (pmin.x + pmax.x) / 2.0;
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment3, pmin2, pmax2);
                if ((pmin2.x + pmax2.x) / 2.0 < num)
                {
                    cargoHoldCompartments[j] = cCompartment3;
                    cargoHoldCompartments[k] = cCompartment2;
                }
            }
        }
    }

    public bool GetContainerHoldCompartments(int midHoldNo, List<CCompartment> containerHoldCompartments, ref string message)
    {
        if (containerHoldCompartments == null)
        {
            return false;
        }
        bool result = true;
        List<int> list = new List<int>();
        list.Add(12);
        GetCSISCargoHoldCompartments(midHoldNo, list, containerHoldCompartments);
        // Fewer than three container holds in the three-hold stretch fails. The message names the
        // hold range.
        if (containerHoldCompartments.Count < 3)
        {
            int num = midHoldNo + 1;
            int num2 = midHoldNo - 1;
            message = ((containerHoldCompartments.Count != 0) ? ("Only " + Convert.ToString(containerHoldCompartments.Count)) : "No");
            message = message + " compartments of type \"Cellular container hold\" were found in the area Hold " + num.ToString() + " to Hold " + num2.ToString() + "\n\n";
            message += "Was not able to create standard loading conditions\n\n";
            message += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Collects the container holds from aftHoldNo to fwdHoldNo inclusive, aft to forward. The
    /// message is appended to and must not be null.
    /// </summary>
    public bool GetContainerHoldCompartments(int aftHoldNo, int fwdHoldNo, List<CCompartment> containerHoldCompartments, ref string message)
    {
        if (containerHoldCompartments == null)
        {
            return false;
        }
        bool result = true;
        List<CCompartment> list2 = new List<CCompartment>();
        GetCSISCompartments(list2, 12);
        CCompartment cCompartment = null;
        CCompartment cCompartment2 = null;
        for (int i = 0; i < list2.Count; i++)
        {
            CCompartment cCompartment3 = list2[i];
            if (GetCSISCompartmentHoldNo(cCompartment3) == aftHoldNo)
            {
                cCompartment = cCompartment3;
            }
            if (GetCSISCompartmentHoldNo(cCompartment3) == fwdHoldNo)
            {
                cCompartment2 = cCompartment3;
            }
        }
        if (cCompartment == null || cCompartment2 == null)
        {
            if (cCompartment == null)
            {
                message = "Aftmost container hold (hold no" + aftHoldNo.ToString() + ") was not found";
            }
            if (cCompartment2 == null)
            {
                if (message.Length > 0)
                {
                    message += "\n";
                }
                message = message + "Foremostmost container hold (hold no" + fwdHoldNo.ToString() + ") was not found";
            }
            message += "\n\nPlease check compartment type and hold no for the container holds.";
            return false;
        }
        double num = 0.0;
        double num2 = 0.0;
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetCSISCompartmentBoundingBox(cCompartment, pmin, pmax);
        num = pmax.x;
        GetCSISCompartmentBoundingBox(cCompartment2, pmin, pmax);
        num2 = pmin.x;
        // The aft hold's aft end and the forward hold's forward start are ordered, so hold numbers
        // given in either direction still bound the range.
        if (num > num2)
        {
            double num3 = num;
            num = num2;
            num2 = num3;
        }
        containerHoldCompartments.Add(cCompartment);
        for (int j = 0; j < list2.Count; j++)
        {
            CCompartment cCompartment4 = list2[j];
            GetCSISCompartmentBoundingBox(cCompartment4, pmin, pmax);
            double num4 = (pmin.x + pmax.x) / 2.0;
            // Only holds whose centre lies strictly between the two end holds are added between
            // them. The end holds are always added once.
            if (num4 > num && num4 < num2)
            {
                containerHoldCompartments.Add(cCompartment4);
            }
        }
        containerHoldCompartments.Add(cCompartment2);
        // A final sort by centre x puts the list in aft-to-forward order.
        for (int k = 0; k < containerHoldCompartments.Count - 1; k++)
        {
            for (int l = k + 1; l < containerHoldCompartments.Count; l++)
            {
                CCompartment cCompartment5 = containerHoldCompartments[k];
                CCompartment cCompartment6 = containerHoldCompartments[l];
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment5, pmin2, pmax2);
                double num5 = (pmin2.x + pmax2.x) / 2.0;
                Vector pmin3 = new Vector();
                Vector pmax3 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment6, pmin3, pmax3);
                if ((pmin3.x + pmax3.x) / 2.0 < num5)
                {
                    containerHoldCompartments[k] = cCompartment6;
                    containerHoldCompartments[l] = cCompartment5;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Splits ballast compartments into double bottom, top wing and double side groups.
    /// </summary>
    public void GetCSISBallastCompartments(List<CCompartment> doubleBottomCompartments, List<CCompartment> topWingCompartments, List<CCompartment> doubleSideCompartments)
    {
        if (doubleBottomCompartments == null || topWingCompartments == null || doubleSideCompartments == null)
        {
            return;
        }
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list);
        List<int> list2 = new List<int>();
        list2.Add(1);
        list2.Add(4);
        for (int i = 0; i < list.Count; i++)
        {
            CCompartment cCompartment = list[i];
            bool flag = false;
            int cSISCompartmentCSRType = GetCSISCompartmentCSRType(cCompartment);
            // Only compartments of CSR type 1 or 4 with a nonzero box volume are kept as ballast
            // candidates.
            if (GetCSISCompartmentBoundingBoxVolume(cCompartment) > 0.0)
            {
                flag = list2.Contains(cSISCompartmentCSRType);
            }
            if (!flag)
            {
                list.RemoveAt(i);
                // The index steps back after removal so that the next item is not skipped.
                i--;
            }
        }
        // A compartment that is neither double bottom nor top wing falls into the double-side
        // list.
        GetCSISDoubleBottomTanks(list, doubleBottomCompartments);
        GetCSISTopWingTanks(list, topWingCompartments);
        for (int j = 0; j < list.Count; j++)
        {
            CCompartment cCompartment2 = list[j];
            if (!doubleBottomCompartments.Contains(cCompartment2) && !topWingCompartments.Contains(cCompartment2))
            {
                doubleSideCompartments.Add(cCompartment2);
            }
        }
    }

    private void GetCSISDoubleBottomTanks(List<CCompartment> csisCompartments, List<CCompartment> doubleBottomTanks)
    {
        if (csisCompartments == null || doubleBottomTanks == null)
        {
            return;
        }
        double num = 0.1;
        for (int i = 0; i < csisCompartments.Count; i++)
        {
            CCompartment cCompartment = csisCompartments[i];
            if (cCompartment == null)
            {
                continue;
            }
            double xmin = 0.0;
            double ymin = 0.0;
            double zmin = 0.0;
            double xmax = 0.0;
            double ymax = 0.0;
            double zmax = 0.0;
            GetCSISCompartmentBoundingBox(cCompartment, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
            // A double bottom tank starts within 0.1 of the baseline and overlaps the inner bottom
            // breadth in y by more than 0.1.
            if (zmin < num)
            {
                double xPos = (xmin + xmax) / 2.0;
                MCrossSection crossSectionAtX = crossSecCmd.GetCrossSectionAtX(xPos);
                if (crossSectionAtX != null)
                {
                    double num2 = crossSecCmd.GetCrossSectionInnerBottomBreadth(crossSectionAtX);
                    double segMin = num2 / 2.0;
                    double segMax = (0.0 - num2) / 2.0;
                    if (GetOverlapLength(ymax, ymin, segMin, segMax) > num)
                    {
                        doubleBottomTanks.Add(cCompartment);
                    }
                }
            }
        }
    }

    private void GetCSISTopWingTanks(List<CCompartment> csisCompartments, List<CCompartment> topWingTanks)
    {
        if (csisCompartments == null || topWingTanks == null)
        {
            return;
        }
        double num = 0.1;
        for (int i = 0; i < csisCompartments.Count; i++)
        {
            CCompartment cCompartment = csisCompartments[i];
            if (cCompartment == null)
            {
                continue;
            }
            double xmin = 0.0;
            double ymin = 0.0;
            double zmin = 0.0;
            double xmax = 0.0;
            double ymax = 0.0;
            double zmax = 0.0;
            GetCSISCompartmentBoundingBox(cCompartment, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
            double num2 = Math.Max(Math.Abs(ymin), Math.Abs(ymax));
            // A top wing tank reaches within 0.1 of depth D and extends beyond B/2 − 1.0 from the
            // centreline.
            if (zmax > Ship.MainDimensions.D - num && num2 > Ship.MainDimensions.B / 2.0 - 10.0 * num)
            {
                topWingTanks.Add(cCompartment);
            }
        }
    }

    /// <summary>
    /// Fuel compartments lying in y within the inner sides across the hold range, with the nearest
    /// container bay.
    /// </summary>
    public void GetCsisFuelOilAndFuelGasCompartmentsBetweenHolds(List<CCompartment> containerHolds, List<CCompartment> fuelOilCompartments, out CContainerBay containerBay)
    {
        containerBay = null;
        if (containerHolds == null)
        {
            return;
        }
        if (containerHolds.Count < 2)
        {
            return;
        }
        if (fuelOilCompartments == null)
        {
            return;
        }
        CCompartment cCompartment = containerHolds[0];
        CCompartment cCompartment2 = containerHolds[containerHolds.Count - 1];
        Vector pmax = new Vector();
        Vector pmax2 = new Vector();
        Vector pmin = new Vector();
        GetCSISCompartmentBoundingBox(cCompartment, pmin, pmax);
        GetCSISCompartmentBoundingBox(cCompartment2, pmax2, pmin);
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list, 16);
        GetCSISCompartments(list, 24);
        GetCSISCompartments(list, 4);
        foreach (CCompartment item in list)
        {
            Vector pmin2 = new Vector();
            Vector pmax3 = new Vector();
            GetCSISCompartmentBoundingBox(item, pmin2, pmax3);
            double num = (pmin2.x + pmax3.x) / 2.0;
            double hLSectionHoldLength = pmax3.x - pmin2.x;
            // The required x overlap with the hold range is 2.0, or just under the compartment's
            // own length if that is shorter.
            double num2 = Math.Min(2.0, hLSectionHoldLength - 0.01);
            if (!(GetOverlapLength(pmax.x, pmax2.x, pmin2.x, pmax3.x) > num2))
            {
                continue;
            }
            // The inner side half breadth sets the y limit. If it cannot be found (≤ 0), the limit
            // falls back to half the ship breadth, plus 0.1.
            double num3 = crossSecCmd.GetCrossSectionInnerSideY(num) + 0.1;
            if (!(num3 > 0.1))
            {
                num3 = crossSecCmd.ShipHM.MainDimensions.B / 2.0 + 0.1;
            }
            if (!(pmin2.y > 0.0 - num3) || !(pmax3.y < num3))
            {
                continue;
            }
            double num4 = crossSecCmd.GetCrossSectionInnerBottomHeight(num, 0.0) - 0.1;
            double num5 = pmax.z + 0.1;
            if ((pmin2.z > num4 && pmax3.z < num5) || num4 > 10.0)
            {
                fuelOilCompartments.Add(item);
            }
        }

        // The found tanks are sorted by centre y, starboard (largest y) first.
        for (int k = 0; k < fuelOilCompartments.Count - 1; k++)
        {
            for (int l = k + 1; l < fuelOilCompartments.Count; l++)
            {
                CCompartment cCompartment3 = fuelOilCompartments[k];
                Vector pmax4 = new Vector();
                Vector pmax5 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment3, pmax4, pmax5);
                double num6 = (pmax4.y + pmax5.y) / 2.0;
                CCompartment cCompartment4 = fuelOilCompartments[l];
                Vector pmax6 = new Vector();
                Vector pmax7 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment4, pmax6, pmax7);
                if ((pmax6.y + pmax7.y) / 2.0 > num6)
                {
                    fuelOilCompartments[k] = cCompartment4;
                    fuelOilCompartments[l] = cCompartment3;
                }
            }
        }
        if (fuelOilCompartments.Count > 0)
        {
            double num7 = 9.999E+100;
            double num8 = -9.999E+100;
            foreach (CCompartment item2 in fuelOilCompartments)
            {
                Vector pmin3 = new Vector();
                Vector pmin4 = new Vector();
                GetCSISCompartmentBoundingBox(item2, pmin3, pmin4);
                num7 = Math.Min(num7, pmin3.x);
                num8 = Math.Max(num8, pmin4.x);
            }
            // The container bay closest to the middle of the fuel tanks' x range is returned. Only
            // the inner holds, without the first and last, are searched.
            double num9 = (num7 + num8) / 2.0;
            double num10 = 9.999E+100;
            List<CContainerBay> list2 = new List<CContainerBay>();
            for (int m = 1; m < containerHolds.Count - 1; m++)
            {
                GetCSISCompartmentContainerBays(containerHolds[m], list2);
                foreach (CContainerBay item3 in list2)
                {
                    double num11 = Math.Abs(num9 - (GetCSISContainerBayXAft(item3) + GetCSISContainerBayXFwd(item3)) / 2.0);
                    if (num11 < num10)
                    {
                        containerBay = item3;
                        num10 = num11;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fuel tanks under one container hold, starboard first, with the bay nearest their centre.
    /// </summary>
    public void GetCSISFuelOilCompartmentsInHold(CCompartment containerHold, List<CCompartment> fuelOilCompartments, out CContainerBay containerBay)
    {
        containerBay = null;
        if (containerHold == null)
        {
            return;
        }
        if (fuelOilCompartments == null)
        {
            return;
        }
        Vector holdMin = new Vector();
        Vector holdMax = new Vector();
        GetCSISCompartmentBoundingBox(containerHold, holdMin, holdMax);
        double num = holdMax.x - holdMin.x;
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list);
        foreach (CCompartment item in list)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(item, pmin, pmax);
            double num2 = (pmin.x + pmax.x) / 2.0;
            // The tank must overlap more than 40 % of the hold length.
            if (!(GetOverlapLength(holdMin.x, holdMax.x, pmin.x, pmax.x) > 0.4 * num))
            {
                continue;
            }
            double num3 = crossSecCmd.GetCrossSectionInnerSideY(num2) + 0.1;
            if (pmin.y > 0.0 - num3 && pmax.y < num3)
            {
                double num4 = crossSecCmd.GetCrossSectionInnerBottomHeight(num2, 0.0) - 0.1;
                double num5 = crossSecCmd.GetCrossSectionHoldBottomHeight(num2, 0.0) + 0.1;
                // The tank must lie between the inner bottom and the hold bottom, within 0.1, so
                // it sits below the hold floor.
                if (pmin.z > num4 && pmax.z < num5)
                {
                    fuelOilCompartments.Add(item);
                }
            }
        }
        for (int i = 0; i < fuelOilCompartments.Count - 1; i++)
        {
            for (int j = i + 1; j < fuelOilCompartments.Count; j++)
            {
                CCompartment cCompartment = fuelOilCompartments[i];
                Vector pmax3 = new Vector();
                Vector pmax4 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment, pmax3, pmax4);
                double num6 = (pmax3.y + pmax4.y) / 2.0;
                CCompartment cCompartment2 = fuelOilCompartments[j];
                Vector pmax5 = new Vector();
                Vector pmax6 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment2, pmax5, pmax6);
                if ((pmax5.y + pmax6.y) / 2.0 > num6)
                {
                    fuelOilCompartments[i] = cCompartment2;
                    fuelOilCompartments[j] = cCompartment;
                }
            }
        }
        if (fuelOilCompartments.Count > 0)
        {
            double num7 = 9.999E+100;
            double num8 = -9.999E+100;
            foreach (CCompartment item2 in fuelOilCompartments)
            {
                Vector pmin2 = new Vector();
                Vector pmin3 = new Vector();
                GetCSISCompartmentBoundingBox(item2, pmin2, pmin3);
                num7 = Math.Min(num7, pmin2.x);
                num8 = Math.Max(num8, pmin3.x);
            }
            double num9 = (num7 + num8) / 2.0;
            double num10 = 9.999E+100;
            List<CContainerBay> list2 = new List<CContainerBay>();
            GetCSISCompartmentContainerBays(containerHold, list2);
            foreach (CContainerBay item3 in list2)
            {
                double num11 = Math.Abs(num9 - (GetCSISContainerBayXAft(item3) + GetCSISContainerBayXFwd(item3)) / 2.0);
                if (num11 < num10)
                {
                    containerBay = item3;
                    num10 = num11;
                }
            }
        }
    }

    public void GetCSISFuelOilCompartmentsInHold(int holdNo, List<CCompartment> fuelOilCompartments, out CContainerBay containerBay)
    {
        containerBay = null;
        if (fuelOilCompartments == null)
        {
            return;
        }
        List<CCompartment> list = new List<CCompartment>();
        List<CCompartment> list2 = new List<CCompartment>();
        GetCSISCompartments(list, 12);
        for (int i = 0; i < list.Count; i++)
        {
            if (GetCSISCompartmentHoldNo(list[i]) == holdNo)
            {
                list2.Add(list[i]);
            }
        }
        // The holds with the given number are searched in turn, and the search stops at the first
        // one that yields any fuel tanks.
        for (int j = 0; j < list2.Count && fuelOilCompartments.Count <= 0; j++)
        {
            GetCSISFuelOilCompartmentsInHold(list2[j], fuelOilCompartments, out containerBay);
        }
    }

    public virtual int GetCSISTankHoldNoAtX(double x)
    {
        return 0;
    }

    public CCompartment GetContainerHoldBelowHatchCoverArr(CHatchCoverArr hatchCoverArr)
    {
        if (hatchCoverArr == null)
        {
            return null;
        }
        double hatchCoverArrangementXAft = FEMCommands_HatchCovers.GetHatchCoverArrangementXAft(hatchCoverArr);
        double hatchCoverArrangementXFwd = FEMCommands_HatchCovers.GetHatchCoverArrangementXFwd(hatchCoverArr);
        return GetContainerHoldBelowHatchCoverArr(hatchCoverArrangementXAft, hatchCoverArrangementXFwd);
    }

    public CCompartment GetContainerHoldBelowHatchCoverArr(double xAft, double xFwd)
    {
        List<CCompartment> list = new List<CCompartment>();
        GetCSISCompartments(list, 12);
        CCompartment result = null;
        double num = 0.0;
        foreach (CCompartment item in list)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(item, pmin, pmax);
            double overlapLength = GetOverlapLength(xAft, xFwd, pmin.x, pmax.x);
            // The container hold with the largest x overlap with the hatch cover arrangement wins.
            // With no overlap at all, the result is null.
            if (overlapLength > num)
            {
                result = item;
                num = overlapLength;
            }
        }
        return result;
    }

    public static void CreateMCompartmentBoundingBox(MCompartment compartment)
    {
        if (compartment == null)
        {
            return;
        }
        // A box that already exists is kept, so the symmetry change above happens only once.
        if (compartment.Bounding != null)
        {
            return;
        }
        BoundingBox boundingBox2 = null;
        foreach (MCell cell in compartment.Cells)
        {
            // A mirrored compartment with a symmetric cell, or a centreline segment carrying a
            // cutout, spans the centreline. It is switched to a symmetric compartment and no
            // longer mirrored.
            if (compartment.IsMirrorObject)
            {
                bool flag = false;
                if (cell.IsSymmetric)
                {
                    flag = true;
                }
                else
                {
                    foreach (MSegment segment in cell.Segments)
                    {
                        if (segment.Panel.Cutouts.Count > 0 && Math.Abs(segment.StartNode.Y) < 1.0 && Math.Abs(segment.EndNode.Y) < 1.0 && segment.Panel.CutOutOnSegment(segment))
                        {
                            flag = true;
                            break;
                        }
                    }
                }
                if (flag)
                {
                    compartment.SymmetricCompartment = true;
                    compartment.IsMirrorObject = false;
                }
            }
            BoundingBox boundingBox = new BoundingBox();
            cell.GetBoundingBox(ref boundingBox);
            if (boundingBox2 == null)
            {
                boundingBox2 = new BoundingBox();
            }
            if (boundingBox.MaxU > boundingBox2.MaxU)
            {
                boundingBox2.MaxU = boundingBox.MaxU;
            }
            if (boundingBox.MaxV > boundingBox2.MaxV)
            {
                boundingBox2.MaxV = boundingBox.MaxV;
            }
            if (boundingBox.MinU < boundingBox2.MinU)
            {
                boundingBox2.MinU = boundingBox.MinU;
            }
            if (boundingBox.MinV < boundingBox2.MinV)
            {
                boundingBox2.MinV = boundingBox.MinV;
            }
            compartment.Bounding = boundingBox2;
        }
    }
}
