using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View;

/// <summary>
/// Interaction logic for InfoHpTable.xaml
/// </summary>
public partial class InfoHpTable : Window
{
    /// <summary>
    /// Its markup holds only an empty grid. The constructor just loads it.
    /// </summary>
    public InfoHpTable()
    {
        InitializeComponent();
    }
}
