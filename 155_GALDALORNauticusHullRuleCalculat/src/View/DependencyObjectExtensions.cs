using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup.Primitives;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>Visual tree and dependency property helpers the grid views call on their elements.</summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>The dependency properties set on the element (locally or by binding).</summary>
        public static IEnumerable<DependencyProperty> EnumerateDependencyProperties(DependencyObject element)
        {
            MarkupObject markupObject = MarkupWriter.GetMarkupObjectFor(element);
            return markupObject.Properties.Where(p => p.DependencyProperty != null).Select(p => p.DependencyProperty);
        }

        public static T FindVisualChild<T>(this DependencyObject obj) where T : DependencyObject => Utils.FindVisualChild<T>(obj);
    }
}
