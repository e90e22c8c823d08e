using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Interaction logic for DynamicHelpView.xaml.
    /// Provides the help window providing help for commands, enums, classes, etc. 
    /// </summary>
    public partial class DynamicHelpView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicHelpView"/> class.
        /// </summary>
        public DynamicHelpView() 
        {
            InitializeComponent();
            DataContextChanged += DynamicHelpView_DataContextChanged;
        }

        private void DynamicHelpView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void SearchBoxKeydown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The cast throws if the data context is not a DynamicHelpViewModel, and Search is
                // then called on a null reference if the data context is null.
                var viewModel = (DynamicHelpViewModel) this.DataContext;
                viewModel.Search();
            }
        }
    }
}
