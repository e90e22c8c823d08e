/*
 * Builds the ribbon's ToggleMinimizationButton and binds its id, label and input gesture text by
 * path to this view model. CreateControl registers the id with the ribbon behavior, and OnRemoving
 * releases it.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Windows.Controls;
    using System.Windows.Data;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

    public class ToggleMinimizationButtonViewModel : ButtonBaseViewModel
    {
        public ToggleMinimizationButtonViewModel(string id)
            : base(id)
        {
        }

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            // The literal Label is a local value. The Label binding set just below replaces it, so
            // the shown label comes from this view model.
            var control = new ToggleMinimizationButton { DataContext = this, Label = "ToggleMinimizationButton" };

            control.SetBinding(ControlBase.IdProperty, new Binding("Id"));
            control.SetBinding(ControlBase.LabelProperty, new Binding("Label"));
            control.SetBinding(ButtonBase.InputGestureTextProperty, new Binding("InputGestureText"));

            ribbonBehavior.AddControlId(this.Id);

            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            ribbonBehavior.RemoveControlId(this.Id);
        }
    }
}
