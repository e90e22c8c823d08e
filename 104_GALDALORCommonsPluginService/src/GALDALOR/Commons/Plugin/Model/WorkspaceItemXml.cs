namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// A workspace item stored in a file of its own, relative to the workspace folder.
    /// </summary>
    public class WorkspaceItemXml
    {
        public string FileName { get; set; }

        public string RelativePath { get; set; }
    }
}
