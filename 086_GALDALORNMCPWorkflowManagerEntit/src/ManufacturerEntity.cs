/*
 * Manufacturer row keyed by OID, holding a name and free-form additional data, with text for
 * logging.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class ManufacturerEntity : IManufacturer
    {
        /// <summary>
        /// A new manufacturer gets a random key; the other constructor keeps the key it is given.
        /// </summary>
        public ManufacturerEntity()
        {
            OID = Guid.NewGuid();
        }

        public ManufacturerEntity(Guid oid)
        {
            OID = oid;
        }

        [Key]
        public Guid OID { get; set; }

        public string Name { get; set; }

        public string AdditionalData { get; set; }

        public string ToLog()
        {
            return string.Format("ManufacturerEntity OID={0}, Name={1}", OID, Name);
        }

        /// <summary>
        /// Returns the same text as ToLog, since there are only two fields to show.
        /// </summary>
        public string ToShortLog()
        {
            return ToLog();
        }
    }
}
