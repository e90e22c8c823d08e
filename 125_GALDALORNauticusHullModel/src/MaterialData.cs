/*
 * Exposes ship-wide material settings from the CVesselMaterialAttr row as read-only values. The
 * numeric values are read once on first access and then served from nullable caches. They are
 * taken exactly as stored, with no null-column check. The high-strength extent text is rebuilt
 * from the row on every call.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("MaterialData", "MaterialData", false, "Material data on ship")]
    public class MaterialData
    {
        private readonly Ship _ship;

        #region fields
        /// <summary>
        /// Null means "not read yet". Once filled, the row is not read again for that value.
        /// </summary>
        private double? _e;
        private double? _sigmaFBott;
        private double? _sigmaFDeck;
        private double? _sigmaFMid;
        private double? _hsSteelBottom;
        private double? _hSSteelDeck;

        #endregion

        public MaterialData(Ship ship)
        {
            _ship = ship;
        }			

        

        public double E
        {
            get
            {
                if (_e == null)
                {
                    // The column is copied with no IsmENull-style check, so the value is whatever
                    // the row holds.
                    _e = _ship.CsisShip.ShipData.CVesselMaterialAttr.mE;
                }
                return (double)_e;
            }
        }
        public double SigmaFBott
        {
            get
            {
                if (_sigmaFBott == null)
                {
                    _sigmaFBott = _ship.CsisShip.ShipData.CVesselMaterialAttr.mSigmaFBott;
                }
                return (double)_sigmaFBott;
            }
        }
        public double SigmaFDeck
        {
            get
            {
                if (_sigmaFDeck == null)
                {
                    _sigmaFDeck = _ship.CsisShip.ShipData.CVesselMaterialAttr.mSigmaFDeck;
                }
                return (double)_sigmaFDeck;
            }
        }
        public double SigmaFMid
        {
            get
            {
                if (_sigmaFMid == null)
                {
                    _sigmaFMid = _ship.CsisShip.ShipData.CVesselMaterialAttr.mSigmaFMid;
                }
                return (double)_sigmaFMid;
            }
        }
        public double HSSteelBottom
        {
            get
            {
                if (_hsSteelBottom == null)
                {
                    _hsSteelBottom = _ship.CsisShip.ShipData.CVesselMaterialAttr.mHSSteelBottom;
                }
                return (double)_hsSteelBottom;
            }
        }
        public double HSSteelDeck
        {
            get
            {
                if (_hSSteelDeck == null)
                {
                    _hSSteelDeck = _ship.CsisShip.ShipData.CVesselMaterialAttr.mHSSteelDeck;
                }
                return (double)_hSSteelDeck;
            }
        }

        public string HSSteelLongitudinalExtensionAsString
        {
            get
            {
                // Not cached, so it always reflects the current row. When mEntireShipHS is set,
                // the frame range is ignored.
                if (_ship.CsisShip.ShipData.CVesselMaterialAttr.mEntireShipHS)
                {
                    return "entire ship length";
                }                    
                // For example, with a start frame of 20 and an end frame of 120, the result is
                // "from frame No. 20 to 120".
                return "from frame No. " + _ship.CsisShip.ShipData.CVesselMaterialAttr.mFrameStartHS + " to " + _ship.CsisShip.ShipData.CVesselMaterialAttr.mFrameEndHS;                
            }
        }

    }

}
