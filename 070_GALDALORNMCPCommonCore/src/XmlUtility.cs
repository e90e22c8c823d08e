using System.Xml;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// This is a class for XML utility methods
    /// </summary>
    public static class XmlUtility
	{
        /// <summary>
        /// Gets the value string.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="fixDecimalSeparator">if set to <c>true</c> [fix decimal separator].</param>
        /// <returns></returns>
		public static string GetValueString(XmlNode node, bool fixDecimalSeparator = true)
		{
			if (node != null)
			{
			    // A missing node gives an empty string and is never passed to the decimal
			    // separator conversion.
			    return fixDecimalSeparator ? new Localization().FormatDecimalSeparator(node.InnerText) : node.InnerText;
			}

			return string.Empty;
		}

        /// <summary>
        /// Gets the value string.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="defaultStr">The default STR.</param>
        /// <param name="fixDecimalSeparator">if set to <c>true</c> [fix decimal separator].</param>
        /// <returns></returns>
		public static string GetValueString(XmlNode node, string defaultStr, bool fixDecimalSeparator = true)
		{
		    // Unlike the overload above, the default string also goes through the decimal
		    // separator conversion when fixDecimalSeparator is true.
		    return fixDecimalSeparator ? new Localization().FormatDecimalSeparator(node != null ? node.InnerText : defaultStr) :
                (node != null ? node.InnerText : defaultStr);
		}
	}
}
