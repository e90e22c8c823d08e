/*
 * RuleCalcEntry ties a mapped bitmap to a PressCalcDS dataset saved as an ".nhrc" XML file under
 * the workspace's "DrawingCheck" folder. It draws each dataset row as a coloured, labelled
 * rectangle and launches the external rule calculator on that file. Construction runs Init, which
 * loads the file when it exists and is non-empty and then computes the status text and pie paths.
 * UpdateDS pushes drawn rectangles back into the dataset, and SaveDS writes them out. OpenRC saves
 * pending changes and starts the calculator; a zero exit code with a newer file reloads the data
 * on the UI dispatcher and publishes DrawingCheckResultChanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Windows;
using GALDALOR.Nauticus.ImageMapper;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using System.Data;
using System.Windows.Threading;
using GALDALOR.Commons.BitmapPlugin.Model;
using System.Globalization;
using DynamicGeometry;
using System.Collections;
using GALDALOR.Nauticus.HullGeometry;
using GALDALOR.Nauticus.HullGeometry.Styles;
using GALDALOR.Nauticus.Hull.RuleCalculator;
using Process = System.Diagnostics.Process;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model
{
    public class RuleCalcEntry : Concept, IStorageItem, IDeletable, IContextMenuProvider
    {
        /// <summary>
        /// Set only by the named constructor; the parameterless one leaves it null.
        /// </summary>
        DrawingCheck _parent;
        [XmlIgnore]
        public MappedBitmap Image { get; set; }
        [XmlIgnore]
        public string Name { get; set; }
        [XmlIgnore]
        public string Position
        {
            // Position is plain text and is compared as text against row coordinates in
            // IsOnCorrectPlane.
            get { return Image.Map.Position; }
        }
        RuleCalculatorHelper _ruleCalcHelper;
        string _absPath;
        Process _process;
        /// <summary>
        /// Time of the last read or write of the file; after the calculator exits, the file's write
        /// time is compared to it to decide whether to reload.
        /// </summary>
        DateTime LastSyncDate { get; set; }
        [XmlIgnore]
        internal PressCalcDS DS { get; set; }

        /// <summary>
        /// Each row is projected onto the image's plane and drawn. An exception in one row is
        /// logged and the loop moves on to the next row.
        /// </summary>
        internal void To2DGraphics(Drawing drawing)
        {
            Warnings = string.Empty;
            if (DS != null)
            {
                var rows = DS.ReqCalcLSM.Select();
                foreach (PressCalcDS.ReqCalcLSMRow row in rows)
                {
                    try
                    {
                        Point pMin, pMax;
                        row.GetTwoPointsInMeters(Image.Map.Plane, out pMin, out pMax);
                        Make2DGraphics(drawing, row, pMin, pMax);
                        
                    }
                    catch (Exception ex)
                    {
                        LogService.Error(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Rows without X, Y, Z, breadth or length are skipped. The rectangle hangs on two free
        /// points at the box corners, and its Tag keeps ReqCalc_Id to link the figure back to its
        /// row.
        /// </summary>
        void Make2DGraphics(Drawing drawing, PressCalcDS.ReqCalcLSMRow row, Point p1m, Point p2m)
        {
            if (row.IsmXPosMMNull() || row.IsmYNull() || row.IsmZNull())
                return;
            if (row.IsmEppBreadthNull() || row.IsmEppLengthNull())
                return;

            var deps = new List<IFigure> { Factory.CreateFreePoint(drawing, p1m), Factory.CreateFreePoint(drawing, p2m) };
            var rec = new RectangleWithLabel { Drawing = drawing, Dependencies = deps };
            // A null ScriptId is replaced by an empty string before the figure is added.
            rec.ScriptId = rec.ScriptId ?? "";
            rec.Tag = row.ReqCalc_Id;
            // Rows lying on the image's plane get the normal status colours; others get the error
            // styles and are locked.
            if (IsOnCorrectPlane(row))
                SetStatusColor(drawing, row, rec);
            else
                SetStatusColorIncorrectPlane(drawing, row, rec);
            Actions.AddFigureAndDependencies(drawing, rec);
            if (!row.IsmInfoNull() && !string.IsNullOrWhiteSpace(row.mInfo))
                rec.Label.Text = row.mInfo;
            else
                rec.Label.Text = string.Empty;
        }

        /// <summary>
        /// For plane X, slope must be 90 and either mXPos or mXPosMM written in invariant culture
        /// must equal Position; e.g. Position "12500" matches mXPosMM 12500. Plane Y needs mY to
        /// match and slope 90; plane Z needs mZ to match and slope 0. Any other plane gives false.
        /// </summary>
        private bool IsOnCorrectPlane(PressCalcDS.ReqCalcLSMRow row)
        {
            var onCorrectPlane = false;
            switch (Image.Map.Plane)
            {
                case ImageMappingPlane.X:
                    onCorrectPlane = row.mSlope == 90 && (row.mXPos == Image.Map.Position || row.mXPosMM.ToString(CultureInfo.InvariantCulture) == Image.Map.Position);
                    break;
                case ImageMappingPlane.Y:
                    onCorrectPlane = row.mY.ToString(CultureInfo.InvariantCulture) == Image.Map.Position && row.mSlope == 90;
                    break;
                case ImageMappingPlane.Z:
                    onCorrectPlane = row.mZ.ToString(CultureInfo.InvariantCulture) == Image.Map.Position && row.mSlope == 0;
                    break;
            }
            return onCorrectPlane;
        }

        /// <summary>
        /// A null status leaves the rectangle's style as it is; colour styles are taken from or
        /// added to the drawing's StyleManager.
        /// </summary>
        private static void SetStatusColor(Drawing drawing, PressCalcDS.ReqCalcLSMRow row, RectangleWithLabel rec)
        {
            var statusOK = row.IsStatusOK();
            if (statusOK != null)
            {
                if (statusOK.Value)
                    rec.Style = drawing.StyleManager.FindExistingOrAddNew(ShapeStyles.GreenShapeStyle, false);
                else
                    rec.Style = drawing.StyleManager.FindExistingOrAddNew(ShapeStyles.RedShapeStyle, false);
            }
        }

        /// <summary>
        /// Error styles are assigned directly, with gray when the status is unknown. The rectangle
        /// and all its points are locked so off-plane panels cannot be dragged.
        /// </summary>
        private static void SetStatusColorIncorrectPlane(Drawing drawing, PressCalcDS.ReqCalcLSMRow row, RectangleWithLabel rec)
        {
            var statusOK = row.IsStatusOK();
            if (statusOK != null)
            {
                if (statusOK.Value)
                    rec.Style = ShapeStyles.GreenErrShapeStyle;
                else
                    rec.Style = ShapeStyles.RedErrShapeStyle;
            }
            else
            {
                rec.Style = ShapeStyles.GrayErrShapeStyle;
            }
            rec.Locked = true;
            foreach (var dep in rec.Dependencies)
                dep.Locked = true;
        }
                    

        /// <summary>
        /// Init runs here too, so the file path is built from an unset Name.
        /// </summary>
        public RuleCalcEntry() { Init(); }

        public RuleCalcEntry(CompositeConcept parent, string name) : base(parent, name)
        {
            _parent = parent as DrawingCheck; Name = name; Init();
        }

        void Init()
        {
            // RelativePath is set before LoadDS because AbsPath combines it with FileName and
            // caches the result on first use.
            RelativePath = "DrawingCheck"; _ruleCalcHelper = new RuleCalculatorHelper(); LoadDS();
        }

        /// <summary>
        /// Detaching the entry removes its file from disk.
        /// </summary>
        protected override void OnDetached()
        {
            base.OnDetached(); Delete();
        }

        /// <summary>
        /// Built from Name without extension, e.g. "Frame12.png" gives "Frame12.nhrc"; assignments
        /// are ignored.
        /// </summary>
        public string FileName
        {
            get { return Path.GetFileNameWithoutExtension(Name) + ".nhrc"; }
            set { }
        }

        public IList<IHistoryEntry> History { get; set; }

        public string RelativePath { get; set; }

        public bool CanDelete(object sender, object item)
        {
            return DS != null;
        }

        /// <summary>
        /// After a confirmed delete the file is gone, so the reload leaves DS null and the status
        /// reads "No calculations."; true is returned whether or not the user confirms.
        /// </summary>
        public bool Delete(object sender, object item)
        {
            if (DS != null && MessageBox.Show("Delete all calculations for " + Name + "?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Delete(); LoadDSAndRedraw();
            }
            return true;
        }

        /// <summary>
        /// DS is cleared only after the file deletion succeeds; on an exception the message is
        /// printed and DS is kept.
        /// </summary>
        internal void Delete()
        {
            try
            {
                if (File.Exists(AbsPath))
                    File.Delete(AbsPath);
                DS = null;
            }
            catch (Exception ex) { Console.WriteLine("Can'c delete " + FileName + ". " + ex.Message); }
        }

        internal void LoadDSAndRedraw()
        {
            Warnings = string.Empty;
            LoadDS();
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                eventAggregator.Publish(new DrawingCheckResultChanged { Item = _parent, Selected = this, Sender = this, IsChangeFromRuleCalculator = true });
            }
        }

        /// <summary>
        /// A missing or empty file leaves DS as it was. AcceptChanges makes HasChanges false until
        /// the data is edited, and the summary is recomputed in either case.
        /// </summary>
        internal void LoadDS()
        {
            string absPath = AbsPath;
            var fileInfo = new FileInfo(absPath);
            if (fileInfo.Exists && fileInfo.Length > 0)
            {
                DS = new PressCalcDS();
                DS.ReadXml(absPath); DS.AcceptChanges(); LastSyncDate = DateTime.Now;
            }
            UpdateSummaryStatus();
        }

        /// <summary>
        /// Nothing is written when DS is null or has no rows. The rename check runs before writing,
        /// so the data lands under the current image name.
        /// </summary>
        internal void SaveDS()
        {
            if (DS != null && DS.ReqCalcLSM.Rows.Count > 0)
            {
                if (!Directory.Exists(Path.GetDirectoryName(AbsPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(AbsPath));

                UpdateNameIfBitmapIsRenamed();

                DS.WriteXml(AbsPath); DS.AcceptChanges(); LastSyncDate = DateTime.Now;
            }
        }

        /// <summary>
        /// The expected name comes from the image name, stripped of invalid script characters and
        /// script keywords. When it differs, the cached path is reset and rebuilt, FileName change
        /// is raised, and the old file is deleted. A failed delete only raises a warning.
        /// </summary>
        void UpdateNameIfBitmapIsRenamed()
        {
            var name = PluginWorkspace.ReplaceInvalidScriptChars(Image.Name);
            name = PluginWorkspace.GetNameWithoutJavaScriptKeywords(name);
            if (name != Name)
            {
                var oldPath = AbsPath;
                Name = name;
                _absPath = null; RaisePropertyChanged("FileName"); var p = AbsPath;
                if (File.Exists(oldPath))
                {
                    try { File.Delete(oldPath); }
                    catch (Exception ex)
                    {
                        LogService.WarningMessage("Drawing check", "Fail to delete old renamed file: " + oldPath, true, false, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an empty dataset if none exists; the helper's returned text becomes Warnings.
        /// </summary>
        internal void UpdateDS(RootFigureList rootFigureList)
        {
            var recs = rootFigureList.OfType<RectangleWithLabel>();
            if (DS == null) DS = new PressCalcDS();
            Warnings = _ruleCalcHelper.UpdateDataset(recs, DS, Image, AbsPath);
        }

        private string AbsPath
        {
            // Computed once and cached; only UpdateNameIfBitmapIsRenamed resets the cache.
            get { if (_absPath == null) _absPath = GetWorkspace().GetAbsolutePath(Path.Combine(RelativePath, FileName)); return _absPath; }
        }

        public bool CanOpenRC()
        {
            return (_process == null || _process.HasExited) && Image != null;
        }

        /// <summary>
        /// Pending edits are saved first so the calculator reads current data, and a temporary
        /// model is made if none exists. EnableRaisingEvents is needed for Exited to fire, and the
        /// path is quoted so spaces survive as one argument.
        /// </summary>
        public void OpenRC()
        {
            if (_process != null && !_process.HasExited)
            {
                Console.WriteLine("RuleCalculator is already running."); return;
            }

            if (DS == null)
                return;

            if (DS.HasChanges())
                SaveDS();

            var drawingCheck = DrawingCheck.GetCurrentInstance();
            if (drawingCheck.HaveTempModel == false)
                drawingCheck.MakeTempModel();

            _process = new Process { EnableRaisingEvents = true };
            _process.StartInfo.Arguments = "\"" + AbsPath + "\"";
            _process.StartInfo.FileName = RuleCalculatorHelper.ExecutePath;
            _process.Exited += _process_Exited;
            bool ok = _process.Start();
            if (!ok)
            {
                Console.WriteLine("Unable to start RuleCalculator.");
                // On a failed start the handler is detached and the handle dropped, so CanOpenRC
                // becomes true again.
                _process.Exited -= _process_Exited;
                _process = null;
            }
        }

        /// <summary>
        /// Exited can arrive off the UI thread, so the reload is queued on the application
        /// dispatcher. It happens only after exit code 0 and a file written after LastSyncDate.
        /// </summary>
        void _process_Exited(object sender, EventArgs e)
        {
            _process.Exited -= _process_Exited;

            if (_process.ExitCode == 0)
            {
                var lastWriteTime = File.GetLastWriteTime(AbsPath);
                if (lastWriteTime > LastSyncDate)
                {
                    _parent.UpdateShipDataFromTemporaryModel();
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        // Reload the item if exited correctly and the file has changed (since reload may not be necessary)
                        LoadDSAndRedraw();
                    }));
                }
            }
            _process = null;
        }
		
		/// <summary>
		/// Re-execution is never offered, and ReExecute does nothing.
		/// </summary>
		public bool CanReExecute()
        {
            return false;
        }

        public void ReExecute()
        {
        }

        string _warnings;
        [XmlIgnore]
        public string Warnings { get { return _warnings; } private set { if (_warnings == value) return; _warnings = value; RaisePropertyChanged("Warnings"); } }
        [XmlIgnore]
        public string Status { get; private set; }
        [XmlIgnore]
        public string PieDataRed { get; private set; }
        [XmlIgnore]
        public string PieDataGreen { get; private set; }
        /// <summary>
        /// Counts only the overall status; other status text is counted in total but neither as ok
        /// nor as fail.
        /// </summary>
        void UpdateSummaryStatus()
        {
            if (DS == null)
            {
                Status = "No calculations.";
                UpdatePieGraphic(0, 0, 0);
                return;
            }
            var total = 0;
            var ok = 0;
            var fail = 0;
            var rows = DS.ReqCalcLSM.Select();
            foreach (PressCalcDS.ReqCalcLSMRow row in rows)
            {
                // Only mStatus is counted, and by prefix. Five rows with three "OK", one "Not OK"
                // and one null give "3 of 5 checked OK".
                total += 1;
                if (!row.IsmStatusNull())
                {
                    if (row.mStatus.StartsWith("Not"))
                        fail += 1;
                    else if (row.mStatus.StartsWith("OK"))
                        ok += 1;
                }
            }
            if (total == 0)
                Status = "No calculations.";
            else if (total == ok)
                Status = (total == 1) ? "One checked OK" : ("All " + total + " checked OK");
            else
                Status = ok + " of " + total + " checked OK";

            UpdatePieGraphic(total, ok, fail);
        }

        /// <summary>
        /// Paths fit a 60x60 box with centre (30,30) and radius 30. A full circle is drawn as two
        /// half arcs to (30,60), since one arc cannot end where it starts.
        /// </summary>
        private void UpdatePieGraphic(int total, int ok, int fail)
        {
            if (total == 0)
            {
                PieDataGreen = "";
                PieDataRed = "";
                return;
            }
            if (total == fail)
            {
                PieDataGreen = "";
                PieDataRed = "M30,30 L30,0 A30,30 0 1 1 30,60 M30,30 L30,0 A30,30 0 1 0 30,60";
                return;
            }
            if (total == ok)
            {
                PieDataGreen = "M30,30 L30,0 A30,30 0 1 1 30,60 M30,30 L30,0 A30,30 0 1 0 30,60";
                PieDataRed = "";
                return;
            }
            // Green sweeps clockwise from the top by ok/total of a turn; ok 1 of 4 gives π/2 and
            // an end point at (60.00,30.00). The large-arc flag is set past π.
            var angleOk = (double)ok / total * 2 * Math.PI;
            var islargeArcOk = (angleOk > Math.PI) ? 1 : 0;
            var xOk = 30 + 30 * Math.Sin(angleOk);
            var yOk = 30 - 30 * Math.Cos(angleOk);
            PieDataGreen = string.Format("M30,30 L30,0 A30,30 0 {0} 1 {1},{2} z", islargeArcOk,
                    xOk.ToString("F2", CultureInfo.InvariantCulture), yOk.ToString("F2", CultureInfo.InvariantCulture));

            // Red starts where green ends and sweeps by fail/total; rows with other status text
            // leave an unfilled gap.
            var angleFail = (double)fail / total * 2 * Math.PI;
            var islargeArcFail = (angleFail > Math.PI) ? 1 : 0;
            var xFail = 30 + 30 * Math.Sin(angleOk + angleFail);
            var yFail = 30 - 30 * Math.Cos(angleOk + angleFail);
            PieDataRed = string.Format("M30,30 L{0},{1} A30,30 0 {2} 1 {3},{4} z",
                     xOk.ToString("F2", CultureInfo.InvariantCulture), yOk.ToString("F2", CultureInfo.InvariantCulture), islargeArcFail,
                    xFail.ToString("F2", CultureInfo.InvariantCulture), yFail.ToString("F2", CultureInfo.InvariantCulture));
        }

        List<IMenuItem> _contextMenuItems;
        void MakeContextMenuItems(DrawingCheck parent)
        {
            _contextMenuItems = new List<IMenuItem>(); 
            _contextMenuItems.Add(new MenuItemDef { Name = "DrwChkDelete", Header = "Delete", Icon = "Delete16", InputGestureText = "Del", Command = new DelegateCommand(() => Delete(null, null), () => CanDelete(null, null)) });
        }

        public IEnumerable<IMenuItem> GetContextMenuItems(object sender)
        {
            // Menu items are built once, on the first request, and the same list is returned after
            // that.
            if (_contextMenuItems == null) MakeContextMenuItems(sender as DrawingCheck);
            return _contextMenuItems;

        }

    }
}
