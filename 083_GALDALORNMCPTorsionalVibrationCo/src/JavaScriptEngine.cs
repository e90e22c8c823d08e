/*
 * Runs user JavaScript against the torsional vibration model and offers code completion for it. A
 * JavaScriptExpression parses and evaluates each script inside a transaction on one execution
 * context. That context's variable bindings are kept up to date through BindVariable and
 * UnbindVariable, and the model is refreshed after every non-empty run. The types scripts may use
 * are collected once into static lists shared by all instances, and an AutocompletionHelper built
 * over the same context, types and global objects answers completion requests. While a script
 * runs, the _excuting flag turns unforced binding changes into no-ops and enables the guard
 * against re-assigning names of existing model objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.Brix.Scripting;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using GALDALOR.NMCP.Common.Core;
using System.Diagnostics;
using Element = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element;

namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    public class JavaScriptEngine : IScriptingService, IAutoComplete
    {
        private readonly TransactedJavaScriptExecutionContext _context;
        private readonly JavaScriptExpression _jsExpression;
        private readonly INmcpExceptionHandler _handler;
        private readonly ITvcModel _tvcDataModel;
        /// <summary>
        /// Snapshot cloned from the model at the start of each Execute; the assignment hook
        /// compares variable names against its objects. It stays null when no model was given,
        /// which disables that check.
        /// </summary>
        private TvcDataModelData _tvcDataModelData;
        /// <summary>
        /// Static and filled once, so every engine instance shares the same known-type list; see
        /// InitializeKnownTypes.
        /// </summary>
        private static IList<Type> _knownTypes;
        /// <summary>
        /// Also static, so AddGlobalType on any instance changes the list every instance sees. Only
        /// InitializeGlobalTypes creates it, so it stays null until an engine is built with a
        /// controller or AddGlobalType is called.
        /// </summary>
        private static IList<Type> _globalTypes;
        private AutocompletionHelper _helper;
        /// <summary>
        /// Holds the controller as the only global object when one was given, otherwise empty;
        /// every rebuilt helper receives it.
        /// </summary>
        private readonly IList<Object> _globalObjs;

        /// <summary>
        /// True only from the start of Execute until its finally block; read by the binding
        /// methods, the assignment hook and IsExcuting.
        /// </summary>
        private bool _excuting;
        /// <summary>
        /// Consecutive completion failures for non-empty input since the last success or rebuild.
        /// </summary>
        private int _autocompletionFailureCount;

        public JavaScriptEngine(INmcpExceptionHandler handler)
            : this(null, null, handler)
        {
        }

        public JavaScriptEngine(ITvcModel tvcDataModel, ViewController controller, INmcpExceptionHandler handler)
        {
            // Known types must exist before the expression is created, since both
            // JavaScriptExpression constructors used here receive the list.
            InitializeKnownTypes();
            var globalObjs = new List<Object>();
            if (controller != null)
            {
                // Global types are registered only when a controller exists to serve as a global
                // object.
                InitializeGlobalTypes();
                globalObjs.Add(controller);
                _jsExpression = new JavaScriptExpression(_knownTypes, globalObjs);
            }
            else
            {
                _jsExpression = new JavaScriptExpression(_knownTypes);
            }
            _jsExpression.Options.StringUnquotingOption = default(JavaScriptExpression.StringUnquotingOptions);
            _context = new TransactedJavaScriptExecutionContext(new JavaScriptExecutionContext());
            
            _tvcDataModel = tvcDataModel;

            // Runs before every assignment in a script. During execution, assigning to a name
            // already used as ScriptableName by an object in the snapshot throws, which aborts the
            // script and cancels its transaction in Execute. Otherwise an Element value takes the
            // variable name: for a = x where x is an Element, x.ScriptableName becomes "a", so the
            // model and the script agree on the name.
            _jsExpression.NotifyBeforeVariableAssigned((varName, oldValue, value) =>{
                if (_tvcDataModelData != null)
                {
                    foreach (var i in _tvcDataModelData.AllObjects)
                    {
                        if (i.ScriptableName == varName && _excuting)
                        {
                            throw new NmcpException(String.Format("{0} has been created, cannot be re-assigned to a new variable", varName));
                        }
                    }
                }
                var e = value as Element;
                if (e != null)
                {
                    e.ScriptableName = varName;
                }

            });
            _handler = handler;
            _globalObjs = globalObjs;

            // Built last, once the context, type lists and global objects it captures all exist.
            RebuildAutocompletionHelper();
        }

        private void RebuildAutocompletionHelper()
        {
            // Completion is scoped to the controller namespace, with namespaces hidden and
            // completions restricted. Every rebuild applies these two options again, discarding
            // values set through the IncludeNamespaces and RestrictCompletions properties.
            _helper = new AutocompletionHelper(_context, new List<string> { "GALDALOR.NMCP.TorsionalVibration.Controller" }, _globalTypes, _globalObjs, _knownTypes)
                          {
                              IncludeNamespaces = false,
                              RestrictCompletions = true
                          };
        }

        public void BindVariable(string variableName, object value)
        {
            BindVariable(variableName, value, false);
        }

        /// <summary>
        /// Unforced calls are ignored while a script runs; force overrides this. An existing
        /// binding is replaced only when the stored value is a different reference, so binding the
        /// same object again changes nothing.
        /// </summary>
        public void BindVariable(string variableName, object value, bool force)
        {
            if (_excuting && !force)
                return;
            if (!_context.HasVariable(variableName))
            {
                _context.BindVariable(variableName, value);
            } else if (_context.HasVariable(variableName) && _context.GetValue(variableName) != value)
            {
                _context.UnbindVariable(variableName);
                _context.BindVariable(variableName, value);

            }
        }

        public void UnbindVariable(string variableName)
        {
            UnbindVariable(variableName, null, false);
        }

        /// <summary>
        /// Like BindVariable, ignored during a run unless forced, and a name that is not bound is
        /// ignored. With a non-null value, the name is unbound only if it still refers to that
        /// exact object, so a notification about an object that was already replaced leaves the
        /// newer binding alone.
        /// </summary>
        public void UnbindVariable(string variableName, object value, bool force)
        {
            if (_excuting && !force)
                return;
            if (_context.HasVariable(variableName))
            {
                if (value != null && _context.GetValue(variableName) != value)
                {
                    return;
                }
                _context.UnbindVariable(variableName);
            }
        }

        /// <summary>
        /// Returns false without running or refreshing for a null or empty script. Otherwise it
        /// returns true only when parsing, evaluation and EndTransaction all succeed. Any exception
        /// cancels the transaction and is passed to the handler, when one exists, as an
        /// NmcpException titled "Script error"; the method then returns false.
        /// </summary>
        public bool Execute(string script)
        {
            if (string.IsNullOrEmpty(script)) return false;

            try
            {
                _excuting = true;
                // Static helper state is reset for each run so values left by a previous script do
                // not carry over.
                TvcDataModelHelper.ContainsCylinder = false;
                TvcDataModelHelper.ScriptElements = new Dictionary<BaseComponent,IList<Inertia>>();
                _context.BeginTransaction();
                if (_tvcDataModel != null)
                {
                    // The clone fixes the set of objects that existed before the script, which the
                    // assignment hook checks names against.
                    _tvcDataModelData = _tvcDataModel.Data.Clone();
                }
                _jsExpression.Parse(script);
                _jsExpression.Evaluate(_context);
                _context.EndTransaction();
                return true;
            }
            catch (System.Exception e)
            {
                // Pairs with BeginTransaction on the failure path, which also covers an exception
                // thrown by EndTransaction itself.
                _context.CancelTransaction();
                if (_handler != null)
                {
                    _handler.Handle(new NmcpException(e.Message, e) { Title = "Script error" });
                }
            }
            finally
            {
                // Cleared before Refresh, so BindVariable calls made during the refresh are no
                // longer ignored; the model is refreshed after both successful and failed runs.
                _excuting = false;
                //Refresh the model
                if (_tvcDataModel != null)
                {
                    _tvcDataModel.Refresh();
                }
            }
            return false;
        }

        /// <summary>
        /// Collects, once per process, every exported type in TvcObject's assembly that derives
        /// from TvcObject or is an enum. It then adds ResultTypesScriptProxy, followed by the
        /// nested types of each collected entry.
        /// </summary>
        private static void InitializeKnownTypes()
        {
            if (_knownTypes == null)
            {
                _knownTypes = new List<Type>();
                var baseType = typeof(TvcObject);
                var allTypesInAssembly = baseType.Assembly.GetExportedTypes();
                foreach (var type in allTypesInAssembly)
                {
                    if (baseType.IsAssignableFrom(type))
                    {
                        _knownTypes.Add(type);
                    }
                    else if (type.IsEnum)
                        _knownTypes.Add(type);
                }

                _knownTypes.Add(typeof(ResultTypesScriptProxy));
                //for known type, also needs to add its nested type in
                var count = _knownTypes.Count;
                // The count is taken before the loop, so only nested types of the original entries
                // are added, one level deep. With 5 entries where the first has 2 nested types,
                // the list grows to 7, but indexes 5 and 6 are never scanned.
                for (int i = 0; i < count; i++)
                {
                    foreach (var nestedType in _knownTypes[i].GetNestedTypes())
                    {
                        _knownTypes.Add(nestedType);
                    }
                }
            }
        }
        /// <summary>
        /// Creates the static list with ViewController on first use; later calls leave it,
        /// including any added types, untouched.
        /// </summary>
        private static void InitializeGlobalTypes()
        {
            if (_globalTypes == null)
            {
                _globalTypes = new List<Type>();
                _globalTypes.Add(typeof(ViewController));
            }
        }

        /// <summary>
        /// Null is ignored and duplicates are skipped. The helper is rebuilt even when nothing was
        /// added, which resets the completion options to those in RebuildAutocompletionHelper.
        /// </summary>
        public void AddGlobalType(Type type)
        {
            if (type == null) return;
            InitializeGlobalTypes();
            if (!_globalTypes.Contains(type))
            {
                _globalTypes.Add(type);
            }
            RebuildAutocompletionHelper();
        }

        public object GetValue(string variableName)
        {
            return _context.GetValue(variableName);
        }

        /// <summary>
        /// Any exception from the helper is logged and turns into an empty result. Failures for
        /// non-empty input are counted, and the helper is rebuilt after two in a row. Failing on
        /// "a." and then "a.b" rebuilds on the second call, while a success in between resets the
        /// count. Empty input neither counts nor resets.
        /// </summary>
        public IEnumerable<ISymbol> GetCompletionAlternatives(string incompleteExpression)
        {
            try
            {
                var result = _helper.GetCompletionAlternatives(incompleteExpression);
                _autocompletionFailureCount = 0;
                return result;
            }
            catch (System.Exception ex)
            {
                Trace.TraceWarning("Autocompletion failed for '{0}': {1}", incompleteExpression, ex.Message);
            }

            if (!string.IsNullOrEmpty(incompleteExpression))
            {
                _autocompletionFailureCount++;
                if (_autocompletionFailureCount >= 2)
                {
                    Trace.TraceWarning("Rebuilding AutocompletionHelper after {0} consecutive failures", _autocompletionFailureCount);
                    RebuildAutocompletionHelper();
                    _autocompletionFailureCount = 0;
                }
            }
            return GetEmptySequence();
        }

        /// <summary>
        /// These three properties act on the current helper, so a rebuild in AddGlobalType or after
        /// repeated failures does not keep values set here.
        /// </summary>
        public bool AllowFullTypeNameResolution
        {
            get
            {
                return _helper.AllowFullTypeNameResolution;
            }
            set
            {
                _helper.AllowFullTypeNameResolution = value;
            }
        }

        public bool IncludeNamespaces
        {
            get
            {
                return _helper.IncludeNamespaces;
            }
            set
            {
                _helper.IncludeNamespaces = value;
            }
        }

        public bool RestrictCompletions
        {
            get
            {
                return _helper.RestrictCompletions;
            }
            set
            {
                _helper.RestrictCompletions = value;
            }
        }

        /// <summary>
        /// Iterator that yields nothing, returned when completion fails.
        /// </summary>
        private IEnumerable<ISymbol> GetEmptySequence()
        {
            yield break;
        }

        /// <summary>
        /// Names of all variables currently bound in the context.
        /// </summary>
        public IEnumerable<string> GetVariable
        {
            get
            {
                if (_context != null)
                    return _context.VariableNames;
                return null;
            }
        }

        /// <summary>
        /// ScriptController reads this to skip recording index-change undo actions while a script
        /// runs.
        /// </summary>
        public bool IsExcuting
        {
            get { return _excuting; }
        }
    }

    /// <summary>
    /// Registered as a known type and bound as the ResultTypes variable by ScriptController, so
    /// scripts can name a result through a property instead of typing its title. Every property
    /// returns a fixed title string.
    /// </summary>
    public class ResultTypesScriptProxy
    {
        public String AngularAccelerationAmplitudesSynthesisPlot
        {
            get { return "Angular acceleration amplitudes (synthesis)"; }
        }

        public String AngularAccelerationAmplitudesWithSingleOrderPlot
        {
            get { return "Angular acceleration amplitudes (single order and synthesis)"; }
        }

        public String AngularDeflectionAmplitudesSynthesisPlot
        {
            get { return "Angular deflection amplitudes (synthesis)"; }
        }

        public String AngularDeflectionAmplitudesWithSingleOrderPlot
        {
            get { return "Angular deflection amplitudes (single order and synthesis)"; }
        }

        public String AngularVelocityAmplitudesSynthesisPlot
        {
            get { return "Angular velocity amplitudes (synthesis)"; }
        }

        public String AngularVelocityAmplitudesWithSingleOrderPlot
        {
            get { return "Angular velocity amplitudes (single order and synthesis)"; }
        }

        public String ResultantVibrationAmplitudeAtRotorsPlot
        {
            get { return "Resultant vibration amplitude at rotors"; }
        }

        public String VibratoryInertiaTorqueAtRotorPlot
        {
            get { return "Vibratory inertia torque at rotors"; }
        }

        public String HeatDissipatedSynthesisPlot
        {
            get { return "Heat dissipated (synthesis)"; }
        }

        public String VariablePropellerDampingPlot
        {
            get { return "Variable propeller damping"; }
        }

        public String InputDataMassElasticListOnlyText
        {
            get { return "Input data (mass elastic list only)"; }
        }

        public String InputDataAllText
        {
            get { return "Input data (all data)"; }
        }

        public String NaturalFrequencyText
        {
            get { return "Natural frequencies and mode shapes"; }
        }

        public String LoadCaseSettingText
        {
            get { return "Load case settings"; }
        }

        public String EngineFiringStatusText
        {
            get { return "Engine firing status"; }
        }

        public String RelativeTorquesText
        {
            get { return "Relative shaft torques"; }
        }

        public String ModeShapesPlot
        {
            get { return "Mode shapes"; }
        }

        public String CampbellDiagramPlot
        {
            get { return "Campbell diagram"; }
        }

        public String TorqueAmplitudesSynthesisPlot
        {
            get { return "Torque amplitudes (synthesis)"; }
        }

        public String TorqueAmplitudesSingleOrderAndSynthesisPlot
        {
            get { return "Torque amplitudes (single order and synthesis)"; }
        }

        public String TorqueAndStressMaximumAmplitudesText
        {
            get { return "Torque and stress amplitudes (maximum)"; }
        }

        public String TorqueAndStressMaximumAmplitudesWithNominalText
        {
            get { return "Torque and stress amplitudes with nominal value (maximum)"; }
        }

        public String TorsionalStressAmplitudesSynthesisPlot
        {
            get { return "Torsional stress amplitudes (synthesis)"; }
        }

        public String TorsionalStressAmplitudesSingleOrderAndSynthesisPlot
        {
            get { return "Torsional stress amplitudes (single order and synthesis)"; }
        }
        public String TorqueAmplitudeWithNominalValuePlot
        {
            get { return "Torque amplitudes (synthesis with nominal torque)"; }
        }

        public String StressAmplitudeWithNominalValuePlot
        {
            get { return "Torsional stress amplitudes (synthesis with nominal stress)"; }
        }

        public String ApplicationFactorKaIcePlot
        {
            get { return "Application factor of ice impacting"; }
        }

        public String DampingTorqueAmplitudesSynthesisPlot
        {
            get { return "Damping torque amplitudes (synthesis)"; }
        }

        public String DampingTorqueSingleOrderAndSynthesisPlot
        {
            get { return "Damping torque amplitudes (single order and synthesis)"; }
        }

        public String ResultantTorqueAmplitudePlot
        {
            get { return "Resultant torque amplitude"; }
        }

        public String MeanIndicatedPressureCurve
        {
            get { return "Mean indicated pressure curve"; }
        }

        public String TotalDemandedPowerCurve
        {
            get { return "Total demanded power curve"; }
        }

        public String CylinderPressuresText
        {
            get { return "Absolute cylinder pressure"; }
        }

        public String AbsoluteCylinderPressureAtMcrPlot
        {
            get { return "Absolute cylinder pressure at MCR"; }
        }

        public String VectorSumsText
        {
            get { return "Vector sums"; }
        }

        public String PropellerCurvePlot
        {
            get { return "Propeller curve"; }
        }

        public String AllowableTimePassingBsrText
        {
            get { return "Allowable time passing BSR"; }
        }

        public String PowerMarginAtBsrPlot
        {
            get { return "Power margin at BSR"; }
        }

        public String WorstMisfiringSummaryText
        {
            get { return "Worst Misfiring Summary"; }
        }

        public String BarredSpeedRangeSummaryText
        {
            get { return "Barred speed range summary"; }
        }

        public String IceExcitationDataText
        {
            get { return "Ice excitation harmonic components data"; }
        }

        /// <summary>
        /// The three overrides only call the object defaults; the attribute hides them from editors
        /// and completion lists that honor EditorBrowsable.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            return base.ToString();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
    }
}
