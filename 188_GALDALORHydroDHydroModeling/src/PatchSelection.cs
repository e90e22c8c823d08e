/*
 * Observable row that pairs a patch name and index with a selected flag. Every setter goes through
 * ObservableObject's SetValue, and the row holds no link to the patch itself.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling;

public class PatchSelection : ObservableObject
{
    private string patchName;
    public string PatchName
    {
        get { return patchName; }
        set { SetValue(ref patchName, value); }
    }

    private bool selected;
    public bool Selected
    {
        get { return selected; }
        set { SetValue(ref selected, value); }
    }

    private int index;
    public int Index
    {
        get { return index; }
        set { SetValue(ref index, value); }
    }
}
