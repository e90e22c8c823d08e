namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Named user preferences: Set keeps a value in memory, Save persists every value set.
    /// </summary>
    public interface IPreferencesService
    {
        T Get<T>(string key, T defaultValue);

        void Set<T>(string key, T value);

        void Save();
    }
}
