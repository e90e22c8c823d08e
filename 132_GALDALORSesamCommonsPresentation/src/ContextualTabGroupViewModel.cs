/*
 * Models a contextual tab group: a label, a Color and an IsActive flag, plus the TabViewModel
 * children held in Tabs. CreateControl binds the ContextualTabGroup control to those properties,
 * attaches a ContextualTabGroupBehavior that gets the ribbon behavior, and registers the id. It
 * does not turn the tabs into controls. OnRemoving releases the id and passes the call down to
 * every tab, and each tab releases its groups in turn.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

    public class ContextualTabGroupViewModel : ItemsControlViewModel
    {
        #region Fields

        private Color color;

        private bool isActive;

        #endregion

        #region Constructors and Destructors

        public ContextualTabGroupViewModel(string id)
            : base(id)
        {
            this.Tabs = new ObservableCollection<TabViewModel>();
        }

        #endregion

        #region Public Properties

        public Color Color
        {
            get
            {
                return this.color;
            }

            set
            {
                this.SetValue(ref this.color, value, () => this.Color);
            }
        }

        public bool IsActive
        {
            get
            {
                return this.isActive;
            }

            set
            {
                this.SetValue(ref this.isActive, value, () => this.IsActive);
            }
        }

        public ObservableCollection<TabViewModel> Tabs { get; private set; }

        #endregion

        #region Public Methods and Operators

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            var control = new ContextualTabGroup();

            // These bindings are set before DataContext is assigned. WPF resolves path bindings
            // once DataContext arrives, so the order of these steps does not matter to them.
            control.SetBinding(ItemsControlBase.IdProperty, new Binding("Id"));
            control.SetBinding(ItemsControlBase.LabelProperty, new Binding("Label"));
            control.SetBinding(ContextualTabGroup.ColorProperty, new Binding("Color"));
            control.SetBinding(ContextualTabGroup.IsActiveProperty, new Binding("IsActive"));

            Interaction.GetBehaviors(control).Add(new ContextualTabGroupBehavior(ribbonBehavior));
            control.DataContext = this;

            ribbonBehavior.AddControlId(this.Id);

            return control;
        }

        public override void OnRemoving(RibbonBehavior ribbonBehavior)
        {
            ribbonBehavior.RemoveControlId(this.Id);

            // This cascade is what clears the ids of the tabs, and through them the ids of their
            // groups and items, when the whole group is removed.
            foreach (var tabViewModel in this.Tabs)
            {
                tabViewModel.OnRemoving(ribbonBehavior);
            }
        }

        #endregion
    }
}
