/*
 * Builds a ribbon Button that works as an on/off switch over state held elsewhere, read through
 * StateReader and written through StateWriter. Instead of binding to an inherited command,
 * CreateControl makes a new RibbonCommand for the control and adds a CommandBinding for it to the
 * ribbon behavior. Executing the command flips the state, and the can-execute query reports the
 * current state back to the button. The same command and parameter drive the keyboard input
 * binding, so the gesture toggles just like a click.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
    using ActiproSoftware.Windows.Controls.Ribbon.Input;

    using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

    public class ToggleButtonViewModel : ButtonBaseViewModel
    {
        #region Constructors and Destructors

        public ToggleButtonViewModel(string id, Func<bool> stateReader, Action<bool> stateWriter)
            : base(id)
        {
            this.StateReader = stateReader;
            this.StateWriter = stateWriter;
        }
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Read when the command runs or is queried, not at construction, so replacing the delegate
        /// later takes effect. A null delegate fails only at that point.
        /// </summary>
        public Func<bool> StateReader { get; set; }

        public Action<bool> StateWriter { get; set; }
        
        #endregion

        #region Public Methods and Operators

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            var control = new Button { DataContext = this };
            control.SetBinding(ControlBase.IdProperty, new Binding("Id"));
            control.SetBinding(ControlBase.LabelProperty, new Binding("Label"));
            control.SetBinding(ControlBase.ImageSourceLargeProperty, new Binding("ImageSourceLarge"));
            control.SetBinding(ControlBase.ImageSourceSmallProperty, new Binding("ImageSourceSmall"));
            control.SetBinding(ControlBase.ScreenTipHeaderProperty, new Binding("ScreenTipHeader"));
            control.SetBinding(ControlBase.ScreenTipDescriptionProperty, new Binding("ScreenTipDescription"));
            control.SetBinding(ControlBase.ScreenTipFooterProperty, new Binding("ScreenTipFooter"));
            control.SetBinding(ControlBase.KeyTipAccessTextProperty, new Binding("KeyTipAccessText"));
            control.SetBinding(ButtonBase.InputGestureTextProperty, new Binding("InputGestureText"));

            var command = new RibbonCommand();
            // The parameter carries the label as it stands at this point, and the can-execute
            // handler later writes the checked state into it.
            var commandParameter = new CheckableCommandParameter { Tag = control.Label };

            control.Command = command;
            control.CommandParameter = commandParameter;

            ribbonBehavior.CommandBindings.Items.Add(
                new CommandBinding(
                    command, 
                    (o, e) =>
                        {
                            // Toggles by reading the state and writing its negation: if
                            // StateReader returns false, StateWriter is called with true.
                            this.StateWriter(!this.StateReader());
                        },
                    (o, e) =>
                        {
                            e.CanExecute = true;
                            e.Handled = true;

                            // When the query comes with a CheckableCommandParameter, IsChecked is
                            // set from StateReader so the button's checked state follows the
                            // outside state.
                            var parameter = e.Parameter as CheckableCommandParameter;
                            if (parameter != null)
                            {
                                parameter.Handled = true;
                                parameter.IsChecked = this.StateReader();
                            }
                        }));

            ribbonBehavior.AddControlId(this.Id);
            BehaviorHelper.AddInputBinding(ribbonBehavior, this.InputGesture, command, commandParameter);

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
