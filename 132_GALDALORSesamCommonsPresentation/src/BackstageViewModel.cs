/*
 * Models the ribbon's backstage under the fixed id "Backstage" and holds its child view models in
 * Items. CreateControl creates the Backstage control, attaches a BackstageBehavior that receives
 * the ribbon behavior, and registers the id. It does not turn Items into controls. OnRemoving
 * releases the id and then passes the call on to each item.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;

    public class BackstageViewModel : ItemsControlViewModel
    {
        public BackstageViewModel()
            : base("Backstage")
        {
            this.Items = new ObservableCollection<ControlViewModel>();
        }

        public ObservableCollection<ControlViewModel> Items { get; private set; }

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            var control = new Backstage();
            Interaction.GetBehaviors(control).Add(new BackstageBehavior(ribbonBehavior));

            ribbonBehavior.AddControlId(this.Id);

            control.DataContext = this;

            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            ribbonBehavior.RemoveControlId(this.Id);

            foreach (var tabViewModel in this.Items)
            {
                tabViewModel.OnRemoving(ribbonBehavior);
            }
        }
    }
}
