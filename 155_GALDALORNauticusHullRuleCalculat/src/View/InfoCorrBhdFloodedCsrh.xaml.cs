using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View;

/// <summary>
/// Interaction logic for InfoCorrBhdFloodedCsrh.xaml
/// </summary>
public partial class InfoCorrBhdFloodedCsrh : Window
{
    /// <summary>
    /// Shows a heading, upper text, image and lower text, with no logic of its own.
    /// </summary>
    public InfoCorrBhdFloodedCsrh()
    {
        InitializeComponent();
    }
}
