using System.Collections.Generic;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// An entry of a multi-selection list (a drawing, an intersection).
    /// </summary>
    public interface IMultiSelectItem
    {
    }

    /// <summary>
    /// A view model whose named items a multi-selection list shows; the selected ones are shown in the graphics.
    /// </summary>
    public interface IMultiSelectViewModel
    {
        Dictionary<string, IMultiSelectItem> IntersectionItems { get; set; }

        Dictionary<string, IMultiSelectItem> SelectedIntersectionItems { get; set; }

        /// <summary>
        /// Shows the graphics of the selected items and hides the others.
        /// </summary>
        void PublishGraphicsFromDictionary(bool resetView);
    }
}
