using System.Collections.Generic;
using System.Linq;
using RuleBase = GALDALOR.Nauticus.RuleInprocService.RuleBase;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData
    {
        /// <summary>
        /// Rebuilds the section tables of the rudder outline (Areas, Heights, Breadths, Cgs, in mm) with SecCalc, which the
        /// bending, plating and trunk calculations read; errors in the outline go to the message log.
        /// </summary>
        private void RefreshGeometryData()
        {
            double zb, balr, bdr;
            long istat;
            string errList;
            SecCalc(ref Areas, ref Heights, ref Breadths, ref Cgs, out zb, out balr, out bdr, out istat, out errList);
        }

        /// <summary>
        /// The rudder force factors and forces of the four cases, ahead and astern at the service speeds and then with the
        /// ice class (index 0 to 3 of K1, K2, K3, Vd and CR), from the profile, arrangement, speeds, mean breadth, areas
        /// and the user's K2 (2_1_1).
        /// </summary>
        private void RefreshBaseData()
        {
            int dErrorCode;
            for (int i = 0; i < 4; i++)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_2_1_1(1, ProfileType, RudderArrang, i % 2 == 0, VForward, VAstern,
                    i < 2 ? 0 : IceCode, Breadths[0] / 1000d, RAt, Areas[0] / 1000d / 1000d, K2AftHighLift,
                    out K1[i], out K2[i], out K3[i], out Vd[i], out CR[i], out dErrorCode, messageLog);
            }
        }

        /// <summary>
        /// The sole piece under the support force B1 at the heel pintle (BHeel from edition 202107, B_ before): bending
        /// moment, section moduli and shear area at each table section (Ls in mm from the stock centre line) and at six
        /// points from the pintle to the free length, as the horn is swept. k is SoleF1, or 1 for a welded butt joint from
        /// rule version 201907.
        /// </summary>
        private bool RefreshSolePiece()
        {
            RulesInfo = "Sole Piece";
            double mb, zz, zy, shearArea;
            if (SoleF1 <= 0.001)
                messageLog.AddError("ERROR", "SoleF1", null);
            double k = RuleStartWith201907 && SoleWeldedButJointCondition ? 1 : SoleF1;
            double b1 = GetRuleEdition() >= 202107 ? BHeel : B_;

            var points = new List<SolePieceGraphEntry>();
            const int steps = 5;
            for (int i = 0; i <= steps; i++)
            {
                double x = SoleFreeLength.ValueInMeter * i / steps;
                GetSolePieceValues(b1, k, x, out mb, out zz, out zy, out shearArea);
                points.Add(new SolePieceGraphEntry(i == 0 ? "heel pintle" : i == steps ? "sole piece end" : "intermediate section", x * 1000, mb, zz));
            }
            foreach (var item in SolePieceList)
            {
                GetSolePieceValues(b1, k, item.Ls / 1000, out mb, out zz, out zy, out shearArea);
                item.Z1 = zz;
                item.Z2 = zy;
                item.As = shearArea;
                points.Add(new SolePieceGraphEntry(item.Section != "" ? item.Section : string.Format("Section at {0:0} mm", item.Ls), item.Ls, mb, zz));
            }
            SolePieceGraph.Clear();
            foreach (var point in points.OrderBy(p => p.ls))
                SolePieceGraph.Add(point);
            return true;
        }
    }
}
