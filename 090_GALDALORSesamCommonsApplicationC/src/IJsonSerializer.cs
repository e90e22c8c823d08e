/*
 * Contract for stream JSON serialization with per-type converters, each writing an object and
 * reading from a string, optionally with the Type.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.IO;

    public interface IJsonSerializer
    {
        void RegisterConverter<T>(Func<T, object> write, Func<Type, string, T> read);

        void RegisterConverter<T>(Func<T, object> write, Func<string, T> read);

        T Deserialize<T>(Stream stream);

        void Serialize(Stream stream, object instance);
    }
}
