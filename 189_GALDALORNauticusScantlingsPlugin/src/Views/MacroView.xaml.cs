/*
 * Supplies the code-behind for the macro view, which loads its XAML-defined content and then
 * resolves an IEventAggregator through ServiceContainer.Current. It holds a dynamic-geometry
 * DrawingHost in a property that callers assign, and it offers a method that takes a
 * SelectionChanged message.
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DynamicGeometry;
using log4net;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for MacroView.xaml
    /// </summary>
    public partial class MacroView : UserControl
    {
        #region Constructors and destructor

        public MacroView()
        {
            // This call builds the elements declared in the XAML, so it comes first, ahead of the
            // container lookup.
            this.InitializeComponent();

            ServiceContainer.Current.Resolve<IEventAggregator>();
        }

        #endregion

        #region Public Properties


        /// <summary>
        /// Gets or sets a Dynamic Geometry Control
        /// </summary>
        public DrawingHost DrawingHost { get; set; }

        

        public void SelectionChanged(SelectionChanged message)
        {

        }

        #endregion
    }
}
