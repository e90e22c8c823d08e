/*
 * Loads a fixed external web page into the inherited browser on construction.
 */
using System;

namespace GALDALOR.NMCP.Explorer.View
{
	public class MachineryRelated : WebPagePanel
	{
		public MachineryRelated()
		{
			browser.Source = new Uri("https://www.vendor.example/services/marine-propulsion-design-and-analysis-nauticus-machinery-1836");
		}
	}
}
