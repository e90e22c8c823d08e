/*
 * Stores the firing state of one cylinder within a load case. FiringStatus takes only the exact
 * strings listed in Utility.FiringStatus and throws NmcpException for anything else, while the
 * identity fields and FiringPercent take any value. LoadCaseCylinderFiringStatus wraps these
 * entries in a list that starts empty.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using GALDALOR.NMCP.Common.Core;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class CylinderFiringStatus
    {
        private string _firingStatus;

        public CylinderFiringStatus()
        {
        }

        public string EngineName { get; set; }

        public Guid CylinerOid { get; set; }

        public string CylinderName { get; set; }

        public string BankName { get; set; }

        public string FiringStatus
        {
            get
            {
                return this._firingStatus;
            }
            set
            {
                // A string match is exact, so null or a value in a different case is rejected
                // unless Utility.FiringStatus holds that exact value. Until a value is set, the
                // getter returns null.
                bool flag = false;
                foreach (string str in Utility.FiringStatus)
                {
                    if (str == value)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    throw new NmcpException(string.Format("Invalid firing status type: {0}", value));
                }
                this._firingStatus = value;
            }
        }

        public double FiringPercent { get; set; }
    }

    public class LoadCaseCylinderFiringStatus
    {
        public LoadCaseCylinderFiringStatus()
        {
            this.ListCylinderFiringStatus = new List<CylinderFiringStatus>();
        }

        public List<CylinderFiringStatus> ListCylinderFiringStatus { get; set; }
    }
}
