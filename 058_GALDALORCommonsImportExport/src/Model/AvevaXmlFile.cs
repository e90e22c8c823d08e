/*
 * Reads a ship model from an XML file with Ship.Open and builds structural objects, surfaces,
 * panels, plates, stiffeners, holes, face plates and brackets in a StructuralPartModel. Read
 * numbers the plane-panel stiffeners first and then hands off to CreateShipStructures, which runs
 * in phases. It creates surface concepts one item at a time, builds their geometry in parallel,
 * then turns them into panels one at a time, and at the end splits the recorded panels by their
 * stiffener groups. Plane panels whose Instance is Both are imported twice, the second time
 * reflected through the XZ plane, and their plates get a "/ref" suffix. Curved panels become NURBS
 * outer-shell panels, with their own mirror copy. Instance fields carry state between these steps:
 * the symmetry transform, the name-to-object caches, the panel list used for stiffener splitting,
 * and the stiffener-to-CompId map. XML coordinates are divided by 1000 before they enter the
 * model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ImportExport.Model.Pss;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.NurbsLib;
using GALDALOR.Commons.SurfaceGeometry.Services;
using System.Threading.Tasks;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.ImportExport.Tools;

namespace GALDALOR.Commons.ImportExport.Model
{
    /// <summary>
    /// Keeps import state in its fields for the whole run. Nothing in this class clears them, so
    /// entries from an earlier Read are still there during a later one.
    /// </summary>
    public class AvevaXmlFile
    {

        /// <summary>
        /// Assigned at the start of CreateShipStructures as a reflection through the XZ plane.
        /// Every point or normal that may belong to a reflected copy passes through it together
        /// with a makeReflection flag, so it must be set before any geometry is created.
        /// </summary>
        SymmetryTransform _symmetryTransform;

        /// <summary>
        /// Import data from XML file and put it in StructuralPartModel
        /// </summary>
        public void Read(string fileNamePath, StructuralPartModel structuralPartConcept)
        {
            // FileMode.Open throws if the file does not exist. The stream stays open until Read
            // returns, so it spans both parsing and building.
            using var reader = new FileStream(fileNamePath, FileMode.Open);
            // read XML into shipp
            var sideOption = EnumImportSideOptions.BothSides;
            // Compared with the diagonal of a panel extent in raw file units, before any division
            // by 1000. Plane panels with a smaller diagonal are not imported.
            double sizeLimitSkip = 3000;
            var xmlShip = Ship.Open(reader);
            // Must run before CreateShipStructures, because CreatePlaneStiffenerGroups stores each
            // stiffener's CompId in StiffenerToDexObjectMap.
            AssignUniqueIdsForStiffeners(xmlShip);
            // The whole build runs inside one InitializationScope, which is disposed when
            // CreateShipStructures returns or throws.
            using (new InitializationScope())
            {
                // outerShellOnly is passed as false, and sizeLimitSkip filters small plane panels.
                CreateShipStructures(structuralPartConcept, xmlShip, sideOption, false,
                    sizeLimitSkip);
            }
        }

        /// <summary>
        /// Assigns Id to Stiffeners in XML importer stored as int CompId. This is used to filter import by selected objects.
        /// </summary>
        /// <param name="ship">Ship model from XML importer</param>
        public void AssignUniqueIdsForStiffeners(Ship ship)
        {
            // A running counter shared across all blocks, so the numbers are unique for the whole
            // ship and not per panel.
            var idIndex = 0;

            // The traversal order is block, then plane panel, then stiffener group, then
            // stiffener. Curved panels and other item types are not visited, so their stiffeners
            // keep whatever CompId the file gave them.
            foreach (var stiffener in ship.Block.SelectMany(block => block.Items)
                .OfType<PlanePanelT>().SelectMany(planePanel => planePanel.Items)
                .OfType<PlaneStiffenerGroupT>().SelectMany(stiffenerGroup => stiffenerGroup.Stiffener))
            {
                // Example: two plane panels with 3 and 2 stiffeners in file order receive 0, 1, 2
                // and 3, 4.
                stiffener.CompId = idIndex++;
            }
            
        }

        /// <summary>
        /// Check if side of a panel extent is on import side (origin 0,0,0)
        /// </summary>
        /// <param name="extent"></param>
        /// <param name="sideOption"></param>
        /// <returns></returns>
        private bool IsExtentOnImportSide(Extent3dT extent, EnumImportSideOptions sideOption)
        {
            // A threshold on the Y coordinate, in file units, that a panel must pass to count as
            // lying on one side.
            double shellThickness = 300;
            // With BothSides every extent is accepted, whatever its Y range.
            if (sideOption == EnumImportSideOptions.BothSides)
            {
                return true;
            }

            if (sideOption == EnumImportSideOptions.Portside)
            {
                // Example: an extent with Y from -250 to 4000 is rejected for Portside, because
                // its minimum does not go below -300.
                if (extent.Min.Y < -shellThickness)
                {
                    return true;
                }

                return false;
            }

            if (sideOption == EnumImportSideOptions.StarboardSide)
            {
                // The same extent, with a maximum of 4000 above 300, is accepted for
                // StarboardSide.
                if (extent.Max.Y > shellThickness)
                {
                    return true;
                }

                return false;
            }

            // Any other option value imports the panel.
            return true;
        }

        /// <summary>
        /// Create shipStructures
        /// </summary>
        /// <param name="part"></param>
        /// <param name="xmlShip"></param>
        private void CreateShipStructures(StructuralPartModel part, Ship xmlShip,
            EnumImportSideOptions sideOption, bool outerShellOnly, double sizeLimitSkip)
        {
            // Each tuple holds the XML item, its structural object, its plane position, its
            // local-to-world matrix, its surface concepts, the panels created later for it, and
            // whether it is the reflected copy. The list is filled one item at a time and then
            // read by the parallel geometry phase and the panel phase.
            var dataPers =
                new List<Tuple<object, StructuralObject, double, Matrix3DS, List<SurfaceConcept>, List<Panel>, bool
                >>();

            // Create symmetry transform. This is independent of blocks and panels.
            _symmetryTransform = new SymmetryTransform(EnumUVPlane.XZ);

            // Create the geometry and the panels
            var stopWatch = DateTime.Now;
            // The two nested loops visit every item of every block in file order.
            foreach (var ShipBlock in xmlShip.Block)
            foreach (var obj in ShipBlock.Items)
            {
                // Pass i = 0 builds the item as stored and pass i = 1 builds the reflected copy.
                // Only plane panels whose Instance is Both reach the second pass. A curved panel
                // breaks out after the first pass, because its mirror is made inside
                // CreateCurvedPanel.
                for (var i = 0; i < 2; i++)
                {
                    // An item that is neither a plane nor a curved panel matches neither branch,
                    // so both passes do nothing for it.
                    var item = obj as PlanePanelT;
                    var curvedItem = obj as CurvedPanelT;

                    if (item != null)
                    {
                        try
                        {
                            // Check if import is for one or both sides
                            if (IsExtentOnImportSide(item.Extent, sideOption) == false)
                            {
                                // This continue jumps to the next pass and skips the Instance
                                // check below. An off-side panel is therefore tested again with i
                                // = 1 and rejected again, so neither copy is imported.
                                continue;
                            }

                            // Create or find structural StructuralObject
                            var structuralObject =
                                CreateOrFindStructureParent(part, item.ModelRef, item.CoordSys, out var position);

                            // Create the SurfaceConcept
                            var localToWorld = new Matrix3DS();
                            // Returns null for panels under the size limit. No tuple is added in
                            // that case, so no panel is created for that copy.
                            var surfaceConcept = CreatePlanePanelGeometryAndSetFunctionType(part, item, structuralObject, position,
                                sideOption, outerShellOnly, sizeLimitSkip, out localToWorld, i == 1);
                            
                            if (surfaceConcept != null)
                            { 
                                // The panel list starts empty and is filled in the third phase,
                                // after the geometry exists.
                                dataPers.Add(new
                                        Tuple<object, StructuralObject, double, Matrix3DS, List<SurfaceConcept>,List<Panel>, bool>(
                                        obj, structuralObject, position, localToWorld, surfaceConcept, new(),i==1));
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure only abandons this copy of the panel. The Instance check
                            // after the catch still runs, so a reflected copy can still be
                            // attempted.
                            Console.WriteLine("Geometry import of planePanel " + item.ObjId + " failed.");
                            Console.WriteLine(e);
                        }

                        // For panels not marked Both, this ends the loop after the first pass.
                        if (item.Instance != PlanePanelTInstance.Both)
                        {
                            break;
                        }
                    }
                    else if (curvedItem != null && IsExtentOnImportSide(curvedItem.Extent, sideOption))
                    {
                        // Create or find StructuralObject
                        var structuralObject =
                            CreateOrFindCurvedStructureParent(part);
                        // Curved panels are built fully right here, including their panels, and do
                        // not go through the later phases.
                        CreateCurvedPanel(part, curvedItem, structuralObject, sideOption, outerShellOnly);
                        break;
                    }
                }
            }

            // Geometry for different tuples is built in parallel. Each tuple has its own try, so
            // one failed surface does not stop the others.
            Parallel.ForEach(dataPers, itemTuple =>
            {
                try
                {
                    // Build concept and geometry. This must be done before creating stiffeners.
                    foreach (var surfaceConcept in itemTuple.Item5)
                    {
                        surfaceConcept.BuildGeometry(
                            GeometryAsyncService.Service);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error in creating surface geometry for item " + itemTuple);
                    Console.WriteLine(e);
                }
            });
            
            // Runs one item at a time. Panel creation appends to _stiffenerPanels and
            // StiffenerToDexObjectMap, which are an ordinary List and Dictionary.
            foreach(var itemTuple in dataPers)
            {
                try
                {
                    var obj = itemTuple.Item1;
                    var structuralObject = itemTuple.Item2;
                    var position = itemTuple.Item3;
                    var localToWorld = itemTuple.Item4;
                    var surfaceConcept = itemTuple.Item5;

                    var item = obj as PlanePanelT;

                    if (item != null)
                    {
                        // Index 0 is the single concept that CreatePlanePanelGeometry puts in the
                        // list. Item7 carries the reflection flag into every point and normal
                        // transform.
                        var panels = CreatePlanePanel(part, item, structuralObject, surfaceConcept[0], position,
                            localToWorld, sideOption, outerShellOnly, sizeLimitSkip, itemTuple.Item7);
                        
                        // The panels are kept on the tuple. Later work on the same item reaches
                        // them through the tuple and not through the return value.
                        itemTuple.Item6.AddRange(panels);
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine("Error in building geometry for item " + itemTuple);
                    Console.WriteLine(e);
                }
            }

            // Measures the first three phases, from the start of geometry creation to this point.
            var timeElapsed = DateTime.Now - stopWatch;
            
            // Example: 125 seconds prints "2 min 5 sec", using the Minutes and Seconds components
            // of the TimeSpan.
            if(timeElapsed.TotalSeconds > 60)
                Console.WriteLine("...updating stiffeners. ...elapsed time: " + timeElapsed.Minutes + " min " + timeElapsed.Seconds + " sec");
            else
                Console.WriteLine("...updating stiffeners. ...elapsed time: " + timeElapsed.Seconds + " sec");

            // Each registered panel is split once per stiffener group. The results go into that
            // panel's own Item1 list, so parallel iterations do not write to a shared list. Curved
            // panels are registered with no groups, so nothing happens for them.
            Parallel.ForEach(_stiffenerPanels, panel =>
            {
                foreach (var stiffenerGroup in panel.Item3)
                {
                    panel.Item1.AddRange(CreateStiffenerHelper.SplitPanelForStiffeners(panel.Item2, stiffenerGroup.Stiffeners.ToList(), true));
                }
            });
            
            // Failed results are removed only after every split has finished, one panel at a time.
            foreach (var panel in _stiffenerPanels)
            {
                StructuralPartModel.DeleteFailedObjects(panel.Item1);
            }
        }

        /// <summary>
        /// Create structure parent, if it is not created before
        /// </summary>
        /// <param name="part"></param>
        /// <param name="modelRef"></param>
        private StructuralObject CreateOrFindStructureParent(StructuralPartModel part, ModelRefT modelRef,
            CoordSysT coordSys, out double position)
        {

            // The return value is the StructuralType, while objectName carries the generated name
            // that is used as the cache key.
            var name = GetStructureTypeNameFromCoords(coordSys, out string objectName, out position);

            StructuralObject structuralObject = null;
            // Keyed by the generated name, so all panels in the same plane share one structural
            // object. Example: two panels with a Z-dominant W axis and origin Z 12000 both land in
            // "Deck 12000".
            if (_structuralObjects.ContainsKey(objectName) == false)
            {
                structuralObject = part.CreateStructuralObject(objectName);
                _structuralObjects.Add(objectName, structuralObject);
            }
            else
            {
                structuralObject = _structuralObjects[objectName];
            }

            // Reassigned on every call. The last panel that maps to a name decides the object's
            // type.
            structuralObject.Type = name;
            return structuralObject;
        }

        /// <summary>
        /// Create shell object, if it is not created before
        /// </summary>
        private StructuralObject CreateOrFindCurvedStructureParent(StructuralPartModel part)
        {
            // One fixed name, so every curved panel in the import goes into the same structural
            // object.
            string objectName = "Outer Shell";
            StructuralObject structuralObject;
            if (_curvedObjects.ContainsKey(objectName) == false)
            {
                structuralObject = part.CreateStructuralObject(objectName);
                // Registered in both caches. _curvedObjects answers the existence check, and
                // _structuralObjects provides the object on later calls.
                _structuralObjects.Add(objectName, structuralObject);
                _curvedObjects.Add(objectName, structuralObject);
            }
            else
            {
                structuralObject = _structuralObjects[objectName];
            }

            // Every curved panel is typed as outer shell, whatever its orientation.
            structuralObject.Type = StructuralType.OuterShell;
            return structuralObject;
        }

        /// <summary>
        /// Get appropriate StructureTypeName from the coordinate system of ProfilePanel
        /// </summary>
        /// <param name="coordSys"></param>
        /// <returns></returns>
        private StructuralType GetStructureTypeNameFromCoords(CoordSysT coordSys, out string name, out double position)
        {
            // These defaults are returned when no component of the W axis strictly dominates the
            // other two.
            StructuralType type = StructuralType.OuterShell;
            name = "Undefined";
            position = 0;
            // The W axis is treated as the plane normal, and its largest absolute component picks
            // the structure type.
            var absoluteX = Math.Abs(coordSys.Waxis.X);
            var absoluteY = Math.Abs(coordSys.Waxis.Y);
            var absoluteZ = Math.Abs(coordSys.Waxis.Z);
            // The comparisons are strict. A 45-degree normal such as (0.7071, 0, 0.7071) ties,
            // falls through every branch, and returns OuterShell with the name "Undefined" and
            // position 0. All such panels share that one object.
            if (absoluteZ > absoluteX && absoluteZ > absoluteY)
            {
                type = StructuralType.Deck;
                // The origin value is concatenated with default double formatting, so the name
                // depends on the current culture.
                name = "Deck " + coordSys.Origin.Z;
                position = coordSys.Origin.Z;
            }
            else if (absoluteX > absoluteY && absoluteX > absoluteZ)
            {
                type = StructuralType.TransverseBulkhead;
                name = "Transverse Bulkhead " + coordSys.Origin.X;
                position = coordSys.Origin.X;
            }
            else if (absoluteY > absoluteX && absoluteY > absoluteZ)
            {
                type = StructuralType.LongitudinalBulkhead;
                name = "Longitudinal Bulkhead " + coordSys.Origin.Y;
                position = coordSys.Origin.Y;

            }
            return type;
        }


        /// <summary>
        /// Matches only a W axis that is within 1e-6 of a positive unit axis. Negative or tilted
        /// normals keep the defaults, GLOBALY/GLOBALZ with the Y and Z coordinates.
        /// </summary>
        private void GetDistRefAndValuesFromCoords(CoordSysT coordSys, Point3D p3D, out EnumDistRef distRefU,
            out double valueU, out EnumDistRef distRefV, out double valueV)
        {
            distRefU = EnumDistRef.GLOBALY;
            distRefV = EnumDistRef.GLOBALZ;

            valueU = p3D.Y;
            valueV = p3D.Z;

            // DECK
            if (Math.Abs(coordSys.Waxis.Z - 1) < 1e-6)
            {
                distRefU = EnumDistRef.GLOBALX;
                distRefV = EnumDistRef.GLOBALY;

                valueU = p3D.X;
                valueV = p3D.Y;
                return;
            }

            // TB
            if (Math.Abs(coordSys.Waxis.X - 1) < 1e-6)
            {
                distRefU = EnumDistRef.GLOBALY;
                distRefV = EnumDistRef.GLOBALZ;

                valueU = p3D.Y;
                valueV = p3D.Z;
                return;
            }

            // LongBHD
            if (Math.Abs(coordSys.Waxis.Y - 1) < 1e-6)
            {
                distRefU = EnumDistRef.GLOBALX;
                distRefV = EnumDistRef.GLOBALZ;
                valueU = p3D.X;
                valueV = p3D.Z;
            }
        }

        /// <summary>
        /// Get appropriate StiffenerType for ProfilePanel
        /// </summary>
        private EnumSurfaceFunctionType GetFunctionTypeFromCoords(CoordSysT coordSys)
        {
            // Returned when no component of the W axis reaches 0.95.
            var functionType = EnumSurfaceFunctionType.Other;

            // DECK
            if (Math.Abs(coordSys.Waxis.Z) >= 0.95)
            {
                functionType = EnumSurfaceFunctionType.Deck;
            }

            // TB
            else if (Math.Abs(coordSys.Waxis.X) >= 0.95)
            {
                functionType = EnumSurfaceFunctionType.Bulkhead;
            }

            // LongBHD
            else if (Math.Abs(coordSys.Waxis.Y) >= 0.95)
            {
                functionType = EnumSurfaceFunctionType.LONGBHD;
            }

            return functionType;
        }

        /// <summary>
        /// Create one Panel geometry.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="planePanel"></param>
        private List<SurfaceConcept> CreatePlanePanelGeometryAndSetFunctionType(
            StructuralPartModel part, PlanePanelT planePanel,
            StructuralObject structuralObject, double position, EnumImportSideOptions sideOption, bool outerShellOnly, double sizeLimitSkip, out Matrix3DS localToWorld, bool makeReflection)

        {
            // The out parameter has to be assigned before the early return below.
            localToWorld = new Matrix3DS();

            var extent = planePanel.Extent;
            var deltaX = extent.Max.X - extent.Min.X;
            var deltaY = extent.Max.Y - extent.Min.Y;
            var deltaZ = extent.Max.Z - extent.Min.Z;

            // Example: an extent of 2000 by 1000 by 0 has a diagonal of about 2236, which is below
            // 3000, so the panel is skipped and null is returned.
            if (Math.Sqrt(
                    deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ)
                < sizeLimitSkip)
            {
                return null;
            }


            // Decided from the unreflected coordinate system. The reflection flag has no effect on
            // this classification.
            var functionType = GetFunctionTypeFromCoords(planePanel.CoordSys);

            // CreatePlaneSurface always returns a concept, so the list has one element and index 0
            // below exists.
            var surfaceConcept = CreatePlanePanelGeometry(part, planePanel, functionType, out localToWorld, makeReflection);

            var newSurf = surfaceConcept[0];
            
            // Set on both the concept and its generated surface, so each carries the
            // classification.
            newSurf.FunctionType = functionType;

            newSurf.Surface.FunctionType = functionType;
            
            return surfaceConcept;
        }

        /// <summary>
        /// Create one Panel geometry.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="planePanel"></param>
        private IEnumerable<Panel> CreatePlanePanel(
            StructuralPartModel part, PlanePanelT planePanel,
            StructuralObject structuralObject, SurfaceConcept surfaceConcept, double position,
            Matrix3DS localToWorld, EnumImportSideOptions
                sideOption, bool outerShellOnly, double sizeLimitSkip, bool makeReflection)

        {
            var panels = new List<Panel>();

            // A surface whose geometry produced no faces yields no panel. It is then also not
            // registered for stiffener splitting.
            if (surfaceConcept.Surface.Faces.Count <= 0)
            {
                return panels;
            }
            if (surfaceConcept.Surface.Faces[0].GetArea() < 1.0) // If area is < 1 m2 -> return
            {
                return panels;
            }
            // Uses the first face's normal, reflected for the second copy. Stiffener panel sides
            // and the general plate projection then follow the mirrored orientation.
            var normalVector = (Vector3DS) surfaceConcept.Surface.Faces[0].GetSurfaceNormal();
            _symmetryTransform.TransformDueToSymmetry(ref normalVector,makeReflection);

            var coordSys = planePanel.CoordSys;

            var surfaces = new List<Surface> {(Surface) surfaceConcept.Surface};

            // The plane position from GetStructureTypeNameFromCoords, divided by 1000 like all
            // other coordinates.
            var lengthParameters = new List<LengthParameter> { new LengthParameter(position / 1000) };

            var strakeDirection = GetStrakeDirection(structuralObject.Type);

            CreatePanelHelper.CreatePanel(part, structuralObject, surfaces, lengthParameters, strakeDirection); // creates panel and connects surfaceConcept

            // Takes the last panel of the structural object as the one that CreatePanel has just
            // added.
            var panel = structuralObject.Panels[structuralObject.Panels.Count - 1];
            
            panels.Add(panel);

            // Registered before stiffeners exist. Item3 is filled further down, after the
            // stiffener concepts are created, and Item1 receives the split results in
            // CreateShipStructures.
            var panelData = new Tuple<List<ResultItem>, Panel, List<StiffenerGroup>>(new(), panel, new());

            _stiffenerPanels.Add(panelData);
            
            var listStiffeners = new List<Stiffener>();

            var listSeamGroups = new List<PlaneSeamGroupT>();
            var listPlateGroups = new List<PlanePlateGroupT>();
            var listStiffenerGroups = new List<PlaneStiffenerGroupT>();
            var listHoleGroups = new List<PlaneHoleGroupT>();
            var listFacePlateGroups = new List<PlaneFaceplateGroupT>();
            var listBracketGroups = new List<PlaneBracketGroupT>();
            var listLimits = new List<PlaneBoundaryTLimit>();

            // Sorts the panel's items by type into the lists above, and copies its boundary limits
            // in order.
            UpdatePlanePanelGroups(planePanel, listSeamGroups, listPlateGroups, listStiffenerGroups, listHoleGroups,
                listFacePlateGroups, listBracketGroups, listLimits);
            
            // One plate group, or no seams, gives indexed plate groups, and only groups with
            // exactly one plate are created. Two or more groups with seams give one general group.
            // Zero plate groups with seams matches neither branch, so no plates are created.
            if (listPlateGroups.Count == 1 || listSeamGroups.Count == 0)
            {
                foreach (var planePlateGroup in listPlateGroups)
                {
                    if (planePlateGroup.Plate.Length == 1) // Only create indexed if just 1 plate for the plateGroup
                        CreateIndexedPlateGroup(panel, planePlateGroup, makeReflection);
                }
            }
            else if (listPlateGroups.Count > 1)
            {
                // The normal passed here is already reflected, while the plate and seam points are
                // reflected inside the method.
                CreateGeneralPlateGroup(panel, listLimits, listSeamGroups,listPlateGroups, localToWorld, (Vector3D) normalVector, makeReflection);
            }

            // Stiffeners are collected into listStiffeners here but become stiffener groups only
            // in the call after UpdateRelations.
            CreatePlaneStiffenerGroups(panel, listStiffenerGroups, (Vector3D) normalVector, localToWorld, listStiffeners, coordSys, makeReflection);

            CreatePlanePanelHoleGroups(panel, listHoleGroups, localToWorld, makeReflection);

            // Relations are updated after plates, stiffener paths and holes exist, and before the
            // stiffener concepts are grouped.
            panel.UpdateRelations();


            CreateStiffenerHelper.CreateStiffenersConcepts(panel, listStiffeners, 1, true,
                StiffenerGroupingOptions.GroupByDependency);
            // Captured before face plates and brackets are added. Only these groups take part in
            // the final split in CreateShipStructures.
            panelData.Item3.AddRange(panel.StiffenerGroups);
            
            CreatePlanePanelFacePlateGroups(panel, listFacePlateGroups, coordSys, localToWorld, makeReflection);

            // Each bracket becomes a separate panel under the same structural object, not part of
            // this panel.
            CreatePlanePanelBracketGroups(part, structuralObject, listBracketGroups, localToWorld, makeReflection);

            
            
            return panels;
        }

        /// <summary>
        /// Gets reference to a planePanelGroup
        /// </summary>
        /// <param name="planePanel"></param>
        /// <param name="listSeamGroups"></param>
        /// <param name="listPlateGroups"></param>
        /// <param name="listStiffenerGroups"></param>
        /// <param name="listHoleGroups"></param>
        private void UpdatePlanePanelGroups(PlanePanelT planePanel, List<PlaneSeamGroupT> listSeamGroups,
            List<PlanePlateGroupT> listPlateGroups, List<PlaneStiffenerGroupT> listStiffenerGroups,
            List<PlaneHoleGroupT> listHoleGroups, List<PlaneFaceplateGroupT> listFacePlateGroups,
            List<PlaneBracketGroupT> listBracketGroups, List<PlaneBoundaryTLimit> listLimits)
        {
            // Copied in file order. CreateGeneralPlateGroup takes its origin from the first limit,
            // and plate limits are found by their index in this list.
            foreach (var limit in planePanel.Boundary.Limit)
            {
                listLimits.Add(limit);
            }
            // Each item is tested against the six group types and added to the first list it
            // matches. Items of other types are ignored.
            foreach (var item in planePanel.Items)
            {
                var seamGroup = item as PlaneSeamGroupT;
                var plateGroup = item as PlanePlateGroupT;
                var stiffenerGroup = item as PlaneStiffenerGroupT;
                var holeGroup = item as PlaneHoleGroupT;
                var facePlateGroup = item as PlaneFaceplateGroupT;
                var bracketGroup = item as PlaneBracketGroupT;
                if (seamGroup != null) { listSeamGroups.Add(seamGroup); }
                else if (plateGroup != null)
                {
                    listPlateGroups.Add(plateGroup);
                }
                else if (stiffenerGroup != null)
                {
                    listStiffenerGroups.Add(stiffenerGroup);
                }
                else if (holeGroup != null)
                {
                    listHoleGroups.Add(holeGroup);
                }
                else if (facePlateGroup != null)
                {
                    listFacePlateGroups.Add(facePlateGroup);
                }
                else if (bracketGroup != null)
                {
                    listBracketGroups.Add(bracketGroup);
                }
            }
        }

        /// <summary>
        /// Create indexed (simple) plateGroup.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="planePlateGroup"></param>
        private void CreateIndexedPlateGroup(Panel panel,
            PlanePlateGroupT planePlateGroup, bool makeReflection)
        {

            // Thickness is converted to double and applied in millimetres.
            var thickness = (double) planePlateGroup.Material.Thickness;
            var plateGroup = panel.CreatePlateGroupIndexedFace("PlateGroup1");
            // Only the first plate is read. The caller calls this method only for groups that hold
            // exactly one plate.
            var plate = planePlateGroup.Plate[0];
            // The "/ref" suffix tells a reflected copy's plate apart from the original's.
            var name = plate.Name + (makeReflection ? "/ref" : "");
            // Index 0 ties the plate to the first face of the panel surface.
            var plateConcept = (PlateIndexedFace) plateGroup.CreateIndexedPlate(name, 0);
            plateConcept.T.ValueInMillimeter = thickness;
        }

        /// <summary>
        /// Create generel plateGroup.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="listSeamGroups"></param>
        /// <param name="listPlateGroups"></param>
        /// <param name="listLimits"></param>
        /// <param name="localToWorld"></param>
        /// <param name="normal"></param>
        /// <param name="makeReflection"></param>
        private void CreateGeneralPlateGroup(Panel panel, IList<PlaneBoundaryTLimit> listLimits, IEnumerable<PlaneSeamGroupT> listSeamGroups,
            IEnumerable<PlanePlateGroupT> listPlateGroups, Matrix3DS localToWorld, Vector3D normal, bool makeReflection)
        {
            // Create genral groups
            var generalGroup = panel.CreateGeneralPlateGroup("GeneralPlateGroup");
            // Stays null when the panel has no boundary limits.
            Point3D? origin3d = null;

            foreach (var limit in listLimits)
            {
                var startPoint2D = limit.StartPoint2d;
                // Only the first limit's start point is used. Later limits leave the origin
                // unchanged.
                if (origin3d == null)
                {
                    // U and V are divided by 1000 and placed in the local plane at z = 0 before
                    // the transform to world coordinates.
                    var startPoint = new Point3D(startPoint2D.U / 1000.0, startPoint2D.V / 1000.0, 0);
                    origin3d = localToWorld.Transform(startPoint);
                    var point3DS = (Point3DS) origin3d.Value;
                    _symmetryTransform.TransformDueToSymmetry(ref point3DS, makeReflection);
                    origin3d = (Point3D) point3DS;
                }
            }

            // Without limits the method returns here and leaves the general group it created
            // empty.
            if (origin3d == null)
            {
                return;
            }

            // Plate topology maps between 2D and 3D by projection from the first limit point along
            // the panel normal.
            panel.PlateTopology.TranformFunctionUv3D = new TransferFunctionProjection2D(origin3d.Value, normal);

            var seamGuidToNameMap = new Dictionary<int, string>();
            foreach (var seamGroup in listSeamGroups)
            {
                foreach (var seam in seamGroup.Seam)
                {
                    // The seam CompId serves both as the click-data name and as the map key that
                    // plate limits use to refer to the seam.
                    var id = seam.CompId;
                    var name = id.ToString();
                    var clickData = generalGroup.CreatePathClickData(name, "Seam_" + name).Path as PathClickData;

                    if (clickData == null)
                    {
                        // This exception is not caught in this method. It propagates to the catch
                        // in CreateShipStructures and stops the rest of this panel's creation.
                        throw new NullReferenceException("Error in creating clickData for a generalPlateGroup");
                    }

                    var startPoint2d = seam.Trace.StartPoint2d;
                    var startPoint = new Point3D(startPoint2d.U / 1000.0, startPoint2d.V / 1000.0, 0);
                    var startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                    _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS, makeReflection);
                    // Both lists receive one entry per point: the local 2D point and its world
                    // point, reflected when needed.
                    clickData.ClickPoints2D.Add(startPoint);
                    clickData.ClickPoints.Add((Point3D) startPoint3DS);

                    // The seam path is the start point followed by each segment's end node, in
                    // file order.
                    foreach (var segment2d in seam.Trace.Segment2d)
                    {
                        startPoint = new Point3D(segment2d.Node2d.U / 1000.0, segment2d.Node2d.V / 1000.0, 0);
                        startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                        _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS, makeReflection);
                        clickData.ClickPoints2D.Add(startPoint);
                        clickData.ClickPoints.Add((Point3D) startPoint3DS);
                    }

                    // Dictionary.Add throws if two seams in the panel share a CompId.
                    seamGuidToNameMap.Add(seam.CompId, clickData.Name);
                }
            }

            foreach (var plateGroup in listPlateGroups)
            {
                foreach (var plate in plateGroup.Plate)
                {
                    // Each plate has its own try, so a failing plate, for example one that refers
                    // to an unknown seam, is logged and the others are still created.
                    try
                    {
                        var name = plate.Name + (makeReflection ? "/ref" : "");
                        var plateConcept = (GeneralPlate)generalGroup.CreateGeneralPlate(name);

                        // Every plate takes the thickness of its plate group.
                        plateConcept.T.ValueInMillimeter = (double) plateGroup.Material.Thickness;
                        AssignSeamsAndLimitPointsToGeneralPlate(plate, plateConcept, listLimits, seamGuidToNameMap);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns seams and limitPoints to generalPlate.
        /// </summary>
        /// <param name="planePlate"></param>
        /// <param name="plate"></param>
        /// <param name="listLimits"></param>
        /// <param name="seamMap"></param>
        private static void AssignSeamsAndLimitPointsToGeneralPlate(PlanePlateT planePlate, GeneralPlate plate,
            ICollection<PlaneBoundaryTLimit> listLimits, IReadOnlyDictionary<int, string> seamMap)
        {
            var limitPointIndex = new List<int>();
            foreach (var limit in planePlate.Limit)
            {
                switch (limit.ModelRef.CompType)
                {
                    case CompTypeT.Limit:
                    {
                        // FindIndex returns -1 when no boundary limit has that CompId, and the
                        // reference is then ignored.
                        var limitIndex = listLimits.ToList().FindIndex(x => x.CompId == limit.ModelRef.CompId);
                        if (limitIndex > -1)
                        {
                            // indicate that plate has a point to create
                            limitPointIndex.Add(limitIndex);
                            // store index for next point
                            var nextIndex = limitIndex + 1 < listLimits.Count ? limitIndex + 1 : 0;
                            // Example: with 4 limits, a match at index 3 stores 3 and then wraps
                            // the next index to 0.
                            limitPointIndex.Add(nextIndex);
                            // Above is a hack to handle that the points in the plate and plateGroup are not ordered the same way, are rotated 1 nudge. 
                        }
                        break;
                    }
                    case CompTypeT.Seam:
                    {
                        // The indexer throws KeyNotFoundException if the seam was not in the
                        // panel's seam groups. Seam references added before that point stay on the
                        // plate.
                        var name = seamMap[limit.ModelRef.CompId];
                        plate.AddSeamReference(name);
                        break;
                    }
                }
            }

            foreach (var limit in planePlate.Limit)
            {
                var startPoint2D = limit.StartPoint2d;
            }
        }

        /// <summary>
        /// Create profile webSideOrientation and panelSide for stiffener from coords.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="listStiffenerGroups"></param>
        /// <param name="normal"></param>
        /// <param name="localToWorld"></param>
        /// <param name="stiffenerConcepts"></param>
        /// <param name="coordSys"></param>
        /// <param name="makeReflection"></param>
        private void CreatePlaneStiffenerGroups(Panel panel,
            List<PlaneStiffenerGroupT> listStiffenerGroups, Vector3D normal, Matrix3DS localToWorld, List<Stiffener> stiffenerConcepts, CoordSysT coordSys, bool makeReflection)
        {
            // Create stiffener proerties
            foreach (var stiffenerGroup in listStiffenerGroups)
            {
                if (stiffenerGroup == null)
                {
                    continue;
                }

                // The bar shape is parsed once per group, and every stiffener in the group shares
                // those dimensions.
                var barShape = stiffenerGroup.Material.BarShape;

                ParseBarshapeParameters(barShape.BarType, barShape.Parameters, out var profType, out var hw, out var tw, out var bf, out var tf);

                for (int pIndex = 0; pIndex < stiffenerGroup.Stiffener.Length; pIndex++)
                {
                    var points = new List<Point3D>();
                    var stiffener = stiffenerGroup.Stiffener[pIndex];

                    var startpoint = stiffener.Trace.StartPoint2d;
                    var inclination = stiffener.Inclination;

                    // Stiffeners without a web are skipped and get no entry in
                    // StiffenerToDexObjectMap.
                    if (stiffener.Web == null)
                    {
                        continue;
                    }

                    // The side comes from comparing the panel normal with the web's coordinate
                    // system.
                    GetWebOrientationPanelSide(normal, stiffener.Web.CoordSys, out var webSideOrientation,
                        out var panelSide);

                    // Decided by the panel's coordinate system, so every stiffener on the panel
                    // gets the same type.
                    GetStiffenerpropertiesFromCoordSys(coordSys, out var stiffenerType);

                    var stiffenerConcept = new Stiffener
                    {
                        Type = stiffenerType,
                        Panel = panel,
                        WebOrientation = {Value = webSideOrientation},
                        PanelSide = {Value = panelSide},
                        FlangeOrientation = {Value = FlangeOrientations.Right}

                    };

                    // start point must be added
                    var startPoint = new Point3D(startpoint.U / 1000.0, startpoint.V / 1000.0, 0);
                    // Converts the local start point to world coordinates and then reflects it for
                    // the second copy.
                    var startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                    _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS, makeReflection);
                    points.Add(RoundTo100thMM((Point3D) startPoint3DS));

                    // Only traces with at most one segment are made into stiffeners. Traces with
                    // more segments produce no stiffener and no map entry.
                    if (stiffener.Trace.Segment2d.Length <= 1)
                    {

                        // Adds the end node of the single segment, if there is one, after the
                        // start point.
                        for (int sIndex = 0; sIndex < stiffener.Trace.Segment2d.Length; sIndex++)
                        {
                            var segment = stiffener.Trace.Segment2d[sIndex];
                            startPoint = new Point3D(segment.Node2d.U / 1000.0, segment.Node2d.V / 1000.0, 0);
                            startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                            _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS, makeReflection);
                            points.Add(RoundTo100thMM((Point3D) startPoint3DS));
                        }

                        var profileEntry = stiffenerConcept.CreateProfileEntry(barShape.BarType);

                        profileEntry.Properties.FlangeBreadth.ValueInMillimeter = bf;
                        profileEntry.Properties.FlangeThickness.ValueInMillimeter = tf;
                        profileEntry.Properties.WebHeight.ValueInMillimeter = hw;
                        profileEntry.Properties.WebThickness.ValueInMillimeter = tw;
                        // The bar type string serves both as the profile entry name and as the
                        // profile name.
                        profileEntry.Properties.ProfileName = barShape.BarType;
                        profileEntry.Properties.ProfileType = profType;
                        profileEntry.Properties.IsTBar = false;

                        var clickData = new PathClickData();
                        stiffenerConcept.Path = clickData;
                        // The path is the start point and, when present, the end point, both in
                        // world coordinates.
                        clickData.ClickPoints.AddRange(points);
                        stiffenerConcepts.Add(stiffenerConcept);
                        // The reflected pass adds a second entry with the same CompId, so a CompId
                        // can map back from two stiffener concepts.
                        StiffenerToDexObjectMap.Add(stiffenerConcept.Id, stiffener.CompId);
                    }
                }
            }
        }

        /// <summary>
        /// Gets stiffenerconcepts from PlaneHoleGroups.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="listPlaneHoleGroups"></param>
        /// <param name="localToWorld"></param>
        /// <param name="makeReflection"></param>
        private void CreatePlanePanelHoleGroups(Panel panel,
            IEnumerable<PlaneHoleGroupT> listPlaneHoleGroups, Matrix3DS localToWorld, bool makeReflection)
        {
            foreach (var planeHoleGroup in listPlaneHoleGroups)
            {
                if (planeHoleGroup == null)
                {
                    continue;
                }
                // The hole type is read once per group and picks the curve reader for every hole
                // in that group.
                var holeType = planeHoleGroup.HoleShape.HoleType;
                for (var iHole = 0; iHole < planeHoleGroup.Hole.Length; iHole++)
                    AddHole(panel, localToWorld, planeHoleGroup, iHole, makeReflection, holeType);
            }
        }

        /// <summary>
        /// Adds a hole to a plane panel
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="localToWorld"></param>
        /// <param name="planeHoleGroup"></param>
        /// <param name="iHole"></param>
        public void AddHole(Panel panel,
            Matrix3DS localToWorld, PlaneHoleGroupT planeHoleGroup, int iHole, bool makeReflection, string holeType)
        {
            try
            {
                // The reader gets the hole's contour segments together with the matrix, the
                // reflection flag and the shared symmetry transform, so it can produce world
                // points itself.
                var reader = new AvevaCurveReader(planeHoleGroup.Hole[iHole].Contour.Segment2d, localToWorld, makeReflection, _symmetryTransform);
                List<CurvePoint> curvePoints;
                // "HO" and "D" have dedicated readers. Every other type string uses the generic
                // Read.
                switch (holeType)
                {
                    case "HO":
                        curvePoints = reader.ReadManhole();
                        break;
                    case "D": 
                        curvePoints = reader.ReadTypeD();
                        break;
                    default:
                        curvePoints = reader.Read();
                        break;
                }
        
                // Each hole becomes its own general cut-out on the panel.
                CreateCutOutHelper.CreateGeneralCutOutConcept(panel, curvePoints);
            }
            catch (Exception e)
            {
                // A hole that fails is logged and skipped, and the remaining holes are still
                // added.
                Console.WriteLine(e);
            }


        }

        /// <summary>
        /// Adds a cut-out built from the curve returned by GetMockCutoutCurve, using a reader
        /// constructed with no contour.
        /// </summary>
        public void AddMockHole(Panel panel)
        {
            var reader = new AvevaCurveReader();
            var curvePoints = reader.GetMockCutoutCurve();
            CreateCutOutHelper.CreateGeneralCutOutConcept(panel, curvePoints);
        }



        private void CreatePlanePanelFacePlateGroups(Panel panel, IEnumerable<PlaneFaceplateGroupT> listFaceplateGroup, CoordSysT coordSys, Matrix3DS localToWorld, bool makeReflection)
        {
            // Create stiffener proerties
            foreach (var faceplateGroup in listFaceplateGroup)
            {
                if(faceplateGroup is null)
                {
                    continue;
                }

                // As with stiffeners, one parsed bar shape serves every face plate in the group.
                var barShape = faceplateGroup.Material.BarShape;

                ParseBarshapeParameters(barShape.BarType, barShape.Parameters, out var profType, out var hw, out var tw, out var bf, out var tf);

                for (int pIndex = 0; pIndex < faceplateGroup.Faceplate.Length; pIndex++)
                {
                    var points = new List<Point3D>();
                    var faceplate = faceplateGroup.Faceplate[pIndex];

                    var startpoint = faceplate.Trace.StartPoint2d;

                    // start point must be added
                    var startPoint = new Point3D(startpoint.U / 1000.0, startpoint.V / 1000.0, 0);
                    var startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                    _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS, makeReflection);
                    points.Add(RoundTo100thMM((Point3D) startPoint3DS));

                    // Unlike stiffeners, a face plate is created whatever the segment count. With
                    // more than one segment, its point list holds only the start point.
                    if (faceplate.Trace.Segment2d.Length <= 1)
                    {
                        for (int sIndex = 0; sIndex < faceplate.Trace.Segment2d.Length; sIndex++)
                        {
                            var segment = faceplate.Trace.Segment2d[sIndex];
                            startPoint = new Point3D(segment.Node2d.U / 1000.0, segment.Node2d.V / 1000.0, 0);
                            startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                            _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS, makeReflection);
                            points.Add(RoundTo100thMM((Point3D) startPoint3DS));
                        }
                    }

                    GetStiffenerpropertiesFromCoordSys(coordSys, out var stiffenerType);

                    // Face plates always get the FacePlate type, a Normal web, BothSides and a
                    // Right flange, whatever the panel's coordinate system.
                    var stiffenerConcept = new Stiffener
                    {
                        Type = StiffenerType.FacePlate,
                        Panel = panel,
                        WebOrientation = {Value = WebOrientations.Normal},
                        PanelSide = {Value = PanelSides.BothSides},
                        FlangeOrientation = {Value = FlangeOrientations.Right}
                    };

                    var profileEntry = stiffenerConcept.CreateProfileEntry(barShape.BarType);

                    profileEntry.Properties.FlangeBreadth.ValueInMillimeter = bf;
                    profileEntry.Properties.FlangeThickness.ValueInMillimeter = tf;
                    profileEntry.Properties.WebHeight.ValueInMillimeter = hw;
                    profileEntry.Properties.WebThickness.ValueInMillimeter = tw;
                    profileEntry.Properties.ProfileName = barShape.BarType;
                    profileEntry.Properties.ProfileType = profType;
                    profileEntry.Properties.IsTBar = false;

                    // Hands the concept and its world points to the helper, which attaches the
                    // face plate to the panel.
                    CreateFacePlateHelper.AddFacePlate(panel,
                        stiffenerConcept,  points, 0.01);
                }
            }
        }

        private void CreatePlanePanelBracketGroups(StructuralPartModel part, StructuralObject structuralObject, IEnumerable<PlaneBracketGroupT> listBracketGroup, Matrix3DS localToWorld, bool makeReflection)
        {
            // Collected across all groups, so the geometry rebuild and relation update at the end
            // each run once over every bracket.
            var surfaces = new List<SurfaceConcept>();
            var panels = new List<Panel>();
            foreach (var bracketGroup in listBracketGroup)
            {
                if (bracketGroup == null)
                {
                    continue;
                }

                // Each bracket's plate strake uses its group's thickness.
                var thickness = (double)bracketGroup.Material.Thickness;


                for (int pIndex = 0; pIndex < bracketGroup.Bracket.Length; pIndex++)
                {
                    var bracket = bracketGroup.Bracket[pIndex];


                    // Each bracket gets its own surface from its own coordinate system and
                    // contour. The index is 1-based within its group, so bracket names repeat
                    // across groups.
                    var surface = CreatePlaneSurface(part, "Bracket" + (pIndex + 1), EnumSurfaceFunctionType.UNDEFINED, bracket.CoordSys, bracket.SimpleContour, out var localToWorld2, makeReflection);

                    surfaces.Add(surface);
                    // Built right away with the async service so that the surface exists when the
                    // panel is created below. All surfaces are built again in parallel at the end.
                    surface.BuildGeometry(GeometryAsyncService.Service);

                    // Classified from the bracket's own normal with the same 0.95 rule as plane
                    // panels.
                    var functionType = GetFunctionTypeFromCoords(bracket.CoordSys);

                    surface.FunctionType = functionType;
                    surface.Surface.FunctionType = functionType;

                    var useSurfaces = new List<Surface> {(Surface) surface.Surface};

                    var strakeDirection = GetStrakeDirectionFromCoordSys(bracket.CoordSys);

                    // No length parameters are given, unlike plane panels, which pass their plane
                    // position.
                    CreatePanelHelper.CreatePanel(part, structuralObject, useSurfaces, new List<LengthParameter>(), strakeDirection); // creates panel and connects surfaceConcept

                    // As for plane panels, the last panel of the object is taken as the new one.
                    var panel = structuralObject.Panels[structuralObject.Panels.Count - 1];
                    CreatePlatesHelper.AddPlateStrake(panel, EnumDistRef.GLOBALZ, new LengthParameter(1000000), thickness, EnumMaterialSides.NoSide, 1);

                    // If the strake produced no plate, the name is left as it is.
                    var plateConcept = panel?.PlateGroups?.FirstOrDefault()?.Plates?.FirstOrDefault();
                    if (plateConcept != null)
                    {
                        // Plates of the reflected copy get the "/ref" suffix, as in the other
                        // plate creation methods.
                        plateConcept.Name = bracket.Name + (makeReflection ? "/ref" : "");
                    }
                    panels.Add(panel);
                }
            }

            Parallel.ForEach(surfaces, surface =>
            {
                surface.BuildGeometry();
            });

            Parallel.ForEach(panels, panel =>
            {
                panel.UpdateRelations();
            });
        }

        /// <summary>
        /// webOrientation is always Normal. Only panelSide depends on the geometry.
        /// </summary>
        private void GetWebOrientationPanelSide(Vector3D normal, CoordSysT coords, out WebOrientations webOrientation, out PanelSides panelSide)
        {
            webOrientation = WebOrientations.Normal;
            panelSide = PanelSides.Positive;

            var u = new Vector3D(coords.Uaxis.X, coords.Uaxis.Y, coords.Uaxis.Z);
            var v = new Vector3D(coords.Waxis.X, coords.Waxis.Y, coords.Waxis.Z);

            // Computes U × W of the web coordinate system.
            var wCrossUNormalized = Vector3D.CrossProduct(u, v);

            // The sum is near zero only when U × W points opposite to the panel normal.
            var diffVector = wCrossUNormalized + normal;

            // Calculate the length of the difference vector
            var diffLength = diffVector.Length;

            // Tolerance for floating-point arithmetic
            var tolerance = Tolerance.Snap;

            // Example: U = (1, 0, 0) and W = (0, 0, 1) give U × W = (0, -1, 0). With a panel
            // normal of (0, 1, 0) the sum is zero, so the side is Negative. Any other relation
            // stays Positive.
            if (diffLength < tolerance)
            {
                panelSide = PanelSides.Negative;
            }
        }

        private void GetStiffenerpropertiesFromCoordSys(CoordSysT coordSys, out StiffenerType stiffenerType)
        {
            // The default for normals that are not within 1e-5 of a positive unit axis, which
            // includes every negative axis. Example: a W axis of (-1, 0, 0) gives Longitudinal,
            // not Transverse.
            stiffenerType = StiffenerType.Longitudinal;

            // Longitudinal stiffened panel
            if (Math.Abs(coordSys.Waxis.Z - 1) < 1e-5)
            {
                stiffenerType = StiffenerType.Longitudinal; // other alternatives Flat, TBar

            }

                // Frame stiffened panel
            else if (Math.Abs(coordSys.Waxis.X - 1) < 1e-5)
            {
                stiffenerType = StiffenerType.Transverse; // other alternatives Flat, TBar
            }

                // Longitudinal stiffened panel longBHD
            else if (Math.Abs(coordSys.Waxis.Y - 1) < 1e-5)
            {
                stiffenerType = StiffenerType.Longitudinal; // other alternatives Flat, TBar
            }
        }

        /// <summary>
        /// Uses absolute values with a 0.95 tolerance, unlike the exact check above. Z and Y
        /// normals give Transverse, an X normal gives Vertical, and anything else gives
        /// Longitudinal.
        /// </summary>
        private static EnumStrakeDirection GetStrakeDirectionFromCoordSys(CoordSysT coordSys)
        {
            var type = EnumStrakeDirection.Longitudinal;
            // Longitudinal stiffened panel
            if (Math.Abs(coordSys.Waxis.Z) >= 0.95)
            {
                type = EnumStrakeDirection.Transverse;

            }
            // Frame stiffened panel
            else if (Math.Abs(coordSys.Waxis.X) >= 0.95)
            {
                type = EnumStrakeDirection.Vertical;
            }

            // Longitudinal stiffened panel longBHD
            else if (Math.Abs(coordSys.Waxis.Y) >= 0.95)
            {
                type = EnumStrakeDirection.Transverse;
            }
            return type;
        }

        /// <summary>
        /// Maps a structure type to a strake direction. Types not listed, if the enum has others,
        /// keep Longitudinal.
        /// </summary>
        public static EnumStrakeDirection GetStrakeDirection(StructuralType type)
        {
            var direction = EnumStrakeDirection.Longitudinal;
            switch (type)
            {
                case StructuralType.OuterShell:
                    direction = EnumStrakeDirection.Transverse;
                    break;
                case StructuralType.Deck:
                    direction = EnumStrakeDirection.Transverse;
                    break;
                case StructuralType.LongitudinalBulkhead:
                    direction = EnumStrakeDirection.Transverse;
                    break;
                case StructuralType.TransverseBulkhead:
                    direction = EnumStrakeDirection.Vertical;
                    break;
            }
            return direction;
        }

        /// <summary>
        /// Parse bar shape data from PSS
        /// </summary>
        /// <param name="typeString"></param>
        /// <param name="parameters"></param>
        /// <param name="profType"></param>
        /// <param name="hw"></param>
        /// <param name="tw"></param>
        /// <param name="bf"></param>
        /// <param name="tf"></param>
        private void ParseBarshapeParameters(string typeString, string parameters, out int profType, out double hw, out double tw, out double bf, out double tf)
        {
            profType = 0;
            hw = 0;
            tw = 0;
            bf = 0;
            tf = 0;

            // int.TryParse leaves profType at 0 when the type string is not an integer, and 0 then
            // takes the under-20 branch below.
            int.TryParse(typeString, out profType);

            // Splits on spaces and drops empty entries. Example: "  150  12 " gives ["150", "12"].
            var array = parameters.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            // Fewer than two values leave all dimensions at 0.
            if (array.Length < 2)
            {
                return;
            }

            // Example: type "12" with "200 10" gives hw = 200 and tw = 10. Type "25" with the same
            // values gives hw = 200 and bf = 10, and tw stays 0.
            if (array.Length == 2) // flatbar n=2
            {
                if (profType < 20)
                {
                    double.TryParse(array[0], out hw);
                    double.TryParse(array[1], out tw);
                }
                else
                {

                    double.TryParse(array[0], out hw);
                    double.TryParse(array[1], out bf);
                }
            }
            else if (array.Length == 4)
            {
                double.TryParse(array[0], out hw);
                double.TryParse(array[1], out tw);
                double.TryParse(array[2], out bf);
                double.TryParse(array[3], out tf);
            }
        }

        /// <summary>
        /// Filled in CreatePlaneStiffenerGroups. Each key is a stiffener concept Id and each value
        /// is the CompId numbered in AssignUniqueIdsForStiffeners.
        /// </summary>
        public Dictionary<Guid,int> StiffenerToDexObjectMap { get; } =
            new();

        /// <summary>
        /// One entry per plane or curved panel created. Each entry holds the split results, the
        /// panel, and the stiffener groups that are split in the last phase of
        /// CreateShipStructures.
        /// </summary>
        private readonly List<Tuple<List<ResultItem>,
            Panel, List<StiffenerGroup>>> _stiffenerPanels = new();

        /// <summary>
        /// A name-to-object cache shared by plane and curved panels, so each generated name yields
        /// only one structural object.
        /// </summary>
        private readonly Dictionary<string, StructuralObject> _structuralObjects = new();

        /// <summary>
        /// Holds only the outer-shell object and tells CreateOrFindCurvedStructureParent whether it
        /// already exists.
        /// </summary>
        private readonly Dictionary<string, StructuralObject> _curvedObjects = new();

        /// <summary>
        /// Creates plane surfaces and returns concepts.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="planePanel"></param>
        private List<SurfaceConcept> CreatePlanePanelGeometry(
            StructuralPartModel part, PlanePanelT planePanel,
            EnumSurfaceFunctionType functionType, out Matrix3DS localToWorld, bool makeReflection)
        {
            var surfaces = new List<SurfaceConcept>();

            var coordSys = planePanel.CoordSys;
            var outline = planePanel.Boundary;
            // The panel's ObjId names the surface, and the boundary's simple contour provides its
            // outline.
            var panelConcept = CreatePlaneSurface(part, planePanel.ObjId, functionType, coordSys, outline.SimpleContour, out localToWorld, makeReflection);

            if (panelConcept != null)
            { 
                surfaces.Add(panelConcept);
            }
            return surfaces;
        }

        /// <summary>
        /// Creates a surface (used when surface is used in panelSplits)
        /// </summary>
        /// <param name="part"></param>
        /// <param name="objId"></param>
        /// <param name="functionType"></param>
        /// <param name="coordSys"></param>
        /// <param name="contour"></param>
        /// <param name="localToWorld"></param>
        /// <returns></returns>
        private SurfaceConcept CreatePlaneSurface(
            StructuralPartModel part, string objId,
            EnumSurfaceFunctionType functionType, CoordSysT coordSys, Contour2dT contour, out Matrix3DS localToWorld, bool makeReflection)
        {
            var surfaceConcept = part.CreateSurfaceConcept(objId);
            surfaceConcept.FunctionType = functionType;

            // Create surfaceDefinition
            var curveDefinition = new ThroughCurvesSurfaceDefinition();
            // The boundary curve built below is added to this definition, which the later
            // BuildGeometry call turns into the surface.
            surfaceConcept.Definition = curveDefinition;

            // Create localToWorld for each concept
            var vecX = new Vector3D(coordSys.Uaxis.X, coordSys.Uaxis.Y,
                coordSys.Uaxis.Z);
            var vecZ = new Vector3D(coordSys.Waxis.X, coordSys.Waxis.Y,
                coordSys.Waxis.Z);
            // Y = W × U completes a right-handed frame. Example: U = (1, 0, 0) and W = (0, 0, 1)
            // give Y = (0, 1, 0).
            var vecY = Vector3D.CrossProduct(vecZ, vecX);

            localToWorld = new Matrix3DS(vecX, vecY);
            // The origin is divided by 1000 to match the scaled contour points.
            localToWorld.OffsetX = coordSys.Origin.X / 1000.0;
            localToWorld.OffsetY = coordSys.Origin.Y / 1000.0;
            localToWorld.OffsetZ = coordSys.Origin.Z / 1000.0;

            // With no segments, no boundary curve is added, and the concept is returned with an
            // empty definition.
            if (contour.Segment2d.Length != 0)
            {
                var points = new List<Point3D>();

                var startPoint2D = contour.StartPoint2d;
                var startPoint = new Point3D(startPoint2D.U / 1000.0, startPoint2D.V / 1000.0, 0);
                // Tracks the last kept point in local coordinates and is the reference for the
                // short-segment test.
                var curPoint = startPoint;
                var startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS,makeReflection);
                points.Add(RoundTo100thMM((Point3D) startPoint3DS));

                foreach (var segment in contour.Segment2d)
                {
                    startPoint = new Point3D(segment.Node2d.U / 1000.0, segment.Node2d.V / 1000.0, 0);

                    // Ignore small segments. Needed for new planePanels.
                    var dX = startPoint.X - curPoint.X;
                    var dY = startPoint.Y - curPoint.Y;
                    // Compares squared lengths, so no square root is needed. A skipped node does
                    // not move curPoint, so a run of tiny steps is dropped until the distance from
                    // the last kept point exceeds the tolerance. Example: a node equal to the
                    // previous one is dropped.
                    if (dX * dX + dY * dY > Tolerance.SnapSquared)
                    {
                        startPoint3DS = (Point3DS) localToWorld.Transform(startPoint);
                        _symmetryTransform.TransformDueToSymmetry(ref startPoint3DS, makeReflection);
                        points.Add(RoundTo100thMM((Point3D) startPoint3DS));
                        curPoint = startPoint;
                    }

                }

                // The world points, reflected when needed, become one straight-segment curve in
                // the order they were kept.
                var curveStraight = CreateCurveStraightSegments(part, "boundary", points);
                curveDefinition.Curves.Add(curveStraight);
            }

            return surfaceConcept;
        }


        /// <summary>
        /// reduce number of points in a curve by removing attached points with short segments
        /// </summary>
        /// <param name="points"></param>
        /// <param name="distTolerance"></param>
        /// <param name="angleTolerance"></param>
        /// <returns></returns>
        private List<Point3D> ReduceNumberOfPoints(List<Point3D> points, double distTolerance, double angleTolerance)
        {
            var newPoints = new List<Point3D>();

            // Fewer than three points return an empty list, not the input.
            if (points.Count < 3)
            {
                return newPoints;
            }

            var p1 = points[0];
            newPoints.Add(p1);
            var p2 = points[1];

            // start i for index 2 => point 3
            for (var i = 2; i < points.Count; i++)
            {
                var p3 = points[i];
                var vector12 = p2 - p1;

                // The squared length is compared directly with distTolerance, so distTolerance is
                // given in squared length units.
                if (vector12.LengthSquared < distTolerance)
                {
                    var vector23 = p3 - p2;

                    // angle between vector12 and point vector (23/p2 and p3)
                    var angle = Vector3D.AngleBetween(vector12, vector23);
                    // While p1→p2 is short and p2→p3 keeps close to the same direction, p3 is
                    // dropped and p2 stays pending. A turn larger than angleTolerance keeps p2 and
                    // moves on.
                    if (angle > angleTolerance)
                    {
                        newPoints.Add(p2);
                        p1 = p2;
                        p2 = p3;
                    }
                }
                else
                {
                    // A segment that is long enough keeps p2 unconditionally and advances the
                    // window by one.
                    newPoints.Add(p2);
                    p1 = p2;
                    p2 = p3;
                }
            }

            // finished with last segment
            newPoints.Add(points[points.Count - 1]);

            return newPoints;
        }

        /// <summary>
        /// Returns the point as it is; no rounding is applied
        /// </summary>
        /// <param name="inp"></param>
        /// <returns></returns>
        private static Point3D RoundTo100thMM(Point3D inp)
        {
            return inp;
        }

        /// <summary>
        /// Create curved panel
        /// </summary>
        /// <param name="part"></param>
        /// <param name="curvedPanel"></param>
        private void CreateCurvedPanel(StructuralPartModel part, CurvedPanelT curvedPanel, StructuralObject structuralObj, EnumImportSideOptions
            sideOption, bool outerShellOnly)
        {
           // Each entry pairs a plate and its group with the patch index it produced on the NURBS
           // surface.
           var platePatchIndexList = new List<Tuple<CurvedPlateGroupT, CurvedPlateT, int>>();
            // Builds the NURBS surface with one patch per usable plate, builds its geometry, and
            // makes the mirror surface when the panel's Instance is Both.
            if (CreateCurvedPanelGeometry(part, curvedPanel, out var newSurf, out var mirrorSurf, platePatchIndexList, out var countStiffenerGroups) == false)
            {
                return;
            }

            // If the surface produced no faces, no panel, mirror panel or plate is created.
            if (newSurf.Surface.Faces.Count <= 0)
            {
                return;
            }

            var geoSurfaces = new List<Surface>();

            if (newSurf != null)
            {
                geoSurfaces.Add(newSurf.Surface);
            }

            // The original surface becomes a panel whose plate names have no suffix.
            CreateCurvedStructure(part, curvedPanel, structuralObj, geoSurfaces, platePatchIndexList, countStiffenerGroups, false);

            if (mirrorSurf != null)
            {
                // The same list is reused for the mirror, and the same plate-to-patch entries are
                // applied with the "/ref" suffix.
                geoSurfaces.Clear();
                geoSurfaces.Add(mirrorSurf.Surface);
                CreateCurvedStructure(part, curvedPanel, structuralObj, geoSurfaces, platePatchIndexList, countStiffenerGroups, true);
            }
        }

        /// <summary>
        ///  Create curved structure
        /// </summary>
        /// <param name="part"></param>
        /// <param name="curvedPanel"></param>
        /// <param name="structuralObj"></param>
        /// <param name="geoSurfaces"></param>
        /// <param name="platePatchIndexList"></param>
        /// <param name="countStiffenerGroups"></param>
        /// <param name="isMirrored"></param>
        private void CreateCurvedStructure(StructuralPartModel part, CurvedPanelT curvedPanel, StructuralObject structuralObj, List<Surface> geoSurfaces,
            List<Tuple<CurvedPlateGroupT, CurvedPlateT, int>> platePatchIndexList, int countStiffenerGroups, bool isMirrored)
        {
            // Create panel concept
            var lengthParameters = new List<LengthParameter>();

            // The panel's longitudinal extent, divided by 1000, gives its two length parameters.
            lengthParameters.Add(new LengthParameter(curvedPanel.Extent.Min.X / 1000.0));
            lengthParameters.Add(new LengthParameter(curvedPanel.Extent.Max.X / 1000.0));

            var strakeDirection = EnumStrakeDirection.Transverse;

            // Every curved panel gets transverse strakes, whatever its shape.
            CreatePanelHelper.CreatePanel(part, structuralObj, geoSurfaces, lengthParameters, strakeDirection);

            // As for plane panels, the last panel of the object is taken as the new one.
            var panel = structuralObj.Panels[structuralObj.Panels.Count - 1];
            
            // Registered with an empty stiffener-group list, so the final split in
            // CreateShipStructures does nothing for curved panels.
            var panelData = new Tuple<List<ResultItem>, Panel, List<StiffenerGroup>>(new(), panel, new());

            _stiffenerPanels.Add(panelData);
            
            var listStiffeners = new List<Stiffener>();

            // create platePatchIndexGroups
            for (int i = 0; i < platePatchIndexList.Count; i++)
            {
                var platePatchIndex = platePatchIndexList[i];
                var curvedPlateGroup = platePatchIndex.Item1;
                var thickness = (double)curvedPlateGroup.Material.Thickness;

                var plateMaterialGrade = curvedPlateGroup.Material.Grade;

                // One indexed plate group per patch. Each patch adds exactly one entry, in patch
                // order, so i equals the stored patch index and the plate lands on its own patch's
                // face.
                var plateGroup = panel.CreatePlateGroupIndexedFace("PlateGroup" + i);
                var plate = platePatchIndex.Item2;
                var name = plate.Name + (isMirrored ? "/ref" : "");
                var plateConcept = (PlateIndexedFace) plateGroup.CreateIndexedPlate(name, i);
            }
            // Relations are updated once, after all plates are on the panel.
            panel.UpdateRelations();
        }

        private bool CreateCurvedStiffener(StructuralPartModel part, Panel panel, CurvedStiffenerGroupT stiffenerGroup, CurvedStiffenerT curvedStiffener, CurvedPanelT curvedPanel, Point3D start, Point3D end)
        {
            // Create profile

            var barShape = stiffenerGroup.Material.BarShape;

            // The profile dimensions come from the group's bar shape, parsed by the same rules as
            // for plane stiffeners.
            ParseBarshapeParameters(barShape.BarType, barShape.Parameters, out var profType, out var hw, out var tw, out var bf, out var tf);

            var listStiffeners = new List<Stiffener>();

            var points = new List<Point3D>();

            // The U range of the trace, over its start point and every node, decides the stiffener
            // type.
            var startpoint = curvedStiffener.Trace.StartPoint3d;

            var sMin = startpoint.U;
            var sMax = startpoint.U;

            // start point must be added
            points.Add(start);
            // The path holds only the start and end passed in by the caller. The trace nodes
            // affect only the U range.
            points.Add(end);

            for (int i = 0; i < curvedStiffener.Trace.Segment3d.Length; i++)
            {
                var segment = curvedStiffener.Trace.Segment3d[i];

                if (segment.Node3d.U < sMin)
                {
                    sMin = segment.Node3d.U;
                }

                if (segment.Node3d.U > sMax)
                {
                    sMax = segment.Node3d.U;
                }
            }

            StiffenerType type;
            // Example: a trace whose U runs from 1000 to 1200 spans 200, below 300, and becomes a
            // face plate. A span of 300 or more gives a longitudinal stiffener.
            if (sMax - sMin < 300)
            {
                type = StiffenerType.FacePlate;
            }
            else
            {
                type = StiffenerType.Longitudinal;
            }


            var stiffenerConcept = new Stiffener
            {
                Type = type,
                Panel = panel,
                WebOrientation = { Value = WebOrientations.Normal },
                PanelSide = { Value = PanelSides.Positive },
                FlangeOrientation = { Value = FlangeOrientations.Right }
            };

            var profileEntry = stiffenerConcept.CreateProfileEntry(barShape.BarType);

            profileEntry.Properties.FlangeBreadth.ValueInMillimeter = bf;
            profileEntry.Properties.FlangeThickness.ValueInMillimeter = tf;
            profileEntry.Properties.WebHeight.ValueInMillimeter = hw;
            profileEntry.Properties.WebThickness.ValueInMillimeter = tw;
            profileEntry.Properties.ProfileName = barShape.BarType;
            profileEntry.Properties.ProfileType = profType;
            profileEntry.Properties.IsTBar = false;

            var clickData = new PathClickData();
            stiffenerConcept.Path = clickData;
            clickData.ClickPoints.AddRange(points);
            listStiffeners.Add(stiffenerConcept);

            // Groups this single stiffener on the panel with the same options that plane panels
            // use.
            CreateStiffenerHelper.CreateStiffenersConcepts(panel, listStiffeners, 1,true,
                StiffenerGroupingOptions.GroupByDependency);

            return true;
        }

        /// <summary>
        /// Creates the surface geometry of a curved panel
        /// </summary>
        /// <param name="part"></param>
        /// <param name="curvedPanel"></param>
        /// <returns></returns>
        private bool CreateCurvedPanelGeometry(StructuralPartModel part, CurvedPanelT curvedPanel, out SurfaceNurbsConcept newSurf, out SurfaceNurbsConcept mirrorSurf, List<Tuple<CurvedPlateGroupT, CurvedPlateT, int>> platePatchIndexList, out int countStiffenerGroups)
        {
            mirrorSurf = null;
            countStiffenerGroups = 0;


            // One NURBS concept collects a trimmed patch for every plate that produces geometry.
            newSurf = part.CreateSurfaceNurbsConcept(curvedPanel.ObjId);

            // Loop through each curved plate group
            foreach (var item in curvedPanel.Items)
            {
                var plateGroup = item as CurvedPlateGroupT;
                if (plateGroup != null)
                {
                    foreach (var plate in plateGroup.Plate)
                    {
                        // Each successful call adds exactly one patch, so Patches.Count - 1 is the
                        // index of that plate's patch.
                        if (CreateCurvedPlateGeometry(part, curvedPanel, plate, newSurf) == true)
                        {
                            var platePatchIndex = new Tuple<CurvedPlateGroupT, CurvedPlateT, int>(plateGroup, plate, newSurf.Patches.Count - 1);
                            platePatchIndexList.Add(platePatchIndex);
                        }
                    }
                }

                // Stiffener groups are only counted here. No stiffener is created from them in
                // this method.
                if (item is CurvedStiffenerGroupT)
                {
                    countStiffenerGroups++;
                }
            }
            if (newSurf != null)
            {
                newSurf.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;
                // Built synchronously, because the caller checks the face count right after this
                // method returns.
                newSurf.BuildGeometry(GeometryAsyncService.Service);
            }

            // The curved panel's Instance is compared with the plane panel enum.
            if (curvedPanel.Instance == PlanePanelTInstance.Both)
            {
                // The cast yields null if Mirror returns another concept type, and in that case no
                // mirrored panel is made.
                mirrorSurf = part.Mirror(newSurf, 1.5) as SurfaceNurbsConcept;
                if (mirrorSurf != null)
                {
                    mirrorSurf.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;
                }
            }
            return true;
        }

        /// <summary>
        /// Create curved plate geometry (NURBS). Code inspired by PssPanelImportUtility
        /// </summary>
        private bool CreateCurvedPlateGeometry(StructuralPartModel part, CurvedPanelT curvedPanel,
            CurvedPlateT plate, SurfaceNurbsConcept newSurf)
        {
            // A jagged array of facet points, one row per strip. Rows may have different lengths.
            FacetSurfaceTStripRowPoint[][] points = plate.FacetSurface;

            var numRows = points.Length;

            // A plate without rows creates no patch, so it gets no entry in the patch index list.
            if (numRows <= 0)
            {
                return false;
            }

            var numCols = points[0].Length;

            // Row step that thins the grid toward about 10 rows. A step of 0 keeps every row.
            var n = CalcNumSkipPoints(numRows, 10);
            var c = 0;
            var surfacePoints = new List<List<Point3D>>();

            // Example: with 50 rows, n = 5, so rows 0, 5, 10, …, 45 and the last row 49 are kept.
            for (var r = 0; r < numRows; r++)
            {
                var useRow = true;
                // Always add first and last rows
                if (r == 0 || r == numRows - 1)
                {
                    // Here useRow = false means the row is kept. The first row, the last row and
                    // every n-th row take this path.
                    useRow = false;
                }
                if (c >= n)
                {
                    useRow = false;
                }
                c++;

                // add this row to this surface
                if (!useRow)
                {
                    var newPoints = new List<Point3D>();
                    surfacePoints.Add(newPoints);
                    // Restarts the step count at the kept row, so the next row is kept after n - 1
                    // rows are skipped.
                    c = 1;

                    var strip = points[r];
                    numCols = strip.Length;
                    // The column step is computed from the row count and this strip's length.
                    // Example: 200 rows and 40 columns give a step of 5, while 50 rows and 30
                    // columns give 0, which keeps every column.
                    var ns = CalcNumSkipPoints(numRows, numCols);
                    var cs = 0;
                    for (var ci = 0; ci < numCols; ci++)
                    {
                        var useCol = true;

                        // Always add first and last cols
                        if (ci == 0 || ci == numCols - 1)
                        {
                            // As with rows, useCol = false keeps the point, and the first and last
                            // columns are always kept.
                            useCol = false;
                        }
                        if (cs >= ns)
                        {
                            useCol = false;
                        }
                        cs++;
                        // add this col in this row to this surface
                        if (!useCol)
                        {
                            cs = 1;
                            var p = strip[ci];
                            // Facet U, V and W are global coordinates divided by 1000. No
                            // localToWorld transform is involved.
                            var nextPoint = new Point3D(p.U / 1000.0, p.V / 1000.0, p.W / 1000.0);
                            newPoints.Add(nextPoint);
                        }
                    }
                }
            }

            // create patch surface

            var nurbs = new MatrixPoint4D(surfacePoints.Count, surfacePoints[0].Count);
            for (int r = 0; r < surfacePoints.Count; r++)
            {
                for (int col = 0; col < surfacePoints[0].Count; col++)
                {
                    var p = surfacePoints[r][col];
                    // Every weight is 1, so the interpolated surface is non-rational.
                    nurbs[r, col] = new Point4D(p.X, p.Y, p.Z, 1);
                }
            }

            // set nurbs parameters in. Global interpolation
            var curveSurf = new NurbsSurface();
            // Globally interpolates a NURBS surface through the grid of kept points.
            curveSurf.GlobalInterpolate(nurbs, 3, 3);

            // patch
            var patch = newSurf.CreateTrimmedPatch();

            curveSurf.GetNurbsParameters(out var numRowsControlPointsResult, out var
                numColsControlPointsResult, out var uKnots,
                out var vKnots, out var controlPoints, out var weights, out _);

            // The patch receives the point-grid size, the result counts minus one, the knot
            // vectors, the control points and the weights read back from the interpolated surface.
            patch.Create(surfacePoints.Count, surfacePoints[0].Count, numRowsControlPointsResult-1, numColsControlPointsResult-1,
                uKnots, vKnots, controlPoints, weights);

            return true;
        }

        /// <summary>
        /// Calc number of points to skip
        /// </summary>
        /// <param name="countOriginal"></param>
        /// <param name="countWanted"></param>
        /// <returns></returns>
        private int CalcNumSkipPoints(int countOriginal, int countWanted)
        {
            // Below twice the wanted count, 0 is returned and every point is kept. Example: (15,
            // 10) gives 0, while (50, 10) gives 5.
            if (countOriginal < countWanted * 2)
            {
                return 0;
            }

            // Integer division. Example: (59, 10) gives 5, which keeps about every fifth point.
            return countOriginal / countWanted;
        }

        /// <summary>
        /// creates straight sagment curve concept, code from PssImporter
        /// </summary>
        /// <param name="part"></param>
        /// <param name="name"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public static CurveConcept CreateCurveStraightSegments(
            StructuralPartModel part, string name,
            List<Point3D> points)
        {
            var curveConceptRepresentationLine = part.CreateCurveConcept(name);
            // Both planes are set to XYZ, so the 3D points are used as given.
            curveConceptRepresentationLine.ProjectionPlane = EnumProjection.XYZ;
            curveConceptRepresentationLine.CurvePlane = EnumProjection.XYZ;
            foreach (var p in points)
            {
                var curvePoint = curveConceptRepresentationLine.CreateCurvePointConcept(p.X, p.Y, p.Z);
                // Straight-line codes on both sides of each point make the curve a polyline
                // through the points.
                curvePoint.AngleInCode = EnumAngleCode.StraightLine;
                curvePoint.AngleOutCode = EnumAngleCode.StraightLine;
            }

            // Sorting is turned off, so the curve keeps the order in which the points were added.
            curveConceptRepresentationLine.DoSortCurvePoints = new BoolParameter(false);

            // Build geometry to get 3dpoints, needed in creating surface
            curveConceptRepresentationLine.BuildGeometry();

            return curveConceptRepresentationLine;
        }
    }
}
