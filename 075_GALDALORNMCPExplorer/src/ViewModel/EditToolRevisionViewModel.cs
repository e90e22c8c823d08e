using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The tool revision dialog: the revision's number and the comments kept with it.
    /// </summary>
    public class EditToolRevisionViewModel : NotifyPropertyChangedBase
    {
        public int Revision { get; set; }

        public string CommentsToRevision { get; set; }
    }
}
