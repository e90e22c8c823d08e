/*
 * Loads rule objects into the execution context from HDF5 data, using one of two routes. When a
 * valid row range is available, ReadFromFileForGeniE reads that slice of the file named by the
 * HDF5Path variable into an MTable. Unless the context already held a table, it then creates one
 * instance of the configured item type per row, matching column names to property names, and
 * stores the collection through SetToRootContext. Otherwise a results-storage reader is resolved
 * for the path, and Read fills the existing list variable through a RuleObjectsContainer,
 * optionally passing a key value. ResolveResultsStorage sets ResultsStorageReader, so it has to
 * run before Read.
 */
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Common;

namespace GALDALOR.ShipRules.Common
{
  public class ReadRuleObjectsFromHDF5 : Weldetec.TaskExecution.AtomicTaskActivity
  {
    /// <summary>
    /// Name of the context variable for the target collection. The store route expects an IList
    /// there. The row-range route looks for an MTable under it and otherwise stores the built
    /// collection under this name.
    /// </summary>
    public string ItemArrayName;
    /// <summary>
    /// Type name of the objects to create on the row-range route; it is prefixed with ItemNameSpace
    /// when that is set and searched for across loaded assemblies.
    /// </summary>
    public string ItemType;
    public string ItemNameSpace;
    /// <summary>
    /// A group name or the name of a context variable holding one; when empty, the HDF5Group
    /// context variable is used.
    /// </summary>
    public string HDF5Group;
    public string HDF5Table;
    /// <summary>
    /// When set, the context variable of this name supplies the key value passed to ReadRows
    /// together with ReplaceKeyColumnIndex; when null, keyValue stays null.
    /// </summary>
    public string ReplaceKeyVariableName;

    public int ReplaceKeyColumnIndex = -1;
    /// <summary>
    /// When both this and RowCountVarName are set, their context values replace RowIndexFirst and
    /// RowCount on every execution; the values must be boxed ints or the casts throw.
    /// </summary>
    public string RowIndexFirstVarName;
    public string RowCountVarName;
    /// <summary>
    /// -1 means no row range, so with the defaults the store route is taken.
    /// </summary>
    public int RowIndexFirst = -1;
    public int RowCount = -1;

    /// <summary>
    /// Set by ResolveResultsStorage and null until then, so Read depends on ExecuteActivity
    /// resolving it first.
    /// </summary>
    public GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorageReader ResultsStorageReader { get; private set; }

    protected override void ExecuteActivity(Weldetec.TaskExecution.ITask spawningTask, Weldetec.TaskExecution.IExecutionContext context)
    {
      // Both lookups run before the branch, so HDF5Path and a group must be set on the context
      // even when the row-range route does not use storagePath and groupPath.
      var storagePath = RuleObjectsStorageContext.GetPath(context);
      var groupPath = RuleObjectsStorageContext.GetGroupPath(context, this.HDF5Group);

      if (this.RowIndexFirstVarName != null && this.RowCountVarName != null)
      {
        this.RowIndexFirst = (int)context[this.RowIndexFirstVarName];
        this.RowCount = (int)context[this.RowCountVarName];
      }

      // Example: RowIndexFirst 10 with RowCount 5 reads five rows from row 10; RowIndexFirst 0
      // with RowCount 0 falls through to the store route.
      if (this.RowIndexFirst >= 0 && this.RowCount > 0 )
      {
        this.ReadFromFileForGeniE(this.RowIndexFirst, this.RowCount, context);
      }
      else
      {

        //...Resolve Results Storage
        this.ResolveResultsStorage(storagePath);

        //...Read from Hdf5
        this.Read(groupPath, this.HDF5Table, context);
      }
    }

    void ResolveResultsStorage(string path)
    {
      // The resolver gets a factory that opens a ResultDBStorage on the same path as its default
      // storage.
      var storageResolver = new GALDALOR.Nauticus.Hull.Basis.ResulstStorageResolverWithDefaultStorage(Nauticus.Hull.Basis.ResultsStorageService.Instance, () => new GALDALOR.Nauticus.Hull.Basis.ResultDBStorage(path));
      ResultsStorageReader = storageResolver.Resolve(path);
    }

