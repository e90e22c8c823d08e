/*
 * Loads a fixed external materials web page on construction.
 */
using System;

namespace GALDALOR.NMCP.Explorer.View
{
	public class MaterialDatabase : WebPagePanel
	{
		public MaterialDatabase()
		{
			browser.Source = new Uri("http://www.keytometals.com/page.aspx?ID=HomeKTM&LN=EN");
		}
	}
}
