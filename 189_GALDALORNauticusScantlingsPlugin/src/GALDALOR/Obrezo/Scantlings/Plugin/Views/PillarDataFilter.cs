using System.Windows;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Obrezo.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
    public class PillarDataFilter : DataFilterBase
    {
        // Using a DependencyProperty as the backing store for DataContext.
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(PillarDataFilter));
        public object DataContext
        {
            get => GetValue(DataContextProperty);
            set => SetValue(DataContextProperty, value);
        }


        /// <summary>
        /// Every item is excluded whether or not it is a category, so the filter hides all entries
        /// while active.
        /// </summary>
        public override DataFilterResult Filter(object item, object context)
        {
            if (item is CategoryModel)
            {
                return DataFilterResult.Exclude;
            }
            else
                return DataFilterResult.Exclude;
        }
    }
}
