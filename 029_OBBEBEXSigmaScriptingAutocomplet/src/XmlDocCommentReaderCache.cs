/*
 * Keeps one XML doc comment reader per assembly in a static dictionary, so each assembly's
 * documentation is located and loaded once. A reader is built on the first request for any type
 * from that assembly, and later requests for types from the same assembly return the stored
 * reader.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Jolt;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    internal static class XmlDocCommentReaderCache
    {
        private static readonly Dictionary<Assembly, XmlDocCommentReader> _readerCache =
            new Dictionary<Assembly, XmlDocCommentReader>();

        internal static XmlDocCommentReader GetReader(Type t)
        {
            XmlDocCommentReader reader = null;
            var assembly = t.Assembly;
            if (_readerCache.ContainsKey(assembly))
                reader = _readerCache[assembly];
            else
            {
                try
                {
                    // For the core library assembly, the docs are looked up in the current
                    // directory and in a language subfolder of the Framework install under
                    // SystemRoot, and are read through DefaultXDCReadPolicy; other assemblies use
                    // the library's default lookup.
                    if (assembly.Equals(typeof(object).Assembly))
                    {
                        var settings = new XmlDocCommentReaderSettings(new[]
                        {
                            ".", Environment.GetEnvironmentVariable("SystemRoot") +
                                  "\\Microsoft.NET\\Framework\\v2.0.50727\\en"
                        });
                        reader = new XmlDocCommentReader(assembly, settings, p => new DefaultXDCReadPolicy(p));
                    }
                    else
                    {
                        reader = new XmlDocCommentReader(assembly);
                    }
                }
                catch
                {
                }
                // Any exception while building the reader is swallowed and leaves it null; nulls
                // are not cached, so a later call for the same assembly tries again.
                if (reader != null)
                    _readerCache.Add(assembly, reader);
            }

            return reader;
        }
    }
}
