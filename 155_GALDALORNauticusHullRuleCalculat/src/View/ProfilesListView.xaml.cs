/*
 * Hosts the profile list and hands itself to a ProfilesListViewModel each time one becomes its
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// Interaction logic for ProfilesListView.xaml
    /// </summary>
    public partial class ProfilesListView : UserControl
    {
        public ProfilesListView()
        {
            InitializeComponent();
            // Gives the thread's UI culture the same value as its formatting culture, so both
            // follow one setting.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ProfilesListViewModel vm = DataContext as ProfilesListViewModel;
            if (vm != null)
                vm.OnOpenFile(this);
        }
    }
}
