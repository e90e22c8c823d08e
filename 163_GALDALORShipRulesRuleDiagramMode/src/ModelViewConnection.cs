/*
 * An edge between two items of one model view, with the side of each item it attaches to and a
 * list of route points. Both ends are kept as object references and as Oids, but only the Oids,
 * orientations and route are written to XML. After loading, the From and To getters resolve the
 * Oids lazily against the owning view once ModelView is set, which UpdateRelations does. Building
 * a connection through either constructor that takes a parent view adds it to that view's
 * connection list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    [Serializable]
    public class ModelViewConnection
    {
        ModelView _modelView;
        ModelViewItem _from;
        ModelViewItem _to;
        ConnectorOrientation _fromConnectorOrientation;
        ConnectorOrientation _toConnectorOrientation;
        /// <summary>
        /// Intermediate points of the drawn line; the list starts empty.
        /// </summary>
        public List<Point> Route
        {
            get { return _route; }
            set { _route = value; }
        }
        List<Point> _route = new List<Point>(); 

		/// <summary>
		/// Guid.Empty marks an end that is not set. CleanUp drops connections that have such an
		/// end.
		/// </summary>
		Guid _fromOid = Guid.Empty;
		Guid _toOid = Guid.Empty;

        /// <summary>
        /// Excluded from XML, so it is null after loading until something sets it.
        /// </summary>
        [XmlIgnore]
        public TaskReference GrandParentTask
        {
            get;
            set;
        }

        #region Construction
        /// <summary>
        /// Used by XmlSerializer. The connection stays outside any view's list and has no resolved
        /// ends until ModelView and the Oids are set.
        /// </summary>
        public ModelViewConnection()
        {
        }

        public ModelViewConnection( ModelView parent, ModelViewItem fromItem, ModelViewItem toItem,
                            String fromConnectorOrientationId, String toConnectorOrientationId)
        {
            // convert Orientation string id to enumeration
            ConnectorOrientation fromOrientation = GetOrientationFromId(fromConnectorOrientationId);
            ConnectorOrientation toOrientation = GetOrientationFromId(toConnectorOrientationId);

            // store all relevant data in the connection
            Init(parent, fromItem, toItem, fromOrientation, toOrientation);
        }
        /// <summary>
        /// Used in the Linking task, to create new connections
        /// </summary>
        public ModelViewConnection(ModelView parent, ModelViewItem fromItem, ModelViewItem toItem,
                           ConnectorOrientation fromConnectorOrientation, ConnectorOrientation toConnectorOrientation)
        {
            Init(parent, fromItem, toItem, fromConnectorOrientation, toConnectorOrientation);
        }

        /// <summary>
        /// Compares end Oids in one direction only, so an existing A→B does not count as B→A.
        /// Connections with an unresolved end are skipped. fromItem and toItem must be non-null
        /// because their Oid is read.
        /// </summary>
        public static bool AlreadyExists(ModelView parent, ModelViewItem fromItem, ModelViewItem toItem)
        {
            foreach (ModelViewConnection connection in parent.ModelViewConnections)
            {
                if (connection.From != null && connection.To != null)
                {
                     if (connection.From.Oid == fromItem.Oid &&
                            connection.To.Oid == toItem.Oid)
                 {
                     return true;
                 }
             }
          }

            return false;
        }


        /// <summary>
        /// Adds this connection to the parent's list without any duplicate check; AlreadyExists can
        /// be called beforehand where duplicates matter. The parent and both items must be
        /// non-null.
        /// </summary>
        public void Init(ModelView parent, ModelViewItem fromItem, ModelViewItem toItem,
                        ConnectorOrientation fromConnectorOrientation, ConnectorOrientation toConnectorOrientation)
        {
            _modelView = parent;

            _from = fromItem;
            _fromOid = fromItem.Oid;
            _to = toItem;
            _toOid = toItem.Oid;
            _fromConnectorOrientation = fromConnectorOrientation;
            _toConnectorOrientation = toConnectorOrientation;

            _modelView.ModelViewConnections.Add(this);
        }

        /// <summary>
        /// Matches "Bottom", "Top", "Left" and "Right" exactly and case-sensitively. Any other
        /// string, null included, gives ConnectorOrientation.None.
        /// </summary>
        private static ConnectorOrientation GetOrientationFromId(string id)
        {
            ConnectorOrientation fromOrientation = ConnectorOrientation.None;

            if (id == "Bottom")
            {
                fromOrientation = ConnectorOrientation.Bottom;
            }
            else if (id == "Top")
            {
                fromOrientation = ConnectorOrientation.Top;
            }
            else if (id == "Left")
            {
                fromOrientation = ConnectorOrientation.Left;
            }
            else if (id == "Right")
            {
                fromOrientation = ConnectorOrientation.Right;
            }
            return fromOrientation;
        }

        #endregion

        #region Properties


        [XmlIgnore]
        public ModelView ModelView
        {
            get
            {
                return _modelView;
            }
            set
            {
                _modelView = value;
            }
        }


        [XmlIgnore]
        public ModelViewItem From
        {
            // Resolution searches only the top level of the owning view, and the result is cached
            // in _from. The getter stays null while FromOid is empty, ModelView is unset, or no
            // item has that Oid.
            get
            {
                // try to resolve ID to reference if needed.
                // This is done when FromOid has been changed.
                if (_from == null &&
                    _fromOid != Guid.Empty &&
                    _modelView != null)
                {
                    _from = _modelView.GetModelViewItemFromID(_fromOid, false);

                }

                return _from;
            }
            // The value must be non-null because its Oid is copied, which keeps FromOid in step
            // with the reference.
            set
            {
                _from = value;
                _fromOid = _from.Oid;
            }
        }

        /// <summary>
        /// Setting FromOid does not clear a cached From reference, so From re-resolves only while
        /// _from is still null.
        /// </summary>
        public Guid FromOid
        {
            get
            {
                return _fromOid;
            }
            set
            {
                _fromOid = value;
            }
        }

        [XmlIgnore]
        public ModelViewItem To
        {
            // This works like From: a lookup at the top level only, cached in _to once found.
            get
            {
              // try to resolve ID to reference if needed.
                // This is done when ToOid has been changed.
                if (_to == null &&
                    _toOid != Guid.Empty &&
                    _modelView != null)
                {
                    _to = _modelView.GetModelViewItemFromID(_toOid, false);
                }

                return _to;
            }
            // The value must be non-null. The setter keeps ToOid in step with the reference.
            set
            {
                _to = value;
                _toOid = _to.Oid;
            }
        }


        /// <summary>
        /// As with FromOid, changing ToOid does not drop an already cached To reference.
        /// </summary>
        public Guid ToOid
        {
            get
            {
                return _toOid;
            }
            set
            {
                _toOid = value;
            }
        }



        public ConnectorOrientation FromConnectorOrientation
        {
            get
            {
                return _fromConnectorOrientation;
            }
            set
            {
                _fromConnectorOrientation = value;
            }
        }

        public ConnectorOrientation ToConnectorOrientation
        {
            get
            {
                return _toConnectorOrientation;
            }
            set
            {
                _toConnectorOrientation = value;
            }
        }

        #endregion






    }
}
