/*
 * Hosts the property view for whichever registered view model matches the current selection. Each
 * view model is paired with a user control type through a DataTemplate keyed on the view model's
 * type, so setting DataContext to that view model makes WPF render the paired control. On each
 * SelectionChanged message, the first registered view model that accepts the workspace's selection
 * context becomes the DataContext, or null when none accepts it. Only pairings registered before a
 * selection event are considered for that event.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
/// <summary>
/// Interaction logic for GeneralPanelPropertiesParentControl.xaml
/// </summary>
public partial class GeneralPanelPropertiesParentControl : UserControl, IUserControl
{
   /// <summary>
   /// This is evaluated on every access, so it follows workspace switches; it is null when the
   /// current workspace is not a PluginWorkspace.
   /// </summary>
   private PluginWorkspace workspace => workspaceService?.CurrentWorkspace as PluginWorkspace;

   private readonly IWorkspaceService workspaceService;

   private SelectionContext selectionContext => workspace?.SelectionContext;

   public object ViewModel { get; set; }

   private readonly List<CrossSectionPluginViewModelBase> viewModels = new List<CrossSectionPluginViewModelBase>();

   public GeneralPanelPropertiesParentControl()
   {
      InitializeComponent();
      ServiceContainer.Current.Resolve<IEventAggregator>()?.Subscribe<SelectionChanged>(SelectionChanged);
      this.workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
   }

   public void AddViewAndViewModelPairing(Type userControlType, CrossSectionPluginViewModelBase viewModel)
   {
      viewModel.Dispatcher = Dispatcher;
      Resources.Add(new DataTemplateKey(viewModel.GetType()), new DataTemplate
      {
         DataType = viewModel.GetType(),
         VisualTree = new FrameworkElementFactory(userControlType)
      });
      viewModels.Add(viewModel);
   }

   public void SelectionChanged(SelectionChanged selMessage)
   {
      // When several view models accept the same selection, registration order decides which one
      // is shown.
      var matchingView = viewModels.FirstOrDefault(vm => vm.IsMatchingSelection(selectionContext));
      if (this.DataContext != matchingView)
      {
         this.DataContext = matchingView;
      }
   }

   object IUserControl.Tag => this.Tag;
}
}
