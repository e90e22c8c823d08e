using System;
using System.Xml;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// The Column class defines the properties of each column of the table.
    /// </summary>
    public class Column : TableItem
    {
        ///<summary>
        ///The Columns property of the Table class is composed of one 
        ///or more objects of the type Column. The Table class parses an XML
        ///file describing the table and creates the Columns.
        ///Column objects are designed to be used as nested objects within 
        ///the encapsulating Table class and, as such, do not assign
        ///X-Location specifiers.
        ///</summary>
        public Column(int w, Table table) : base(table)
        {
            // Width must be positive; there is no upper bound.
            if (w <= 0)
            {
                throw new ApplicationException("Illegal width, value must be over zero");
            }
           
            width = w;
        }

        public int Width 
        { 
            get 
            { 
                return width; 
            }
            set
            {
                // Throws for width <= 0 instead of clamping, and the old width is kept.
                if (value <= 0)
                {
                    throw new ApplicationException("Illegal width, value must be over zero");
                }
                if (value != width)
                {
                    width = value;
                    Touch();
                }
            }
        }

        #region XML Methods
        public void SaveXML(XmlNode nodeColumns, XmlDocument docTable)
        {
            XmlNode node = docTable.CreateNode(XmlNodeType.Element,"Column","");
            nodeColumns.AppendChild(node);
            XmlAttribute columnWidth = docTable.CreateAttribute("Width");
            columnWidth.Value = Width.ToString();
            node.Attributes.Append(columnWidth);
        }

        protected internal void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement("Column");
            writer.WriteAttributeString("Width", width.ToString());
            writer.WriteEndElement();
        }

        public void OpenXML(XmlNode node)
        {
            // The XML loaders skip the positive-width check, so a zero or negative width from a
            // file reaches Validate.
            width = Int32.Parse(node.Attributes.GetNamedItem("Width").Value);
        }

        #endregion

        #region Public Functions

        public bool Validate()
        {
            bool result = true;
            if (width <= 0)
            {
                result = false;
                LogUtility.Error(String.Format("ERROR: A column of table {0} has width <= 0: {1}", ParentTable.Name, width), ParentTable, LogEventTypes.Error);
            }
            return result;
        }
        #endregion
        
       /// <summary>
       /// A missing or empty Width attribute keeps the current width, which is 0 for a new column,
       /// and Validate then rejects it.
       /// </summary>
       internal void LoadFromXml(XmlElement columnElement)
        {
            string widthAttr = columnElement.GetAttribute("Width");
            if (!String.IsNullOrEmpty(widthAttr))
            {
                width = Int32.Parse(widthAttr);
            }
            
        }

        private int width;
    }
}
