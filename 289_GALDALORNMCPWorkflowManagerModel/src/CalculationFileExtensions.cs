using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// File operations of calculations made through their attachments and stored data.
    /// </summary>
    public static class CalculationFileExtensions
    {
        /// <summary>
        /// A calculation of a file-based tool (BriX) holds its file as attachment.
        /// </summary>
        public static void SetFileName(this ICalculation calculation, string fileName)
        {
            calculation.SetAttachment(fileName);
        }

        public static void SetFileName(this ILightCalculation calculation, string fileName)
        {
            calculation.FileName = fileName;
        }

        /// <summary>
        /// Replaces a file of the calculation by the file on disk: the attachment with the id, or
        /// the calculation's own data when no attachment has it.
        /// </summary>
        public static void ReplaceFile(this ICalculation calculation, Guid attachmentId, string fileName)
        {
            if (!File.Exists(fileName))
                return;
            if (calculation.Attachments != null && calculation.Attachments.Any(a => a.OID == attachmentId))
            {
                calculation.UpdateAttachment(fileName);
                return;
            }
            using (var stream = File.OpenRead(fileName))
                calculation.SaveDataFromStream(stream);
        }

        /// <summary>
        /// Updates the attachment from the file without blocking the caller.
        /// </summary>
        public static Task UpdateAttachmentAsync(this ICalculation calculation, string fileName)
        {
            return Task.Run(() => calculation.UpdateAttachment(fileName));
        }
    }
}
