/*
 * Defines the plane entries for girders, stringers, longitudinal plane bulkheads and decks, each
 * derived from PlaneTwoPointsAxis. The base class subscribes to the start and end length
 * parameters, so a change in either one rebuilds ID through the subclass's SetID. A start value
 * given without an end is copied into the end. YzGridPosition writes the start from a grid choice,
 * while a direct edit of the start clears that choice. Each subclass fixes its surface function
 * type and ID prefix.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Service.Model;


namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Base class for a plane defined by start and end positions along an axis. The ID is rebuilt
    /// from the positions whenever the start or end changes.
    /// </summary>
    public abstract class PlaneTwoPointsAxis : Observable
    {
        /// <summary>
        /// True only while YzGridPosition is writing the start expression. It tells the start
        /// handler not to clear the grid choice it is setting.
        /// </summary>
        private bool _comboBoxUpdate = false;
        private EnumIntersectPlane _axis = new EnumIntersectPlane();
        private string _yzGridPosition;


        public GALDALOR.Commons.ModelCore.IScriptingService ScriptingService { get; set; }

        public DatagridLengthParameter PositionStartParameter { get; set; }

        public DatagridLengthParameter PositionEndParameter { get; set; }

        public EnumSurfaceFunctionType FunctionType { get; set; }

        public EnumSurfaceFunctionTypeLevel2 FunctionType2 { get; set; }

        public BoolParameter WaterTight { get; set; }

        public BoolParameter SplitAtInnerStructure { get; set; }

        public string YzGridPosition
        {
            get { return _yzGridPosition; }
            set
            {
                _yzGridPosition = value;
                // The flag guards the write below. Without it, the start handler would reset
                // _yzGridPosition to empty straight after it was set.
                _comboBoxUpdate = true;
                PositionStartParameter.Expression = _yzGridPosition;
                RaisePropertyChanged("PositionStartParameter");
                RaisePropertyChanged("YzGridPosition");
                _comboBoxUpdate = false;
            }
        }
        public EnumIntersectPlane Axis
        {
            get { return _axis; }
            // The setter raises no change notification.
            set { _axis = value; }
        }

        protected string _id = "";
        public string ID
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("ID");
            }
        }

        /// <summary>
        /// Handlers are attached before YzGridPosition is set. The empty write at the end can
        /// therefore already run the subclass's SetID before the subclass constructor body runs,
        /// and the subclass constructors then reset _id to empty.
        /// </summary>
        protected PlaneTwoPointsAxis()
        {
            PositionStartParameter = new DatagridLengthParameter();
            PositionStartParameter.PropertyChanged += PositionStartParameterOnPropertyChanged;

            PositionEndParameter = new DatagridLengthParameter();
            // A change to the end only rebuilds the ID and never touches the start.
            PositionEndParameter.PropertyChanged += (sender, args) => SetID();
            ScriptingService = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IScriptingService>();
            SplitAtInnerStructure = new BoolParameter { Value = true };
            WaterTight = new BoolParameter { Value = false };
            YzGridPosition = string.Empty;
        }

        public abstract void SetID();

        /// <summary>
        /// An empty end follows the start. For example, a start of 3000 with no end gives an end of
        /// 3000, and an ID whose two parts are equal. Setting the end here also fires the end's own
        /// handler, so SetID can run twice for one change to the start.
        /// </summary>
        void PositionStartParameterOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (string.IsNullOrEmpty(PositionEndParameter.Expression))
            {
                PositionEndParameter.Expression = PositionStartParameter.Expression;
            }
            SetID();
            RaisePropertyChanged("PositionStartParameterOnPropertyChanged");
            if (!_comboBoxUpdate)
            {
                _yzGridPosition = string.Empty;
                RaisePropertyChanged("YzGridPosition");
            }
        }
    }


    public class GirderEntry : PlaneTwoPointsAxis
    {
        public GirderEntry()
        {
            _id = "";
            FunctionType = EnumSurfaceFunctionType.Girder;
            FunctionType2 = EnumSurfaceFunctionTypeLevel2.GirderAndStringer;
        }
        public override void SetID()
        {
            if (PositionStartParameter!=null)
            {
                // The "0" format writes the millimetre value with no decimals, so a start of 12500
                // gives Girder12500.
                ID = "Girder" + PositionStartParameter.ValueInMillimeter.ToString("0");
            }
        }
    }

    public class StringerEntry : PlaneTwoPointsAxis
    {
        public StringerEntry()
        {
            _id = "";
            FunctionType = EnumSurfaceFunctionType.Stringer;
            FunctionType2 = EnumSurfaceFunctionTypeLevel2.STRINGER;
        }

        public override void SetID()
        {
            if (PositionStartParameter != null)
            {
                // Same scheme with a Stringer prefix. For example, a start of 8000 gives
                // Stringer8000.
                ID = "Stringer" + PositionStartParameter.ValueInMillimeter.ToString("0");
            }
        }
    }

    public class LongitudinalPlaneBulkheadEntry : PlaneTwoPointsAxis
    {
        public LongitudinalPlaneBulkheadEntry()
        {
            _id = "";
            FunctionType = EnumSurfaceFunctionType.LONGBHD;
        }

        public override void SetID()
        {
            if (PositionStartParameter != null)
            {
                // A start of 3000 mm and an end of 5000 mm give LongPlaneBulkhead3000_5000. Only
                // the start is null-checked, since the base constructor always creates the end.
                ID = "LongPlaneBulkhead" + PositionStartParameter.ValueInMillimeter.ToString("0") + "_" + PositionEndParameter.ValueInMillimeter.ToString("0");
            }
        }
    }

    public class DeckEntry : PlaneTwoPointsAxis
    {
        public DeckEntry()
        {
            _id = "";
            FunctionType = EnumSurfaceFunctionType.DeckGeneral;
        }

        public override void SetID()
        {
            if (PositionStartParameter != null)
            {
                // Same two-part scheme with a Deck_ prefix, for example Deck_3000_5000.
                ID = "Deck_" + PositionStartParameter.ValueInMillimeter.ToString("0") + "_" + PositionEndParameter.ValueInMillimeter.ToString("0");
            }
        }
    }

}
