using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View;

/// <summary>
/// Interaction logic for InfoPSM.xaml
/// </summary>
public partial class InfoPSM : Window
{
    /// <summary>
    /// Its markup holds only an empty grid. The constructor just loads it.
    /// </summary>
    public InfoPSM()
    {
        InitializeComponent();
    }
}