    private void Read(string groupPath, string dataSetName, Weldetec.TaskExecution.IExecutionContext context)
    {
      // Throws when the list variable is not an IList on the context.
      var container = RuleObjectsStorageContext.GetRuleObjectsContainer(context, this.ItemArrayName);

      // Cleared before reading so the variable holds only the rows of this read, not those of an
      // earlier run.
      container.Clear();
      Type collectionItemType = container.ItemType;

      if (collectionItemType == null)
      {
        throw new GALDALOR.Common.MelvenixException("Read Rule Objects: Rule object type not found.");
      }

      IEnumerable<object> items;
      object keyValue = null;
      if (this.ReplaceKeyVariableName != null)
      {
        keyValue = context[this.ReplaceKeyVariableName];
      }
      // ReplaceKeyColumnIndex and keyValue pass through unchanged; with no key variable keyValue
      // is null.
      items = ResultsStorageReader.ReadRows(groupPath, dataSetName, this.ReplaceKeyColumnIndex, keyValue, collectionItemType);
      container.AddInstances(items);
    }

    private void ReadFromFileForGeniE(int rowIndexFirst, int rowCount, Weldetec.TaskExecution.IExecutionContext context)
    {
      // Checked here with the task name added to the message; for a missing file the current
      // directory is reported too, since a relative path resolves against it.
      string hdf5File = context["HDF5Path"] as string;
      if (string.IsNullOrEmpty(hdf5File))
      {
        throw new GALDALOR.Common.MelvenixException(this.Name + ": HDF5Path is not set.");
      }
      if (!File.Exists(hdf5File))
      {
        string msg = "This HDF5Path file is not found: " + hdf5File;
        msg += ", Current directory is: " + Directory.GetCurrentDirectory();
        throw new GALDALOR.Common.MelvenixException(this.Name + ": " + msg);
      }
      // An empty group name falls back to the HDF5Group variable, and the field keeps that value
      // for later executions.
      if (HDF5Group == null || HDF5Group.Length <= 0)
      {
        HDF5Group = context["HDF5Group"] as string;
      }
      // If ItemArrayName already holds an MTable it is filled in place; otherwise table is null
      // and a new one is created below.
      var table = context[ItemArrayName] as Nauticus.Hull.Basis.ResultDB.MTable;
      ReadHdf5Rows(hdf5File, HDF5Group, HDF5Table, ItemNameSpace, ItemType, ItemArrayName, rowIndexFirst, rowCount, ref table, ref context);

    }

