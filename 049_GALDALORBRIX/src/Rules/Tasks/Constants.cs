/*
 * Holds string constants naming the rules-task CLR namespace, its XML namespace mapping and
 * default prefix.
 */
namespace GALDALOR.BRIX.Rules.Tasks
{
    public static class Constants
    {
        public const string Namespace = "GALDALOR.BRIX.Rules.Tasks";
        public const string XmlNamespace = "clr-namespace:GALDALOR.BRIX.Rules.Tasks";
        public const string XmlDefaultNamespacePrefix = "rt";
    }
}
