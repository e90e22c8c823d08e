/*
 * Code-behind for the CurvePointConceptView control; it only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class CurvePointConceptView : UserControl
    {
        public CurvePointConceptView()
        {
            InitializeComponent();
        }
    }
}
