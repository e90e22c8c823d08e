/*
 * Shows the image of a selected RuleCalcEntry as an editable drawing and keeps the entry in step
 * with the labelled rectangles drawn on it. Selection, category and result messages from the event
 * aggregator drive it. Selecting a RuleCalcEntry under a DrawingCheck builds a fresh Drawing from
 * a bitmap or vector background plus the entry's own figures. Leaving that entry writes the
 * figures back through UpdateDS. Adding, removing or moving a RectangleWithLabel also calls
 * UpdateDS, which publishes a DrawingCheckResultChanged marked as not from the rule calculator, so
 * this view does not redraw itself from it. _entry is the state all handlers share.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model;
using GALDALOR.Nauticus.HullGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Styles;
using GALDALOR.Nauticus.ImageMapper;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DynamicGeometry;
using GuiLabs.Undo;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using Application = System.Windows.Application;
using Point = System.Windows.Point;
using Drawing = DynamicGeometry.Drawing;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.UserControls
{
    public partial class DrawCheckView : UserControl, IUserControl
    {
        /// <summary>
        /// True only while the shown background is a vector image; Drawing_BehaviorChanged reads it
        /// to allow snapping in that case.
        /// </summary>
        bool _isVectorBackground;

        public DrawCheckView()
        {
            InitializeComponent();
            
            _isVectorBackground = false;

            // Sets static defaults of the geometry library: dragging as the default behaviour and
            // hidden hints.
            Behavior.Default = new Dragger();
            Settings.Instance.HideHints = true;

            DrawingHost = new DrawingHost();
            DrawingHost.ShowGridLines = false;

            MEFHost.Instance.RegisterExtensionAssemblyFromType<CtrlStyle>();
            base.Focusable = true;

            // Delete, Undo and Redo act on the current drawing; when there is none, the CanExecute
            // handlers leave the command disabled.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Command_Delete, Command_CanDelete));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, Undo, CanUndo));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, Redo, CanRedo));
            // Without a registered aggregator the view subscribes to nothing and stays blank.
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                eventAggregator.Subscribe<CategoryChanged>(CategoryChanged);
                eventAggregator.Subscribe<DrawingCheckResultChanged>(DrawingCheckResultChanged);
                eventAggregator.Subscribe<GALDALOR.Sesam.Commons.ApplicationCore.PreferencesChangedMessage>(PreferencesChangedMessage);
            }
        }

        public DrawingHost DrawingHost { get; private set;}

        public Properties PropertyView { get; set; }

        /// <summary>
        /// Entry whose drawing is shown, or null. Its figures are written back through UpdateDS
        /// before it is replaced or dropped.
        /// </summary>
        RuleCalcEntry _entry;
        /// <summary>
        /// Position of the last right-button press, compared in LayoutRoot_ContextMenuOpening to
        /// tell a click from a drag.
        /// </summary>
        Point _rightMouseDownPos;

        public void CategoryChanged(CategoryChanged message)
        {
            // Leaving the DrawingCheck category saves the figures into the entry, drops it and
            // hides the view. Returning to the category does nothing here; the next selection
            // redraws.
            if (message.CategoryName != "DrawingCheck")
            {
                if (_entry != null)
                {
                    if (DrawingHost.CurrentDrawing != null)
                        _entry.UpdateDS(DrawingHost.CurrentDrawing.Figures);

                    _entry = null;
                    LayoutRoot.Visibility = Visibility.Hidden;
                }
            }
        }

        public void DrawingCheckResultChanged(DrawingCheckResultChanged message)
        {
            // Only changes from the rule calculator redraw. Messages published by UpdateDS carry
            // false, so they do not loop back into SelectionChanged.
            if (message.IsChangeFromRuleCalculator)
            {
                SelectionChanged(message);
            }
        }

        public void PreferencesChangedMessage(GALDALOR.Sesam.Commons.ApplicationCore.PreferencesChangedMessage message)
        {
            try
            {
                // Any failure while reading DisplayOptions is swallowed, and the background keeps
                // its previous brush.
                LayoutRoot.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(DisplayOptions.ViewerTopColor.R, DisplayOptions.ViewerTopColor.G, DisplayOptions.ViewerTopColor.B));
            }
            catch
            {
            }
        }


        public void SelectionChanged(SelectionChanged message)
        {
            // Moving to a different selection first saves the drawn figures into the old entry.
            if (_entry != null && _entry != message.Selected)
            {
                if (DrawingHost.CurrentDrawing != null)
                    _entry.UpdateDS(DrawingHost.CurrentDrawing.Figures);

                _entry = null;
            }

            // Items other than DrawingCheck leave the view unchanged, apart from the save above.
            if (message.Item is DrawingCheck)
            {
                try
                {
                    if (message.Selected is RuleCalcEntry)
                    {
                        if (LayoutRoot.Visibility != System.Windows.Visibility.Visible)
                        {
                            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
                        }

                        Point[] lastViewport = null;

                        var entry = message.Selected as RuleCalcEntry;

                        // When the same entry is selected again, the current viewport corners are
                        // captured before the drawing is replaced, so zoom and pan survive the
                        // redraw.
                        if (_entry == entry)
                        {
                            lastViewport = DrawingHost.DrawingControl.Drawing.CoordinateSystem.GetPositionCoordinates();
                        }
                        else
                        {
                            _entry = entry;
                        }

                        // A fresh Drawing is built on every selection, so the shown figures always
                        // come from the entry through To2DGraphics.
                        Drawing drawing = new Drawing(LayoutRoot, false);
                        LayoutRoot.Cursor = null;
                        // Port-side images are mirrored in X.
                        drawing.CoordinateSystem.IsFlipX = _entry.Image.Map.Plane == ImageMappingPlane.PortSide;

                        GALDALOR.Commons.BitmapPlugin.Model.MappedBitmap image = _entry.Image;
                        if (image.IsBitmap())
                        {
                            GrBitmap gBitmap = new GrBitmap(image.ImageStream, _entry.Image.Map);
                            gBitmap.Opacity = 100;
                            _isVectorBackground = false;
                            DrawingHost.DrawingControl.Drawing = drawing;

                            // With left Ctrl held during selection, a GrBitmapSelectIcon depending
                            // on the bitmap is added instead of the bitmap alone.
                            if ((Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down)
                            {
                                GrBitmapSelectIcon gBitmapIcon = new GrBitmapSelectIcon();
                                gBitmapIcon.Dependencies.Add(gBitmap);
                                if (DrawingHost.CurrentDrawing != null)
                                {
                                    DrawingHost.CurrentDrawing.StyleManager.FindExistingOrAddNew(new CtrlStyle(), false);
                                }
                                else
                                {
                                    CtrlStyle style2 = new CtrlStyle();
                                }
                                
                                drawing.AddFigureAndDependencies(gBitmapIcon);
                            }
                            else
                            {
                                drawing.AddFigureAndDependencies(gBitmap);
                            }
                        }
                        else if (image.IsVectorImage())
                        {
                            // The vector background takes the drawing in its constructor and sets
                            // _isVectorBackground, which turns on snapping for rectangle creation.
                            GrVectorImage2D vectorBackground = new GrVectorImage2D(drawing, image.PDFCanvas, image.Map, true);
                            _isVectorBackground = true;
                            DrawingHost.DrawingControl.Drawing = drawing;
                            drawing.AddFigureAndDependencies(vectorBackground);
                        }

                        if (PropertyView != null)
                            PropertyView.DataContext = message.Selected;

                        // The entry's figures are added after the background.
                        _entry.To2DGraphics(drawing);

                        // The handlers are attached only after the entry's figures are added, so
                        // loading them does not trigger UpdateDS.
                        drawing.FigureCoordinatesChanged += drawing_FigureCoordinatesChanged;
                        drawing.BehaviorChanged += Drawing_BehaviorChanged;

                        drawing.Figures.CollectionChanged += Figures_CollectionChanged;

                        // lastViewport is null for a newly selected entry, which zooms to extents
                        // instead.
                        DrawingHostSetStartupSettings(lastViewport);

                        return;
                    }
                    else
                    {
                        // A DrawingCheck selection that is not a RuleCalcEntry hides the view; if
                        // _entry differed, it was already saved and cleared above.
                        LayoutRoot.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                catch (Exception ex)
                {
                    // Errors while building the drawing are logged, and the view stays in whatever
                    // state it had reached.
                    GALDALOR.Commons.Plugin.Service.LogService.Error(ex);
                }
            }
        }
        
        /// <summary>
        /// Recalculates the drawing, then restores the saved viewport or fits the extents. It then
        /// clears the undo history, so loading cannot be undone, and makes the text style dark blue
        /// and italic.
        /// </summary>
        private void DrawingHostSetStartupSettings(Point[] lastViewport)
        {
            if (DrawingHost.DrawingControl.Drawing != null)
            {
                DrawingHost.DrawingControl.Drawing.Recalculate();
                if (lastViewport != null)
                    DrawingHost.DrawingControl.Drawing.CoordinateSystem.SetPreviousViewport(lastViewport);
                else
                    DrawingHost.DrawingControl.Drawing.CoordinateSystem.ZoomExtend(true);
                DrawingHost.CurrentDrawing.ActionManager.Clear();

                var style = DrawingHost.CurrentDrawing.StyleManager.GetStyles<TextStyle>().FirstOrDefault();
                style.Color = Colors.DarkBlue;
                style.Italic = true;
            }
        }

        /// <summary>
        /// Only additions or removals that include a RectangleWithLabel resync the entry;
        /// background and icon figures do not, and other collection actions are ignored.
        /// </summary>
        void Figures_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                try
                {
                    if (e.NewItems.OfType<RectangleWithLabel>().Any())
                        UpdateDS();
                }
                catch (Exception ex)
                {
                    GALDALOR.Commons.Plugin.Service.LogService.Error("Exception on update DS.", ex);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                try
                {
                    if (e.OldItems.OfType<RectangleWithLabel>().Any())
                        UpdateDS();
                }
                catch (Exception ex)
                {
                    GALDALOR.Commons.Plugin.Service.LogService.Error("Exception on update DS.", ex);
                }
            }
        }

        void Drawing_BehaviorChanged(Behavior obj)
        {
            RectangleWithLabelCreator rcInstance = obj as RectangleWithLabelCreator;

            if (rcInstance != null)
            {
                rcInstance.DisableSnapping = true;
                if (_isVectorBackground)
                {
                    rcInstance.DisableSnapping = false;
                }

                LayoutRoot.Cursor = Cursors.Cross;
            }

            else
            {
                LayoutRoot.Cursor = null;
            }
        }

        /// <summary>
        /// After labelled rectangles are moved or resized, this clears the results of the matching
        /// ReqCalcLSM row, reassigns the default style and resyncs the entry. It returns early when
        /// _entry.DS is null.
        /// </summary>
        private void drawing_FigureCoordinatesChanged(object sender, Drawing.FigureCoordinatesChangedEventArgs e)
        {
            if (_entry.DS == null)
                return;

            try
            {
                var ePPList = e.Figures.OfType<RectangleWithLabel>().ToArray();
                foreach (var ePP in ePPList)
                {
                    // Tag carries the ReqCalc_Id as an int: Tag 7 selects with "ReqCalc_Id = '7'",
                    // and the first matching row, if any, has its results cleared.
                    if (ePP.Tag is int)
                    {
                        var row = ((PressCalcDS.ReqCalcLSMRow[])_entry.DS.ReqCalcLSM.Select("ReqCalc_Id = '" + ((int)ePP.Tag).ToString() + "'")).FirstOrDefault();
                        if (row != null)
                        {
                            if ((row.RowState != DataRowState.Deleted) || (row.RowState != DataRowState.Detached))
                                row.ClearResults();
                        }
                    }

                    // When the default style differs from the current one, it goes through
                    // ActionManager.SetProperty so it can be undone. While an action is already
                    // executing, the style is set directly instead.
                    var style = DrawingHost.CurrentDrawing.StyleManager.AssignDefaultStyle(ePP);
                    if(style != ePP.Style)
                    if (!(DrawingHost.CurrentDrawing.ActionManager.ActionIsExecuting))
                        DrawingHost.CurrentDrawing.ActionManager.SetProperty(new PropertyValue("Style", ePP), ePP.Drawing.StyleManager.AssignDefaultStyle(ePP));
                    else
                        ePP.Style = style;
                }

                if (ePPList.Length > 0)
                    UpdateDS();
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Exception on update EPP coordinates.", ex);
            }
        }

        /// <summary>
        /// Writes all current figures into the entry, then publishes the change for other
        /// listeners. The entry is updated even when no aggregator is found.
        /// </summary>
        private void UpdateDS()
        {
            _entry.UpdateDS(DrawingHost.CurrentDrawing.Figures);

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            var currentInstance = DrawingCheck.GetCurrentInstance();
            if (eventAggregator == null)
                return;

            eventAggregator.Publish(new DrawingCheckResultChanged(){Sender = this, Item = currentInstance, Selected = _entry, IsChangeFromRuleCalculator=false});
        }

        #region Commands

        /// <summary>
        /// With no drawing, CanExecute stays false and the event stays unhandled, so routing goes
        /// on to other bindings.
        /// </summary>
        public void CanUndo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DrawingHost != null)
            {
                if (DrawingHost.CurrentDrawing != null)
                {
                    e.CanExecute = DrawingHost.CurrentDrawing.ActionManager.CanUndo;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Relies on CanUndo having found a current drawing.
        /// </summary>
        public void Undo(object sender, ExecutedRoutedEventArgs e)
        {
            DrawingHost.CurrentDrawing.ActionManager.Undo();
            e.Handled = true;
        }

        public void CanRedo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DrawingHost != null)
            {
                if (DrawingHost.CurrentDrawing != null)
                {
                    e.CanExecute = DrawingHost.CurrentDrawing.ActionManager.CanRedo;
                    e.Handled = true;
                }
            }
        }

        public void Redo(object sender, ExecutedRoutedEventArgs e)
        {
            DrawingHost.CurrentDrawing.ActionManager.Redo();
            e.Handled = true;
        }

        /// <summary>
        /// Removes every selected figure in one call.
        /// </summary>
        private void Command_Delete(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Delete)
            {
                var items = DrawingHost.CurrentDrawing.Figures.Where(f => f.Selected);
                DrawingHost.CurrentDrawing.RemoveMany(items);
                e.Handled = true;
            }
        }

        private void Command_CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete needs an edited entry and at least one selected figure.
            e.CanExecute = _entry != null && DrawingHost != null && DrawingHost.CurrentDrawing != null && DrawingHost.CurrentDrawing.Figures.Any(f => f.Selected);
        }
        #endregion Commands

        /// <summary>
        /// Suppresses the menu after a right-drag, when the pointer moved more than 2 units in X or
        /// Y since the press. For example, a press at (10,10) and an open at (13,10) differ by 3,
        /// so no menu appears. It is also suppressed when the drawing's behaviour is not the
        /// Dragger, such as while drawing rectangles.
        /// </summary>
        private void LayoutRoot_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var curPos = Mouse.GetPosition(this);

            if (Math.Abs(_rightMouseDownPos.X - curPos.X) > 2 || Math.Abs(_rightMouseDownPos.Y - curPos.Y) > 2)
                e.Handled = true;

            if (!(DrawingHost.CurrentDrawing?.Behavior is Dragger))
            {
                e.Handled = true;
            }
        }

        private void LayoutRoot_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _rightMouseDownPos = e.GetPosition(this);
        }

        /// <summary>
        /// Maps the IUserControl Tag onto the WPF Tag.
        /// </summary>
        object IUserControl.Tag => base.Tag;
    }
}
