/*
 * Base for the elements of a shaft alignment model, giving each an index, an object id, a
 * description, a scripting name and an abstract axial position. Elements keep
 * per-operating-condition input as ConditionDependentProperties exposed through
 * ConditionInputBase. The base returns null there, so the lookup and renaming helpers here work
 * only on subclasses that override it. Operating conditions are matched by Oid, never by name or
 * index, which lets UpdateConditionDependentInput refresh stored names and indices after the
 * model's conditions change. The Name setter keeps the scripting service bound to the current
 * name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

using GALDALOR.Brix.Units;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public abstract class ModelElementBase : IScriptableObject, IValidate
    {
        protected string _description = "";
        protected Guid _oid;
        protected int _index;
        protected bool _enabled = true;
        protected DataModel _dataModel;

        protected ModelElementBase()
        { }

        /// <summary>
        /// Categories compare as strings, so the six leading carriage returns put Basis ahead of
        /// General, which has five, when the grid sorts categories alphabetically.
        /// </summary>
        [Description("Index of element")]
        [Category("\r\r\r\r\r\rBasis")]
        [ReadOnly(true)]
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        [Browsable(false)]
        public Guid Oid
        {
            get { return _oid; }
            set { _oid = value; }
        }

        [Description("Description of element")]
        [Category("\r\r\r\r\rGeneral")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public virtual void AddConditionalInput(ConditionDependentProperties cdp)
        { }

        public virtual void DeleteConditionalInput(ConditionDependentProperties cdp)
        { }

        public virtual void UpdateConditionDependentInput(DataModel model)
        {
            UpdateConditionName(model);
        }

        /// <summary>
        /// Each condition entry is compared against every model condition; an entry whose Oid is no
        /// longer in the model keeps its old name and index.
        /// </summary>
        private void UpdateConditionName(DataModel model)
        {
            foreach (ConditionDependentProperties cd in ConditionInputBase)
            {
                foreach (OperatingCondition oc in model.OperatingConditions)
                {
                    if (cd.OperatingCondition.Oid == oc.Oid)
                    {
                        cd.OperatingCondition.Name = oc.Name;
                        cd.OperatingCondition.Index = oc.Index;
                    }
                }
            }
        }

        public abstract Length Position { get; set; }

        public virtual void CopyMaterialFromElement(ModelElementBase m)
        {
        }

        public virtual List<string> GetParameterLine(OperatingCondition oc, UnitQuantity unit)
        {
            return null;
        }

        public virtual String GetToolTipText(ShaftObjectType type)
        {
            return null;
        }

        /// <summary>
        /// Returns true at the first entry whose condition Oid matches, and false for an element
        /// with no entries.
        /// </summary>
        public bool HasConditionalInput(OperatingCondition operatingCondition)
        {
            bool hasConditionalInput = false;
            foreach (ConditionDependentProperties cd in ConditionInputBase)
            {
                if (cd.OperatingCondition.Oid == operatingCondition.Oid)
                    hasConditionalInput = true;

                if (hasConditionalInput)
                    break;
            }

            return hasConditionalInput;
        }

        /// <summary>
        /// Returns 0 both when the first entry matches and when none does, so HasConditionalInput
        /// is needed to tell the two apart; for example, no match among three entries gives 0, and
        /// a match on the third gives 2.
        /// </summary>
        public int ConditionalInputIndex(OperatingCondition operatingCondition)
        {
            int index = 0;
            for (int i = 0; i < ConditionInputBase.Count(); i++)
            {
                if (ConditionInputBase.ElementAt(i).OperatingCondition.Oid == operatingCondition.Oid)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        public virtual ModelElementBase Clone()
        {
            return null;
        }

        [Browsable(false)]
        [XmlIgnore]
        public DataModel DataModel
        {
            get { return _dataModel; }
            set { _dataModel = value; }
        }

        [XmlIgnore]
        public virtual IEnumerable<ConditionDependentProperties> ConditionInputBase
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when no entry matches the condition's Oid.
        /// </summary>
        public ConditionDependentProperties GetConditionalInput(OperatingCondition oc)
        {
            return ConditionInputBase.FirstOrDefault(c => c.OperatingCondition.Oid == oc.Oid);
        }

        [Browsable(false)]
        public string ScriptableName { get; set; }

        [Description("The name of the element")]
        [Category("\r\r\r\r\r\rBasis")]
        public string Name
        {
            get { return ScriptableName; }
            set
            {
                // IsValidName also receives the current name, and a failing check throws before
                // any binding changes.
                if (!SaUtilities.IsValidName(value, ScriptableName))
                {
                    throw new NmcpException(string.Format(
                        "The element contains an invalid name. Duplicated name, name starting with number or name with blank " +
                        "in string are not allowed. \"{0}\"\r\n", value));
                }

                // The old name is unbound before the new one is bound, and ScriptableName is set
                // last; setting the same name again leaves the bindings untouched. This uses
                // DataModel.Current, not the element's own DataModel.
                if (ScriptableName != value)
                {
                    DataModel.Current.ScriptingService.UnbindVariable(ScriptableName, null, true);
                    DataModel.Current.ScriptingService.BindVariable(value, this, true);
                    ScriptableName = value;
                }
            }
        }

        public virtual void Validate()
        { }
    }
}
