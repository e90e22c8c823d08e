using System.Text;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// Base for plugin parameters. On construction it binds to scripting when it has a variable
    /// name and registers in data flow when asked to, then generates script update commands and
    /// forwards change notifications to a model ancestor.
    /// </summary>
    public abstract class ParameterBase : PluginModelBase
    {
        private const string _name = "LP";
        private readonly bool _doRegisterInDataFlow;
        protected bool _useLocalInitializationScope;
        private readonly bool _notifyStructurePropertiesChanged;
        private readonly bool _notifyGeometryChanged;
        private readonly WorkspaceObject _parent;
        // Using a delegate instead of assuming that parent (or ancestor) is WorkspaceObject avoids client specific assemblies (Hull Structure's GeometryBaseObjectService).
        // This could also be done with an interface. GetAncestor<IModelChanged> wanted, but GetAncestor doesn't work with interfaces.
        private NotifyFunc _notifyFunc;
        /// <summary>
        /// Use just after the constructor, or before setting the value array, in the client code for geometry parameters in Plugin (Length, Angle etc.). Using this means that it is assumed that the value will be changed.
        /// This will make sure that the command appended by AppendUpdateCommand sets the value as well as with an Evaluate command that updates the value in the scripting service using its stored expression.
        /// Normally, if neither SetValueCommand or SetExpression are used, the value is not stored in the value array that is serialized, and thus not written to the .command file.
        /// </summary>
        protected void SetValueUpdateCommand()
        {
            SetExpression = false;
            SetValue = true;
        }
        private bool SetValue { get; set; } = true;
        private bool SetExpression { get; set; }
        /// <summary>
        /// Use just after the constructor, or before setting the expression string array, in the client code for geometry parameters in Plugin (Length, Angle etc.).
        /// This turns off the "Value" - ending of the relational name that is sent back from  _parameterBase.AppendUpdateCommand.
        /// This will make sure that the command appended by AppendUpdateCommand sets the expression string array (as well as with an Evaluate command that updates the value in the scripting service using its stored expression).
        /// Normally, if neither SetValueCommand or SetExpression are used, the value is not stored in the value array that is serialized, and thus not written to the .command file.
        /// </summary>
        protected void SetExpressionUpdateCommand()
        {
            SetValue = false;
            SetExpression = true;
        }
        
        /// <summary>
        /// Use this in the client code for attribute parameters in Plugin (BoolParameter, DoubleParameter, StringParameter).
        /// This will not turn off anything that the SetValueUpdateCommand or SetExpressionUpdateCommand has set, but will only use command appended by AppendUpdateCommand set the value array.
        /// </summary>
        public void SetParameterUpdateCommand()
        {
            SetValue = false;
            SetExpression = false;
        }

        protected ParameterBase()
        {
            Register("Geometry");
        }

        protected ParameterBase(ParameterServiceRegistration registerInServices)
        {
            _doRegisterInDataFlow = registerInServices.DataFlow;
            Register("Geometry");
        }

        protected ParameterBase(ParameterServiceRegistration registerInServices, WorkspaceObject parent, bool notifyGeometryChanged, bool notifyStructurePropertiesChanged)
        {
            _parent = parent;
            _notifyGeometryChanged = notifyGeometryChanged;
            _notifyStructurePropertiesChanged = notifyStructurePropertiesChanged;
            _doRegisterInDataFlow = registerInServices.DataFlow;
            Register("Geometry");
        }
        
        /// <summary>
        /// Used in, for instance the LengthParameter or StringParameter, when the ValueChanged event is triggered
        /// </summary>
        protected void ParameterChanged()
        {
            // The notify delegate is resolved once, on the first change, because the parent chain
            // may not exist during construction. When no ancestor is found it stays null and the
            // lookup repeats on the next change.
            if (_notifyFunc == null && (_notifyGeometryChanged || _notifyStructurePropertiesChanged))
            {
                IModelChangedImplementor modelChangedParent = _parent.GetAncestor(a => a is IModelChangedImplementor) as IModelChangedImplementor;

                // Geometry notification wins when both flags are set; only one delegate is ever
                // used.
                if (_notifyGeometryChanged)
                {
                    _notifyFunc = modelChangedParent?.NotifyGeometryChanged;
                }
                else if (_notifyStructurePropertiesChanged)
                {
                    _notifyFunc = modelChangedParent?.NotifyStructurePropertiesChanged;
                }
            }
            _notifyFunc?.Invoke();
        }

        /// <summary>
        /// Used in LengthParameter.Value, AngleParameter.Value when the value is set by the user/ plugin code (.NET value), not from a string expression.
        /// The CalculationScope pattern can cause this to be called multiple times (for example when loading from file, and during initialization).
        /// BeginUpdate addCommand is set to false, to avoid accumulating the value in the arguments array. That array contains the value set from, for instance, a GUI,
        /// or via scripting (.command / etc.).
        /// </summary>
        protected void StartDataFlowUpdateFromParameter()
        {
            if (DataFlowService.Service == null || DataFlowEntry == null)
            {
                return;
            }

            // While suspended, only the notification is sent; an update cycle started now would
            // run before suspended changes have settled.
            if (DataFlowService.Service.IsSuspended)
            {
                NotifyChanged();
            }
            else
            {
                // BeginUpdate must come before NotifyChanged so the change belongs to this update,
                // and UpdateAsync then propagates it.
                DataFlowService.Service.BeginUpdate("Geometry");
                NotifyChanged();
                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        public override void RegisterInDataFlow(string group)
        {
            if (_doRegisterInDataFlow)
            {
                GetDataFlowService()?.Register(group, _name, this);
            }
        }

        /// <summary>
        /// Called from the constructors, so the virtual RegisterInDataFlow and the variable name
        /// lookup run before derived constructors have finished.
        /// </summary>
        private void Register(string dataFlowGroup)
        {
            if (GetVariableName() != null)
            {
                GetScriptingService()?.BindVariable(GetVariableName(), this);
            }

            if (_doRegisterInDataFlow)
            {
                RegisterInDataFlow(dataFlowGroup);
            }
        }

        /// <summary>
        /// This method generates a command that will update the root number array for the Model command that we are generating. This typically occurs when the ValueChanged method is triggered
        /// that in turn triggers the handler for this command. We need to know
        /// Model > my assembly reference name as a string (typically "LibraryPanel" or "Panel:Xsection" etc.)
        ///       > the .Value / .Direction / .Name part  - the relation name (see partialName)
        /// This is always needed, regardless of Full or partial model command generation.
        /// If it is full model command generation, we need to know the object name, and the path to where we find the object (from the .ScriptableName property
        /// or main object and a string)
        /// </summary>
        /// <param name="value">The value to update to in the object (including SET if the value string starts with SET)</param>
        /// <param name="builder">The StringBuilder used for the command generation</param>
        protected bool AppendUpdateCommand(string value, StringBuilder builder)
        {
            // A scriptable name of its own takes precedence; otherwise the path is
            // "parent.Property". Without either no command can be written, and false tells the
            // caller nothing was appended.
            if (!string.IsNullOrWhiteSpace(ScriptableName))
            {
                builder.Append(ScriptableName);
            }
            else if (TryGetParent(out Concept parent, out string propertyName))
            {
                builder.Append(parent.ScriptableName);
                builder.Append(".");
                builder.Append(propertyName);
            }
            else
            {
                return false;
            }

            // Expression mode wins over value mode. An expression is written quoted, for example
            // X.Expression = "a+b"; a value is written raw, for example X.Value = 5;
            if (SetExpression)
            {
                builder.Append(".Expression = \"");
                builder.Append(value);
                builder.Append("\";");
            }
            else if (SetValue)
            {
                builder.Append(".Value = ");
                builder.Append(value);
                builder.Append(";");
            }
            else
            {
                // Attribute parameters assign directly, for example X = true;
                builder.Append(" = ");
                builder.Append(value);
                builder.Append(";");
            }
            builder.AppendLine();
            return true;
        }

        private bool TryGetParent(out Concept parent, out string propertyName)
        {
            PropertyRelation parentRelation = ((IRelationalObject)this).GetParentRelation() as PropertyRelation;
            parent = parentRelation?.Target as Concept;
            propertyName = parentRelation?.PropertyName;
            
            // Both a Concept parent and a non-blank property name are needed to build the
            // "parent.Property" path.
            return parent != null && !string.IsNullOrWhiteSpace(propertyName);
        }

        protected virtual bool IsObjectValid(object obj)
        {
            return true;
        }
    }
}
