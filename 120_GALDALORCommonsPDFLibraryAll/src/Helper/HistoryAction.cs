namespace GALDALOR.Commons.PDFLibraryAll.Helper;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// One recorded edit of the canvas: Do takes it back (undo), ReDo applies it again (redo). The
/// elements it brings back become the selection.
/// </summary>
public abstract class HistoryAction
{
    public List<UIElement> ListAdd { get; set; } = new List<UIElement>();

    public List<UIElement> ListDelete { get; set; } = new List<UIElement>();

    public void Do(ObservableCollection<UIElement> elements, ObservableCollection<UIElement> selected, Canvas canvas)
    {
        Apply(ListAdd, ListDelete, elements, selected, canvas);
    }

    public void ReDo(ObservableCollection<UIElement> elements, ObservableCollection<UIElement> selected, Canvas canvas)
    {
        Apply(ListDelete, ListAdd, elements, selected, canvas);
    }

    private static void Apply(List<UIElement> remove, List<UIElement> restore, ObservableCollection<UIElement> elements, ObservableCollection<UIElement> selected, Canvas canvas)
    {
        foreach (UIElement element in remove)
        {
            elements.Remove(element);
            canvas?.Children.Remove(element);
        }

        foreach (UIElement element in restore)
        {
            elements.Add(element);
            selected.Add(element);
            if (canvas != null && PDFCanvas.DetachFromParent(element))
            {
                canvas.Children.Add(element);
            }
        }
    }
}

/// <summary>
/// Removal of the selected shapes.
/// </summary>
public class DeleteHistoryAction : HistoryAction
{
}

/// <summary>
/// Replacement of shapes by their line segments; valid once any line was made.
/// </summary>
public class SplitHistoryAction : HistoryAction
{
    public bool IsValid()
    {
        return ListAdd.Count > 0;
    }
}
