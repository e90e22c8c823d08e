namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// One line of the tool library's message list: the text and the path of the status image.
    /// </summary>
    public class ImageListBoxItem
    {
        public string Message { get; set; }

        public string Pic { get; set; }
    }
}
