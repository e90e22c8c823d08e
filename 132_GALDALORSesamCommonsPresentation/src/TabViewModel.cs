/*
 * Models one ribbon tab whose groups are listed in Groups. CreateControl binds the Tab's id, label
 * and key tip by path, attaches a TabBehavior that receives the ribbon behavior, and registers the
 * id. It does not turn the groups into controls. OnRemoving releases the id and passes the call to
 * each group, and each group releases its own items in turn.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Interactivity;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

    public class TabViewModel : ButtonBaseViewModel
    {
        public TabViewModel(string id)
            : base(id)
        {
            this.Groups = new ObservableCollection<GroupViewModel>();
        }

        public ObservableCollection<GroupViewModel> Groups { get; private set; }

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            var control = new Tab();
            control.SetBinding(ControlBase.IdProperty, new Binding("Id"));
            control.SetBinding(ControlBase.LabelProperty, new Binding("Label"));
            control.SetBinding(ControlBase.KeyTipAccessTextProperty, new Binding("KeyTipAccessText"));

            Interaction.GetBehaviors(control).Add(new TabBehavior(ribbonBehavior));
            control.DataContext = this;

            ribbonBehavior.AddControlId(this.Id);

            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            ribbonBehavior.RemoveControlId(this.Id);

            // Without this loop, the ids and input bindings of every group and item under this tab
            // would stay registered.
            foreach (var groupViewModel in this.Groups)
            {
                groupViewModel.OnRemoving(ribbonBehavior);
            }
        }
    }
}
