/*
 * Connects the transverse bulkhead features to the host application: a ribbon, property-grid
 * editors mapped to model types, a scripting object and a serializer for the part. Initialize
 * builds the property editors only when the plugin is not running silently, so in silent mode
 * PropertyControlEntries and PropertyTabs stay unset. The scripting object and the serializer are
 * registered in both modes. The ribbon's command object is created on first access and reused
 * afterwards.
 */
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.UserControls;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.ViewModels;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin
{
	public class TransverseBulkheadPlugin : IPluginComponent, IWinMDIGuiProvider, ICanPaste
	{
		/// <summary>
		/// Created on the first RibbonControl access and reused, so every ribbon instance shares
		/// the same commands.
		/// </summary>
		private TransverseBulkheadCommands _transverseBulkheadCommands;

		public string Name
		{
			get { return "TransverseBulkheadPlugin"; }
		}

		public string FullTypeName
		{
			get { return GetType().FullName; }
		}

		public string AssemblyName
		{
			get { return GetType().Assembly.Location; }
		}

		public IUserControl RibbonControl
		{
			get
			{
				// On first access, the shared cross-section command instance is also created if
				// nothing has set it yet.
				if (_transverseBulkheadCommands == null)
				{
					_transverseBulkheadCommands = new TransverseBulkheadCommands();
					if (CrossSectionCommands.Current == null)
					{
						CrossSectionCommands.Current = new CrossSectionCommands();
					}
				}
				// Each access builds a new ribbon control around the same commands object.
				return new TransverseBulkheadRibbon(_transverseBulkheadCommands);
			}
		}

		public IList<IControlEntry> PropertyControlEntries { get; private set; }

		public IList<IUserControl> PropertyTabs { get; private set; }

		public IUserControl MainView
		{
			get { return null; }
		}

		public IUserControl EditView
		{
			get { return null; }
		}

		public IList<IControlEntry> EditViewEntries
		{
			get { return null; }
		}

		public IList<IControlEntry> OptionsControlEntries
		{
			get { return null; }
		}

		public IList<IUserControl> OutputPaneTabs { get; private set; }

		public void Initialize(IContainerFacade container)
		{
			OutputPaneTabs = null;
			if (!PluginServiceConfig.RunSilent)
			{
				// One parent control is shared by every panel-like type registered below, each
				// view type being paired with the view model that fills it.
				var sharedParentViewControl = new GenericParentViewControl();
				sharedParentViewControl.AddViewAndViewModelPairing(typeof(GeneralPanelProperties), new LongitudinalGeneralPanelPropertiesViewModel());
				sharedParentViewControl.AddViewAndViewModelPairing(typeof(PanelProperties), new GirderStringerPropertiesViewModel());
				sharedParentViewControl.AddViewAndViewModelPairing(typeof(GeneralPanelProperties), new GeneralPlateSeamPropertiesView());

				// The bulkhead part gets its own properties panel with its own view model; every
				// other entry points to the shared parent control.
				PropertyControlEntries = new List<IControlEntry>
				{
					new ControlEntry(typeof(TransverseBulkheadPart), new TransverseBulkheadPartPanelProperties{DataContext=new TransverseBulkheadPropertiesViewModel()}),
					new ControlEntry(typeof (InnerBottomSide3D), sharedParentViewControl),
					new ControlEntry(typeof (InnerBottomHopper3D), sharedParentViewControl),
					new ControlEntry(typeof (OuterShell3D), sharedParentViewControl),
					new ControlEntry(typeof (TopDeck3D), sharedParentViewControl),
					new ControlEntry(typeof (TopWingTank3D), sharedParentViewControl),
					new ControlEntry(typeof (LongGirder3D), sharedParentViewControl),
					new ControlEntry(typeof (Stringer3D), sharedParentViewControl),
					new ControlEntry(typeof (VerticallyCorrugatedLongitudinalBulkhead3D), sharedParentViewControl),
					new ControlEntry(typeof (VerticallyCorrugatedTransverseBulkhead3D), sharedParentViewControl),
					new ControlEntry(typeof (PlaneTransverseBulkhead3D), sharedParentViewControl),
					new ControlEntry(typeof (PlaneLongitudinalBulkhead3D), sharedParentViewControl),
					new ControlEntry(typeof (Deck3D), sharedParentViewControl),
					new ControlEntry(typeof (GeneralPanel), sharedParentViewControl),
					new ControlEntry(typeof (GeneralPanelTransformed), sharedParentViewControl),
					new ControlEntry(typeof (GeneralPanel3D), sharedParentViewControl),
					new ControlEntry(typeof (UVNode), sharedParentViewControl),
					new ControlEntry(typeof (UVSegment), sharedParentViewControl),
					new ControlEntry(typeof (GeneralLimitPanel3D), sharedParentViewControl),
					new ControlEntry(typeof (GeneralLimitPanel3D), sharedParentViewControl),
					new ControlEntry(typeof (GeneralPanel3DTransformed), sharedParentViewControl),
					new ControlEntry(typeof (GeneralLimitPanel3DTransformed), sharedParentViewControl),
					new ControlEntry(typeof (GirderStringer3D), sharedParentViewControl),
					new ControlEntry(typeof (GirderStringerWebPanel), sharedParentViewControl),
					new ControlEntry(typeof (GirderStringerFlangePanel), sharedParentViewControl),
					new ControlEntry(typeof (PlateSeam), sharedParentViewControl)
				};

				// An empty list means the plugin adds no extra property tabs.
				PropertyTabs = new List<IUserControl>();
			}
			// Scripting and serializer registration happen even in silent mode, outside the UI
			// check above.
			container.Resolve<IScriptingService>().AddGlobalObject(new TransverseBulkheadScriptCommands());


			// Lets saved bulkhead parts be written and read back through the concept serialization
			// service.
			container.Resolve<IConceptCategorySerializationService>()
				.RegisterSerializer(typeof (TransverseBulkheadPart), new TransverseBulkheadPartSerializer());
		}

		public void InitializeSession()
		{
			
		}

		/// <summary>
		/// Decided entirely by the part type's static check on the clipboard text.
		/// </summary>
		public bool CanPaste(string cliptext)
		{
			return TransverseBulkheadPart.CanPaste(cliptext);
		}
	}
}
