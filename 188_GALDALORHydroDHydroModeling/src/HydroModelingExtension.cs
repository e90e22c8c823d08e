/*
 * Registers the HydroD model types with the scripting layer when this extension is composed
 * through MEF. The importing constructor passes the scripting service and script builder to
 * ConceptExtension. Then, guarded by a process-wide static flag, it registers a factory for each
 * model type and adds the Environment, HydroModeling and Analysis namespaces to the scripting
 * service.
 */
using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using IScriptingService = GALDALOR.Commons.ModelCore.IScriptingService;
using System.ComponentModel.Composition;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>
	/// Exported as IExtension so a MEF container can discover it; the importing constructor
	/// receives its three services from that container's exports.
	/// </summary>
	[Export(typeof(IExtension))]
	public class HydroModelingExtension : ConceptExtension
	{
		/// <summary>
		/// Static, so it is shared by every instance in the process; it lets the registrations
		/// below run only for the first instance constructed.
		/// </summary>
		private static bool isInitialized;

		[ImportingConstructor]
		public HydroModelingExtension([Import] IScriptBuilder scriptBuilder,
			[Import] IScriptingService scriptingService, [Import] IWorkspaceService workspaceService)
			: base(scriptingService, scriptBuilder)
		{
			// Later instances still hand the services to the base constructor, but they return
			// before this point, so the registration list is not replayed.
			if (isInitialized)
			{
				return;
			}

			isInitialized = true;
			// Each call gives the base class a factory for the type; most of these lambdas ignore
			// their argument and return a new default instance.
			RegisterType<HeelAngleInterval>(x => new HeelAngleInterval());
			RegisterType<AngleInterval>(x => new AngleInterval());
			RegisterType<LengthInterval>(x => new LengthInterval());
			RegisterType<FrequencyInterval>(x => new FrequencyInterval());
			RegisterType<TimeInterval>(x => new TimeInterval());
			RegisterType<CurrentProfileItem>(x => new CurrentProfileItem());
			RegisterType<CustomHeightCoefficientItem>(x => new CustomHeightCoefficientItem());
			RegisterType<RegularWaveFrequencyPeriodItem>(x => new RegularWaveFrequencyPeriodItem());
			RegisterType<RegularWaveLengthItem>(x => new RegularWaveLengthItem());
			RegisterType<MorisonSectionProperties>(x => new MorisonSectionProperties());

			RegisterType<Compartment>(x => new Compartment());
			RegisterType<CompartmentContent>(x => new CompartmentContent());
			RegisterType<CompartmentGroup>(x => new CompartmentGroup());
			RegisterType<Damage>(x => new Damage());
			RegisterType<ShapeCoefficientItem>(x => new ShapeCoefficientItem());
			RegisterType<LoadCrossSectionsInterval>(x => new LoadCrossSectionsInterval());
			RegisterType<StripInterval>(x => new StripInterval());
			RegisterType<FillingFractionInterval>(x => new FillingFractionInterval());
			RegisterType<WaterlineZInterval>(x => new WaterlineZInterval());
			
			RegisterType<PointMass>(x => new PointMass());
			RegisterType<OffbodyPoint>(x => new OffbodyPoint());
			RegisterType<WaveHeightFunctionItem>(x => new WaveHeightFunctionItem());
			RegisterType<SpectrumItem>(x => new SpectrumItem());
			RegisterType<MassMatrixTable>(x => new MassMatrixTable());
			RegisterType<GZCurveItem>(x => new GZCurveItem());
			RegisterType<BilgeItem>(x => new BilgeItem());
			RegisterType<PressurePanel>(x => new PressurePanel());
			RegisterType<MultiBodyModel>(x => new MultiBodyModel());
			RegisterType<Body>(x => new Body());
			RegisterType<DipoleElement>(x => new DipoleElement());
			RegisterType<SetInfo>(x => new SetInfo(x.Name, x.Number));
			RegisterType<SetInfo>(x => new SetInfo());
			RegisterType<SectionPoint>(x => new SectionPoint());
			RegisterType<PatchTypeInfo>(x => new PatchTypeInfo());
			RegisterType<PatchMeshInfo>(x => new PatchMeshInfo());
			RegisterType<MeshSetting>(x => new MeshSetting());
			RegisterType<FreeSurfaceDampingItem>(x => new FreeSurfaceDampingItem());
			RegisterType<BodyMotionPoint>(x => new BodyMotionPoint());
			RegisterType<CorrespondenceItem>(x => new CorrespondenceItem());

			string[] namespaceNames = {
				"GALDALOR.HydroD.Environment",
				"GALDALOR.HydroD.HydroModeling",
				"GALDALOR.HydroD.Analysis"
			};

			// Each name is handed to the scripting service as written, and like the type
			// registrations this happens only once per process.
			foreach (string namespaceName in namespaceNames)
			{
				scriptingService.AddNamespace(namespaceName);
			}
		}
	}
}
