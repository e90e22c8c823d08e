using System.Windows;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator
{
    /// <summary>
    /// The rule calculator's main window over its commands; it opens the calculation file the program was started with.
    /// </summary>
    public partial class RuleCalculator : Window
    {
        public RuleCalculator()
        {
            InitializeComponent();
            DataContext = new CommandsViewModel();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Application.Current.Properties["FileName"] is string fileName)
                ((CommandsViewModel)DataContext).Open(fileName);
        }
    }
}
