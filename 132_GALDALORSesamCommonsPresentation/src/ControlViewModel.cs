using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    /// <summary>
    /// Base class for ribbon bar control models.
    /// </summary>
    public abstract class ControlViewModel : ObservableObject, IControl
    {
        private ICommand command;
        private object commandParameter;
        private ImageSource imageSourceLarge;
        private ImageSource imageSourceSmall;
        private InputGesture inputGesture;
        private string keyTipAccessText;
        private string label;
        private string screenTipDescription;
        private string screenTipFooter;
        private string screenTipHeader;

        /// <summary>
        /// Overrides to create a new instance of the control this view model is used for.
        /// </summary>
        /// <param name="ribbonBehavior">The current ribbon bar behavior.</param>
        public abstract Control CreateControl(RibbonBehavior ribbonBehavior);

        /// <summary>
        /// Called when the control is removed from the ribbon.
        /// </summary>
        /// <param name="ribbonBehavior">The current ribbon behavior.</param>
        public abstract void OnRemoving(RibbonBehavior ribbonBehavior);

        /// <summary>
        /// A null, empty or whitespace id throws, so Id is never blank. Behaviors match tabs and
        /// groups by Id, so ids should be unique within their container.
        /// </summary>
        protected ControlViewModel(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new System.ArgumentNullException("id");
            }

            Id = id;
        }

        /// <summary>
        /// Command associated with the control.
        /// </summary>
        public ICommand Command
        {
            get { return command; }
            // SetValue raises the change notification through the property expression; it is
            // presumed to do so only when the value differs.
            set { SetValue(ref command, value, () => Command); }
        }

        /// <summary>
        /// Parameter to pass to the command.
        /// </summary>
        public object CommandParameter
        {
            get { return commandParameter; }
            set { SetValue(ref commandParameter, value, () => CommandParameter); }
        }

        /// <summary>
        /// Control id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Large image for the control.
        /// </summary>
        public ImageSource ImageSourceLarge
        {
            get { return imageSourceLarge; }
            set { SetValue(ref imageSourceLarge, value, () => ImageSourceLarge); }
        }

        /// <summary>
        /// Small image for the control.
        /// </summary>
        public ImageSource ImageSourceSmall
        {
            get { return imageSourceSmall; }
            set { SetValue(ref imageSourceSmall, value, () => ImageSourceSmall); }
        }

        /// <summary>
        /// Keyboard gesture.
        /// </summary>
        public InputGesture InputGesture
        {
            get { return inputGesture; }
            set { SetValue(ref inputGesture, value, () => InputGesture); }
        }

        /// <summary>
        /// Hot key text.
        /// </summary>
        public string KeyTipAccessText
        {
            get { return keyTipAccessText; }
            set { SetValue(ref keyTipAccessText, value, () => KeyTipAccessText); }
        }

        /// <summary>
        /// Label (text) for the control.
        /// </summary>
        public string Label
        {
            get { return label; }
            set { SetValue(ref label, value, () => Label); }
        }

        /// <summary>
        /// Description for the control.
        /// </summary>
        public string ScreenTipDescription
        {
            get { return screenTipDescription; }
            set { SetValue(ref screenTipDescription, value, () => ScreenTipDescription); }
        }

        /// <summary>
        /// Footer for the control.
        /// </summary>
        public string ScreenTipFooter
        {
            get { return screenTipFooter; }
            set { SetValue(ref screenTipFooter, value, () => ScreenTipFooter); }
        }

        /// <summary>
        /// Header for the control.
        /// </summary>
        public string ScreenTipHeader
        {
            get { return screenTipHeader; }
            set { SetValue(ref screenTipHeader, value, () => ScreenTipHeader); }
        }
    }
}
