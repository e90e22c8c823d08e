/*
 * Holds the view model tree for the whole ribbon: the backstage, tabs, tab panel items, contextual
 * tab groups and common quick access toolbar items, plus a localizer built from the localization
 * service. The Ribbon control itself is assigned from outside. Both quick access toolbar methods
 * use it, so it must be set before either is called. SaveQuickAccessBarToString returns the string
 * form that LoadQuickAccessToolBarFromString accepts back.
 */
using System.Windows;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Collections.ObjectModel;

    using ActiproSoftware.Windows.Controls.Ribbon.UI;

    using GALDALOR.Sesam.Commons.ApplicationCore;

    public class RibbonViewModel : ViewModelBase
    {
        public RibbonViewModel(ILocalizationService localizationService)
            : base(localizationService)
        {
            this.Backstage = new BackstageViewModel();
            this.Tabs = new ObservableCollection<TabViewModel>();
            this.TabPanelItems = new ObservableCollection<ControlViewModel>();
            this.ContextualTabGroups = new ObservableCollection<ContextualTabGroupViewModel>();
            this.QuickAccessToolBarCommonItems = new ObservableCollection<ControlViewModel>();

            this.Localizer = new RibbonLocalizer(localizationService);
        }

        public BackstageViewModel Backstage { get; private set; }

        public ObservableCollection<ContextualTabGroupViewModel> ContextualTabGroups { get; private set; }

        public ActiproSoftware.Windows.Controls.Ribbon.Ribbon Ribbon { get; set; }

        public RibbonLocalizer Localizer { get; private set; }

        public ObservableCollection<ControlViewModel> TabPanelItems { get; private set; }

        public ObservableCollection<TabViewModel> Tabs { get; private set; }

        public ObservableCollection<ControlViewModel> QuickAccessToolBarCommonItems { get; private set; }

        public void LoadQuickAccessToolBarFromString(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                // When there is no saved layout, the toolbar is filled with copies of the ribbon's
                // common items. Copies are used because a WPF element can have only one parent.
                foreach (UIElement element in Ribbon.QuickAccessToolBarCommonItems)
                {
                    var clone = CloneService.CreateClone(element);
                    Ribbon.QuickAccessToolBarItems.Add(clone as UIElement);
                }

                return;
            }
            
            Ribbon.DeserializeQuickAccessToolBarItems(s);
        }

        public string SaveQuickAccessBarToString()
        {
            return Ribbon.SerializeQuickAccessToolBarItems();
        }
    }
}
