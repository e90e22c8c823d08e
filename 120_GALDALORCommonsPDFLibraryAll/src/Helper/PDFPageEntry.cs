namespace GALDALOR.Commons.PDFLibraryAll.Helper;

using System.Collections.Generic;

/// <summary>
/// One rendered file of a PDF page: where it lies and its size in pixels.
/// </summary>
public class PDFPageEntryType
{
    public string Source { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }
}

/// <summary>
/// One page of a PDF with its rendered files by render type; Apply and SelectedType say whether and
/// how the page is imported.
/// </summary>
public class PDFPageEntry
{
    public bool Apply { get; set; }

    public PDFRenderType SelectedType { get; set; }

    public Dictionary<PDFRenderType, PDFPageEntryType> EntryTypesMap { get; } = new Dictionary<PDFRenderType, PDFPageEntryType>();
}
