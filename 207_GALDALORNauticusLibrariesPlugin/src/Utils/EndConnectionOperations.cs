/*
 * Works on end connection data. GetOrCreateEndConnectionId looks for a live CEndConnections row
 * whose stored geometry equals every argument and adds a new row only if none matches, so equal
 * connections share one id. InitTemplateEndConnection reads the template connection out of a view
 * model. FlippEndConnection swaps the aft and forward bracket data of an EndConnection in place
 * and then reclassifies or shifts its type code. The methods keep no state of their own and only
 * change the objects passed to them.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    public static class EndConnectionOperations
    {
        /// <summary>
        /// Gets the ID of a specific end connection from the CEndConnections table of a specific ShipData if one such row exists. Otherwise a new row will be added to the internal ShipDataSet and the ID of the new row will be returned.        
        /// </summary>        
        /// <param name="shipData">The ShipData object with the communication to NAUTICUS System.</param>        
        /// <returns>The ID of the connection in the CEndConnections table.</returns>
        public static int GetOrCreateEndConnectionId(ShipData.Plugin.Model.ShipData shipData, int BracketTypeAft,
            int BracketTypeFwd,
            double BracketLenghtAft,
            double BracketLenghtFwd,
            double BracketRadiusAft,
            double BracketRadiusFwd,
            double DistStiffEdgeAndFaceEnd,
            bool DoubleSkin,
            double HotSpotAft,
            double HotSpotFwd,
            int HeelType,
            double SoftToeRadius,
            int SupportStiffener,
            double SuppStiffHeight,
            double TriBracketBottom,
            double TriBracketHeight,
            bool TriBracketToeScallop,
            double TriBracketTop,
            double SoftToelength,
            bool OverwriteKaKb,
            double Ka_1,
            double Kb_1,
            double Ka_2,
            double Kb_2
            )
        {
            // Throws instead of returning an id when no CSIS ship data is loaded, so callers must
            // handle the exception.
            if (shipData == null || shipData.CsisShipData == null) { throw new Exception("Ship data not available."); }

            // Deleted and detached rows are skipped. Each null check comes before its comparison
            // in the && chain, because reading a null column of a typed row throws. Doubles are
            // compared exactly: 0.1 + 0.2 does not equal a stored 0.3, so such input adds a new
            // row. The collar plate flag must equal HeelType == 2, so heel type 2 matches only
            // rows with a collar plate. If several rows match, FirstOrDefault takes the first in
            // table order. When OverwriteKaKb is false, a matching row is returned whatever Ka and
            // Kb factors it stores.
            ShipDataDS.CEndConnectionsRow endConRows =
                (from e in shipData.CsisShipData.DataSet.CEndConnections
                 where e.RowState != System.Data.DataRowState.Deleted &&
                       e.RowState != System.Data.DataRowState.Detached &&
                       !e.IsmBracketTypeAftNull() && !e.IsmBracketTypeFwdNull() &&
                       !e.IsmBracketLenghtAftNull() && !e.IsmBracketLenghtFwdNull() &&
                       !e.IsmBracketRadiusAftNull() && !e.IsmBracketRadiusFwdNull() &&
                       !e.IsmDistStiffEdgeAndFaceEndNull() && !e.IsmDoubleSkinNull() && !e.Ismh_HS_AftNull() && !e.Ismh_HS_FwdNull() &&
                       !e.IsmHeelTypeNull() && !e.IsmSoftToeRadiusNull() && !e.IsmSupportStiffenerNull() &&
                       !e.IsmSuppStiffHeightNull() && !e.IsmTriBracketBottomNull() && !e.IsmTriBracketHeightNull() &&
                       !e.IsmTriBracketToeScallopNull() && !e.IsmTriBracketTopNull() && !e.IsmSoftToeLengthNull() &&
                       e.mBracketTypeAft == BracketTypeAft && e.mBracketTypeFwd == BracketTypeFwd &&
                       e.mBracketLenghtAft == BracketLenghtAft && e.mBracketLenghtFwd == BracketLenghtFwd &&
                       e.mBracketRadiusAft == BracketRadiusAft && e.mBracketRadiusFwd == BracketRadiusFwd &&
                       e.mDistStiffEdgeAndFaceEnd == DistStiffEdgeAndFaceEnd && e.mDoubleSkin == DoubleSkin &&
                       e.mh_HS_Aft == HotSpotAft && e.mh_HS_Fwd == HotSpotFwd && e.mHeelType == HeelType &&
                       e.mSoftToeRadius == SoftToeRadius && e.mSupportStiffener == SupportStiffener &&
                       e.mSuppStiffHeight == SuppStiffHeight && e.mTriBracketBottom == TriBracketBottom &&
                       e.mTriBracketHeight == TriBracketHeight && e.mTriBracketToeScallop == TriBracketToeScallop &&
                       e.mTriBracketTop == TriBracketTop && e.mSoftToeLength == SoftToelength &&
                       (!OverwriteKaKb ||
                        (!e.IsmKa1Null() && !e.IsmKa2Null() && !e.IsmKb1Null() && !e.IsmKb2Null() &&
                         e.mKa1 == Ka_1 && e.mKa2 == Ka_2 && e.mKb1 == Kb_1 && e.mKb2 == Kb_2)) &&

                       e.mHasCollarPlate == (HeelType == 2)
                 select e).FirstOrDefault();

            // Ka and Kb are part of the match only when OverwriteKaKb is set, so a row with other
            // factors is not reused in that case.
            if (endConRows == null)
            {
                // The new row stays outside the table until AddCEndConnectionsRow below. Its name
                // is built from its id, so id 7 gives "EndCon7".
                endConRows = shipData.CsisShipData.DataSet.CEndConnections.NewCEndConnectionsRow();
                endConRows.mId = shipData.CsisShipData.DataSet.CEndConnections.NextFreeId();
                endConRows.mName = "EndCon" + endConRows.mId.ToString();

                endConRows.mBracketTypeAft = BracketTypeAft;
                endConRows.mBracketTypeFwd = BracketTypeFwd;
                endConRows.mBracketLenghtAft = BracketLenghtAft;
                endConRows.mBracketLenghtFwd = BracketLenghtFwd;
                endConRows.mBracketRadiusAft = BracketRadiusAft;
                endConRows.mBracketRadiusFwd = BracketRadiusFwd;
                endConRows.mDistStiffEdgeAndFaceEnd = DistStiffEdgeAndFaceEnd;
                endConRows.mDoubleSkin = DoubleSkin;
                endConRows.mh_HS_Aft = HotSpotAft;
                endConRows.mh_HS_Fwd = HotSpotFwd;
                endConRows.mHeelType = HeelType;
                endConRows.mSoftToeRadius = SoftToeRadius;
                endConRows.mSupportStiffener = SupportStiffener;
                endConRows.mSuppStiffHeight = SuppStiffHeight;
                endConRows.mTriBracketBottom = TriBracketBottom;
                endConRows.mTriBracketHeight = TriBracketHeight;
                endConRows.mTriBracketToeScallop = TriBracketToeScallop;
                endConRows.mTriBracketTop = TriBracketTop;
                endConRows.mSoftToeLength = SoftToelength;

                // The flag is set the same way the query tests it, so a later call with the same
                // arguments finds this row.
                endConRows.mHasCollarPlate = HeelType == 2;

                // Without OverwriteKaKb, the Ka and Kb columns keep the new row's defaults. A
                // later call with OverwriteKaKb set then matches this row only if those defaults
                // are non-null and equal its factors.
                if (OverwriteKaKb == true)
                {
                    endConRows.mKa1 = Ka_1;
                    endConRows.mKa2 = Ka_2;

                    endConRows.mKb1 = Kb_1;
                    endConRows.mKb2 = Kb_2;

                }
                shipData.CsisShipData.DataSet.CEndConnections.AddCEndConnectionsRow(endConRows);
            }

            // This is the id of either the matched row or the row just added.
            return endConRows.mId;
        }


        /// <summary>
        /// Returns the template end connection stored in the view model.        
        /// </summary>        
        /// <param name="templateViewModel">The selected template view model.</param>        
        public static ShipData.Plugin.Model.EndConnection InitTemplateEndConnection(TemplateEndConnectionViewModel templateViewModel)
        {
            // A failure while reading the property is written to the console and turned into null.
            // Callers therefore get null both for a missing view model and for a failed read.
            try
            {
                if (templateViewModel == null)
                {
                    return null;
                }

                return templateViewModel.TemplateEndConnection;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Flips EndConnection.
        /// </summary>        
        /// <param name="eC">EndConnection that is to be flipped.</param>        
        public static void FlippEndConnection(ShipData.Plugin.Model.EndConnection eC)
        {
            // The original type is kept, because the end of the method recomputes or shifts the
            // type from this value.
            EndConTypes etype = eC.EndConType;
            //Special handling Hole-End and Hole-Tripping Bracket types before flip.
            if (eC.EndConType == EndConTypes.ID32 || eC.EndConType == EndConTypes.ID31)
            {
                // ID31 and ID32 connections are left completely unchanged, including their support
                // stiffener and bracket data.
                return;
            }
            //Get new Support Stiffener type
            switch (eC.mWebStiffenerType)
            {
                case EndConnection.WebStiffenerType.TB:
                    eC.mSupportStiffener = 2;
                    break;
                case EndConnection.WebStiffenerType.SH:
                    eC.mSupportStiffener = 1;
                    break;
                case EndConnection.WebStiffenerType.IFBEAM:
                    eC.mSupportStiffener = 4;
                    break;
                case EndConnection.WebStiffenerType.JBEAM:
                    eC.mSupportStiffener = 3;
                    break;
                default:
                    break;
            }

            //save Fwd values temporarily
            int bracketTypeFwd_tmp = eC.mBracketTypeFwd;
            // The forward values are saved first because the aft-to-forward copy below overwrites
            // them. Point B Ka/Kb belong to the forward end and point A to the aft end, so they
            // swap together with the brackets.
            double bracketLengthFwd_tmp = eC.mBracketLengthFwd;
            double bracketRadiusFwd_tmp = eC.mBracketRadiusFwd;
            double fwdBracketHeight_tmp = eC.mFwdBracketHeight;
            double fwdBracketHeightHeel_tmp = eC.mFwdBracketHeightHeel;
            double fwdBracketHeightToe_tmp = eC.mFwdBracketHeightToe;
            int fwdBracketMaterial_tmp = eC.mFwdBracketMaterial;
            double fwdBracketRadiusHeel_tmp = eC.mFwdBracketRadiusHeel;
            double fwdBracketThickness_tmp = eC.mFwdBracketThickness;
            double? dwFwd_tmp = eC.mDwFwd;
            double? dwcFwd_tmp = eC.mDwcFwd;
            double? kaPointB_tmp = eC.mKaPointB;
            double? kbPointB_tmp = eC.mKbPointB;            

            //Copy Aft to Fwd existing EndConnection.
            eC.mBracketTypeFwd = eC.mBracketTypeAft;
            eC.mBracketLengthFwd = eC.mBracketLengthAft;
            eC.mBracketRadiusFwd = eC.mBracketRadiusAft;
            eC.mFwdBracketHeight = eC.mAftBracketHeight;
            eC.mFwdBracketHeightHeel = eC.mAftBracketHeightHeel;
            eC.mFwdBracketHeightToe = eC.mAftBracketHeightToe;
            eC.mFwdBracketMaterial = eC.mAftBracketMaterial;
            eC.mFwdBracketRadiusHeel = eC.mAftBracketRadiusHeel;
            eC.mFwdBracketThickness = eC.mAftBracketThickness;
            eC.mDwFwd = eC.mDwAft;
            eC.mDwcFwd = eC.mDwcAft;
            eC.mKaPointB = eC.mKaPointA;
            eC.mKbPointB = eC.mKbPointA;

            //Copy old Fwd to Aft existing EndConnection.
            eC.mBracketTypeAft = bracketTypeFwd_tmp;
            eC.mBracketLengthAft = bracketLengthFwd_tmp;
            eC.mBracketRadiusAft = bracketRadiusFwd_tmp;
            eC.mAftBracketHeight = fwdBracketHeight_tmp;
            eC.mAftBracketHeightHeel = fwdBracketHeightHeel_tmp;
            eC.mAftBracketHeightToe = fwdBracketHeightToe_tmp;
            eC.mAftBracketMaterial = fwdBracketMaterial_tmp;
            eC.mAftBracketRadiusHeel = fwdBracketRadiusHeel_tmp;
            eC.mAftBracketThickness = fwdBracketThickness_tmp;
            eC.mDwAft = dwFwd_tmp;
            eC.mDwcAft = dwcFwd_tmp;
            eC.mKaPointA = kaPointB_tmp;
            eC.mKbPointA = kbPointB_tmp;

            
            

            // An Unknown type is worked out again from the already swapped data, so this call must
            // stay after both copy blocks.
            if (etype == EndConTypes.Unknown) { eC.EndConType = EndConnections.TypeOfEndConnection(eC); }
            
            //Special handling HoleFlatBar and HoleAngle Bracket types after flip.
            else if (etype > EndConTypes.ID32)
            {
                // The shift adds or subtracts 32 on the enum's underlying value, with the
                // direction chosen by comparing the original type with ID32.
                eC.EndConType = etype - 32;
                return;
            }
            else
            {
                eC.EndConType = etype + 32;
            }



        }
    }
}
