using System;
using System.Xml;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// The Row class defines the properties of each Row of the table.
    /// </summary>
    public class Row : TableItem
    {
        ///<summary>
        ///The Rows property of the Table class is composed of one 
        ///or more objects of the type Row. The Table class parses an XML
        ///file describing the table and creates the Rows.
        ///Row objects are designed to be used as nested objects within 
        ///the encapsulating Table class and, as such, do not assign
        ///Rows Location specifiers.
        ///</summary>
        public Row(int h, Table table) : base(table)
        {
            // Repeats what the base constructor already set.
            ParentTable = table;
            if (h <= 0)
            {
                throw new ApplicationException("Illegal height: The value must be over zero");
            }
            
            height = h;
        }

        public int Height
        { 
            get 
            { 
                return height; 
            }
            set
            {
                if (value <= 0)
                {
                    throw new ApplicationException("Illegal height: The value must be positive");
                }
                if (value != height)
                {
                    height = value;
                    Touch();
                }
            }
        }

        #region Public Functions

        public bool Validate()
        {
            bool result = true;
            if (height <= 0)
            {
                result = false;
                LogUtility.Error(String.Format("ERROR: A row of table {0} has height <= 0: {1}", ParentTable.Name, height), ParentTable, LogEventTypes.Error);
            }
            return result;
        }

        #endregion
        #region XML Methods
        protected internal void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement("Row");
            writer.WriteAttributeString("Height", this.Height.ToString());
            writer.WriteEndElement();
        }

        internal void OpenXML(XmlNode node)
        {
            // Skips the positive-height check, so a bad value from the file shows up only in
            // Validate.
            height = Int32.Parse(node.Attributes.GetNamedItem("Height").Value);
        }

        #endregion


        internal void LoadFromXml(XmlElement rowElement)
        {
            // A missing or empty Height attribute keeps the current height, which is 0 for a new
            // row.
            string heightAttr = rowElement.GetAttribute("Height");
            if (!String.IsNullOrEmpty(heightAttr))
            {
                height = Int32.Parse(heightAttr);
            }
        }

        private int height;
    }
}
