/*
 * Keeps a drawing check as a workspace concept that holds one RuleCalcEntry child per image in a
 * shared BitmapCollection, and draws each entry's EPP rows as colored rectangles in 3D. Event
 * subscriptions made in the constructors drive a round trip: entering the "DrawingCheck" category
 * exports a temporary model into a TempModel folder, and leaving it reads files back whose write
 * times are newer than the export. Init must run, through Open or LoadDefaultValues, before the
 * collection handlers and OnDetached can work, because it sets BitmapCollection and hooks its
 * change event. Deletion asks for confirmation and removes the entries and the item inside one
 * undo transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Nauticus.Hull.CSA_Plugin.Commands;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model
{
    /// <summary>
    /// Acts as a workspace item, a category owner and a 3D model facade at once; most facade
    /// members return null, and only Get3DGraphics produces content.
    /// </summary>
    public class DrawingCheck : CompositeConcept,
        IConceptCategory,
        IWorkspaceItem, IHasChanged, IModel3DFacade, IDeletable, IContextMenuProvider
    {
        /// <summary>
        /// Tokens from the event aggregator, kept so both subscriptions can be released when the
        /// workspace is closed.
        /// </summary>
        private SubscriptionToken _WSCtoken;
        private SubscriptionToken _CCtoken;

        public Guid NpsId { get; set; }
        public List<RuleCalcEntry> RuleCalcEntryList;

        /// <summary>
        /// Set by Get3DGraphics and cleared by DestroyGraphicModel.
        /// </summary>
        public OBBEBEX.One.Graphics.Model GraphicModel { get; private set; }

        /// <summary>
        /// True while the DrawingCheck category is current, so that the read-back in
        /// OnCategoryLeave runs only when the category is actually left, not on every other
        /// category switch.
        /// </summary>
        private bool isAnalysisVisible = false;
        /// <summary>
        /// Time of the last export or read-back; UpdateShipDataFromTemporaryModel compares the
        /// write times of files in the temporary model against it.
        /// </summary>
        private DateTime _timeOfTempModelMade;
        /// <summary>
        /// Null until MakeTempModel runs; HaveTempModel and the read-back both test it.
        /// </summary>
        private string tempModelDir;
        ViewContext _viewContext = new ViewContext();
        public ViewContext ViewContext => _viewContext;
        List<IMenuItem> _contextMenuItems;

        public void CreateContextMenu(object contextMenu)
        {
        }

        /// <summary>
        /// Primitives are unregistered from the data flow before the reference is dropped, so they
        /// do not stay registered after the model is gone.
        /// </summary>
        public void DestroyGraphicModel()
        {
            GeometryHelper.UnRegisterPrimitivesFromDataFlow(GraphicModel);
            GraphicModel = null;
        }

        public void AddViewCases(ICollection<IViewCase> viewCases)
        {
        }

        /// <summary>
        /// Builds a fresh composite with one child model per drawable EPP row across all entries,
        /// and returns null when this concept's category is not the current one.
        /// </summary>
        public OBBEBEX.One.Graphics.Model Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            try
            {
                // The resolved service is cast with as, so a service of another type also gives
                // null and an early return.
                var ws = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
                if (ws == null || ws.CurrentCategory.Category != this.Category)
                {
                    return null;
                }

                CompositeModel compositeModel = new CompositeModel(factory);

                // Assigned before filling, so if the outer catch fires, the partly filled model is
                // still returned.
                GraphicModel = compositeModel;

                foreach (RuleCalcEntry rce in this.Children)
                {
                    // Entries with no dataset loaded have nothing to draw and are skipped.
                    if (rce.DS == null)
                    {
                        continue;
                    }
                    foreach (Hull.RuleCalculator.Model.PressCalcDS.ReqCalcLSMRow drow in rce.DS.ReqCalcLSM.Select())
                    {
                        // Per-row try, so one bad row is logged and the remaining rows are still
                        // drawn.
                        try
                        {
                            CreateEppGraphics(factory, compositeModel, drow, rce.Image);
                        }
                        catch (Exception e)
                        {
                            LogService.Error("Fail to create 3D graphics for EPP. " + e.Message, e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error("Fail to make graphics for drawing check.", System.Reflection.MethodBase.GetCurrentMethod(), e);
            }
            return GraphicModel;
        }

        public IBoundingBox GetBoundingBox()
        {
            return null;
        }

        public ICollection<IGeometryPart> GetGeometryParts()
        {
            return null;
        }

        public ICollection<IStructuralPart> GetStructuralParts()
        {
            return null;
        }

        public IColorCodeHandler ColorCodeHandler => null;

        /// <summary>
        /// Turns one row's four corner points into a rectangle and adds it to geometry. For
        /// p1=(0,0,0), p2=(2,0,0), p3=(0,3,0), p4=(2,3,0): w=(2,0,0), h=(0,3,0), normal=(0,0,6),
        /// center (1,1.5,0), width 2, length 3. Returns null, and adds nothing, when the points are
        /// missing or degenerate.
        /// </summary>
        private OBBEBEX.One.Graphics.Model CreateEppGraphics(IGraphicsFactory factory, CompositeModel geometry, Hull.RuleCalculator.Model.PressCalcDS.ReqCalcLSMRow row,
            MappedBitmap image)
        {
            Point3D p1, p2, p3, p4;
            if (!row.GetFourPointsInMeters(out p1, out p2, out p3, out p4))
            {
                return null;
            }

            // p1 to p2 gives the width edge; a zero edge means no rectangle can be drawn.
            Vector3D w = new Vector3D(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z);
            if(w.Equals(Vector3D.Null))
            {
                return null;
            }
            Vector3D h = new Vector3D(p3.X - p1.X, p3.Y - p1.Y, p3.Z - p1.Z);
            if (h.Equals(Vector3D.Null))
            {
                return null;
            }
            // A zero cross product means w and h are parallel, so the points span no plane.
            Vector3D n = Vector3D.CrossProduct(w, h);
            if (n.Equals(Vector3D.Null))
            {
                return null;
            }

            // A nullable status maps to color: true is green, false is red, and null (no verdict)
            // is gray.
            bool? ok = row.IsStatusOK();
            // The label is the image name plus the row's mInfo, or "NoName" when that column is
            // null.
            string name = image.Name + "/" + (row.IsmInfoNull() ? "NoName" : row.mInfo);

            var name1 = name;

            // Each row gets its own non-selectable group, which is added to the shared composite
            // at the end.
            var model = new CompositeModel(factory) { Name = "EPPs on " + image.Name, IsSelectable = false };

            ColorMaterial m;
            if (ok == true)
            {
                m = new ColorMaterial(factory) { Color = Colors.Green };
            }
            else if (ok == false)
            {
                m = new ColorMaterial(factory) { Color = Colors.Red };
            }
            else
            {
                m = new ColorMaterial(factory) { Color = Colors.Gray };
            }

            // The center is the midpoint of p1 and p4, taken as the diagonal corners of the
            // rectangle.
            Point3D p = new Point3D(p1.X + (p4.X - p1.X) / 2, p1.Y + (p4.Y - p1.Y) / 2, p1.Z + (p4.Z - p1.Z) / 2);
            Vector3D up = Vector3D.CrossProduct(w, h);

            // Counts zero components of the normal. Because zero normals returned earlier, the
            // count is 0, 1 or 2, and 2 means the plate lies exactly in a coordinate plane.
            int nCoordsZero = 0;
            if (up.X == 0)
            {
                nCoordsZero++;
            }
            if (up.Y == 0)
            {
                nCoordsZero++;
            }
            if (up.Z == 0)
            {
                nCoordsZero++;
            }

            // A tilted plate (fewer than two zero components) is drawn once in its own plane. An
            // axis-aligned one, such as the normal (0,0,6) example above, is drawn twice, with
            // centers 0.04 m below and above the plane along the unit normal (z=-0.04 and z=0.04).
            if (nCoordsZero < 2)
            {
                RectangleModel rm = new RectangleModel(factory)
                {
                    Name = name1,
                    UpDirection = up,
                    LengthDirection = h,
                    Center = p,
                    Length = h.Length,
                    Width = w.Length,
                    Material = m,
                    BackMaterial = m,
                    IsSelectable = false
                };
                model.Add(rm);
            }
            else
            {
                var unitVector = up.Normalized();
                RectangleModel rm2 = new RectangleModel(factory)
                {
                    Name = name1,
                    UpDirection = up,
                    LengthDirection = h,
                    Center = p - 0.04 * unitVector,
                    Length = h.Length,
                    Width = w.Length,
                    Material = m,
                    BackMaterial = m,
                    IsSelectable = false
                };
                model.Add(rm2);
                RectangleModel rm3 = new RectangleModel(factory)
                {
                    Name = name1,
                    UpDirection = up,
                    LengthDirection = h,
                    Center = p + 0.04 * unitVector,
                    Length = h.Length,
                    Width = w.Length,
                    Material = m,
                    BackMaterial = m,
                    IsSelectable = false
                };
                model.Add(rm3);
            }
            geometry.Add(model);
            return model;
        }

        public IEnumerable<PanelViewModeEnum> SupportedModes => _supportedModes;

        public PanelViewModeEnum DefaultMode => PanelViewModeEnum.PanelMode;

        /// <summary>
        /// Only PanelMode is listed, so this is true for that mode alone.
        /// </summary>
        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            return SupportedModes.Contains(mode);
        }

        /// <summary>
        /// Last time this window was activated.
        /// </summary>
        public DateTime LastTimeActivated { get; set; }

        /// <summary>
        /// True if the concept supports late loading else false.
        /// </summary>
        public bool IsSupportingLateLoading { get; set; }

        private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>()
                                                                              {
                                                                                  PanelViewModeEnum.PanelMode
                                                                              };

        /// <summary>
        /// Not serialized; Init sets it from the workspace's bitmap item or to a new empty
        /// collection.
        /// </summary>
        [XmlIgnore]
        public BitmapCollection BitmapCollection { get; set; }

        /// <summary>
        /// Both constructors subscribe, so every instance listens to workspace and category
        /// messages until a workspace is closed.
        /// </summary>
        public DrawingCheck() : base()
        {
            SubscribeOnEvents();
        }

        public DrawingCheck(CompositeConcept parent, string name) : base(parent, name)
        {
            SubscribeOnEvents();
        }

        /// <summary>
        /// BitmapCollection must be non-null here, which holds once Init has set it.
        /// </summary>
        protected override void OnDetached()
        {
            base.OnDetached();

            BitmapCollection.CollectionChanged -= ImageCollection_CollectionChanged;
        }

        private void SubscribeOnEvents()
        {
            IEventAggregator eo = ServiceContainer.Current.Resolve<IEventAggregator>();
            _WSCtoken = eo.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            _CCtoken = eo.Subscribe<CategoryChanged>(CategoryChanged);
        }

        /// <summary>
        /// Only the Closed action releases the subscriptions; other workspace changes leave them in
        /// place.
        /// </summary>
        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if (workspaceChanged.Action == WorkspaceChangeAction.Closed)
            {
                IEventAggregator eo = ServiceContainer.Current.Resolve<IEventAggregator>();
                eo.Unsubscribe(_CCtoken);
                eo.Unsubscribe(_WSCtoken);
            }
        }

        /// <summary>
        /// Each message naming this category triggers a new export, even when the category is
        /// already current. A message for any other category triggers the read-back only if this
        /// category was current before.
        /// </summary>
        public void CategoryChanged(CategoryChanged message)
        {
            if (message.CategoryName == this.Category)
            {
                OnCategoryEnter();
                isAnalysisVisible = true;
            }
            else
            {
                if (isAnalysisVisible)
                {
                    OnCategoryLeave();
                }
                isAnalysisVisible = false;
            }
        }

        private void OnCategoryLeave()
        {
            this.UpdateShipDataFromTemporaryModel();
        }

        private void OnCategoryEnter()
        {
            this.MakeTempModel();
        }

        /// <summary>
        /// Reads back edits made to the exported files. Ship data gets a one-second tolerance: with
        /// the export at 10:00:00, a file written at 10:00:00.5 gives 0.5 s and is ignored, while
        /// one written at 10:00:05 gives 5 s and is read. Compartments and loads use a strict
        /// comparison. A missing file has a very early write time in .NET, so the difference is
        /// negative and nothing is read.
        /// </summary>
        internal void UpdateShipDataFromTemporaryModel()
        {
            if (!string.IsNullOrWhiteSpace(this.tempModelDir))
            {
                string internalFile = Path.Combine(tempModelDir, "CSIS", CsisShipData.DefaultFileName);
                DateTime madeAt = _timeOfTempModelMade;
                TimeSpan ts = File.GetLastWriteTime(internalFile) - _timeOfTempModelMade;
                if (ts.TotalSeconds > 1)
                {
                    ClassicHelpers.UpdateCurvesFromRuleCalculator(internalFile);
                    // The timestamp is reset after each read-back. The compartments-and-loads
                    // check below still compares against the time of export.
                    _timeOfTempModelMade = DateTime.Now;
                }
                internalFile = Path.Combine(tempModelDir, "CSIS", CsisCompAndLoads.DefaultFileName);
                DateTime changed = File.GetLastWriteTime(internalFile);
                if (madeAt < changed)
                {
                    ClassicHelpers.UpdateComparmentsAndLoadsFromRuleCalculator(internalFile);
                    _timeOfTempModelMade = DateTime.Now;
                }
            }
        }

        #region IConceptCategory interface

        /// <summary>
        /// Matched against the plugin service's current category and against CategoryChanged
        /// messages.
        /// </summary>
        [XmlIgnore]
        public string Category => "DrawingCheck";

        #endregion ICategoryConcept interface

        #region IWorkspaceItem interface

        public string FileName { get; set; }

        public string ImageUri { get; set; }

        [XmlIgnore]
        public string Name
        {
            get
            {
                return "DrawingCheck";
            }
            set
            {
            }
        }
        [XmlIgnore]
        public string RelativePath => "DrawingCheck";

        public StorageLevel StorageLevel { get; set; }

        /// <summary>
        /// Renames the node only while it still carries the file name, and adds one child node per
        /// entry only when a bitmap collection is present.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            parentNode.ImageUri = StorageExtensions.GetWorkspaceIconPath("bullet");

            if (parentNode.Name == FileName)
            {
                parentNode.Name = "Drawing check";
            }
            parentNode.HelpContext = "7_3";
            parentNode.IsExpanded = true;

            string conceptUri = StorageExtensions.GetWorkspaceIconPath("bullet");

            if (BitmapCollection != null)
            {
                foreach (RuleCalcEntry ldEntry in Children.OfType<RuleCalcEntry>().ToList())
                {
                    parentNode.Children.Add(new BrowserNode()
                    {
                        Name = ldEntry.Image?.Name,
                        Object = ldEntry,
                        WorkspaceItem = this,
                        ImageUri = conceptUri,
                        HelpContext = "7_3_1",
                        Category = Category
                    });
                }
            }
        }

        /// <summary>
        /// The stream is not read; the children are rebuilt from the bitmap images instead.
        /// </summary>
        public void Open(Stream stream)
        {
            LoadDefaultValues();
        }

        /// <summary>
        /// The stream is not written; each entry saves its own dataset.
        /// </summary>
        public void Save(Stream stream)
        {
            foreach (Concept item in Children)
            {
                if (item is RuleCalcEntry)
                {
                    (item as RuleCalcEntry).SaveDS();
                }
            }
        }

        /// <summary>
        /// Always reports a change, so the item is always considered dirty.
        /// </summary>
        public bool HasChanged()
        {
            return true;
        }

        /// <summary>
        /// Not used
        /// </summary>
        public IModelFacade ModelFacade => null;

        #endregion IWorkspaceItem interface

        #region Private methods

        /// <summary>
        /// Init has to come first because it sets BitmapCollection; images whose names already have
        /// an entry are skipped.
        /// </summary>
        internal void LoadDefaultValues()
        {
            Init();
            AddChildren(BitmapCollection);
        }

        private void Init()
        {
            // Shares the collection of the workspace's single bitmap item, so images added or
            // removed there are mirrored here. SingleOrDefault throws if there is more than one
            // such item.
            BitmapWorkspaceItem bitmapWorkspaceItem = ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace).Items.OfType<BitmapWorkspaceItem>().SingleOrDefault();
            if (bitmapWorkspaceItem != null)
            {
                if (bitmapWorkspaceItem.ModelFacade is BitmapModelFacade)
                {
                    BitmapCollection = (bitmapWorkspaceItem.ModelFacade as BitmapModelFacade).BitmapCollection;
                }
            }
            else
            {
                BitmapCollection = new BitmapCollection();
            }
            // Keeps the children in step with the images; OnDetached removes this handler.
            BitmapCollection.CollectionChanged += ImageCollection_CollectionChanged;
        }

        private void ImageCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Replace, Move and Reset leave the children
            // unchanged.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                AddChildren(e.NewItems.OfType<MappedBitmap>());
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                RemoveChildren(e.OldItems.OfType<MappedBitmap>());
            }
        }

        /// <summary>
        /// Entries are matched to images by name, so adding a second image with an existing name
        /// creates no new entry.
        /// </summary>
        private void AddChildren(IEnumerable<MappedBitmap> images)
        {
            IWorkspaceService service = ServiceContainer.Current.Resolve<IWorkspaceService>();

            foreach (MappedBitmap image in images)
            {
                if (!Children.OfType<RuleCalcEntry>().Any(p => p.Name == image.Name))
                {
                    // The entry is created through the workspace service with this concept as its
                    // parent, and then linked to its image.
                    RuleCalcEntry drawingCheck = service.CreateConcept<RuleCalcEntry>(this, image.Name);
                    drawingCheck.Image = image;
                }
            }
        }

        /// <summary>
        /// Removes the first entry with each image's name, deleting its own data before detaching
        /// it from Children.
        /// </summary>
        private void  RemoveChildren(IEnumerable<MappedBitmap> images)
        {
            IWorkspaceService service = ServiceContainer.Current.Resolve<IWorkspaceService>();

            foreach (MappedBitmap image in images)
            {
                RuleCalcEntry drawingCheck = Children.OfType<RuleCalcEntry>().FirstOrDefault(p => p.Name == image.Name);
                if (drawingCheck != null)
                {
                    drawingCheck.Delete();
                    Children.Remove(drawingCheck);
                }
            }
        }

        #endregion Private methods

        public bool CanDelete(object sender, object item)
        {
            return true;
        }

        /// <summary>
        /// sender and item are ignored; the whole drawing check is deleted.
        /// </summary>
        public bool Delete(object sender, object item)
        {
            Delete();
            return true;
        }

        /// <summary>
        /// Does nothing without a workspace or if the user answers No. Otherwise it deletes each
        /// entry, clears the children, detaches from the workspace and publishes Removed. On an
        /// exception, the undo transaction is cancelled and only the message is written to the
        /// console.
        /// </summary>
        public void Delete()
        {
            IWorkspace ws = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            if (ws == null)
            {
                return;
            }

            IUndoRedoService iurs = ServiceContainer.Current.Resolve<IUndoRedoService>();

            if (MessageBox.Show("Delete '" + this.Name + "' and all assosiated calculations?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    // The resolved undo service may be null; the ?. calls then skip the
                    // transaction steps.
                    iurs?.BeginUndoTransaction(string.Empty);

                    foreach (RuleCalcEntry rce in this.Children.OfType<RuleCalcEntry>())
                    {
                        rce.Delete();
                    }
                    Children.Clear();

                    ws.Items.Remove(this);
                    ((PluginWorkspace)ws).Children.Remove(this);
                    ws.CurrentItem = null;
                    iurs?.EndUndoTransaction();
                    Console.WriteLine(this.Name + " deleted.");
                    IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                    eventAggregator?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Removed, ws));
                }
                catch (Exception e)
                {
                    iurs?.CancelUndoTransaction();
                    Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns the one DrawingCheck among the current workspace's children, or null when there
        /// is no workspace or no such child; SingleOrDefault throws if there are two.
        /// </summary>
        public static DrawingCheck GetCurrentInstance()
        {
            IWorkspaceService wss = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (wss != null && wss.CurrentWorkspace != null)
            {
                return (wss.CurrentWorkspace as PluginWorkspace).Children.OfType<DrawingCheck>().SingleOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Becomes true after the first MakeTempModel and stays true, since nothing shown clears
        /// the directory.
        /// </summary>
        internal bool HaveTempModel => !string.IsNullOrWhiteSpace(this.tempModelDir);

        /// <summary>
        /// Exports the vessel into a TempModel folder under this item's workspace path. The time is
        /// recorded after the export returns, so files written by the export are not newer than it,
        /// and only later edits trigger a read-back.
        /// </summary>
        internal void MakeTempModel()
        {
            IWorkspaceService wServ = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (wServ != null)
            {
                string vesselId = (wServ.CurrentWorkspace as PluginWorkspace).VesselId;

                string wsPath = (wServ.CurrentWorkspace as PluginWorkspace).GetAbsolutePath(this.RelativePath);
                tempModelDir = Path.Combine(wsPath, "TempModel");
                List<string> list = new List<string>(0);
                ExportToClassic.SaveToClassic(vesselId, tempModelDir, list);
                _timeOfTempModelMade = DateTime.Now;
            }
        }

        /// <summary>
        /// Builds a single Delete item whose enabled state comes from CanDelete, which always
        /// returns true.
        /// </summary>
        private void MakeContextMenuItems()
        {
            _contextMenuItems = new List<IMenuItem>();

            _contextMenuItems.Add(new MenuItemDef()
            {
                Name = "DrwChkDelete",
                Header = "Delete",
                Icon = "Delete16",
                InputGestureText = "Del",
                Command = new DelegateCommand(() => { Delete(); },
                                              () => { return CanDelete(null, null); })
            });
        }

        /// <summary>
        /// Built on first request and cached, so later calls return the same list.
        /// </summary>
        public IEnumerable<IMenuItem> GetContextMenuItems(object sender)
        {
            if (_contextMenuItems == null)
            {
                MakeContextMenuItems();
            }
            return _contextMenuItems;
        }

        /// <summary>
        /// Explicit implementation that forwards to the base concept's ScriptableName.
        /// </summary>
        string IWorkspaceItem.ScriptableName { get { return base.ScriptableName; } set { base.ScriptableName = value; } }

        public void Initialize()
        {
        }
    }
}
