using System.Windows;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
  /// <summary>
  /// A Freezable can inherit DataContext even where it sits outside the visual tree, for example in
  /// resources, so bindings can reach Data through it.
  /// </summary>
  public class BindingProxy : Freezable
  {
    #region Overrides of Freezable

    protected override Freezable CreateInstanceCore()
    {
      return new BindingProxy();
    }

    #endregion
    public object Data
    {
      get { return GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty DataProperty =
    DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
  }
}
