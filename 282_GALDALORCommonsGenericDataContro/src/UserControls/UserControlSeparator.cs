/*
 * A separator control that shows a description and shows or hides a set of other UI elements it
 * was handed. Elements are gathered into one list at construction or later through AddUiElements,
 * and the VisibilityAll setter and the expander events then set the visibility of every listed
 * element together.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.GenericDataControl.UserControls
{
  public partial class UserControlSeparator : UserControl
  {
    #region Methods

    public UserControlSeparator(params UIElement[] worksOn)
    {
      InitializeComponent();
      // With the control as its own data context, the XAML can bind to Description and
      // VisibilityAll directly.
      DataContext = this;

      _worksOnList = new List<UIElement>();
      AddUiElements(worksOn);
    }

    /// <summary>
    ///   Constructor for binding support in xaml.
    /// </summary>
    public UserControlSeparator()
    {
      InitializeComponent();
      DataContext = this;

      _worksOnList = new List<UIElement>();
    }

    /// <summary>
    /// Appends the elements in order without checking for duplicates, so an element added twice is
    /// simply set twice; a null array makes the loop throw.
    /// </summary>
    public void AddUiElements(params UIElement[] worksOn)
    {
      foreach (UIElement ui in worksOn)
      {
        _worksOnList.Add(ui);
      }
    }

    #endregion

    #region Public Properties

    public string Description
    {
      get { return (string) GetValue(DescriptionProperty); }
      set { SetValue(DescriptionProperty, value); }
    }

    #endregion

    #region Visibility

    #region VisibilityAll

    public static readonly DependencyProperty VisibilityAllProperty =
      DependencyProperty.Register("VisibilityAll", typeof(Visibility), typeof(UserControlSeparator),
                                  new FrameworkPropertyMetadata(Visibility.Visible,
                                                                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                PropertyVisibilityAllChangedCallback));

    /// <summary>
    /// Runs on every change, including changes from bindings that skip the CLR setter. Writing the
    /// value back through VisibilityAll passes it on to the inner element and the listed elements.
    /// Setting the same value again raises no further change, so the callback does not loop.
    /// </summary>
    private static void PropertyVisibilityAllChangedCallback(DependencyObject d,
                                                             DependencyPropertyChangedEventArgs e)
    {
      var theControl = d as UserControlSeparator;
      if (e.NewValue != null)
      {
        theControl.VisibilityAll = e.NewValue is Visibility ? (Visibility) e.NewValue : Visibility.Visible;
      }
    }

    public Visibility VisibilityAll
    {
      get { return (Visibility) GetValue(VisibilityAllProperty); }
      set
      {
        SetValue(VisibilityAllProperty, value);
        // Besides storing the value, the setter applies it to the inner element named UserControl
        // and to each listed element, so Collapsed hides the separator and all of its elements.
        UserControl.Visibility = value;
        foreach (UIElement ui in _worksOnList)
        {
          ui.Visibility = value;
        }
      }
    }

    #endregion

    #region Expander events

    private void Expander_Expanded(object sender, RoutedEventArgs e)
    {
      foreach (UIElement ui in _worksOnList)
      {
        ui.Visibility = Visibility.Collapsed;
      }
    }

    private void Expander_Collapsed(object sender, RoutedEventArgs e)
    {
      foreach (UIElement ui in _worksOnList)
      {
        ui.Visibility = Visibility.Visible;
      }
    }

    #endregion

    #endregion

    #region Public properties

    public static readonly DependencyProperty DescriptionProperty =
      DependencyProperty.Register("Description", typeof(string), typeof(UserControlSeparator));

    #endregion

    #region Fields

    private readonly List<UIElement> _worksOnList;

    #endregion
  }
}
