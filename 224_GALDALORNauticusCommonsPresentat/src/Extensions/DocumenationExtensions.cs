using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Jolt;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Extensions
{
    /// <summary>
    /// The summary of a type or member from the XML documentation file beside its assembly, with
    /// white space folded to single spaces; empty when the assembly has no documentation file or
    /// the member no summary.
    /// </summary>
    public static class DocumenationExtensions
    {
        private static readonly Dictionary<Assembly, XmlDocCommentReader> Readers = new Dictionary<Assembly, XmlDocCommentReader>();

        public static string GetSummary(this MemberInfo member)
        {
            Type type = member as Type ?? member.DeclaringType;
            XmlDocCommentReader reader;
            lock (Readers)
            {
                if (!Readers.TryGetValue(type.Assembly, out reader))
                {
                    try
                    {
                        reader = new XmlDocCommentReader(type.Assembly);
                    }
                    catch (FileNotFoundException)
                    {
                        reader = null;
                    }
                    Readers[type.Assembly] = reader;
                }
            }
            if (reader == null)
                return string.Empty;

            XElement comments = member is Type ? reader.GetComments((Type)member)
                : member is MethodBase ? reader.GetComments((MethodBase)member)
                : member is PropertyInfo ? reader.GetComments((PropertyInfo)member)
                : member is FieldInfo ? reader.GetComments((FieldInfo)member)
                : reader.GetComments((EventInfo)member);
            XElement summary = comments == null ? null : comments.Element("summary");
            return summary == null ? string.Empty : Regex.Replace(summary.Value, @"\s+", " ").Trim();
        }
    }
}
