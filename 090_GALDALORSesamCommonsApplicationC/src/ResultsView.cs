/*
 * Holds a results view's tabs, serialized as repeated Tab elements directly under the view; the
 * collection starts empty.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    [XmlInclude(typeof(Tab))]
    public class ResultsView
    {
        public ResultsView()
        {
            this.Tabs = new Collection<Tab>();
        }

        [XmlElement("Tab")]
        public Collection<Tab> Tabs { get; set; }
    }
}
