/*
 * Code-behind for a bulkhead property panel. A property grid edits a new
 * VertCorrTransBulkheadPropertiesView, and a button regenerates it from its parameters when the
 * grid's object implements IParameterProperties. Ribbon checkboxes tagged with GirderPosition
 * items toggle those items in and out of a private list. Errors raised while toggling are written
 * to the console instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
   /// <summary>
   /// Interaction logic for VerticallyCorrugatedTransverseBulkheadPropertiesView.xaml
   /// </summary>
   public partial class VerticallyCorrugatedTransverseBulkheadPropertiesView : UserControl, IUserControl
   {
      /// <summary>
      /// Membership is tested by reference identity, so each GirderPosition object instance is
      /// listed at most once.
      /// </summary>
      private readonly List<GirderPosition> _selectedPositions = new List<GirderPosition>();
      public VerticallyCorrugatedTransverseBulkheadPropertiesView()
            {
                InitializeComponent();

                var vert = new VertCorrTransBulkheadPropertiesView();
                propGrid.SelectedObject = vert;
                propGrid.SortComparer = SortComparer.Instance; 
        } 
        private void btnRegenFromParameters_Click(object sender, RoutedEventArgs e)
        {
            if (propGrid.SelectedObject is IParameterProperties parametrizedSection)
            {
                parametrizedSection.RegenerateFromParameters();
            }
        }

        private void UseElementCheckbox_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e) {
           try {
              if (!(sender is ActiproSoftware.Windows.Controls.Ribbon.Controls.CheckBox checkBox)) {
                 return;
              }
              // A checkbox with no definite state is ignored. Otherwise each click toggles the
              // item whether IsChecked is true or false, so the list follows clicks rather than
              // the box's value.
              if (!checkBox.IsChecked.HasValue) {
                 return;
              }
              if (!(checkBox.Tag is GirderPosition item)) {
                 return;
              }
              // For example, the first click on a box tagged with position A adds A, and the next
              // click on the same box removes it.
              if (!_selectedPositions.Any(x => ReferenceEquals(x, item))) {
                 _selectedPositions.Add(item);
              }
              else {
                 _selectedPositions.Remove(item);
              }
           }
           catch (Exception exception) {
              Console.WriteLine(exception.Message);
           }
        }
        private void btnCreateSlaves_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e) {
        }

        object IUserControl.Tag => this.Tag;
   }
}
