// Description: Record history data model.
using System;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ShaftAlignment.Model {

    /// <summary>
    /// Represents an item in the ShaftModelHistory list
    /// </summary>
    public class HistoryItem {
        private readonly Guid _oid;
        private DateTime _timeStamp;
        private readonly string _change;
        private readonly DataModel _model;

        public HistoryItem(DataModel model, string change) {
            // Snapshot copy, so later edits to the caller's model don't change the recorded state.
            DataModel clonedModel = model.Clone();

            this._oid = Guid.NewGuid();
            // Local time, and only its short time form is exposed.
            this._timeStamp = DateTime.Now;
            this._change = change;
            this._model = clonedModel;
        }

        /// <summary>
        /// Changes unique identifier
        /// </summary>
        public Guid Oid {
            get {
                return _oid;
            }
        }

        /// <summary>
        /// Model with the change
        /// </summary>
        [XmlIgnore]
        public DataModel Model {
            get {
                // Returns a fresh copy so callers can't alter the stored snapshot. Restoring the
                // same item twice gives two separate models.
                return _model.Clone();
            }
        }

        /// <summary>
        /// Change's description
        /// </summary>
        public string Change {
            get {
                return _change;
            }
        }


        /// <summary>
        /// Time the change occured
        /// </summary>
        public string TimeStamp {
            get {
                // The date is dropped, so changes on different days can show the same time.
                return _timeStamp.ToShortTimeString();
            }
        }
    }
}
