namespace OcxReader.Tools
{
    /// <summary>
    /// StringHelper's comparisons of references and ids, called on the first string.
    /// </summary>
    public static class StringExtensionMethods
    {
        public static bool AreValidAndEqual(this string string1, string string2)
        {
            return StringHelper.AreValidAndEqual(string1, string2);
        }

        public static bool AreValidAndEqualCaseInsensitive(this string string1, string string2)
        {
            return StringHelper.AreValidAndEqualCaseInsensitive(string1, string2);
        }
    }
}
