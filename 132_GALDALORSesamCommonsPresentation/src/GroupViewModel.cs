/*
 * Models one ribbon group whose child controls are listed in Items. CreateControl binds the Group
 * control to the id, label, command and screen tip texts by path, and attaches a GroupBehavior
 * built with the ribbon behavior. It also registers the id and an input binding for the inherited
 * gesture and command. Items are not turned into controls here. OnRemoving releases the id and the
 * gesture, then calls OnRemoving on every item.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Interactivity;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

    public class GroupViewModel : ItemsControlViewModel
    {
        #region Constructors and Destructors

        public GroupViewModel(string id)
            : base(id)
        {
            this.Items = new ObservableCollection<ControlViewModel>();
        }

        #endregion

        #region Public Properties

        public ObservableCollection<ControlViewModel> Items { get; private set; }

        #endregion

        #region Public Methods and Operators

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            var control = new Group();
            control.SetBinding(ItemsControlBase.IdProperty, new Binding("Id"));
            control.SetBinding(ItemsControlBase.LabelProperty, new Binding("Label"));
            control.SetBinding(ItemsControlBase.CommandParameterProperty, new Binding("CommandParameter"));
            control.SetBinding(ItemsControlBase.CommandProperty, new Binding("Command"));
            control.SetBinding(ItemsControlBase.ScreenTipHeaderProperty, new Binding("ScreenTipHeader"));
            control.SetBinding(ItemsControlBase.ScreenTipDescriptionProperty, new Binding("ScreenTipDescription"));
            control.SetBinding(ItemsControlBase.ScreenTipFooterProperty, new Binding("ScreenTipFooter"));

            Interaction.GetBehaviors(control).Add(new GroupBehavior(ribbonBehavior));
            // Assigned after the bindings above; those bindings take effect once this context is
            // set.
            control.DataContext = this;

            ribbonBehavior.AddControlId(this.Id);
            BehaviorHelper.AddInputBinding(ribbonBehavior, this.InputGesture, this.Command, this.CommandParameter);

            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            ribbonBehavior.RemoveControlId(this.Id);
            BehaviorHelper.RemoveInputBinding(ribbonBehavior, this.InputGesture);

            // An item can itself be a container, such as a popup button, so the call recurses down
            // to the leaves.
            foreach (var controlViewModel in this.Items)
            {
                controlViewModel.OnRemoving(ribbonBehavior);
            }
        }

        #endregion
    }
}
