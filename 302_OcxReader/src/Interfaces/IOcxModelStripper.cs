namespace OcxReader.Interfaces
{
    /// <summary>
    /// Saves the model file without its geometry, for a viewer that takes the geometry from elsewhere.
    /// </summary>
    public interface IOcxModelStripper
    {
        void SaveStripped(string filePath);
    }
}
