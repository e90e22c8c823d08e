using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Commands;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.UserControls;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The surface geometry plugin: the 3D view of the workspace's geometry (its main view, with the camera and
    /// selection commands bound to it and the geometry commands), the property grids of the selected surfaces, points, curves and faces, and the import of SOLDEMEX macro files offered to
    /// the import provider.
    /// </summary>
    public class SurfaceGeometryPlugin : IPluginComponent, IWinMDIGuiProvider, IContractClient
    {
        public string Name => "SurfaceGeometryPlugin";

        public string AssemblyName => GetType().Assembly.Location;

        public string FullTypeName => GetType().FullName;

        private IUserControl mainView;

        /// <summary>
        /// The 3D view; its data context is the view model <see cref="View3D"/>.
        /// </summary>
        public View3DControl MainView => mainView as View3DControl;

        IUserControl IWinMDIGuiProvider.MainView => mainView;

        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs => null;

        public IUserControl RibbonControl => null;

        public IUserControl EditView => null;

        public IList<IControlEntry> EditViewEntries { get; private set; }

        public IList<IControlEntry> OptionsControlEntries => null;

        public IList<IUserControl> OutputPaneTabs => null;

        /// <summary>
        /// Makes the geometry model known to scripts.
        /// </summary>
        public void Initialize(IContainerFacade container)
        {
            PropertyControlEntries = new List<IControlEntry>();
            EditViewEntries = new List<IControlEntry>();

            var scripting = container.Resolve<IScriptingService>();
            scripting.AddKnownType(typeof(GeometryPartConcept));
            scripting.AddKnownType(typeof(CurveConcept));
            scripting.AddKnownType(typeof(SurfaceConcept));
        }

        /// <summary>
        /// Builds the 3D view of the session: its view model with the geometry commands, and binds the camera and
        /// selection commands to it.
        /// </summary>
        public void InitializeSession()
        {
            var container = ServiceContainer.Current;
            var workspaceService = container.Resolve<IWorkspaceService>();
            var cuttingPlanesService = container.Resolve<ICuttingPlanesService>();
            var eventAggregator = container.Resolve<IEventAggregator>();
            var view = new View3D(container.Resolve<IGraphicsFactory>(), eventAggregator, workspaceService,
                container.Resolve<IDispatcherService>(), cuttingPlanesService, container.Resolve<IPreferencesService>())
            {
                Commands = new SurfaceGeometryCommands(workspaceService, cuttingPlanesService, container.Resolve<IDialogService>(), eventAggregator)
            };
            mainView = new View3DControl { DataContext = view };
            view.Commands.ViewControl = MainView;
            CameraRoutedCommands.BindVisualizationCommands(MainView);
            SelectionRoutedCommands.BindVisualizationCommands(MainView, view);
            PropertyControlEntries.Add(new ControlEntry(typeof(SurfaceConceptBase), new SurfaceConceptBaseProperties(new SurfaceConceptBasePropertiesViewModel())));
            // a picked point or curve is its concept; a face picked in face mode is its mesh model
            PropertyControlEntries.Add(new ControlEntry(typeof(IPointConcept), new PointProperties()));
            PropertyControlEntries.Add(new ControlEntry(typeof(ICurveConcept), new CurveProperties()));
            PropertyControlEntries.Add(new ControlEntry(typeof(MeshGeometryModel), new FaceProperties()));
        }

        public bool CanOffer(string contractName)
        {
            return contractName == "Import";
        }

        public void MakeOffer(IContractProvider contractProvider)
        {
            contractProvider.AddContract(new ImportSoldemexEntry());
        }

        /// <summary>
        /// Imports a SOLDEMEX macro file (its curves, points, planes and surfaces, and its frame table) into a
        /// geometry part.
        /// </summary>
        public class ImportSoldemexEntry : IImportEntryConcept
        {
            public string Name => "SOLDEMEX";

            public string LogServiceCategory => "SOLDEMEX import";

            public string FileMask => "*.tgf";

            public bool GeometryOnly => true;

            public IEnumerable<ImportType> SupportedImportTypes => new[] { ImportType.GlobalModel, ImportType.Resources };

            public Task<bool> Import(string fileNamePath, object geometryPartConceptModel)
            {
                return Task.FromResult(geometryPartConceptModel is GeometryPartConcept part && ReadSoldemexFileCommands.ReadSoldemexFile(fileNamePath, part));
            }
        }
    }
}
