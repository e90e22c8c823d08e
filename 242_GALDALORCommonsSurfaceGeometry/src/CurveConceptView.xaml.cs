/*
 * Code-behind for the CurveConceptView control; it only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class CurveConceptView : UserControl
    {
        public CurveConceptView()
        {
            InitializeComponent();
        }
    }
}
