using System.Linq;
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public partial class ShipDataDS
    {
        public partial class CTransBulkPositionsDataTable
        {
            /// <summary>The prefix with the first number that no row's script id has yet ("TrvBlkh1", "TrvBlkh2", ...).</summary>
            public string GetUniqueScriptID(string prefix)
            {
                var taken = this.Where(r => !r.IsmScriptIDNull()).Select(r => r.mScriptID).ToList();
                int number = 1;
                while (taken.Contains(prefix + number))
                {
                    number++;
                }
                return prefix + number;
            }
        }
    }
}
