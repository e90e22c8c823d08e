using System.Windows.Controls;

namespace SyteLio.GUI.Views
{
    // The tab views' markup is in their .xaml files; each is made by its tab view model, its DataContext.
    public partial class GeometryTabView : UserControl
    {
        public GeometryTabView()
        {
            InitializeComponent();
        }
    }

    public partial class SolverTabView : UserControl
    {
        public SolverTabView()
        {
            InitializeComponent();
        }
    }

    public partial class MaterialsTabView : UserControl
    {
        public MaterialsTabView()
        {
            InitializeComponent();
        }
    }

    public partial class IccpTabView : UserControl
    {
        public IccpTabView()
        {
            InitializeComponent();
        }
    }
}
