/*
 * Holds a shared marker string, DoNotWrite, which is static but not readonly, so any code can
 * reassign it.
 */
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.ShipRules.Common.Model
{
    public static class WriteRuleObjects
    {
        public static string DoNotWrite = "DoNotWrite!";
    }
}
