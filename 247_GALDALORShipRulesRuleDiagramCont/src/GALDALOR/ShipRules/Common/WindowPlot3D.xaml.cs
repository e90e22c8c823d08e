using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Graphics.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Interaction logic for WindowPlot3D.xaml
    /// </summary>
    public partial class WindowPlot3D : Window
    {
        IGraphicsFactory _factory;
        readonly MainViewModel _vm;
        public WindowPlot3D(FunctionResultSet resultSet)
        {
            InitializeComponent();

            WpfGraphicsFactory factory = new WpfGraphicsFactory();
            _factory = factory;

            // Only the assembly whose simple name is exactly "GALDALOR.Commons.Graphics.Wpf" is
            // registered; if it is not loaded yet in this AppDomain, nothing is registered here.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName().Name;
                if (assemblyName == "GALDALOR.Commons.Graphics.Wpf")
                {
                    factory.RegisterImplementors(assembly);
                }
            }
            // The view model is built after registration so the factory already knows the WPF
            // implementors when it is used.
            _vm = new MainViewModel(factory, resultSet);
            DataContext = _vm;
        }
    }
}
