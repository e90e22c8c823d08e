using GALDALOR.ShipRules.Common;
using System.Data;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Exposes rudder data to the rule engine through a dataset read from a local file.
    /// </summary>
    [RuleInterfaceVisible("Rudder", "RudderData", false, "Rudder data on ship")]
    public class Rudder
    {
        //Rudders can only come from a WF activity and in this phase of Novel there is no way of getting a rudder dataset stored inside the ship
        [RuleInterfaceVisible("RudderData", "DataSet", false, "Get rudder dataset")]
        public DataSet RudderData(Ship ship, string rudderId)
        {
            IdData i = ship.IdData;
            DataSet ds = new DataSet();
            // The folder is found from the ship id and the "WFDepot" activity name; if it does not
            // exist an empty dataset is returned.
            DirectoryInfo TheShipFolder = new DirectoryInfo(LocalFileManager.GetLocalActivityFolder(i.ShipID, "WFDepot"));
            if (TheShipFolder.Exists)
            {
                string strActivityName = rudderId + ".p36.xml";
                string strActivityFullName = Path.Combine(TheShipFolder.FullName, strActivityName);
                // Only the folder is tested, so a missing "<rudderId>.p36.xml" file makes ReadXml
                // throw.
                ds.ReadXml(strActivityFullName);
            }
            return ds;
        }
    }
}
