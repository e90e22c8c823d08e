// Stand-in for ActiproSoftware's WPF Ribbon (not served by a registry): base controls carrying the
// ribbon properties (id, label, images, key tip, screen tip, command), only the members callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>A ribbon control: a plain control holding the ribbon properties.</summary>
    public class ControlBase : Control
    {
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(ControlBase));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ControlBase));
        public static readonly DependencyProperty ImageSourceLargeProperty = DependencyProperty.Register("ImageSourceLarge", typeof(ImageSource), typeof(ControlBase));
        public static readonly DependencyProperty ImageSourceSmallProperty = DependencyProperty.Register("ImageSourceSmall", typeof(ImageSource), typeof(ControlBase));
        public static readonly DependencyProperty KeyTipAccessTextProperty = DependencyProperty.Register("KeyTipAccessText", typeof(string), typeof(ControlBase));
        public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.Register("ScreenTipHeader", typeof(object), typeof(ControlBase));
        public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.Register("ScreenTipDescription", typeof(object), typeof(ControlBase));
        public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.Register("ScreenTipFooter", typeof(object), typeof(ControlBase));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ControlBase));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ControlBase));

        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }

    /// <summary>A ribbon button base: adds the shown shortcut text.</summary>
    public class ButtonBase : ControlBase
    {
        public static readonly DependencyProperty InputGestureTextProperty = DependencyProperty.Register("InputGestureText", typeof(string), typeof(ButtonBase));
    }

    /// <summary>A ribbon button with popup content.</summary>
    public class PopupButtonBase : ButtonBase
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButtonBase));
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupButtonBase));

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        /// <summary>Whether the popup shows; a click opens it (after PopupOpening, which can cancel) or closes it.</summary>
        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public event EventHandler<ActiproSoftware.Windows.CancelRoutedEventArgs> PopupOpening;

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsPopupOpen)
            {
                IsPopupOpen = false;
                return;
            }
            var args = new ActiproSoftware.Windows.CancelRoutedEventArgs();
            PopupOpening?.Invoke(this, args);
            IsPopupOpen = !args.Cancel;
        }
    }

    /// <summary>A ribbon container (tab, group, contextual tab group) holding the ribbon properties.</summary>
    public class ItemsControlBase : ItemsControl
    {
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(ItemsControlBase));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ItemsControlBase));
        public static readonly DependencyProperty KeyTipAccessTextProperty = DependencyProperty.Register("KeyTipAccessText", typeof(string), typeof(ItemsControlBase));
        public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.Register("ScreenTipHeader", typeof(object), typeof(ItemsControlBase));
        public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.Register("ScreenTipDescription", typeof(object), typeof(ItemsControlBase));
        public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.Register("ScreenTipFooter", typeof(object), typeof(ItemsControlBase));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ItemsControlBase));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ItemsControlBase));

        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    /// <summary>An entry of a ribbon menu.</summary>
    public class MenuItem : ContentControl
    {
    }

    /// <summary>
    /// Queries over the items of a ribbon container (a tab's groups, a group's controls), which
    /// are ribbon containers themselves.
    /// </summary>
    public static class ItemCollectionExtensions
    {
        public static IEnumerable<ItemsControlBase> Where(this ItemCollection items, Func<ItemsControlBase, bool> predicate)
        {
            return items.OfType<ItemsControlBase>().Where(predicate);
        }

        public static bool All(this ItemCollection items, Func<ItemsControlBase, bool> predicate)
        {
            return items.OfType<ItemsControlBase>().All(predicate);
        }

        public static int Count(this ItemCollection items)
        {
            return items.Count;
        }

        /// <summary>Pairs each source element with each ribbon container among the items it selects.</summary>
        public static IEnumerable<TResult> SelectMany<TSource, TResult>(this IEnumerable<TSource> source,
            Func<TSource, ItemCollection> collectionSelector, Func<TSource, ItemsControlBase, TResult> resultSelector)
        {
            return source.SelectMany(s => collectionSelector(s).OfType<ItemsControlBase>(), resultSelector);
        }

        public static void AddRange(this ItemCollection items, IEnumerable<ItemsControlBase> newItems)
        {
            foreach (ItemsControlBase item in newItems)
                items.Add(item);
        }
    }
}
