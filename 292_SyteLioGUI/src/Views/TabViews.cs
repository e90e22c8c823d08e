using System.Windows.Controls;

namespace SyteLio.GUI.Views
{
    // The tab views have no markup here; each shows its view model through WPF's default
    // presentation of its DataContext.
    public class GeometryTabView : UserControl
    {
    }

    public class SolverTabView : UserControl
    {
    }

    public class MaterialsTabView : UserControl
    {
    }

    public class IccpTabView : UserControl
    {
    }
}
