/*
 * Serves as the base for one model element's values under one operating condition. Each instance
 * gets its own Guid at construction and links to an Owner, which is left out of XML, and to an
 * OperatingCondition. OperatingConditionIndex and OperatingConditionName read and write through
 * that OperatingCondition, so they need it set and change the shared condition object. Clone
 * returns null here and is meant to be overridden.
 */
using System;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class ConditionDependentProperties
    {
        private readonly Guid _oid;

        protected ConditionDependentProperties()
        {
            _oid = Guid.NewGuid();
        }

        public Guid Oid
        {
            get { return _oid; }
        }

        [XmlIgnore]
        public ModelElementBase Owner { get; set; }

        public virtual ConditionDependentProperties Clone(OperatingCondition oc, ModelElementBase s)
        {
            return null;
        }

        #region Grouping Statistics By Operating Condition


        public OperatingCondition OperatingCondition { get; set; }

        [XmlIgnore]
        public int OperatingConditionIndex
        {
            get { return OperatingCondition.Index; }
            set { OperatingCondition.Index = value; }
        }
        [XmlIgnore]
        public string OperatingConditionName
        {
            get
            {
                return OperatingCondition.Name;
            }
            set
            {
                OperatingCondition.Name = value;
            }
        }

        #endregion

    }
}
