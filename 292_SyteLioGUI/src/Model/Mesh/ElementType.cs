namespace SyteLio.GUI.Model.Mesh
{
    /// <summary>
    /// An ENUM to record the Elements Types as T and Q.
    /// </summary>
    public enum elementType { T, Q };

}
