/*
 * Copies an object by rewinding a stream into a new memory stream, or by a JSON round trip through
 * System.Text.Json with public fields included.
 */
using System;
using System.IO;
using System.Text.Json;

namespace GALDALOR.Commons.BitmapPlugin.Helpers
{
    public static class Utilities
    {
        private static readonly JsonSerializerOptions CloneOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Never,
            PropertyNameCaseInsensitive = false,
            WriteIndented = false
        };

        public static T DeepClone<T>(this T source)
        {
            if (ReferenceEquals(source, null)) return default(T);

            // The source is read from position 0 and rewound afterwards, so it must be seekable;
            // the copy comes back rewound as well.
            if (source is Stream streamSource)
            {
                var stream = new MemoryStream();
                streamSource.Position = 0;
                streamSource.CopyTo(stream);
                stream.Position = 0;
                streamSource.Position = 0;
                return (T)(object)stream;
            }

            // Only members the serializer can write and read back survive the round trip.
            var json = JsonSerializer.SerializeToUtf8Bytes(source, CloneOptions);
            return JsonSerializer.Deserialize<T>(json, CloneOptions);
        }
    }
}
