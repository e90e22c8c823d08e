/*
 * Turns a binary table blob from the root context into an array of objects whose type is named at
 * run time. ExecuteTask decodes the blob into an MTable and checks that it has column info. It
 * then resolves the type from ItemNameSpace plus ItemType and pairs each public property with the
 * column of the same name through FindColumnIndex. Finally it builds one instance per row, fills
 * the paired double and int properties, and stores the object[] in the root context under
 * ItemArrayName. SaveContent and LoadContent persist the four name properties as attributes of one
 * Properties element.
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
    public class ReadRuleObjectsFromBinary : Task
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

            // The blob is looked up in the root context, so it must have been stored there under
            // BinaryName; a missing entry or a non-BinaryBlob value makes the cast yield null and this
            // line throw.
            MTable table = H5Blob.ConvertBlob2MTable((context.RootContext[BinaryName] as BinaryBlob).ByteArray);
            // These checks run before anything else reads the column info, because FindColumnIndex
            // dereferences TableInfo with no null check of its own; a failure here names the task
            // in the message.
            if (table.TableInfo == null)
            {
                throw new MelvenixException(Name + ": MTable.TableInfo is <null>", null, null, GALDALOR.Common.MessageType.Error);
            }

            if (table.TableInfo.Columns.Count <= 0)
            {
                throw new MelvenixException(Name + ": MTable.TableInfo.Column.Count <=0", null, null, GALDALOR.Common.MessageType.Error);
            }

            // The dot is appended to the stored property, so it stays for later runs and is what
            // SaveContent writes; the check keeps repeated runs from adding a second one, e.g.
            // "A.B" becomes "A.B." once and then stays.
            if (!ItemNameSpace.EndsWith(@"."))
            {
                ItemNameSpace += @".";
            }

            System.Type itemType = DynamicTypeHelper.GetTypeFromAssemblies(ItemNameSpace + ItemType);
            if(itemType == null)
            {
                throw new MelvenixException(Name + ": Object type not loaded, " + ItemNameSpace + ItemType, null, null, GALDALOR.Common.MessageType.Error);

            }
            // This overload returns only public properties; a property with no column of the same
            // name is left at whatever the constructor gives it.
            PropertyInfo[] propertyItems = itemType.GetProperties();

            List<ColumnToPropertyEntry> columnToPropertyEntryList = new List<ColumnToPropertyEntry>();
            for (int indexProperty = 0; indexProperty < propertyItems.Length; indexProperty++)
            {
                PropertyInfo prop = propertyItems[indexProperty];
                int indexColumn = FindColumnIndex(table, prop.Name);
                if (indexColumn >= 0)
                {
                    ColumnToPropertyEntry ctpe = new ColumnToPropertyEntry();
                    ctpe.PropertyInfo = prop;
                    ctpe.Index = indexColumn;
                    columnToPropertyEntryList.Add(ctpe);
                }
            }

            // There is one object per row in row order, so index i of the stored array matches row
            // i; an empty table yields an empty array rather than an error.
            object[] objList = new object[table.Rows.Count];
            for (int indexRow = 0; indexRow < table.Rows.Count; indexRow++)
            {
                MRow row = table.Rows[indexRow];
                // The resolved type needs a public parameterless constructor for this call to
                // succeed.
                object objNew = Activator.CreateInstance(itemType);
                objList[indexRow] = objNew;

                for (int indexCtpe = 0; indexCtpe < columnToPropertyEntryList.Count; indexCtpe++)
                {
                    var cell = row.Cells[columnToPropertyEntryList[indexCtpe].Index];
                    // Only double and int properties are filled; a mapped property of any other
                    // type keeps its default. The double branch unboxes, so the cell must hold a
                    // boxed double. The int branch converts instead, so a boxed double 3.7 becomes
                    // 4.
                    if (columnToPropertyEntryList[indexCtpe].PropertyInfo.PropertyType == typeof(Double))
                    {
                        columnToPropertyEntryList[indexCtpe].PropertyInfo.SetValue(objNew, (Double)cell, null);
                    }
                    else if (columnToPropertyEntryList[indexCtpe].PropertyInfo.PropertyType == typeof(int))
                    {
                        columnToPropertyEntryList[indexCtpe].PropertyInfo.SetValue(objNew, Convert.ToInt32(cell), null);
                    }
                }
            }

            context.RootContext[ItemArrayName] = objList;
        }


        /// <summary>
        /// Returns the position of the first column whose Name equals propertyName, or -1 when none
        /// does; e.g. columns [Id, Width] give 1 for "Width". TableInfo must already be non-null.
        /// </summary>
        public static int FindColumnIndex(MTable table, string propertyName)
        {
            var tableInfo = table.TableInfo;
            var columns = tableInfo.Columns;

            for (int indexColumn = 0; indexColumn < columns.Count; indexColumn++)
            {
                if (columns[indexColumn].Name == propertyName)
                {
                    return indexColumn;
                }
            }
            return -1;
        }
        
      
        /// <summary>
        /// Writes the four names as attributes of a single Properties element in XmlNamespace;
        /// LoadContent reads the same attribute names back.
        /// </summary>
        protected override void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            base.SaveContent(writer, persistenceContext);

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
            // The element is found through the "al" prefix, so the namespace manager must map that
            // prefix to the namespace SaveContent used. If no element is found, the properties
            // keep their current values, and an absent attribute reads as an empty string.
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
