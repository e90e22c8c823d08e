namespace GALDALOR.Commons.PDFLibraryAll.Helper;

using System;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// A group of canvas shapes that are selected and saved together; shapes are matched by Uid on load.
/// </summary>
public class PDFBundleEntry
{
    public string Uid { get; set; } = Guid.NewGuid().ToString();

    public List<UIElement> BundleElementList { get; } = new List<UIElement>();

    public void RemoveElement(UIElement element)
    {
        BundleElementList.Remove(element);
    }
}
