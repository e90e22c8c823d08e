using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using GALDALOR.NMCP.Common.Core;


using Brix = GALDALOR.Brix.Units;
using Brixc = GALDALOR.Brix.Common;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// define for all engine
    /// </summary>
    [XmlInclude(typeof(Clutch))]
    [XmlInclude(typeof(DieselEngine))]
    [XmlInclude(typeof(Gear))]
    [XmlInclude(typeof(ElasticCoupling))]
    [XmlInclude(typeof(Damper))]
    [XmlInclude(typeof(ReciprocatingPump))]
    [Serializable]
    public abstract class BaseComponent : Element
    {
        /// <summary>
        /// Guids of the inertias assigned to this component; resolved against the model on demand,
        /// never held as references.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Guid> ListInertiaOid
        {
            get { return _listInertiaOid; }
            set { _listInertiaOid = value; }
        }

        #region Methods

        /// <summary>
        /// add a inertia to this element’s contained list of inertias
        /// </summary>
        /// <param name="inertia">inertia that added to certain component</param>
        public virtual void Add(Inertia inertia)
        {
            // No duplicate check; adding the same inertia twice stores its Guid twice.
            ListInertiaOid.Add(inertia.Oid);
        }

        /// <summary>
        /// Remove a inertia from this element’s contained list of inertias
        /// </summary>
        /// <param name="inertia"></param>
        public void Remove(Inertia inertia)
        {
            // List.Remove drops only the first occurrence of a duplicated Guid.
            ListInertiaOid.Remove(inertia.Oid);
        }

        /// <summary>
        /// Contains a inertia from this element’s contained list of inertias
        /// </summary>
        /// <param name="inertia"></param>
        public bool Contains(Inertia inertia)
        {
            return ListInertiaOid.Contains(inertia.Oid);
        }

        /// <summary>
        /// Orphan when the base rule says so, or when none of the listed Guids resolves to an
        /// element in the model; an empty list counts as orphan.
        /// </summary>
        public override bool IsOrphan(ITvcModel model)
        {
            if (base.IsOrphan(model))
            {
                return true;
            }

            bool isOrphan = true;

            foreach (Guid oj in _listInertiaOid)
            {
                if (TvcDataModelHelper.FindElementByGuid(model, oj)
                    != null)
                {
                    isOrphan = false;
                    break;
                }
            }

            return isOrphan;
        }

        public override void Validate()
        {
            base.Validate();
            // Validation fails for a component that has no resolvable inertia.
            if (IsOrphan(TvcDataModel.Current))
            {
                throw new NmcpException(
                    string.Format("{0} contains no inertia",
                    ScriptableName));
            }
        }
        #endregion
        #region Attributes

        /// <summary>
        /// RPM reduction ratio for Gear
        /// </summary>
        [Description("RPM reduction ratio")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double RpmRatio
        {
            // The ratio comes from the first listed inertia; an empty list, and
            // an unresolved or non-inertia element falls back to 1.
            get
            {
                Inertia inertia = ListInertiaOid.Count > 0 ?
                    TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, ListInertiaOid[0])
                    as Inertia : null;

                if (inertia != null)
                {
                    return inertia.RpmRatio;
                }
                return 1;
            }
        }
        /// <summary>
        /// identify the Inertia belong to this element
        /// </summary>
        private List<Guid> _listInertiaOid = new List<Guid>();
        #endregion
    }
}
