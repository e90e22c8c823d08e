/*
 * Builds the choice lists for a 2D intersection view and publishes the chosen items as graphics.
 * SetDictionary picks a current model item from the lowest geometry and scantlings projections. It
 * then fills IntersectionItems with image attachments lying in the same coordinate plane as the
 * first scantlings projection, and preselects those whose names match active layers.
 * UpdateDictionary later refreshes the projections held by that current item. GetObjectList joins
 * the current item with the selected attachments, and PublishGraphicsFromDictionary sends that
 * list through the event aggregator and stores the selected keys in layer settings.
 */
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.ImageMapper;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class IntersectionViewModel : GALDALOR.Commons.Plugin.Service.Model.ViewModelBase, IMultiSelectViewModel
    {
        private Dictionary<string, IMultiSelectItem> _intersectionItems;
        private bool _isEnabled;
        private Dictionary<string, IMultiSelectItem> _selectedIntersectionItems;

        /// <summary>
        /// When false, GetObjectList leaves out selected entries whose keys start with "Drawing";
        /// it starts as true.
        /// </summary>
        public bool IsDrawingVisible { get; set; } = true;

        /// <summary>
        /// Assigning null through the setters raises change notifications. Both dictionaries stay
        /// null until SetDictionary runs, and GetObjectList and ClearDictionary both handle that.
        /// </summary>
        public IntersectionViewModel()
        {
            IntersectionItems = null;
            SelectedIntersectionItems = null;
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// The item GetObjectList puts first. SetDictionary chooses it, UpdateDictionary refreshes
        /// it and ClearDictionary resets it; it is never put into IntersectionItems.
        /// </summary>
        private IntersectionItem CurrentModelItem { get; set; }

        public Dictionary<string, IMultiSelectItem> IntersectionItems
        {
            get { return _intersectionItems; }
            set
            {
                _intersectionItems = value;
                RaisePropertyChanged("IntersectionItems");
            }
        }

        public Dictionary<string, IMultiSelectItem> SelectedIntersectionItems
        {
            get { return _selectedIntersectionItems; }
            set
            {
                _selectedIntersectionItems = value;
                RaisePropertyChanged("SelectedIntersectionItems");
            }
        }

        public StructuralObject StructuralObject { get; set; }

        public PluginWorkspace Workspace { get; set; }

        /// <summary>
        /// Workspace and attachments must not be null, because both are used without checks. The
        /// projection items built here only decide CurrentModelItem; IntersectionItems receives
        /// just the attachments.
        /// </summary>
        public void SetDictionary(List<IScantlingsProjection> scantlingsProjections, List<GeometryConceptIntersection2D> geometryProjections, bool resetView, List<Tuple<double, object>> attachments, IList<string> activeLayers)
        {
            var items = new Dictionary<string, IMultiSelectItem>();
            var attachmentItems = new Dictionary<string, IMultiSelectItem>();
            var selectedItems = new Dictionary<string, IMultiSelectItem>();

            // Returning here leaves the previous lists and current item as they were.
            if (Workspace.CurrentItem == null)
            {
                return;
            }

            var frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            AddItemsForGeometry(geometryProjections, frameTable, items);
            AddItemsForScantlings(scantlingsProjections, frameTable, items);
            // A key starting with "Cross" wins. Otherwise the first item added is used, and
            // geometry items are added before scantlings items.
            CurrentModelItem =
                items.Where(x => x.Key.StartsWith("Cross")).Select(c => c.Value as IntersectionItem).FirstOrDefault();

            if (CurrentModelItem == null)
            {
                CurrentModelItem = items.Values.FirstOrDefault() as IntersectionItem;
            }


            // X stays in place when the first scantlings projection is missing or is not a
            // Projection2D; otherwise IsCoordinatePlane writes the plane.
            EnumCoordinate viewPlane = global::GALDALOR.Commons.SurfaceGeometry.EnumCoordinate.X;
            Projection2D proj = scantlingsProjections?.FirstOrDefault()?.Projection as Projection2D;
            double planePosition;
            proj?.IsCoordinatePlane(out viewPlane, out planePosition);

            foreach (var item in attachments)
            {
                var image = item.Item2 as MappedBitmap;
                // Attachments that are not MappedBitmap, have no map plane, or lie in another
                // plane are skipped.
                if (isSameProjection(image?.Map?.Plane, viewPlane))
                {
                    string title = image.Name;
                    // Image names serve as keys, so a second image with the same name is dropped.
                    if (!attachmentItems.ContainsKey(title))
                    {
                        attachmentItems.Add(title, new IntersectionItem() { Attachment = image });
                    }
                }
            }

            IntersectionItems = attachmentItems;

            // Each active layer name is matched against image names. A name with no matching
            // attachment selects nothing, and a null or empty list leaves the selection empty.
            if (activeLayers != null && activeLayers.Any())
            {
                foreach(var item in activeLayers)
                {
                    foreach(var attItem in attachmentItems)
                    {
                        if ((attItem.Value as IntersectionItem)?.Attachment is MappedBitmap image && image.Name == item)
                        {
                            selectedItems.Add(attItem.Key, attItem.Value);
                        }
                    }
                }
            }

            SelectedIntersectionItems = selectedItems;
        }

        /// <summary>
        /// Maps the image plane onto the coordinate enum. A null plane, or any value other than X,
        /// Y or Z, gives false.
        /// </summary>
        private bool isSameProjection(ImageMappingPlane? plane, EnumCoordinate coord)
        {
            if (plane.HasValue == true)
            {
                switch (plane.Value)
                {
                    case ImageMappingPlane.X:
                        return coord == EnumCoordinate.X;
                    case ImageMappingPlane.Y:
                        return coord == EnumCoordinate.Y;
                    case ImageMappingPlane.Z:
                        return coord == EnumCoordinate.Z;
                }
            }

            return false;
        }

        /// <summary>
        /// The local dictionary is thrown away. The effect comes from the helpers updating
        /// CurrentModelItem in place when the lowest projection's key equals the current item's
        /// key; for example, a new lowest geometry at the same frame replaces its
        /// GeometryIntersection. Projections that land on other keys change nothing.
        /// </summary>
        public void UpdateDictionary(List<GeometryConceptIntersection2D> geometryProjections,
            List<IScantlingsProjection> scantlingsProjections)
        {
            var items = new Dictionary<string, IMultiSelectItem>();
            if (CurrentModelItem?.GeometryIntersection == null || Workspace.CurrentItem == null)
            {
                return;
            }

            var frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            // Uses the same key format as the helpers. The projection value times 1000 (12.5 gives
            // 12500) becomes a frame number when a frame table exists, and is used directly
            // otherwise.
            string key = frameTable != null
                ? $"{LayersDisplayHelper2D.GetLayerItemEntryName} {frameTable.GetFrameNoAtPos(CurrentModelItem.GeometryIntersection.ProjectionValue * 1000.0)}"
                : $"{LayersDisplayHelper2D.GetLayerItemEntryName} {CurrentModelItem.GeometryIntersection.ProjectionValue * 1000.0}";

            items.Add(key, CurrentModelItem);
            AddItemsForGeometry(geometryProjections, frameTable, items);
            AddItemsForScantlings(scantlingsProjections, frameTable, items);
        }


        /// <summary>
        /// Adds or updates one entry from the X-plane geometry projection with the lowest
        /// ProjectionValue, and ignores the others. An existing entry keeps its other intersections
        /// and only has its GeometryIntersection replaced.
        /// </summary>
        private static void AddItemsForGeometry(List<GeometryConceptIntersection2D> projections,
            IFrameTable frameTable,
            IDictionary<string, IMultiSelectItem> intersectionItems)
        {
            if (projections == null || !projections.Any())
            {
                return;
            }

            var projection2DXIntersection = projections.Where(p => p.LocationPlane == EnumProjection.X).ToList();
            if (!projection2DXIntersection.Any())
            {
                return;
            }

            var ordered = projection2DXIntersection.OrderBy(p => p.ProjectionValue).ToList();
            if (!ordered.Any())
            {
                return;
            }

            // Only the lowest projection is kept, so the loop runs once.
            ordered = new List<GeometryConceptIntersection2D>() { ordered[0] };
            foreach (var projection in ordered)
            {
                var key = frameTable != null
                    ? $"{LayersDisplayHelper2D.GetLayerItemEntryName} {frameTable.GetFrameNoAtPos(projection.ProjectionValue * 1000.0)}"
                    : $"{LayersDisplayHelper2D.GetLayerItemEntryName} {projection.ProjectionValue * 1000.0}";

                if (intersectionItems.ContainsKey(key))
                {
                    ((IntersectionItem)intersectionItems[key]).GeometryIntersection = projection;
                }
                else
                {
                    intersectionItems.Add(key, new IntersectionItem() { GeometryIntersection = projection });
                }
            }
        }

        /// <summary>
        /// Works like AddItemsForGeometry, but sets ScantlingsIntersection from the lowest
        /// projection in the X, Y or Z plane.
        /// </summary>
        private static void AddItemsForScantlings(List<IScantlingsProjection> projections,
            IFrameTable frameTable,
            IDictionary<string, IMultiSelectItem> intersectionItems)
        {
            if (projections == null || !projections.Any())
            {
                return;
            }

            var projection2DYZCoords = projections.Where(p => p.Projection.GetProjection() == EnumProjection.X
                                                              || p.Projection.GetProjection() == EnumProjection.Y
                                                              || p.Projection.GetProjection() == EnumProjection.Z)
                .ToList();

            // Fallback for when no projection lies in X, Y or Z: the first projection is used if
            // it is a Projection2D. Its key, such as "Y= 2.5", comes from its plane and raw value,
            // with no scaling or frame lookup.
            if (!projection2DYZCoords.Any())
            {
                var scantlingConcept = projections.FirstOrDefault();
                if (!(scantlingConcept?.Projection is Projection2D image))
                {
                    return;
                }

                EnumCoordinate viewPlane = image.Projection.ToEnumCoordinate();
                var key1 = $"{viewPlane.ToString()}= {scantlingConcept.ProjectionValue.ToString()}";
                if (intersectionItems.ContainsKey(key1))
                {
                    ((IntersectionItem)intersectionItems[key1]).ScantlingsIntersection = scantlingConcept.Projection;
                    return;
                }

                intersectionItems.Add(key1, new IntersectionItem() { ScantlingsIntersection = scantlingConcept.Projection });
                return;
            }

            var ordered = projection2DYZCoords.OrderBy(p => p.ProjectionValue).ToList();
            if (!ordered.Any())
            {
                return;
            }

            ordered = new List<IScantlingsProjection>() { ordered[0] };
            foreach (var projection in ordered)
            {
                var key = frameTable != null
                    ? $"{LayersDisplayHelper2D.GetLayerItemEntryName} {frameTable.GetFrameNoAtPos(projection.ProjectionValue * 1000.0)}"
                    : $"{LayersDisplayHelper2D.GetLayerItemEntryName} {projection.ProjectionValue * 1000.0}";
                if (intersectionItems.ContainsKey(key))
                {
                    ((IntersectionItem)intersectionItems[key]).ScantlingsIntersection = projection.Projection;
                }
                else
                {
                    intersectionItems.Add(key,
                        new IntersectionItem() { ScantlingsIntersection = projection.Projection });
                }
            }
        }

        /// <summary>
        /// Empties the existing dictionaries in place without calling the setters, so no property
        /// change is raised.
        /// </summary>
        public void ClearDictionary()
        {
            IntersectionItems?.Clear();
            SelectedIntersectionItems?.Clear();
            CurrentModelItem = null;
        }

        /// <summary>
        /// The current model item always comes first, followed by the selected values.
        /// </summary>
        public List<object> GetObjectList()
        {
            var modelCollection = new List<object>();

            if (CurrentModelItem != null)
            {
                modelCollection.Add(CurrentModelItem);
            }

            // A null selection counts as empty.
            if ((SelectedIntersectionItems?.Any()).GetValueOrDefault())
            {
                var objs = IsDrawingVisible
                    ? SelectedIntersectionItems.Select(y => (object)y.Value).ToList()
                    : SelectedIntersectionItems.Where(x => !x.Key.StartsWith("Drawing")).Select(y => (object)y.Value).ToList();
                modelCollection.AddRange(objs);
            }
            return modelCollection;
        }

        public void PublishGraphicsFromDictionary(bool resetView)
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Without an event aggregator, nothing is published and no settings are saved.
            if (eventAggregator == null)
                return;

            var objsToPublish = GetObjectList();
            // ResetView only carries the caller's flag.
            eventAggregator.Publish(new Graphics2DModelChanged()
            {
                Item = StructuralObject,
                SelectedItems = objsToPublish,
                ResetView = resetView
            });

            // Layer settings are saved only when something is selected and more than one item
            // exists; only the selected item keys are stored.
            if (Workspace?.CurrentItem != null && SelectedIntersectionItems != null && SelectedIntersectionItems.Any() && IntersectionItems.Count() > 1)
            {
                LayersDisplayHelper2D.SetSelectionsToSettings(Workspace, SelectedIntersectionItems.Select(i => i.Key).ToList());
            }
        }
    }
}
