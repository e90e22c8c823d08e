namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// 	Represents a <see cref = "string" /> collection
    /// </summary>
    public class StringCollection : ObservableList<string>
    {
    }
}
