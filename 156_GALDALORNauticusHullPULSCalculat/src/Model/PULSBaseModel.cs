/*
 * Holds a PULSData reference for a model node that derives from GenericBaseModel. IsEnabled
 * defaults to one static flag, so the result is the same for every instance of a type that does
 * not override it.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.ShipRules.Common.Puls;
using GALDALOR.Commons.GenericDataControl.GenericBaseModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public class PULSBaseModel : GenericBaseModel
    {
        /// <summary>
        /// Static, so changing it switches IsEnabled for all non-overriding models at once; it
        /// starts as false.
        /// </summary>
        public static bool DebugAllTreeEntriesOn = false;

        #region Private Fields
        private PULSData _rulesData;
        #endregion

        #region Constructors

        public PULSBaseModel(PULSData PULSData)
        {
            _rulesData = PULSData;
        }

        /// <summary>
        /// Leaves PULSData null until the property is assigned.
        /// </summary>
        public PULSBaseModel(CompositeConcept parent, string name)
            : base(parent, name)
        {

        }
        #endregion

        #region Public Properties
        public PULSData PULSData
        {
            get
            {
                return _rulesData;
            }
            set
            {
                _rulesData = value;
            }
        }
        #endregion

        public virtual bool IsEnabled()
        {
            return DebugAllTreeEntriesOn;
        }

    }
}
