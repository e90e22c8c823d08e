/*
 * Code-behind for a path tab with start and end expression fields. Giving a field focus enables
 * the matching picker on the AddScantlingsPathWithCountAndSpacing_ViewModel in DataContext, and
 * losing focus disables all pick modes.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
  using System.Windows;

  using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

  /// <summary>
  /// Interaction logic for AddScantlingsPath_ByOffsetVerticallyTabView.xaml
  /// </summary>
  public partial class AddScantlingsPath_ByOffsetVerticallyTabView
  {
    /// <summary>
    /// Null when DataContext is some other type, which the GotFocus handlers allow for with ?.
    /// </summary>
    private AddScantlingsPathWithCountAndSpacing_ViewModel _standardViewModel => this.DataContext as AddScantlingsPathWithCountAndSpacing_ViewModel;

    public AddScantlingsPath_ByOffsetVerticallyTabView()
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
  }
}
