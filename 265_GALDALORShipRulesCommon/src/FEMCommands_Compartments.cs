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
/// Takes _GRAPIRoot, _csisShip, the XML-to-global and XML-to-rule conversions, GetOverlapLength and
/// the polygon helpers from FEMCommands_Parent and reads that shared state. Neither of its own
/// caches is cleared by any member here, so cached entries reflect the XML nodes and database rows
/// as they were when first read.
/// </summary>
public class FEMCommands_Compartments : FEMCommands_Parent
{
    /// <summary>CSR compartment type of the container holds (cellular container holds).</summary>
    public const int containerHoldType = (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CellularContainerHold;

    /// <summary>
    /// Backing field for plateCmd; null until first use, and protected so subclasses can reach it.
    /// </summary>
    protected FEMCommands_Plates _plateCmd;

    private FEMCommands_CrossSections _crossSecCmd;

    private FEMCommands_TransverseBulkheads _transBhdCmd;

    /// <summary>
    /// Hatch dimensions per database compartment, filled by GetCompartmentHatcDimensions and looked
    /// up by reference equality of the row. Entries are never removed, so the first result for a
    /// compartment is the one returned for the rest of the instance's life.
    /// </summary>
    private List<HatchData> _hatchData;

    /// <summary>
    /// Geometry point lists keyed by the XmlNode reference of an XML compartment, so two
    /// CompartmentType wrappers over the same node share one entry. The stored Vector objects are
    /// the same objects handed to callers, so changing a returned point also changes the cached
    /// one.
    /// </summary>
    private Dictionary<XmlNode, List<Vector>> _compGeometryPointsDictionary;

    protected List<double> _mainTransverseBHDPositions;

    /// <summary>
    /// Returns the inherited ShipHM when it is set; otherwise builds a hull-model ship from
    /// _vesselID and stores it in _shipHM so later calls reuse it.
    /// </summary>
    public GALDALOR.Nauticus.Hull.Model.Ship Ship => ShipHM ?? (_shipHM = new GALDALOR.Nauticus.Hull.Model.Ship(_vesselID));

    /// <summary>
    /// Creates the plate helper on first access with this command as its parent; the setter lets a
    /// caller put in a helper of its own. crossSecCmd and transBhdCmd below follow the same
    /// pattern.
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

    /// <summary>
    /// Starts with no helper commands and empty caches; the helpers are built on first property
    /// access.
    /// </summary>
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
    /// Builds a sibling command over the same CSIS ship and lets Initialize take state from
    /// command; the caches are reset after that call, so this instance starts with empty caches
    /// whatever Initialize did.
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
    /// Finds the XML compartment whose CompartmentID equals the row's C_OID by a linear scan over
    /// all XML compartments, returning the first match. Null when the row, its id or a match is
    /// absent; matches exist only after ids have been written, as MapCompartments does.
    /// </summary>
    public CompartmentType GetXMLCompartment(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return null;
        }
        // An empty C_OID is rejected because unmapped XML compartments report an empty id, and
        // comparing against them would pair the row with the first unmapped compartment.
        if (csisComp.IsC_OIDNull() || csisComp.C_OID == "")
        {
            return null;
        }
        List<CompartmentType> list = new List<CompartmentType>();
        GetXMLCompartments(list);
        CompartmentType result = null;
        bool found = false;
        for (int i = 0; i < list.Count && !found; i++)
        {
            CompartmentType compartmentType = list[i];
            if (GetXMLCompartmentCSISId(compartmentType) == csisComp.C_OID)
            {
                found = true;
                result = compartmentType;
            }
        }
        return result;
    }

    /// <summary>
    /// Appends, without clearing, every Compartment of the first Compartments block under the first
    /// System2 entry; other systems or blocks are not read. An absent root, system or block leaves
    /// the list unchanged.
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

    /// <summary>
    /// Reads the XML bounding box and converts each corner to global coordinates. An absent corner
    /// counts as the origin, and an absent box sets all six outputs to zero; only a null
    /// compartment leaves the ref values untouched.
    /// </summary>
    public void GetXMLCompartmentBoundingBox(CompartmentType xmlComp, ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
    {
        if (xmlComp == null)
        {
            return;
        }
        double pmaxX = 0.0;
        double pmaxY = 0.0;
        double pmaxZ = 0.0;
        double pminX = 0.0;
        double pminY = 0.0;
        double pminZ = 0.0;
        if (xmlComp.BoundingBox != null && xmlComp.BoundingBox.Count > 0)
        {
            BoundingBoxType boundingBoxType = xmlComp.BoundingBox.First;
            if (boundingBoxType != null && boundingBoxType.Pmax != null && boundingBoxType.Pmax.Count > 0)
            {
                PointType pointType = boundingBoxType.Pmax.First;
                pmaxX = xXMLtoGLOBAL(pointType.X.Value);
                pmaxY = yXMLtoGLOBAL(pointType.Y.Value);
                pmaxZ = zXMLtoGLOBAL(pointType.Z.Value);
            }
            if (boundingBoxType != null && boundingBoxType.Pmin != null && boundingBoxType.Pmin.Count > 0)
            {
                PointType pointType2 = boundingBoxType.Pmin.First;
                pminX = xXMLtoGLOBAL(pointType2.X.Value);
                pminY = yXMLtoGLOBAL(pointType2.Y.Value);
                pminZ = zXMLtoGLOBAL(pointType2.Z.Value);
            }
        }
        // Taking min and max per axis normalises the corners, so swapped Pmin and Pmax, or a
        // single corner, still give min <= max: Pmax x 5 with no Pmin gives xmin 0 and xmax 5.
        xmin = Math.Min(pmaxX, pminX);
        ymin = Math.Min(pmaxY, pminY);
        zmin = Math.Min(pmaxZ, pminZ);
        xmax = Math.Max(pmaxX, pminX);
        ymax = Math.Max(pmaxY, pminY);
        zmax = Math.Max(pmaxZ, pminZ);
    }

    /// <summary>
    /// Writes straight into the fields of pmin and pmax by reference; any null argument leaves both
    /// vectors unchanged.
    /// </summary>
    public void GetXMLCompartmentBoundingBox(CompartmentType xmlComp, Vector pmin, Vector pmax)
    {
        if (xmlComp != null && pmin != null && pmax != null)
        {
            GetXMLCompartmentBoundingBox(xmlComp, ref pmin.x, ref pmin.y, ref pmin.z, ref pmax.x, ref pmax.y, ref pmax.z);
        }
    }

    /// <summary>
    /// Volume of the axis-aligned XML bounding box in converted coordinates; zero when the box is
    /// absent.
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

    /// <summary>
    /// Takes the top of the XML bounding box as the fill height, so a compartment with no box gives
    /// 0.
    /// </summary>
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

    /// <summary>
    /// Converts the centre of gravity of the first CompartmentVolume entry; when any level of it is
    /// absent x, y and z keep the caller's values.
    /// </summary>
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

    /// <summary>
    /// Breadth is the y extent of the XML bounding box; GetXMLCompartmentLength below does the same
    /// along x.
    /// </summary>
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
    /// Starts from the first CompartmentVolume's Volume2 in rule units, then checks it against the
    /// linked database volume to remove power-of-ten unit gaps. With no linked row, or a
    /// non-positive volume on either side, the converted XML value is returned as is, and 0 when
    /// the XML has no volume.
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
                // The decimal exponent of the ratio is rounded half away from zero and removed
                // only when it exceeds two: XML 5,000,000 against database 5,000 gives log10 1000
                // = 3, so the result becomes 5,000; a ratio of 50 rounds to exponent 2 and is
                // kept.
                double magnitudeExponent = Math.Round(Math.Log10(result / cSISCompartmentVolume), 0, MidpointRounding.AwayFromZero);
                if (Math.Abs(magnitudeExponent) > 2.0)
                {
                    result /= Math.Pow(10.0, magnitudeExponent);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Converts the first PointInCompartment to global coordinates; absent data leaves x, y and z
    /// as the caller set them, and the mapping code below starts them at zero.
    /// </summary>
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

    /// <summary>
    /// Returns the CompartmentName value, or an empty string when the compartment or its name
    /// element is absent.
    /// </summary>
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

    /// <summary>
    /// Writes the name without checking that the CompartmentName member exists; only a null
    /// compartment is skipped.
    /// </summary>
    public static void SetXMLCompartmentName(CompartmentType xmlComp, string name)
    {
        if (xmlComp == null)
        {
            return;
        }
        xmlComp.CompartmentName.Value = name;
    }

    /// <summary>
    /// Appends the compartment's Points, converted to global coordinates, to points. The first read
    /// fills the cache for xmlComp.Node and later calls copy from it without touching the XML. A
    /// compartment with no Points element is not cached and is re-read each time, while an empty
    /// Point list is cached as empty.
    /// </summary>
    public void GetXMLCompartmentGeometryPoints(CompartmentType xmlComp, List<Vector> points)
    {
        if (xmlComp != null && points != null)
        {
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

                    // The cached copy takes the whole points list, so entries the caller placed in
                    // it before the call are stored under this node too.
                    _compGeometryPointsDictionary.Add(xmlComp.Node, new List<Vector>(points));
                }
            }
        }
    }

    /// <summary>
    /// Keeps the compartment points that isInsideBoundingBox accepts for pmin and pmax with the
    /// given tolerance; GetCompartmentHatcDimensions passes boxes that are flat in one or two axes
    /// to pick points along a hatch edge. A null xmlComp gives no points.
    /// </summary>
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

    /// <summary>
    /// Stores the flag as bool.ToString(), that is "True" or "False".
    /// </summary>
    public static void SetXMLCompartmentUpdateName(CompartmentType xmlComp, bool update)
    {
        if (xmlComp != null)
        {
            xmlComp.UpdateName.Value = update.ToString();
        }
    }

    /// <summary>
    /// Linear search of the compartment's plates for the first whose plate ID equals plateID; null
    /// when none matches.
    /// </summary>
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

    /// <summary>
    /// Same search on the truncated ID; since several plates can share one truncated ID, the first
    /// in document order is returned.
    /// </summary>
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

    /// <summary>
    /// Appends every Plates entry of the compartment in document order; nothing is cleared.
    /// </summary>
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

    /// <summary>
    /// Keeps the plates whose truncated ID occurs exactly once among the compartment's plates; a
    /// shared truncated ID makes a plate internal instead. With IDs A, B, B the result is only A,
    /// and GetXMLCompartmentInternalPlates returns the two B plates, so the two lists together
    /// always cover every plate.
    /// </summary>
    public static void GetXMLCompartmentBoundingPlates(CompartmentType xmlComp, List<PlatesType> xmlPlates)
    {
        if (xmlComp != null && xmlPlates != null)
        {
            List<PlatesType> plates = new List<PlatesType>();
            GetXMLCompartmentPlates(xmlComp, plates);
            List<string> truncatedIds = new List<string>();
            { 
                foreach (var platesType in plates)
                {
                    truncatedIds.Add(FEMCommands_Plates.GetXMLPlateTruncatedID(platesType));
                }
            }

            for (int i = 0; i < plates.Count; i++)
            {
                string truncatedId = truncatedIds[i];
                int idCount = 0;
                // Counting stops once a second occurrence is seen, since only whether the count
                // equals 1 matters.
                for (int j = 0; j < truncatedIds.Count&&idCount <= 1; j++)
                {
                    if (truncatedIds[j] == truncatedId)
                    {
                        idCount++;
                    }
                }
                if (idCount == 1)
                {
                    xmlPlates.Add(plates[i]);
                }
            }
        }
    }

    /// <summary>
    /// Complement of GetXMLCompartmentBoundingPlates: keeps every plate whose truncated ID occurs
    /// two or more times, counting the plate itself.
    /// </summary>
    public static void GetXMLCompartmentInternalPlates(CompartmentType xmlComp, List<PlatesType> xmlPlates)
    {
        if (xmlComp != null && xmlPlates != null)
        {
            List<PlatesType> plates = new List<PlatesType>();
            GetXMLCompartmentPlates(xmlComp, plates);
            List<string> truncatedIds = new List<string>();
            { 
                foreach (var platesType in plates)
                {
                    truncatedIds.Add(FEMCommands_Plates.GetXMLPlateTruncatedID(platesType));
                }
            }

            for (int i = 0; i < plates.Count; i++)
            {
                string truncatedId = truncatedIds[i];
                int idCount = 0;
                for (int j = 0; j < truncatedIds.Count; j++)
                {
                    if (truncatedIds[j] == truncatedId)
                    {
                        idCount++;
                    }
                }
                if (idCount >= 2)
                {
                    xmlPlates.Add(plates[i]);
                }
            }
        }
    }

    /// <summary>
    /// Appends the compartment's Beams entries as stiffeners, in document order.
    /// </summary>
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

    /// <summary>
    /// Returns the corrosion addition converted from XML length to rule length, or 0 when the
    /// element is absent.
    /// </summary>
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

    /// <summary>
    /// Converts back with lengthRULEtoXML; a null member is skipped.
    /// </summary>
    public void SetXMLCompartmentCorrosionAddition(CompartmentType xmlComp, double corrosionAddition)
    {
        if (xmlComp != null && xmlComp.CorrosionAddition != null)
        {
            xmlComp.CorrosionAddition.Value = lengthRULEtoXML(corrosionAddition);
        }
    }

