/*
 * Holds a rectangular block of a rule table's grid, given by start and end column and row, with
 * display text, a picture path and a fill color. Property setters route changes through Touch, so
 * edits made while the table is open mark this item dirty and notify the table. The XML loaders
 * assign the fields directly, so reading a file raises no change events. Two serialization pairs
 * exist: WriteXML with LoadFromXml, which use a DisplayText child element, and SaveXML with
 * OpenXML, which use a Text attribute.
 */
using System;
using System.Drawing;
using System.Xml;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    public class CellRange : TableItem
    {
        #region Constructors

        /// <summary>
        /// Rejects bounds outside the table when the range is built. For a table with 3 columns,
        /// sc=0 and ec=3 pass, ec=4 throws, and sc=2 with ec=1 throws. A single-column range with
        /// sc equal to ec is allowed.
        /// </summary>
        public CellRange(int sc, int ec, int sr, int er, Table table):
            base(table)
        {
            if (sc < 0 || sc > ec || ec > table.Columns.Count)
            {
                throw new ApplicationException("Illegal CellRange: column out of range");
            }
            if (sr < 0 || sr > er || er > table.Rows.Count)
            {
                throw new ApplicationException("Illegal CellRange: row out of range");
            }

            startColumn = sc;
            endColumn = ec;
            startRow = sr;
            endRow = er;
        }

        #endregion

        #region Properties

        /// <summary>
        /// None of the four bound setters checks its range against the table or the other bound, so
        /// a maintainer can leave the range inconsistent; Validate is where such ranges are caught.
        /// </summary>
        public int StartRow
        {
            get { return startRow; }
            set 
            { 
                if (value != startRow)
                {
                    startRow = value;
                    Touch();
                }
            }
        }

        /// <summary>
        /// Owners set this after construction, for example white for cell rules and light steel
        /// blue for premises.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set
            {
                if (value != _color)
                {
                    _color = value;
                    Touch();
                }
            }
        }

        public int EndRow
        {
            get { return endRow; }
            set 
            {
                if (value != endRow)
                {
                    endRow = value;
                    Touch();
                }
            }
        }

        public int StartColumn
        {
            get { return startColumn; }
            set
            {
                if (value != startColumn)
                {
                    startColumn = value;
                    Touch();
                }
            }
        }

        public int EndColumn
        {
            get { return endColumn; }
            set
            {
                if (value != endColumn)
                {
                    endColumn = value;
                    Touch();
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this calls Touch even when the same bitmap is assigned again.
        /// The bitmap is not written by any XML method here.
        /// </summary>
        public Bitmap Picture
        {
            get { return picture; }
            set 
            {
                picture = value;
                Touch();
            }
        }

        public string Text
        {
            get { return text; }
            set 
            {
                if (value != text)
                {
                    text = value;
                    Touch();
                }
            }
        }

        /// <summary>
        /// Touch runs even if the path is unchanged.
        /// </summary>
        public string PictureFile
        {
            get { return pictureFile;}
            set
            {
                _SetPictureFile(value);
                Touch();
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Re-checks the same rules the constructor enforces, against the parent table's current
        /// counts, since rows or columns may have changed since the range was made. Because of the
        /// else-if, a column error suppresses the row check, so at most one error is logged per
        /// call.
        /// </summary>
        public bool Validate()
        {
            bool result = true;
            if (StartColumn < 0 || StartColumn > endColumn ||
                endColumn > ParentTable.Columns.Count)
            {
                result = false;
                LogUtility.Error(String.Format("ERROR: Illegal CellRange: column out of range in table {0}", ParentTable.Name), ParentTable, LogEventTypes.Error);
            }
            else if (startRow < 0 || startRow > endRow ||
                    endRow > ParentTable.Rows.Count)
            {
                result = false;
                LogUtility.Error(String.Format("ERROR: Illegal CellRange: row out of range in table {0}", ParentTable.Name), ParentTable, LogEventTypes.Error);
            }
            return result;
        }

        /// <summary>
        /// Returns Cell range in user friendly format
        /// </summary>
        public override string ToString()
        {
            return String.Format("Columns {0}-{1}, Rows {2}-{3}", startColumn, endColumn, startRow, endRow);
        }
        #endregion

        #region Private Functions

        private void _SetPictureFile(String pictureFilePath)
        {
            pictureFile = pictureFilePath;
        }
        #endregion


        #region XML
        /// <summary>
        /// Writes only attributes and one child element into whatever element the caller has
        /// already opened, so it must run before the caller writes any other child content.
        /// </summary>
        protected internal void WriteXML(XmlWriter writer)
        {
            writer.WriteAttributeString("StartRow", StartRow.ToString());
            writer.WriteAttributeString("EndRow", EndRow.ToString());
            writer.WriteAttributeString("StartColumn", StartColumn.ToString());
            writer.WriteAttributeString("EndColumn", EndColumn.ToString());
            writer.WriteAttributeString("PictureFile", PictureFile);
            writer.WriteStartElement("DisplayText");
            writer.WriteString(Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Stores the text as an attribute, not a child element; OpenXML reads this form back.
        /// </summary>
        internal void SaveXML(XmlNode node, XmlDocument docTable)
        {
            XmlAttribute rStart = docTable.CreateAttribute("StartRow");
            rStart.Value = StartRow.ToString();
            node.Attributes.Append(rStart);
            XmlAttribute rEnd = docTable.CreateAttribute("EndRow");
            rEnd.Value = EndRow.ToString();
            node.Attributes.Append(rEnd);
            XmlAttribute cStart = docTable.CreateAttribute("StartColumn");
            cStart.Value = StartColumn.ToString();
            node.Attributes.Append(cStart);
            XmlAttribute cEnd = docTable.CreateAttribute("EndColumn");
            cEnd.Value = EndColumn.ToString();
            node.Attributes.Append(cEnd);
            XmlAttribute textAttr = docTable.CreateAttribute("Text");
            textAttr.Value = Text;
            node.Attributes.Append(textAttr);
            XmlAttribute picPath = docTable.CreateAttribute("PictureFile");
            picPath.Value = PictureFile;
            node.Attributes.Append(picPath);

        }

        /// <summary>
        /// Reads the form produced by WriteXML. A missing bound or PictureFile attribute makes
        /// GetNamedItem return null and the read fails; the text comes from the DisplayText child
        /// element.
        /// </summary>
        internal void LoadFromXml(XmlElement premiseElement)
        {
            startColumn = Int32.Parse(premiseElement.Attributes.GetNamedItem("StartColumn").Value);
            endColumn = Int32.Parse(premiseElement.Attributes.GetNamedItem("EndColumn").Value);
            startRow = Int32.Parse(premiseElement.Attributes.GetNamedItem("StartRow").Value);
            endRow = Int32.Parse(premiseElement.Attributes.GetNamedItem("EndRow").Value);
            _SetPictureFile(premiseElement.Attributes.GetNamedItem("PictureFile").Value);
            text = XmlUtility.GetSingleElementText(premiseElement, "DisplayText");
         
        }

        /// <summary>
        /// Reads the form produced by SaveXML, with the text taken from the Text attribute.
        /// </summary>
        public void OpenXML(XmlNode node)
        {
            startColumn = Int32.Parse(node.Attributes.GetNamedItem("StartColumn").Value);
            endColumn = Int32.Parse(node.Attributes.GetNamedItem("EndColumn").Value);
            startRow = Int32.Parse(node.Attributes.GetNamedItem("StartRow").Value);
            endRow = Int32.Parse(node.Attributes.GetNamedItem("EndRow").Value);
            _SetPictureFile(node.Attributes.GetNamedItem("PictureFile").Value);
            text = node.Attributes.GetNamedItem("Text").Value;
        }
        #endregion

        #region Protected Members

        /// <summary>
        /// Bounds loaded from XML land here without the constructor's checks.
        /// </summary>
        private int startColumn;
        private int endColumn;
        private int startRow;
        private int endRow;
        private Bitmap picture;
        private String pictureFile = "";
        private String text = "";
        /// <summary>
        /// Default fill color when an owner does not set one.
        /// </summary>
        private Color _color = Color.LightGray;
        
        #endregion
    }
}
