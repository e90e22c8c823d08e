/*
 * Configures a ribbon ComboBox whose data comes from an outside object rather than from this view
 * model. The path strings, converter and source object are handed to ComboBoxBehavior attached
 * properties, and this class only copies settings into the control. As with the other control view
 * models, CreateControl registers the id and an input binding with the ribbon behavior, and
 * OnRemoving releases both.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

    using ComboBox = ActiproSoftware.Windows.Controls.Ribbon.Controls.ComboBox;

    public class ComboBoxViewModel : ControlViewModel
    {
        #region Constructors and Destructors

        public ComboBoxViewModel(string id)
            : base(id)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Becomes the control's DataContext and is also given to ComboBoxBehavior as its data
        /// context source.
        /// </summary>
        public object DataContext { get; set; }

        public string SelectedItemPath { get; set; }

        public string ItemsSourcePath { get; set; }

        public IValueConverter ItemConverter { get; set; }

        public DataTemplate ItemTemplate { get; set; }
        
        /// <summary>
        /// Left at zero unless set, and zero imposes no minimum width.
        /// </summary>
        public double MinWidth { get; set; }
        #endregion
        
        #region Public Methods and Operators

        public override Control CreateControl(RibbonBehavior ribbonBehavior)
        {
            // DataContext is the external source, not this view model, so the Id binding below
            // names this view model as its source.
            var control = new ComboBox
                              {
                                  DataContext = this.DataContext, 
                                  MinWidth = this.MinWidth, 
                                  ItemTemplate = this.ItemTemplate, 
                                  ScreenTipHeader = this.ScreenTipHeader, 
                                  ScreenTipDescription = this.ScreenTipDescription
                              };

            // The initializer values above are copied once, not bound. Changing MinWidth,
            // ItemTemplate or the screen tip texts after CreateControl therefore leaves an
            // existing control unchanged.
            control.SetBinding(ControlBase.IdProperty, new Binding("Id") { Source = this });
            ComboBoxBehavior.SetDataContextSource(control, this.DataContext);
            ComboBoxBehavior.SetItemConverter(control, this.ItemConverter);
            ComboBoxBehavior.SetItemsSourcePath(control, this.ItemsSourcePath);
            ComboBoxBehavior.SetSelectedItemPath(control, this.SelectedItemPath);

            ribbonBehavior.AddControlId(this.Id);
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
