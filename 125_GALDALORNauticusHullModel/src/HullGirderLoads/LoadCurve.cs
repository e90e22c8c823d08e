/*
 * Wraps one row of the ship's moment and shear force curve table, chosen by a description's filter
 * string, and reads its user or rule value at a longitudinal position. The row is resolved once in
 * the constructor, which throws unless exactly one row matches. Every later call then works on
 * that fixed row.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.Hull.Model.HullGirderLoads
{
    public class LoadCurve : ILoadCurve 
    {
        private CMomentAndShearForceCurves curve;
        
        public LoadCurve(Ship ship, ICurveDescription curveDescription) 
        {
            if (ship == null)
            {
                throw new NullReferenceException("The value 'null' was found where an instance of ship was required.");
            }
            else if (curveDescription == null)
            {
                throw new NullReferenceException("The value 'null' was found where instance of ICurveDescription was required.");
            }

            curve = GetCurve(ship.CsisShip, curveDescription.GetFilter());
        }

        private static CMomentAndShearForceCurves GetCurve(CsisShip csisShip, string rowFilter)
        {
            if (csisShip == null)
            {
                throw new ArgumentException("The ship has no curves defined.");
            }
			
            // DataTable.Select evaluates the filter as a row expression, so a malformed filter
            // throws here.
            var dataRowArray = csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(rowFilter);

            var rowsFound = dataRowArray.GetLength(0);
			
            // Exactly one match is required; a filter that matches three rows throws with the
            // count 3 in its message.
            if (rowsFound == 1)
            {
                return (CMomentAndShearForceCurves)dataRowArray[0];
            }
            else if (rowsFound == 0)
            {
                throw new ArgumentException("The described curve does not exists.");
            }
            else
            {
                throw new ArgumentException("The filter matches " + rowsFound + " curves.");
            }
        }

        public double GetValueAt(double xPosition)
        {
            return BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(curve, (int)CurveType.User, xPosition);
        }

        public double GetRuleValueAt(double xPosition)
        {
            return BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(curve, (int)CurveType.Rule, xPosition);
        }

        /// <summary>
        /// True when the row has a user curve in its own data set.
        /// </summary>
        public bool IsUserDefined() 
        {
            return csisShipDataDSF.GetUserCurve((ShipDataDS)curve.Table.DataSet, curve) != null;
        }

        /// <summary>
        /// Codes passed to the curve value lookup: 0 selects the rule curve, 1 the user curve.
        /// </summary>
        private enum CurveType
        {
            Rule = 0,
            User = 1
        }
    }
}
