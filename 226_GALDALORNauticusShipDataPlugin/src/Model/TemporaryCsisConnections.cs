namespace GALDALOR.Nauticus.ShipData.Plugin.Model;

using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons;

/// <summary>
/// Scratch data set for end connections and slots that are not yet in the ship data; rows get
/// negative ids counting down from -1001, so they cannot clash with ids that are zero or positive.
/// </summary>
public class TemporaryCsisConnections
{
    private GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS _tempDS = new ShipDataDS { DataSetName = "TemporaryCsisConnections" };
    public Hull.CsisModel.ShipDataDS.CEndConnectionsDataTable CEndConnections => _tempDS.CEndConnections;
    public Hull.CsisModel.ShipDataDS.CSlotsDataTable CSlots => _tempDS.CSlots;

    public void ViewDebug()
    {
        ShipDataPlugin.Debug_ViewDataset(_tempDS);
    }
    #region End conenctions
    private int nextFreeEcId = -1000;
    //returns an existing dataRow that is a copy of the provide dataRow, or create a new one
    public ShipDataDS.CEndConnectionsRow AddIfNew(ShipDataDS.CEndConnectionsRow ec)
    {
        // Calculate the type of end connection in case the user have manually updated the component fields
        ec.mType = (int)EndConnectionUtility.FindEndConType(ec);
        // Do not duplicate.
        var hash = ec.GetUniqueHash(true);
        // Locking here is needed since ObrezoCommon.CsisModel.EndConnectionUtility.UpdateEndCons_DependsOnGeom uses 
        // long running task and this AddIfNew will first close the temp table after calculation.
        lock (this)
        {
            // Matching uses the unique hash, so a row with equal content returns the stored row
            // and the argument is dropped.
            var result = (CEndConnections.Select() as ShipDataDS.CEndConnectionsRow[]).Where(h => h.GetUniqueHash(true) == hash);
            if (result.Any())
                return result.First();

            // Add new
            CEndConnections.BeginInit();
            // Pre-decrement: the first id handed out is -1001, then -1002.
            ec.mId = --nextFreeEcId;
            // Placeholder names from NewEC become "typ" plus the type number, for example "typ3".
            if (ec.mName == "tmp")
                ec.mName = "typ" + ec.mType;
            CEndConnections.AddCEndConnectionsRow(ec);
            CEndConnections.EndInit();
        }
        return ec;
    }

    public ShipDataDS.CEndConnectionsRow GetEndConnectionRow(int id)
    {
        return _tempDS.CEndConnections.FindBymId(id);
    }

    // This should be used when a new end connection should be added
    public ShipDataDS.CEndConnectionsRow NewEC()
    {
        var ec = _tempDS.CEndConnections.NewCEndConnectionsRow();
        // Every column is given a value so the row can be hashed and added without null errors.
        ec.mId = 0;
        ec.mName = "tmp";
        ec.mBracketLenghtAft = 0;
        ec.mBracketLenghtFwd = 0;
        ec.mBracketRadiusAft = 0;
        ec.mBracketRadiusFwd = 0;
        ec.mBracketTypeAft = 0;
        ec.mBracketTypeFwd = 0;
        ec.mHeelType = 0;
        ec.mSoftToeRadius = 0;
        ec.mTriBracketBottom = 0;
        ec.mTriBracketHeight = 0;
        ec.mTriBracketToeScallop = false;
        ec.mTriBracketTop = 0;
        ec.mSuppStiffHeight = 0;
        ec.mDoubleSkin = false;
        ec.mSupportStiffener = 0;
        ec.mh_HS_Aft = 0;
        ec.mh_HS_Fwd = 0;
        ec.mDistStiffEdgeAndFaceEnd = 0;
        ec.mSoftToeLength = 0;
        ec.mSoftToeHeight = 0;
        ec.mWebStiffenerMaterial = 0;
        ec.mWebStiffenerThickness = 0;
        ec.mWebStiffenerRadiusHeel = 0;
        ec.mWebStiffenerHeightHeel = 0;
        ec.mAftBracketMaterial = 0;
        ec.mAftBracketHeight = 0;
        ec.mAftBracketThickness = 0;
        ec.mAftBracketHeightToe = 0;
        ec.mAftBracketRadiusHeel = 0;
        ec.mAftBracketHeightHeel = 0;
        ec.mFwdBracketMaterial = 0;
        ec.mFwdBracketHeight = 0;
        ec.mFwdBracketThickness = 0;
        ec.mFwdBracketHeightToe = 0;
        ec.mFwdBracketRadiusHeel = 0;
        ec.mFwdBracketHeightHeel = 0;
        ec.mHasCollarPlate = false;
        return ec;
    }
    #endregion

    #region Slots
    private int nextFreeSlotId = -1000;
    //returns an existing dataRow that is a copy of the provide dataRow, or create a new one
    public int AddIfNew(ShipDataDS.CSlotsRow ec)
    {
        // Do not duplicate.
        var hash = ec.GetUniqueHash(false);
        // Locking here is needed since ObrezoCommon.CsisModel.EndConnectionUtility.UpdateEndCons_DependsOnGeom uses 
        // long running task and this AddIfNew will first close the temp table after calculation.
        lock (this)
        {
            // Hashing here passes false, unlike end connections; the caller receives only the id,
            // the stored one when a duplicate exists.
            var result = (CSlots.Select() as ShipDataDS.CSlotsRow[]).Where(h => h.GetUniqueHash(false) == hash);
            if (result.Any())
                return result.First().mIdNo;

            // Add new
            CSlots.BeginInit();
            ec.mIdNo = --nextFreeSlotId;
            CSlots.AddCSlotsRow(ec);
            CSlots.EndInit();
        }
        return ec.mIdNo;
    }

    public ShipDataDS.CSlotsRow GetSlotRow(int id)
    {
        return _tempDS.CSlots.FindBymIdNo(id);
    }

    // This should be used when a new slot should be added
    public ShipDataDS.CSlotsRow NewSlot()
    {
        // Unlike NewEC, slot columns are left at their table defaults.
        return _tempDS.CSlots.NewCSlotsRow();
    }
    #endregion
}
