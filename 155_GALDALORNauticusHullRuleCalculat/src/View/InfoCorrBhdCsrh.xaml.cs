using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View;

/// <summary>
/// Interaction logic for InfoCorrBhdCsrh.xaml
/// </summary>
public partial class InfoCorrBhdCsrh : Window
{
    /// <summary>
    /// Shows a heading, upper text, image and lower text, with no logic of its own.
    /// </summary>
    public InfoCorrBhdCsrh()
    {
        InitializeComponent();
    }
}
