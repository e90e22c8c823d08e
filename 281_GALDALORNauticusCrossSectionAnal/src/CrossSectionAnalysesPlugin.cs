/*
 * Registers the cross-section analyses dialog commands with the host, unless the plugin runs
 * silent, and supplies no GUI pieces of its own, since every view, ribbon and entry property
 * returns null. Initialize resolves the event aggregator and the run-analyses command provider
 * from the global service container and passes them to each command's static registration. Name,
 * AssemblyName and FullTypeName identify the plugin to its host.
 */
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.RuleInprocService.Commands.RelativeDisplacements;
using GALDALOR.Commons.Plugin.Container.Commands;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin
{
	public class CrossSectionAnalysesPlugin : IPluginComponent, IWinMDIGuiProvider
	{
		public void Initialize(IContainerFacade container)
		{
			var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

			// In silent mode no command binding is registered, so none of the dialogs below can be
			// opened through these commands.
			if (!PluginServiceConfig.RunSilent)
			{
				OpenCrossSectionAnalysesDialog.RegisterGlobalCommandBinding(
					eventAggregator,
					ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>());

				OpenGlobalModelCrossSectionAnalysesDialog.RegisterGlobalCommandBinding(
					eventAggregator,
					ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>());

				OpenIterateEPPDialogCommand.RegisterGlobalCommandBinding(
					eventAggregator,
					ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>());


				// The registered lambda is a factory taking an id and cs; it captures the event
				// aggregator resolved above and builds a new dialog each time it is invoked.
				OpenEditRelativeDisplacementsDialogCommand.RegisterCommand((id, cs) =>
					new OpenEditRelativeDisplacementsDialog(id, cs, eventAggregator));
			}
		}

		public void InitializeSession()
		{
		}

		public string Name
		{
			get { return "CrossSectionAnalyses"; }
		}

		public string AssemblyName
		{
			get { return GetType().Assembly.Location; }
		}

		public string FullTypeName
		{
			get { return GetType().FullName; }
		}

		/// <summary>
		/// Each GUI provider slot from here down returns null.
		/// </summary>
		public IUserControl RibbonControl => null;

		public IUserControl MainView => null;

		public IList<IUserControl> PropertyTabs => null;

		public IList<IControlEntry> PropertyControlEntries => null;

		public IUserControl EditView => null;

		public IList<IControlEntry> EditViewEntries => null;

		public IList<IUserControl> OutputPaneTabs => null;

		public IList<IControlEntry> OptionsControlEntries => null;
	}
}
