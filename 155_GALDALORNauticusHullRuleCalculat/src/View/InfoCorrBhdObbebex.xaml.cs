using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View;

/// <summary>
/// Interaction logic for InfoCorrBhdObbebex.xaml
/// </summary>
public partial class InfoCorrBhdObbebex : Window
{
    /// <summary>
    /// Shows a heading, upper text, image and lower text, with no logic of its own.
    /// </summary>
    public InfoCorrBhdObbebex()
    {
        InitializeComponent();
    }
}
