using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View;

/// <summary>
/// Interaction logic for InfoLoadPSM.xaml
/// </summary>
public partial class InfoLoadPSM : Window
{
    /// <summary>
    /// Its markup holds only an empty grid. The constructor just loads it.
    /// </summary>
    public InfoLoadPSM()
    {
        InitializeComponent();
    }
}
