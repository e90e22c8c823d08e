/*
 * Keeps a per-instance table of data mappers keyed by full type name and a table of finders keyed
 * by interface name. Each mapper reads and writes through a data-set holder that wraps one
 * IDataAccess. Initialize must run first: it loads the static knowledge holders once under a lock,
 * and those holders are shared by every instance in the process. It then builds the knowledge
 * mappers over them, creates this instance's operational holders and builds the operational
 * mappers. Callers reach mappers through Mapper, Finder or the typed accessors, and Load, Connect
 * and Disconnect route business objects to the mapper for their runtime type. Save writes every
 * holder and each registered active record in one database transaction, and async load completions
 * from the data access are passed on to registered callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Threading;
using log4net;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Implements both registry interfaces over one set of tables. Little here works until
	/// Initialize has set log, dataaccess and the holders, because most members dereference them
	/// directly.
	/// </summary>
	public class MapperRegistry : IMapperRegistry, IActiveRecordRegistry
	{
		/// <summary>
		/// Shared by all instances and true once the static knowledge holders are loaded. It is
		/// volatile so that the reads outside the lock in InitializeKnowledgeCache see writes from
		/// other threads. ResetKnownledge and a failed Save set it back to false, which forces a
		/// reload.
		/// </summary>
		private static volatile bool knownLedgeCacheInitialized = false;
		/// <summary>
		/// Lock object for the knowledge load. It is taken only through Monitor.TryEnter with a
		/// timeout, so waiting threads count misses and give up instead of blocking without limit.
		/// </summary>
		private static volatile object assaabloy = new object();
		
		/// <summary>
		/// Operational holders belong to one instance and are created in
		/// InitializeOperationalCache. The holders marked static are shared by every registry in
		/// the process, and DoInitializeKnowledgeCache replaces them together.
		/// </summary>
		private PmodDataSetHolder pmodDataSetHolder;
		private Pmod2DataSetHolder pmod2DataSetHolder;
		private static volatile PmodKnownledgeDataSetHolder pmodKnownledgeDataSetHolder;

		private AccountabilityDataSetHolder accDataSetHolder;
		private static volatile AccountabilityKnownledgeDataSetHolder accKnownledgeDataSetHolder;

		private OrganisationDataSetHolder orgDataSetHolder;
		private static volatile OrganisationKnownledgeDataSetHolder orgKnownledgeDataSetHolder;

		private OperatingScopeDataSetHolder opDataSetHolder;

		private RecordingDataSetHolder recordingDataSetHolder;
		private static volatile RecordingKnownledgeDataSetHolder recordingKnownledgeDataSetHolder;

		private PlanningDataSetHolder planningDataSetHolder;
		private static volatile PlanningKnownledgeDataSetHolder planningKnownledgeDataSetHolder;

		private ImageDataSetHolder imageDataSetHolder;

		private GenericDataSetHolder startFunctionDataSetHolder;

		/// <summary>
		/// Maps the string from Type.ToString() of a business object to its mapper, and several
		/// keys may share one mapper object. Hashtable.Add throws ArgumentException on a duplicate
		/// key, so each Initialize method must fill a table that does not yet hold its keys.
		/// </summary>
		private Hashtable mappers= new Hashtable();

		/// <summary>
		/// Maps finder interface names such as IPartyFinder to the object that serves them; Finder
		/// reads it.
		/// </summary>
		private Hashtable finders = new Hashtable();

		private IUnitOfWork unitOfWork;
		/// <summary>
		/// Filled by RegisterActiveRecord and saved in registration order inside Save's
		/// transaction. Save does not clear this list, so a record stays in it across saves.
		/// </summary>
		private List<IActiveRecord> activeRecords = new List<IActiveRecord>();

		private ILog log;

		private IDataAccess dataaccess;
		/// <summary>
		/// Holders keyed by their exact runtime Type. This class adds to the table only through
		/// RegisterDataSetHolder.
		/// </summary>
		private Hashtable dataSetHolders = new Hashtable();
		private string connectionstring;

		/// <summary>
		/// Starts signalled. OnAsyncLoadComplete resets it for the length of a dispatch, so
		/// RegisterAsyncCallback waits out a running dispatch before it takes the callbacks lock.
		/// </summary>
		private ManualResetEvent asyncloaderscompleteevent = new ManualResetEvent(true);
		private List<IAsyncCallback> callbacks = new List<IAsyncCallback>();

		public MapperRegistry(){}

		/// <summary>
		/// Stores the connection string, which the parameterless ResetKnownledge reads later, then
		/// lets DataAccessPlugin pick the data access for it. The IDataAccess overload does not set
		/// connectionstring.
		/// </summary>
		public void Initialize(string connectionstring)
		{
			this.connectionstring = connectionstring;
			IDataAccess dataaccess = DataAccessPlugin.Plugin(connectionstring);
			Initialize(dataaccess);
		}

		/// <summary>
		/// Order matters. log must be set before InitializeKnowledgeCache logs, the knowledge
		/// holders must be loaded before mappers are built over them, and the operational holders
		/// must exist before InitializeOperational reads them. If another instance has already
		/// loaded the static cache, this instance's tables are still empty from their field
		/// initializers and are filled here. A second call on the same instance with the cache
		/// loaded finds the first call's keys, and the repeated Hashtable.Add calls throw
		/// ArgumentException.
		/// </summary>
		public void Initialize(IDataAccess dataaccess)
		{
			log = LogManager.GetLogger(this.GetType());

			this.dataaccess = dataaccess;
			this.dataaccess.AsyncLoadComplete += new AsyncCallback(OnAsyncLoadComplete);

			InitializeKnowledgeCache();
			InitializeKnowledge();

			InitializeOperationalCache();
			InitializeOperational();
		}

		/// <summary>
		/// Builds mappers over the static knowledge holders and registers each under its type name,
		/// plus a finder name where it serves lookups. Child mappers come from properties of a
		/// parent, so ItemType, FunctionType and ProductType all resolve to objects owned by one
		/// ItemTypeMapper. PhenomenonTypeMapper, AssociativeFunctionsMapper and
		/// RecordingProtocolMapper are separate objects built over the same recording knowledge
		/// holder.
		/// </summary>
		private void InitializeKnowledge()
		{
			//ItemType tree
			ItemTypeMapper itemTypeMapper = new ItemTypeMapper(
					pmodKnownledgeDataSetHolder, 
						this);
			mappers.Add("GALDALOR.BRIX.BRUM.ItemType", itemTypeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.FunctionType", itemTypeMapper.FunctionTypeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ProductType", itemTypeMapper.ProductTypeMapper);

			finders.Add("IItemTypeFinder", itemTypeMapper);
			finders.Add("IFunctionTypeFinder", itemTypeMapper.FunctionTypeMapper);
			finders.Add("IProductTypeFinder", itemTypeMapper.ProductTypeMapper);



			//Protocol tree
			PlanningKnownledgeMapper planningKnownledgeMapper = new PlanningKnownledgeMapper(
					planningKnownledgeDataSetHolder, 
						this);
			mappers.Add("GALDALOR.BRIX.BRUM.Protocol", planningKnownledgeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.SoftwareProtocol", 
				planningKnownledgeMapper.SoftwareProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.PlaceholderSoftwareProtocol", 
				planningKnownledgeMapper.PlaceholderSoftwareProtocolMapper);

			finders.Add("IProtocolFinder", planningKnownledgeMapper);
			finders.Add("ISoftwareProtocolFinder", 
				planningKnownledgeMapper.SoftwareProtocolMapper);

			//Recording tree
			RecordingKnownledgeMapper recordingKnownledgeMapper = new RecordingKnownledgeMapper(
				recordingKnownledgeDataSetHolder, 
				this);
			mappers.Add("GALDALOR.BRIX.BRUM.RecordingConcept", recordingKnownledgeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Phenomenon", 
				recordingKnownledgeMapper.PhenomenonMapper);

			PhenomenonTypeMapper phenomenonTypeMapper = new PhenomenonTypeMapper(
				recordingKnownledgeDataSetHolder, 
				this);
			mappers.Add("GALDALOR.BRIX.BRUM.PhenomenonType", phenomenonTypeMapper);

			AssociativeFunctionsMapper associativeFunctionsMapper = 
				new AssociativeFunctionsMapper(
					recordingKnownledgeDataSetHolder,
					this);
			mappers.Add("GALDALOR.BRIX.BRUM.AssociativeFunction", associativeFunctionsMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.RealRangeFunction", 
				associativeFunctionsMapper.RealRangeFunctionMapper);

			RecordingProtocolMapper recordingProtocolMapper	=	new RecordingProtocolMapper(
				recordingKnownledgeDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.RecordingProtocol", recordingProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.QualitativeRecordingProtocol", 
				recordingProtocolMapper.QualitativeRecordingProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.MeasurementProtocol", 
				recordingProtocolMapper.MeasurementProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.QualitativeSoftwareRecordingProtocol", 
				recordingProtocolMapper.QualitativeSoftwareRecordingProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.SoftwareMeasurementProtocol", 
				recordingProtocolMapper.MeasurementSoftwareProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.TypeRecordingProtocol", 
				recordingProtocolMapper.TypeRecordingProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.CountRecordingProtocol", 
				recordingProtocolMapper.CountRecordingProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.HasRecordingProtocol", 
				recordingProtocolMapper.HasRecordingProtocolMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.IsRecordingProtocol", 
				recordingProtocolMapper.IsRecordingProtocolMapper);

			finders.Add("IRecordingProtocolFinder", recordingProtocolMapper);
			finders.Add("IQualitativeRecordingProtocolFinder", 
				recordingProtocolMapper.QualitativeRecordingProtocolMapper);
			finders.Add("IPhenomenonTypeFinder", phenomenonTypeMapper);
			finders.Add("IRecordingConceptFinder", recordingKnownledgeMapper);
			finders.Add("IPhenomenonFinder", recordingKnownledgeMapper.PhenomenonMapper);
			// The finder registered here is the AssociativeFunctionMapper property, not the
			// AssociativeFunctionsMapper registered under the AssociativeFunction mapper key.
			finders.Add("IAssociativeFunctionFinder", 
				associativeFunctionsMapper.AssociativeFunctionMapper);

			//Accountability tree
			AccountabilityTypeMapper accountabilityTypeMapper = new 
				AccountabilityTypeMapper(
					accKnownledgeDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.AccountabilityType", accountabilityTypeMapper);
			finders.Add("IAccountabilityTypeFinder", accountabilityTypeMapper);

			//Organisation tree
			PartyTypeMapper partyTypeMapper = new 
				PartyTypeMapper(
					orgKnownledgeDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.PartyType", partyTypeMapper);
			finders.Add("IPartyTypeFinder", partyTypeMapper);
		}

		/// <summary>
		/// Builds mappers over this instance's operational holders, so InitializeOperationalCache
		/// must have run first. UnitMapper, further down, is built over the static recording
		/// knowledge holder instead.
		/// </summary>
		private void InitializeOperational()
		{
			//Pmod2
			Pmod2Mapper pmod2Mapper = new Pmod2Mapper(this.pmod2DataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.Product", pmod2Mapper.ProductMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ProductSeries", pmod2Mapper.ProductSeriesMapper);
			finders.Add("IProductFinder", pmod2Mapper);

			// Built ahead of the Pmod section because the DesignFinder created below needs it.
			PartLibDesignMapper partLibDesignMapper = new PartLibDesignMapper(
				this.pmod2DataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.PartLibDesign", partLibDesignMapper);
			finders.Add("IPartLibDesignFinder", partLibDesignMapper);

			//Pmod
			PmodMapper pmodMapper = new PmodMapper(this.pmodDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.Item", pmodMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Function", pmodMapper.FunctionMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.FunctionAspect", pmodMapper.FunctionAspectMapper);			
			finders.Add("IFunctionFinder", pmodMapper);

			PmodDesignMapper pmodDesignMapper = new PmodDesignMapper(this.pmodDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.ItemDesign", pmodDesignMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Design", pmodDesignMapper.DesignMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.DesignAspect", pmodDesignMapper.DesignAspectMapper);
			// One finder serves IDesignFinder across both design mappers, while the two mappers
			// stay registered under their own keys.
			DesignFinder designFinder = new DesignFinder(pmodDesignMapper, partLibDesignMapper);
			finders.Add("IDesignFinder", designFinder);
			
			ComponentMapper componentMapper = new ComponentMapper(this.pmodDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.Component", componentMapper);
			finders.Add("IComponentFinder", componentMapper);

			//Beslutningsstřtte
			TaskMapper taskMapper = new TaskMapper(this.planningDataSetHolder, this);
			SuspensionMapper suspensionMapper = new SuspensionMapper(planningDataSetHolder, this);
			ReferenceMapper referenceMapper = new ReferenceMapper(planningDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.TaskCore", taskMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ImplementedTask", 
				taskMapper.ImplementedTaskMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ProposedTask", taskMapper.ProposedTaskMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Plan", taskMapper.PlanMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ConcludedTask", taskMapper.ConcludedTaskMapper);
			// The plus sign follows Type.ToString() for nested types: a Reference class nested
			// inside Plan reports GALDALOR.BRIX.BRUM.Plan+Reference. Load, Connect and Disconnect
			// look mappers up by exactly that string.
			mappers.Add("GALDALOR.BRIX.BRUM.Plan+Reference", referenceMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Suspension", suspensionMapper);

			finders.Add("ITaskFinder", taskMapper);
			
			//Recording tree
			RecordingMapper recordingMapper	=	new RecordingMapper(
				this.recordingDataSetHolder, this);
			// One RecordingMapper is registered under six type names, so every one of those
			// recording types goes through the same instance.
			mappers.Add("GALDALOR.BRIX.BRUM.RecordingCore", recordingMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.QualitativeRecording", recordingMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Presence", recordingMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Measurement", recordingMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.AssociatedRecording", recordingMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.RejectedRecording", recordingMapper);
			finders.Add("IRecordingFinder", recordingMapper);

			//Ansvar
			TaskReferenceMapper taskReferenceMapper = new TaskReferenceMapper(
				this.accDataSetHolder, this);
			// Same nested-type key form as Plan+Reference, here for a TaskReference inside
			// Accountability.
			mappers.Add("GALDALOR.BRIX.BRUM.Accountability+TaskReference", taskReferenceMapper);
			
			AccountabilityMapper accountabilityMapper = new AccountabilityMapper(
				this.accDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.Accountability", accountabilityMapper);
			finders.Add("IAccountabilityFinder", accountabilityMapper);

			//Organisation tree
			PartyMapper partyMapper = new PartyMapper(this.orgDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.Party", partyMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Person", partyMapper.PersonMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Post", partyMapper.PostMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.OrganisationUnit", partyMapper.OrganisationUnitMapper);
			finders.Add("IPartyFinder", partyMapper);
			finders.Add("IPersonFinder", partyMapper.PersonMapper);			
			finders.Add("IOrganisationUnitFinder", partyMapper.OrganisationUnitMapper);

			OperatingScopeMapper opScopeMapper = new OperatingScopeMapper(
				this.opDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.OperatingScope", opScopeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ResourceProvision", opScopeMapper.ResourceProvisionMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.MaintenanceScope", opScopeMapper.MaintenanceScopeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Budget", opScopeMapper.BudgetMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ProtocolScope", opScopeMapper.ProtocolScopeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.ImprovementScope", opScopeMapper.ImprovementScopeMapper);
			finders.Add("IBudgetFinder", opScopeMapper.BudgetMapper);
			finders.Add("IOperatingScopeFinder", opScopeMapper);

			finders.Add("IMaintenanceScopeFinder", opScopeMapper.MaintenanceScopeMapper);
			
			AttachmentMapper attachmentMapper = new AttachmentMapper(this.imageDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.Attachment", attachmentMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Image", attachmentMapper.ImageMapper);
			finders.Add("IAttachmentFinder", attachmentMapper);
			finders.Add("IImageFinder", attachmentMapper.ImageMapper);
			finders.Add("IStandardAttachmentFinder", attachmentMapper.StandardAttachmentMapper);
			
			// Reads the static recording knowledge holder rather than an operational one, so it
			// depends on InitializeKnowledgeCache having loaded that holder.
			UnitMapper unitMapper = new UnitMapper(recordingKnownledgeDataSetHolder, this);
			mappers.Add("GALDALOR.BRIX.BRUM.Unit", unitMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Length", unitMapper.LengthMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Percentage", unitMapper.PercentageMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Frame", unitMapper.FrameMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Currency", unitMapper.CurrencyMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Mass", unitMapper.WeightMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.Time", unitMapper.TimeMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.CompositeUnit", unitMapper.CompositeUnitMapper);
			finders.Add("IUnitFinder", unitMapper);

			StartFunctionMapper startFunctionMapper = new StartFunctionMapper(
				this.startFunctionDataSetHolder, this);
			// One StartFunctionMapper serves both StartFunction and OutcomeFunction objects over
			// the generic holder.
			mappers.Add("GALDALOR.BRIX.BRUM.StartFunction", startFunctionMapper);
			mappers.Add("GALDALOR.BRIX.BRUM.OutcomeFunction", startFunctionMapper);
			finders.Add("IStartFunctionFinder", startFunctionMapper);

		}

		/// <summary>
		/// Creates one holder per operational area, each over the current dataaccess. Save commits
		/// every one of them, so all must exist before Save runs.
		/// </summary>
		private void InitializeOperationalCache()
		{
			pmodDataSetHolder = new PmodDataSetHolder(dataaccess);
			pmod2DataSetHolder = new Pmod2DataSetHolder(dataaccess);
			planningDataSetHolder = new PlanningDataSetHolder(dataaccess);
			accDataSetHolder = new AccountabilityDataSetHolder(dataaccess);
			orgDataSetHolder = new OrganisationDataSetHolder(dataaccess);
			opDataSetHolder = new OperatingScopeDataSetHolder(dataaccess);
			recordingDataSetHolder = new RecordingDataSetHolder(dataaccess);
			imageDataSetHolder = new ImageDataSetHolder(dataaccess);
			startFunctionDataSetHolder = new GenericDataSetHolder(dataaccess);
		}

		/// <summary>
		/// Must be set before Save, User, Connect or Disconnect, because each of them dereferences
		/// it.
		/// </summary>
		public IUnitOfWork UnitOfWork
		{
			get
			{
				return unitOfWork;
			}
			set
			{
				unitOfWork = value;
			}
		}

		/// <summary>
		/// Returns null, and InvalidateCache checks for null before removing anything.
		/// </summary>
		public ICache MapperCache
		{
			get
			{
				return null;
			}
		}

		public string ConnectionString
		{
			get{ return connectionstring; }
		}

		/// <summary>
		/// Each typed accessor looks up a fixed key and casts the result. It returns null if
		/// nothing is registered under the key and throws InvalidCastException if the registered
		/// object is of another type. For example, Currency returns the object registered from
		/// unitMapper.CurrencyMapper.
		/// </summary>
		public PmodMapper Item()
		{
			return (PmodMapper) this.Mapper("GALDALOR.BRIX.BRUM.Item");
		}

		public PmodDesignMapper ItemDesign()
		{
			return (PmodDesignMapper) this.Mapper("GALDALOR.BRIX.BRUM.ItemDesign");
		}

		public DesignMapper Design()
		{
			return (DesignMapper) this.Mapper("GALDALOR.BRIX.BRUM.Design");
		}

		public DesignAspectMapper DesignAspect()
		{
			return (DesignAspectMapper) this.Mapper("GALDALOR.BRIX.BRUM.DesignAspect");
		}

		public PartLibDesignMapper PartLibDesign()
		{
			return (PartLibDesignMapper) this.Mapper("GALDALOR.BRIX.BRUM.PartLibDesign");
		}

		public ProductMapper Product()
		{
			return (ProductMapper) this.Mapper("GALDALOR.BRIX.BRUM.Product");
		}

		public FunctionMapper Function()
		{
			return (FunctionMapper) this.Mapper("GALDALOR.BRIX.BRUM.Function");
		}

		public FunctionAspectMapper FunctionAspect()
		{
			return (FunctionAspectMapper) this.Mapper("GALDALOR.BRIX.BRUM.FunctionAspect");
		}

		public ComponentMapper Component()
		{
			return (ComponentMapper) this.Mapper("GALDALOR.BRIX.BRUM.Component");
		}

		public ItemTypeMapper ItemType()
		{
			return (ItemTypeMapper) this.Mapper("GALDALOR.BRIX.BRUM.ItemType");
		}

		public FunctionTypeMapper FunctionType()
		{
			return (FunctionTypeMapper) this.Mapper("GALDALOR.BRIX.BRUM.FunctionType");
		}

		public ProductTypeMapper ProductType()
		{
			return (ProductTypeMapper) this.Mapper("GALDALOR.BRIX.BRUM.ProductType");
		}

		public RecordingKnownledgeMapper RecordingConcept()
		{
			return (RecordingKnownledgeMapper) this.Mapper("GALDALOR.BRIX.BRUM.RecordingConcept");
		}

		public PhenomenonTypeMapper PhenomenonType()
		{
			return (PhenomenonTypeMapper) this.Mapper("GALDALOR.BRIX.BRUM.PhenomenonType");
		}

		public PhenomenonMapper Phenomenon()
		{
			return (PhenomenonMapper) this.Mapper("GALDALOR.BRIX.BRUM.Phenomenon");
		}

		public AssociativeFunctionsMapper AssociativeFunction()
		{
			return (AssociativeFunctionsMapper) 
				this.Mapper("GALDALOR.BRIX.BRUM.AssociativeFunction");
		}

		public RecordingProtocolMapper RecordingProtocol()
		{
			return (RecordingProtocolMapper) this.Mapper("GALDALOR.BRIX.BRUM.RecordingProtocol");
		}

		public RecordingMapper RecordingCore()
		{
			return (RecordingMapper) this.Mapper("GALDALOR.BRIX.BRUM.RecordingCore");
		}

		/// <summary>
		/// This accessor and Presence, AssociatedRecording and Measurement all return the same
		/// object as RecordingCore, because those keys were registered with one instance.
		/// </summary>
		public RecordingMapper QualitativeRecording()
		{
			return (RecordingMapper) this.Mapper("GALDALOR.BRIX.BRUM.QualitativeRecording");
		}

		public RecordingMapper Presence()
		{
			return (RecordingMapper) this.Mapper("GALDALOR.BRIX.BRUM.Presence");
		}

		public RecordingMapper AssociatedRecording()
		{
			return (RecordingMapper) this.Mapper("GALDALOR.BRIX.BRUM.AssociatedRecording");
		}

		public RecordingMapper Measurement()
		{
			return (RecordingMapper) this.Mapper("GALDALOR.BRIX.BRUM.Measurement");
		}

		public TaskMapper TaskCore()
		{
			return (TaskMapper) this.Mapper("GALDALOR.BRIX.BRUM.TaskCore");
		}

		public ProposedTaskMapper ProposedTask()
		{
			return (ProposedTaskMapper) this.Mapper("GALDALOR.BRIX.BRUM.ProposedTask");
		}

		public ImplementedTaskMapper ImplementedTask()
		{
			return (ImplementedTaskMapper) this.Mapper("GALDALOR.BRIX.BRUM.ImplementedTask");
		}

		public ConcludedTaskMapper ConcludedTask()
		{
			return (ConcludedTaskMapper) this.Mapper("GALDALOR.BRIX.BRUM.ConcludedTask");
		}

		public PlanMapper Plan()
		{
			return (PlanMapper) this.Mapper("GALDALOR.BRIX.BRUM.Plan");
		}

		public ReferenceMapper Reference()
		{
			return (ReferenceMapper) this.Mapper("GALDALOR.BRIX.BRUM.Plan+Reference");
		}

		public SuspensionMapper Suspension()
		{
			return (SuspensionMapper) this.Mapper("GALDALOR.BRIX.BRUM.Suspension");
		}

		public PlanningKnownledgeMapper Protocol()
		{
			return (PlanningKnownledgeMapper) this.Mapper("GALDALOR.BRIX.BRUM.Protocol");
		}

		public TaskReferenceMapper TaskReference()
		{
			return (TaskReferenceMapper) this.Mapper("GALDALOR.BRIX.BRUM.Accountability+TaskReference");
		}

		public AccountabilityMapper Accountability()
		{
			return (AccountabilityMapper) this.Mapper("GALDALOR.BRIX.BRUM.Accountability");
		}

		public AccountabilityTypeMapper AccountabilityType()
		{
			return (AccountabilityTypeMapper) this.Mapper("GALDALOR.BRIX.BRUM.AccountabilityType");
		}

		public OperatingScopeMapper OperatingScope()
		{
			return (OperatingScopeMapper) this.Mapper("GALDALOR.BRIX.BRUM.OperatingScope");
		}
		
		public BudgetMapper Budget()
		{
			return (BudgetMapper)Mapper("GALDALOR.BRIX.BRUM.Budget");
		}
		
		public ResourceProvisionMapper ResourceProvision()
		{
			return (ResourceProvisionMapper)Mapper(
				"GALDALOR.BRIX.BRUM.ResourceProvision");
		}
		
		public MaintenanceScopeMapper MaintenanceScope()
		{
			return (MaintenanceScopeMapper)Mapper(
				"GALDALOR.BRIX.BRUM.MaintenanceScope");
		}

		public PartyMapper Party()
		{
			return (PartyMapper) this.Mapper("GALDALOR.BRIX.BRUM.Party");
		}

		public PartyTypeMapper PartyType()
		{
			return (PartyTypeMapper) this.Mapper("GALDALOR.BRIX.BRUM.PartyType");
		}

		public AttachmentMapper Attachment()
		{
			return (AttachmentMapper)
				this.Mapper("GALDALOR.BRIX.BRUM.Attachment");
		}

		public ImageMapper Image()
		{
			return (ImageMapper) this.Mapper("GALDALOR.BRIX.BRUM.Image");
		}

		public UnitMapper Unit()
		{
			return (UnitMapper) this.Mapper("GALDALOR.BRIX.BRUM.Unit");
		}

		public CurrencyMapper Currency()
		{
			return (CurrencyMapper) this.Mapper("GALDALOR.BRIX.BRUM.Currency");
		}

		public StartFunctionMapper StartFunction()
		{
			return (StartFunctionMapper) this.Mapper("GALDALOR.BRIX.BRUM.StartFunction");
		}

		public PmodDataSetHolder PmodDataSetHolder
		{
			get
			{
				return pmodDataSetHolder;
			}
		}

		public Pmod2DataSetHolder Pmod2DataSetHolder
		{
			get
			{
				return pmod2DataSetHolder;
			}
		}

		public PlanningDataSetHolder DataPlanningDataSetHolderSetHolder
		{
			get
			{
				return planningDataSetHolder;
			}
		}

		public RecordingDataSetHolder RecordingDataSetHolder
		{
			get
			{
				return recordingDataSetHolder;
			}
		}
		
		/// <summary>
		/// Returns the static holder, so every registry instance sees the same object, and after a
		/// reset it sees the newly loaded one.
		/// </summary>
		public RecordingKnownledgeDataSetHolder RecordingKnownledgeDataSetHolder
		{
			get
			{
				return recordingKnownledgeDataSetHolder;
			}
		}
		
		public PmodKnownledgeDataSetHolder PmodKnownledgeDataSetHolder
		{
			get
			{
				return pmodKnownledgeDataSetHolder;
			}
		}

		public GenericDataSetHolder StartFunctionDataSetHolder
		{
			get
			{
				return startFunctionDataSetHolder;
			}
		}
		
		/// <summary>
		/// Read from the unit of work on every access; Save evaluates it again for each Commit
		/// call.
		/// </summary>
		public string User
		{
			get
			{
				return unitOfWork.User;
			}
		}

		#region ResetKnownledge
		/// <summary>
		/// Builds a new data access from the stored connection string. Only the string overload of
		/// Initialize sets that string.
		/// </summary>
		public void ResetKnownledge()
		{
			IDataAccess dataaccess = DataAccessPlugin.Plugin(connectionstring);
			ResetKnownledge(dataaccess);
		}
		
		/// <summary>
		/// Swaps in a new data access, reloads the shared knowledge holders and rebuilds both
		/// mapper tables. Clearing the static flag first forces DoInitializeKnowledgeCache to run
		/// even if the cache was already loaded, and because the holders are static every registry
		/// instance sees the replacements. The operational holders are not recreated here, so
		/// InitializeOperational builds its mappers over the holders this instance already has.
		/// Initialize must have run first, which also sets log.
		/// </summary>
		public void ResetKnownledge(IDataAccess newdataaccess)
		{
			log.Debug("ResetKnowledge");

			knownLedgeCacheInitialized = false;
			
			// Removing a newly constructed delegate works because delegate removal matches on
			// target and method. This unhooks the handler added earlier, so the old data access no
			// longer calls OnAsyncLoadComplete.
			if(dataaccess != null)
				dataaccess.AsyncLoadComplete -= new AsyncCallback(OnAsyncLoadComplete);
			
			dataaccess = newdataaccess;
			dataaccess.AsyncLoadComplete += new AsyncCallback(OnAsyncLoadComplete);
			// Emptied here because DoInitializeKnowledgeCache, which also empties them, runs only
			// on the thread that wins the lock. This instance's tables must be empty before the
			// Add calls either way.
			mappers = new Hashtable();
			finders = new Hashtable();
			InitializeKnowledgeCache();
			InitializeKnowledge();
			InitializeOperational();
		}
		#endregion
		
		#region InitializeKnowledgeCache
		/// <summary>
		/// Double-checked load: the flag is read without the lock for the fast path, then read
		/// again once the lock is held, so only one thread loads the holders. A thread that cannot
		/// take the lock within 1000 ms counts a miss and retries while the flag is still false.
		/// After 25 misses, roughly 25 seconds of waiting, it throws SynchronizationLockException.
		/// If another thread finishes loading meanwhile, the loop ends on the flag without this
		/// thread loading anything.
		/// </summary>
		private void InitializeKnowledgeCache()
		{
			log.Debug("InitializeKnowledgeCache");
			if (knownLedgeCacheInitialized) return;

			int i = 0;
			while(!knownLedgeCacheInitialized && i < 25)
			{
				log.DebugFormat("Trying to get lock, i: {0}", i);
				if (!knownLedgeCacheInitialized && Monitor.TryEnter(assaabloy, 1000))
				{
					try
					{
						log.Debug("Got lock");
						if (!knownLedgeCacheInitialized)
							DoInitializeKnowledgeCache();
						// The flag is set only after DoInitializeKnowledgeCache succeeds, so a
						// failed load leaves it false and the next caller loads the holders again.
						knownLedgeCacheInitialized = true;
					}
					finally
					{
						// Runs even when DoInitializeKnowledgeCache throws, so the lock is
						// released and the exception reaches the caller.
						Monitor.Exit(assaabloy);
						log.Debug("Exit lock");
					}
				}
				else
					i++;
			}
			log.Debug("InitializeKnowledgeCache::return");
			if (!knownLedgeCacheInitialized)
				throw new SynchronizationLockException("Can't get lock for loading knowledge");
		}
		
		/// <summary>
		/// Replaces all five static knowledge holders and initializes each against the current
		/// dataaccess. It also empties this instance's tables, which InitializeKnowledge then
		/// refills; the tables of other instances are untouched. If one Initialize call throws, the
		/// holders already replaced stay replaced and the flag stays false.
		/// </summary>
		private void DoInitializeKnowledgeCache()
		{
			mappers = new Hashtable();
			finders = new Hashtable();

			pmodKnownledgeDataSetHolder = new PmodKnownledgeDataSetHolder(dataaccess);
			pmodKnownledgeDataSetHolder.Initialize();
			accKnownledgeDataSetHolder = new AccountabilityKnownledgeDataSetHolder(dataaccess);
			accKnownledgeDataSetHolder.Initialize();
			orgKnownledgeDataSetHolder = new OrganisationKnownledgeDataSetHolder(dataaccess);
			orgKnownledgeDataSetHolder.Initialize();
			recordingKnownledgeDataSetHolder = new RecordingKnownledgeDataSetHolder(dataaccess);
			recordingKnownledgeDataSetHolder.Initialize();
			planningKnownledgeDataSetHolder = new PlanningKnownledgeDataSetHolder(dataaccess);
			planningKnownledgeDataSetHolder.Initialize();
		}
		#endregion

		/// <summary>
		/// The key is Type.ToString() of the object's runtime class, for example
		/// GALDALOR.BRIX.BRUM.Item for an Item. A type with no registered mapper yields null, and
		/// the Load call then throws NullReferenceException.
		/// </summary>
		public void Load(IBusinessObject obj)
		{
			IMapper mapper = Mapper(obj.GetType().ToString());			
			mapper.Load(obj);
		}

		/// <summary>
		/// Unlike Load, returns null when no mapper is registered under type; otherwise it returns
		/// whatever the mapper's Find gives.
		/// </summary>
		public IBusinessObject Find(Guid oid, string type)
		{
			IMapper mapper = Mapper(type);
			if (mapper != null)
				return mapper.Find(oid);
			return null;
		}
		
		/// <summary>
		/// Scans the mappers in Hashtable enumeration order, which is unspecified, and returns the
		/// Find result of the first mapper whose TypeCode matches, even if that result is null. A
		/// mapper registered under several keys is visited once per key. The foreach casts each
		/// value to Mapper, so any value that is not a Mapper throws InvalidCastException.
		/// </summary>
		public IBusinessObject FindByTypeCode(Guid oid, string typeCode)
		{
			foreach (Mapper mapper in mappers.Values)
				if (mapper.TypeCode == typeCode)
					return mapper.Find(oid);
			return null;
		}

		/// <summary>
		/// Runs the whole save in one transaction opened for locationCode: operational deletes,
		/// then knowledge commits, then operational inserts and updates, then the active records,
		/// then Commit. Deletes run roughly opposite to the inserts: image and operating-scope rows
		/// are deleted first and inserted near the end, while Pmod2 is deleted near the end and
		/// inserted first. Any exception rolls back, clears the knowledge flag so the next
		/// InitializeKnowledgeCache reloads the shared holders, logs, and rethrows. The using block
		/// then disposes the transaction.
		/// </summary>
		public void Save(string locationCode)
		{
			log.Info("Save");
			using(DbTransaction tx = dataaccess.BeginTransaction(locationCode))
			{
				try
				{
					log.Debug("Deleting operational data");
					imageDataSetHolder.Commit(tx, User, CommitMode.Delete);
					opDataSetHolder.Commit(tx, User, CommitMode.Delete);
					accDataSetHolder.Commit(tx, User, CommitMode.Delete);
					startFunctionDataSetHolder.Commit(tx, User, CommitMode.Delete);
					recordingDataSetHolder.Commit(tx, User, CommitMode.Delete);
					planningDataSetHolder.Commit(tx, User, CommitMode.Delete);
					pmodDataSetHolder.Commit(tx, User, CommitMode.Delete);
					pmod2DataSetHolder.Commit(tx, User, CommitMode.Delete);
					orgDataSetHolder.Commit(tx, User, CommitMode.Delete);

					log.Debug("Committing knownledge data");
					// Knowledge commits run in a fixed interleaving. First come recording Delete,
					// organisation All and planning Delete. Then the InsertUpdateC pass runs for
					// planning and then recording, and the InsertUpdateR pass does the same.
					// Accountability and Pmod knowledge follow with All.
					try
					{
						recordingKnownledgeDataSetHolder.Commit(tx, User, CommitMode.Delete);
						orgKnownledgeDataSetHolder.Commit(tx, User, CommitMode.All);
						planningKnownledgeDataSetHolder.Commit(tx, User, CommitMode.Delete);
						planningKnownledgeDataSetHolder.Commit(tx, User, CommitMode.InsertUpdateC);
						recordingKnownledgeDataSetHolder.Commit(tx, User, 
							CommitMode.InsertUpdateC);
						planningKnownledgeDataSetHolder.Commit(tx, User, CommitMode.InsertUpdateR);
						recordingKnownledgeDataSetHolder.Commit(tx, User, 
							CommitMode.InsertUpdateR);
						accKnownledgeDataSetHolder.Commit(tx, User, CommitMode.All);
						pmodKnownledgeDataSetHolder.Commit(tx, User, CommitMode.All);    
					}
					catch(Exception ex)
					{
						// Clears the flag and logs before rethrowing; the outer handler then rolls
						// back and clears the flag again.
						knownLedgeCacheInitialized = false;
						log.Fatal("Saving knowledge data failed");
						throw ex;
					}
										 
					log.Debug("Inserting and updating operational data");
					pmod2DataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					pmodDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					orgDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					planningDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					recordingDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					accDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					opDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					imageDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);
					startFunctionDataSetHolder.Commit(tx, User, CommitMode.InsertUpdate);

					// Active records are saved after every holder and on the same transaction, so
					// a throw from one of them rolls back the holders' writes too.
					SaveActiveRecords(activeRecords, tx);
					dataaccess.Commit(tx);
				}
				catch (Exception e)
				{
					knownLedgeCacheInitialized = false;
					dataaccess.Rollback(tx);
					log.Fatal("Save failed", e);
					throw e;
				}
			}
		}

		private void SaveActiveRecords(
			List<IActiveRecord> activeRecords, 
			DbTransaction tx)
		{
			foreach (IActiveRecord ar in activeRecords)
				ar.Save(tx);
		}
		
		/// <summary>
		/// Keys are interface names, not type names. Returns null for an unknown key or for a value
		/// that is not an IFinder.
		/// </summary>
		public IFinder Finder(string type)
		{
			return finders[type] as IFinder;
		}

		public void RegisterActiveRecord(IActiveRecord activeRecord)
		{
			activeRecords.Add(activeRecord);
		}

		/// <summary>
		/// Returns null for an unknown key, and the as cast also gives null for a value that is not
		/// an IMapper.
		/// </summary>
		public IMapper Mapper(string type)
		{
			return mappers[type] as IMapper;
		}

		/// <summary>
		/// The first mapper under a key wins: a later registration under the same key is ignored,
		/// where Hashtable.Add would throw.
		/// </summary>
		public void RegisterMapper(string type, IMapper mapper)
		{
			if (!ContainsMapper(type))
				mappers.Add(type, mapper);
		}
		
		public bool ContainsMapper(string type)
		{
			return mappers.ContainsKey(type);
		}

		public DataSetHolder DataSetHolder(Type type)
		{
			return dataSetHolders[type] as DataSetHolder;
		}

		/// <summary>
		/// Keyed by the holder's exact runtime type, so there is one holder per concrete class and
		/// a second holder of the same class is ignored. DataSetHolder(Type) finds it only by that
		/// exact type, not by a base type.
		/// </summary>
		public void RegisterDataSetHolder(DataSetHolder dataSetHolder)
		{
			if (!ContainsDataSetHolder(dataSetHolder.GetType()))
				dataSetHolders.Add(dataSetHolder.GetType(), dataSetHolder);
		}

		public bool ContainsDataSetHolder(Type type)
		{
			return dataSetHolders.ContainsKey(type);
		}
		
		/// <summary>
		/// These pass-throughs use the current dataaccess, so after ResetKnownledge they go to the
		/// new one.
		/// </summary>
		public IDbConnection GetDbConnection()
		{
			return dataaccess.GetConnection();
		}

		public IDataReader GetReader(IDbConnection connection, 
			string procedure, Guid oid)
		{
			return dataaccess.GetReader(connection, procedure, oid);
		}
		
		public IDataReader GetReader(IDbConnection connection, 
			string procedure, params object[] parameters)
		{
			return dataaccess.GetReader(connection, procedure, parameters);
		}
		
		public int ExecuteNonQuery(string procedure, params object[] parameters)
		{
			return dataaccess.ExecuteNonQuery(procedure, parameters);
		}

		/// <summary>
		/// Blocks while a dispatch is running, then adds under the same lock that the dispatch
		/// holds. This keeps the list from changing during the foreach in OnAsyncLoadComplete,
		/// which would otherwise throw InvalidOperationException.
		/// </summary>
		public void RegisterAsyncCallback(IAsyncCallback iac)
		{
			this.asyncloaderscompleteevent.WaitOne();
			lock (callbacks)
				callbacks.Add(iac);
		}

		/// <summary>
		/// Runs on whichever thread the data access raises AsyncLoadComplete from, and every
		/// registered callback receives the same IAsyncResult in registration order. A callback
		/// that throws stops the rest, but finally still signals the event so later registrations
		/// are not held up.
		/// </summary>
		private void OnAsyncLoadComplete(IAsyncResult ar)
		{
			try
			{
				lock (callbacks)
				{
					asyncloaderscompleteevent.Reset();
					foreach (IAsyncCallback iac in callbacks)
						iac.OnDataLoaded(ar);
				}
			}
			finally
			{
				asyncloaderscompleteevent.Set();
			}
		}

		/// <summary>
		/// Removes the object's Oid from all four unit-of-work maps before its mapper disconnects
		/// it, so the unit of work stops tracking it. UnitOfWork must be set and a mapper must be
		/// registered for the runtime type.
		/// </summary>
		public void Disconnect(IBusinessObject obj)
		{
			this.UnitOfWork.LoadedMap.Remove(obj.Oid);
			this.UnitOfWork.NewObjects.Remove(obj.Oid);
			this.UnitOfWork.RemovedObjects.Remove(obj.Oid);
			this.UnitOfWork.DirtyObjects.Remove(obj.Oid);

			string type = obj.GetType().ToString();
			this.Mapper(type).Disconnect(obj);
		}

		/// <summary>
		/// An object whose Oid is already in LoadedMap is left alone: nothing is registered and its
		/// mapper is not called. Otherwise it is registered clean first, then also as new, dirty or
		/// removed according to its flags, which can apply together, before its mapper connects it.
		/// </summary>
		public void Connect(IBusinessObject obj)
		{
			if(unitOfWork.LoadedMap.Contains(obj.Oid))
			{
				obj= unitOfWork.LoadedMap[obj.Oid] as IBusinessObject;
			}
			else
			{
				unitOfWork.registerClean(obj);
				if(obj.IsNew)
					unitOfWork.registerNew(obj);
				if(obj.IsDirty)
					unitOfWork.registerDirty(obj);
				if(obj.IsDeleted)
					unitOfWork.registerRemoved(obj);
				
				string type = obj.GetType().ToString();
				this.Mapper(type).Connect(obj);
			}
		}

		public void InvalidateCache(IBusinessObject obj)
		{
			if(MapperCache != null)
				MapperCache.Remove(obj.Oid.ToString());
		}

		/// <summary>
		/// Comes from DataAccessPlugin's static property, not from this instance's dataaccess.
		/// </summary>
		public DataSource DataSource
		{
			get
			{
				return DataAccessPlugin.DataSource;
			}
		}

	}

}
