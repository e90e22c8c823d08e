/*
 * Builds a ribbon PopupButton whose popup is a menu made from the ButtonViewModel entries in
 * Items. The button's own label, images and screen tips are bound by path to this view model. Each
 * entry is turned into its own Button by calling its CreateControl with the same ribbon behavior.
 * OnRemoving releases this button's id and then each entry's id and input binding, matching what
 * CreateControl registered.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Data;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

    using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
    using MenuItem = ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.MenuItem;

    public class PopupButtonViewModel : ButtonBaseViewModel
    {
        #region Constructors and Destructors

        public PopupButtonViewModel(string id)
            : base(id)
        {
            this.Items = new ObservableCollection<ButtonViewModel>();
        }

        #endregion

        #region Public Properties

        public ObservableCollection<ButtonViewModel> Items { get; private set; }

        #endregion

        #region Public Methods and Operators

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            var control = new PopupButton { DataContext = this };

            control.SetBinding(ControlBase.IdProperty, new Binding("Id"));
            control.SetBinding(ControlBase.LabelProperty, new Binding("Label"));
            control.SetBinding(ControlBase.ImageSourceLargeProperty, new Binding("ImageSourceLarge"));
            control.SetBinding(ControlBase.ImageSourceSmallProperty, new Binding("ImageSourceSmall"));
            control.SetBinding(ControlBase.ScreenTipHeaderProperty, new Binding("ScreenTipHeader"));
            control.SetBinding(ControlBase.ScreenTipDescriptionProperty, new Binding("ScreenTipDescription"));
            control.SetBinding(ControlBase.ScreenTipFooterProperty, new Binding("ScreenTipFooter"));

            // The menu is filled once from the current Items, so entries added or removed later do
            // not change an existing popup. An empty Items collection gives an empty menu.
            var menu = new Menu();
            foreach (var itemViewModel in this.Items)
            {
                // Each entry registers its own id and input binding as it is created, which is why
                // OnRemoving must visit the same entries.
                menu.Items.Add(new MenuItem { Content = itemViewModel.CreateControl(ribbonBehavior) });
            }
            control.PopupContent = menu;

            ribbonBehavior.AddControlId(this.Id);

            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            ribbonBehavior.RemoveControlId(this.Id);

            foreach (var itemViewModel in this.Items)
            {
                itemViewModel.OnRemoving(ribbonBehavior);
            }
        }

        #endregion
    }
}