    static private void ReadHdf5Rows(string hdf5File, string hdf5Group, string hdf5Table, string itemNameSpace,
    string itemType, string collectionName, int rowIndexFirst, int rowCount, ref Nauticus.Hull.Basis.ResultDB.MTable table, ref Weldetec.TaskExecution.IExecutionContext context)
    {
      // Records whether the caller supplied the table, which decides below whether rule objects
      // are built.
      bool wasTableGiven = false;

      if (table == null)
      {
        table = new Nauticus.Hull.Basis.ResultDB.MTable();
      }
      else
      {
        wasTableGiven = true;
      }

      Nauticus.Hull.Basis.ResultDB.ReadHDF5.ReadRows(hdf5File, hdf5Group, hdf5Table, rowIndexFirst, rowCount, ref table);

      // A caller-supplied table is itself the output, so no objects are created and nothing is
      // written to the context.
      if (wasTableGiven)
      {
        //...since, no need to populate the ruleObjects list..
        return;
      }

          // A null table, missing TableInfo or zero columns ends the read quietly, leaving the
          // context variable unchanged.
          if (table == null )
          {
              return;
          }

          if (table.TableInfo == null)
          {
              return;
          }
          if (table.TableInfo.Columns.Count <= 0)
          {
              return;
          }


          // Example: namespace "Ship.Rules" and type "Plate" give "Ship.Rules.Plate"; a namespace
          // that already ends in a dot does not get a second one.
          if (itemNameSpace != null)
          {
              // if namespace is not actually namespace
              // it might be assembly
              if (itemNameSpace.EndsWith(".") == false)
              {
                  itemNameSpace += ".";
              }
              itemType = itemNameSpace + itemType;
          }

          Type itemRulesClassType = null;

          //loop trough all assemblies, and find item rule class.
          foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
          {
              // GetType with false returns null instead of throwing, so the search continues; the
              // first assembly defining the name wins, and no match ends the read without an
              // error.
              Type type = assembly.GetType(itemType, false);
              if (type != null)
              {
                  itemRulesClassType = type;
                  break;
              }
          }
          if (itemRulesClassType == null)
          {
              return;
          }

          // read attribute (property) list for the rule object type

          PropertyInfo[] propInfos = itemRulesClassType.GetProperties();
          List<ColumnToPropertyEntry> propertyToColumnMap = new List<ColumnToPropertyEntry>();

          // Columns are matched to public properties by exact, case-sensitive name. Properties
          // without a column keep their defaults, and columns without a property are ignored.
          for (int i = 0; i < propInfos.Length; ++i)
          {
              PropertyInfo aProp = propInfos[i];
              int columnIndex = FindColumnIndex(ref table, aProp.Name);
              if (columnIndex >= 0)
              {
                  ColumnToPropertyEntry atemp = new ColumnToPropertyEntry();
                  atemp.PropertyInfo = aProp;
                  atemp.Index = columnIndex;
                  propertyToColumnMap.Add(atemp);
              }
          }


          ObjectEnumerator objectArrayEnumerator = RuleObjectsStorageContext.GetObjectEnumerator(context, collectionName);
          // The collection is reset, with the row count as its size, before objects are added.
          objectArrayEnumerator.ClearCollection(table.Rows.Count);

          // go trough each row in table
          for (int j = 0; j < table.Rows.Count; ++j)
          {
              Nauticus.Hull.Basis.ResultDB.MRow aRow = table.Rows[j];
              // create new object instance
              object aRuleObject = Activator.CreateInstance(itemRulesClassType);
              objectArrayEnumerator.Add(aRuleObject);

              // go trough each "attribute", that seems to match between the hdf & rule object
              for (int k = 0; k < propertyToColumnMap.Count; ++k)
              {
                  // get the value from row
                  object value = aRow.Cells[propertyToColumnMap[k].Index];
                  // and set it to the current rule object.. just not so elegant solution
                  if (propertyToColumnMap[k].PropertyInfo.PropertyType == typeof(double))
                  {
                      // Double cells are unboxed directly, so the cell must already hold a double;
                      // float, int and long go through Convert and accept any convertible value.
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, (double)value, null);
                  }
                  else if (propertyToColumnMap[k].PropertyInfo.PropertyType == typeof(System.Single))
                  {
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, Convert.ToSingle(value), null);
                  }
                  else if (propertyToColumnMap[k].PropertyInfo.PropertyType == typeof(int))
                  {
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, Convert.ToInt32(value), null);

                  }
                  else if (propertyToColumnMap[k].PropertyInfo.PropertyType == typeof(long))
                  {
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, Convert.ToInt64(value), null);

                  }
                  else if (propertyToColumnMap[k].PropertyInfo.PropertyType == typeof(string))
                  {
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, value.ToString(), null);
                  }
                  else if (propertyToColumnMap[k].PropertyInfo.PropertyType == typeof(bool))
                  {
                      // Booleans come from integer cells: any nonzero value gives true, so 1 or 2
                      // give true and 0 gives false.
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, Convert.ToInt32(value) != 0, null);
                  }
                  else if (propertyToColumnMap[k].PropertyInfo.PropertyType.IsEnum)
                  {
                      // Enum and other property types receive the raw cell value, which must
                      // already be assignable to the property.
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, value, null);
                  }
                  else
                  {
                      propertyToColumnMap[k].PropertyInfo.SetValue(aRuleObject, value, null);
                  }
              }
          }
          // Stored in the root context when one exists, so the collection outlives the current
          // scope; it replaces whatever the variable held.
          SetToRootContext(context, collectionName, objectArrayEnumerator.Collection);
        }
        /// <summary>
        /// Returns the index of the first column whose name equals propertyName exactly, or -1;
        /// relies on the caller having checked that TableInfo is set.
        /// </summary>
        static private int FindColumnIndex(ref Nauticus.Hull.Basis.ResultDB.MTable table, string propertyName)
        {
            Nauticus.Hull.Basis.ResultDB.MColumnCollection columns = table.TableInfo.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Name == propertyName)
                {
                    return i;
                }

            }
            return -1;
        }

        /// <summary>
        /// Writes to the root context when one exists, otherwise to the given context.
        /// </summary>
        static private void SetToRootContext(Weldetec.TaskExecution.IExecutionContext context, string name, object value)
        {
            if (context.RootContext != null)
            {
                context.RootContext[name] = value;
            }
            else
            {
                context[name] = value;
            }
        }
    }
}
