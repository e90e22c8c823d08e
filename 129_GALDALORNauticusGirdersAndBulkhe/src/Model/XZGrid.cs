/*
 * Describes a grid of positions between an aft and a forward frame. It owns lists of Y positions,
 * Z positions and YZ grid rows, name prefixes, and generation settings: a start, a spacing and a
 * count per axis, plus create flags. The lists and the LengthParameter properties are created on
 * first access and attached to this object under fixed names, so readers never get null. Frame
 * numbers are normalised to start with '#'. Both constructors apply the same defaults; only the
 * named one also sets the scripting name that GetVariableName returns.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    using System;
    using System.Linq;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
    using System.Xml.Serialization;

    [Serializable]
    public class XZGrid : DynamicObject
    {
        private string _aftFrameNo;
        private RelationalList<ZPosition> _zPositions;
        private string _fwdFrameNo;
        private bool _isNonsymmetrical;
        private RelationalList<YPosition> _yPositions;
        private string _zPrefix;
        private string _yPrefix;
        private RelationalList<YZGridRow> yzgrids;
        private RelationalProperty<LengthParameter> _yPosStart;
        private RelationalProperty<LengthParameter> _zPosStart;
        private RelationalProperty<LengthParameter> _yPosDistance;
        private RelationalProperty<LengthParameter> _zPosDistance;
        private int _noOfYPositions;
        private int _noOfZPositions;
        private bool _createY;
        private bool _createZ;

        /// <summary>
        /// Created on first read as a list owned by this grid under the name "YZGrids"; ZPositions
        /// and YPositions use the same pattern through ??=-style assignment, so each list is built
        /// once.
        /// </summary>
        public RelationalList<YZGridRow> YZGrids
        {
            get
            {
                if(null == yzgrids)
                {
                    yzgrids = new RelationalList<YZGridRow>(this, "YZGrids", true);
                }
                return yzgrids;
            }
        }


        /// <summary>
        /// True once at least one YZ grid row exists; calling it also creates the empty list if
        /// none was there.
        /// </summary>
        public bool IsYZGrid()
        {
            return YZGrids.Count() > 0;
        }

        /// <summary>
        /// The scripting name is set to the dynamic name, and GetVariableName later returns it.
        /// </summary>
        public XZGrid(string dynamicName) : base(dynamicName)
        {
            base.ScriptableName = dynamicName;
            InitializeVariables();
        }

        public override void PerformAction(GALDALOR.Commons.DataFlow.IDataFlowSource[] sourceArray)
        {
        }

        public XZGrid() : base()
        {
            InitializeVariables();
        }

        /// <summary>
        /// Passes straight through to the base, but the attribute keeps the name out of XML written
        /// for this type.
        /// </summary>
        [XmlIgnore]
        public override string DynamicName
        {
            get { return base.DynamicName; }
            set { base.DynamicName = value; }
        }

        public RelationalList<ZPosition> ZPositions
        {
            get
            {
                return _zPositions ??
                (_zPositions = new RelationalList<ZPosition>(this, "ZPositions", true));
            }
        }

        public RelationalList<YPosition> YPositions
        {
            get
            {
                return _yPositions ??
                (_yPositions = new RelationalList<YPosition>(this, "YPositions", true));
            }
        }

        /// <summary>
        /// Adds the '#' prefix when it is missing, e.g. "12" is stored as "#12" while "#12" is kept
        /// as is; change notification is then raised explicitly after SetValue.
        /// </summary>
        [ValidPosition(false, false)]
        public string AftFrameNo
        {
            get { return _aftFrameNo; }
            set
            {
                if (value.StartsWith("#"))
                {
                    this.SetValue(ref _aftFrameNo, value);
                }
                else
                {
                    value = "#" + value;
                    this.SetValue(ref _aftFrameNo, value);
                }
                this.RaisePropertyChanged("AftFrameNo");
            }
        }

        /// <summary>
        /// Same '#' normalisation and explicit notification as AftFrameNo.
        /// </summary>
        [ValidPosition(false, false)]
        public string FwdFrameNo
        {
            get { return _fwdFrameNo; }
            set
            {
                if (value.StartsWith("#"))
                {
                    this.SetValue(ref _fwdFrameNo, value);
                }
                else
                {
                    value = "#" + value;
                    this.SetValue(ref _fwdFrameNo, value);
                }
                this.RaisePropertyChanged("FwdFrameNo");
            }
        }

        public bool IsNonsymmetrical
        {
            get { return _isNonsymmetrical; }
            set
            {
                this.SetValue(ref _isNonsymmetrical, value);
                this.RaisePropertyChanged("IsNonsymmetrical");
            }
        }

        public string YPrefix
        {
            get { return _yPrefix; }
            set
            {
                this.SetValue(ref _yPrefix, value);
                this.RaisePropertyChanged("YPrefix");
            }
        }

        public string ZPrefix
        {
            get { return _zPrefix; }
            set
            {
                this.SetValue(ref _zPrefix, value);
                this.RaisePropertyChanged("ZPrefix");
            }
        }

        protected override string GetVariableName()
        {
            return this.ScriptableName;
        }

        /// <summary>
        /// Defaults shared by both constructors: both frames "#0", symmetrical, prefixes "y" and
        /// "z"; the count and create settings stay at 0 and false.
        /// </summary>
        private void InitializeVariables()
        {
            _aftFrameNo = "#0";
            _fwdFrameNo = "#0";
            _isNonsymmetrical = false;
            _yPrefix = "y";
            _zPrefix = "z";
        }

        /// <summary>
        /// Excluded from XML. On first read a RelationalProperty is created with CreateParameter as
        /// its factory, and a change is raised once so bindings pick up the new parameter.
        /// ZPosStart, YPosDistance and ZPosDistance follow the same pattern.
        /// </summary>
        [XmlIgnore]
        public LengthParameter YPosStart
        {
            get
            {
                if (null == _yPosStart)
                {
                    _yPosStart = new RelationalProperty<LengthParameter>(this, "YPosStart", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("YPosStart");
                }
                return _yPosStart.Value;
            }

        }

        [XmlIgnore]
        public LengthParameter ZPosStart
        {
            get
            {
                if (null == _zPosStart)
                {
                    _zPosStart = new RelationalProperty<LengthParameter>(this, "ZPosStart", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("ZPosStart");
                }
                return _zPosStart.Value;
            }

        }

        [XmlIgnore]
        public LengthParameter YPosDistance
        {
            get
            {
                if (null == _yPosDistance)
                {
                    _yPosDistance = new RelationalProperty<LengthParameter>(this, "YPosDistance", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("YPosDistance");
                }
                return _yPosDistance.Value;
            }

        }

        [XmlIgnore]
        public LengthParameter ZPosDistance
        {
            get
            {
                if (null == _zPosDistance)
                {
                    _zPosDistance = new RelationalProperty<LengthParameter>(this, "ZPosDistance", CreateParameter<LengthParameter>);
                    RaisePropertyChanged("ZPosDistance");
                }
                return _zPosDistance.Value;
            }

        }

        /// <summary>
        /// The counts and create flags are excluded from XML, and every assignment raises change
        /// notification, even when the value is unchanged, because there is no equality check.
        /// </summary>
        [XmlIgnore]
        public int NoOfYPositions
        {
            get { return _noOfYPositions; }
            set
            {
                _noOfYPositions = value;
                RaisePropertyChanged("NoOfYPositions");
            }
        }

        [XmlIgnore]
        public int NoOfZPositions
        {
            get { return _noOfZPositions; }
            set
            {
                _noOfZPositions = value;
                RaisePropertyChanged("NoOfZPositions");
            }
        }



        [XmlIgnore]
        public bool CreateY
        {
            get { return _createY; }
            set
            {
                _createY = value;
                RaisePropertyChanged("CreateY");
            }
        }

        [XmlIgnore]
        public bool CreateZ
        {
            get { return _createZ; }
            set
            {
                _createZ = value;
                RaisePropertyChanged("CreateZ");
            }
        }
    }
}
