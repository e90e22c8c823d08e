/*
 * Binds the grab weight and the aft and forward cylindrical cargo-area frame numbers to the ship's
 * class-notation attributes when constructed. Every other member is forwarded to the melvenix
 * rules captured at that time, returning whatever that model returns.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// Bulk carrier view. Only Grab and the bulkhead frame numbers are bound here. The other
    /// members return the shared instances from the melvenix rules.
    /// </summary>
    public class ApplicableRulesBulkModel : PluginModelBase, IApplicableRulesBulkModel
    {
        private const double DefaultGrabWeight = 20;
        private readonly IApplicableRulesMelvenixModel _rendaFen;
        /// <summary>
        /// Captured once; every binding built below reads and writes this same attributes object.
        /// </summary>
        private readonly ShipDataDS.CVesselClassNotationsAttr _vesselClassNotations;
        private BoundValue<string> _frameNoOfAftTbhd;
        private BoundValue<string> _frameNoOfFwdTbhd;

        /// <summary>
        /// Reads MelvenixRule once, so later changes to applicableRulesModel.MelvenixRule are not
        /// followed.
        /// </summary>
        public ApplicableRulesBulkModel(CsisShipData csisShipData, IApplicableRulesModel applicableRulesModel)
        {
            _rendaFen = applicableRulesModel.MelvenixRule;
            _vesselClassNotations = csisShipData.CVesselClassNotationsAttr;
            // Must run after both fields above are assigned, because the binding lambdas read
            // them.
            BindClassPropertiesToShipData();
        }

        public string FrameNoOfFwdTbhd
        {
            get { return _frameNoOfFwdTbhd.Value; }
            set
            {
                _frameNoOfFwdTbhd.Value = value;
            }
        }
        public string FrameNoOfAftTbhd
        {
            get { return _frameNoOfAftTbhd.Value; }
            private set
            {
                _frameNoOfAftTbhd.Value = value;
            }
        }

        /// <summary>
        /// Reassigned on each call to BindClassPropertiesToShipData, so references taken earlier
        /// keep the old binding.
        /// </summary>
        public BoundValueWithSelection<double> Grab { get; private set; }
        
        public BoundValueWithSelection<int> BulkCarrier
        {
            get { return _rendaFen.BulkCarrier; }
        }

        public BoundValueWithSelection<string> Holds
        {
            get { return _rendaFen.Holds; }
        }

        public BoundValueWithSelection<double> MaxCargoDensity
        {
            get { return _rendaFen.MaxCargoDensity; }
        }

        public BooleanBoundValue NoMp
        {
            get { return _rendaFen.NoMp; }
        }

        public BoundValue<string> BallastHolds
        {
            get { return _rendaFen.BallastHolds; }
        }

        #region Models bindings to shipdata

        /// <summary>
        /// Can be called again: each call builds fresh binding objects that load from the ship data
        /// and replace the previous ones instead of refreshing them.
        /// </summary>
        internal void BindClassPropertiesToShipData()
        {
            Grab = new BoundValueWithSelection<double>(_vesselClassNotations, () => _vesselClassNotations.mGrabWeight, 0, DefaultGrabWeight);
            // No empty value is given, so it defaults to null for these string bindings.
            _frameNoOfAftTbhd = new BoundValue<string>(_vesselClassNotations, () => _vesselClassNotations.mCylindricalCargoAreaAft);
            _frameNoOfFwdTbhd = new BoundValue<string>(_vesselClassNotations, () => _vesselClassNotations.mCylindricalCargoAreaFwd);
          }
        #endregion
    }
}
