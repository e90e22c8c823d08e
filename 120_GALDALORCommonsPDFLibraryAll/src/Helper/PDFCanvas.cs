/*
 * Imports shapes from an EMF file and manages them for editing: selection, splitting into straight
 * Line pieces, bundling, snapping and undo/redo history. Emf2Canvas reads the file into a Viewbox
 * canvas. It passes each child through EditUIElement, which attaches the mouse handlers, colors
 * the shape and runs the matching Analyse overload to break its outline into Line segments. The
 * result decides whether the element itself or its pieces go into UIElementList.
 * UISelectedElementList is the shared selection that the mouse handlers, rectangle hit-testing,
 * SplitSelected, BundleSelected and RemoveSelected all read and change. MarkSelected and
 * PropertyChangeSelected refresh colors and bindings after those changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Ab2d.Common.ReaderWmf;
using Ab2d.Utility.ReaderWmf;
using GALDALOR.Commons.PDFLibraryAll.Annotations;
using DynamicGeometry;
using Geometry = System.Windows.Media.Geometry;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Polygon = System.Windows.Shapes.Polygon;
using Line = System.Windows.Shapes.Line;
using Path = System.Windows.Shapes.Path;

namespace GALDALOR.Commons.PDFLibraryAll.Helper;

public class PDFCanvas : PDFCanvasSerialize, INotifyPropertyChanged
{
    #region static declaration and enums
    /// <summary>
    /// None means the element was not turned into lines, as with images and unknown types. Origin
    /// means a curved or unrecognized segment was found, so the original element must be kept.
    /// Splitted means the outline was fully converted into straight Line pieces.
    /// </summary>
    private enum analyseResult
    {
        None = 0,
        Origin,
        Splitted
    }

    /// <summary>
    /// SplitBrush and SelectedBrush are the same orange, so lines made by NewLine look selected
    /// until MarkSelected recolors everything.
    /// </summary>
    private static readonly Brush SplitBrush = Brushes.Orange;
    private static readonly Brush DefaultBrush = Brushes.Blue;
    private static readonly Brush ProblemBrush = Brushes.Red;
    private static readonly Brush SelectedBrush = Brushes.Orange;
    #endregion

    #region variable declaration

    /// <summary>
    /// Backing field of IsUndoRedo; when it is false, no history actions are recorded and Undo and
    /// Redo do nothing.
    /// </summary>
    private bool _isUndo;
    private ObservableCollection<UIElement> _uiSelectedElementList;
    private ObservableCollection<HistoryAction>? _uiUndoHistoryList;
    private ObservableCollection<HistoryAction>? _uiRedoHistoryList;

    #endregion

    #region property declaration

    public bool IsUndoRedo
    {
        get => _isUndo;
        set => _isUndo = value;
    }

    #endregion

    #region construtor

    /// <summary>
    /// History recording is switched on by default.
    /// </summary>
    public PDFCanvas()
    {
        IsUndoRedo = true;
    }

    #endregion

    #region public properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ObservableCollection<UIElement> UISelectedElementList
    {
        // Created lazily on first read; after being set to null, the next read yields a new empty
        // collection.
        get => _uiSelectedElementList ?? (_uiSelectedElementList = new ObservableCollection<UIElement>());
        set => _uiSelectedElementList = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ObservableCollection<HistoryAction>? UIUndoHistoryList
    {
        // Same lazy creation as the selection list, so reading through this getter never returns
        // null.
        get => _uiUndoHistoryList ?? (_uiUndoHistoryList = new ObservableCollection<HistoryAction>());
        set => _uiUndoHistoryList = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ObservableCollection<HistoryAction>? UIRedoHistoryList
    {
        get => _uiRedoHistoryList ?? (_uiRedoHistoryList = new ObservableCollection<HistoryAction>());
        set => _uiRedoHistoryList = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAnythingSelected => UISelectedElementList.Count > 0;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAnythingBundeled => BundleEntryList.Count > 0;

    /// <summary>
    /// Checks the getter's lazily created list, so an empty history gives false rather than an
    /// exception.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAnything2Undo => UIUndoHistoryList != null && UIUndoHistoryList.Count > 0;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAnything2Redo => UIRedoHistoryList != null && UIRedoHistoryList.Count > 0;

    /// <summary>
    /// Hidden, unlike Collapsed, keeps the layout space of bound controls when undo/redo is
    /// switched off.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Visibility IsUndoRedoVisible => IsUndoRedo ? Visibility.Visible : Visibility.Hidden;

    /// <summary>
    /// True when at least one selected element is not a Line, because a Line cannot be split any
    /// further; an empty selection gives false.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAnything2Split
    {
        get
        {
            foreach (UIElement element in UISelectedElementList)
            {
                if (!(element is Line))
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion

    #region public methods
    /// <summary>
    /// The bundle whose members were last pushed into the selection through SelectedBundleEntry.
    /// </summary>
    private PDFBundleEntry _selectedBundleEntry;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PDFBundleEntry SelectedBundleEntry
    {
        get => _selectedBundleEntry;
        // A non-null bundle replaces the selection with the canvas elements whose Uid matches each
        // bundle member, so matching works by Uid, not by reference. Setting null leaves the
        // selection as it is but still recolors and notifies.
        set
        {
            _selectedBundleEntry = value;
            if (SelectedBundleEntry != null)
            {
                UISelectedElementList.Clear();
                foreach (UIElement item in SelectedBundleEntry.BundleElementList)
                {
                    UIElement? ae = UIElementList.Where(e => e.Uid == item.Uid).FirstOrDefault();
                    UISelectedElementList.Add(ae);
                }
            }
            MarkSelected();
            NotifyPropertyChanged(nameof(UISelectedElementList));
        }
    }
    /// <summary>
    /// A range counts as set when any of the four margins Left, Top, Bottom, Right is nonzero; all
    /// four zero means no range.
    /// </summary>
    public bool IsRange()
    {
        return Left != 0 || Top != 0 || Bottom != 0 || Right != 0;
    }

    /// <summary>
    /// Exposed as properties so bindings can show the counts; they are refreshed only through
    /// PropertyChangeSelected.
    /// </summary>
    public long CountOfSelectedElements => UISelectedElementList.Count;

    public long CountOfAllElements => UIElementList.Count;

    public bool IsEmpty => CountOfAllElements == 0;

    /// <summary>
    /// Returns false with the exception message in error if reading or analysing fails; on success
    /// the imported elements are appended to UIElementList without clearing it. With splitted
    /// false, splittable elements are kept whole. With splitted true, they are replaced by their
    /// line pieces; for example, a four-point Polygon becomes four Lines. Origin elements are
    /// always kept whole, and elements that return None, such as images, are not added at all.
    /// </summary>
    public bool Emf2Canvas(string emfFile, out string error, bool splitted = false)
    {
        error = "";
        try
        {
            // The WMF/EMF writer is asked for a Canvas root with basic geometry optimization;
            // AddFile returns the Viewbox that wraps the converted drawing.
            Viewbox? viewBox = new ResourceDictionaryWriter
            {
                XamlWriterSettings =
                {
                    RootObject = "Canvas"
                },
                GeometrySettings = GetGeometrySettings(ReaderWmfGeometrySettings.BasicOptimization)
            }.AddFile(emfFile);

            bool addSplitted = !splitted;
            // If the Viewbox child is not a Canvas, nothing is imported and the method still
            // returns true.
            if (viewBox!.Child is Canvas localCanvas)
            {
                List<UIElement> list = new List<UIElement>();
                foreach (object? child in localCanvas.Children)
                {
                    // Nested canvases are flattened one level deep; their own children are
                    // analysed one by one, and a canvas deeper than that reaches EditUIElement,
                    // gets None and is dropped.
                    if (child is Canvas childCanvasImage)
                    {
                        foreach (UIElement uiElement in childCanvasImage.Children)
                        {
                            List<Line> lineList = new List<Line>();
                            analyseResult analyseResult = EditUIElement(uiElement, lineList, DefaultBrush);
                            // Origin elements, and Splitted ones when splitting is not wanted, are
                            // kept as they are; otherwise a Splitted element contributes its
                            // lines.
                            if (analyseResult == analyseResult.Origin || (addSplitted && analyseResult== analyseResult.Splitted))
                            {
                                list.Add(uiElement);
                            }
                            else if (analyseResult == analyseResult.Splitted)
                            {
                                foreach (Line line in lineList)
                                {
                                    list.Add(line);
                                }  
                            }
                        }
                        // Skips the analysis below, so the nested canvas itself never ends up in
                        // the list.
                        continue;
                    }
                    // Top-level children that are not canvases go through the same decision as
                    // nested ones.
                    if (child is UIElement uiElementImage)
                    {
                        List<Line> lineList = new List<Line>();
                        analyseResult analyseResult = EditUIElement(uiElementImage, lineList, DefaultBrush);
                        if (analyseResult == analyseResult.Origin || (addSplitted && analyseResult == analyseResult.Splitted))
                        {
                            list.Add(uiElementImage);
                        }
                        else if (analyseResult == analyseResult.Splitted)
                        {
                            foreach (Line line in lineList)
                            {
                                list.Add(line);
                            }
                        }
                    }
                }

                // The collected elements are still children of the imported canvases, and a WPF
                // element may have only one parent. Clearing those canvases first lets the
                // elements be placed into another panel later, for example by ElementList2Canvas.
                CleanUpCanvas(localCanvas);
                foreach (UIElement uiElement in list)
                {
                    UIElementList.Add(uiElement);
                }
            }
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears nested canvases depth-first, then this one; the recursion clears only the child
    /// collections, so the collection being enumerated here is not modified during the loop.
    /// </summary>
    private void CleanUpCanvas(Canvas localCanvas)
    {
        foreach (object? child in localCanvas.Children)
        {
            if (child is Canvas childCanvas)
            {
                CleanUpCanvas(childCanvas);
            }
        }

        localCanvas.Children.Clear();
    }

    /// <summary>
    /// Sets the resource key callback on the given settings instance and returns that same
    /// instance.
    /// </summary>
    private GeometrySettings GetGeometrySettings(GeometrySettings geometrySettings)
    {
        geometrySettings.ResolveResourceKey = ResolveResourceKeyCallback;
        return geometrySettings;
    }


    /// <summary>
    /// Keeps the key the writer recommends, unchanged.
    /// </summary>
    private string ResolveResourceKeyCallback(object resource, string recommendedKey)
    {
        return recommendedKey;
    }

    /// <summary>
    /// For any non-null element, attaches the mouse handlers and applies brush first, then
    /// dispatches on its concrete type. That order matters: an Analyse overload may recolor a
    /// problem shape red afterwards, and the reverse order would overwrite the red. Null and
    /// unlisted types give None.
    /// </summary>
    private analyseResult EditUIElement(UIElement uiElement, List<Line> lineList, Brush brush)
    {
        if (uiElement is not null)
        {
            AddEventsUIElement(uiElement, brush);
            if (uiElement is Polygon polygon)
            {
                return Analyse(polygon, lineList);
            }

            if (uiElement is Polyline polyline)
            {
                return Analyse(polyline, lineList);
            }

            if (uiElement is Rectangle rectangle)
            {
                return Analyse(rectangle, lineList);
            }

            if (uiElement is Path path)
            {
                return Analyse(path, lineList);
            }

            if (uiElement is Line line)
            {
                return Analyse(line, lineList);
            }

            if (uiElement is Ellipse ellipse)
            {
                return Analyse(ellipse, lineList);
            }

            if (uiElement is Image image)
            {
                return Analyse(image, lineList);
            }
        }

        return analyseResult.None;
    }

    /// <summary>
    /// Left click selects the shape. Without Ctrl the previous selection is cleared first, and
    /// clicking a shape that is already selected deselects it.
    /// </summary>
    private void UiElementOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is Shape shape)
        {
            AddNewShapeAsSelected(shape, false, true);
            MarkSelected();
        }
    }

    /// <summary>
    /// Right click adds the shape to the selection without clearing it and never deselects it.
    /// </summary>
    private void UiElementOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is Shape shape)
        {
            AddNewShapeAsSelected(shape, true, false);
            MarkSelected();
        }
    }

    /// <summary>
    /// Undoes the hover highlight by inverting the stroke again, or the fill when there is no
    /// stroke. Selected shapes are skipped so their selection color stays.
    /// </summary>
    private void UiElementOnMouseLeave(object sender, MouseEventArgs e)
    {
        if (sender is Shape shape)
        {
            if (UISelectedElementList != null && UISelectedElementList.Contains(shape))
            {
                return;
            }

            if (shape.Stroke != null)
            {
                shape.Stroke = ColorExtensions.InvertColor(shape.Stroke as SolidColorBrush);
                return;
            }

            if (shape.Fill != null)
            {
                shape.Fill = ColorExtensions.InvertColor(shape.Fill as SolidColorBrush);
            }
        }
    }

    /// <summary>
    /// Highlights a hovered shape by inverting its stroke, or its fill when there is no stroke.
    /// Selected shapes are left alone so their orange stays visible.
    /// </summary>
    private void UiElementOnMouseEnter(object sender, MouseEventArgs e)
    {
        if (sender is Shape shape)
        {
            if (UISelectedElementList != null && UISelectedElementList.Contains(shape))
            {
                return;
            }

            if (shape.Stroke != null)
            {
                shape.Stroke = ColorExtensions.InvertColor(shape.Stroke as SolidColorBrush);
                return;
            }

            if (shape.Fill != null)
            {
                shape.Fill = ColorExtensions.InvertColor(shape.Fill as SolidColorBrush);
            }
        }
    }

    /// <summary>
    /// Ignores shapes that are not in UIElementList, such as other shapes on the same canvas. The
    /// selection is cleared only when Ctrl is not held and avoidClear is false. A shape not yet
    /// selected is added; one already selected is removed only when removeIfInside is true.
    /// </summary>
    private void AddNewShapeAsSelected(Shape shape, bool avoidClear, bool removeIfInside)
    {
        if (!UIElementList.Contains(shape))
        {
            return;
        }

        if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control && !avoidClear)
        {
            UISelectedElementList.Clear();
        }

        if (UISelectedElementList.Contains(shape))
        {
            if (removeIfInside)
            {
                UISelectedElementList.Remove(shape);
            }
        }
        else
        {
            UISelectedElementList.Add(shape);
        }
    }

    /// <summary>
    /// Raised for the computed properties listed in PropertyChangeSelected and for UIElementList
    /// after undo or redo.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Paints every element blue first and then every selected one orange, so the selection color
    /// wins. Any red problem stroke set during analysis is replaced too.
    /// </summary>
    public void MarkSelected()
    {
        foreach (UIElement uiElement in UIElementList)
        {
            ColorUIElement(uiElement, DefaultBrush);
        }

        foreach (UIElement uiElement in UISelectedElementList)
        {
            ColorUIElement(uiElement, SelectedBrush);
        }

        PropertyChangeSelected();
    }

    /// <summary>
    /// Selects every element in UIElementList, then recolors and notifies through MarkSelected.
    /// </summary>
    public void MarkAll()
    {
        UISelectedElementList.Clear();
        foreach (UIElement uiElement in UIElementList)
        {
            UISelectedElementList.Add(uiElement);
        }
        MarkSelected();
    }


    /// <summary>
    /// None of these properties raise change events on their own, so this must be called after any
    /// change to the selection, the element list, the history or the bundles to keep bindings
    /// current.
    /// </summary>
    public void PropertyChangeSelected()
    {
        NotifyPropertyChanged(nameof(UISelectedElementList));
        NotifyPropertyChanged(nameof(IsAnythingSelected));
        NotifyPropertyChanged(nameof(IsAnything2Split));
        NotifyPropertyChanged(nameof(IsAnything2Undo));
        NotifyPropertyChanged(nameof(IsAnything2Redo));
        NotifyPropertyChanged(nameof(CountOfSelectedElements));
        NotifyPropertyChanged(nameof(CountOfAllElements));
        NotifyPropertyChanged(nameof(IsUndoRedoVisible));
        NotifyPropertyChanged(nameof(BundleEntryList));
        NotifyPropertyChanged(nameof(IsAnythingBundeled));
        NotifyPropertyChanged(nameof(SelectedBundleEntry));
    }

    /// <summary>
    /// Moves curContentPoint onto the first segment found within tolerance, in element order,
    /// rather than the nearest one. The tolerance is compared with a squared distance: a tolerance
    /// of 25 snaps within a distance of 5. At scale 2 the tolerance becomes 12.5, about 3.54
    /// content units. Rectangles, ellipses and images contribute no points.
    /// </summary>
    public void DoSnapping(ref Point curContentPoint, double scale)
    {
        double snapTolerance = DynamicGeometry.Settings.Instance.SnapTolerance;
        if (scale > 1)
        {
            snapTolerance /= scale;
        }
        
        foreach (UIElement element in UIElementList)
        {
            List<Point> points = new List<Point>();
            if (element is Polyline polyline)
            {
                points = polyline.Points.ToList();
            }
            else if (element is Line line)
            {
                points.Add(new Point(line.X1, line.Y1));
                points.Add(new Point(line.X2, line.Y2));
            }
            else if (element is Polygon polygon)
            {
                points = polygon.Points.ToList();
            }
            else if (element is Path path)
            {
                // Curves in a path are approximated by straight segments in the flattened
                // geometry, so only line and polyline segments need handling here.
                foreach (var pathFigure in path.Data.GetFlattenedPathGeometry().Figures)
                {
                    points.Add(pathFigure.StartPoint);
                    foreach (var pathSegment in pathFigure.Segments)
                    {
                        if (pathSegment is LineSegment lineSegment)
                        {
                            points.Add(lineSegment.Point);
                        }
                        else if (pathSegment is PolyLineSegment polyLineSegment)
                        {
                            points.AddRange(polyLineSegment.Points);
                        }
                    }
                }
            }

            for (int i = 1; i < points.Count; i++)
            {
                Point snap = GetClosestPointOnLine(points[i - 1], points[i], curContentPoint);
                if ((snap - curContentPoint).LengthSquared < snapTolerance)
                {
                    curContentPoint = snap;
                    return;
                }

            }
        }
    }

    /// <summary>
    /// Projects p onto the segment with t = dot(p - start, end - start) / |end - start|², then
    /// clamps t to 0..1. For example, start (0,0), end (10,0) and p (4,3) give t = 40/100 = 0.4, so
    /// the result is (4,0); p (-2,1) gives t = -0.2 and returns start. A zero-length segment
    /// returns start to avoid dividing by zero.
    /// </summary>
    private Point GetClosestPointOnLine(Point start, Point end, Point p)
    {
        double line = (start - end).LengthSquared;
        if (line == 0)
        {
            return start;
        }

        double t = ((p - start) * (end - start)) / line;
        if (t < 0)
        {
            return start;
        }

        if (t > 1)
        {
            return end;
        }

        return start + t * (end - start);
    }

    /// <summary>
    /// True when any visual in the canvas subtree is hit at point; VisualTreeHelper.HitTest returns
    /// null when nothing is hit.
    /// </summary>
    public bool HitTest(Canvas canvas, Point point)
    {
        HitTestResult vResult = VisualTreeHelper.HitTest(canvas, point);
        return vResult!=null;
    }
    
    /// <summary>
    /// Builds the rectangle from two opposite corners in any order. For example, (10,20) and (4,5)
    /// give a rectangle at (4,5) of size 6 by 15. Every visual that intersects, lies inside or
    /// contains it is collected, and Continue keeps the search going to the end. Matching shapes
    /// are toggled into the existing selection, but colors are not refreshed here; MarkSelected
    /// does that.
    /// </summary>
    public void SelectElementsFromHitTest(Canvas canvas, Point point1, Point point2)
    {
        var area = new GeometryHitTestParameters(new RectangleGeometry(new System.Windows.Rect(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y), Math.Abs(point1.X - point2.X), Math.Abs(point1.Y - point2.Y))));

        var selectedElements = new List<DependencyObject>();
        var callback = new HitTestResultCallback(result =>
        {
            var intersectionDetail = ((GeometryHitTestResult)result).IntersectionDetail;
            switch (intersectionDetail)
            {
                case IntersectionDetail.FullyContains:
                case IntersectionDetail.Intersects:
                case IntersectionDetail.FullyInside:
                    selectedElements.Add(result.VisualHit);
                    break;
            }

            return HitTestResultBehavior.Continue;
        });

        VisualTreeHelper.HitTest(canvas, null, callback, area);

        foreach (DependencyObject element in selectedElements)
        {
            if (element is Shape shape)
            {
                AddNewShapeAsSelected(shape, true, true);
            }
        }
        PropertyChangeSelected();

    }

    /// <summary>
    /// Uses the logical parent and falls back to the visual parent. Returns true when there is no
    /// parent, and also for a ContentControl, Decorator or ItemsControl parent even when the
    /// element was not its content or child. Any other parent type gives false, so the caller does
    /// not try to re-add the element.
    /// </summary>
    public static bool DetachFromParent(UIElement? element)
    {
        if (element == null)
        {
            return false;
        }

        DependencyObject? parent = (element as FrameworkElement)?.Parent ?? VisualTreeHelper.GetParent(element);
        if (parent == null)
        {
            // Either not connected to any parent, or we are already the root element
            return true;
        }

        bool detached = false;
        if (parent is Panel panel)
        {
            // Detach from parent
            panel.Children.Remove(element);
            detached = true;
        }
        else if (parent is ContentControl contentControl)
        {
            // Detach from parent
            if (contentControl.Content == element)
            {
                contentControl.Content = null;
            }
            detached = true;
        }
        else if (parent is Decorator decorator)
        {
            // Detach from parent
            if (decorator.Child == element)
            {
                decorator.Child = null;
            }
            detached = true;
        }
        else if (parent is ItemsControl itemsControl)
        {
            // Detach from parent
            if (itemsControl.Items.Contains(element))
            {
                itemsControl.Items.Remove(element);
            }
            detached = true;
        }   

        return detached;
    }

    /// <summary>
    /// Moves each element into canvasImage unless it is already a visual child there; elements
    /// whose parent cannot be detached are skipped, which avoids adding an element that still has
    /// another parent.
    /// </summary>
    public void ElementList2Canvas(Canvas canvasImage)
    {
        foreach (UIElement element in UIElementList)
        {
            if (VisualTreeHelper.GetParent(element) != canvasImage)
            {
                if (DetachFromParent(element))
                {
                    canvasImage.Children.Add(element);
                }
            }
        }
    }

    /// <summary>
    /// The minimums start at the canvas Height and Width and the maximums at 0, so the minimums
    /// never exceed the canvas size. Only FrameworkElements count, using their ActualHeight and
    /// ActualWidth; with none, the start values come back. Returns false only when UIElementList is
    /// null.
    /// </summary>
    public bool GetRange(out double minHeight, out double minWidth, out double maxHeight, out double maxWidth)
    {
        minHeight = Height;
        minWidth = Width;
        maxHeight = 0;
        maxWidth = 0;
        if (UIElementList == null)
        {
            return false;
        }

        foreach (UIElement element in UIElementList)
        {
            if (element is FrameworkElement frameworkElement)
            {
                maxHeight = Math.Max(maxHeight, frameworkElement.ActualHeight);
                maxWidth = Math.Max(maxWidth, frameworkElement.ActualWidth);
                minHeight = Math.Min(minHeight, frameworkElement.ActualHeight);
                minWidth = Math.Min(minWidth, frameworkElement.ActualWidth);
            }
        }

        return true;
    }

    /// <summary>
    /// Starts from top = Height, left = Width and bottom = right = 0, then widens or narrows these
    /// with each element's descendant bounds, taken in that element's own coordinate space. With no
    /// FrameworkElements, the start values come back unchanged.
    /// </summary>
    public bool GetBoundaries(out double left, out double top, out double bottom, out double right)
    {
        top = Height;
        left = Width;
        bottom = 0;
        right = 0;
        if (UIElementList == null)
        {
            return false;
        }

        foreach (UIElement element in UIElementList)
        {
            if (element is FrameworkElement frameworkElement)
            {
                Rect rectangle = VisualTreeHelper.GetDescendantBounds(frameworkElement);
                top = Math.Min(top,rectangle.Top );
                left = Math.Min(left,rectangle.Left );
                bottom = Math.Max(bottom,rectangle.Bottom );
                right = Math.Max(right,rectangle.Right );
            }
        }

        return true;
    }

    /// <summary>
    /// Removes each selected element from the element list and from every bundle, then drops the
    /// bundles left empty. Recording the action also clears the redo stack, since a new edit
    /// invalidates what could be redone.
    /// </summary>
    public void RemoveSelected()
    {
        DeleteHistoryAction action = new DeleteHistoryAction();

        foreach (UIElement uiElement in UISelectedElementList)
        {
            UIElementList.Remove(uiElement);
            RemoveBundleElement(uiElement);
            action.ListDelete.Add(uiElement);
        }
        CleanUpBundleEntries();

        if (IsUndoRedo)
        {
            UIUndoHistoryList.Add(action);
            UIRedoHistoryList.Clear();
        }
        UISelectedElementList.Clear();
        PropertyChangeSelected();
    }

    /// <summary>
    /// Empty bundles are collected first and removed afterwards, because removing items from
    /// BundleEntryList during its foreach would throw.
    /// </summary>
    private void CleanUpBundleEntries()
    {
        List<PDFBundleEntry> pdfBundleEntriesWhatNeedsToBeRemoved = new List<PDFBundleEntry>();
        foreach (PDFBundleEntry bundleEntry in BundleEntryList)
        {
            if (bundleEntry.BundleElementList.Count == 0)
            {
                pdfBundleEntriesWhatNeedsToBeRemoved.Add(bundleEntry);
            }
        }
        foreach (var pdfBundleEntry in pdfBundleEntriesWhatNeedsToBeRemoved)
        {
            BundleEntryList.Remove(pdfBundleEntry);
        }
    }

    /// <summary>
    /// Lets every bundle drop the element; bundles that do not hold it are asked as well.
    /// </summary>
    private void RemoveBundleElement(UIElement uiElement)
    {
        foreach (var bundleEntry in BundleEntryList)
        {
            bundleEntry.RemoveElement(uiElement);
        }
    }
    /// <summary>
    /// Discards all bundles without recording a history action.
    /// </summary>
    public void RemoveBundled()
    {
        BundleEntryList.Clear();
        PropertyChangeSelected();
    }

    /// <summary>
    /// Works on a snapshot of the selection, because the selection is rebuilt inside the loop.
    /// Elements that split are replaced by their new lines, which become selected; a selected Line
    /// also splits into a fresh copy with a new Uid. Elements that cannot be split stay selected
    /// and trigger a single message box.
    /// </summary>
    public void SplitSelected()
    {
        SplitHistoryAction action = new SplitHistoryAction();
        List<UIElement> list = new List<UIElement>();
        foreach (UIElement uiElement in UISelectedElementList)
        {
            list.Add(uiElement);
        }
        UISelectedElementList.Clear();
        List<UIElement> notSplittedList = new List<UIElement>();
        foreach (UIElement item in list)
        {
            List<Line> lineList = new List<Line>();
            // Analysing with SelectedBrush gives the new lines, and the analysed element, the
            // selection color straight away.
            analyseResult analyseResult = EditUIElement(item, lineList, SelectedBrush);
            if (analyseResult == analyseResult.Splitted)
            {
                foreach (Line line in lineList)
                {
                    UISelectedElementList.Add(line);
                    UIElementList.Add(line);
                    action.ListAdd.Add(line);
                }
            }
            else
            {
                notSplittedList.Add(item);
            }
        }

        if (notSplittedList.Count > 0)
        {
            System.Windows.MessageBox.Show("At least one object cannot split","Information");
        }

        foreach (UIElement element in notSplittedList)
        {
            list.Remove(element);
            UISelectedElementList.Add(element);
        }

        // Only when the action reports itself valid are the split originals removed and recorded
        // as deleted; what remains in list at this point are exactly the elements that were split.
        if (action.IsValid())
        {
            action.ListDelete = list;
            foreach (UIElement uiElement in list)
            {
                UIElementList.Remove(uiElement);
            }

            if (IsUndoRedo)
            {
                UIRedoHistoryList.Clear();
                UIUndoHistoryList.Add(action);
            }
        }

        PropertyChangeSelected();
    }

    /// <summary>
    /// Call after the elements are restored from storage: it clears the selection, colors each
    /// element blue and attaches the mouse handlers again.
    /// </summary>
    public void PostOpen()
    {
        UISelectedElementList.Clear();
        foreach (UIElement uiElement in UIElementList)
        {
            AddEventsUIElement(uiElement, DefaultBrush);
        }
    }

    /// <summary>
    /// Precondition: the undo stack must not be empty, because Last throws on an empty sequence;
    /// IsAnything2Undo tells callers whether undo is possible. The action's Do is applied to the
    /// element list, the selection and the canvas, and the action then moves from the undo stack to
    /// the redo stack.
    /// </summary>
    public void Undo(Canvas canvas)
    {
        if (IsUndoRedo)
        {
            HistoryAction action = UIUndoHistoryList.Last();
            UISelectedElementList.Clear();
            action.Do(UIElementList, UISelectedElementList, canvas);
            UIRedoHistoryList.Add(action);
            UIUndoHistoryList.RemoveLast();
            PropertyChangeSelected();
            NotifyPropertyChanged(nameof(UIElementList));
        }
    }

    /// <summary>
    /// Mirror of Undo: needs a non-empty redo stack, replays the action through ReDo and moves it
    /// back to the undo stack.
    /// </summary>
    public void Redo(Canvas canvas)
    {
        if (IsUndoRedo)
        {
            HistoryAction action = UIRedoHistoryList.Last();    
            UISelectedElementList.Clear();
            action.ReDo(UIElementList, UISelectedElementList, canvas);
            UIUndoHistoryList.Add(action);
            UIRedoHistoryList.RemoveLast();
            PropertyChangeSelected();
            NotifyPropertyChanged(nameof(UIElementList));
        }
    }

    /// <summary>
    /// Resets history and selection only; elements and bundles stay.
    /// </summary>
    public void CleanUp()
    {
        UIUndoHistoryList.Clear();
        UIRedoHistoryList.Clear();
        UISelectedElementList.Clear();
    }

    /// <summary>
    /// Paths in the selection are replaced by their line pieces, and the lists passed in are filled
    /// with the removed paths and the generated lines. Everything then selected becomes one new
    /// bundle entry. No history action is recorded, and the method returns true in every case.
    /// </summary>
    public bool BundleSelected(List<Path> removedPathList, List<Line> addedLinesList)
    {
        removedPathList.Clear();
        removedPathList.AddRange(UISelectedElementList.Where(e=>e is Path).Cast<Path>());
        addedLinesList.Clear();

        foreach (Path pathToRemove in removedPathList) {
            List<Line> lineList = new List<Line>();
            analyseResult analyseResult = EditUIElement(pathToRemove, lineList, SelectedBrush);
            addedLinesList.AddRange(lineList);
            if (analyseResult == analyseResult.Splitted)
            {
                foreach (Line line in lineList)
                {
                    UISelectedElementList.Add(line);
                    UIElementList.Add(line);
                }
            }
        }

        UISelectedElementList.RemoveAll(removedPathList);
        UIElementList.RemoveAll(removedPathList);

        PDFBundleEntry bundleEntry = new PDFBundleEntry();
        bundleEntry.BundleElementList.AddRange(UISelectedElementList);
        BundleEntryList.Add(bundleEntry);

        PropertyChangeSelected();
        return true;
    }
    #endregion

    #region private methods

    /// <summary>
    /// An image has no outline to convert: it only gets a tooltip and returns None. Emf2Canvas
    /// therefore does not import it, and SplitSelected reports it as not splittable.
    /// </summary>
    private analyseResult Analyse(Image image, List<Line> lineList)
    {
        Image localImage = image;
        localImage.ToolTip = new ToolTip
        {
            Content = $"Image:\n"
        };
        ColorUIElement(image, ProblemBrush);
        return analyseResult.None;
    }

    /// <summary>
    /// Uses the outline of the ellipse's rendered geometry. If any segment is not straight, the
    /// ellipse and its partial lines are marked red and Origin is returned; otherwise it returns
    /// Splitted.
    /// </summary>
    private analyseResult Analyse(Ellipse ellipse, List<Line> lineList)
    {
        Geometry renderedGeometry = ellipse.RenderedGeometry;

        Ellipse localEllipse = ellipse;
        localEllipse.ToolTip = new ToolTip
        {
            Content = $"Ellipse:\n{renderedGeometry.Bounds.ToString()}"
        };
        PathGeometry pathGeometry = renderedGeometry.GetOutlinedPathGeometry();
        bool problemContained = Analyse(pathGeometry, lineList);
        if (problemContained)
        {
            ColorUIElement(ellipse, ProblemBrush);
            foreach (Line line in lineList)
            {
                ColorUIElement(line, ProblemBrush);
            }
        }
        return problemContained ? analyseResult.Origin : analyseResult.Splitted;
    }

    /// <summary>
    /// Same approach as for the ellipse: the outline of the rendered geometry is analysed, red
    /// marks a problem and Origin keeps the rectangle.
    /// </summary>
    private analyseResult Analyse(Rectangle rectangle, List<Line> lineList)
    {
        Geometry renderedGeometry = rectangle.RenderedGeometry;

        Rectangle localRectangle = rectangle;
        localRectangle.ToolTip = new ToolTip
        {
            Content = $"Rectangle:\n{renderedGeometry.Bounds.ToString()}"
        };
        PathGeometry pathGeometry = renderedGeometry.GetOutlinedPathGeometry();
        bool problemContained = Analyse(pathGeometry, lineList);
        if (problemContained)
        {
            ColorUIElement(rectangle, ProblemBrush);
            foreach (Line line in lineList)
            {
                ColorUIElement(line, ProblemBrush);
            }
        }
        return problemContained ? analyseResult.Origin : analyseResult.Splitted;
    }

    /// <summary>
    /// Unlike ellipses and rectangles, a path uses the flattened geometry, in which curves are
    /// already approximated by line segments.
    /// </summary>
    private analyseResult Analyse(Path path, List<Line> lineList)
    {
        Geometry geometry = path.Data;

        Path localPath = path;
        localPath.ToolTip = new ToolTip
        {
            Content = $"Path:\n{geometry.ToString()}"
        };
        PathGeometry pathGeometry = geometry.GetFlattenedPathGeometry();
        bool problemContained = Analyse(pathGeometry, lineList);
        if (problemContained)
        {
            ColorUIElement(path, ProblemBrush);
            foreach (Line line in lineList)
            {
                ColorUIElement(line, ProblemBrush);
            }
        }
        return problemContained ? analyseResult.Origin : analyseResult.Splitted;
    }
    /// <summary>
    /// Turns straight segments into Lines chained from the previous end point. For example, start
    /// (0,0) followed by a polyline segment through (1,0) and (1,1) gives the lines (0,0)-(1,0) and
    /// (1,0)-(1,1). Every curve type and every unknown segment sets the problem flag; it adds no
    /// line and leaves previousPoint where it was.
    /// </summary>
    private bool Analyse(PathGeometry pathGeometry, List<Line> lineList)
    {
        bool problemContained = false;
        foreach (PathFigure pathFigure in pathGeometry.Figures)
        {
            Point previousPoint = pathFigure.StartPoint;
            foreach (PathSegment pathSegment in pathFigure.Segments)
            {
                if (pathSegment is LineSegment lineSegment)
                {
                    Point point = lineSegment.Point;
                    lineList.Add(NewLine(previousPoint,point));
                    previousPoint = point;
                }
                else if (pathSegment is PolyLineSegment polyLineSegment)
                {
                    Point last = new Point();
                    bool first = true;
                    foreach (Point localPoint in polyLineSegment.Points)
                    {
                        if (first)
                        {
                            lineList.Add(NewLine(previousPoint,localPoint));
                        }
                        else
                        {
                            lineList.Add(NewLine(last, localPoint));
                        }
                        last = localPoint;
                        previousPoint = localPoint;
                        first = false;
                    }
                }
                else if (pathSegment is ArcSegment)
                {
                    problemContained = true;
                }
                else if (pathSegment is BezierSegment)
                {
                    problemContained = true;
                }
                else if (pathSegment is PolyBezierSegment)
                {
                    problemContained = true;
                }
                else if (pathSegment is PolyQuadraticBezierSegment)
                {
                    problemContained = true;
                }
                else if (pathSegment is QuadraticBezierSegment)
                {
                    problemContained = true;
                }
                else
                {
                    problemContained = true;
                }
            }
            // A closed figure also gets its closing edge back to the start point.
            if (pathFigure.IsClosed && previousPoint != pathFigure.StartPoint)
            {
                // Skipped when the figure already ends on its start point, so no zero-length
                // closing line is made.
                lineList.Add(NewLine(previousPoint, pathFigure.StartPoint));
            }
        }

        return problemContained;
    }

    /// <summary>
    /// A Line is always copied through NewLine, so it always reports Splitted; the copy carries a
    /// new Uid and fresh handlers.
    /// </summary>
    private analyseResult Analyse(Line line, List<Line> lineList)
    {
        string info = $"{line.X1},{line.Y1}\n{line.X2},{line.Y2}";
        line.ToolTip = new ToolTip
        {
            Content = $"Line:\n{info}"
        };
        lineList.Add(NewLine(new Point(line.X1, line.Y1), new Point(line.X2, line.Y2)));
        return analyseResult.Splitted;
    }
    /// <summary>
    /// Makes edges between consecutive points plus a closing edge from the last point to the first.
    /// A triangle (0,0),(4,0),(0,3) gives three lines, the last one (0,3)-(0,0). With no points, a
    /// single zero-length line at (0,0) results, because first and last keep their default values.
    /// </summary>
    private analyseResult Analyse(Polygon polygon, List<Line> lineList)
    {
        string localInfo = "";
        Point last = new Point();
        Point first = new Point();
        bool firstOne = true;
        foreach (Point localPoint in polygon.Points)
        {
            localInfo += localPoint.ToString() + "\n";
            if (firstOne)
            {
                first = localPoint;
            }
            else
            {
                lineList.Add(NewLine(last, localPoint));
            }
            firstOne = false;
            last = localPoint;
        }
        lineList.Add(NewLine(last, first));

        Polygon localPolygon = polygon;
        localPolygon.ToolTip = new ToolTip
        {
            Content = $"Polygon:\n{localInfo}"
        };
        return analyseResult.Splitted;
    }


    /// <summary>
    /// n points give n-1 lines with no closing edge. With zero or one point, no lines are made but
    /// Splitted is still returned, so Emf2Canvas in split mode adds nothing for it.
    /// </summary>
    private analyseResult Analyse(Polyline polyline, List<Line> lineList)
    {
        string localInfo = "";
        Point last = new Point();
        bool first = true;
        foreach (Point localPoint in polyline.Points)
        {
            localInfo += localPoint.ToString() + "\n";
            if (first == false)
            {
                lineList.Add(NewLine(last, localPoint));
            }
            first = false;
            last = localPoint;
        }

        Polyline localPolyLine = polyline;
        localPolyLine.ToolTip = new ToolTip
        {
            Content = $"Polyline:\n{localInfo}"
        };
        return analyseResult.Splitted;
    }

    /// <summary>
    /// Each new line gets a fresh GUID as its Uid so SelectedBundleEntry can find it again by Uid.
    /// It also gets a tooltip with both end points, the mouse handlers and the orange split stroke.
    /// </summary>
    private Line NewLine(Point point1, Point point2)
    {
        Line line = new Line()
        {
            X1 = point1.X,
            Y1 = point1.Y,
            X2 = point2.X,
            Y2 = point2.Y,
        };
        line.ToolTip = new ToolTip
        {
            Content = $"Line:\n{point1.ToString()}\n{point2.ToString()}"
        };
        line.Uid = Guid.NewGuid().ToString();
        Line localLine = line;
        AddEventsUIElement(localLine, SplitBrush);
        return localLine;
    }

    /// <summary>
    /// Removing each handler before adding it keeps repeated calls, for example from Emf2Canvas,
    /// SplitSelected and PostOpen, from attaching a handler twice; removing a handler that is not
    /// attached has no effect.
    /// </summary>
    private void AddEventsUIElement(UIElement uiElement, Brush brush)
    {
        ColorUIElement(uiElement,brush);
        uiElement.MouseEnter -= UiElementOnMouseEnter;
        uiElement.MouseEnter += UiElementOnMouseEnter;
        uiElement.MouseLeave -= UiElementOnMouseLeave;
        uiElement.MouseLeave += UiElementOnMouseLeave;
        uiElement.MouseRightButtonDown -= UiElementOnMouseRightButtonDown;
        uiElement.MouseRightButtonDown += UiElementOnMouseRightButtonDown;
        uiElement.MouseLeftButtonDown -= UiElementOnMouseLeftButtonDown;
        uiElement.MouseLeftButtonDown += UiElementOnMouseLeftButtonDown;
    }

    /// <summary>
    /// Only Shapes receive the stroke; other elements such as Image are left unchanged.
    /// </summary>
    private void ColorUIElement(UIElement element, Brush brush)
    {
        if (element is Shape shape)
        {
            shape.Stroke = brush;
        }
    }

    #endregion
}
