using System.IO;
using System.Net.Mail;
using MimeKit;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public static class MailUtility
    {
        /// <summary>
        /// Instance extension method that saves a MailMessage
        /// as an EML file to the given filename.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="filename"></param>
        /// <param name="addUnsentHeader"></param>
        public static void Save(this System.Net.Mail.MailMessage message, string filename, bool addUnsentHeader = true)
        {
            var mimeMessage = MimeMessage.CreateFromMailMessage(message);
            // With X-Unsent set to 1, mail clients that honour this header open the .eml as an
            // editable draft rather than a received message.
            if (addUnsentHeader)
            {
                mimeMessage.Headers["X-Unsent"] = "1";
            }

            using (FileStream stream = File.Create(filename))
            {
                mimeMessage.WriteTo(stream);
            }
        }
    }
}
