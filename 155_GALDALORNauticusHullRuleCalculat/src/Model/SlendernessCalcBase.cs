/*
 * Holds a ship record for slenderness calculations and lazily builds a hull model from it, rebuilt
 * after the ship changes. Material yields are read from the ship's data.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract partial class SlendernessCalcBase : CalcBase
    {
        
        private CsisShip _ship;
        public CsisShip Ship
        {
            get { return _ship; }
            set
            {
                _ship = value;
                // Clearing the cache makes the next ShipHM read build a hull model from the new
                // ship.
                _shipHM = null;
            }
        }

        private GALDALOR.Nauticus.Hull.Model.Ship _shipHM;
        public GALDALOR.Nauticus.Hull.Model.Ship ShipHM
        {
            get
            {
                // The model is built and initialised only once per ship.
                if (_shipHM == null)
                {
                    _shipHM = new GALDALOR.Nauticus.Hull.Model.Ship { CsisShip = _ship };
                    _shipHM.Init();
                }
                return _shipHM;
            }
        }

        protected double GetMateriaYieldlById(int materialId)
        {
            CMaterialsRow materialRow = Ship.ShipData.GetMaterial(materialId);
            // A missing material row or an unset yield throws instead of returning a default.
            if (materialRow == null || materialRow.IsmYieldNull())
            {
                throw new Exception("Can't get yield of material");
            }
            return materialRow.mYield;
        }
    }
}
