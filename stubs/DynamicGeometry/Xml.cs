// Stand-in for the DynamicGeometry figure library: reading and writing figure attributes of saved drawings, and its
// serialization service that reads a saved style or figure back as the type its element is named after.
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace DynamicGeometry
{
    public static class XmlExtensions
    {
        public static string ReadString(this XElement element, string name) => (string)element.Attribute(name);

        public static bool ReadBool(this XElement element, string name, bool defaultValue)
        {
            var value = (string)element.Attribute(name);
            return value == null ? defaultValue : bool.Parse(value);
        }

        public static double ReadDouble(this XElement element, string name) =>
            double.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture);

        public static void WriteAttributeBool(this XmlWriter writer, string name, bool value) =>
            writer.WriteAttributeString(name, value.ToString());

        public static void WriteAttributeDouble(this XmlWriter writer, string name, double value) =>
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>The library's host of shared services.</summary>
    public class MEFHost
    {
        public static MEFHost Instance { get; } = new MEFHost();

        /// <summary>Lets saved drawings name the types of T's assembly; Assemblies holds every loaded one, so T's already.</summary>
        public void RegisterExtensionAssemblyFromType<T>()
        {
        }

        public SerializationService SerializationService { get; } = new SerializationService();

        /// <summary>The assemblies whose figure and style types saved drawings may name: those loaded now.</summary>
        public IEnumerable<Assembly> Assemblies => AppDomain.CurrentDomain.GetAssemblies();
    }

    public class SerializationService
    {
        /// <summary>Creates the object of the type named by the element (among the loaded assemblies' types deriving from T) and reads its attributes into its properties.</summary>
        public T Read<T>(XElement element) where T : class
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.Name == element.Name.LocalName && typeof(T).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null) return null;
            var result = (T)Activator.CreateInstance(type);
            foreach (var attribute in element.Attributes())
            {
                var property = type.GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite) continue;
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType);
                if (converter.CanConvertFrom(typeof(string)))
                {
                    property.SetValue(result, converter.ConvertFromInvariantString(attribute.Value));
                }
            }
            return result;
        }
    }
}
