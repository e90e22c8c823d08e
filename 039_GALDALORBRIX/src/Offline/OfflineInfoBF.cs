using GALDALOR.BRIX.Offline.DA;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Offline
{
  /// <summary>
  /// Business facade for offline transaction data; reads and commits go through the OfflineInfoDF
  /// created lazily by DataFacade.
  /// </summary>
  public class OfflineInfoBF : BusinessFacadeBase, IOfflineInfo
  {
    /// <summary>
    /// Stays null until DataFacade is first read.
    /// </summary>
    private OfflineInfoDF _offlineInfoDF = null;

    public OfflineInfoBF(GALDALOR.BRIX.Basis.IUserInfo userInfo)
      : base(userInfo)
    {
    }

    /*
     *  We need the constuctor because we have the transaction on
     */
    public OfflineInfoBF(TransactionWrapper txw)
      : base(txw)
    {      
    }


    // Deal with the dataobject AND the Stored procedures
    public override DataFacadeBase DataFacade
    {
      get
      {
        // The facade is built once per instance and reused, so the connection string is looked up
        // only on first access.
        if (_offlineInfoDF == null)
        {
          // The "OfflineInfo" key picks the connection string for this store.
          string connectionString = DataObjectUtility.GetConnectionString("OfflineInfo");
          _offlineInfoDF = new OfflineInfoDF(connectionString);
        }
        return _offlineInfoDF;
      }
    }
    /// <summary>
    /// Typed view of DataFacade; the cast always holds because DataFacade only ever returns an
    /// OfflineInfoDF.
    /// </summary>
    private OfflineInfoDF OfflineDataFacade
    {
      get
      {
        return (OfflineInfoDF)this.DataFacade;
      }
    }

    #region Public methods

   
    public DSOffline GetOfflineTransaction(string transId)
    {

        // Goes through DataFacade, so the data facade is created on first use.
        return OfflineDataFacade.GetOfflineTransaction(transId);
      
    }

    public void CommitChanges(DSOffline ds)
    {
      OfflineDataFacade.CommitChanges(ds);
    }

    #endregion //Public methods

  }
}
