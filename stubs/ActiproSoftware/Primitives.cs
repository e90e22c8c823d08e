// Stand-in for ActiproSoftware's WPF Ribbon (not served by a registry): base controls carrying the
// ribbon properties (id, label, images, key tip, screen tip, command), shown by the plain templates of
// Themes/Generic.xaml, only the members callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>
    /// A ribbon control holding the ribbon properties, shown as its image and label. Its Command is
    /// run with its CommandParameter as a WPF button runs it, and disables the control while it can't execute.
    /// </summary>
    public class ControlBase : Control
    {
        private EventHandler canExecuteChangedHandler;
        private bool canExecute = true;

        static ControlBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ControlBase), new FrameworkPropertyMetadata(typeof(ControlBase)));
        }

        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(ControlBase));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ControlBase));
        public static readonly DependencyProperty ImageSourceLargeProperty = DependencyProperty.Register("ImageSourceLarge", typeof(ImageSource), typeof(ControlBase));
        public static readonly DependencyProperty ImageSourceSmallProperty = DependencyProperty.Register("ImageSourceSmall", typeof(ImageSource), typeof(ControlBase));
        public static readonly DependencyProperty KeyTipAccessTextProperty = DependencyProperty.Register("KeyTipAccessText", typeof(string), typeof(ControlBase));
        public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.Register("ScreenTipHeader", typeof(object), typeof(ControlBase));
        public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.Register("ScreenTipDescription", typeof(object), typeof(ControlBase));
        public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.Register("ScreenTipFooter", typeof(object), typeof(ControlBase));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ControlBase),
            new PropertyMetadata(OnCommandChanged));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ControlBase),
            new PropertyMetadata((d, e) => ((ControlBase)d).UpdateCanExecute()));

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

        public ImageSource ImageSourceLarge
        {
            get { return (ImageSource)GetValue(ImageSourceLargeProperty); }
            set { SetValue(ImageSourceLargeProperty, value); }
        }

        public ImageSource ImageSourceSmall
        {
            get { return (ImageSource)GetValue(ImageSourceSmallProperty); }
            set { SetValue(ImageSourceSmallProperty, value); }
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

        protected override bool IsEnabledCore
        {
            get { return base.IsEnabledCore && canExecute; }
        }

        /// <summary>Runs the Command with the CommandParameter when it can execute; a routed command starts from this control.</summary>
        protected void ExecuteCommand()
        {
            ICommand command = Command;
            var routed = command as RoutedCommand;
            if (routed != null)
            {
                if (routed.CanExecute(CommandParameter, this))
                    routed.Execute(CommandParameter, this);
            }
            else if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ControlBase)d;
            // kept in a field: commands that hand the handler on to CommandManager.RequerySuggested hold it weakly
            if (control.canExecuteChangedHandler == null)
                control.canExecuteChangedHandler = (sender, args) => control.UpdateCanExecute();
            if (e.OldValue != null)
                ((ICommand)e.OldValue).CanExecuteChanged -= control.canExecuteChangedHandler;
            if (e.NewValue != null)
                ((ICommand)e.NewValue).CanExecuteChanged += control.canExecuteChangedHandler;
            control.UpdateCanExecute();
        }

        private void UpdateCanExecute()
        {
            ICommand command = Command;
            var routed = command as RoutedCommand;
            canExecute = command == null || (routed != null ? routed.CanExecute(CommandParameter, this) : command.CanExecute(CommandParameter));
            CoerceValue(IsEnabledProperty);
        }
    }

    /// <summary>A ribbon button base: adds the shown shortcut text.</summary>
    public class ButtonBase : ControlBase
    {
        public static readonly DependencyProperty InputGestureTextProperty = DependencyProperty.Register("InputGestureText", typeof(string), typeof(ButtonBase));
    }

    /// <summary>A ribbon button with popup content, shown below the button while IsPopupOpen.</summary>
    public class PopupButtonBase : ButtonBase
    {
        private bool closedByThisPress;

        static PopupButtonBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupButtonBase), new FrameworkPropertyMetadata(typeof(PopupButtonBase)));
        }

        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButtonBase));
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupButtonBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenChanged));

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

        /// <summary>
        /// The popup closes itself on a press outside it; when that press is on this button, its release
        /// must not open the popup again.
        /// </summary>
        private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PopupButtonBase)d;
            button.closedByThisPress = !(bool)e.NewValue && Mouse.LeftButton == MouseButtonState.Pressed
                && new Rect(button.RenderSize).Contains(Mouse.GetPosition(button));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            closedByThisPress = false;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (closedByThisPress)
            {
                closedByThisPress = false;
                return;
            }
            ExecuteCommand();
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

    /// <summary>
    /// A ribbon container (tab, group, contextual tab group) holding the ribbon properties; id, label and key tip
    /// are those of the ribbon controls, which view models also bind on tabs.
    /// </summary>
    public class ItemsControlBase : ItemsControl
    {
        public static readonly DependencyProperty IdProperty = ControlBase.IdProperty.AddOwner(typeof(ItemsControlBase));
        public static readonly DependencyProperty LabelProperty = ControlBase.LabelProperty.AddOwner(typeof(ItemsControlBase));
        public static readonly DependencyProperty KeyTipAccessTextProperty = ControlBase.KeyTipAccessTextProperty.AddOwner(typeof(ItemsControlBase));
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
