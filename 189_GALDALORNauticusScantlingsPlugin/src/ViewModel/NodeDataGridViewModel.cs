/*
 * Holds one grid row for a UV node: a reference coordinate type, a distance expression and a snap
 * panel for each of Y and Z, which map to the node's U and V sides. Each setter stores its value
 * only when it has changed. It then writes the value into Source's matching GUI expression
 * property, provided Source is set and holds something different. Assigning Source only stores it,
 * so UpdateValuesbySource must be called afterwards to load the node's current values into the
 * row.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    class NodeDataGridViewModel : Observable
    {
        private readonly IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

        public NodeDataGridViewModel()
        {
        }

        public int mNodeNo { get; set; }
        private EnumCoordinateType _referenceYCoord;
        public EnumCoordinateType mReferenceYCoord
        {
            get { return _referenceYCoord; }
            set
            {
                if (value != _referenceYCoord)
                {
                    _referenceYCoord = value;
                    if (Source != null && Source.CoordinateTypeUGUIExpression != _referenceYCoord)
                        Source.CoordinateTypeUGUIExpression = _referenceYCoord;
                }
            }
        }
        private LengthParameter _distanceYCoord = new LengthParameter();
        public LengthParameter mDistanceYCoord
        {
            get { return _distanceYCoord; }
            set
            {
                if (value != _distanceYCoord)
                {
                    _distanceYCoord = value;
                    // The test reads Source.UPos.Expression, while the write goes through
                    // UGUIExpression.
                    if (Source != null && Source.UPos.Expression != _distanceYCoord.Expression)
                        Source.UGUIExpression = _distanceYCoord.Expression;
                }
            }
        }

        public string mDistanceYCoordString
        {
            get { return mDistanceYCoord.Expression; }
            set
            {
                // Each edit builds a new LengthParameter instead of changing the current one. The
                // mDistanceYCoord setter then decides on write-back by comparing its text with
                // Source.
                mDistanceYCoord = new LengthParameter { Expression = value };
            }
        }
        private SnapPanelComboBoxItem _interSectPanelY;
        public SnapPanelComboBoxItem mInterSectPanelY
        {
            get { return _interSectPanelY; }
            set
            {
                if (_interSectPanelY != value)
                {
                    _interSectPanelY = value;
                    // Items are compared by their ToString text, so an item whose text matches the
                    // node's current snap panel is not written back.
                    if (Source != null && Source.SnapPanelUGUIExpression.ToString() != value.ToString())
                        Source.SnapPanelUGUIExpression = value;
                }
            }
        }
        private EnumCoordinateType _referenceZCoord;
        public EnumCoordinateType mReferenceZCoord
        {
            get { return _referenceZCoord; }
            set
            {
                if (value != _referenceZCoord)
                {
                    _referenceZCoord = value;
                    if (Source != null && Source.CoordinateTypeVGUIExpression != _referenceZCoord)
                        Source.CoordinateTypeVGUIExpression = _referenceZCoord;
                }
            }
        }
        private LengthParameter _distanceZCoord = new LengthParameter();
        public LengthParameter mDistanceZCoord
        {
            get { return _distanceZCoord; }
            set
            {
                if (value != _distanceZCoord)
                {
                    _distanceZCoord = value;
                    if (Source != null && Source.VPos.Expression != _distanceZCoord.Expression)
                        Source.VGUIExpression = _distanceZCoord.Expression;
                }
            }
        }

        public string mDistanceZCoordString
        {
            get { return mDistanceZCoord.Expression; }
            set
            {
                // Works like the Y distance: a new LengthParameter goes through mDistanceZCoord,
                // whose write-back targets VGUIExpression.
                mDistanceZCoord = new LengthParameter { Expression = value };
            }
        }
        private SnapPanelComboBoxItem _interSectPanelZ;
        public SnapPanelComboBoxItem mInterSectPanelZ
        {
            get { return _interSectPanelZ; }
            set
            {
                if (_interSectPanelZ != value)
                {
                    _interSectPanelZ = value;
                    if (Source != null && Source.SnapPanelVGUIExpression.ToString() != value.ToString())
                        Source.SnapPanelVGUIExpression = value;
                }
            }
        }

        /// <summary>
        /// Copies the node's values in through the backing fields, so the reference types and snap
        /// panels skip their setters and are not written back to Source.
        /// </summary>
        public void UpdateValuesbySource()
        {
            if (Source != null)
            {
                _referenceYCoord = Source.CoordinateTypeUGUIExpression;
                // The inner assignment runs first and sets the current parameter's text. The
                // string setter then wraps the same text in a new LengthParameter. Because that
                // text equals Source.UPos.Expression, the setter's guard writes nothing back.
                mDistanceYCoordString =
                    _distanceYCoord.Expression = Source.UPos.Expression;

                _referenceZCoord = Source.CoordinateTypeVGUIExpression;
                mDistanceZCoordString =
                    _distanceZCoord.Expression = Source.VPos.Expression;

                _interSectPanelY = Source.SnapPanelUGUIExpression;
                _interSectPanelZ = Source.SnapPanelVGUIExpression;
            }
        }

        private UVNode _source;
        public UVNode Source
        {
            get { return _source; }
            set
            {
                if (value != _source)
                {
                    _source = value;
                }
            }
        }
    }

}
