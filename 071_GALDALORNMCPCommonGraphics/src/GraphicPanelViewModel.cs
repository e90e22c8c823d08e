/*
 * Keeps the elements of the shaft line drawing in a list and in the root composite model at the
 * same time, creating each through ElementModel.CreateModel with a GeometryParameter. Create
 * methods only build a model, while Add methods also place it in both containers. Cones given no
 * position start at the current end of the shaft line, so adding them in order chains them along
 * x. Rotation mode, camera reset and rectangle selection act through the gesture manager and the
 * CameraChanged event, and the remaining methods only pass panel input on to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.Wpf;
using GALDALOR.NMCP.Common.Graphics.Events;
using GALDALOR.NMCP.Common.Graphics.Gestures;
using GALDALOR.NMCP.Common.Graphics.Materials;
using GALDALOR.NMCP.Common.Graphics.Models;
using GALDALOR.NMCP.Common.Graphics.Utilities;

namespace GALDALOR.NMCP.Common.Graphics
{
    /// <summary>
    /// The scene of the graphic panel: the shaft line elements (one <see cref="ElementModel"/> each, under the root
    /// <see cref="Model"/>), their materials, the selection, the gestures and the camera view, and the events the
    /// panel raises for them.
    /// </summary>
    public class GraphicPanelViewModel
    {
        /// <summary>
        /// One materials object per MaterialType, filled on demand by GetMaterials.
        /// </summary>
        private readonly Dictionary<MaterialType, BaseMaterials> materials = new Dictionary<MaterialType, BaseMaterials>();
        /// <summary>
        /// One handler for the view model's life; EnableRectangleSelection and
        /// DisableRectangleSelection attach and detach it.
        /// </summary>
        private readonly RectangleSelectionHandler rectangleSelectionHandler = new RectangleSelectionHandler();
        // Held as object, so the view model loads where WPF is missing until the menu is asked for.
        private object contextMenu;

        public GraphicPanelViewModel()
            : this(new WpfGraphicsFactory())
        {
        }

        public GraphicPanelViewModel(IGraphicsFactory factory)
        {
            this.Factory = factory;
            this.Model = new CompositeModel(factory);
            this.Camera = new Camera(factory);
            this.SelectionManager = new MachinerySelectionManager();
            this.GestureManager = new MachineryGestureManager();
            // Rectangle selection is on from the start.
            this.EnableRectangleSelection();
        }

        public event EventHandler<CameraChangedEventArgs> CameraChanged;

        /// <summary>
        /// Raised with the element to show the tooltip of, or with null to hide the tooltips.
        /// </summary>
        public event EventHandler<ElementModel> ShowToolTip;

        public event EventHandler<ShaftModellerEventArgs> MoveBearing;

        public event EventHandler<ShaftModellerEventArgs> MovePropeller;

        public event EventHandler<System.Windows.Forms.KeyEventArgs> KeyPressed;

        public event EventHandler<DragInputEventArgs> DragEntered;

        public event EventHandler<DragInputEventArgs> DragOverred;

        public event EventHandler<DragInputEventArgs> DragLeft;

        public event EventHandler<DragInputEventArgs> DragDropped;

        public IGraphicsFactory Factory { get; }

        /// <summary>
        /// The root of the scene; each element added is a child of it.
        /// </summary>
        public CompositeModel Model { get; }

        public Camera Camera { get; }

        public List<ElementModel> Elements { get; } = new List<ElementModel>();

        public SelectionManager SelectionManager { get; }

        public MachineryGestureManager GestureManager { get; }

        public bool ShowViewCube { get; set; }

        public bool ShowCoordinateSystem { get; set; }

        public bool ShowContextMenu { get; set; }

        public bool IsShowToolTip { get; set; }

        public double PropellerDiameter { get; set; }

        /// <summary>
        /// Set only by SetRotationStatus. Models copy it when created, so those made before a
        /// switch keep the old value.
        /// </summary>
        public bool IsRotationEnabled { get; private set; }

        public ICommand MoveAfterCommand { get; set; }

        public ICommand MoveForwardCommand { get; set; }

        public ICommand SplitShaftCommand { get; set; }

        public ICommand MergeShaftsCommand { get; set; }

        public ICommand InsertShaftAfterCommand { get; set; }

        public ICommand SetAsMenuReferenceCommand { get; set; }

        public ICommand DeleteCommand { get; set; }

        /// <summary>
        /// The menu of the registered commands, built on first use.
        /// </summary>
        public ContextMenu ContextMenu
        {
            get
            {
                // Built once, so commands set after the first read do not appear until a new menu
                // is assigned.
                if (this.contextMenu == null)
                {
                    var menu = new ContextMenu();
                    // Every ICommand property becomes an item, for example SplitShaftCommand shows
                    // as SplitShaft. Properties left null get no item, and each such property name
                    // must end in Command for the cut to be right.
                    foreach (var property in this.GetType().GetProperties().Where(p => p.PropertyType == typeof(ICommand)))
                    {
                        var command = (ICommand)property.GetValue(this);
                        if (command != null)
                        {
                            menu.Items.Add(new MenuItem { Header = property.Name.Substring(0, property.Name.Length - "Command".Length), Command = command });
                        }
                    }

                    this.contextMenu = menu;
                }

                return (ContextMenu)this.contextMenu;
            }

            set
            {
                // Setting null makes the next read build the menu again from the current commands.
                this.contextMenu = value;
            }
        }

        /// <summary>
        /// The materials of a kind of object, made once per view model.
        /// </summary>
        public BaseMaterials GetMaterials(MaterialType type)
        {
            // The first call for a type creates and caches; later calls return that same instance,
            // so a change to it shows on every element sharing it.
            if (!this.materials.TryGetValue(type, out var result))
            {
                result = this.CreateMaterials(type);
                this.materials[type] = result;
            }

            return result;
        }

        public ElementModel AddCompositeModel(ShaftObjectType type, object tag)
        {
            // Only the tag goes into the parameters.
            return this.Add(ElementModel.CreateModel(type, ModelType.Composite, this.Factory, new GeometryParameter { Tag = ToGuid(tag) }));
        }

        /// <summary>
        /// Adds a cone right after the end of the shaft line drawn so far.
        /// </summary>
        public ElementModel AddConeModel(ShaftObjectType type, BaseMaterials materials, double length, double outerDiameter1, double innerDiameter1, double outerDiameter2, double innerDiameter2, object tag)
        {
            // For example, after a first cone of length 2 at x 0 the next one starts at 2, so
            // calls in order lay the shaft line end to end.
            return this.AddConeModel(type, materials, this.GetShaftLineEnd(), length, outerDiameter1, innerDiameter1, outerDiameter2, innerDiameter2, tag);
        }

        public ElementModel AddConeModel(ShaftObjectType type, BaseMaterials materials, double x, double length, double outerDiameter1, double innerDiameter1, double outerDiameter2, double innerDiameter2, object tag)
        {
            return this.Add(this.CreateConeModel(type, materials, x, length, outerDiameter1, innerDiameter1, outerDiameter2, innerDiameter2, tag));
        }

        /// <summary>
        /// A cone along the shaft axis from <paramref name="x"/> (diameters 1) to x + <paramref name="length"/> (diameters 2);
        /// it is not added to the scene. The cone's bottom is its end position, so the cone runs from x + length to x.
        /// </summary>
        public ElementModel CreateConeModel(ShaftObjectType type, BaseMaterials materials, double x, double length, double outerDiameter1, double innerDiameter1, double outerDiameter2, double innerDiameter2, object tag, double startAngle = 0, double arcAngle = 360, bool hideEdge = false, bool isReaction = false)
        {
            return this.CreateConeModel(type, materials, new Point3D(x + length, 0, 0), new Point3D(x, 0, 0), outerDiameter1, innerDiameter1, outerDiameter2, innerDiameter2, tag, startAngle, arcAngle, hideEdge, isReaction);
        }

        /// <summary>
        /// Length is derived from the two points, and the angles default to a full 360 degree ring
        /// starting at 0.
        /// </summary>
        public ElementModel CreateConeModel(ShaftObjectType type, BaseMaterials materials, Point3D start, Point3D end, double outerDiameter1, double innerDiameter1, double outerDiameter2, double innerDiameter2, object tag, double startAngle = 0, double arcAngle = 360, bool hideEdge = false, bool isReaction = false)
        {
            // A reaction band is too thin to show its edges.
            return ElementModel.CreateModel(type, ModelType.Cone, this.Factory, new GeometryParameter
            {
                StartPosition = start,
                EndPosition = end,
                Length = start.DistanceTo(end),
                OuterDiameter1 = outerDiameter1,
                InnerDiameter1 = innerDiameter1,
                OuterDiameter2 = outerDiameter2,
                InnerDiameter2 = innerDiameter2,
                StartAngle = startAngle,
                ArcAngle = arcAngle,
                HideEdge = hideEdge || isReaction,
                IsRotationEnabled = this.IsRotationEnabled,
                Materials = materials,
                Tag = ToGuid(tag)
            });
        }

        public ElementModel CreateMeshModel(ShaftObjectType type, BaseMaterials materials, Point3D start, IList<Point3D> points, IList<Vector3D> normals, Matrix3D transform, int[] indexes, object tag)
        {
            return ElementModel.CreateModel(type, ModelType.Mesh, this.Factory, new GeometryParameter
            {
                StartPosition = start,
                Points = points,
                Normals = normals,
                Transform = transform,
                Index = indexes,
                IsRotationEnabled = this.IsRotationEnabled,
                Materials = materials,
                Tag = ToGuid(tag)
            });
        }

        public ElementModel AddArrowModel(ShaftObjectType type, BaseMaterials materials, Point3D start, Point3D end, object tag)
        {
            return this.Add(this.CreateLineModel(type, ModelType.Arrow, materials, start, end, tag));
        }

        public ElementModel AddDoubleArrow(ShaftObjectType type, BaseMaterials materials, Point3D start, Point3D end, object tag)
        {
            return this.Add(this.CreateLineModel(type, ModelType.DoubleArrow, materials, start, end, tag));
        }

        public ElementModel CreateCuboidFrameModel(ShaftObjectType type, BaseMaterials materials, Rect3D rectangle, object tag)
        {
            // Only the box, materials and tag are set, and the model is returned without being
            // added.
            return ElementModel.CreateModel(type, ModelType.CuboidFrame, this.Factory, new GeometryParameter { Rectangle = rectangle, Materials = materials, Tag = ToGuid(tag) });
        }

        /// <summary>
        /// Draws the measure line from <paramref name="start"/> to <paramref name="end"/> in place of the one drawn before.
        /// </summary>
        public ElementModel AddMeasureLineModel(ShaftObjectType type, BaseMaterials materials, Point3D start, Point3D end)
        {
            // At most one measure line is shown: any earlier one leaves both Elements and Model
            // first.
            this.RemoveMeasureLine();
            // A measure line has no tag, so its Tag becomes Guid.Empty.
            return this.Add(this.CreateLineModel(type, ModelType.MeasureLine, materials, start, end, null));
        }

        public void RemoveMeasureLine()
        {
            // FindAll returns a separate list, so removing from Elements inside the loop is
            // allowed.
            foreach (var element in this.Elements.FindAll(e => e.Type == ShaftObjectType.MeasureLine))
            {
                this.Elements.Remove(element);
                this.Model.Remove(element);
            }
        }

        /// <summary>
        /// The elements selected themselves or through the model they show.
        /// </summary>
        public List<ElementModel> GetSelectedElements()
        {
            // An element counts when the selection holds either the element or its inner Model.
            return this.Elements.Where(e => this.SelectionManager.IsSelected(e) || (e.Model != null && this.SelectionManager.IsSelected(e.Model))).ToList();
        }

        /// <summary>
        /// Switches between the 3D view, which the right mouse button turns, and the side view, which it pans.
        /// </summary>
        public void SetRotationStatus(bool isRotationEnabled)
        {
            this.IsRotationEnabled = isRotationEnabled;
            this.GestureManager.Update(new MachineryGestureManager.UpdateOptions
            {
                PrimaryCameraManipulationMode = isRotationEnabled ? CameraManipulationMode.PrimaryRotation : CameraManipulationMode.PrimaryPan
            });
            // The camera is reset because the two modes look at the shaft line from different
            // directions.
            this.ResetCamera();
        }

        /// <summary>
        /// Looks at the middle of the shaft line from far enough to see all of it: from the side, or in the 3D view from
        /// aft, starboard and above.
        /// </summary>
        public void ResetCamera()
        {
            // Every cone model counts here, shaft-like or not, unlike in GetShaftLineEnd.
            var cones = this.Elements.Select(e => e.Model).OfType<ConeModel2>().ToList();
            double minX = cones.Count == 0 ? 0 : cones.Min(c => Math.Min(c.Bottom.X, c.Top.X));
            double maxX = cones.Count == 0 ? 0 : cones.Max(c => Math.Max(c.Bottom.X, c.Top.X));
            double diameter = cones.Count == 0 ? 0 : cones.Max(c => Math.Max(c.BottomOuterDiameter, c.TopOuterDiameter));
            // For example, cones spanning x 0 to 10 with a largest outer diameter of 0.8 give
            // distance 15 and target (5,0,0). With no cones the target is the origin, and the
            // floor of 1 keeps the distance at 1.5.
            double distance = Math.Max(Math.Max(maxX - minX, diameter), 1) * 1.5;
            // After normalizing and scaling, the offset is (0,15,0) in the side view and about
            // (8.66,8.66,-8.66) in the 3D view for distance 15.
            var direction = this.IsRotationEnabled ? new Vector3D(1, 1, -1) : new Vector3D(0, 1, 0);
            direction.Normalize();
            this.CameraChanged?.Invoke(this, new CameraChangedEventArgs
            {
                Target = new Point3D((minX + maxX) / 2, 0, 0),
                Direction = direction * distance,
                UpDirection = new Vector3D(0, 0, 1)
            });
        }

        public void EnableRectangleSelection()
        {
            // Left-button drags then draw a selection rectangle.
            this.GestureManager.LeftMouseButtonDragRecognizer.Handler = this.rectangleSelectionHandler;
        }

        public void DisableRectangleSelection()
        {
            // Clears the handler, so left-button drags no longer select by rectangle.
            this.GestureManager.LeftMouseButtonDragRecognizer.Handler = null;
        }

        public void CreateToolTips(ElementModel elementModel)
        {
            this.ShowToolTip?.Invoke(this, elementModel);
        }

        public void HideToolTips()
        {
            this.ShowToolTip?.Invoke(this, null);
        }

        public void MoveBearingModel(ShaftModellerEventArgs args)
        {
            this.MoveBearing?.Invoke(this, args);
        }

        public void MovePropellerModel(ShaftModellerEventArgs args)
        {
            this.MovePropeller?.Invoke(this, args);
        }

        public void OnKeyPress(System.Windows.Forms.Keys key)
        {
            this.KeyPressed?.Invoke(this, new System.Windows.Forms.KeyEventArgs(key));
        }

        public void OnDragEnter(DragInputEventArgs args)
        {
            this.DragEntered?.Invoke(this, args);
        }

        public void OnDragOver(DragInputEventArgs args)
        {
            this.DragOverred?.Invoke(this, args);
        }

        public void OnDragLeave()
        {
            // A drag leave carries no arguments, so handlers receive null.
            this.DragLeft?.Invoke(this, null);
        }

        public void OnDragDrop(DragInputEventArgs args)
        {
            this.DragDropped?.Invoke(this, args);
        }

        private static Guid ToGuid(object tag)
        {
            // A null tag maps to Guid.Empty; any other value goes through ParseGuid.
            return tag == null ? Guid.Empty : tag.ParseGuid();
        }

        private ElementModel Add(ElementModel element)
        {
            // Keeps the list and the scene in step, and RemoveMeasureLine removes from both in the
            // same way.
            this.Elements.Add(element);
            this.Model.Add(element);
            return element;
        }

        private ElementModel CreateLineModel(ShaftObjectType type, ModelType modelType, BaseMaterials materials, Point3D start, Point3D end, object tag)
        {
            return ElementModel.CreateModel(type, modelType, this.Factory, new GeometryParameter { StartPosition = start, EndPosition = end, Materials = materials, Tag = ToGuid(tag) });
        }

        /// <summary>
        /// The largest x reached by the shaft-like cones drawn so far, 0 when there are none.
        /// </summary>
        private double GetShaftLineEnd()
        {
            var cones = this.Elements.Where(e => Utility.IsShaftLikeModel(e.Type)).Select(e => e.Model).OfType<ConeModel2>().ToList();
            // Both ends are compared because a cone may run either way along x; the x overload of
            // CreateConeModel puts its start at x + length.
            return cones.Count == 0 ? 0 : cones.Max(c => Math.Max(c.Bottom.X, c.Top.X));
        }

        private BaseMaterials CreateMaterials(MaterialType type)
        {
            var f = this.Factory;
            switch (type)
            {
                case MaterialType.Shaft: return new ShaftMaterials(f);
                case MaterialType.ShaftWithMass: return new ShaftWithMassMaterials(f);
                case MaterialType.Bearing: return new BearingMaterials(f);
                case MaterialType.BearingGroup: return new BearingGroupMaterials(f);
                case MaterialType.BearingReaction: return new BearingReactionMaterials(f);
                case MaterialType.Flange: return new FlangeMaterials(f);
                case MaterialType.FlangeWithMass: return new FlangeWithMassMaterials(f);
                case MaterialType.FlangeOpen: return new FlangeOpenMaterials(f);
                case MaterialType.Joint: return new JointMaterials(f);
                case MaterialType.SpacerRing: return new SpacerRingMaterials(f);
                case MaterialType.ShrinkFit: return new ShrinkFitMaterials(f);
                case MaterialType.ShrinkFitOpen: return new ShrinkFitOpenMaterials(f);
                case MaterialType.Propeller: return new PropellerMaterials(f);
                // VerticalLoad and VerticalPointLoad share a materials class, yet GetMaterials
                // caches a separate instance for each type, and the horizontal pair below does the
                // same.
                case MaterialType.VerticalLoad:
                case MaterialType.VerticalPointLoad: return new VerticalLoadMaterials(f);
                case MaterialType.HorizontalLoad:
                case MaterialType.HorizontalPointLoad: return new HorizontalLoadMaterials(f);
                case MaterialType.DistributedLoad: return new DistributedLoadMaterials(f);
                case MaterialType.VerticalBendingMoment: return new VerticalBendingMomentMaterials(f);
                case MaterialType.HorizontalBendingMoment: return new HorizontalBendingMomentMaterials(f);
                case MaterialType.JackBottom: return new JackBottomMaterials(f);
                case MaterialType.JackTop: return new JackTopMaterials(f);
                case MaterialType.SupportBottom: return new SupportBottomMaterials(f);
                case MaterialType.SupportTop: return new SupportTopMaterials(f);
                case MaterialType.MeasureLine: return new MeasureLineMaterials(f);
                case MaterialType.InWater: return new InWaterMaterials(f);
                case MaterialType.InOil: return new InOilMaterials(f);
                case MaterialType.ShaftGenerator: return new ShaftGeneratorMaterials(f);
                // Any MaterialType not listed throws.
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
