/*
 * Builds an in-memory super element model from a stream of SIF cards. Load pulls cards from an
 * ISifReader until it returns null, and AddCard sends each card by its Ident to an Add method that
 * reads positional fields into lists and number-keyed dictionaries. Text cards that name
 * materials, sections, load cases, sets or concepts may arrive before or after the data they name,
 * and each kind is merged in its own way. UpdateConcepts and UpdateElements then pass the loader
 * to every concept and element so they can resolve numbers through the public lookup methods,
 * which needs all cards to be loaded first. Lookups report a missing key through the loading
 * options and return a fallback such as null, identity or Undefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel;

/// <summary>
/// Holds all parsed state for one load and never clears it, so a second Load on the same instance
/// adds to the existing data, and the dictionaries filled with Dictionary.Add throw
/// ArgumentException on any number already present.
/// </summary>
internal class SuperElementLoader
{
    /// <summary>
    /// These options are the ones ReportError forwards to; the options passed to Load are only
    /// consulted for IgnoreSets.
    /// </summary>
    public SuperElementLoader(SuperElementLoadingOptions loadingOptions)
    {
        this.loadingOptions = loadingOptions;
    }

    /// <summary>
    /// Taken from field 2 of the IDENT card in ParseIdent; it stays 0 when the input has no IDENT
    /// card.
    /// </summary>
    public int SuperElementModelDimension { get; private set; }

    /// <summary>
    /// Taken from field 1 of the IDENT card; GetHierarchy also uses it as the type of the default
    /// root when no HIERARCH card supplied one.
    /// </summary>
    public int SuperElementTypeNumber { get; private set; }

    /// <summary>
    /// Taken from field 0 of the IDENT card.
    /// </summary>
    public int SuperElementLevel { get; private set; }

    /// <summary>
    /// The reader decides where input ends by returning null. An exception thrown by any parse
    /// method ends the loop and leaves the maps partly filled.
    /// </summary>
    public void Load(ISifReader reader, SuperElementLoadingOptions options)
    {
        while (true)
        {
            SifCard card = reader.ReadCard();
            if (card == null)
            {
                break;
            }

            AddCard(card, options);
        }

        // Names are applied only after every card is read, so a TDSECT card works whether it comes
        // before or after its section card. Names for geometry numbers that never got a section
        // stay in sectionNames unused.
        foreach (KeyValuePair<int, BeamSection> kvp in beamSectionMap)
        {
            int geometryNumber = kvp.Key;
            BeamSection section = kvp.Value;
            if (sectionNames.ContainsKey(geometryNumber))
            {
                section.Name = sectionNames[geometryNumber];
            }
        }
    }

    /// <summary>
    /// Card is null when the error comes from a lookup rather than from parsing a particular card.
    /// </summary>
    public void ReportError(SifCard? card, string format, params object[] args)
    {
        loadingOptions.ReportError(card, format, args);
    }

    public List<int> GetExternalNodeNumbers()
    {
        // Returns the live list rather than a copy, so changes made by the caller affect the
        // loader; index i holds the external number of internal node i+1.
        return externalNodeNumbers;
    }

    public List<double[]> GetNodeMasses()
    {
        // Runs parallel to the external node list: one entry per GNODE card, null until a BNMASS
        // card supplies values for that node.
        return nodeMasses;
    }

    public List<NodeBoundaryCondition> GetBoundaryConditionsNodes()
    {
        return boundaryConditonsNodes;
    }

    public List<BeamElementData> GetBeamElementData()
    {
        // A new list on each call, in dictionary enumeration order, though the records in it are
        // shared with the loader.
        return beamElementDataMap.Values.ToList();
    }

    public List<ElementMassMatrix> GetElementMassMatrices()
    {
        return elementMassMatrixMap.Values.ToList();
    }

    /// <summary>
    /// Reads the BNTRCOS transformations, not the HSUPTRAN matrices used by the hierarchy. A
    /// missing number is reported and the identity matrix is returned, so the caller gets no signal
    /// apart from the report.
    /// </summary>
    public Matrix3D GetTransformation(int transno)
    {
        Matrix3D tm;
        if (!transformationMap.TryGetValue(transno, out tm))
        {
            ReportError(null, "Local coordinate system transformation {0} not found.", transno);
            return Matrix3D.Identity;
        }

        return tm;
    }

    /// <summary>
    /// Keyed by the geometry number from field 0 of a section card; idents that are reported as not
    /// supported never enter the map, so looking them up reports and returns null.
    /// </summary>
    public BeamSection? GetBeamSection(int geometryNumber)
    {
        BeamSection section;
        if (!beamSectionMap.TryGetValue(geometryNumber, out section))
        {
            ReportError(null, "Beam section {0} not found.", geometryNumber);
            return null;
        }

        return section;
    }

    /// <summary>
    /// Returns the vector stored from a GUNIVEC card; when it is absent the error is reported and
    /// Vector3D.Undefined comes back, which callers have to test for.
    /// </summary>
    public Vector3D GetLocalZ(int transno)
    {
        Vector3D returnValue;
        if (!localCoordinateSystemMap.TryGetValue(transno, out returnValue))
        {
            ReportError(null, "Local coordinate system {0} not found.", transno);
            return Vector3D.Undefined;
        }

        return returnValue;
    }

    /// <summary>
    /// MGMASS and MGLMASS cards share this map and its numbering, so the result may be either a
    /// one-noded or a two-noded mass matrix.
    /// </summary>
    public ElementMassMatrix? GetMassElement(int matno)
    {
        ElementMassMatrix massMatrix;
        if (!elementMassMatrixMap.TryGetValue(matno, out massMatrix))
        {
            ReportError(null, "Mass matrix {0} not found.", matno);
            return null;
        }

        return massMatrix;
    }

    /// <summary>
    /// Only MGSPRNG cards fill this map.
    /// </summary>
    public ElementStiffnessMatrix? GetStiffnessMatrix(int matno)
    {
        ElementStiffnessMatrix stiffnessMatrix;
        if (!stiffnessMatrixMap.TryGetValue(matno, out stiffnessMatrix))
        {
            ReportError(null, "Stiffness matrix {0} not found.", matno);
            return null;
        }

        return stiffnessMatrix;
    }

    public Material? GetMaterial(int matno)
    {
        Material material;
        if (!materialMap.TryGetValue(matno, out material))
        {
            ReportError(null, "Material {0} not found.", matno);
            return null;
        }

        return material;
    }

    public BeamElementData? GetBeamElementData(int geometryNumber)
    {
        BeamElementData beamElementData;
        if (!beamElementDataMap.TryGetValue(geometryNumber, out beamElementData))
        {
            ReportError(null, "Beam element data {0} not found.", geometryNumber);
            return null;
        }

        return beamElementData;
    }

    public Thickness? GetThickness(int geono)
    {
        Thickness thickness;
        if (!thicknessMap.TryGetValue(geono, out thickness))
        {
            ReportError(null, "Thickness {0} not found.", geono);
            return null;
        }

        return thickness;
    }

    /// <summary>
    /// Falls back to the same "LC" plus number text that GetOrCreateLoadCase uses as a default,
    /// e.g. 7 gives "LC7". Names still waiting in loadCaseNames are not consulted here.
    /// </summary>
    public string GetLoadCaseName(int lc)
    {
        LoadCase result;
        if (!loadCaseMap.TryGetValue(lc, out result))
        {
            return string.Format("LC{0}", lc);
        }

        return result.Name;
    }

    public IEnumerable<int> GetSortedLoadCases()
    {
        // Lazy: the ascending order is worked out on each enumeration and includes any load cases
        // added after this call.
        return loadCaseMap.Keys.OrderBy(i => i);
    }

    public IEnumerable<LoadCase> GetLoadCases()
    {
        return loadCaseMap.Values;
    }

    /// <summary>
    /// Element numbers are 1-based: 1 maps to index 0, while 0, negative numbers and numbers past
    /// the end of the list give null.
    /// </summary>
    public Element? GetElement(int i)
    {
        if (i >= 1 && i - 1 < elements.Count)
        {
            return elements[i - 1];
        }

        return null;
    }

    /// <summary>
    /// Null for elements that never got a GELREF1 card, including cards that came before the
    /// element itself was created.
    /// </summary>
    public ElementDataReference? GetReferences(Element element)
    {
        ElementDataReference references;
        if (!elementReferences.TryGetValue(element, out references))
        {
            return null;
        }

        return references;
    }

    /// <summary>
    /// Without a HIERARCH card whose previous level is 0, the root is a new node with index 1, the
    /// IDENT type number and level 1. All GELMNT2 nodes are then added as children of whichever
    /// root is returned.
    /// </summary>
    public SuperElementHierarchyNode GetHierarchy()
    {
        SuperElementHierarchyNode returnValue = hierarchyRoot;
        if (returnValue == null)
        {
            returnValue = new SuperElementHierarchyNode(1, SuperElementTypeNumber, 1);
        }

        foreach (SuperElementHierarchyNode superElementHierarchyNode in Gelmnt2HierarchyList)
        {
            returnValue.AddChild(superElementHierarchyNode);
        }

        return returnValue;
    }

    public List<StructureConcept> GetJoints(IEnumerable<int> joints)
    {
        // Indexes conceptMap directly, so an unknown concept number throws KeyNotFoundException
        // here rather than being reported; ToList forces that to happen inside this call.
        return joints.Select(i => conceptMap[i]).ToList();
    }

    /// <summary>
    /// Iterator that runs only when enumerated. The number is looked up among SCONPLIS property
    /// list numbers, and the method walks that list's selector refs in order and then each
    /// selector's attribute refs in order, yielding each referenced attribute set. An unknown list
    /// yields nothing, while a selector or attribute number with no matching card throws
    /// KeyNotFoundException during enumeration.
    /// </summary>
    public IEnumerable<ConceptPropertyAttributes> GetPropertyAttributes(int ConceptNumber)
    {
        ConceptPropertyList propertyList;
        if (!conceptPropertyLists.TryGetValue(ConceptNumber, out propertyList))
        {
            yield break;
        }

        foreach (ConceptPropertySelectorRef selectorRef in propertyList.selectors)
        {
            ConceptPropertySelector selector = conceptPropertySelectors[selectorRef.ReferenceNumber];

            foreach (ConceptPropertyAttributeRef attrib in selector.attributes)
            {
                ConceptPropertyAttributes attributes = conceptPropertyAttributes[attrib.ReferenceNumber];
                yield return attributes;
            }
        }
    }

    public IEnumerable<StructureConcept> GetConceptParts(IList<int> parts)
    {
        // Unlike GetJoints this is lazy, so an unknown part number throws only when the result is
        // enumerated.
        return parts.Select(i => conceptMap[i]);
    }

    public IEnumerable<StructureConcept> GetConcepts()
    {
        return conceptMap.Values;
    }

    public IEnumerable<Material> GetMaterials()
    {
        return materialMap.Values;
    }

    public IEnumerable<Thickness> GetThicknesses()
    {
        return thicknessMap.Values;
    }

    public IEnumerable<BeamSection> GetBeamSections()
    {
        return beamSectionMap.Values;
    }

    public string? GetConceptName(int conceptNumber)
    {
        // No error is reported here; a concept without a TDSCONC card simply has no name.
        string returnValue;
        if (!conceptNames.TryGetValue(conceptNumber, out returnValue))
        {
            return null;
        }

        return returnValue;
    }

    public List<Point3D> GetNodeCoordinates()
    {
        return nodeCoordinates;
    }

    public List<Vector3D> GetEccentricities()
    {
        return eccentricities;
    }

    public void UpdateConcepts()
    {
        // Each concept receives this loader and resolves its numbers through the lookup methods,
        // so this must come after Load has filled every map it reads.
        foreach (StructureConcept concept in conceptMap.Values)
        {
            concept.Initialize(this);
        }
    }

    public void UpdateElements()
    {
        // Null entries and elements without a GELREF1 reference are skipped and left unchanged.
        foreach (Element element in elements)
        {
            if (element != null)
            {
                ElementDataReference references = GetReferences(element);
                if (references != null)
                {
                    element.SetReferences(references, this);
                }
            }
        }
    }

    public List<Element> GetElements()
    {
        return elements;
    }

    public IEnumerable<Set> GetSets()
    {
        return sets;
    }

    private readonly SuperElementLoadingOptions loadingOptions;

    /// <summary>
    /// Set by a HIERARCH card whose previous level is 0; a later card of that kind replaces it.
    /// </summary>
    private SuperElementHierarchyNode? hierarchyRoot;

    private readonly List<int> externalNodeNumbers = new();

    /// <summary>
    /// AddNode pushes a null here for each node, so the list always has the same length as
    /// externalNodeNumbers.
    /// </summary>
    private readonly List<double[]> nodeMasses = new();

    /// <summary>
    /// Holds at most one condition per node number, because AddBoundaryCondition keeps the first
    /// BNBCD card for a node.
    /// </summary>
    private readonly List<NodeBoundaryCondition> boundaryConditonsNodes = new();

    /// <summary>
    /// Indexed by element number minus 1, filled through AddOrSet.
    /// </summary>
    private readonly List<Element> elements = new();

    /// <summary>
    /// Indexed by set number minus 1.
    /// </summary>
    private readonly List<Set> sets = new();

    /// <summary>
    /// Indexed by node number minus 1; numbers skipped by the input are padded with
    /// Point3D.Undefined.
    /// </summary>
    private readonly List<Point3D> nodeCoordinates = new();

    private readonly List<Vector3D> eccentricities = new();

    /// <summary>
    /// TDLOAD names whose load case did not exist yet; AddSurfaceLoads copies a name onto its load
    /// case each time a BEUSLO card for that case is read.
    /// </summary>
    private readonly Dictionary<int, string> loadCaseNames = new();

    /// <summary>
    /// Keyed by the element instance found through GetElement when the GELREF1 card was read.
    /// </summary>
    private readonly Dictionary<Element, ElementDataReference> elementReferences = new();

    private readonly Dictionary<int, LoadCase> loadCaseMap = new();

    private readonly Dictionary<int, Vector3D> localCoordinateSystemMap = new();

    private readonly Dictionary<int, ElementMassMatrix> elementMassMatrixMap = new();

    private readonly Dictionary<int, ElementStiffnessMatrix> stiffnessMatrixMap = new();

    private readonly Dictionary<int, string> sectionNames = new();

    private readonly Dictionary<int, Material> materialMap = new();

    /// <summary>
    /// Filled by BNTRCOS cards and read by GetTransformation; its numbering is separate from the
    /// HSUPTRAN matrices in transformations.
    /// </summary>
    private readonly Dictionary<int, Matrix3D> transformationMap = new();

    private readonly Dictionary<int, Thickness> thicknessMap = new();

    private readonly Dictionary<int, BeamElementData> beamElementDataMap = new();

    private readonly Dictionary<int, BeamSection> beamSectionMap = new();

    /// <summary>
    /// HSUPTRAN matrices, referenced by field 5 of HIERARCH cards.
    /// </summary>
    private readonly Dictionary<int, Matrix3D> transformations = new();

    private readonly Dictionary<int, StructureConcept> conceptMap = new();

    private readonly Dictionary<int, string> conceptNames = new();

    /// <summary>
    /// Attribute sets from SPROHYDR cards, keyed by attribute set number; reached from
    /// conceptPropertySelectors.
    /// </summary>
    private readonly Dictionary<int, ConceptPropertyAttributes> conceptPropertyAttributes = new();

    /// <summary>
    /// SCONPLIS property lists; each lists selector numbers that point into
    /// conceptPropertySelectors.
    /// </summary>
    private readonly Dictionary<int, ConceptPropertyList> conceptPropertyLists = new();

    private readonly Dictionary<int, ConceptPropertySelector> conceptPropertySelectors = new();

    /// <summary>
    /// Keyed by super element index so that later HIERARCH cards can find their parent by the
    /// previous level number.
    /// </summary>
    private readonly Dictionary<int, SuperElementHierarchyNode> hierarchyMap = new();

    /// <summary>
    /// Collected during Load and attached under the root only when GetHierarchy runs.
    /// </summary>
    private readonly List<SuperElementHierarchyNode> Gelmnt2HierarchyList = new();

    /// <summary>
    /// Fixed positions 2 to 15 fill the record, keyed by the geometry number in field 0; field 1 is
    /// not read. A repeated geometry number throws from Dictionary.Add.
    /// </summary>
    private void AddBeamData(SifCard card)
    {
        int geometryNumber = (int)card[0];
        double area = card[2];
        double ix = card[3];
        double iy = card[4];
        double iz = card[5];
        double iyz = card[6];
        double wxmin = card[7];
        double wymin = card[8];
        double wzmin = card[9];
        double shearAreaY = card[10];
        double shearAreaZ = card[11];
        double shearCenterY = card[12];
        double shearCenterZ = card[13];
        double statAreaMomY = card[14];
        double statAreaMomZ = card[15];
        BeamElementData beamElementData = new BeamElementData
        {
            Area = area,
            Ix = ix,
            Iy = iy,
            Iz = iz,
            Iyz = iyz,
            Wxmin = wxmin,
            Wymin = wymin,
            Wzmin = wzmin,
            ShearAreaY = shearAreaY,
            ShearAreaZ = shearAreaZ,
            ShearCenterY = shearCenterY,
            ShearCenterZ = shearCenterZ,
            StaticAreaMomentY = statAreaMomY,
            StaticAreaMomentZ = statAreaMomZ
        };
        beamElementDataMap.Add(geometryNumber, beamElementData);
    }

    private void AddBeamSection(SifCard card)
    {
        // Every ident has its own field layout after the geometry number in field 0; section stays
        // null for idents that build nothing.
        BeamSection section = null;
        switch (card.Ident)
        {
            case "GBARM":
            {
                double height = card[1];
                double widthTop = card[2];
                double widthBottom = card[3];
                double sy = card[4];
                double sz = card[5];
                // Trailing integration point counts are optional and default to 0, e.g. a GBARM
                // card with exactly six fields gives 0 for both counts.
                int py = ((card.Length > 6) ? ((int)card[6]) : 0);
                int pz = ((card.Length > 7) ? ((int)card[7]) : 0);
                section = new MassiveBarSection
                {
                    Height = height,
                    WidthTop = widthTop,
                    WidthBottom = widthBottom,
                    ShearFactorY = sy,
                    ShearFactorZ = sz,
                    NumberOfIntegrationPointsY = py,
                    NumberOfIntegrationPointsZ = pz
                };
                break;
            }
            case "GBOX":
            {
                double height = card[1];
                double wallThickness = card[2];
                double bottomFlangeThickness = card[3];
                double topFlangeThickness = card[4];
                double width = card[5];
                double sy = card[6];
                double sz = card[7];
                int py = ((card.Length > 8) ? ((int)card[8]) : 0);
                int pz = ((card.Length > 9) ? ((int)card[9]) : 0);
                section = new BoxSection
                {
                    Height = height,
                    WallThickness = wallThickness,
                    BottomFlangeThickness = bottomFlangeThickness,
                    TopFlangeThickness = topFlangeThickness,
                    Width = width,
                    ShearFactorY = sy,
                    ShearFactorZ = sz,
                    NumberOfIntegrationPointsY = py,
                    NumberOfIntegrationPointsZ = pz
                };
                break;
            }
            case "GCHAN":
            {
                double height = card[1];
                double webThickness = card[2];
                double flangeWidth = card[3];
                double flangeThickness = card[4];
                double sy = card[5];
                double sz = card[6];
                // The web orientation is read from field 8; 0 maps to Inside and every other value
                // maps to Outside.
                int webOrientation = (int)card[8];
                int py = ((card.Length > 9) ? ((int)card[9]) : 0);
                int pz = ((card.Length > 10) ? ((int)card[10]) : 0);
                section = new ChannelSection
                {
                    Height = height,
                    WebThickness = webThickness,
                    FlangeWidth = flangeWidth,
                    FlangeThickness = flangeThickness,
                    ShearFactorY = sy,
                    ShearFactorZ = sz,
                    WebOrientation = ((webOrientation == 0) ? WebOrientation.Inside : WebOrientation.Outside),
                    NumberOfIntegrationPointsY = py,
                    NumberOfIntegrationPointsZ = pz
                };
                break;
            }
            // Reported only; section stays null, so nothing is stored under this geometry number.
            case "GCHANR":
                ReportError(card, "Not supported.");
                break;
            case "GLSEC":
            {
                double height = card[1];
                double webThickness = card[2];
                double flangeWidth = card[3];
                double flangeThickness = card[4];
                double sy = card[5];
                double sz = card[6];
                // Unlike GCHAN, the integer is cast straight to WebOrientation, so the card value
                // has to match the enum's numeric values.
                int webOrientation = (int)card[7];
                int py = ((card.Length > 8) ? ((int)card[8]) : 0);
                int pz = ((card.Length > 9) ? ((int)card[9]) : 0);
                section = new LSection
                {
                    Height = height,
                    WebThickness = webThickness,
                    FlangeWidth = flangeWidth,
                    FlangeThickness = flangeThickness,
                    ShearFactorY = sy,
                    ShearFactorZ = sz,
                    WebOrientation = (WebOrientation)webOrientation,
                    NumberOfIntegrationPointsY = py,
                    NumberOfIntegrationPointsZ = pz
                };
                break;
            }
            case "GLSECR":
                ReportError(card, "Not supported.");
                break;
            case "GIORH":
            {
                double height = card[1];
                double webThickness = card[2];
                double topFlangeWidth = card[3];
                double topFlangeThickness = card[4];
                double bottomFlangeWidth = card[5];
                double bottomFlangeThickness = card[6];
                double sy = card[7];
                double sz = card[8];
                // Three optional counts for top flange, bottom flange and beam, each 0 when the
                // card stops before it.
                int topFlangeIntegrationPoints = ((card.Length > 9) ? ((int)card[9]) : 0);
                int bottomFlangeIntegrationPoints = ((card.Length > 10) ? ((int)card[10]) : 0);
                int beamIntegrationPoints = ((card.Length > 11) ? ((int)card[11]) : 0);
                section = new IorHSection
                {
                    Height = height,
                    WebThickness = webThickness,
                    TopFlangeWidth = topFlangeWidth,
                    TopFlangeThickness = topFlangeThickness,
                    BottomFlangeWidth = bottomFlangeWidth,
                    BottomFlangeThickness = bottomFlangeThickness,
                    ShearFactorY = sy,
                    ShearFactorZ = sz,
                    NumberOfIntegrationPointsTop = topFlangeIntegrationPoints,
                    NumberOfIntegrationPointsBottom = bottomFlangeIntegrationPoints,
                    NumberOfIntegrationPointsBeam = beamIntegrationPoints
                };
                break;
            }
            case "GIORHR":
                ReportError(card, "Not supported.");
                break;
            case "GPIPE":
            {
                double inner = card[1];
                double outer = card[2];
                double t = card[3];
                double sy = card[4];
                double sz = card[5];
                int ipc = ((card.Length > 6) ? ((int)card[6]) : 0);
                int ipr = ((card.Length > 7) ? ((int)card[7]) : 0);
                section = new PipeSection
                {
                    InnerDiameter = inner,
                    OuterDiameter = outer,
                    Thickness = t,
                    ShearFactorY = sy,
                    ShearFactorZ = sz,
                    NumberOfCircumferentialIntegrationPoints = ipc,
                    NumberOfRadialIntegrationPoints = ipr
                };
                break;
            }
            case "GUSYI":
            {
                double height = card[1];
                double webThickness = card[2];
                double topFlangeWidth = card[3];
                double topFlangeHalfWidth = card[4];
                double topFlangeThickness = card[5];
                double bottomFlangeWidth = card[6];
                double bottomFlangeHalfWidth = card[7];
                double bottomFlangeThickness = card[8];
                double sy = card[9];
                double sz = card[10];
                int topFlangeIntegrationPoints = ((card.Length > 11) ? ((int)card[11]) : 0);
                int bottomFlangeIntegrationPoints = ((card.Length > 12) ? ((int)card[12]) : 0);
                int beamIntegrationPoints = ((card.Length > 13) ? ((int)card[13]) : 0);
                section = new UnsymmetricalISection
                {
                    Height = height,
                    WebThickness = webThickness,
                    TopFlangeWidth = topFlangeWidth,
                    TopFlangeHalfWidth = topFlangeHalfWidth,
                    TopFlangeThickness = topFlangeThickness,
                    BottomFlangeWidth = bottomFlangeWidth,
                    BottomFlangeHalfWidth = bottomFlangeHalfWidth,
                    BottomFlangeThickness = bottomFlangeThickness,
                    ShearFactorY = sy,
                    ShearFactorZ = sz,
                    NumberOfIntegrationPointsTop = topFlangeIntegrationPoints,
                    NumberOfIntegrationPointsBottom = bottomFlangeIntegrationPoints,
                    NumberOfIntegrationPointsBeam = beamIntegrationPoints
                };
                break;
            }
        }

        // Only a section that was built gets its geometry number and a map entry; a repeated
        // number throws from Dictionary.Add.
        if (section != null)
        {
            int geometryNumber = (int)card[0];
            section.GeometryNumber = geometryNumber;
            beamSectionMap.Add(geometryNumber, section);
        }
    }

    private void AddThickness(SifCard card)
    {
        // The second value is optional and becomes 0 for a two-field card; the first value is
        // stored as a double, the second cast to int.
        int gn = (int)card[0];
        double t1 = card[1];
        int t2 = ((card.Length > 2) ? ((int)card[2]) : 0);
        Thickness thickness = new Thickness(t1, t2);
        thicknessMap.Add(gn, thickness);
    }

    private void AddTransformation(SifCard card)
    {
        int trnno = (int)card[0];
        // Three vectors from fields 1 to 3, 4 to 6 and 7 to 9 are combined with a null offset, so
        // the stored matrix has no translation part.
        Vector3D vx = new Vector3D(card[1], card[2], card[3]);
        Vector3D vy = new Vector3D(card[4], card[5], card[6]);
        Vector3D vz = new Vector3D(card[7], card[8], card[9]);
        Matrix3D tm = Matrix3D.FromVectorsAndOffset(vx, vy, vz, Vector3D.Null);
        transformationMap.Add(trnno, tm);
    }

    /// <summary>
    /// Field 0 is the matrix number, field 1 is not read, and fields 2 and 3 give sizes m1 and m2
    /// of two square matrices whose values follow, m1*m1 first and then m2*m2. The check is done in
    /// long so the squares cannot overflow: m1=2 and m2=3 need at least 4+4+9=17 fields.
    /// </summary>
    private void AddTwoNodedMassElement(SifCard card)
    {
        int n = (int)card[0];
        int m1 = (int)card[2];
        int m2 = (int)card[3];
        if (m1 < 0 || m2 < 0 || card.Length < 4L + (long)m1 * m1 + (long)m2 * m2)
        {
            ReportError(card, "Wrong number of fields.");
            return;
        }

        int i = 4;
        double[,] mass1 = new double[m1, m1];
        double[,] mass2 = new double[m2, m2];
        // Values fill column by column because the inner loop advances the row index, so for m1=2
        // the first four values land at [0,0], [1,0], [0,1] and [1,1].
        for (int k = 0; k < m1; k++)
        {
            for (int l = 0; l < m1; l++)
            {
                mass1[l, k] = card[i++];
            }
        }

        for (int j = 0; j < m2; j++)
        {
            for (int l = 0; l < m2; l++)
            {
                mass2[l, j] = card[i++];
            }
        }

        TwoNodedElementMassMatrix twoNodedElementMassMatrix = new TwoNodedElementMassMatrix
        {
            MassMatrix1 = mass1,
            MassMatrix2 = mass2
        };
        // Shares elementMassMatrixMap with MGMASS, so a matrix number used by both kinds throws
        // from Dictionary.Add.
        elementMassMatrixMap.Add(n, twoNodedElementMassMatrix);
    }

    private void AddEccentricity(SifCard card)
    {
        int ecno = (int)card[0];

        // Eccentricity numbers are 1-based and stored at ecno-1.
        ExtensionMethods.AddOrSet(eccentricities, new Vector3D(card[1], card[2], card[3]), ecno - 1);
    }

    /// <summary>
    /// Fields 0 and 4 are not read. A nonzero field 5 must name an HSUPTRAN card already read, and
    /// a nonzero field 6 must name a HIERARCH node already read; otherwise KeyNotFoundException is
    /// thrown, so parents and transformations must come first in the input.
    /// </summary>
    private void AddHierarchy(SifCard card)
    {
        int si = (int)card[1];
        int stype = (int)card[2];
        int level = (int)card[3];
        int trno = (int)card[5];
        int prevLevel = (int)card[6];
        SuperElementHierarchyNode node = new SuperElementHierarchyNode(si, stype, level);
        if (trno > 0)
        {
            node.Transform = transformations[trno];
        }

        // Previous level 0 marks the root; any other value is the index of the parent node.
        if (prevLevel == 0)
        {
            hierarchyRoot = node;
        }
        else
        {
            hierarchyMap[prevLevel].AddChild(node);
        }

        // Registered only after linking, and a repeated super element index throws from
        // Dictionary.Add.
        hierarchyMap.Add(si, node);
    }

    private void AddGelmnt2Hierarchy(SifCard card)
    {
        int i = 0;
        int itype1 = (int)card[i++];
        int itype2 = (int)card[i++];
        int stype = (int)card[i++];
        int sworder = (int)card[i++];
        // The card is dropped when any HIERARCH node already has this super element type, so
        // GELMNT2 only adds types the hierarchy lacks; this depends on the HIERARCH cards being
        // read first.
        if (hierarchyMap.Any(superElementHierarchyNode => stype == superElementHierarchyNode.Value.SuperElementType))
        {
            return;
        }

        double d11 = card[i++];
        double d12 = card[i++];
        double d13 = card[i++];
        double d21 = card[i++];
        double d22 = card[i++];
        double d23 = card[i++];
        double d31 = card[i++];
        double d32 = card[i++];
        double d33 = card[i++];
        double d41 = card[i++];
        double d42 = card[i++];
        double d43 = card[i++];
        // The values are read in the order d11, d12, d13, d21 and so on, but passed grouped by
        // their second digit, with the last group fixed at 0, 0, 0, 1. The d41, d42 and d43 values
        // thus take the argument slots that card fields 5, 9 and 13 fill in
        // AddHierarchyTransformation.
        Matrix3D transformation = new Matrix3D(d11, d21, d31, d41, d12, d22, d32, d42, d13, d23, d33, d43, 0.0, 0.0, 0.0,
            1.0);
        SuperElementHierarchyNode node = new SuperElementHierarchyNode(stype);
        node.Transform = transformation;
        Gelmnt2HierarchyList.Add(node);
    }

    private void AddHierarchyTransformation(SifCard card)
    {
        // Sixteen matrix values come from fields 2 to 17 in card order; field 0 is not read.
        Matrix3D tm = new Matrix3D(card[2], card[3], card[4], card[5], card[6], card[7], card[8], card[9], card[10],
            card[11], card[12], card[13], card[14], card[15], card[16], card[17]);
        int trn = (int)card[1];
        transformations.Add(trn, tm);
    }

    /// <summary>
    /// Renames an existing load case straight away, otherwise parks the text in loadCaseNames; a
    /// later TDLOAD card for the same number overwrites the parked text.
    /// </summary>
    private void AddLoadCaseName(SifTextCard card)
    {
        int lc = (int)card[1];
        LoadCase result;
        if (loadCaseMap.TryGetValue(lc, out result))
        {
            result.Name = card.Text;
        }
        else
        {
            loadCaseNames[lc] = card.Text;
        }
    }

    /// <summary>
    /// Load cases are created only here, from BEUSLO cards, with the default name "LC" plus the
    /// number, e.g. "LC3".
    /// </summary>
    private LoadCase GetOrCreateLoadCase(int lc)
    {
        LoadCase result;
        if (loadCaseMap.TryGetValue(lc, out result))
        {
            return result;
        }

        result = new LoadCase
        {
            LoadCaseNumber = lc,
            Name = "LC" + lc
        };
        loadCaseMap[lc] = result;
        return result;
    }

    /// <summary>
    /// Lets property cards and TDMATER name cards for one material number merge into a single
    /// Material in any order; the default name is "MAT" plus the number, e.g. "MAT12".
    /// </summary>
    private Material GetOrCreateMaterial(int matNo)
    {
        Material result;
        if (materialMap.TryGetValue(matNo, out result))
        {
            return result;
        }

        result = new Material
        {
            MaterialNumber = matNo,
            Name = "MAT" + matNo
        };
        materialMap[matNo] = result;
        return result;
    }

    private void AddLocalCoordinateSystem(SifCard card)
    {
        // Fields 1 to 3 become the vector stored under the number in field 0; a repeated number
        // throws.
        int trnno = (int)card[0];
        Vector3D position = new Vector3D(card[1], card[2], card[3]);
        localCoordinateSystemMap.Add(trnno, position);
    }

    /// <summary>
    /// Each property is set only when the ident has a position for it and the card reaches that
    /// position, so a short card leaves earlier values alone. For an MISOSEL card with three
    /// fields, density at position 3 is skipped, while Young's modulus at 1 and Poisson's ratio at
    /// 2 are set.
    /// </summary>
    private void AddMaterial(SifCard card)
    {
        int matNo = (int)card[0];
        Material material = GetOrCreateMaterial(matNo);
        int index = GetDensityIndex(card.Ident);
        if (index != -1 && card.Length > index)
        {
            material.Density = card[index];
        }

        index = GetYoungsModulusIndex(card.Ident);
        if (index != -1 && card.Length > index)
        {
            material.YoungsModulus = card[index];
        }

        index = GetPoissonsRatioIndex(card.Ident);
        if (index != -1 && card.Length > index)
        {
            material.PoissonsRatio = card[index];
        }
    }

    /// <summary>
    /// Field positions depend on the ident; -1 means that ident has no such field.
    /// </summary>
    private int GetDensityIndex(string ident)
    {
        switch (ident)
        {
            case "MISOAL":
                return 4;
            case "MISOHL":
                return 1;
            case "MISOHNL":
                return 1;
            case "MISOPL":
                return 3;
            case "MISOSEL":
                return 3;
            case "MISTEL":
                return 4;
            case "MORSMEL":
                return 4;
            case "MORSSEL":
                return 4;
            case "MORSSOL":
                return 1;
            case "MTENONL":
                return 4;
            default:
                return -1;
        }
    }

    private int GetYoungsModulusIndex(string ident)
    {
        switch (ident)
        {
            case "MISOSEL":
                return 1;
            case "MISTEL":
                return 1;
            case "MTENONL":
                return 17;
            default:
                return -1;
        }
    }

    private int GetPoissonsRatioIndex(string ident)
    {
        switch (ident)
        {
            case "MISOSEL":
                return 2;
            case "MISTEL":
                return 3;
            case "MTENONL":
                return 2;
            default:
                return -1;
        }
    }

    private void AddMaterialName(SifTextCard card)
    {
        // The material number sits in field 1 of the text card; the material is created if no
        // property card has been read yet.
        int matNo = (int)card[1];
        GetOrCreateMaterial(matNo).Name = card.Text;
    }

    /// <summary>
    /// Field 0 is the matrix number and field 1 the size m, followed by the m*(m+1)/2 values of the
    /// lower triangle. m=3 needs at least 2+6=8 fields, and the check is done in long.
    /// </summary>
    private void AddOneNodedMassElement(SifCard card)
    {
        int i = 0;
        int n = (int)card[i++];
        int m = (int)card[i++];
        if (m < 0 || card.Length < 2L + m * (m + 1L) / 2)
        {
            ReportError(card, "Wrong number of fields.");
            return;
        }

        double[,] mass = new double[m, m];
        // Walks each column from the diagonal downward and mirrors every value, so for m=3 the six
        // values fill [0,0], [1,0], [2,0], [1,1], [2,1], [2,2] plus their symmetric partners.
        for (int j = 0; j < m; j++)
        {
            for (int k = j; k < m; k++)
            {
                mass[k, j] = card[i++];
                mass[j, k] = mass[k, j];
            }
        }

        OneNodedElementMassMatrix oneNodedElementMassMatrix = new OneNodedElementMassMatrix()
        {
            MassMatrix = MassMatrix.FromMatrix(mass)
        };
        elementMassMatrixMap.Add(n, oneNodedElementMassMatrix);
    }

    /// <summary>
    /// Uses the same layout and symmetric fill as MGMASS, but the raw array is stored in
    /// stiffnessMatrixMap without going through MassMatrix.FromMatrix.
    /// </summary>
    private void AddGroundSpringElement(SifCard card)
    {
        int i = 0;
        int n = (int)card[i++];
        int m = (int)card[i++];
        if (m < 0 || card.Length < 2L + m * (m + 1L) / 2)
        {
            ReportError(card, "Wrong number of fields.");
            return;
        }

        double[,] matrix = new double[m, m];
        for (int j = 0; j < m; j++)
        {
            for (int k = j; k < m; k++)
            {
                matrix[k, j] = card[i++];
                matrix[j, k] = matrix[k, j];
            }
        }

        stiffnessMatrixMap.Add(n, new ElementStiffnessMatrix
        {
            StiffnessMatrix = matrix
        });
    }

    /// <summary>
    /// The element's GELMNT1 card must come earlier, otherwise GetElement returns null and the
    /// reference is dropped. ElementDataReference receives the whole card and the element's node
    /// count, and a second GELREF1 card for the same element throws from Dictionary.Add.
    /// </summary>
    private void AddReference(SifCard card)
    {
        if (card.Length < 8)
        {
            ReportError(card, "Required fields missing.");
        }

        int elno = (int)card[0];
        Element element = GetElement(elno);
        if (element != null)
        {
            int num = element.GetNumberOfNodes();
            ElementDataReference references = new ElementDataReference(card, num);
            elementReferences.Add(element, references);
        }
    }

    private void AddSectionName(SifTextCard card)
    {
        // The geometry number is in field 1; a second TDSECT card for the same number throws.
        int geometryNumber = (int)card[1];
        sectionNames.Add(geometryNumber, card.Text);
    }

    /// <summary>
    /// Fields 3 and 6 are skipped. A nonzero field 2 means an imaginary part follows for every
    /// value, doubling the count: values=3 with the flag set needs 8+6=14 fields, the first three
    /// giving real parts and the next three imaginary parts.
    /// </summary>
    private void AddSurfaceLoads(SifCard card)
    {
        int i = 0;
        int lc = (int)card[i++];
        int loadType = (int)card[i++];
        int flags = (int)card[i++];
        _ = card[i++];
        int eln = (int)card[i++];
        int values = (int)card[i++];
        _ = card[i++];
        int gu = (int)card[i++];
        if (values < 0 || card.Length < 8L + (long)values * (flags != 0 ? 2 : 1))
        {
            ReportError(card, "Wrong number of fields.");
            return;
        }

        Complex[] vals = new Complex[values];
        for (int j = 0; j < values; j++)
        {
            vals[j] = new Complex(card[i++], 0.0);
        }

        if (flags != 0)
        {
            for (int k = 0; k < values; k++)
            {
                vals[k] = new Complex(vals[k].Real, card[i++]);
            }
        }

        // Creating the load case here is what makes it visible through GetLoadCases; a name parked
        // by an earlier TDLOAD card is applied on each such card.
        LoadCase orCreateLoadCase = GetOrCreateLoadCase(lc);
        if (loadCaseNames.TryGetValue(lc, out var value))
        {
            orCreateLoadCase.Name = value;
        }

        Element element = GetElement(eln);
        if (element == null)
        {
            ReportError(card, "Could not find element {0}.", eln);
        }
        else if (loadType == 3)
        {
            element.AddDummyHydroPressure(lc, gu, vals[0].Real);
        }
    }

    private void AddConcept(SifCard card)
    {
        // Reading starts at field 1, so field 0 is not used. Fields 5 and 6 hold the two list
        // counts, defaulting to 0 when missing, and the values start at field 7, e.g. counts 2 and
        // 1 put fields 7 and 8 in the first list and field 9 in the second.
        int i = 1;
        int conceptNumber = (int)card[i++];
        int type = (int)card[i++];
        int role = (int)card[i++];
        int i2 = (int)card[i++];
        int numberOfIntegerElements = ((card.Length > 5) ? ((int)card[5]) : 0);
        int numberOfRealElements = ((card.Length > 6) ? ((int)card[6]) : 0);
        i = 7;
        List<int> ints = new List<int>();
        for (int k = 0; k < numberOfIntegerElements; k++)
        {
            int j = (int)card[i++];
            ints.Add(j);
        }

        List<int> reals = new List<int>();
        for (int l = 0; l < numberOfRealElements; l++)
        {
            int j = (int)card[i++];
            reals.Add(j);
        }

        StructureConcept value = new StructureConcept(conceptNumber, (ConceptType)type, (ConceptRole)role, i2, ints,
            reals);
        // Keyed by concept number; a repeated number throws from Dictionary.Add.
        conceptMap.Add(value.ConceptNumber, value);
    }

    private void AddConceptFiniteElementRepresentation(SifCard card)
    {
        if (card.Length < 3)
        {
            ReportError(card, "Wrong number of fields.");
            return;
        }

        // The concept must come from an earlier SCONCEPT card; field 2 gives the number of groups,
        // each made of a type, a count and that many numbers.
        int cno = (int)card[1];
        StructureConcept value;
        if (!conceptMap.TryGetValue(cno, out value))
        {
            ReportError(card, "StructureConcept not found.");
            return;
        }

        int numberOfFiniteElementRepresentations = (int)card[2];
        int i = 3;
        for (int k = 0; k < numberOfFiniteElementRepresentations; k++)
        {
            int type = (int)card[i++];
            int numberOfNodes = (int)card[i++];
            for (int j = 0; j < numberOfNodes; j++)
            {
                int nodeNumber = (int)card[i++];
                // Type 1 numbers go to nodes and type 2 to elements; other types are read but
                // dropped, which keeps the index aligned. With groups 1,2,10,11 and 2,1,5 the
                // concept gets nodes 10 and 11 and element 5.
                switch (type)
                {
                    case 1:
                        value.nodes.Add(nodeNumber);
                        break;
                    case 2:
                        value.elements.Add(nodeNumber);
                        break;
                    case 3:
                        break;
                }
            }
        }
    }

    private void AddConceptHydrodynamicAttributes(SifCard card)
    {
        HydrodynamicConceptPropertyAttributes attributes = new HydrodynamicConceptPropertyAttributes();
        // Field 2 counts the type and value pairs that follow; the set is stored under the
        // attribute set number in field 1.
        int attributesNo = (int)card[1];
        int numberOfAttributes = (int)card[2];
        int i = 3;
        for (int j = 0; j < numberOfAttributes; j++)
        {
            int attributeType = (int)card[i++];
            double value = card[i++];
            attributes.SetProperty(attributeType, value);
        }

        conceptPropertyAttributes.Add(attributesNo, attributes);
    }

    private void AddConceptName(SifTextCard card)
    {
        conceptNames.Add((int)card[1], card.Text);
    }

    private void AddConceptPropertyList(SifCard card)
    {
        ConceptPropertyList list = new ConceptPropertyList();
        // Field 2 counts the selector number and rank pairs that follow; the list is stored under
        // field 1.
        int propertyNo = (int)card[1];
        int numberOfSelectors = (int)card[2];
        int i = 3;
        for (int j = 0; j < numberOfSelectors; j++)
        {
            int selectorNo = (int)card[i++];
            int rank = (int)card[i++];
            list.selectors.Add(new ConceptPropertySelectorRef(selectorNo, rank));
        }

        conceptPropertyLists.Add(propertyNo, list);
    }

    private void AddConceptPropertySelector(SifCard card)
    {
        ConceptPropertySelector selector = new ConceptPropertySelector();
        // Field 2 counts the attribute number and rank pairs that follow; the selector is stored
        // under field 1.
        int selectorNo = (int)card[1];
        int numberOfAttributes = (int)card[2];
        int i = 3;
        for (int j = 0; j < numberOfAttributes; j++)
        {
            int attributeNo = (int)card[i++];
            int rank = (int)card[i++];
            selector.attributes.Add(new ConceptPropertyAttributeRef(attributeNo, rank));
        }

        conceptPropertySelectors.Add(selectorNo, selector);
    }

    private void ParseIdent(SifCard card)
    {
        SuperElementLevel = (int)card[0];
        SuperElementTypeNumber = (int)card[1];
        SuperElementModelDimension = (int)card[2];
    }

    private void AddCoord(SifCard card)
    {
        // Node numbers are 1-based, so 0 or a negative number is reported and ignored.
        int nodeNumber = (int)card[0] - 1;
        if (nodeNumber < 0)
        {
            ReportError(card, "Invalid node number {0}.", nodeNumber + 1);
            return;
        }

        // Pads gaps with Undefined, e.g. node 5 on a two-entry list adds two placeholders, then
        // appends at index 4; a later node 1 overwrites index 0.
        while (nodeCoordinates.Count < nodeNumber)
        {
            nodeCoordinates.Add(Point3D.Undefined);
        }

        Point3D position = new Point3D(card[1], card[2], card[3]);
        if (nodeNumber == nodeCoordinates.Count)
        {
            nodeCoordinates.Add(position);
        }
        else
        {
            nodeCoordinates[nodeNumber] = position;
        }
    }

    private void AddNode(SifCard card)
    {
        int externalNodeNumber = (int)card[0];
        // Field 1 must equal the count plus one, e.g. 1, 2, 3 in order; a mismatch is reported,
        // but the node is still appended, so positions follow card order.
        if ((int)card[1] != externalNodeNumbers.Count + 1)
        {
            ReportError(card, "Internal node number is not increasing.");
        }

        externalNodeNumbers.Add(externalNodeNumber);
        // The null placeholder keeps nodeMasses aligned with the nodes until a BNMASS card fills
        // it.
        nodeMasses.Add(null);
    }

    private void AddBoundaryCondition(SifCard card)
    {
        NodeBoundaryCondition condition = new NodeBoundaryCondition
        {
            NodeNumber = (int)card[0],
            DegreesOfFreedom = (int)card[1],
            NodeBoundaryConditonCodes = new List<int>()
        };
        // The first card for a node wins; later ones are dropped silently, before any field count
        // check.
        if (boundaryConditonsNodes.Any(x => x.NodeNumber == condition.NodeNumber))
        {
            return;
        }

        // Codes come from fields 2 onward, e.g. 6 degrees of freedom need at least 8 fields and
        // read codes from fields 2 to 7.
        if (card.Length < condition.DegreesOfFreedom + 2)
        {
            ReportError(card, "Wrong number of fields.");
            return;
        }

        for (int i = 1; i <= condition.DegreesOfFreedom; i++)
        {
            condition.NodeBoundaryConditonCodes.Add((int)card[1 + i]);
        }

        boundaryConditonsNodes.Add(condition);
    }

    private void AddNodeMass(SifCard card)
    {
        // The node number is used as a 1-based position in nodeMasses, so its GNODE card must come
        // earlier, e.g. node 3 needs at least three nodes already read.
        int nodeNumber = (int)card[0];
        int numberOfValues = (int)card[1];
        if (numberOfValues < 0 || card.Length < numberOfValues + 2L)
        {
            ReportError(card, "Wrong number of fields.");
            return;
        }

        int index = nodeNumber - 1;
        if (index < 0 || index >= nodeMasses.Count)
        {
            ReportError(card, "Could not find node {0}.", nodeNumber);
            return;
        }

        double[] mass = new double[numberOfValues];
        for (int i = 0; i < numberOfValues; i++)
        {
            mass[i] = card[2 + i];
        }

        nodeMasses[index] = mass;
    }

    private void AddElement(Element e)
    {
        // Stored at element number minus 1, which is where GetElement looks.
        ExtensionMethods.AddOrSet(elements, e, e.ElementNumber - 1);
    }

    private void AddElement(SifCard card)
    {
        Element element = ElementFactory.CreateElement(card);
        if (element == null)
        {
            // ElementFactory returns null for element types it cannot build; field 2 is shown as
            // the element type in the report.
            ReportError(card, "Could not create element of type {0}.", (ElementType)(int)card[2]);
        }
        else
        {
            AddElement(element);
        }
    }

    private void AddSetName(SifTextCard card)
    {
        int setNo = (int)card[1];
        // The set number is in field 1; the set is created if no member card has made it yet.
        GetOrCreateSet(setNo).Name = card.Text;
    }

    private Set GetSet(int setNo)
    {
        // The setNo < 1 test keeps negative indexes out, so numbers outside the list give null.
        if (setNo < 1 || setNo - 1 >= sets.Count)
        {
            return null;
        }

        return sets[setNo - 1];
    }

    private Set GetOrCreateSet(int setNo)
    {
        Set result = GetSet(setNo);
        if (result != null)
        {
            return result;
        }

        result = new Set
        {
            SetNumber = setNo
        };
        // Stored at setNo-1 so that GetSet finds it again.
        ExtensionMethods.AddOrSet(sets, result, setNo - 1);
        return result;
    }

    private void AddSetMembers(SifCard card)
    {
        int i = 0;
        // Field 0 is the total field count, field 2 is skipped, and fields 3 and 4 give type and
        // origin. The nc-5 members start at field 5, e.g. nc=8 reads fields 5, 6 and 7, and nc of
        // 5 or less gives an empty group.
        int nc = (int)card[i++];
        int setNo = (int)card[i++];
        _ = card[i++];
        Set set = GetOrCreateSet(setNo);
        SetGroup setGroup = new SetGroup
        {
            Type = (SetType)(int)card[i++],
            OriginType = (SetOriginType)(int)card[i++]
        };
        for (int j = nc - 5; j > 0; j--)
        {
            setGroup.Members.Add((int)card[i++]);
        }

        // Every card adds a new group; element sets go to ElementSetGroups and every other type to
        // NodeSetGroups.
        if (setGroup.Type == SetType.ElementSet)
        {
            set.ElementSetGroups.Add(setGroup);
        }
        else
        {
            set.NodeSetGroups.Add(setGroup);
        }
    }

    private void AddCard(SifCard card, SuperElementLoadingOptions options)
    {
        // Idents not listed are ignored without a report. Text idents are converted with as, so a
        // card of another class under such an ident arrives as null.
        switch (card.Ident)
        {
            case "IDENT":
                ParseIdent(card);
                break;
            case "HIERARCH":
                AddHierarchy(card);
                break;
            case "GELMNT2":
                AddGelmnt2Hierarchy(card);
                break;
            case "HSUPTRAN":
                AddHierarchyTransformation(card);
                break;
            case "BNTRCOS":
                AddTransformation(card);
                break;
            case "GCOORD":
                AddCoord(card);
                break;
            case "GNODE":
                AddNode(card);
                break;
            case "BNBCD":
                AddBoundaryCondition(card);
                break;
            case "MISOAL":
            case "MISOHL":
            case "MISOHNL":
            case "MISOPL":
            case "MISOSEL":
            case "MISTEL":
            case "MORSMEL":
            case "MORSSEL":
            case "MORSSOL":
            case "MTENONL":
                AddMaterial(card);
                break;
            case "GELMNT1":
                AddElement(card);
                break;
            case "GBEAMG":
                AddBeamData(card);
                break;
            case "GBARM":
            case "GBOX":
            case "GCHAN":
            case "GCHANR":
            case "GLSEC":
            case "GLSECR":
            case "GIORH":
            case "GIORHR":
            case "GPIPE":
            case "GUSYI":
                AddBeamSection(card);
                break;
            case "GELTH":
                AddThickness(card);
                break;
            case "GECCEN":
                AddEccentricity(card);
                break;
            case "TDMATER":
                AddMaterialName(card as SifTextCard);
                break;
            case "TDSECT":
                AddSectionName(card as SifTextCard);
                break;
            case "TDLOAD":
                AddLoadCaseName(card as SifTextCard);
                break;
            case "TDSETNAM":
                // With IgnoreSets both set cards are skipped, so GetSets stays empty.
                if (!options.IgnoreSets)
                {
                    AddSetName(card as SifTextCard);
                }

                break;
            case "GSETMEMB":
                if (!options.IgnoreSets)
                {
                    AddSetMembers(card);
                }

                break;
            case "GUNIVEC":
                AddLocalCoordinateSystem(card);
                break;
            case "GELREF1":
                AddReference(card);
                break;
            case "MGMASS":
                AddOneNodedMassElement(card);
                break;
            case "MGSPRNG":
                AddGroundSpringElement(card);
                break;
            case "MGLMASS":
                AddTwoNodedMassElement(card);
                break;
            case "BNMASS":
                AddNodeMass(card);
                break;
            case "BEUSLO":
                AddSurfaceLoads(card);
                break;
            case "SCONCEPT":
                AddConcept(card);
                break;
            case "SCONMESH":
                AddConceptFiniteElementRepresentation(card);
                break;
            case "SCONPLIS":
                AddConceptPropertyList(card);
                break;
            case "SPROSELE":
                AddConceptPropertySelector(card);
                break;
            case "SPROHYDR":
                AddConceptHydrodynamicAttributes(card);
                break;
            case "TDSCONC":
                AddConceptName(card as SifTextCard);
                break;
        }
    }
}
