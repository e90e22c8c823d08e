using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using System;
using System.IO;
using System.Windows;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    /// <summary>
    /// Error codes: 0 means success, 2 means the file is missing, and 3 means the viewer could not
    /// be created.
    /// </summary>
    public static class HandlePdf
    {
        //No error
        private static long ERROR_NO_ERROR = 0;
        //Could not find pdf file from full file name
        private static long ERROR_PDF_FILE_NOT_FOUND = 2;
        //Could not open pdf viewer
        private static long ERROR_PDF_OPEN_FAILED   = 3;

        // To display a new PDF document, we create a new window (since multiple
        // instances of the Adobe Acrobat ActiveX control in a single window causes problems)
        // The created window is saved between calls to this method so that the PDF window position can
        // be maintained.
        private static PDFViewerWindow sPDFViewerWindow = null;

        //--------------------------------------------------------------------------------
        public static bool OpenPdfAndJumpToBookmark(string FullFilePath, string NamedDest, out Int64 ErrorCode)
        {
            // Safety check - does the file exist?
            if (!File.Exists(FullFilePath))
            {
                ErrorCode = ERROR_PDF_FILE_NOT_FOUND;
                return false;
            }

            // Safety check - is the NamedDest NULL?
            if (NamedDest == "")
                NamedDest = null;



            // For example "...\Manuals\NH_UserManual.pdf#GLHM_Steering". With no destination, the
            // file opens at its start.
            string FileAndOptionalNamedDest;
            if (NamedDest == null)
            {
                FileAndOptionalNamedDest = FullFilePath;
            }
            else
            {
                FileAndOptionalNamedDest = FullFilePath + "#" + NamedDest;
            }

            //Store window position if it exists
            double oldLeft, oldTop;
            // The viewer is always closed and recreated. Only its position carries over, and only
            // while it is still loaded.
            if (sPDFViewerWindow != null &&
                sPDFViewerWindow.IsLoaded)
            {
                oldLeft = sPDFViewerWindow.Left;
                oldTop = sPDFViewerWindow.Top;
                sPDFViewerWindow.Close();
                sPDFViewerWindow = null;
            }
            else
            {
                oldLeft = 0.0;
                oldTop = 0.0;
            }

            try
            {
                // Open the external PDF viewer
                sPDFViewerWindow = new PDFViewerWindow(FileAndOptionalNamedDest);
                // 0,0 means there is no saved position, so a window placed exactly at the top-left
                // is not restored.
                if (oldLeft != 0.0 || oldTop != 0.0)
                {
                    sPDFViewerWindow.Left = oldLeft;
                    sPDFViewerWindow.Top = oldTop;
                }
            }
            catch
            {
                // Any exception while creating the viewer is reported as code 3.
                ErrorCode = ERROR_PDF_OPEN_FAILED;
                return false;
            }

            // Success!
            ErrorCode = ERROR_NO_ERROR;
            return true;
        }
    }
}
