/*
 * Writes an array of objects back into a binary table blob row by row, pairing each public
 * property of a run-time-named type with the column of the same name. ExecuteTask takes the blob
 * and the object[] from the context and decodes the blob to an MTable. UpdateMTable then
 * overwrites existing rows and appends new ones. The table is re-encoded into the same BinaryBlob
 * instance, which is stored in the root context under BinaryName. SaveContent and LoadContent
 * persist the four name properties as attributes of one Properties element.
 */
namespace Weldetec.TaskExecution
{
    using GALDALOR.Nauticus.Hull.Basis.ResultDB;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml;
    using System.Xml.XPath;
    using GALDALOR.Common;
    using GALDALOR.ShipRules.Common;
    public class WriteRuleObjectsToBinary : Task
    {
        public string BinaryName
        {
            get { return _binaryName; }
            set { _binaryName = value; }
        }

        public string ItemArrayName
        {
            get { return _itemArrayName; }
            set { _itemArrayName = value; }
        }

        public string ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        public string ItemNameSpace
        {
            get { return _itemNameSpace; }
            set { _itemNameSpace = value; }
        }
       
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // Both inputs are read from context itself, while the result is stored in
            // context.RootContext; the blob object is reused, so its ByteArray changes for every
            // holder of that instance.
            BinaryBlob blobInput = context[BinaryName] as BinaryBlob;
            MTable table = H5Blob.ConvertBlob2MTable(blobInput.ByteArray);
            object[] objList = context[ItemArrayName] as object[];

            UpdateMTable(objList, ref table, context);
            // Re-encoding happens even when UpdateMTable returned early for an empty array, so the
            // blob is then rewritten from the unchanged table.
            blobInput.ByteArray = H5Blob.ConvertMTable2Blob(table);
            context.RootContext[BinaryName] = blobInput;

        }

        public void UpdateMTable(object[] objList, ref MTable table, IExecutionContext context)
        {
            // An empty array leaves the table untouched and also skips the namespace normalisation
            // below.
            if (objList.Length == 0)
            {
               
                return;
            }

            // The dot is appended to the stored property, so it persists into later runs and into
            // SaveContent; the check stops a second dot being added.
            if (!ItemNameSpace.EndsWith(@"."))
            {
                ItemNameSpace += @".";
            }

            // A table with no column info gets a fresh MTableInfo, so the column lookups below and
            // NewRowFromTableInfo have an object to read.
            if (table.TableInfo == null)
            {
                table.TableInfo = new MTableInfo();
            }

           
            System.Type itemType = DynamicTypeHelper.GetTypeFromAssemblies(ItemNameSpace + ItemType);
            
            PropertyInfo[] itemProperties = itemType.GetProperties();

            List<ColumnToPropertyEntry> columnToPropertyEntryList = new List<ColumnToPropertyEntry>();
            
            for (int indexProperty = 0; indexProperty < itemProperties.Length; indexProperty++)
            {
                PropertyInfo prop = itemProperties[indexProperty];
                
                // Columns are matched by property name; a negative index means the property has no
                // column and is never written.
                int indexColumn = ColumnToPropertyEntry.FindColumnIndex(table, prop.Name);
                
                if (indexColumn >= 0)
                {
                    ColumnToPropertyEntry columnToPropertyEntry = new ColumnToPropertyEntry();
                    columnToPropertyEntry.PropertyInfo = prop;
                    columnToPropertyEntry.Index = indexColumn;
                  
                    columnToPropertyEntryList.Add(columnToPropertyEntry);
                }
            }
            
            for (int indexObj = 0; indexObj < objList.Length; indexObj++)
            {
              
                object objJustUpdated = objList[indexObj];
                MRow rowNew = null;
                
                // Objects past the end of the existing rows get new rows. For example, 3 rows and
                // 5 objects update rows 0 to 2 and append rows 3 and 4. With 5 rows and 2 objects,
                // rows 0 and 1 are updated and rows 2 to 4 keep their old values.
                if (indexObj >= table.Rows.Count)
                {
                    // Expand table with new row
                    rowNew = table.NewRow();
                    // Cells are created before the row joins the table, so every column index
                    // written below already has a cell.
                    NewRowFromTableInfo(table.TableInfo, rowNew);
                    table.Rows.Add(rowNew);
                }
                else
                {
                    rowNew = table.Rows[indexObj];
                }
                
                for (int indexCtpe = 0; indexCtpe < columnToPropertyEntryList.Count; indexCtpe++)
                {
                   
                    ColumnToPropertyEntry entry = columnToPropertyEntryList[indexCtpe];
                    PropertyInfo prop = entry.PropertyInfo;
                    // The raw property value is stored whatever its type, unlike the reader, which
                    // only fills double and int properties.
                    rowNew.Cells[entry.Index] = prop.GetValue(objJustUpdated, null);

                }
            }
        }


        /// <summary>
        /// Adds one default cell per column in column order, so cell i lines up with column i. The
        /// defaults are 0.0 for double, 0 for int and an empty string for string; any other column
        /// type gets a boxed int 0.
        /// </summary>
        private void NewRowFromTableInfo(MTableInfo tableInfo, MRow rowNew)
        {
            foreach (MColumn column in tableInfo.Columns)
            {
                object propertyValue = 0;
                if (column.ParameterType == typeof(Double))
                {
                    propertyValue = 0.0;
                }
                else if (column.ParameterType == typeof(int))
                {
                    propertyValue = 0;
                }
                else if (column.ParameterType == typeof(string))
                {
                    propertyValue = "";
                }

                rowNew.AddCell(propertyValue);
            }
        }

        protected override void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            base.SaveContent(writer, persistenceContext);

            // Writes the four names as attributes of a single Properties element in XmlNamespace,
            // matching what LoadContent expects.
            writer.WriteStartElement("Properties", XmlNamespace);
            writer.WriteAttributeString("BinaryName", XmlNamespace, BinaryName);
            writer.WriteAttributeString("ItemArrayName", XmlNamespace, ItemArrayName);
            writer.WriteAttributeString("ItemType", XmlNamespace, ItemType);
            writer.WriteAttributeString("ItemNameSpace", XmlNamespace, ItemNameSpace);
            writer.WriteEndElement();
        }
        protected override void LoadContent(XPathNavigator itemNode, IXmlPersistenceContext persistenceContext)
        {
            base.LoadContent(itemNode, persistenceContext);

            XmlNamespaceManager xnm = persistenceContext.NamespaceManager;
            // The element is found through the "al" prefix, which the namespace manager must map
            // to the namespace SaveContent used. If the element is missing, the current values
            // stay, and an absent attribute reads as an empty string.
            XPathNavigator properties = itemNode.SelectSingleNode(@"al:Properties", xnm);
           
            if (null != properties)
            {
                BinaryName = properties.GetAttribute("BinaryName", properties.NamespaceURI);
                ItemArrayName = properties.GetAttribute("ItemArrayName", properties.NamespaceURI);
                ItemType = properties.GetAttribute("ItemType", properties.NamespaceURI);
                ItemNameSpace = properties.GetAttribute("ItemNameSpace", properties.NamespaceURI);
            }

        }
        private string _binaryName;
        private string _itemArrayName;
        private string _itemType;
        private string _itemNameSpace;
    }
}
