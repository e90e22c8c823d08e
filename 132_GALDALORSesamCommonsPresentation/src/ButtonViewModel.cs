/*
 * Builds a plain ribbon Button whose label, images, screen tips, key tip, input gesture text and
 * command are all bound by path to this view model. Besides registering its id with the ribbon
 * behavior, CreateControl asks BehaviorHelper to register a keyboard input binding for the
 * inherited InputGesture, Command and CommandParameter. OnRemoving undoes both, keyed by the same
 * id and gesture.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Windows.Controls;
    using System.Windows.Data;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

    using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

    public class ButtonViewModel : ButtonBaseViewModel
    {
        #region Constructors and Destructors

        public ButtonViewModel(string id)
            : base(id)
        {
        }

        #endregion

        #region Public Methods and Operators

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            // DataContext is set in the initializer before any binding exists, so every relative
            // path below resolves against this view model.
            var control = new Button { DataContext = this };
            control.SetBinding(ControlBase.IdProperty, new Binding("Id"));
            control.SetBinding(ControlBase.LabelProperty, new Binding("Label"));
            control.SetBinding(ControlBase.ImageSourceLargeProperty, new Binding("ImageSourceLarge"));
            control.SetBinding(ControlBase.ImageSourceSmallProperty, new Binding("ImageSourceSmall"));
            control.SetBinding(ControlBase.KeyTipAccessTextProperty, new Binding("KeyTipAccessText"));
            control.SetBinding(ControlBase.ScreenTipHeaderProperty, new Binding("ScreenTipHeader"));
            control.SetBinding(ControlBase.ScreenTipDescriptionProperty, new Binding("ScreenTipDescription"));
            control.SetBinding(ControlBase.ScreenTipFooterProperty, new Binding("ScreenTipFooter"));
            control.SetBinding(ControlBase.CommandParameterProperty, new Binding("CommandParameter"));
            control.SetBinding(ControlBase.CommandProperty, new Binding("Command"));
            control.SetBinding(ButtonBase.InputGestureTextProperty, new Binding("InputGestureText"));

            ribbonBehavior.AddControlId(this.Id);
            // The input binding receives the Command and CommandParameter values as they are at
            // this moment. The control's own bindings follow later changes, but the values passed
            // here do not.
            BehaviorHelper.AddInputBinding(ribbonBehavior, this.InputGesture, this.Command, this.CommandParameter);

            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            ribbonBehavior.RemoveControlId(this.Id);
            BehaviorHelper.RemoveInputBinding(ribbonBehavior, this.InputGesture);
        }

        #endregion
    }
}
