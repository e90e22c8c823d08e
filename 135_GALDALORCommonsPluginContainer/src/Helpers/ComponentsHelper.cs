/*
 * Loads the plugin configuration and components, and moves plugin ribbons, application menus and
 * tool windows into the host's main window. LoadCommonComponents has to run first, because it
 * stores the opened config in the static PluginServiceConfig.Config that LoadComponents,
 * LoadComponentsAsync and InitializeComponents all read. Each helper resolves the plugin service
 * from ServiceContainer.Current and casts it to PluginService. The lookup helpers return null when
 * that cast or the category gives null. Ribbon merging takes tabs, groups and menus out of a
 * plugin ribbon and puts them into the main one, first pointing their DataContext at the plugin
 * ribbon's context.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    public class ComponentsHelper
    {
        /// <summary>
        /// Runs the load in order: common components and config first, then the other components
        /// are updated and initialized, and only then is the workspace flagged as loaded.
        /// </summary>
        public static void LoadComponents()
        {
            ComponentsHelper.LoadCommonComponents();

            var typeDictionary = PluginServiceConfig.Config.TypeDictionary;
            PluginServiceConfig.Config.UpdateComponents(typeDictionary);
            InitializeComponents();
            PluginWorkspace.SetComponentsLoaded();
        }

        public static void LoadCommonComponents()
        {
            PluginService pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            PluginServiceConfig config = pluginService.OpenConfig();
            // Every later step reads the config through this static property, so it is set before
            // anything else uses it.
            PluginServiceConfig.Config = config;

            IPluginStorageService pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            // Storage adapters and roots are set when the config requires the storage service, or
            // when both the service and a storage section exist. Otherwise the storage settings
            // stay untouched.
            if (PluginServiceConfig.RequireStorageService || (pluginStorageService != null && config.StorageServiceConfig != null))
            {
                pluginStorageService.SetAdapters(config.StorageServiceConfig.ClientAdapter, config.StorageServiceConfig.ServerAdapter);
                pluginStorageService.ClientRoot = config.StorageServiceConfig.ClientRoot;
                pluginStorageService.ServerRoot = config.StorageServiceConfig.ServerRoot;
            }

            config.UpdateCommonComponents(config.TypeDictionary);

        }

        /// <summary>
        /// Runs only the component update, on a thread-pool thread, and always returns 0. Unlike
        /// LoadComponents it does not initialize components or flag the workspace as loaded, and
        /// Config must already be set.
        /// </summary>
        public static Task<int> LoadComponentsAsync()
        {
            return Task.Run(() =>
            {
                var typeDictionary = PluginServiceConfig.Config.TypeDictionary;
                PluginServiceConfig.Config.UpdateComponents(typeDictionary);
                return 0;
            });
        }

        public static void InitializeComponents()
        {
            var typeDictionary = PluginServiceConfig.Config.TypeDictionary;
            PluginServiceConfig.Config.InitializeComponents(typeDictionary);
        }

        /// <summary>
        /// Only the application menu of each common-category ribbon is merged, not its tabs. Each
        /// merge replaces the main ribbon's menu, so the last provider that has a menu wins.
        /// </summary>
        public static void UpdateCommonCategoryGui(Ribbon mainRibbon)
        {
            var commonCategory = (ServiceContainer.Current.Resolve<IPluginService>() as PluginService)?.CommonCategory;
            if (commonCategory is null)
                return;

            // Workbenches
            foreach (var componentTypeEntry in commonCategory.ComponentTypes)
            {
                if (componentTypeEntry.Component is IWinMDIGuiProvider guiProvider)
                {
                    if (guiProvider.RibbonControl is UserControl control)
                    {
                        Ribbon ribbonToAdd = (Ribbon)control.Content;
						MergeRibbonApplicationMenu(mainRibbon, ribbonToAdd);
					}
                }
            }
        }

        public static void ConnectContractProvidersToClinets()
        {
            var category = (ServiceContainer.Current.Resolve<IPluginService>() as PluginService)?.CurrentCategory;
            if (category is null)
                return;

            foreach (var contractProvider in category.GetContractProviders())
            {
                contractProvider.ClearContracts();
                foreach (IContractClient contractClient in category.GetContractClients())
                {
                    foreach (string contractName in contractProvider.ContractNames)
                    {
                        // A client is offered the provider once for each contract name it accepts,
                        // so a client that accepts two of the provider's names gets MakeOffer
                        // twice.
                        if (contractClient.CanOffer(contractName))
                            contractClient.MakeOffer(contractProvider);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the resolved service is not a PluginService or there is no current
        /// category. GetEditView below follows the same rule.
        /// </summary>
        public static IUserControl GetPropertyControl(Type type)
        {
            return (ServiceContainer.Current.Resolve<IPluginService>() as PluginService)?.CurrentCategory?.GetPropertyControl(type);
        }

        public static IUserControl GetEditView(Type type)
        {
            return (ServiceContainer.Current.Resolve<IPluginService>() as PluginService)?.CurrentCategory?.GetEditView(type);
        }

        public static void CollapseRibbons(Ribbon mainRibbon)
        {
            mainRibbon.Tabs.Clear();
            mainRibbon.Tabs.Add(new Tab() { Id = "HomeTab", Label = "Home" });
        }

        /// <summary>
        /// Moves every tab of ribbonToAdd into mainRibbon. A tab that matches an existing tab's
        /// label is joined to it, and groups whose Id is already present are skipped.
        /// </summary>
        public static void MergeRibbon(Ribbon mainRibbon, Ribbon ribbonToAdd)
        {
            // Bind actions to main ribbon
            var ribbonControls = from t in ribbonToAdd.Tabs
                                from g in t.Items
                                from c in ((ItemsControl)g).Items.OfType<FrameworkElement>()
                                select c;

            // Controls are given the source ribbon's DataContext before they move, so their
            // bindings keep resolving against it. Popup items get the same. Each group is cast to
            // ItemsControl, which throws if a group is not one.
            foreach (var ribbonControl in ribbonControls)
            {
                ribbonControl.DataContext = ribbonToAdd.DataContext;
                if (ribbonControl is PopupButtonBase popupButton && popupButton.PopupContent is ItemsControl)
                {
                    foreach (var ribbonControlItem in ((ItemsControl)popupButton.PopupContent).Items.OfType<FrameworkElement>())
                    {
                        ribbonControlItem.DataContext = ribbonToAdd.DataContext;
                    }
                }
            }

            var ribbonTabs = ribbonToAdd.Tabs.ToList();
            // The tabs are copied to a list and then detached from the source ribbon, since a WPF
            // element can have only one logical parent.
            ribbonToAdd.Tabs.Clear();
            foreach (var tab in ribbonTabs)
            {
                //Skip nameDepotTab if there is no multiuser support
                if (PluginStorageService.IsMultiUserEnabled || tab.Name != "nameDepotTab")
                {
                    //Merge all ribbonTabs with same label to one
                    var existingTab = mainRibbon.Tabs[tab.Label];
                    if (existingTab is null)
                    {
                        mainRibbon.Tabs.Add(tab); // Add new tab to ribbon
                    }
                    else
                    {
                        existingTab.Visibility = System.Windows.Visibility.Visible;
                        // Add all groups in ribbonTab that are NOT already in existing tab.
                        var newGroups = tab.Items.Where(g => existingTab.Items.All(eg => eg.Id != g.Id)).ToList();
                        // Groups whose Id is already present are cleared from the source tab but
                        // not added, so they are dropped. For example, existing Ids A and B plus
                        // incoming B and C give A, B, C.
                        tab.Items.Clear();
                        existingTab.Items.AddRange(newGroups);
                    }
                }
            }

            // Set tabs not having any groups to "Collapsed"
            foreach (Tab tab in mainRibbon.Tabs)
            {
                // This covers all main tabs, including the Home tab from CollapseRibbons, so any
                // tab still without groups is hidden.
                if (tab.Items.Count() == 0)
                {
                    tab.Visibility = Visibility.Collapsed;
                }
            }
        }

        public static void MergeRibbonApplicationMenu(Ribbon mainRibbon, Ribbon addRibbon)
        {
            // This is a hard cast, so a menu of another type throws. A missing menu makes the
            // method do nothing.
            ApplicationMenu applicationMenu = (ApplicationMenu)addRibbon.ApplicationMenu;
            if (applicationMenu != null)
            {
                applicationMenu.DataContext = addRibbon.DataContext;
                // The menu is detached from its source ribbon before it is assigned, because it
                // cannot have two parents.
                addRibbon.ApplicationMenu = null;
                mainRibbon.ApplicationMenu = applicationMenu;
            }
        }
        public static ToolWindow GetToolWindowByName(DockSite mainDockSite, string toolWindowName)
        {
            if (mainDockSite == null)
            {
                throw new ArgumentNullException(nameof(mainDockSite));
            }
            if (string.IsNullOrWhiteSpace(toolWindowName))
            {
                throw new ArgumentException(nameof(toolWindowName));
            }

            // SingleOrDefault throws InvalidOperationException when more than one tool window has
            // this name.
            var toolWindow = mainDockSite.ToolWindows.SingleOrDefault(a => a.Name == toolWindowName);

            if (toolWindow == null)
            {
                // A missing window is created for the dock site but is not opened or docked here.
                toolWindow = new ToolWindow(mainDockSite)
                {
                    Name = toolWindowName,
                    Title = toolWindowName,
                    CanSerialize = false, //For now, don't add ReportViewer  to be serialized
                    CanBecomeDocument = false
                };
            }

            if (string.IsNullOrEmpty(toolWindow.Title))
            {
                toolWindow.Title = toolWindow.Name;
            }

            return toolWindow;
        }

        /// <summary>
        /// Returns null when the window's parent container is not a ToolWindowContainer or when
        /// there is none.
        /// </summary>
        public static ToolWindowContainer TryGetToolWindowContainer(ToolWindow aToolWindow)
        {
            return aToolWindow.ParentContainer as ToolWindowContainer;
        }
    }
}