    /// <summary>
    /// Finds the point that stands highest when the section is heeled by angle degrees and returns
    /// only its y and z; x stays as the new Vector had it. Geometry points are used first; with
    /// none, the section is approximated from bounding plates that IsXMLPlateLongitudinal accepts
    /// within 20 degrees. With no points at all the fresh vector comes back unchanged.
    /// </summary>
    public Vector GetXMLCompartmentHighestPointInHeel(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, points);
        if (points.Count <= 0)
        {
            List<PlatesType> boundingPlates = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, boundingPlates);
            foreach (PlatesType plate in boundingPlates)
            {
                if (plateCmd.IsXMLPlateLongitudinal(plate, 20.0))
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(plate, pmin, pmax);
                    Vector plateNormal = plateCmd.GetXMLPlateNormalVector(plate);
                    Vector diagonal1 = new Vector(0.0, pmax.y - pmin.y, pmax.z - pmin.z);
                    Vector diagonal2 = new Vector(0.0, pmax.y - pmin.y, pmin.z - pmax.z);
                    // Each deviation measures how far one diagonal of the plate's y-z box is from
                    // perpendicular to the plate normal, and the smaller one lies along the plate.
                    // A plate rising outboard from (y 2, z 10) to (y 8, z 16) is parallel to
                    // diagonal1 and adds those two ends; a plate sloping down outboard picks
                    // diagonal2.
                    double diagonal1Deviation = Math.Abs(plateNormal.angle(diagonal1) - 90.0);
                    double diagonal2Deviation = Math.Abs(plateNormal.angle(diagonal2) - 90.0);
                    if (diagonal1Deviation < diagonal2Deviation)
                    {
                        // x is set to 0 because only y and z enter the heel height below.
                        points.Add(new Vector(0.0, pmin.y, pmin.z));
                        points.Add(new Vector(0.0, pmax.y, pmax.z));
                    }
                    else
                    {
                        points.Add(new Vector(0.0, pmin.y, pmax.z));
                        points.Add(new Vector(0.0, pmax.y, pmin.z));
                    }
                }
            }
        }
        // Sentinel below any real height so the first point is always taken.
        double bestHeight = -9.999E+100;
        foreach (Vector point in points)
        {
            // Height along the heeled vertical is z cos(a) + y sin(a). At 30 degrees, (y 10, z 5)
            // scores 5*0.866 + 10*0.5 = 9.33 and (y -10, z 8) scores 6.93 - 5 = 1.93, so the point
            // at y 10 is returned; the strict > keeps the first of equal heights.
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) + point.y * Math.Sin(angle * Math.PI / 180.0);
            if (height > bestHeight)
            {
                bestHeight = height;
                vector.y = point.y;
                vector.z = point.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// Pitch counterpart of the heel search: it works in the x-z plane and returns only x and z.
    /// The plate fallback keeps plates whose normal has |y| below sin 20 degrees, that is normals
    /// within 20 degrees of the x-z plane, and uses their x-z box diagonals the same way.
    /// </summary>
    public Vector GetXMLCompartmentHighestPointInPitch(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, points);
        if (points.Count <= 0)
        {
            List<PlatesType> boundingPlates = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, boundingPlates);
            foreach (PlatesType plate in boundingPlates)
            {
                Vector plateNormal = plateCmd.GetXMLPlateNormalVector(plate);
                if (plateNormal != null && Math.Asin(Math.Abs(plateNormal.y)) * 180.0 / Math.PI < 20.0)
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(plate, pmin, pmax);
                    Vector diagonal1 = new Vector(pmax.x - pmin.x, 0.0, pmax.z - pmin.z);
                    Vector diagonal2 = new Vector(pmax.x - pmin.x, 0.0, pmin.z - pmax.z);
                    double diagonal1Deviation = Math.Abs(plateNormal.angle(diagonal1) - 90.0);
                    double diagonal2Deviation = Math.Abs(plateNormal.angle(diagonal2) - 90.0);
                    if (diagonal1Deviation < diagonal2Deviation)
                    {
                        points.Add(new Vector(pmin.x, 0.0, pmin.z));
                        points.Add(new Vector(pmax.x, 0.0, pmax.z));
                    }
                    else
                    {
                        points.Add(new Vector(pmin.x, 0.0, pmax.z));
                        points.Add(new Vector(pmax.x, 0.0, pmin.z));
                    }
                }
            }
        }
        double bestHeight = -9.999E+100;
        foreach (Vector point in points)
        {
            // Height along the pitched vertical is z cos(a) - x sin(a), so a positive angle
            // favours smaller x. At 2 degrees, top points at z 20 with x 10 and x 30 score 19.64
            // and 18.94, and the x 10 point is chosen.
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) - point.x * Math.Sin(angle * Math.PI / 180.0);
            if (height > bestHeight)
            {
                bestHeight = height;
                vector.x = point.x;
                vector.z = point.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// Same point sources as GetXMLCompartmentHighestPointInHeel, but keeps the lowest heel height;
    /// with no points the fresh vector is returned.
    /// </summary>
    public Vector GetXMLCompartmentLowestPointInHeel(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, points);
        if (points.Count <= 0)
        {
            List<PlatesType> boundingPlates = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, boundingPlates);
            foreach (PlatesType plate in boundingPlates)
            {
                if (plateCmd.IsXMLPlateLongitudinal(plate, 20.0))
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(plate, pmin, pmax);
                    Vector plateNormal = plateCmd.GetXMLPlateNormalVector(plate);
                    Vector diagonal1 = new Vector(0.0, pmax.y - pmin.y, pmax.z - pmin.z);
                    Vector diagonal2 = new Vector(0.0, pmax.y - pmin.y, pmin.z - pmax.z);
                    double diagonal1Deviation = Math.Abs(plateNormal.angle(diagonal1) - 90.0);
                    double diagonal2Deviation = Math.Abs(plateNormal.angle(diagonal2) - 90.0);
                    if (diagonal1Deviation < diagonal2Deviation)
                    {
                        points.Add(new Vector(0.0, pmin.y, pmin.z));
                        points.Add(new Vector(0.0, pmax.y, pmax.z));
                    }
                    else
                    {
                        points.Add(new Vector(0.0, pmin.y, pmax.z));
                        points.Add(new Vector(0.0, pmax.y, pmin.z));
                    }
                }
            }
        }
        // Sentinel above any real height so the first point is always taken.
        double bestHeight = 9.999E+100;
        foreach (Vector point in points)
        {
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) + point.y * Math.Sin(angle * Math.PI / 180.0);
            if (height < bestHeight)
            {
                bestHeight = height;
                vector.y = point.y;
                vector.z = point.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// Lowest point under pitch, the reverse comparison of GetXMLCompartmentHighestPointInPitch
    /// over the same point sources.
    /// </summary>
    public Vector GetXMLCompartmentLowestPointInPitch(CompartmentType xmlComp, double angle)
    {
        Vector vector = new Vector();
        if (xmlComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, points);
        if (points.Count <= 0)
        {
            List<PlatesType> boundingPlates = new List<PlatesType>();
            GetXMLCompartmentBoundingPlates(xmlComp, boundingPlates);
            foreach (PlatesType plate in boundingPlates)
            {
                Vector plateNormal = plateCmd.GetXMLPlateNormalVector(plate);
                if (plateNormal != null && Math.Asin(Math.Abs(plateNormal.y)) * 180.0 / Math.PI < 20.0)
                {
                    Vector pmin = new Vector();
                    Vector pmax = new Vector();
                    plateCmd.GetXMLPlateBoundingBox(plate, pmin, pmax);
                    Vector diagonal1 = new Vector(pmax.x - pmin.x, 0.0, pmax.z - pmin.z);
                    Vector diagonal2 = new Vector(pmax.x - pmin.x, 0.0, pmin.z - pmax.z);
                    double diagonal1Deviation = Math.Abs(plateNormal.angle(diagonal1) - 90.0);
                    double diagonal2Deviation = Math.Abs(plateNormal.angle(diagonal2) - 90.0);
                    if (diagonal1Deviation < diagonal2Deviation)
                    {
                        points.Add(new Vector(pmin.x, 0.0, pmin.z));
                        points.Add(new Vector(pmax.x, 0.0, pmax.z));
                    }
                    else
                    {
                        points.Add(new Vector(pmin.x, 0.0, pmax.z));
                        points.Add(new Vector(pmax.x, 0.0, pmin.z));
                    }
                }
            }
        }
        double bestHeight = 9.999E+100;
        foreach (Vector point in points)
        {
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) - point.x * Math.Sin(angle * Math.PI / 180.0);
            if (height < bestHeight)
            {
                bestHeight = height;
                vector.x = point.x;
                vector.z = point.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// True as soon as a bounding plate of structure type 119 or 107 has no compartment on its
    /// other side; false for a null compartment or when no plate qualifies.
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

    /// <summary>
    /// Reads the CompartmentID that holds the linked database row's C_OID; an empty string means
    /// the compartment is not linked.
    /// </summary>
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

    /// <summary>
    /// Writes the link id; a null CompartmentID member is skipped without notice.
    /// </summary>
    public static void SetXMLCompartmentCSISId(CompartmentType xmlComp, string id)
    {
        if (xmlComp != null && xmlComp.CompartmentID != null)
        {
            xmlComp.CompartmentID.Value = id;
        }
    }

    /// <summary>
    /// Resolves the stored id to a top-level database row by linear scan against C_OID; null when
    /// unlinked or not found. Rows with a parent are never candidates, because GetCSISCompartments
    /// leaves them out.
    /// </summary>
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
        bool found = false;
        for (int i = 0; i < list.Count && !found; i++)
        {
            CCompartment cCompartment = list[i];
            if (!cCompartment.IsC_OIDNull() && cCompartment.C_OID == xMLCompartmentCSISId)
            {
                found = true;
                result = cCompartment;
            }
        }
        return result;
    }

    /// <summary>
    /// Appends every row of CCompartmentTable whose parent OID is null or empty, that is the
    /// top-level compartments; nothing is cleared or deduplicated. A null ship or data set leaves
    /// the list unchanged.
    /// </summary>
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
            DataRow[] rows = dataSet.CCompartmentTable.Select();
            foreach (DataRow dataRow in rows)
            {
                CCompartment cCompartment = (CCompartment)dataRow;
                if (cCompartment.IsmCompParentC_OIDNull() || cCompartment.mCompParentC_OID == "")
                {
                    csisCompartments.Add(cCompartment);
                }
            }
        }
    }

    /// <summary>
    /// Appends top-level rows of the given CSR type, each followed by its mirrored partner from
    /// CompartmentsDSF when one exists. The Contains checks skip rows already in the list,
    /// including rows from earlier calls, so several calls with different types can fill one list
    /// without repeats.
    /// </summary>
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
            if (GetCSISCompartmentCSRType(cCompartment) == typeCSR && !csisCompartments.Contains(cCompartment))
            {
                csisCompartments.Add(cCompartment);
                CCompartment mirroredCSISCompartment = CompartmentsDSF.GetMirroredCSISCompartment(ShipHM.CsisShip.CompAndLoads.DataSet, cCompartment);
                if (mirroredCSISCompartment != null && !csisCompartments.Contains(mirroredCSISCompartment))
                {
                    // The mirrored row takes the hold number of the row it mirrors; this writes
                    // into the data set row itself, so the change outlasts the call.
                    mirroredCSISCompartment.mHoldNo = cCompartment.mHoldNo;
                    csisCompartments.Add(mirroredCSISCompartment);
                }
            }
        }
    }

    /// <summary>
    /// Appends rows of the given type whose bounding-box centre x lies strictly between minx and
    /// maxx: a tank from 40 to 60 has centre 50 and is kept for the range 45 to 55 but not for 50
    /// to 55.
    /// </summary>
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
            double xMid = (pmin.x + pmax.x) / 2.0;
            if (xMid > minx && xMid < maxx)
            {
                csisCompartments.Add(cCompartment);
            }
        }
    }

    /// <summary>
    /// Maps the CSR type to a content code: types 1, 2, 3, 4 and 9 get the codes in the switch,
    /// every other type and a null row get 0.
    /// </summary>
    public static int GetCSISCompartmentContent(CCompartment csisComp, bool isUsingLflFuel)
    {
        int result = 0;
        if (csisComp == null)
        {
            return result;
        }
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

    /// <summary>
    /// This and the similar one-line static members forward to CompartmentsDSF, so their null
    /// handling and units are that class's.
    /// </summary>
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

    /// <summary>
    /// Writes the volume into the first CCompGeometryAttr row only, without scaling; a row with no
    /// geometry attributes is left unchanged.
    /// </summary>
    public static void SetCSISCompartmentVolume(CCompartment csisComp, double volume)
    {
        if (csisComp == null)
        {
            return;
        }
        CCompGeometryAttr[] geometryAttrRows = null;
        geometryAttrRows = csisComp.GetCCompGeometryAttrRows();
        if (geometryAttrRows != null && geometryAttrRows.Length != 0)
        {
            geometryAttrRows[0].mVolume = volume;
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
    /// Centre of gravity of the part of the compartment below zMax. A level near or above the top
    /// returns the full database centre with true. Otherwise the row is matched to a cross-section
    /// compartment at its mid-length and y and z are rebuilt from the area of each cell below zMax;
    /// x always stays the database value.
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
        // A level at or above top minus 0.1 counts as full: a top of 20.0 with zMax 19.95 returns
        // the database centre unchanged.
        if (zMax > pointmax.z - 0.1)
        {
            return true;
        }
        // No matching section compartment gives false, with x, y and z left at the database values
        // read above.
        MCompartment mCompartment = MapCSISCompartmentToCrossSectionCompartment(csisComp);
        if (mCompartment == null)
        {
            return false;
        }
        double totalArea = 0.0;
        double areaMomentY = 0.0;
        double areaMomentZ = 0.0;
        foreach (MCell cell in mCompartment.Cells)
        {
            double miny = 0.0;
            double minz = 0.0;
            double maxy = 0.0;
            double maxz = 0.0;
            GetCSCellBoundingBox(cell, ref miny, ref minz, ref maxy, ref maxz);
            // Cells wholly at or above the level hold nothing below it and are skipped.
            if (minz >= zMax)
            {
                continue;
            }
            double area = 0.0;
            double y = 0.0;
            double z = 0.0;
            // A cell cut by the level is rebuilt as a closed polygon and trimmed at zMax scaled by
            // 1000 to the section's units; the area is scaled back by 1,000,000 and the centroid
            // by 1000. Cells wholly below use their stored area and centroid.
            if (maxz > zMax)
            {
                List<MNode> polygon = new List<MNode>();
                CreatePolygonFromSegments(GetCSCellSegments(cell), polygon);
                List<MNode> polygon2 = CopyPolygon(polygon);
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

            // Area-weighted moments: cells of area 2 at z 1 and area 1 at z 4 give zCOG = (2*1 +
            // 1*4) / 3 = 2.
            totalArea += area;
            areaMomentY += area * y;
            areaMomentZ += area * z;
        }

        bool result = true;
        // Zero total area returns false, and yCOG and zCOG keep the database values apart from the
        // symmetric override below.
        if (totalArea > 0.0)
        {
            yCOG = areaMomentY / totalArea;
            zCOG = areaMomentZ / totalArea;
        }
        else
        {
            result = false;
        }
        // A compartment marked symmetric by CreateMCompartmentBoundingBox gets its transverse
        // centre on y 0.
        if (mCompartment.SymmetricCompartment)
        {
            yCOG = 0.0;
        }
        return result;
    }

    /// <summary>
    /// Stores the centre multiplied by 1000 into the first geometry attribute row, the inverse of
    /// the /1000 applied when this class reads database coordinates; a row without attributes is
    /// left unchanged.
    /// </summary>
    public static void SetCSISCompartmentCentreOfGravity(CCompartment csisComp, double xCOG, double yCOG, double zCOG)
    {
        if (csisComp == null)
        {
            return;
        }
        CCompGeometryAttr[] geometryAttrRows = null;
        geometryAttrRows = csisComp.GetCCompGeometryAttrRows();
        if (geometryAttrRows != null && geometryAttrRows.Length != 0)
        {
            CCompGeometryAttr cCompGeometryAttr = geometryAttrRows[0];
            cCompGeometryAttr.mCompXcog = xCOG * 1000.0;
            cCompGeometryAttr.mCompYcog = yCOG * 1000.0;
            cCompGeometryAttr.mCompZcog = zCOG * 1000.0;
        }
    }

    public static void GetCSISCompartmentBoundingBox(CCompartment csisComp, ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
    {
        CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
    }

    /// <summary>
    /// Vector overload; a null argument leaves both vectors unchanged.
    /// </summary>
    public static void GetCSISCompartmentBoundingBox(CCompartment csisComp, Vector pmin, Vector pmax)
    {
        if (csisComp != null && pmin != null && pmax != null)
        {
            GetCSISCompartmentBoundingBox(csisComp, ref pmin.x, ref pmin.y, ref pmin.z, ref pmax.x, ref pmax.y, ref pmax.z);
        }
    }

    /// <summary>
    /// Extent along x of the database bounding box; the breadth and height members below use y and
    /// z the same way.
    /// </summary>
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

    /// <summary>
    /// Database bounding box whose top is raised to the hatch top for CSR types 2 and 12 when the
    /// hatch is higher; other types get the plain box. A null row leaves the refs untouched.
    /// </summary>
    public void GetCSISCompartmentMaxBoundingBox(CCompartment csisComp, ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
    {
        if (csisComp != null)
        {
            GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
            int cSISCompartmentCSRType = GetCSISCompartmentCSRType(csisComp);
            if (cSISCompartmentCSRType == 2 || cSISCompartmentCSRType == 12)
            {
                double cSISCompartmentTopOfHatch = GetCSISCompartmentTopOfHatch(csisComp);
                zmax = Math.Max(zmax, cSISCompartmentTopOfHatch);
            }
        }
    }

    /// <summary>
    /// Volume of that raised box; the bounding-volume mapping pass compares it with XML box
    /// volumes.
    /// </summary>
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

    /// <summary>
    /// Number of point-in-tank rows, 0 when there are none.
    /// </summary>
    public static int GetCSISCompartmentPointsInTank(CCompartment csisComp)
    {
        if (csisComp == null)
        {
            return 0;
        }
        int result = 0;
        CPointInTank[] pointRows = null;
        pointRows = csisComp.GetCPointInTankRows();
        if (pointRows != null)
        {
            result = pointRows.Length;
        }
        return result;
    }

    /// <summary>
    /// Reads point pointIndex with each coordinate divided by 1000; a null column leaves that ref
    /// value as the caller set it, and the call still returns true.
    /// </summary>
    public static bool GetCSISCompartmentPointInTank(CCompartment csisComp, int pointIndex, ref double x, ref double y, ref double z)
    {
        if (csisComp == null)
        {
            return false;
        }
        bool result = false;
        CPointInTank[] pointRows = null;
        pointRows = csisComp.GetCPointInTankRows();
        // An index at or past the row count returns false with the refs unchanged.
        if (pointRows != null && pointRows.Length > pointIndex)
        {
            CPointInTank cPointInTank = pointRows[pointIndex];
            if (!cPointInTank.IsmXNull())
            {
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
    /// Overlap of the two database bounding boxes along each axis through GetOverlapLength; all
    /// three are zeroed first, so a null compartment gives zero overlap.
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
    /// Volume of the hatchway above the deck at the compartment's mid-length. The deck is taken as
    /// D plus the crown height, flat across the knuckle breadth 2*knuckleY and falling linearly to
    /// D at B/2. Zero when the hatch top does not rise above D plus crown, or when the ship is
    /// absent.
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
        double hatchVolume = 0.0;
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
        // Without a cross section crown and knuckle stay 0; the central term then has zero breadth
        // and the outer term, with equal heights, gives (top - D) * breadth * length.
        MCrossSection crossSectionAtX = crossSecCmd.GetCrossSectionAtX(xPos);
        if(crossSectionAtX!=null)
        {
            crownHeight = crossSecCmd.GetCrossSectionDeckCamber(crossSectionAtX);
            deckCamberKnuckleY = crossSecCmd.GetCrossSectionDeckCamberKnuckle(crossSectionAtX);
        }

        if (cSISCompartmentTopOfHatch > scantlingDraught + crownHeight)
        {
            // Central prism over the knuckle breadth. With D 20, crown 0.5, hatch top 22, breadth
            // 16, knuckle y 5, B 32 and length 12, the height is 1.5 and this term is 1.5 *
            // min(16, 10) * 12 = 180.
            hatchVolume = (cSISCompartmentTopOfHatch - (scantlingDraught + crownHeight)) * Math.Min(cSISCompartmentBreadthOfHatch, 2.0 * deckCamberKnuckleY) * cSISCompartmentLengthOfHatch;
            if (cSISCompartmentBreadthOfHatch > 2.0 * deckCamberKnuckleY)
            {
                double innerHeight = cSISCompartmentTopOfHatch - (scantlingDraught + crownHeight);
                double outerHeight = innerHeight;
                if (bB / 2.0 - deckCamberKnuckleY > 0.0)
                {
                    // Outboard of the knuckle the deck falls, so the hatch edge stands higher
                    // above it: in the same case 1.5 + 0.5 * (8 - 5) / (16 - 5) = 1.636. The outer
                    // strips then add (1.5 + 1.636) / 2 * 6 * 12 = 112.9, about 293 in total.
                    outerHeight = innerHeight + crownHeight * (cSISCompartmentBreadthOfHatch / 2.0 - deckCamberKnuckleY) / (bB / 2.0 - deckCamberKnuckleY);
                }
                // The trapezoid averages the inner height innerHeight and the outer height outerHeight over the
                // outboard breadth on both sides.
                hatchVolume += (innerHeight + outerHeight) / 2.0 * (cSISCompartmentBreadthOfHatch - 2.0 * deckCamberKnuckleY) * cSISCompartmentLengthOfHatch;
            }
        }
        return hatchVolume;
    }

    public static bool GetCSISCompartmentMaxPointsInHeel(CCompartment csisComp, ref double yPo, ref double zPo, ref double ySb, ref double zSb)
    {
        return CompartmentsDSF.GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb);
    }

    public static double GetCSISCompartmentFreeSurfaceCentreY(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentFreeSurfaceCentreY(csisComp);
    }

    /// <summary>
    /// Free-surface centre x is the mid-length of the database bounding box.
    /// </summary>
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

    /// <summary>
    /// Sets the five cargo flags for a CSR type through MCompartment3D.GetRelevantCargo.
    /// </summary>
    public static void GetRelevantCargoFromCSRType(int csrType, ref bool waterBallast, ref bool oilCargo, ref bool liquidCargo, ref bool heavyLiquidCargo, ref bool bulkCargo)
    {
        MCompartment3D.GetRelevantCargo(csrType, ref waterBallast, ref oilCargo, ref liquidCargo, ref heavyLiquidCargo, ref bulkCargo);
    }

    /// <summary>
    /// Appends the compartment's container bay rows that are neither deleted nor detached, then
    /// reorders the whole list, including entries from earlier calls, by bay centre x ascending
    /// with a pairwise exchange sort. Null inputs do nothing.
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
                // Deleted or detached rows are skipped because their current values can no longer
                // be read through the data set.
                if (cContainerBay != null && cContainerBay.RowState != DataRowState.Deleted && cContainerBay.RowState != DataRowState.Detached)
                {
                    containerBays.Add(cContainerBay);
                }
            }
        }
        for (int j = 0; j < containerBays.Count - 1; j++)
        {
            for (int k = j + 1; k < containerBays.Count; k++)
            {
                CContainerBay cContainerBay2 = containerBays[j];
                CContainerBay cContainerBay3 = containerBays[k];
                double cSISContainerBayXAft = GetCSISContainerBayXAft(cContainerBay2);
                // Bay centre x is the mean of its aft and forward ends; a null end counts as 0.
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
    /// Collects representative points of a database compartment. When CompartmentsDSF supplies the
    /// Po and Sb heel points at the aft and forward x, those four are used and the method returns
    /// at once, so the hatch corners below are added only on the other paths. Otherwise the live
    /// geometry point rows are taken, with the bounding box as the last source.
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
        // Only the four top corners of the box are added, so a lowest-point search on this
        // fallback also lands on a top corner.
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
        // For CSR type 2 the four hatch-top corners are added, centred on y 0 and on the box
        // mid-length: hatch length 20 and breadth 16 over a box from x 100 to 130 give corners at
        // x 105 and 125, y +8 and -8, at the hatch top.
        if (CompartmentsDSF.GetCSISCompartmentCSRType(csisComp) == 2)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
            double xMid = (pmax.x + pmin.x) / 2.0;
            double cSISCompartmentBreadthOfHatch = GetCSISCompartmentBreadthOfHatch(csisComp);
            double cSISCompartmentLengthOfHatch = GetCSISCompartmentLengthOfHatch(csisComp);
            double cSISCompartmentTopOfHatch = GetCSISCompartmentTopOfHatch(csisComp);
            points.Add(new Vector(xMid - cSISCompartmentLengthOfHatch / 2.0, cSISCompartmentBreadthOfHatch / 2.0, cSISCompartmentTopOfHatch));
            points.Add(new Vector(xMid - cSISCompartmentLengthOfHatch / 2.0, (0.0 - cSISCompartmentBreadthOfHatch) / 2.0, cSISCompartmentTopOfHatch));
            points.Add(new Vector(xMid + cSISCompartmentLengthOfHatch / 2.0, cSISCompartmentBreadthOfHatch / 2.0, cSISCompartmentTopOfHatch));
            points.Add(new Vector(xMid + cSISCompartmentLengthOfHatch / 2.0, (0.0 - cSISCompartmentBreadthOfHatch) / 2.0, cSISCompartmentTopOfHatch));
        }
    }

    /// <summary>
    /// Heel search over the database point set with the same scoring as the XML version; only y and
    /// z of the best point are returned.
    /// </summary>
    public Vector GetCSISCompartmentHighestPointInHeel(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, points);
        double bestHeight = -9.999E+100;
        foreach (Vector point in points)
        {
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) + point.y * Math.Sin(angle * Math.PI / 180.0);
            if (height > bestHeight)
            {
                bestHeight = height;
                vector.y = point.y;
                vector.z = point.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// Pitch search over the database point set; returns x and z of the best point.
    /// </summary>
    public Vector GetCSISCompartmentHighestPointInPitch(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, points);
        double bestHeight = -9.999E+100;
        foreach (Vector point in points)
        {
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) - point.x * Math.Sin(angle * Math.PI / 180.0);
            if (height > bestHeight)
            {
                bestHeight = height;
                vector.x = point.x;
                vector.z = point.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// Lowest heel height over the database point set; returns y and z.
    /// </summary>
    public Vector GetCSISCompartmentLowestPointInHeel(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, points);
        double bestHeight = 9.999E+100;
        foreach (Vector point in points)
        {
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) + point.y * Math.Sin(angle * Math.PI / 180.0);
            if (height < bestHeight)
            {
                bestHeight = height;
                vector.y = point.y;
                vector.z = point.z;
            }
        }
        return vector;
    }

    /// <summary>
    /// Lowest pitch height over the database point set; returns x and z.
    /// </summary>
    public Vector GetCSISCompartmentLowestPointInPitch(CCompartment csisComp, double angle)
    {
        Vector vector = new Vector();
        if (csisComp == null)
        {
            return vector;
        }
        List<Vector> points = new List<Vector>();
        GetCSISCompartmentGeometryPoints(csisComp, points);
        double bestHeight = 9.999E+100;
        foreach (Vector point in points)
        {
            double height = point.z * Math.Cos(angle * Math.PI / 180.0) - point.x * Math.Sin(angle * Math.PI / 180.0);
            if (height < bestHeight)
            {
                bestHeight = height;
                vector.x = point.x;
                vector.z = point.z;
            }
        }
        return vector;
    }

    public static bool GetCSISCompartmentPrismaticHold(CCompartment csisComp)
    {
        return CompartmentsDSF.GetCSISCompartmentPrismaticHold(csisComp);
    }

    /// <summary>
    /// Bay name, or an empty string when the row or its name is null.
    /// </summary>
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

    /// <summary>
    /// Aft end of the bay divided by 1000; a null row or value gives 0. GetCSISContainerBayXFwd
    /// below treats the forward end the same way.
    /// </summary>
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
    /// Gathers the bays of all top-level CSR type 12 compartments, mirrored partners included, and
    /// sorts them by centre x ascending. Without the inherited _csisCompAndLoadsDS the list is left
    /// unchanged.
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

    /// <summary>
    /// A bay counts as 40 ft when longer than 80% of 12.192, the metric length of 40 ft, that is
    /// more than 9.7536: a 6.1 long bay does not, a 12.6 long bay does.
    /// </summary>
    public static bool GetCSISContainerBay40ft(CContainerBay containerBay)
    {
        if (containerBay == null)
        {
            return false;
        }
        double cSISContainerBayXAft = GetCSISContainerBayXAft(containerBay);
        double cSISContainerBayXFwd = GetCSISContainerBayXFwd(containerBay);
        double fortyFootBayLength = 12.192;
        return cSISContainerBayXFwd - cSISContainerBayXAft > 0.8 * fortyFootBayLength;
    }

    /// <summary>
    /// Section compartment box scaled down by 1000, with u as y and v as z; the box is built on
    /// first use.
    /// </summary>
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
        miny = bounding.MinU / 1000.0;
        maxy = bounding.MaxU / 1000.0;
        minz = bounding.MinV / 1000.0;
        maxz = bounding.MaxV / 1000.0;
        // A symmetric compartment is widened to both sides by mirroring maxy into miny.
        if (csCompartment.SymmetricCompartment)
        {
            miny = 0.0 - maxy;
        }
    }

    /// <summary>
    /// True when any cell has a segment of structure type 107 or 119 with that cell on one side and
    /// no cell on the other. The scan does not stop early, and null segments are skipped.
    /// </summary>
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

    /// <summary>
    /// Collects the segments that appear exactly once across all cells of the compartment; a
    /// segment shared by two of its cells appears twice and is left out. Equality is by reference,
    /// and the double loop is quadratic in the segment count.
    /// </summary>
    protected static List<MSegment> GetCSCompartmentBoundingSegments(MCompartment csCompartment)
    {
        List<MSegment> boundarySegments = new List<MSegment>();
        if (csCompartment != null)
        {
            List<MSegment> allSegments = new List<MSegment>();
            foreach (MCell cell in csCompartment.Cells)
            {
                allSegments.AddRange(cell.Segments);
            }
            for (int i = 0; i < allSegments.Count; i++)
            {
                MSegment segment = allSegments[i];
                int occurrences = 0;
                for (int j = 0; j < allSegments.Count; j++)
                {
                    if (allSegments[j] == segment)
                    {
                        occurrences++;
                    }
                }
                if (occurrences == 1)
                {
                    boundarySegments.Add(segment);
                }
            }
        }
        return boundarySegments;
    }

    /// <summary>
    /// Cell box from GetBoundingBox scaled down by 1000, with no symmetric widening.
    /// </summary>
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

    /// <summary>
    /// Cell area divided by 1,000,000, matching the /1000 used for lengths.
    /// </summary>
    protected static double GetCSCellArea(MCell csCell)
    {
        if (csCell == null)
        {
            return 0.0;
        }
        return csCell.Area / 1000000.0;
    }

    /// <summary>
    /// Cell centroid divided by 1000; a null cell leaves the refs unchanged.
    /// </summary>
    protected static void GetCSCellCentreOfGravity(MCell csCell, ref double yCOG, ref double zCOG)
    {
        if (csCell != null)
        {
            yCOG = csCell.yCg / 1000.0;
            zCOG = csCell.zCg / 1000.0;
        }
    }

    /// <summary>
    /// Copies the cell's segments and, for a symmetric cell, closes its outline along the
    /// centreline with a new segment between the two nodes found with |Y| &lt; 0.1. The segment is
    /// added only when exactly two such nodes are found, and each segment gives at most one node,
    /// its start node first.
    /// </summary>
    protected List<MSegment> GetCSCellSegments(MCell csCell)
    {
        List<MSegment> segments = new List<MSegment>();
        if (csCell != null)
        {
            segments.AddRange(csCell.Segments);
            if (csCell.IsSymmetric)
            {
                List<MNode> centrelineNodes = new List<MNode>();
                foreach (MSegment segment in segments)
                {
                    if (Math.Abs(segment.StartNode.Y) < 0.1)
                    {
                        centrelineNodes.Add(segment.StartNode);
                    }
                    else if (Math.Abs(segment.EndNode.Y) < 0.1)
                    {
                        centrelineNodes.Add(segment.EndNode);
                    }
                }
                if (centrelineNodes.Count == 2)
                {
                    MSegment mSegment = new MSegment();
                    mSegment.StartNode = centrelineNodes[0];
                    mSegment.EndNode = centrelineNodes[1];
                    segments.Add(mSegment);
                }
            }
        }
        return segments;
    }

    /// <summary>
    /// Tank-top breadth from the first available source: the database heel points, the y distance
    /// between XML highest points under heel of -rotAngle and +rotAngle, or the same from database
    /// geometry points.
    /// </summary>
    public double GetCompartmentTankTopBreadth(CCompartment csisComp, CompartmentType xmlComp, double rotAngle)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double breadth = 0.0;
        double yPo = 0.0;
        double zPo = 0.0;
        double ySb = 0.0;
        double zSb = 0.0;
        if (GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb))
        {
            breadth = Math.Abs(yPo - ySb);
        }
        else if (xmlComp != null)
        {
            Vector vector = GetXMLCompartmentHighestPointInHeel(xmlComp, 0.0 - rotAngle);
            Vector vector2 = GetXMLCompartmentHighestPointInHeel(xmlComp, rotAngle);
            breadth = Math.Abs(vector.y - vector2.y);
        }
        else
        {
            Vector vector3 = GetCSISCompartmentHighestPointInHeel(csisComp, 0.0 - rotAngle);
            Vector vector4 = GetCSISCompartmentHighestPointInHeel(csisComp, rotAngle);
            breadth = Math.Abs(vector3.y - vector4.y);
        }
        return breadth;
    }

    /// <summary>
    /// Tank-top length as the x distance between the highest points under pitch of +rotAngle and
    /// -rotAngle. XML geometry is used only when its box length exceeds 80% of the database length:
    /// 26 against 30 (0.87) uses XML, 20 against 30 uses database points. A database length under
    /// 0.01 returns 0.
    /// </summary>
    public double GetCompartmentTankTopLength(CCompartment csisComp, CompartmentType xmlComp, double rotAngle)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double topLength = 0.0;
        if (xmlComp != null)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
            double databaseLength = pmax.x - pmin.x;
            if (databaseLength < 0.01)
            {
                return 0.0;
            }
            Vector pmin2 = new Vector();
            Vector pmax2 = new Vector();
            GetXMLCompartmentBoundingBox(xmlComp, pmin2, pmax2);
            if ((pmax2.x - pmin2.x) / databaseLength > 0.8)
            {
                Vector vector = GetXMLCompartmentHighestPointInPitch(xmlComp, rotAngle);
                topLength = Math.Abs(GetXMLCompartmentHighestPointInPitch(xmlComp, 0.0 - rotAngle).x - vector.x);
            }
            else
            {
                Vector vector2 = GetCSISCompartmentHighestPointInPitch(csisComp, rotAngle);
                topLength = Math.Abs(GetCSISCompartmentHighestPointInPitch(csisComp, 0.0 - rotAngle).x - vector2.x);
            }
        }
        else
        {
            Vector vector3 = GetCSISCompartmentHighestPointInPitch(csisComp, rotAngle);
            topLength = Math.Abs(GetCSISCompartmentHighestPointInPitch(csisComp, 0.0 - rotAngle).x - vector3.x);
        }
        return topLength;
    }

    /// <summary>
    /// Bottom counterpart using the lowest points under pitch, with a stricter 90% length test
    /// before XML geometry is used.
    /// </summary>
    public double GetCompartmentTankBottomLength(CCompartment csisComp, CompartmentType xmlComp, double rotAngle)
    {
        if (csisComp == null)
        {
            return 0.0;
        }
        double bottomLength = 0.0;
        if (xmlComp != null)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
            double databaseLength = pmax.x - pmin.x;
            if (databaseLength < 0.01)
            {
                return 0.0;
            }
            Vector pmin2 = new Vector();
            Vector pmax2 = new Vector();
            GetXMLCompartmentBoundingBox(xmlComp, pmin2, pmax2);
            if ((pmax2.x - pmin2.x) / databaseLength > 0.9)
            {
                Vector vector = GetXMLCompartmentLowestPointInPitch(xmlComp, 0.0 - rotAngle);
                bottomLength = Math.Abs(GetXMLCompartmentLowestPointInPitch(xmlComp, rotAngle).x - vector.x);
            }
            else
            {
                Vector vector2 = GetCSISCompartmentLowestPointInPitch(csisComp, 0.0 - rotAngle);
                bottomLength = Math.Abs(GetCSISCompartmentLowestPointInPitch(csisComp, rotAngle).x - vector2.x);
            }
        }
        else
        {
            Vector vector3 = GetCSISCompartmentLowestPointInPitch(csisComp, 0.0 - rotAngle);
            bottomLength = Math.Abs(GetCSISCompartmentLowestPointInPitch(csisComp, rotAngle).x - vector3.x);
        }
        return bottomLength;
    }

    /// <summary>
    /// Height of the XML bounding box, raised to reach the higher database heel point when those
    /// points exist: a box from z 2 to 18 with heel points at z 20 gives 18. Either input null
    /// returns 0.
    /// </summary>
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
        double height = pmax.z - pmin.z;
        double yPo = 0.0;
        double zPo = 0.0;
        double ySb = 0.0;
        double zSb = 0.0;
        if (GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb))
        {
            double val = Math.Max(zPo, zSb);
            height = Math.Max(height, val - pmin.z);
        }
        return height;
    }

    /// <summary>
    /// Hatch opening of a CSR type 2 compartment: aft, knuckle and forward x, the Po y at each, the
    /// top z and whether the plan is rectangular. Results are cached per database row, and a cached
    /// entry is returned even when xmlComp differs from the first call. Other types and null rows
    /// return false with the outputs at their defaults.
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
        if (GetCSISCompartmentCSRType(csisComp) != 2)
        {
            return false;
        }
        bool result = false;
        // The cache is matched by row reference, so a distinct row object with equal values
        // misses.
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
        result = true;
        // Without XML geometry the hatch is centred between the transverse bulkheads nearest each
        // end of the database box, with half the hatch breadth as every Po y.
        if (xmlComp == null)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, pmin, pmax);
            List<double> bulkheadPositions = new List<double>();
            transBhdCmd.GetTransBulkheadPositions(bulkheadPositions);
            double aftBulkheadX = pmin.x;
            double fwdBulkheadX = pmax.x;
            double aftBulkheadDistance = 9.999E+100;
            double fwdBulkheadDistance = 9.999E+100;
            // Each box end takes its closest bulkhead position on its own; with no bulkheads the
            // box ends themselves are used.
            for (int j = 0; j < bulkheadPositions.Count; j++)
            {
                double aftDistance = Math.Abs((double)bulkheadPositions[j] - pmin.x);
                if (aftDistance < aftBulkheadDistance)
                {
                    aftBulkheadDistance = aftDistance;
                    aftBulkheadX = (double)bulkheadPositions[j];
                }
                double fwdDistance = Math.Abs((double)bulkheadPositions[j] - pmax.x);
                if (fwdDistance < fwdBulkheadDistance)
                {
                    fwdBulkheadDistance = fwdDistance;
                    fwdBulkheadX = (double)bulkheadPositions[j];
                }
            }
            double cSISCompartmentLengthOfHatch = GetCSISCompartmentLengthOfHatch(csisComp);
            double cSISCompartmentBreadthOfHatch = GetCSISCompartmentBreadthOfHatch(csisComp);
            yPoAft = cSISCompartmentBreadthOfHatch / 2.0;
            yPoKnu = cSISCompartmentBreadthOfHatch / 2.0;
            yPoFwd = cSISCompartmentBreadthOfHatch / 2.0;
            zTop = GetCSISCompartmentTopOfHatch(csisComp);
            // Bulkheads at 100 and 130 with hatch length 20 give xAft = 100 + (30 - 20) / 2 = 105,
            // xFwd = 125 and xKnu = 115.
            xAft = aftBulkheadX + (fwdBulkheadX - aftBulkheadX - cSISCompartmentLengthOfHatch) / 2.0;
            xFwd = fwdBulkheadX - (fwdBulkheadX - aftBulkheadX - cSISCompartmentLengthOfHatch) / 2.0;
            xKnu = (xAft + xFwd) / 2.0;
            isRectangular = true;
        }
        else
        {
            // With XML geometry a 2-degree tilt picks the extreme top points: pitch +2 favours
            // smaller x, pitch -2 larger x, heel +2 larger y; zTop is the highest z of the four.
            double angle = 2.0;
            Vector aftTopPoint = GetXMLCompartmentHighestPointInPitch(xmlComp, angle);
            Vector fwdTopPoint = GetXMLCompartmentHighestPointInPitch(xmlComp, 0.0 - angle);
            Vector heelTopPoint = GetXMLCompartmentHighestPointInHeel(xmlComp, angle);
            Vector oppositeHeelTopPoint = GetXMLCompartmentHighestPointInHeel(xmlComp, 0.0 - angle);
            xAft = aftTopPoint.x;
            xFwd = fwdTopPoint.x;
            xKnu = (xAft + xFwd) / 2.0;
            yPoAft = heelTopPoint.y;
            yPoKnu = heelTopPoint.y;
            yPoFwd = heelTopPoint.y;
            zTop = Math.Max(Math.Max(aftTopPoint.z, fwdTopPoint.z), Math.Max(heelTopPoint.z, oppositeHeelTopPoint.z));
            isRectangular = true;
            double aftMinY = 9.999E+100;
            double aftMaxY = -9.999E+100;
            List<Vector> aftEdgePoints = new List<Vector>();
            // Points on the top edge at the aft and forward ends are gathered with a 0.01
            // tolerance, and the largest y at each end gives that end's half-breadth.
            GetXMLCompartmentGeometryPoints(xmlComp, new Vector(xAft, 0.0 - yPoAft, zTop), new Vector(xAft, yPoAft, zTop), 0.01, aftEdgePoints);
            foreach (Vector point in aftEdgePoints)
            {
                aftMinY = Math.Min(aftMinY, point.y);
                aftMaxY = Math.Max(aftMaxY, point.y);
            }
            double fwdMinY = 9.999E+100;
            double fwdMaxY = -9.999E+100;
            List<Vector> fwdEdgePoints = new List<Vector>();
            GetXMLCompartmentGeometryPoints(xmlComp, new Vector(xFwd, 0.0 - yPoFwd, zTop), new Vector(xFwd, yPoFwd, zTop), 0.01, fwdEdgePoints);
            foreach (Vector point in fwdEdgePoints)
            {
                fwdMinY = Math.Min(fwdMinY, point.y);
                fwdMaxY = Math.Max(fwdMaxY, point.y);
            }
            // End half-breadths differing by more than 0.01 mark a stepped plan: the knuckle is
            // placed where the line of the wider side ends, and the plan is flagged
            // non-rectangular.
            if (Math.Abs(aftMaxY - fwdMaxY) > 0.01)
            {
                double widerHalfBreadth = Math.Max(aftMaxY, fwdMaxY);
                double knuckleMinX = 9.999E+100;
                double knuckleMaxX = -9.999E+100;
                List<Vector> sidePoints = new List<Vector>();
                GetXMLCompartmentGeometryPoints(xmlComp, new Vector(xAft, widerHalfBreadth, zTop), new Vector(xFwd, widerHalfBreadth, zTop), 0.01, sidePoints);
                foreach (Vector point in sidePoints)
                {
                    knuckleMinX = Math.Min(knuckleMinX, point.x);
                    knuckleMaxX = Math.Max(knuckleMaxX, point.x);
                }
                // With xAft 100, xFwd 130 and the wide side line found from 100 to 118, |100 -
                // 100| < |118 - 130|, so xKnu is 118.
                if (Math.Abs(knuckleMinX - xAft) < Math.Abs(knuckleMaxX - xFwd))
                {
                    xKnu = knuckleMaxX;
                }
                else
                {
                    xKnu = knuckleMinX;
                }
                yPoAft = aftMaxY;
                yPoKnu = widerHalfBreadth;
                yPoFwd = fwdMaxY;
                isRectangular = false;
            }
        }
        // Both paths are cached, so a later call for the same row skips all geometry work.
        _hatchData.Add(new HatchData(csisComp, xAft, xKnu, xFwd, yPoAft, yPoKnu, yPoFwd, zTop, isRectangular));
        return result;
    }

    /// <summary>
    /// Forwards to CompartmentsDSF for the flat inner-bottom and hold breadths and lengths.
    /// </summary>
    public static bool GetCargoHoldShearForceCorrrectionGeometry(CCompartment csisComp, out double breadthOfFlatIBb0, out double breadthOfHoldBH, out double lengthOfFlatIBl0, out double lengthOfHoldlH)
    {
        return CompartmentsDSF.GetCSISCompartmentShearForceCorrrectionGeometry(csisComp, out  breadthOfFlatIBb0, out  breadthOfHoldBH, out  lengthOfFlatIBl0, out  lengthOfHoldlH);
    }

    /// <summary>
    /// Volume of a cargo hold below its top wing tanks: the XML compartment volume less the
    /// full-breadth trapezoid between the top wing bottom and top, and less everything above the
    /// top wing corners up to the hatch. Also returns the area at the top-side tank bottom and
    /// hHPU. Returns false on null inputs, absent top wing geometry or no points.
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
        // The top wing outline is taken at the hold's mid-length cross section.
        if (!GetCargoHoldHeightToTopWingTank(csisComp, xPos, out hHPU, out var yTop, out var zTop, out var yBot, out var zBot))
        {
            return false;
        }
        List<Vector> points = new List<Vector>();
        GetXMLCompartmentGeometryPoints(xmlComp, points);
        if (points.Count <= 0)
        {
            GetCSISCompartmentGeometryPoints(csisComp, points);
        }
        if (points.Count <= 0)
        {
            return false;
        }
        double zTolerance = 0.1;
        double yTolerance = 0.1;
        // Non-prismatic holds get a looser y tolerance of 1.0 when corner points are searched.
        if (!GetCSISCompartmentPrismaticHold(csisComp))
        {
            yTolerance = 1.0;
        }
        // Corner points are hold points at the top wing's upper corner (yTop, zTop); y is compared
        // signed, so points at -yTop are not collected.
        List<Vector> cornerPoints = new List<Vector>();
        foreach (Vector point in points)
        {
            if (Math.Abs(point.y - yTop) < yTolerance && Math.Abs(point.z - zTop) < zTolerance)
            {
                cornerPoints.Add(point);
            }
        }
        // Sorted by x ascending, so the first and last corners are the aft and forward ones.
        for (int i = 0; i < cornerPoints.Count - 1; i++)
        {
            for (int j = i + 1; j < cornerPoints.Count; j++)
            {
                Vector pointI = cornerPoints[i];
                Vector pointJ = cornerPoints[j];
                if (pointJ.x < pointI.x)
                {
                    cornerPoints[i] = pointJ;
                    cornerPoints[j] = pointI;
                }
            }
        }
        double topLength = GetCSISCompartmentLength(csisComp);
        // With two or more corners the top length is their x span; otherwise the database length
        // is used at both heights.
        if (cornerPoints.Count > 1)
        {
            topLength = cornerPoints[cornerPoints.Count - 1].x - cornerPoints[0].x;
        }
        double cSISCompartmentLength = GetCSISCompartmentLength(csisComp);
        // Full-breadth trapezoid between zBot and zTop, scaled by 1000 as the polygon helpers here
        // are given, closed by repeating the first node.
        List<MNode> polygon = new List<MNode>();
        polygon.Add(new MNode(yBot * 1000.0, zBot * 1000.0));
        polygon.Add(new MNode((0.0 - yBot) * 1000.0, zBot * 1000.0));
        polygon.Add(new MNode((0.0 - yTop) * 1000.0, zTop * 1000.0));
        polygon.Add(new MNode(yTop * 1000.0, zTop * 1000.0));
        polygon.Add(new MNode(yBot * 1000.0, zBot * 1000.0));
        double y = 0.0;
        double z = 0.0;
        double area = CalcualteAreaPolygon(polygon, ref y, ref z) / 1000000.0;
        z /= 1000.0;
        // The trapezoid's volume uses a length from InterpolateValue between the database length
        // at zBot and the top length at zTop, taken at the trapezoid's centroid height.
        double subtractedVolume = area * InterpolateValue(zBot, zTop, cSISCompartmentLength, topLength, z);
        double hatchXAft = 0.0;
        double hatchXKnu = 0.0;
        double hatchXFwd = 0.0;
        double hatchYPoAft = 0.0;
        double hatchYPoKnu = 0.0;
        double hatchYPoFwd = 0.0;
        double hatchZTop = 0.0;
        bool isRectangular = true;
        // Hatch dimensions may come from the cache filled by an earlier call.
        GetCompartmentHatcDimensions(csisComp, xmlComp, out hatchXAft, out hatchXKnu, out hatchXFwd, out hatchYPoAft, out hatchYPoKnu, out hatchYPoFwd, out hatchZTop, out isRectangular);
        double tolerance = 0.01;
        double hatchHalfBreadth = Math.Max(hatchYPoAft, hatchYPoFwd);
        double minusHatchHalfBreadth = 0.0 - hatchHalfBreadth;
        double aftX = pointmin.x;
        if (cornerPoints.Count > 1)
        {
            aftX = cornerPoints[0].x;
        }
        double aftEndHeight = zTop;
        // End heights: the highest hold point above zTop at each corner x on the hatch
        // half-breadth line; zTop when none exists.
        foreach (Vector point in points)
        {
            if (Math.Abs(point.x - aftX) < tolerance && Math.Abs(point.y - hatchHalfBreadth) < tolerance && point.z > zTop + tolerance)
            {
                aftEndHeight = Math.Max(aftEndHeight, point.z);
            }
        }
        double fwdX = pointmax.x;
        if (cornerPoints.Count > 1)
        {
            fwdX = cornerPoints[cornerPoints.Count - 1].x;
        }
        double fwdEndHeight = zTop;
        foreach (Vector point in points)
        {
            if (Math.Abs(point.x - fwdX) < tolerance && Math.Abs(point.y - hatchHalfBreadth) < tolerance && point.z > zTop + tolerance)
            {
                fwdEndHeight = Math.Max(fwdEndHeight, point.z);
            }
        }
        // Coaming bottoms: the lowest z of bounding plates inside a thin box at each hatch end,
        // spanning the hatch breadth from zTop to the hatch top; the hatch top when no plate fits.
        double aftCoamingBottomZ = hatchZTop;
        Vector boxMinAft = new Vector(hatchXAft - tolerance, minusHatchHalfBreadth - tolerance, zTop - tolerance);
        Vector boxMaxAft = new Vector(hatchXAft + tolerance, hatchHalfBreadth + tolerance, hatchZTop + tolerance);
        foreach (PlatesType boundingPlate in boundingPlates)
        {
            if (plateCmd.IsXMLPlateInsideBox(boundingPlate, boxMinAft, boxMaxAft))
            {
                Vector pmin = new Vector();
                Vector pmax = new Vector();
                plateCmd.GetXMLPlateBoundingBox(boundingPlate, pmin, pmax);
                aftCoamingBottomZ = Math.Min(aftCoamingBottomZ, pmin.z);
            }
        }
        double fwdCoamingBottomZ = hatchZTop;
        Vector boxMinFwd = new Vector(hatchXFwd - tolerance, minusHatchHalfBreadth - tolerance, zTop - tolerance);
        Vector boxMaxFwd = new Vector(hatchXFwd + tolerance, hatchHalfBreadth + tolerance, hatchZTop + tolerance);
        foreach (PlatesType boundingPlate2 in boundingPlates)
        {
            if (plateCmd.IsXMLPlateInsideBox(boundingPlate2, boxMinFwd, boxMaxFwd))
            {
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                plateCmd.GetXMLPlateBoundingBox(boundingPlate2, pmin2, pmax2);
                fwdCoamingBottomZ = Math.Min(fwdCoamingBottomZ, pmin2.z);
            }
        }
        // Longitudinal profile above zTop, traced from the aft corner forward, up the forward end,
        // along the forward coaming, across the hatch top and down the aft side; end nodes are
        // left out where the end rises no higher than zTop.
        polygon = new List<MNode>();
        polygon.Add(new MNode(aftX * 1000.0, zTop * 1000.0));
        polygon.Add(new MNode(fwdX * 1000.0, zTop * 1000.0));
        if (fwdEndHeight > zTop)
        {
            polygon.Add(new MNode(fwdX * 1000.0, fwdEndHeight * 1000.0));
        }
        polygon.Add(new MNode(hatchXFwd * 1000.0, fwdCoamingBottomZ * 1000.0));
        polygon.Add(new MNode(hatchXFwd * 1000.0, hatchZTop * 1000.0));
        polygon.Add(new MNode(hatchXAft * 1000.0, hatchZTop * 1000.0));
        polygon.Add(new MNode(hatchXAft * 1000.0, aftCoamingBottomZ * 1000.0));
        if (aftEndHeight > zTop)
        {
            polygon.Add(new MNode(aftX * 1000.0, aftEndHeight * 1000.0));
        }
        polygon.Add(new MNode(aftX * 1000.0, zTop * 1000.0));
        double profileArea = CalcualteAreaPolygon(polygon, ref y, ref z);
        profileArea /= 1000000.0;
        // The profile area times the full hatch breadth is the volume above zTop: a profile of 40
        // over a 16-wide hatch removes 640.
        subtractedVolume += profileArea * 2.0 * hatchHalfBreadth;
        // The XML volume here already carries GetXMLCompartmentVolume's power-of-ten correction.
        volumeBelowTopWingTank = GetXMLCompartmentVolume(xmlComp) - subtractedVolume;
        // Uses the database length and the full breadth 2*yBot.
        areaAtTopSideTankBottom = 2.0 * cSISCompartmentLength * yBot;
        return true;
    }

    /// <summary>
    /// Reads the top wing outline at the cross section GetCrossSectionAtX returns for xMid. The
    /// first point is the top, replaced by any later point except the last whose y equals the first
    /// y within 0.01, so the last such point wins; the last point is the bottom, and hHPU is its
    /// height above the inner bottom.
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
        List<double> yValues = new List<double>();
        List<double> zValues = new List<double>();
        crossSecCmd.GetCrossSectionTopWingGeometry(crossSectionAtX, yValues, zValues);
        // Fewer than two points cannot give a separate top and bottom, so false.
        if (yValues.Count < 2)
        {
            return false;
        }
        yTop = yValues[0];
        zTop = zValues[0];
        for (int i = 1; i < yValues.Count - 1; i++)
        {
            if (Math.Abs(yValues[0] - yValues[i]) < 0.01)
            {
                yTop = yValues[i];
                zTop = zValues[i];
            }
        }
        yBot = yValues[yValues.Count - 1];
        zBot = zValues[zValues.Count - 1];
        hHPU = zBot - crossSectionInnerBottomHeight;
        return true;
    }

    /// <summary>
    /// Pairs each XML compartment with at most one top-level database compartment and stores the
    /// pair in the XML. Three passes run in a fixed order: shared point in tank, bounding-box
    /// volume overlap, then y-z section overlap. Each pass fills only slots still null and removes
    /// matched rows from the shared candidate list, so no row is used twice. Returns false only
    /// when the dialog is not confirmed.
    /// </summary>
    public bool MapCompartments(bool showResult)
    {
        List<CompartmentType> xmlCompartments = new List<CompartmentType>();
        GetXMLCompartments(xmlCompartments);
        List<CCompartment> matchedCompartments = new List<CCompartment>();
        // matchedCompartments runs parallel to xmlCompartments, with null meaning not yet matched.
        for (int i = 0; i < xmlCompartments.Count; i++)
        {
            matchedCompartments.Add(null);
        }
        List<CCompartment> csisCompartments = new List<CCompartment>();
        GetCSISCompartments(csisCompartments);
        MapCompartmentsByPointInTank(xmlCompartments, matchedCompartments, csisCompartments);
        MapCompartmentsByBoundingBoxVolume(xmlCompartments, matchedCompartments, csisCompartments);
        MapCompartmentsByBoundingBoxAreaYZ(xmlCompartments, matchedCompartments, csisCompartments);
        // Ids are written before logging and before the dialog, so they remain in the XML even
        // when the dialog is cancelled.
        for (int j = 0; j < xmlCompartments.Count; j++)
        {
            CCompartment cCompartment = matchedCompartments[j];
            if (cCompartment != null && !cCompartment.IsC_OIDNull())
            {
                SetXMLCompartmentCSISId(xmlCompartments[j], cCompartment.C_OID);
            }
        }
        // The log file in _logDirectory is overwritten on each run.
        using (StreamWriter streamWriter = new StreamWriter(Path.Combine(_logDirectory, "CompartmentLog.txt"), append: false))
        {
            string xmlColumn = "Genie compartment".PadRight(60, ' ');
            string csisColumn = "Nauticus Hull compartment";
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            streamWriter.WriteLine(xmlColumn + csisColumn);
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            for (int k = 0; k < xmlCompartments.Count; k++)
            {
                double pointX = 0.0;
                double pointY = 0.0;
                double pointZ = 0.0;
                CompartmentType compartmentType = xmlCompartments[k];
                xmlColumn = GetXMLCompartmentName(compartmentType);
                // An unnamed XML compartment is shown by its point in tank, converted back to XML
                // coordinates and printed with three decimals, such as (12.500, -3.000, 8.250).
                if (xmlColumn.Length == 0)
                {
                    GetXMLCompartmentPointInTank(compartmentType, ref pointX, ref pointY, ref pointZ);
                    pointX = xGLOBALtoXML(pointX);
                    pointY = yGLOBALtoXML(pointY);
                    pointZ = zGLOBALtoXML(pointZ);
                    xmlColumn = "(" + pointX.ToString("F03") + ", " + pointY.ToString("F03") + ", " + pointZ.ToString("F03") + ")";
                }
                xmlColumn = xmlColumn.PadRight(60, ' ');
                CCompartment cCompartment2 = matchedCompartments[k];
                csisColumn = ((cCompartment2 != null) ? cCompartment2.mName : "No mapping found!");
                streamWriter.WriteLine(xmlColumn + csisColumn);
            }

            xmlColumn = "Genie compartment";
            csisColumn = "Nauticus Hull compartment".PadRight(30, ' ');
            streamWriter.WriteLine("");
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            streamWriter.WriteLine(csisColumn + xmlColumn);
            streamWriter.WriteLine("----------------------------------------------------------------------------------------------------");
            // Second table: database compartments whose x range overlaps the x range of the whole
            // XML model by more than 0.5, each looked up back through the ids just written.
            double modelMinX = 9.999E+100;
            double modelMaxX = -9.999E+100;
            foreach (CompartmentType compartment in xmlCompartments)
            {
                Vector pmin = new Vector();
                Vector pmax = new Vector();
                GetXMLCompartmentBoundingBox(compartment, pmin, pmax);
                modelMinX = Math.Min(modelMinX, pmin.x);
                modelMaxX = Math.Max(modelMaxX, pmax.x);
            }
            List<CCompartment> overlappingCompartments = new List<CCompartment>();
            // The mapping passes removed matched rows from this list, so it is filled again here.
            csisCompartments.Clear();
            GetCSISCompartments(csisCompartments);
            foreach (CCompartment csisCompartment in csisCompartments)
            {
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                GetCSISCompartmentBoundingBox(csisCompartment, pmin2, pmax2);
                if (GetOverlapLength(modelMinX, modelMaxX, pmin2.x, pmax2.x) > 0.5)
                {
                    overlappingCompartments.Add(csisCompartment);
                }
            }
            foreach (CCompartment csisCompartment in overlappingCompartments)
            {
                csisColumn = GetCSISCompartmentName(csisCompartment).PadRight(30, ' ');
                CompartmentType xMLCompartment = GetXMLCompartment(csisCompartment);
                xmlColumn = ((xMLCompartment == null) ? "No mapping found!" : GetXMLCompartmentName(xMLCompartment));
                streamWriter.WriteLine(csisColumn + xmlColumn);
            }
        }
        // The dialog lists the mapped pairs and the XML compartments left unmapped.
        if (showResult)
        {
            CompartmentMappingDlg compartmentMappingDlg = new CompartmentMappingDlg();
            for (int l = 0; l < xmlCompartments.Count; l++)
            {
                CompartmentType xmlComp = xmlCompartments[l];
                CCompartment cCompartment3 = matchedCompartments[l];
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
            if (compartmentMappingDlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// First pass: an XML compartment takes the first database compartment with any point in tank
    /// closer than 0.1 to the XML point in tank. The found flag ends both inner loops right after
    /// RemoveAt, so the shifted indices are not used.
    /// </summary>
    private void MapCompartmentsByPointInTank(List<CompartmentType> xmlCompartments, List<CCompartment> csisCompartments, List<CCompartment> csisAllComps)
    {
        double maxDistance = 0.1;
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
            // An absent XML point leaves (0, 0, 0), which can still match a database point near
            // the origin.
            GetXMLCompartmentPointInTank(compartmentType, ref x, ref y, ref z);
            bool found = false;
            for (int j = 0; j < csisAllComps.Count && !found; j++)
            {
                CCompartment cCompartment = csisAllComps[j];
                int pointCount = GetCSISCompartmentPointsInTank(cCompartment);
                for (int k = 0; k < pointCount && !found; k++)
                {
                    double csisX = 0.0;
                    double csisY = 0.0;
                    double csisZ = 0.0;
                    GetCSISCompartmentPointInTank(cCompartment, k, ref csisX, ref csisY, ref csisZ);
                    if (Math.Sqrt(Math.Pow(x - csisX, 2.0) + Math.Pow(y - csisY, 2.0) + Math.Pow(z - csisZ, 2.0)) < maxDistance)
                    {
                        found = true;
                        csisCompartments[i] = cCompartment;
                        csisAllComps.RemoveAt(j);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Second pass: compares the XML bounding box with each remaining row's raised box. Rows whose
    /// volumes differ by more than a factor of 1/0.8 are skipped; the rest are scored by the
    /// smaller of overlap/XML volume and overlap/database volume, and the best score above 0.8
    /// wins.
    /// </summary>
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
            CCompartment bestMatch = null;
            double bestScore = 0.0;
            for (int j = 0; j < csisAllComps.Count; j++)
            {
                CCompartment candidate = csisAllComps[j];
                double cSISCompartmentMaxBoundingBoxVolume = GetCSISCompartmentMaxBoundingBoxVolume(candidate);
                if (!(cSISCompartmentMaxBoundingBoxVolume > 0.0))
                {
                    continue;
                }
                double volumeRatio = 0.0;
                if (cSISCompartmentMaxBoundingBoxVolume > xMLCompartmentBoundingBoxVolume)
                {
                    volumeRatio = xMLCompartmentBoundingBoxVolume / cSISCompartmentMaxBoundingBoxVolume;
                }
                else
                {
                    volumeRatio = cSISCompartmentMaxBoundingBoxVolume / xMLCompartmentBoundingBoxVolume;
                }
                if (!(volumeRatio > 0.8))
                {
                    continue;
                }
                double xmin2 = 0.0;
                double ymin2 = 0.0;
                double zmin2 = 0.0;
                double xmax2 = 0.0;
                double ymax2 = 0.0;
                double zmax2 = 0.0;
                GetCSISCompartmentMaxBoundingBox(candidate, ref xmin2, ref ymin2, ref zmin2, ref xmax2, ref ymax2, ref zmax2);
                double overlapLength = GetOverlapLength(xmax, xmin, xmax2, xmin2);
                double overlapLength2 = GetOverlapLength(ymax, ymin, ymax2, ymin2);
                double overlapLength3 = GetOverlapLength(zmax, zmin, zmax2, zmin2);
                double overlapVolume = overlapLength * overlapLength2 * overlapLength3;
                double xmlOverlapFraction = overlapVolume / xMLCompartmentBoundingBoxVolume;
                double csisOverlapFraction = overlapVolume / cSISCompartmentMaxBoundingBoxVolume;
                // XML volume 1000, database volume 1100 and overlap 950 give fractions 0.95 and
                // 0.864, so the score is 0.864 and is accepted unless another row scores higher.
                double score = Math.Min(xmlOverlapFraction, csisOverlapFraction);
                if (score > bestScore)
                {
                    bestMatch = candidate;
                    bestScore = score;
                }
            }
            if (bestMatch != null && bestScore > 0.8)
            {
                csisCompartments[i] = bestMatch;
                csisAllComps.Remove(bestMatch);
            }
        }
    }

    /// <summary>
    /// Third pass for compartments whose lengths differ: y-z section areas must be within a ratio
    /// of 0.9, the x overlap must cover more than 75% of the XML length, and the best y-z overlap
    /// score above 0.9 wins.
    /// </summary>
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
            double xmlSectionArea = (ymax - ymin) * (zmax - zmin);
            if (!(xmlSectionArea > 0.0))
            {
                continue;
            }
            CCompartment bestMatch = null;
            double bestScore = 0.0;
            for (int j = 0; j < csisAllComps.Count; j++)
            {
                CCompartment candidate = csisAllComps[j];
                double xmin2 = 0.0;
                double ymin2 = 0.0;
                double zmin2 = 0.0;
                double xmax2 = 0.0;
                double ymax2 = 0.0;
                double zmax2 = 0.0;
                GetCSISCompartmentMaxBoundingBox(candidate, ref xmin2, ref ymin2, ref zmin2, ref xmax2, ref ymax2, ref zmax2);
                double csisSectionArea = (ymax2 - ymin2) * (zmax2 - zmin2);
                if (!(csisSectionArea > 0.0))
                {
                    continue;
                }
                double areaRatio = 0.0;
                if (csisSectionArea > xmlSectionArea)
                {
                    areaRatio = xmlSectionArea / csisSectionArea;
                }
                else
                {
                    areaRatio = csisSectionArea / xmlSectionArea;
                }
                if (!(areaRatio > 0.9))
                {
                    continue;
                }
                double overlapLength = GetOverlapLength(xmax, xmin, xmax2, xmin2);
                double overlapLength2 = GetOverlapLength(ymax, ymin, ymax2, ymin2);
                double overlapLength3 = GetOverlapLength(zmax, zmin, zmax2, zmin2);
                // An XML length of 20 with x overlap 16 gives 0.8 and qualifies; an overlap of 14
                // (0.7) does not.
                if (overlapLength > 0.0 && xmax - xmin > 0.0 && overlapLength / (xmax - xmin) > 0.75)
                {
                    double overlapArea = overlapLength2 * overlapLength3;
                    double xmlOverlapFraction = overlapArea / xmlSectionArea;
                    double csisOverlapFraction = overlapArea / csisSectionArea;
                    double score = Math.Min(xmlOverlapFraction, csisOverlapFraction);
                    if (score > bestScore)
                    {
                        bestMatch = candidate;
                        bestScore = score;
                    }
                }
            }
            if (bestMatch != null && bestScore > 0.9)
            {
                csisCompartments[i] = bestMatch;
                csisAllComps.Remove(bestMatch);
            }
        }
    }

    /// <summary>
    /// Finds the database compartment matching a section compartment at xPos: candidates must
    /// contain xPos in their x range and have a y-z box area within a ratio of 0.85, and the best
    /// overlap score above 0.85 wins. Null or empty inputs, or a section box with no area, give
    /// null.
    /// </summary>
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
        double maxy = 0.0;
        double minz = 0.0;
        double maxz = 0.0;
        GetCSCompartmentBoundingBox(csCompartment, ref miny, ref minz, ref maxy, ref maxz);
        double sectionArea = (maxy - miny) * (maxz - minz);
        if (sectionArea <= 0.0)
        {
            return null;
        }
        CCompartment bestMatch = null;
        double bestScore = 0.0;
        foreach (CCompartment csisCompartment in csisCompartments)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(csisCompartment, pmin, pmax);
            if (xPos < pmin.x || xPos > pmax.x)
            {
                continue;
            }
            double csisSectionArea = (pmax.y - pmin.y) * (pmax.z - pmin.z);
            if (!(csisSectionArea > 0.0))
            {
                continue;
            }
            double areaRatio = 0.0;
            if (csisSectionArea > sectionArea)
            {
                areaRatio = sectionArea / csisSectionArea;
            }
            else
            {
                areaRatio = csisSectionArea / sectionArea;
            }
            if (!(areaRatio > 0.85))
            {
                continue;
            }
            double overlapY = GetOverlapLength(maxy, miny, pmax.y, pmin.y);
            double overlapZ = GetOverlapLength(maxz, minz, pmax.z, pmin.z);
            double overlapArea = overlapY * overlapZ;
            double sectionOverlapFraction = overlapArea / sectionArea;
            double csisOverlapFraction = overlapArea / csisSectionArea;
            double score = Math.Min(sectionOverlapFraction, csisOverlapFraction);
            if (score > bestScore)
            {
                bestMatch = csisCompartment;
                bestScore = score;
            }
        }
        CCompartment result = null;
        if (bestMatch != null && bestScore > 0.85)
        {
            result = bestMatch;
        }
        return result;
    }

    /// <summary>
    /// Reverse mapping: takes the cross section at the row's mid-length and returns the first
    /// section compartment whose forward mapping gives back this same row; null if none does or no
    /// section exists.
    /// </summary>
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
        List<CCompartment> csisCompartments = new List<CCompartment>();
        GetCSISCompartments(csisCompartments);
        for (int i = 0; i < crossSectionAtX.Compartments.Count && result == null; i++)
        {
            MCompartment mCompartment = crossSectionAtX.Compartments[i];
            CCompartment cCompartment = MapCrossSectionCompartmentToCSISCompartment(mCompartment, xPos, csisCompartments);
            if (cCompartment == csisCompartment)
            {
                result = mCompartment;
            }
        }
        return result;
    }

    /// <summary>
    /// Membership by XmlNode reference, so distinct wrappers over the same node match.
    /// </summary>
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
                result = compartmentType.Node == xmlComp.Node;
            }
        }
        return result;
    }

    /// <summary>
    /// With useCSISNames each linked XML compartment is renamed after its database compartment,
    /// through the name validator, and flagged UpdateName true. Every other compartment loses its
    /// UpdateName element if it has one, so passing false clears the flag on all of them.
    /// </summary>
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
            bool keepUpdateName = true;
            if (useCSISNames)
            {
                CCompartment cSISCompartment = GetCSISCompartment(item);
                if (cSISCompartment != null)
                {
                    string cSISCompartmentName = GetCSISCompartmentName(cSISCompartment);
                    SetXMLCompartmentName(item, GetValidGenieName(cSISCompartmentName));
                    SetXMLCompartmentUpdateName(item, update: true);
                    keepUpdateName = false;
                }
            }
            if (keepUpdateName && item.UpdateName.Exists())
            {
                item.UpdateName.Remove();
            }
        }
    }

    /// <summary>
    /// Fills hold numbers from the class notation's empty-holds text, only when the option flag is
    /// set and the text is present. OR and AND, in any letter case, become separators: "hold 2 or
    /// 4" becomes "HOLD 2 , 4" and yields 2 and 4.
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
                mEmptyHolds = mEmptyHolds.ToUpper();
                mEmptyHolds = mEmptyHolds.Replace("OR", ",");
                mEmptyHolds = mEmptyHolds.Replace("AND", ",");
                GetHoldsFromString(mEmptyHolds, emptyHolds);
            }
        }
    }

    /// <summary>
    /// Parses the harbour ballast-hold text with GetHoldsFromString; no OR or AND replacement is
    /// applied, so only commas separate entries. GetHoldsAssignedAsBallastHoldsSeagoing below does
    /// the same for the sea text.
    /// </summary>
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

    /// <summary>
    /// Splits on commas and keeps, for each part, the concatenation of its decimal digits: "No.3"
    /// gives 3, "1 2" gives 12, and a part without digits is skipped. holdsString must not be null,
    /// and a digit run beyond the Int32 range makes Convert.ToInt32 throw OverflowException.
    /// </summary>
    protected void GetHoldsFromString(string holdsString, List<int> holdNos)
    {
        if (holdsString.Length <= 0)
        {
            return;
        }
        if (holdNos == null)
        {
            return;
        }
        char[] separator = new char[1] { ',' };
        string[] parts = holdsString.Split(separator);
        if (parts == null || parts.Length == 0)
        {
            return;
        }
        for (int i = 0; i < parts.Length; i++)
        {
            string digits = "";
            string part = parts[i];
            for (int j = 0; j < part.Length; j++)
            {
                char c = part[j];
                if (c >= '0' && c <= '9')
                {
                    digits += c;
                }
            }
            if (digits.Length > 0)
            {
                int holdNo = Convert.ToInt32(digits);
                holdNos.Add(holdNo);
            }
        }
    }

    /// <summary>
    /// Virtual default returning Undefined; a derived command can override it, and the x overload
    /// below behaves the same.
    /// </summary>
    public virtual CargoRegionEnum GetCargoRegion(int holdNo)
    {
        return CargoRegionEnum.Undefined;
    }

    public virtual CargoRegionEnum GetCargoRegion(double x)
    {
        return CargoRegionEnum.Undefined;
    }

    /// <summary>
    /// Collects compartments of the listed CSR types, with mirrored partners, whose hold number is
    /// midHoldNo - 1, midHoldNo or midHoldNo + 1. They are appended to cargoHoldCompartments, and
    /// the whole list is then sorted by centre x ascending.
    /// </summary>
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
        List<CCompartment> candidates = new List<CCompartment>();
        foreach (int compartmentType in compartmentTypes)
        {
            GetCSISCompartments(candidates, compartmentType);
        }
        List<int> holdNos = new List<int>();
        // For midHoldNo 4 the accepted hold numbers are 5, 4 and 3.
        holdNos.Add(midHoldNo + 1);
        holdNos.Add(midHoldNo);
        holdNos.Add(midHoldNo - 1);
        for (int i = 0; i < candidates.Count; i++)
        {
            CCompartment cCompartment = candidates[i];
            if (cCompartment != null)
            {
                int cSISCompartmentHoldNo = GetCSISCompartmentHoldNo(cCompartment);
                if (holdNos.IndexOf(cSISCompartmentHoldNo) >= 0)
                {
                    cargoHoldCompartments.Add(cCompartment);
                }
            }
        }
        for (int j = 0; j < cargoHoldCompartments.Count - 1; j++)
        {
            for (int k = j + 1; k < cargoHoldCompartments.Count; k++)
            {
                CCompartment cCompartment2 = cargoHoldCompartments[j];
                CCompartment cCompartment3 = cargoHoldCompartments[k];
                Vector pmin = new Vector();
                Vector pmax = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment2, pmin, pmax);
                double firstCentreX = (pmin.x + pmax.x) / 2.0;
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment3, pmin2, pmax2);
                if ((pmin2.x + pmax2.x) / 2.0 < firstCentreX)
                {
                    cargoHoldCompartments[j] = cCompartment3;
                    cargoHoldCompartments[k] = cCompartment2;
                }
            }
        }
    }

    /// <summary>
    /// Container holds (CSR type 12) around midHoldNo. Fewer than three found sets message and
    /// returns false, though the holds found stay in the list: two holds around hold 4 give "Only 2
    /// compartments ... Hold 5 to Hold 3".
    /// </summary>
    public bool GetContainerHoldCompartments(int midHoldNo, List<CCompartment> containerHoldCompartments, ref string message)
    {
        if (containerHoldCompartments == null)
        {
            return false;
        }
        bool result = true;
        List<int> containerHoldTypes = new List<int>();
        containerHoldTypes.Add(12);
        GetCSISCargoHoldCompartments(midHoldNo, containerHoldTypes, containerHoldCompartments);
        if (containerHoldCompartments.Count < 3)
        {
            int firstHoldNo = midHoldNo + 1;
            int lastHoldNo = midHoldNo - 1;
            message = ((containerHoldCompartments.Count != 0) ? ("Only " + Convert.ToString(containerHoldCompartments.Count)) : "No");
            message = message + " compartments of type \"Cellular container hold\" were found in the area Hold " + firstHoldNo.ToString() + " to Hold " + lastHoldNo.ToString() + "\n\n";
            message += "Was not able to create standard loading conditions\n\n";
            message += "Please check \"Compartment type\" and \"Tank/Hold No\" for the compartments";
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Container holds from aftHoldNo to fwdHoldNo: the two end holds plus every type 12 hold whose
    /// centre x lies strictly between the aft hold's forward end and the forward hold's aft end,
    /// sorted by centre x. When only the forward hold is absent, the caller's message is read and
    /// appended to, so it must not be null.
    /// </summary>
    public bool GetContainerHoldCompartments(int aftHoldNo, int fwdHoldNo, List<CCompartment> containerHoldCompartments, ref string message)
    {
        if (containerHoldCompartments == null)
        {
            return false;
        }
        bool result = true;
        List<CCompartment> containerHolds = new List<CCompartment>();
        GetCSISCompartments(containerHolds, 12);
        CCompartment aftHold = null;
        CCompartment fwdHold = null;
        for (int i = 0; i < containerHolds.Count; i++)
        {
            // When several holds share a number, the last one in the list is kept.
            CCompartment hold = containerHolds[i];
            if (GetCSISCompartmentHoldNo(hold) == aftHoldNo)
            {
                aftHold = hold;
            }
            if (GetCSISCompartmentHoldNo(hold) == fwdHoldNo)
            {
                fwdHold = hold;
            }
        }
        if (aftHold == null || fwdHold == null)
        {
            if (aftHold == null)
            {
                message = "Aftmost container hold (hold no" + aftHoldNo.ToString() + ") was not found";
            }
            if (fwdHold == null)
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
        double rangeStartX = 0.0;
        double rangeEndX = 0.0;
        Vector pmin = new Vector();
        Vector pmax = new Vector();
        GetCSISCompartmentBoundingBox(aftHold, pmin, pmax);
        rangeStartX = pmax.x;
        GetCSISCompartmentBoundingBox(fwdHold, pmin, pmax);
        rangeEndX = pmin.x;
        // Reversed ends, with the aft hold forward of the forward hold, still give an increasing
        // range.
        if (rangeStartX > rangeEndX)
        {
            double swap = rangeStartX;
            rangeStartX = rangeEndX;
            rangeEndX = swap;
        }
        containerHoldCompartments.Add(aftHold);
        for (int j = 0; j < containerHolds.Count; j++)
        {
            CCompartment hold = containerHolds[j];
            GetCSISCompartmentBoundingBox(hold, pmin, pmax);
            double centreX = (pmin.x + pmax.x) / 2.0;
            if (centreX > rangeStartX && centreX < rangeEndX)
            {
                containerHoldCompartments.Add(hold);
            }
        }
        containerHoldCompartments.Add(fwdHold);
        for (int k = 0; k < containerHoldCompartments.Count - 1; k++)
        {
            for (int l = k + 1; l < containerHoldCompartments.Count; l++)
            {
                CCompartment cCompartment5 = containerHoldCompartments[k];
                CCompartment cCompartment6 = containerHoldCompartments[l];
                Vector pmin2 = new Vector();
                Vector pmax2 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment5, pmin2, pmax2);
                double firstCentreX = (pmin2.x + pmax2.x) / 2.0;
                Vector pmin3 = new Vector();
                Vector pmax3 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment6, pmin3, pmax3);
                if ((pmin3.x + pmax3.x) / 2.0 < firstCentreX)
                {
                    containerHoldCompartments[k] = cCompartment6;
                    containerHoldCompartments[l] = cCompartment5;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Splits ballast tanks, CSR types 1 and 4 with a positive bounding volume, into double bottom,
    /// top wing and double side lists. A tank that passes both the double bottom and the top wing
    /// tests lands in both lists, and double side takes the rest. Lists are appended to, not
    /// cleared.
    /// </summary>
    public void GetCSISBallastCompartments(List<CCompartment> doubleBottomCompartments, List<CCompartment> topWingCompartments, List<CCompartment> doubleSideCompartments)
    {
        if (doubleBottomCompartments == null || topWingCompartments == null || doubleSideCompartments == null)
        {
            return;
        }
        List<CCompartment> ballastCompartments = new List<CCompartment>();
        GetCSISCompartments(ballastCompartments);
        List<int> ballastTypes = new List<int>();
        ballastTypes.Add(1);
        ballastTypes.Add(4);
        for (int i = 0; i < ballastCompartments.Count; i++)
        {
            CCompartment cCompartment = ballastCompartments[i];
            bool isBallast = false;
            int cSISCompartmentCSRType = GetCSISCompartmentCSRType(cCompartment);
            if (GetCSISCompartmentBoundingBoxVolume(cCompartment) > 0.0)
            {
                isBallast = ballastTypes.Contains(cSISCompartmentCSRType);
            }
            // Removing in place needs the index stepped back so the next row is not skipped.
            if (!isBallast)
            {
                ballastCompartments.RemoveAt(i);
                i--;
            }
        }
        GetCSISDoubleBottomTanks(ballastCompartments, doubleBottomCompartments);
        GetCSISTopWingTanks(ballastCompartments, topWingCompartments);
        for (int j = 0; j < ballastCompartments.Count; j++)
        {
            CCompartment cCompartment2 = ballastCompartments[j];
            if (!doubleBottomCompartments.Contains(cCompartment2) && !topWingCompartments.Contains(cCompartment2))
            {
                doubleSideCompartments.Add(cCompartment2);
            }
        }
    }

    /// <summary>
    /// A double bottom tank starts below z 0.1 and overlaps the inner bottom breadth, centred on y
    /// 0, by more than 0.1: an inner bottom 20 wide and a tank from y 8 to 14 overlap by 2, so the
    /// tank qualifies.
    /// </summary>
    private void GetCSISDoubleBottomTanks(List<CCompartment> csisCompartments, List<CCompartment> doubleBottomTanks)
    {
        if (csisCompartments == null || doubleBottomTanks == null)
        {
            return;
        }
        double tolerance = 0.1;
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
            if (zmin < tolerance)
            {
                double xPos = (xmin + xmax) / 2.0;
                MCrossSection crossSectionAtX = crossSecCmd.GetCrossSectionAtX(xPos);
                if (crossSectionAtX != null)
                {
                    double innerBottomBreadth = crossSecCmd.GetCrossSectionInnerBottomBreadth(crossSectionAtX);
                    double segMin = innerBottomBreadth / 2.0;
                    double segMax = (0.0 - innerBottomBreadth) / 2.0;
                    if (GetOverlapLength(ymax, ymin, segMin, segMax) > tolerance)
                    {
                        doubleBottomTanks.Add(cCompartment);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A top wing tank reaches within 0.1 of depth D and extends to within 1.0, ten times the
    /// tolerance, of the half breadth B/2.
    /// </summary>
    private void GetCSISTopWingTanks(List<CCompartment> csisCompartments, List<CCompartment> topWingTanks)
    {
        if (csisCompartments == null || topWingTanks == null)
        {
            return;
        }
        double tolerance = 0.1;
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
            double maxAbsY = Math.Max(Math.Abs(ymin), Math.Abs(ymax));
            if (zmax > Ship.MainDimensions.D - tolerance && maxAbsY > Ship.MainDimensions.B / 2.0 - 10.0 * tolerance)
            {
                topWingTanks.Add(cCompartment);
            }
        }
    }

    /// <summary>
    /// Finds tanks of CSR types 16, 24 and 4 between the first and last entries of containerHolds,
    /// sorted by centre y descending, and the bay of the intermediate holds whose centre x is
    /// nearest the middle of the tanks' combined x span. containerHolds[0] is treated as aft and
    /// the last entry as forward; fewer than two holds does nothing.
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
        CCompartment aftHold = containerHolds[0];
        CCompartment fwdHold = containerHolds[containerHolds.Count - 1];
        Vector pmax = new Vector();
        Vector pmax2 = new Vector();
        Vector pmin = new Vector();
        // After these two calls pmax holds the aft hold's upper corner, pmax2 the forward hold's
        // lower corner and pmin the forward hold's upper corner.
        GetCSISCompartmentBoundingBox(aftHold, pmin, pmax);
        GetCSISCompartmentBoundingBox(fwdHold, pmax2, pmin);
        List<CCompartment> candidates = new List<CCompartment>();
        GetCSISCompartments(candidates, 16);
        GetCSISCompartments(candidates, 24);
        GetCSISCompartments(candidates, 4);
        foreach (CCompartment candidate in candidates)
        {
            Vector pmin2 = new Vector();
            Vector pmax3 = new Vector();
            GetCSISCompartmentBoundingBox(candidate, pmin2, pmax3);
            double centreX = (pmin2.x + pmax3.x) / 2.0;
            double hLSectionHoldLength = pmax3.x - pmin2.x;
            // A tank must overlap the x gap between pmax.x and pmax2.x by more than 2, or by
            // nearly its own length when shorter: a tank 1.5 long needs more than 1.49.
            double requiredOverlap = Math.Min(2.0, hLSectionHoldLength - 0.01);
            if (!(GetOverlapLength(pmax.x, pmax2.x, pmin2.x, pmax3.x) > requiredOverlap))
            {
                continue;
            }
            // The transverse limit is the inner side at the tank's centre plus 0.1, or half the
            // breadth plus 0.1 when the inner side comes back at 0.1 or less.
            double yLimit = crossSecCmd.GetCrossSectionInnerSideY(centreX) + 0.1;
            if (!(yLimit > 0.1))
            {
                yLimit = crossSecCmd.ShipHM.MainDimensions.B / 2.0 + 0.1;
            }
            if (!(pmin2.y > 0.0 - yLimit) || !(pmax3.y < yLimit))
            {
                continue;
            }
            double zLowerLimit = crossSecCmd.GetCrossSectionInnerBottomHeight(centreX, 0.0) - 0.1;
            double zUpperLimit = pmax.z + 0.1;
            // The tank must lie between the inner bottom less 0.1 and the aft hold's top plus 0.1;
            // an inner-bottom limit above 10 drops the vertical test.
            if ((pmin2.z > zLowerLimit && pmax3.z < zUpperLimit) || zLowerLimit > 10.0)
            {
                fuelOilCompartments.Add(candidate);
            }
        }

        // Exchange sort by centre y, largest first.
        for (int k = 0; k < fuelOilCompartments.Count - 1; k++)
        {
            for (int l = k + 1; l < fuelOilCompartments.Count; l++)
            {
                CCompartment cCompartment3 = fuelOilCompartments[k];
                Vector pmax4 = new Vector();
                Vector pmax5 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment3, pmax4, pmax5);
                double firstCentreY = (pmax4.y + pmax5.y) / 2.0;
                CCompartment cCompartment4 = fuelOilCompartments[l];
                Vector pmax6 = new Vector();
                Vector pmax7 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment4, pmax6, pmax7);
                if ((pmax6.y + pmax7.y) / 2.0 > firstCentreY)
                {
                    fuelOilCompartments[k] = cCompartment4;
                    fuelOilCompartments[l] = cCompartment3;
                }
            }
        }
        if (fuelOilCompartments.Count > 0)
        {
            double minX = 9.999E+100;
            double maxX = -9.999E+100;
            foreach (CCompartment tank in fuelOilCompartments)
            {
                Vector pmin3 = new Vector();
                Vector pmin4 = new Vector();
                GetCSISCompartmentBoundingBox(tank, pmin3, pmin4);
                minX = Math.Min(minX, pmin3.x);
                maxX = Math.Max(maxX, pmin4.x);
            }
            double midX = (minX + maxX) / 2.0;
            double bestDistance = 9.999E+100;
            List<CContainerBay> containerBays = new List<CContainerBay>();
            // Only holds between the first and last are searched; containerBays keeps growing
            // across holds and is re-sorted by each GetCSISCompartmentContainerBays call, and each
            // iteration rescans the whole list.
            for (int m = 1; m < containerHolds.Count - 1; m++)
            {
                GetCSISCompartmentContainerBays(containerHolds[m], containerBays);
                foreach (CContainerBay bay in containerBays)
                {
                    double distance = Math.Abs(midX - (GetCSISContainerBayXAft(bay) + GetCSISContainerBayXFwd(bay)) / 2.0);
                    if (distance < bestDistance)
                    {
                        containerBay = bay;
                        bestDistance = distance;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tanks inside one container hold: any top-level compartment that overlaps more than 40% of
    /// the hold length and lies within the inner sides and between the inner bottom and hold bottom
    /// heights, each with a 0.1 margin, sorted by centre y descending. containerBay is the hold's
    /// bay nearest the middle of the tanks' x span.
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
        double holdLength = holdMax.x - holdMin.x;
        List<CCompartment> candidates = new List<CCompartment>();
        GetCSISCompartments(candidates);
        foreach (CCompartment candidate in candidates)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(candidate, pmin, pmax);
            double centreX = (pmin.x + pmax.x) / 2.0;
            // A hold 25 long needs more than 10 of overlap.
            if (!(GetOverlapLength(holdMin.x, holdMax.x, pmin.x, pmax.x) > 0.4 * holdLength))
            {
                continue;
            }
            double yLimit = crossSecCmd.GetCrossSectionInnerSideY(centreX) + 0.1;
            if (pmin.y > 0.0 - yLimit && pmax.y < yLimit)
            {
                double zLowerLimit = crossSecCmd.GetCrossSectionInnerBottomHeight(centreX, 0.0) - 0.1;
                double zUpperLimit = crossSecCmd.GetCrossSectionHoldBottomHeight(centreX, 0.0) + 0.1;
                if (pmin.z > zLowerLimit && pmax.z < zUpperLimit)
                {
                    fuelOilCompartments.Add(candidate);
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
                double firstCentreY = (pmax3.y + pmax4.y) / 2.0;
                CCompartment cCompartment2 = fuelOilCompartments[j];
                Vector pmax5 = new Vector();
                Vector pmax6 = new Vector();
                GetCSISCompartmentBoundingBox(cCompartment2, pmax5, pmax6);
                if ((pmax5.y + pmax6.y) / 2.0 > firstCentreY)
                {
                    fuelOilCompartments[i] = cCompartment2;
                    fuelOilCompartments[j] = cCompartment;
                }
            }
        }
        if (fuelOilCompartments.Count > 0)
        {
            double minX = 9.999E+100;
            double maxX = -9.999E+100;
            foreach (CCompartment tank in fuelOilCompartments)
            {
                Vector pmin2 = new Vector();
                Vector pmin3 = new Vector();
                GetCSISCompartmentBoundingBox(tank, pmin2, pmin3);
                minX = Math.Min(minX, pmin2.x);
                maxX = Math.Max(maxX, pmin3.x);
            }
            double midX = (minX + maxX) / 2.0;
            double bestDistance = 9.999E+100;
            List<CContainerBay> containerBays = new List<CContainerBay>();
            GetCSISCompartmentContainerBays(containerHold, containerBays);
            foreach (CContainerBay bay in containerBays)
            {
                double distance = Math.Abs(midX - (GetCSISContainerBayXAft(bay) + GetCSISContainerBayXFwd(bay)) / 2.0);
                if (distance < bestDistance)
                {
                    containerBay = bay;
                    bestDistance = distance;
                }
            }
        }
    }

    /// <summary>
    /// Tries each type 12 hold numbered holdNo in turn until one yields tanks; containerBay comes
    /// from the last hold tried.
    /// </summary>
    public void GetCSISFuelOilCompartmentsInHold(int holdNo, List<CCompartment> fuelOilCompartments, out CContainerBay containerBay)
    {
        containerBay = null;
        if (fuelOilCompartments == null)
        {
            return;
        }
        List<CCompartment> containerHolds = new List<CCompartment>();
        List<CCompartment> holdsWithNumber = new List<CCompartment>();
        GetCSISCompartments(containerHolds, 12);
        for (int i = 0; i < containerHolds.Count; i++)
        {
            if (GetCSISCompartmentHoldNo(containerHolds[i]) == holdNo)
            {
                holdsWithNumber.Add(containerHolds[i]);
            }
        }
        for (int j = 0; j < holdsWithNumber.Count && fuelOilCompartments.Count <= 0; j++)
        {
            GetCSISFuelOilCompartmentsInHold(holdsWithNumber[j], fuelOilCompartments, out containerBay);
        }
    }

    /// <summary>
    /// Virtual default reporting hold 0 for every x.
    /// </summary>
    public virtual int GetCSISTankHoldNoAtX(double x)
    {
        return 0;
    }

    /// <summary>
    /// Looks up the hold under a hatch cover arrangement from the arrangement's aft and forward x.
    /// </summary>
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

    /// <summary>
    /// Returns the type 12 hold with the largest x overlap with xAft to xFwd; null when none
    /// overlaps by more than 0, and ties keep the earlier hold.
    /// </summary>
    public CCompartment GetContainerHoldBelowHatchCoverArr(double xAft, double xFwd)
    {
        List<CCompartment> containerHolds = new List<CCompartment>();
        GetCSISCompartments(containerHolds, 12);
        CCompartment result = null;
        double maxOverlap = 0.0;
        foreach (CCompartment hold in containerHolds)
        {
            Vector pmin = new Vector();
            Vector pmax = new Vector();
            GetCSISCompartmentBoundingBox(hold, pmin, pmax);
            double overlapLength = GetOverlapLength(xAft, xFwd, pmin.x, pmax.x);
            if (overlapLength > maxOverlap)
            {
                result = hold;
                maxOverlap = overlapLength;
            }
        }
        return result;
    }

    /// <summary>
    /// Builds the section compartment's bounding box once, as the union of its cells' boxes. For a
    /// compartment flagged as a mirror object, a symmetric cell or a segment near the centreline
    /// (both node |Y| &lt; 1) carrying a cutout turns it into a symmetric compartment and clears
    /// the mirror flag, so later cells skip the check.
    /// </summary>
    public static void CreateMCompartmentBoundingBox(MCompartment compartment)
    {
        if (compartment == null)
        {
            return;
        }
        if (compartment.Bounding != null)
        {
            return;
        }
        BoundingBox boundingBox2 = null;
        foreach (MCell cell in compartment.Cells)
        {
            if (compartment.IsMirrorObject)
            {
                bool spansCentreline = false;
                if (cell.IsSymmetric)
                {
                    spansCentreline = true;
                }
                else
                {
                    foreach (MSegment segment in cell.Segments)
                    {
                        if (segment.Panel.Cutouts.Count > 0 && Math.Abs(segment.StartNode.Y) < 1.0 && Math.Abs(segment.EndNode.Y) < 1.0 && segment.Panel.CutOutOnSegment(segment))
                        {
                            spansCentreline = true;
                            break;
                        }
                    }
                }
                if (spansCentreline)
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
            // Bounding is assigned inside the loop, so a compartment with no cells keeps a null
            // Bounding.
            compartment.Bounding = boundingBox2;
        }
    }
}
