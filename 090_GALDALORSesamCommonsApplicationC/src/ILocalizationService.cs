/*
 * Contract looking up strings by key under a settable current culture.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    public interface ILocalizationService
    {
        string CurrentCulture { get; set; }

        string GetString(string key, Type type = null);
    }
}
