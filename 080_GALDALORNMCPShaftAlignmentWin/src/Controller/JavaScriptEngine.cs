/*
 * Runs user JavaScript against the shaft-alignment data model and serves name completion for the
 * script editor. One JavaScriptExpression parses and evaluates each script inside a transacted
 * execution context, so a run either commits its variable bindings or cancels them. While a script
 * runs, a clone of the data model lets the assignment callback reject names already held by
 * scriptable objects, and outside bind and unbind calls are ignored unless forced. After a
 * successful run the model is refreshed and one geometry change is fired. The autocompletion
 * helper reads the same context and type lists.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Brix.Scripting;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controller
{
    public class JavaScriptEngine : IScriptingService, IAutoComplete
    {
        private readonly TransactedJavaScriptExecutionContext _context;
        private readonly JavaScriptExpression _jsExpression;
        /// <summary>
        /// Static, so the reflected type scan runs once and every engine instance shares the
        /// result.
        /// </summary>
        private static IList<Type> _knownTypes;
        private static IList<Type> _globalTypes;
        private readonly AutocompletionHelper _helper;
        /// <summary>
        /// True only while Execute runs; it makes bind and unbind calls ignored unless forced, and
        /// turns on the name-reuse check in the assignment callback.
        /// </summary>
        private bool _excuting;
        /// <summary>
        /// Snapshot of the model taken at the start of each Execute; its ScriptableObjects hold the
        /// names a running script may not assign to.
        /// </summary>
        private DataModel _saDataModelData;
        private readonly IDataModelManager _dataModelManager;
        private readonly ISaExceptionHandler _handler;

        public JavaScriptEngine(IDataModelManager idmm, SaController controller, ISaExceptionHandler handler)
        {
            InitializeKnownTypes();
            var items = new List<object>();
            // With a controller, it becomes a global object of the expression and SaController is
            // registered as a global type, so scripts and completions can reach its members
            // directly.
            if(controller != null)
            {
                InitializeGlobalTypes();
                items.Add(controller);
                _jsExpression = new JavaScriptExpression(_knownTypes, items);
            }
            else
            {
                _jsExpression = new JavaScriptExpression(_knownTypes);
            }

            // Perform no unquoting. That allows automatic unquoting based on the native 
            // type of the string - giving a more native like programming experience.
            _jsExpression.Options.StringUnquotingOption = JavaScriptExpression.StringUnquotingOptions.DoNoUnquoting;

            _context = new TransactedJavaScriptExecutionContext(new JavaScriptExecutionContext());
            _dataModelManager = idmm;
            // Runs before every script assignment. Example: if the model already holds an object
            // named "shaft1" and a script runs "shaft1 = ...", the exception is thrown, caught in
            // Execute, and the transaction is cancelled. Otherwise an assigned model element or
            // propeller takes the variable name as its ScriptableName.
            _jsExpression.NotifyBeforeVariableAssigned((varName, oldValue, value) => 
            {
                if( _saDataModelData != null)
                {
                    foreach (IScriptableObject so in _saDataModelData.ScriptableObjects)
                    {
                        if (so.ScriptableName == varName && _excuting)
                        {
                            throw new Exception(string.Format("{0} has been created, cannot be re-assigned to a new variable", varName));
                        }
                    }
                }

                ModelElementBase meb = value as ModelElementBase;
                if (meb != null)
                {
                    meb.ScriptableName = varName;
                }
                Propeller prop = value as Propeller;
                if (prop != null)
                {
                    prop.ScriptableName = varName;
                }
            });

            _handler = handler;

            // The helper reads the same execution context and item list, so completions reflect
            // variables bound so far and the controller object.
            _helper = new AutocompletionHelper(
                _context,
                new List<string> { "GALDALOR.NMCP.ShaftAlignment.Win.Controller" },
                _globalTypes,
                items,
                _knownTypes)
            {
                IncludeNamespaces = false,
                RestrictCompletions = true
            };
        }

        public void BindVariable(string variableName, object value)
        {
            BindVariable(variableName, value, false);
        }

        public void BindVariable(string variableName, object value, bool force)
        {
            // While a script runs, outside binds are dropped unless force is set, so the open
            // transaction is not changed from outside.
            if (_excuting && !force)
            {
                return;
            }

            if (!_context.HasVariable(variableName))
            {
                _context.BindVariable(variableName, value);
            }
            else
            {
                // Rebinds only when the stored object is a different reference; binding the same
                // object again does nothing.
                if (_context.HasVariable(variableName) && _context.GetValue(variableName) != value)
                {
                    _context.UnbindVariable(variableName);
                    _context.BindVariable(variableName, value);
                }
            }
        }

        public void UnbindVariable(string variableName)
        {
            UnbindVariable(variableName, null, false);
        }

        public void UnbindVariable(string variableName, object value, bool force)
        {
            if (_excuting && !force)
            {
                return;
            }
            if (_context.HasVariable(variableName))
            {
                // With a value given, the variable is removed only if it still refers to that same
                // object, so a caller holding an older object cannot unbind a newer binding.
                if(value != null && _context.GetValue(variableName) != value)
                {
                    return;
                }
                _context.UnbindVariable(variableName);
            }
        }

        public bool Execute(string script)
        {
            // Null or empty scripts return false without touching the context or the model.
            if (string.IsNullOrEmpty(script))
                return false;

            bool result;
            try
            {
                // Both flags are set in one assignment and stay set until the finally block.
                _excuting = _dataModelManager.Data.PauseGeometryChanged = true;
                _context.BeginTransaction();
                if (_dataModelManager != null)
                {
                    // Cloned before parsing, so the callback compares against the objects that
                    // existed before this script began.
                    _saDataModelData = _dataModelManager.Data.Clone() as DataModel;
                }
                _jsExpression.Parse(script);
                var value = _jsExpression.Evaluate(_context);
                // A null evaluation result counts as failure: the transaction is cancelled and a
                // generic message goes to the handler, if one was supplied.
                if (value != null)
                {
                    _context.EndTransaction();
                    result = true;
                }
                else
                {
                    _context.CancelTransaction();
                    result = false;
                    _handler?.Handle(new Exception("Cannot execute. Please check if any rules are broken."));
                }
            }
            catch (Exception ex)
            {
                // Any parse or evaluation error, including the callback's name-reuse exception,
                // rolls back the transaction and is passed on wrapped with the same message.
                _context.CancelTransaction();
                result = false;
                _handler?.Handle(new Exception(ex.Message, ex));
            }
            finally
            {
                // Cleared even when evaluation throws, so later bind calls and assignments are not
                // blocked.
                _excuting = _dataModelManager.Data.PauseGeometryChanged = false;
            }

            // Refresh and the geometry notification run only on success and only after the flags
            // are cleared.
            if (result && _dataModelManager != null)
            {
                _dataModelManager.Refresh();
                _dataModelManager.Data.FireGeometryChange();
            }
            return result;
        }
        
        /// <summary>
        /// Collects every exported type in the assemblies of ModelElementBase, Propeller and
        /// PropellerSkew that derives from one of those three, plus every enum in those assemblies,
        /// then the nested types of the collected ones.
        /// </summary>
        private static void InitializeKnownTypes()
        {
            if (_knownTypes == null)
            {
                _knownTypes = new List<Type>();
                List<Type> bt = new List<Type>();
                bt.Add(typeof(ModelElementBase));
                bt.Add(typeof(Propeller));
                bt.Add(typeof(GALDALOR.NMCP.Common.Graphics.PropellerSkew));
                foreach (Type t in bt)
                {
                    foreach (var type in t.Assembly.GetExportedTypes())
                    {
                        if (t.IsAssignableFrom(type))
                        {
                            _knownTypes.Add(type);
                        }
                        else if (type.IsEnum)
                        {
                            _knownTypes.Add(type);
                        }
                    }
                }

                //add some nested types
                int count = _knownTypes.Count;
                // The count is taken before the loop, so nested types added here are not scanned
                // again for their own nested types.
                for (int i = 0; i < count; i++)
                {
                    foreach (var type in _knownTypes[i].GetNestedTypes())
                    {
                        _knownTypes.Add(type);
                    }
                }
            }

        }

        private static void InitializeGlobalTypes()
        {
            if (_globalTypes == null)
            {
                _globalTypes = new List<Type>();

                _globalTypes.Add(typeof(SaController));
            }
        }

        public object GetValue(string variableName)
        {
            return (_context.GetValue(variableName));
        }

        /// <summary>
        /// Any failure in the helper yields an empty sequence instead of an exception, so the
        /// editor just shows no suggestions.
        /// </summary>
        public IEnumerable<ISymbol> GetCompletionAlternatives(string incompleteExpression)
        {
            try
            {
                return _helper.GetCompletionAlternatives(incompleteExpression);
            }
            catch (Exception)
            {
                // nothing to return.
            }

            return GetEmptySequence();
        }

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

        private IEnumerable<ISymbol> GetEmptySequence()
        {
            yield break;
        }

        /// <summary>
        /// Names currently bound in the execution context, including those left by committed
        /// scripts.
        /// </summary>
        public IEnumerable<string> GetVariable
        {
            get
            {
                if (_context != null)
                {
                    return _context.VariableNames;
                }
                return null;
            }
        }

        public bool IsExcuting
        {
            get { return _excuting; }
        }
    }
}
