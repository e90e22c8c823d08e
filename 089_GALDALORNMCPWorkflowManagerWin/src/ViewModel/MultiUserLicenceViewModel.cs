/*
 * Exposes the first three entries of a list of connection info strings as trimmed properties:
 * entry 0 as ServerName, 1 as ClientName and 2 as IsMutliUser. The constructor stores a copy of
 * the list, or null when it is given null. Each getter returns an empty string unless at least
 * three entries exist.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.Win.ViewModel
{
    public class MultiUserLicenceViewModel
    {
        private readonly List<string> _connectionInfos = new List<string>();
        public MultiUserLicenceViewModel(IList<string> connectionInfos)
        {
            _connectionInfos = connectionInfos != null ? connectionInfos.ToList() : null;
        }

        public string ServerName
        {
            get
            {
                // With only two entries, for example {"SRV", "PC"}, even ServerName returns empty,
                // because all three getters need three entries.
                if (_connectionInfos == null || _connectionInfos.Count < 3) { return string.Empty; }
                return _connectionInfos[0].Trim();
            }
        }

        public string ClientName
        {
            get
            {
                if (_connectionInfos == null || _connectionInfos.Count < 3) { return string.Empty; }
                return _connectionInfos[1].Trim();
            }
        }

        public string IsMutliUser
        {
            get
            {
                if (_connectionInfos == null || _connectionInfos.Count < 3) { return string.Empty; }
                return _connectionInfos[2].Trim();
            }
        }
    }
}
