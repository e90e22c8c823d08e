/*
 * Describes one backstage tab as bindable data and turns it into a ribbon BackstageTab control on
 * demand. Header and Content are stored through the inherited SetValue helper, and CreateControl
 * binds the control to them by path. The id that CreateControl registers with the ribbon behavior
 * is released again in OnRemoving, so the two calls must be made as a pair.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Linq.Expressions;
    using System.Windows.Controls;
    using System.Windows.Data;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;

    public class BackstageTabViewModel : ControlViewModel
    {
        #region Fields

        private object content;
        private string header;

        #endregion

        #region Constructors and Destructors

        public BackstageTabViewModel(string id)
            : base(id)
        {
        }

        #endregion

        #region Public Properties

        public object Content
        {
            get
            {
                return this.content;
            }

            set
            {
                this.SetValue(ref this.content, value, () => this.Content);
            }
        }

        public string Header
        {
            get
            {
                return this.header;
            }

            set
            {
                this.SetValue(ref this.header, value, () => this.Header);
            }
        }

        #endregion

        #region Public Methods and Operators

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            // Setting DataContext to this view model lets the path-only bindings below, such as
            // "Header", resolve against its properties.
            var control = new BackstageTab { DataContext = this };
            control.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Header"));
            control.SetBinding(BackstageTab.KeyTipAccessTextProperty, new Binding("KeyTipAccessText"));
            control.SetBinding(ContentControl.ContentProperty, new Binding("Content"));
            ribbonBehavior.AddControlId(this.Id);
            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            // Releases the id that CreateControl registered.
            ribbonBehavior.RemoveControlId(this.Id);
        }

        #endregion
    }
}
