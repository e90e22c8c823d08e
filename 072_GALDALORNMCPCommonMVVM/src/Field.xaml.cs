/*
 * Composite WPF field that lays out a display name, two symbols, a value and a unit for one
 * property, and adapts them to that property's reflected metadata. LoadData, an override from
 * FieldBase, copies the property name into each child's Tag. It then reads the property's
 * ParameterDescriptionAttribute to set up a description tooltip and decide whether the second
 * symbol appears. The four Show dependency properties hold visibility settings that all default to
 * Visible, and this class sets no child from them itself.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GALDALOR.NMCP.Common.MVVM
{
  /// <summary>
  /// The field is a composit control, which contains DisplayName textLabel, Symbol textLabel, NumberTextBox, Unit textLabel.
  /// </summary>
  public partial class Field : FieldBase
  {
    /// <summary>
    /// Typed as Visibility rather than bool, so a caller can choose Hidden, which keeps layout
    /// space, or Collapsed, which frees it.
    /// </summary>
    public static readonly DependencyProperty ShowDisplayNameProperty = DependencyProperty.Register(
       "ShowDisplayName",
       typeof(Visibility),
       typeof(Field),
       new UIPropertyMetadata(Visibility.Visible)
     );

    public static readonly DependencyProperty ShowSymbolNameProperty = DependencyProperty.Register(
       "ShowSymbolName",
       typeof(Visibility),
       typeof(Field),
       new UIPropertyMetadata(Visibility.Visible)
     );

    public static readonly DependencyProperty Show2ndSymbolNameProperty = DependencyProperty.Register(
       "Show2ndSymbolName",
       typeof(Visibility),
       typeof(Field),
       new UIPropertyMetadata(Visibility.Visible)
     );

    public static readonly DependencyProperty ShowUnitNameProperty = DependencyProperty.Register(
       "ShowUnitName",
       typeof(Visibility),
       typeof(Field),
       new UIPropertyMetadata(Visibility.Visible)
     );

    /// <summary>
    /// Label contents are cleared right after InitializeComponent, so any text set in markup is
    /// dropped and the labels stay empty until assigned elsewhere.
    /// </summary>
    public Field()
    {
      InitializeComponent();
      this.inputUnitLabel.Content = null;
      this.parameterSymbolLabel.Content = null;
      this.parameter2ndSymbolLabel.Content = null;
      this.displayNameLabel.Content = null;
    }

    /// <summary>
    /// Show or hide the display name. Default visiblity is visible
    /// </summary>
    public Visibility ShowDisplayName
    {
      get { return (Visibility)GetValue(ShowDisplayNameProperty); }
      set { SetValue(ShowDisplayNameProperty, value); }
    }

    /// <summary>
    /// Show or hide parameter symbol. Default visiblity is visible
    /// </summary>
    public Visibility ShowSymbolName
    {
      get { return (Visibility)GetValue(ShowSymbolNameProperty); }
      set { SetValue(ShowSymbolNameProperty, value); }
    }

    public Visibility Show2ndSymbolName
    {
      get { return (Visibility)GetValue(Show2ndSymbolNameProperty); }
      set { SetValue(Show2ndSymbolNameProperty, value); }
    }
    /// <summary>
    /// Show or hide the unit. Default visiblity is visible
    /// </summary>
    public Visibility ShowUnitName
    {
      get { return (Visibility)GetValue(ShowUnitNameProperty); }
      set { SetValue(ShowUnitNameProperty, value); }
    }

    /// <summary>
    /// A null propertyInfo leaves every child untouched, including its Tag and visibility.
    /// </summary>
    protected override void LoadData(object target, PropertyInfo propertyInfo)
    {
      if (propertyInfo != null)
      {
        // Each part gets the property name as a string Tag, so all five children of one field
        // carry the same identifier.
        this.displayNameLabel.Tag = propertyInfo.Name;
        this.parameterSymbolLabel.Tag = propertyInfo.Name;
        this.parameter2ndSymbolLabel.Tag = propertyInfo.Name;
        this.valueContent.Tag = propertyInfo.Name;
        this.inputUnitLabel.Tag = propertyInfo.Name;

        //if property name has Description, set it
        var descriptionAttribute = ReflectionHelper.GetAttribute<ParameterDescriptionAttribute>(propertyInfo);
        // Without the attribute, only the second symbol is collapsed, and the description label
        // keeps whatever visibility it had before.
        if (descriptionAttribute != null)
        {
          if (!string.IsNullOrEmpty(descriptionAttribute.Description))
          {
            // The tooltip is placed to the right of the description label, and that label is shown
            // only when the description text is non-empty.
            var toolTip = new ToolTip();
            toolTip.Content = descriptionAttribute.Description;
            this.descriptionLabel.ToolTip = toolTip;
            toolTip.Placement = PlacementMode.Right;
            toolTip.PlacementTarget = this.descriptionLabel;
            this.descriptionLabel.Visibility = Visibility.Visible;
          }
          else
          {
            this.descriptionLabel.Visibility = Visibility.Collapsed;
          }

          // The second symbol label appears only when SecondSymbol has text, so an attribute with
          // an empty SecondSymbol hides it just as a missing attribute does.
          if (string.IsNullOrEmpty(descriptionAttribute.SecondSymbol))
          {
            this.parameter2ndSymbolLabel.Visibility = Visibility.Collapsed;
          }
          else
          {
            this.parameter2ndSymbolLabel.Visibility = Visibility.Visible;
          }
        }
        else
        {
          this.parameter2ndSymbolLabel.Visibility = Visibility.Collapsed;
        }
      }
    }
  }
}
