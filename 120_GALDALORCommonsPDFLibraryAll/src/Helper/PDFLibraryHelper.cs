namespace GALDALOR.Commons.PDFLibraryAll.Helper;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using GALDALOR.Commons.Plugin.Service;

/// <summary>
/// Renders PDF pages into temporary page files for import. The pages are rendered by the PDF
/// library, which is not part of this build: here no page can be rendered and GetPageListfromPDF
/// returns null, as for a PDF that cannot be read.
/// </summary>
public class PDFLibraryHelper
{
    private readonly HashSet<string> _cleanUpHash = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <param name="cleanUp">Whether the page files still in the clean-up list are deleted later.</param>
    public PDFLibraryHelper(bool cleanUp)
    {
    }

    public ObservableCollection<PDFPageEntry> GetPageListfromPDF(List<string> pdfFiles, string tempFolder)
    {
        foreach (string pdfFile in pdfFiles)
        {
            LogService.AddMessage(Common.MessageType.Error, "PDF import", "No PDF renderer available to render " + Path.GetFileName(pdfFile) + " into " + tempFolder);
        }

        return null;
    }

    /// <summary>
    /// Keeps the page file on disk: it is taken off the clean-up list.
    /// </summary>
    public void DeletefromCleanUpHash(string fileName)
    {
        _cleanUpHash.Remove(fileName);
    }
}
