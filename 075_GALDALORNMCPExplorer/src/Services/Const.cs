/*
 * Holds shared constants: a dialog timeout in seconds and a user message for opening more than one
 * non-Excel tool library or attachment file.
 */
namespace GALDALOR.NMCP.Explorer.Services
{
    public static class Const
    {
        public const int ForceCloseActivationDialogTimeoutSeconds = 60;

        public const string MultipleNonExcelUnsupportedMessage = "A Tool library or Attachment calculation of non-Excel format has already been opened.\r\n\r\nFor Tool library or Attachment calculations, multiple Excel-based files can be opened and used simultaneously. For all other file formats, only one file can be opened and used at a time.";
    }
}
