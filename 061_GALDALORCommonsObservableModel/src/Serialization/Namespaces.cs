/*
 * Holds the XML namespace URI used for ObservableModel serialization content.
 */
using System;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    internal static class Namespaces
    {
        public const String ObservableModelXmlNamespace = "http://schemas.example/2010/ObservableModel";
    }
}
