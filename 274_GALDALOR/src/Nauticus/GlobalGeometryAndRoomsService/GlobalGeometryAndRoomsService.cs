using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Obrezo.GlobalGeometryAndRoomsService.Model;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.SurfaceGeometry.Services;
using CCompartment = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompartment;
using GeometryHelper = GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Model.GeometryHelper;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService
{
    /// <summary>
    /// The global geometry of the open workspace (its hull and structural model parts) and the rooms
    /// (compartments) the watertight surfaces of a part enclose, with their mapping to the rule-check
    /// compartments of the ship. The bootstrapper registers it, calls Initialize and publishes it as
    /// Service.
    /// </summary>
    public class GlobalGeometryAndRoomsService : IGlobalGeometryAndRoomsService
    {
        public static GlobalGeometryAndRoomsService Service { get; set; }

        private readonly List<IGeometryPart> _registeredParts = new List<IGeometryPart>();

        // Rule-check compartment ids of compartments, by their part and box, so that a mapping
        // survives the regeneration of the compartments.
        private readonly Dictionary<string, int> _mappingCache = new Dictionary<string, int>();

        private int _suspendCount;

        public IStiffenerCordLengthHelper StiffenerCordLengthHelper { get; set; }

        public BowImpactGeometry BowImpactGeometry { get; private set; }

        public void Initialize()
        {
            StiffenerCordLengthHelper = new StiffenerCordLengthHelper(this);
            BowImpactGeometry = new BowImpactGeometry(this);
        }

        /// <summary>
        /// The geometry parts of the open workspace that make up the global model, the current 3D model
        /// first; cross-section parts are local models and are left out.
        /// </summary>
        public List<GeometryPartConceptModel> StructuralModelParts
        {
            get
            {
                var workspace = PluginWorkspace.CurrentInstance();
                if (workspace == null)
                {
                    return new List<GeometryPartConceptModel>();
                }

                var parts = workspace.Children.OfType<GeometryPartConceptModel>().Where(p => !(p is ICrossSectionPart)).ToList();
                if (workspace.Current3DModel is GeometryPartConceptModel current && parts.Remove(current))
                {
                    parts.Insert(0, current);
                }

                return parts;
            }
        }

        /// <summary>
        /// In a half model only the port side (y &gt;= 0) is modelled, so a starboard y is taken on port.
        /// </summary>
        public double MirroredYValue(double y)
        {
            return IsSymmetricGeometryParts() ? Math.Abs(y) : y;
        }

        public IBowImpactGeometry GetBowImpactGeometry()
        {
            return BowImpactGeometry;
        }

        public IWaterlineAreaHelper GetWaterlineAreaHelper()
        {
            return new WaterlineAreaHelper(this);
        }

        public void GetIceClassData(IIceClassData iceClassData)
        {
            new IceClassGeometry(this).GetIceClassData(iceClassData, ClassicHelpers.MakeCsisShip());
        }

        public void CreateCompartments(ICrossSectionPart part, bool calculateVolume = true,
            bool createGraphicsMesh = true, bool doUpdateCSISCompartmentData = true)
        {
            if (part is GeometryPartConceptModel model)
            {
                GenerateCompartments(model, calculateVolume, createGraphicsMesh, doUpdateCSISCompartmentData);
            }
        }

        public void CreateCompartmentsGlobalModel(GeometryPartConceptModel model, bool calculateVolume)
        {
            if (model != null)
            {
                GenerateCompartments(model, calculateVolume, true, true);
            }
        }

        /// <summary>
        /// The cell topology of the part's watertight surfaces, made apart from the part's own room
        /// arrangement; the cells cover the whole part, the caller keeps those in the model extent.
        /// </summary>
        public RefCellTopology CreateIndependentCellTopology(GeometryPartConceptModel part, BoundingBox modelExtent)
        {
            var topology = new RefCellTopology();
            topology.AddGeometryPart(part.GetGeometryPart(), GeometryPartConceptModel.IgnoreNonWatertightPanelsInCompartments);
            topology.GenerateGlobalTopology(IsHalfModel(part));
            topology.GenerateCells();
            return topology;
        }

        /// <summary>
        /// Rooms of the compartments of the part: the watertight surfaces are joined into cells, cells
        /// joined through non-watertight faces make one compartment. A half model is mirrored.
        /// </summary>
        private void GenerateCompartments(GeometryPartConceptModel model, bool calculateVolume, bool createGraphicsMesh, bool doUpdateCsisData)
        {
            model.RoomUpdateStarted = DateTime.Now;
            model.OnCompartmentGenerationBegin();
            try
            {
                var geometryPart = model.RebuildGeometryPart();
                var cancel = model.CancelSource_GenerateCompartments;
                geometryPart.GenerateGlobalTopology(IsHalfModel(model), false, cancel, GeometryPartConceptModel.IgnoreNonWatertightPanelsInCompartments);
                geometryPart.GenerateCompartments(cancel);
                if (cancel?.IsCancellationRequested == true)
                {
                    return;
                }

                if (calculateVolume)
                {
                    GeometryAsyncService.CalculateCellVolume(geometryPart.RoomArrangement);
                    geometryPart.CalculateCompartmentsVolumeFromCells();
                }

                if (createGraphicsMesh)
                {
                    CreateGraphicsMeshes(geometryPart);
                }

                if (doUpdateCsisData)
                {
                    UpdateCsisCompartments(model, geometryPart);
                }

                model.IsCompartmentsDirty = false;
                model.RoomUpdated = DateTime.Now;
            }
            finally
            {
                model.OnCompartmentGenerationEnd();
            }
        }

        private static void CreateGraphicsMeshes(GeometryPart geometryPart)
        {
            var topology = geometryPart.RoomArrangement;
            if (topology == null || GeometryAsyncService.Service == null)
            {
                return;
            }

            var patches = topology.Faces.Select(f => f.Geometry).OfType<SurfacePatch>()
                .Where(p => p is SurfacePlanePatch || p is SurfaceTrimmedPatch)
                .Where(p => !(p.Mesh is MeshTriangles triangles) || triangles.Triangles.Count <= 0).ToList();
            if (patches.Count > 0)
            {
                GeometryAsyncService.Service.CreateGraphicsMesh(patches);
            }
        }

        /// <summary>
        /// Maps each inside compartment to a rule-check compartment of the ship (the cached mapping
        /// first, else the best fitting box) and writes its geometry data there. Without ship data in
        /// the workspace there is nothing to map to.
        /// </summary>
        private void UpdateCsisCompartments(GeometryPartConceptModel model, GeometryPart geometryPart)
        {
            if (!(PluginWorkspace.CurrentInstance()?.Children.OfType<ShipData.Plugin.Model.ShipData>().Any() ?? false))
            {
                return;
            }

            var csisShip = ClassicHelpers.MakeCsisShip();
            var isSymmetric = IsSymmetricGeometryParts();
            foreach (var compartment in geometryPart.Compartments.Where(c => !c.IsOutside).ToList())
            {
                CCompartment csisCompartment = null;
                if (_mappingCache.TryGetValue(MappingKey(compartment), out var cachedId))
                {
                    csisCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, cachedId);
                }

                csisCompartment ??= model is ICrossSectionPart crossSection
                    ? compartment.TryMapCrossSectionCompartment(csisShip, crossSection.XPositionInMeter)
                    : compartment.TryMapCompartment(csisShip);
                if (csisCompartment == null)
                {
                    continue;
                }

                compartment.MapToCSISCompartment(csisShip, csisCompartment.CCompartment_Id, isSymmetric);
                compartment.UpdateCSISCompartmentData(csisCompartment, csisShip, null);
                _mappingCache[MappingKey(compartment)] = compartment.CsisMapping;
            }
        }

        private static string MappingKey(Compartment compartment)
        {
            var box = compartment.BoundingBox;
            return string.Join(";", compartment.GeometryMappingId,
                Math.Round(box.MinPoint.X * 1000), Math.Round(box.MinPoint.Y * 1000), Math.Round(box.MinPoint.Z * 1000),
                Math.Round(box.MaxPoint.X * 1000), Math.Round(box.MaxPoint.Y * 1000), Math.Round(box.MaxPoint.Z * 1000));
        }

        public void SetCachedCompartmentMapping(Compartment compartment, int csisMapping)
        {
            _mappingCache[MappingKey(compartment)] = csisMapping;
        }

        public void PurgeCachedCompartmentMappings()
        {
            _mappingCache.Clear();
        }

        public void RemoveFromMappingCache(object compartment)
        {
            if (compartment is Compartment c)
            {
                _mappingCache.Remove(MappingKey(c));
            }
        }

        public bool HullFormExists(Point3D startPoint, Point3D endPoint)
        {
            return HullFormExists(Math.Min(startPoint.X, endPoint.X), Math.Max(startPoint.X, endPoint.X));
        }

        public bool HullFormExists(double xMin, double xMax)
        {
            var box = GeometryHelper.GetBoundingBoxOfOuterShell(StructuralModelParts);
            return box.IsValid && box.MinPoint.X <= xMin + Tolerance.Snap1D && box.MaxPoint.X >= xMax - Tolerance.Snap1D;
        }

        public bool HullFormExists()
        {
            return GeometryHelper.GetOuterShellSurfaces(StructuralModelParts).Count > 0;
        }

        public void MakeCompartmentIntersections(ICrossSectionPart part)
        {
            MakeCompartmentIntersections(part, new List<double> { part.XPositionInMeter }, new List<double>(), new List<double>());
        }

        /// <summary>
        /// Sections of the part's compartments at the given x, y and z positions (the tank plan),
        /// stored in the tank plan cache beside the part's file.
        /// </summary>
        public void MakeCompartmentIntersections(ICrossSectionPart part, List<double> xPositions, List<double> yPositions, List<double> zPositions)
        {
            if (!(part is GeometryPartConceptModel model))
            {
                return;
            }

            var intersections = new List<Intersection2D>();
            var planes = xPositions.Select(x => (EnumCoordinate.X, x))
                .Concat(yPositions.Select(y => (EnumCoordinate.Y, y)))
                .Concat(zPositions.Select(z => (EnumCoordinate.Z, z)));
            foreach (var (axis, value) in planes)
            {
                var projection = new Projection2D();
                projection.SetProjection(axis, value);
                var intersection = new Intersection2D();
                ScantlingsIntersectHelper.IntersectCellTopology(model.GetCompartmentGeometryPart(), intersection, projection, true,
                    2, false, model.HasImported3DCompartments());
                if (intersection.Compartments.Count > 0)
                {
                    intersections.Add(intersection);
                }
            }

            var workspace = PluginWorkspace.CurrentInstance();
            var storage = ServiceContainer.Current?.Resolve<IPluginStorageService>();
            if (workspace == null || storage == null || !(model is IWorkspaceItem item) || string.IsNullOrEmpty(item.FileName))
            {
                return;
            }

            var cacheItem = new StorageItem
            {
                FileName = item.FileName + "." + PluginWorkspace.TankPlanCacheExtension,
                RelativePath = workspace.GetItemRelativePath(item)
            };
            CompartmentCacheSerializer.SerializeJson(storage.ClientAdapter.GetOutputStream(cacheItem), model, intersections);
        }

        /// <summary>
        /// The global model is symmetric when all its parts are half models (port side only).
        /// </summary>
        public bool IsSymmetricGeometryParts()
        {
            return StructuralModelParts.All(IsHalfModel);
        }

        /// <summary>
        /// A half model has no surface reaching the starboard side (y &lt; 0); its rooms are mirrored.
        /// </summary>
        private static bool IsHalfModel(GeometryPartConceptModel part)
        {
            var box = new BoundingBox();
            box.Reset();
            foreach (var surface in part.Surfaces)
            {
                box.Update(surface.BoundingBox);
            }

            return !box.IsValid || !box.HasStarboardExtent();
        }

        /// <summary>
        /// The compartments are symmetric when each one off the centre line has its mirrored twin.
        /// </summary>
        public bool IsSymmetricCompartments()
        {
            return StructuralModelParts.Select(p => p.GetGeometryPart()).All(g => g.Compartments.All(c =>
                Math.Abs(c.BoundingBox.MinPoint.Y + c.BoundingBox.MaxPoint.Y) < 0.001 || g.GetMirroredCompartment(c) != null));
        }

        public void BeginSuspend()
        {
            _suspendCount++;
        }

        public void EndSuspend()
        {
            if (_suspendCount > 0)
            {
                _suspendCount--;
            }
        }

        public bool IsSuspended => _suspendCount > 0;

        public IBoundingBox GetBoundingBox()
        {
            var box = new BoundingBox();
            box.Reset();
            foreach (var part in StructuralModelParts.Where(p => p.Surfaces.Count > 0))
            {
                box.Update(part.BoundingBox);
            }

            return box;
        }

        /// <summary>
        /// A registered part keeps its rooms up to date: they are made now when older than the part.
        /// </summary>
        public void RegisterGeometryPart(IGeometryPart geometryPart)
        {
            if (!_registeredParts.Contains(geometryPart))
            {
                _registeredParts.Add(geometryPart);
            }

            if (!IsSuspended && geometryPart is GeometryPartConceptModel model && model.RoomUpdated < model.LastModified)
            {
                GenerateCompartments(model, true, true, true);
            }
        }

        public void UnRegisterGeometryPart(IGeometryPart geometryPart)
        {
            _registeredParts.Remove(geometryPart);
        }

        /// <summary>
        /// Ends the service's work: compartment generation still running in its parts is cancelled, and the parts and
        /// the compartment mappings are forgotten.
        /// </summary>
        public void Terminate()
        {
            foreach (var model in _registeredParts.OfType<GeometryPartConceptModel>())
            {
                model.CancelSource_GenerateCompartments?.Cancel();
            }
            _registeredParts.Clear();
            _mappingCache.Clear();
        }
    }
}
