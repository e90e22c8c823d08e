// Stand-in for the glTFLoader library's Interface (glTF2Loader is not served by a registry): writes a glTF 2.0
// model as its JSON text (.gltf), the buffers embedded as data URIs by the callers.
using System.IO;
using glTFLoader.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace glTFLoader
{
    public static class Interface
    {
        public static string SerializeModel(Gltf model)
        {
            return JsonConvert.SerializeObject(model, new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore,
                ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy { ProcessDictionaryKeys = false } }
            });
        }

        public static void SaveModel(Gltf model, string path)
        {
            File.WriteAllText(path, SerializeModel(model));
        }
    }
}
