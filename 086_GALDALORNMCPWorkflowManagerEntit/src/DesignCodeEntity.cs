/*
 * Holds a design code as society, chapter and version, and converts it to and from the text form
 * "society;chapter;version".
 */
using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class DesignCodeEntity : IDesignCode
    {
        public DesignCodeEntity()
        {
            OID = Guid.NewGuid();
        }

        public DesignCodeEntity(string society, string chapter, string version) :this()
        {
            Society = society;
            Chapter = chapter;
            Version = version;
        }

        [Key]
        public Guid OID { get; set; }
        public string Chapter { get; set; }
        public string Society { get; set; }
        public string Version { get; set; }
        public string AdditionalData { get; set; }

        public void CopyFrom(IDesignCode other)
        {
            // A null field in the source leaves the current value in place, while empty strings
            // are copied over.
            Chapter = other.Chapter ?? Chapter;
            Society = other.Society ?? Society;
            Version = other.Version ?? Version;
        }

         public override string ToString()
        {
            return Society + ";" + Chapter + ";" + Version;
        }

        public string ToShortLog()
        {
            return  ToLog();
        }

        public string ToLog()
        {
            return $"DesignCodeEntity: OID={OID}, Society={Society}, Chapter={Chapter}, Version={Version}";
         }

         /// <summary>
         /// Needs exactly three ';'-separated parts, so "S;C;V" parses while "S;C", or a field that
         /// itself holds ';', throws after logging. The result gets a new OID from the
         /// parameterless constructor, so a ToString round trip does not keep the OID.
         /// </summary>
         public static DesignCodeEntity FromString(string raw)
        {
            var ss = raw.Split(';');
            if (ss.Length != 3)
            {
                var e = new Exception("string [" + raw + "] is not a valid Design Code.");
                new Logger().Error(typeof(DesignCodeEntity), e.Message, e);
                throw e;
            }

            return new DesignCodeEntity
            {
                Society = ss[0],
                Chapter = ss[1],
                Version = ss[2]
            };
        }
    }
}
