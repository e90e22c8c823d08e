/*
 * Shows a fixed web page in the inherited browser control.
 */
using System;

namespace GALDALOR.NMCP.Explorer.View
{
    public class SupportInformation : WebPagePanel
    {
        public SupportInformation()
        {
            // Set once at construction, so each new panel opens this page.
            browser.Source = new Uri("https://www.vendor.example/news/index.html");
        }
    }
}
