/*
 * Shows scantling properties in a property grid. The grid starts with a new cross-section object
 * and switches to the selected object when a selection change names a structural part.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;


namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public partial class ScantlingProperties : UserControl, IUserControl
    {
        public ScantlingProperties()
        {
            InitializeComponent();

            scantPropGrid.SelectedObject = new ViewModel.XCrossSection();

            ServiceContainer.Current.Resolve<IEventAggregator>();

            DataContextChanged += ScantlingProperties_DataContextChanged;
        }

        private void ScantlingProperties_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public void SelectionChanged(SelectionChanged message)
        {
            // Only the type of the message's item is checked; the grid then shows
            // message.Selected, not the item itself.
            if (message.Item is GALDALOR.Commons.StructuralModelConcept.StructuralPart)
            {                
                DataContext = message.Selected;
                scantPropGrid.SelectedObject = message.Selected;                
                // The grid is refreshed after the assignment so it redraws for the new object.
                scantPropGrid.Refresh();                
            }
        }

        object IUserControl.Tag
        {
            get { return Tag; }
        }
    }
}
