/*
 * Provides the drawing-check commands for a view: creating a DrawingCheck in the current
 * workspace, switching the current drawing between point placing, rectangle drawing and dragging,
 * and opening the selected RuleCalcEntry. Each can-execute check reads shared state: the current
 * workspace, its DrawingCheck children, its first bitmap item, its selection context and the
 * DrawingHost's current drawing. Assigning DrawingHost hooks its drawing control's attach and
 * detach events. The attached drawing's BehaviorChanged then raises PropertyChanged for the
 * active-tool flags and OpenRCCommand, so bound buttons refresh. The point, select and rectangle
 * commands stay disabled until DrawingHost is set and holds a drawing.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Points;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Commands
{
    internal class DrawCheck_Commands : INotifyPropertyChanged
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IWorkspaceService workspaceService;
        private readonly IPluginStorageService pluginStorageService;
        /// <summary>
        /// These behavior instances are created once and reused, and DrawRectangle compares
        /// behaviors by reference, so the same objects must be assigned each time.
        /// </summary>
        private Behavior _pointBehavior;
        private Behavior _drawRectangleBehavior;

        private Behavior _selectBehavior;


        public DrawCheck_Commands()
        {
            _pointBehavior = new CheckPointCreator();
            // Snapping is turned off only for the rectangle tool; the point and drag behaviors
            // keep their defaults.
            _drawRectangleBehavior = new RectangleWithLabelCreator() { DisableSnapping = true };
            _selectBehavior = new Dragger();

            // The services are resolved once, here, and not again when a command runs.
            this.eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            this.workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            this.pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            NewDrawCheckCommand = new DelegateCommand(NewDrawCheck, CanNewDrawCheck);
            ImportDrawCheckCommand = new DelegateCommand(ImportDrawCheck, CanImportDrawCheck);

            NewCheckPointCommand = new DelegateCommand(NewCheckPoint, CanNewCheckPoint);
            SelectCommand = new DelegateCommand(Select, CanSelect);
            OpenRCCommand = new DelegateCommand(OpenRC, CanOpenRC);
            DrawRectangleCommand = new DelegateCommand(DrawRectangle, CanDrawRectangle);
        }


        public DelegateCommand NewDrawCheckCommand { get; private set; }

        public DelegateCommand ImportDrawCheckCommand { get; private set; }


        private void ImportDrawCheck()
        {
        }

        private bool CanImportDrawCheck()
        {
            return false;
        }

        public bool HasDrawCheck
        {
            get
            {
                if (workspaceService.CurrentWorkspace == null) return false;
                // The cast throws if the current workspace is not a PluginWorkspace. This looks in
                // Children, while NewDrawCheck adds to Items.
                return ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<DrawingCheck>().Any();
            }
        }

        private bool HasBitmaps()
        {
            if (workspaceService.CurrentWorkspace == null) return false;
            // Only the first BitmapWorkspaceItem is inspected. If it has an empty collection, the
            // result is false even when a later item holds bitmaps.
            var bitmapItem = ((PluginWorkspace)workspaceService.CurrentWorkspace).Items
                .OfType<BitmapWorkspaceItem>()
                .FirstOrDefault();
            return bitmapItem != null && bitmapItem.ModelFacade is BitmapModelFacade &&
                   (bitmapItem.ModelFacade as BitmapModelFacade).BitmapCollection.Count > 0;
        }

        private bool HasValidWorkspace()
        {
            return workspaceService.CurrentWorkspace != null;
        }

        private void NewDrawCheck()
        {
            // The undo service may be null. Every undo call is guarded, so creation still works,
            // just without an undo step.
            var undoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            try
            {
                //Undo transaction start
                if (undoService != null)
                {
                    undoService.BeginUndoTransaction(string.Empty, null);
                }

                // Creation, default loading and insertion run inside one undo transaction, so a
                // single undo removes the whole new check.
                var drawingCheck = workspaceService.CreateConcept<DrawingCheck>(workspaceService.CurrentWorkspace, null);
                drawingCheck.FileName = string.Empty;
                drawingCheck.LoadDefaultValues();

                workspaceService.CurrentWorkspace.Items.Add(drawingCheck);

                if (undoService != null)
                {
                    undoService.EndUndoTransaction();
                }

            
                // The change event is published only after the transaction closes, so listeners
                // see the item already added.
                eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.CurrentItemChanged,
                    workspaceService.CurrentWorkspace));

                // The first child is selected when it is a RuleCalcEntry; otherwise the
                // DrawingCheck itself is selected.
                var ruleCalcEntry = drawingCheck.Children.FirstOrDefault() as RuleCalcEntry;

                if (ruleCalcEntry != null)
                {
                    eventAggregator.Publish(new SelectionChanged() { Sender = this, Selected = ruleCalcEntry, Item = drawingCheck });
                }
                else
                {
                    eventAggregator.Publish(new SelectionChanged() { Sender = this, Selected = drawingCheck, Item = drawingCheck });
                }

                Console.WriteLine($"Part \"{drawingCheck.Name}\" added successfully.");
            }
            catch (Exception e)
            {
                if (undoService != null)
                {
                    undoService.CancelUndoTransaction();
                }

                Console.WriteLine(e.Message);
            }
        }

        private bool CanNewDrawCheck()
        {
            // Example: with a workspace, no DrawingCheck child, and a first bitmap item holding 2
            // bitmaps, this is true. Once a DrawingCheck child exists, it turns false.
            return HasValidWorkspace() && !HasDrawCheck && HasBitmaps();
        }

        public DelegateCommand NewCheckPointCommand { get; private set; }

        private void NewCheckPoint()
        {
            // No null check is made here, so the command relies on CanNewCheckPoint having
            // confirmed DrawingHost and its drawing.
            DrawingHost.CurrentDrawing.Behavior = _pointBehavior;
        }

        private bool CanNewCheckPoint()
        {
            return DrawingHost != null && DrawingHost.CurrentDrawing != null;
        }

        public bool IsNewCheckPointActive
        {
            get { return DrawingHost != null && DrawingHost.CurrentDrawing != null && DrawingHost.CurrentDrawing.Behavior is CheckPointCreator; }
        }

        public DelegateCommand DrawRectangleCommand { get; private set; }

        private void DrawRectangle()
        {
            // Acts as a toggle. If the rectangle tool is not active, it becomes active; if it is
            // already active, the drag behavior replaces it. Pressing twice therefore leaves
            // Dragger selected.
            if (DrawingHost.CurrentDrawing.Behavior != _drawRectangleBehavior)
                DrawingHost.CurrentDrawing.Behavior = _drawRectangleBehavior;
            else if (DrawingHost.CurrentDrawing.Behavior != _selectBehavior)
                DrawingHost.CurrentDrawing.Behavior = _selectBehavior;
        }

        private bool CanDrawRectangle()
        {
            // Unlike the point and select tools, rectangles also need a RuleCalcEntry to be
            // selected.
            return IsRuleCalcEntrySelected && DrawingHost?.CurrentDrawing != null && HasDrawCheck;
        }

        public bool IsDrawRectangleActive
        {
            get { return DrawingHost != null && DrawingHost.CurrentDrawing != null && DrawingHost.CurrentDrawing.Behavior is RectangleWithLabelCreator; }
        }

        public DelegateCommand SelectCommand { get; private set; }

        private void Select()
        {
            DrawingHost.CurrentDrawing.Behavior = _selectBehavior;
        }

        private bool CanSelect()
        {
            return DrawingHost != null && DrawingHost.CurrentDrawing != null && HasDrawCheck;
        }

        public bool IsSelectActive
        {
            get { return DrawingHost != null && DrawingHost.CurrentDrawing != null && DrawingHost.CurrentDrawing.Behavior is Dragger; }
        }

        //////////////////////////// Openrc //////////////////////////////////////////////
        public DelegateCommand OpenRCCommand { get; private set; }
        private void OpenRC()
        {
            try
            {
                if (IsRuleCalcEntrySelected)
                {
                    // The entry is first given the drawing's current figures, so OpenRC works with
                    // the rectangles drawn so far. If no drawing is present, it opens with
                    // whatever data it already had.
                    var _ruleCalcEntry = selectionContext.Selected as RuleCalcEntry;
                    if (DrawingHost.CurrentDrawing != null)
                    {
                        _ruleCalcEntry.UpdateDS(DrawingHost.CurrentDrawing.Figures);
                    }
                    _ruleCalcEntry.OpenRC();
                }
            }
            catch (Exception e)
            {
                // Errors are passed to the log service instead of being rethrown, so a failed open
                // leaves the view running.
                LogService.Error(e, true, false);
            }
        }

        private bool CanOpenRC()
        {
            // Example: a drawing with one RectangleWithLabel and a selected RuleCalcEntry whose
            // CanOpenRC is true enables the command. With zero rectangles, it stays disabled.
            return DrawingHost != null
                && DrawingHost.CurrentDrawing != null
                && DrawingHost.CurrentDrawing.Figures.OfType<RectangleWithLabel>().Any()
                && selectionContext != null
                && selectionContext.Selected is RuleCalcEntry
                && (selectionContext.Selected as RuleCalcEntry).CanOpenRC();
        }

        private SelectionContext selectionContext
        {
            get
            {
                // Returns null for a null workspace or one of another type, instead of throwing
                // like the casts above.
                if (workspaceService.CurrentWorkspace is PluginWorkspace)
                {
                    return ((PluginWorkspace)workspaceService.CurrentWorkspace).SelectionContext;
                }
                return null;
            }
        }


        private DrawingHost _drawingHost;

        /// <summary>
        /// Null-conditional access makes this false when there is no workspace or no selection
        /// context.
        /// </summary>
        private bool IsRuleCalcEntrySelected
        {
            get
            {
                return (workspaceService.CurrentWorkspace as PluginWorkspace)?.SelectionContext?.Selected is RuleCalcEntry;
            }
        }

        public DrawingHost DrawingHost
        {
            get
            {
                return _drawingHost;
            }

            set
            {
                // The old host's handlers are removed before the swap, so replacing the host never
                // leaves two subscriptions. Each host must have a non-null DrawingControl.
                if (_drawingHost != null)
                {
                    _drawingHost.DrawingControl.DrawingAttach -= DrawingControl_DrawingAttach;
                    _drawingHost.DrawingControl.DrawingDetach -= DrawingControl_DrawingDetach;
                }

                _drawingHost = value;

                if (_drawingHost != null)
                {
                    _drawingHost.DrawingControl.DrawingAttach += DrawingControl_DrawingAttach;
                    _drawingHost.DrawingControl.DrawingDetach += DrawingControl_DrawingDetach;
                }
            }
        }

        private void DrawingControl_DrawingDetach(Drawing obj)
        {
            // The reference to _curDrawing is kept after detaching. A later attach removes the
            // handler again, which does nothing for an event handler that is no longer subscribed.
            if (_curDrawing != null)
            {
                _curDrawing.BehaviorChanged -= CurrentDrawing_BehaviorChanged;
            }
        }

        private void DrawingControl_DrawingAttach(Drawing obj)
        {
            // The previous drawing is unhooked before the new one is hooked, so only one drawing
            // at a time can raise behavior changes here.
            if (_curDrawing != null)
            {
                _curDrawing.BehaviorChanged -= CurrentDrawing_BehaviorChanged;
            }

            _curDrawing = obj;
            if (_curDrawing != null)
            {
                _curDrawing.BehaviorChanged += CurrentDrawing_BehaviorChanged;
            }
        }

        private Drawing _curDrawing;
        private void CurrentDrawing_BehaviorChanged(Behavior obj)
        {
            // All three tool flags are raised together because a behavior change can switch one on
            // and another off. OpenRCCommand is raised as well so bindings reread it.
            OnPropertyChanged(nameof(IsNewCheckPointActive));
            OnPropertyChanged(nameof(IsSelectActive));
            OnPropertyChanged(nameof(IsDrawRectangleActive));
            OnPropertyChanged(nameof(OpenRCCommand));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no argument is given. The
        /// handler above always passes names explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
