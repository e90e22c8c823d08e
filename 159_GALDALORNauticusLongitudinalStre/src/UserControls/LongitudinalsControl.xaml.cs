/*
 * Acts as a content host that swaps in the edit view matching the current selection whenever a
 * selection of longitudinals is published on the event aggregator. It subscribes in its
 * constructor. On each SelectionChanged it asks the plugin service's current category for the edit
 * view of the selection's type, passes the selection to that view's model and shows the view. The
 * type is kept in the view's Tag, so a repeated selection of the same type keeps the existing
 * view. When no category or view is available, an empty control is shown instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for LongitudinalsControl.xaml
    /// </summary>
    public partial class LongitudinalsControl : UserControl, IUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with an empty handler so the event is never null when raised.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// Initializes a new instance of the <see cref="LongitudinalsControl"/> class.
        /// </summary>
        public LongitudinalsControl()
        {
            InitializeComponent();
            // Binds the XAML to this control itself.
            DataContext = this;

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The null-conditional call lets the control work without an aggregator, but it then
            // never switches views.
            eventAggregator?.Subscribe<SelectionChanged>(SelectionChanged);
        }

        /// <summary>
        /// Gets or sets the active control.
        /// </summary>
        /// <value>
        /// The active control.
        /// </value>
        public UserControl ActiveControl { get; set; }

        /// <summary>
        /// Shows the edit view that matches the selected longitudinals.
        /// </summary>
        /// <param name="selectionChanged"></param>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            // Selections of any other item kind leave the current content as it is.
            if (selectionChanged.Item is not Longitudinals) return;

            if (ServiceContainer.Current.Resolve<IPluginService>() is PluginService { CurrentCategory: not null } pluginService)
            {
                Type selectionType = SelectionHelper.GetTypeInSelection(((PluginWorkspace)pluginService.Workspace)?.SelectionContext);

                // The view is rebuilt only when the shown content is not a UserControl, has no
                // Tag, or was tagged with a different selection type. If the type matches, the
                // existing view stays and the new selection is not forwarded to it.
                if (Content is not UserControl usc || usc.Tag == null || (Type)usc.Tag != selectionType)
                {
                    if (pluginService.CurrentCategory.GetEditView(selectionType) is UserControl control)
                    {
                        (control.DataContext as IEditSelectedViewModel)?.SelectionChanged(selectionChanged);
                        // Records the selection type this view was built for, for the comparison
                        // above.
                        control.Tag = selectionType;
                        Content = control;
                    }
                    else
                    {
                        SetContentNull();
                    }
                }
            }
            else
            {
                SetContentNull();
            }
        }
        private void SetContentNull()
        {
            // Shows the shared empty control in place of the previous view.
            Content = StdCtrls.EmptyControl();
        }

        /// <summary>
        /// Explicit IUserControl member that returns the same Tag as the WPF property.
        /// </summary>
        Object IUserControl.Tag => base.Tag;

    }
}
