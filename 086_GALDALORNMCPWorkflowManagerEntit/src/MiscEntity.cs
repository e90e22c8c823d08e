/*
 * Key-value row keyed by the string Key, with a spare AdditionalData column and text for logging.
 */
using GALDALOR.NMCP.Common.Logger;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class MiscEntity : ILoggable
    {
        /// <summary>
        /// Leaves Key and Value null, unlike the one-argument constructor, which sets Value to
        /// empty.
        /// </summary>
        public MiscEntity()
        {

        }

        public MiscEntity(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public MiscEntity(string key)
        {
            Key = key;
            Value = string.Empty;
        }

        /// <summary>
        /// String primary key, so each key can appear only once in the table.
        /// </summary>
        [Key]
        public string Key { get; set; }
        public string Value { get; set; }
        public string AdditionalData { get; set; }

        public string ToLog()
        {
            return "MiscEntity: "
                + "Key=" + Key + ", "
                + "Value=" + Value;
        }

        public string ToShortLog()
        {
            return ToLog();
        }
    }
}
