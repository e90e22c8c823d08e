/*
 * Text box for numeric or quantity input. It filters pasted and dropped text, selects its content
 * on focus, and pushes its binding to the source on Enter, on losing keyboard focus, or when an
 * emptied quantity field is reset to zero. Whether text is valid depends on Tag holding a
 * PropertyInfo and on an inherited CalculationContext, which UnitHelper uses to parse the text for
 * that property type. CommitData also updates the other bindings in the same named
 * ValidationScope, so related fields revalidate together. The handlers and the error label binding
 * exist only once OnApplyTemplate has run.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.MVVM
{
  public class NumberTextBox : TextBox
  {
    static NumberTextBox()
    {
      // Points default style lookup at this type, so a theme style for NumberTextBox supplies the
      // template that may contain errorLabel.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberTextBox), new FrameworkPropertyMetadata(typeof(NumberTextBox)));
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // This PASTE event handler will insert an empty string if the pasted text is invalid.
      AddHandler(DataObject.PastingEvent,
                      new DataObjectPastingEventHandler((sender, e) =>
                      {
                        // If the data is not valid, don't paste it.
                        if (!IsDataValid(e.DataObject))
                        {
                          // Handled stays false, so the paste still goes ahead but inserts the
                          // replaced empty text instead of the rejected content.
                          DataObject newTextDataObject = new DataObject();
                          newTextDataObject.SetText(string.Empty);

                          // Update the DataObject in the DataObjectPastingEventArgs that will be used.
                          e.DataObject = newTextDataObject;
                          e.Handled = false;
                        }
                      }
      ));

      // LostKeyboardFocus also arrives from child elements, so checking OldFocus limits commits to
      // this box itself losing focus.
      this.AddHandler(Keyboard.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((sender, e) =>
        {
          if (e.OldFocus == this)
          {
            if (!IsReadOnly)
              this.CommitData();
          }
        }));

      this.AddHandler(Keyboard.GotKeyboardFocusEvent,
   new RoutedEventHandler((sender, e) =>
   {
     // Selecting all on focus and on double-click lets new typing replace the whole value.
     if (e.OriginalSource is TextBox textBox)
       textBox.SelectAll();
   }));

      this.AddHandler(TextBox.MouseDoubleClickEvent,
   new RoutedEventHandler((sender, e) =>
   {
     if (e.OriginalSource is TextBox textBox)
       textBox.SelectAll();
   }));

      // A click on a box that does not yet hold keyboard focus is turned into a plain focus change
      // and marked handled. This keeps the click from moving the caret and undoing the select-all
      // done on focus.
      this.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent,
          new MouseButtonEventHandler((sender, e) =>
          {
            // Walks up the visual tree from the clicked element, which may be a part inside the
            // template, to the nearest TextBox.
            DependencyObject parent = e.OriginalSource as UIElement;
            while (parent != null && !(parent is TextBox))
              parent = VisualTreeHelper.GetParent(parent);

            if (parent is TextBox tb)
            {
              if (!tb.IsKeyboardFocusWithin)
              {
                tb.Focus();
                e.Handled = true;
              }
            }
          }));

      // errorLabel is optional in the template. When present, its visibility follows
      // Validation.HasError through the converter, and its tooltip shows the current error's
      // content.
      TextBlock errorLabel = this.GetTemplateChild("errorLabel") as TextBlock;
      if (errorLabel != null)
      {
        Binding bindErrorVisibility = new Binding("(Validation.HasError)")
        {
          Source = this,
          Converter = booleanToVisibilityConverter
        };
        errorLabel.SetBinding(TextBlock.VisibilityProperty, bindErrorVisibility);

        Binding bindErrorHint = new Binding("(Validation.Errors).CurrentItem.ErrorContent") { Source = this };
        errorLabel.SetBinding(TextBlock.ToolTipProperty, bindErrorHint);
      }
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      base.OnPreviewKeyDown(e);
      // Enter commits only while this box holds focus, and the key is not marked handled, so other
      // handlers still receive it.
      if (e.Key == Key.Return && Keyboard.FocusedElement == this)
      {
        this.CommitData();
      }
    }

    protected override void OnDrop(DragEventArgs e)
    {
      // If the data is not valid, don't paste it.
      e.Handled = !IsDataValid(e.Data);
      base.OnDrop(e);
    }

    protected override void OnDragOver(DragEventArgs e)
    {
      // Invalid data shows the no-drop effect while dragging over the box.
      if (!IsDataValid(e.Data))
      {
        e.Handled = true;
        e.Effects = DragDropEffects.None;
      }
      base.OnDragEnter(e);
    }

    protected override void OnLostFocus(RoutedEventArgs e)
    {
      // Applies only to quantity-typed properties. An editable box left empty, whose property
      // carries RequiredAndLargerEqualThanZero or RequiredAndLargerThanZero, is refilled with 0
      // and committed, so the source gets zero rather than empty text.
      if (this.Tag is PropertyInfo propertyInfo && ReflectionHelper.IsQuantity(propertyInfo.PropertyType))
      {
        if ((string.IsNullOrEmpty(Text)) && !IsReadOnly)
        {
          var attribute2 = ReflectionHelper.GetAttribute<RequiredAndLargerEqualThanZeroAttribute>(propertyInfo);
          var attribute3 = ReflectionHelper.GetAttribute<RequiredAndLargerThanZeroAttribute>(propertyInfo);

          // Allow Required & LargerEqualThanZero to have empty input and reset it back to zero
          // if it is not readonly and has one of these attributes.
          if (attribute2 != null || attribute3 != null)
          {
            Text = "0";
            this.CommitData();
          }
        }
      }

      base.OnLostFocus(e);
    }

    private static readonly IValueConverter booleanToVisibilityConverter =
        new BooleanToVisibilityConverter();

    /// <summary>
    /// Read-only boxes skip both steps. Scoped bindings are updated only when both ScopeName and
    /// ValidationScope are set on this element.
    /// </summary>
    private void CommitData()
    {
      if (this.IsReadOnly)
        return;

      BindingExpression expr = this.GetBindingExpression(TextProperty);
      expr?.UpdateSource();

      // updating the scoped bindings
      string scopeName = this.GetValue(FieldBase.ScopeNameProperty) as string;
      ValidationScope validationScope = this.GetValue(FieldBase.ValidationScopeProperty) as ValidationScope;
      if (!string.IsNullOrEmpty(scopeName) && validationScope != null)
      {
        foreach (BindingTarget binding in validationScope.GetScopedBindingTargets(scopeName))
        {
          // Null entries and this box are skipped; this box's own binding was already updated just
          // above.
          if (binding != null && binding.BoundProperty != null && binding.BoundElement != null && binding.BoundElement != this)
          {
            BindingExpression bindingExpression = binding.BoundElement.GetBindingExpression(binding.BoundProperty);
            bindingExpression?.UpdateSource();
          }
        }
      }
    }

    private bool IsDataValid(IDataObject data)
    {
      bool isValid = false;
      // A null data object, or data without a Text format, counts as invalid.
      if (data != null)
      {
        // Get the data of the clipboard for inputting.
        string clipboardData = data.GetData(DataFormats.Text) as string;
        isValid = IsTextValid(clipboardData, out double result);
      }
      return isValid;
    }

    /// <summary>
    /// Null or whitespace text is invalid, and so is any text when Tag is not a PropertyInfo or no
    /// CalculationContext is set. String properties accept any non-blank text, and other types are
    /// valid when TryParseNumber returns non-null. result holds the display-unit amount for a
    /// quantity or the converted number otherwise. It stays NaN when no display amount exists, and
    /// IsDataValid ignores it.
    /// </summary>
    private bool IsTextValid(string text, out double result)
    {
      bool isValid = false;
      result = double.NaN;

      if (!string.IsNullOrEmpty(text?.Trim()))
      {
        if (this.Tag is PropertyInfo propertyInfo && this.GetValue(FieldBase.CalculationContextProperty) is CalculationContext calculationContext)
        {
          if (propertyInfo.PropertyType == typeof(string))
          {
            isValid = true;
          }
          else
          {
            object value = UnitHelper.TryParseNumber(text, propertyInfo.PropertyType, calculationContext);
            isValid = value != null;
            if (isValid)
            {
              if (value is Quantity quantity)
              {
                var amount = calculationContext.GetDisplayUnitAmount(quantity);
                if (amount.HasValue)
                {
                  result = amount.Value;
                }
              }
              else
              {
                result = System.Convert.ToDouble(value);
              }
            }
          }
        }
      }

      return isValid;
    }
  }
}
