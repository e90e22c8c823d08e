/*
 * Code-behind for the count-and-spacing path tab. Focus on a start or end expression enables the
 * matching picker on the view model in DataContext, and losing focus disables all pick modes. For
 * plate-seam view models, an end value that is not a coordinate reference is also checked as a
 * plate-seam limit object and cleared when the check fails.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
  using System.Windows;
  using System.Windows.Controls;

  using GALDALOR.Commons.StructuralModel.Model;
  using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

  /// <summary>
  /// Interaction logic for AddScantlingsPath_CountAndSpacingTabView.xaml
  /// </summary>
  public partial class AddScantlingsPath_CountAndSpacingTabView
  {
    private AddScantlingsPathWithCountAndSpacing_ViewModel _standardViewModel => this.DataContext as AddScantlingsPathWithCountAndSpacing_ViewModel;

    public AddScantlingsPath_CountAndSpacingTabView()
    {
      this.InitializeComponent();
    }

    private void StartAtExpression_GotFocus(object sender, RoutedEventArgs e)
    {
      _standardViewModel?.EnablePicker_StartAt();
    }
    private void End1Expression_GotFocus(object sender, RoutedEventArgs e)
    {
      _standardViewModel?.EnablePicker_End1();
    }
    private void End2Expression_GotFocus(object sender, RoutedEventArgs e)
    {
      _standardViewModel?.EnablePicker_End2();
    }
    private void Expression_LostFocus(object sender, RoutedEventArgs e)
    {
      _standardViewModel.DisableAllPickModes();
    }

    private void End1Expression_LostFocus(object sender, RoutedEventArgs e)
    {
      if(sender is TextBox textBox)
      {
        // The check applies only to the plate-seam view model and only when End1Ref is not a
        // coordinate reference; other view models keep any text.
        if (_standardViewModel is AddPlateSeamPathWithCountAndSpacing_ViewModel vm
            && !vm.End1Ref.IsCoordinateRef())
        {
          if (!vm.CheckValidPlateSeamLimitObject(textBox.Text))
            textBox.Text = "";
        }
      }
      // Pick modes are disabled whatever the validation result, as in the other LostFocus
      // handlers.
      _standardViewModel.DisableAllPickModes(); 
    }
    /// <summary>
    /// Same rule as End1Expression_LostFocus, applied to End2Ref and the second end field.
    /// </summary>
    private void End2Expression_LostFocus(object sender, RoutedEventArgs e)
    {
      if (sender is TextBox textBox)
      {
        if (_standardViewModel is AddPlateSeamPathWithCountAndSpacing_ViewModel vm
            && !vm.End2Ref.IsCoordinateRef())
        {
          if (!vm.CheckValidPlateSeamLimitObject(textBox.Text))
            textBox.Text = "";
        }
      }
      _standardViewModel.DisableAllPickModes();
    }
  }
}
