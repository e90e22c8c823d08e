/*
 * Sets up the default services of a concept application and shuts them down again, as an abstract
 * bootstrapper over a service container. ConfigureServices registers single-instance defaults only
 * where nothing is registered yet, and CreateContainer supplies the container that holds them.
 * RunCore then resolves those services and wires them together: the license checker, the
 * localization folder, serialization types, JSON converters, script type mappings, scripting
 * namespaces, and a thread count that follows the preferences. Exit runs ExitCore, which stops
 * services in a fixed order and releases licenses last. GetRequiredLicenseKeys and CheckLicenses
 * are helpers that derived bootstrappers can combine to check an assembly's licenses.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using GALDALOR.Brix.Scripting;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.Licensing;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ComponentModel.Autofac;
using System.IO;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Derived classes decide when RunCore-based start-up and Exit-based shutdown happen; this
    /// class only supplies the shared defaults and the helpers.
    /// </summary>
    [NotDocumented]
    public abstract class ConceptCoreBootstrapper : ServiceContainerBootstrapper
    {
        /// <summary>
        /// Public entry point for shutdown; it delegates to the virtual ExitCore so derived classes
        /// can add their own steps.
        /// </summary>
        public void Exit()
        {
            this.ExitCore();
        }

        /// <summary>
        /// RunCore and ExitCore cast some of these services to their concrete types, so any
        /// replacement registered ahead of these defaults must derive from SerializationService,
        /// ChangeNotificationService or TaskExecutionService respectively.
        /// </summary>
        protected override void ConfigureServices()
        {
            // The following services are only registered if no specific service implementation has been defined for them.
            // Other services should be registered later in the configuration process
            Container.RegisterTypeIfMissing<IUndoRedoService, UndoRedoService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IScriptBuilder, JavaScriptBuilder>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IScriptableQuantityProvider, QuantityProvider>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IScriptingService, ScriptingService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IObjectFactory, WorkspaceObjectFactory>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IJsonSerializer, JsonSerializer>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<ISerializationService, SerializationService<Concept>>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IOutputService, OutputService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IJournalService, JournalService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IChangeNotificationService, ChangeNotificationService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IExceptionHandler, TraceExceptionHandler>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IEventAggregator, EventAggregator>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<ITaskExecutionService, TaskExecutionService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IBackgroundWorkerService, BackgroundWorkerService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IScriptingEnvironment, ScriptingEnvironment>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<ILocalizationService, XmlLocalizationService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IArchivingService, ArchivingService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IProcessService, ProcessService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IHelpService, LocalHelpService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IJavaScriptExportService, JavaScriptExportService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IRenderingService, RenderingService>(ServiceLifetimeOption.SingleInstance);
        }

        /// <summary>
        /// Supplies the adapter that backs the Container property used throughout this class.
        /// </summary>
        protected override IContainerAdapter CreateContainer()
        {
            return new ServiceContainerAdapter();
        }

        protected virtual void ExitCore()
        {
            // The direct cast throws if some other IChangeNotificationService implementation is
            // registered; the null check only covers a null resolve.
            var chService = (ChangeNotificationService)this.Container.Resolve<IChangeNotificationService>();
            if (chService != null)
            {
                chService.StopAsync();
            }

            // Shutdown order is change notifications, then background workers, then task
            // execution, and licenses are released last.
            var bwService = this.Container.Resolve<IBackgroundWorkerService>();
            if (bwService != null)
            {
                bwService.Terminate(false);
            }

            var taskExecutionService = (TaskExecutionService)this.Container.Resolve<ITaskExecutionService>();
            if (taskExecutionService != null)
            {
                taskExecutionService.Terminate();
            }

            var licenseService = this.Container.Resolve<ILicenseService>();
            if (licenseService != null)
            {
                licenseService.ReleaseAll();
            }
        }

        /// <summary>
        /// Do anything needed to run the application.
        /// </summary>
        protected override void RunCore()
        {
            // Initialize trace service
            var outputService = this.Container.TryResolve<IOutputService>();

            // Replaces the static checker each time RunCore runs.
            License.Checker = new LicenseChecker();

            // Initialize localization service
            var localizationService = this.Container.TryResolve<ILocalizationService>() as XmlLocalizationService;
            if (localizationService != null)
            {
                // Set root directory to where the application is running
                string executableDirectory = ApplicationUtilities.GetExecutableDirectory() ?? string.Empty;
                localizationService.RootDirectory = Path.Combine(executableDirectory, "Locale");
                localizationService.LocalizationFolder = "Locale";
            }

            // There is no null check here, so the cast and the call assume a
            // SerializationService-derived instance is registered; concept types are taken from
            // the assembly that defines WorkspaceBase.
            var serializationService = (SerializationService)this.Container.Resolve<ISerializationService>();
            serializationService.RegisterConceptTypes(typeof(WorkspaceBase).Assembly);
            serializationService.RegisterTypes(typeof(ReferentialList<Concept>));

            var jsonService = this.Container.Resolve<IJsonSerializer>();
            this.ConfigureJSON(jsonService);

            // Each mapping below rebuilds a new value from the source's properties; Color is
            // rebuilt in A, R, G, B order.
            var scriptBuilder = this.Container.Resolve<IScriptBuilder>();
            if (scriptBuilder != null)
            {
                // Add support for serializing quantities
                scriptBuilder.RegisterType<Position3D>(p => new Position3D(p.X, p.Y, p.Z));
                scriptBuilder.RegisterType<Direction3D>(p => new Direction3D(p.X, p.Y, p.Z));

                // Add support for serializing geometry
                scriptBuilder.RegisterType<Vector>(p => new Vector(p.X, p.Y));
                scriptBuilder.RegisterType<Vector3D>(p => new Vector3D(p.X, p.Y, p.Z));
                scriptBuilder.RegisterType<Point3D>(p => new Point3D(p.X, p.Y, p.Z));
                scriptBuilder.RegisterType<Color>(p => Color.FromArgb(p.A, p.R, p.G, p.B));

                scriptBuilder.RegisterType<Fraction>(p => new Fraction(p.Value));

                // The lambda ignores x and always returns a new default item, so none of the
                // source item's properties are read.
                scriptBuilder.RegisterType<WorkspaceHistoryItem>(x => new WorkspaceHistoryItem());
            }

            var scriptingService = this.Container.TryResolve<IScriptingService>();
            if (scriptingService != null)
            {
                // Scripts get these three namespaces even when no scripting environment can be
                // resolved.
                scriptingService.AddNamespace("System");
                scriptingService.AddNamespace("System.Diagnostics");
                scriptingService.AddNamespace("System.IO");

                var scriptingEnvironment = this.Container.TryResolve<IScriptingEnvironment>();
                if (scriptingEnvironment != null)
                {
                    scriptingService.AddGlobalObject(scriptingEnvironment);                    
                }
            }

            // IPreferencesService is not among the defaults in ConfigureServices, and this resolve
            // has no null check; the lambda below captures it.
            var preferencesService = this.Container.Resolve<IPreferencesService>();

            // Update number of local threads from preferences
            var eventAggregator = this.Container.Resolve<IEventAggregator>();
            var taskExecutionService = this.Container.Resolve<ITaskExecutionService>();
            if (taskExecutionService != null)
            {
                // The thread count is read at start-up and again on every preferences change,
                // whichever preference changed. Values of zero or less are ignored, and the
                // previous count is kept.
                Action<PreferencesChangedMessage> updateNumberOfProcessors = m =>
                {
                    var numberOfLocalExecutionThreads = preferencesService.Get(PreferenceKeys.NumberOfLocalExecutionThreads, PreferenceDefaults.NumberOfLocalExecutionThreads);
                    if (numberOfLocalExecutionThreads > 0)
                    {
                        taskExecutionService.NumberOfProcessors = numberOfLocalExecutionThreads;
                    }
                };
                // Applies the current preference once at start-up; null is acceptable because the
                // lambda never reads its message. A stored value of 4 sets NumberOfProcessors to
                // 4, while 0 leaves it unchanged.
                updateNumberOfProcessors(null);
                // The Action's parameter type selects PreferencesChangedMessage as the subscribed
                // message.
                eventAggregator.Subscribe(updateNumberOfProcessors);
            }
        }

        /// <summary>
        /// Returns an empty array for a null assembly or a missing RequiredLicensesAttribute, so
        /// callers can loop without null checks; otherwise it returns the attribute's own array.
        /// </summary>
        protected string[] GetRequiredLicenseKeys(Assembly assembly)
        {
            if (assembly == null)
            {
                return new string[0];
            }

            var attribute = assembly.GetCustomAttribute<RequiredLicensesAttribute>();
            if (attribute == null)
            {
                return new string[0];
            }

            return attribute.LicenseKeys;
        }

        /// <summary>
        /// Requests exit code 1 when any license is unavailable or a LicenseException occurs; an
        /// empty key array shows nothing and requests no exit.
        /// </summary>
        protected void CheckLicenses(string[] licenseKeys)
        {            var licenseService = this.Container.Resolve<ILicenseService>();
            var applicationService = this.Container.Resolve<IApplicationService>();
            var messageBoxService = this.Container.Resolve<IMessageBoxService>();

            try
            {
                // Check licenses
                bool licensesOk = true;
                StringBuilder warnings = new StringBuilder();
                // Every key is fetched even after one fails, so that every warning is collected
                // and shown in one message box.
                foreach (string licenseKey in licenseKeys)
                {
                    var license = licenseService.GetLicense(licenseKey);

                    if (!string.IsNullOrWhiteSpace(license.WarningMessage))
                    {
                        warnings.AppendLine(license.WarningMessage);
                    }

                    // Once licensesOk is false, the short-circuit skips reading IsAvailable for
                    // later keys, but GetLicense is still called for them.
                    licensesOk = licensesOk && license.IsAvailable;
                }

                // Warnings are shown before the exit request, so the user sees them even when
                // start-up is about to stop.
                if (warnings.Length > 0)
                {
                    messageBoxService.Show(warnings.ToString(), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                if (!licensesOk)
                {
                    applicationService.RequestExit(1);
                }
            }
            catch (LicenseException ex)
            {
                // A LicenseException ends the loop early; warnings gathered before it are not
                // shown, only the exception message.
                messageBoxService.Show(ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                applicationService.RequestExit(1);
            }
        }

        private void ConfigureJSON(IJsonSerializer serializationService)
        {
            // Quantities are written with the "R" format in invariant culture and read back
            // through UnitProvider.Default for the requested type; text it cannot parse throws a
            // FormatException that names the type and the text.
            serializationService.RegisterConverter<IQuantity>(q => q.ToString("R", CultureInfo.InvariantCulture), (objectType, s) =>
            {
                IQuantity value;
                if (UnitProvider.Default.TryParse(objectType, s, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                throw new FormatException("Invalid format for " + objectType + ": " + s);
            });

            // Colors travel as hex strings; the geometry converters below use invariant culture,
            // so a value such as 1.5 is written and read with a dot whatever the machine's locale.
            serializationService.RegisterConverter<Color>(c => c.ToHexString(), Color.Parse);
            serializationService.RegisterConverter<Vector>(c => c.ToString(CultureInfo.InvariantCulture), s => Vector.Parse(s, CultureInfo.InvariantCulture));
            serializationService.RegisterConverter<Point>(c => c.ToString(null, CultureInfo.InvariantCulture), s => Point.Parse(s, CultureInfo.InvariantCulture));
            serializationService.RegisterConverter<Vector3D>(c => c.ToString(null, CultureInfo.InvariantCulture), s => Vector3D.Parse(s, CultureInfo.InvariantCulture));
            serializationService.RegisterConverter<Point3D>(c => c.ToString(null, CultureInfo.InvariantCulture), s => Point3D.Parse(s, CultureInfo.InvariantCulture));
            serializationService.RegisterConverter<Direction3D>(c => c.ToString(null, CultureInfo.InvariantCulture), s => Direction3D.Parse(s, CultureInfo.InvariantCulture));
            serializationService.RegisterConverter<Position3D>(c => c.ToString(null, CultureInfo.InvariantCulture), s => Position3D.Parse(s, CultureInfo.InvariantCulture));

            // Add support for serializing references
            serializationService.RegisterConverter<IReference>(c => c == null ? null : c.Id.ToString(), (type, s) =>
            {
                // Reading requires the target type to have a constructor that takes the string; Id
                // is then set from the same text, and Guid.Parse throws FormatException for text
                // that is not a GUID.
                var result = (IReference)Activator.CreateInstance(type, s);
                result.Id = Guid.Parse(s);
                return result;
            });
        }

        /// <summary>
        /// Protected because only derived bootstrappers create instances.
        /// </summary>
        protected ConceptCoreBootstrapper()
        {
        }
    }
}
