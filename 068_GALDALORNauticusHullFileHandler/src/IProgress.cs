namespace GALDALOR.Nauticus.Hull.FileHandler
{
    /// <summary>
    /// Progress bar interface (abstract progress bar)
    /// </summary>
    public interface IProgress
    {
        /// <summary>
        /// Performe one step
        /// </summary>
        /// <returns>If not cancelled returns true</returns>
        bool PerformeStep();

        /// <summary>
        /// Start progressing
        /// </summary>
        /// <param name="description">Text description</param>
        /// <param name="min">Min counter</param>
        /// <param name="max">Max counter</param>
        /// <param name="step">Steps</param>
        void Start(string description, int min, int max, int step);
        
        /// <summary>
        /// Stop progressing
        /// </summary>
        void Stop();
    }
}
