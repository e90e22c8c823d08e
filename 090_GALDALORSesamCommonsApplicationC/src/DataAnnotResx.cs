namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Keys of the data annotation messages.
    /// </summary>
    public static class DataAnnotResx
    {
        public const string ValueRequired = "ValueRequired";
    }
}
