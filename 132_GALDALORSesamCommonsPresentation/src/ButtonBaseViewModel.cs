/*
 * Abstract base for the button-like view models that adds an InputGestureText string to the
 * control view model; several subclasses bind their control's InputGestureText to it by name.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Linq.Expressions;

    public abstract class ButtonBaseViewModel : ControlViewModel
    {
        #region Fields

        private string inputGestureText;

        #endregion

        #region Constructors and Destructors

        protected ButtonBaseViewModel(string id)
            : base(id)
        {
        }

        #endregion

        #region Public Properties

        public string InputGestureText
        {
            get
            {
                return this.inputGestureText;
            }

            set
            {
                this.SetValue(ref this.inputGestureText, value, () => this.InputGestureText);
            }
        }

        #endregion
    }
}
