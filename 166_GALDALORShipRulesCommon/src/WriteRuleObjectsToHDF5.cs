/*
 * Writes a named collection of rule objects from the execution context into a table of a results
 * store whose path comes from the context. ExecuteActivity reads the path and stops when it equals
 * the do-not-write marker. It then resolves the writer and computes the group path, and picks an
 * operation from Mode: append, delete by index, or by default an indexed overwrite or a keyed
 * write. ResultsStorageWriter and _groupPath are rebuilt on every run, and the instance row
 * methods depend on ExecuteActivity having set them first.
 */
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.ShipRules.Common
{
    public class WriteRuleObjectsToHDF5 : AtomicTaskActivity
    {
        public string ItemArrayName;

        [System.Obsolete("Item type is reflected.")]
        public string ItemType;

        [System.Obsolete("Item type name space is reflected.")]
        public string ItemNameSpace;

        public string HDF5Group;
        public string HDF5Table;
        public string ReplaceKeyVariableName;
        /// <summary>
        /// With the default of -1, the writer receives no key column. When set, rows whose value in
        /// this column equals the key value are the ones replaced.
        /// </summary>
        public int ReplaceKeyColumnIndex = -1;

        [System.Obsolete("It's always set to true in TaskModelHelper.CreateRunActivity because it is the only sane value it could take.")]
        public bool ReplaceRemoveRows;

        [System.Obsolete("It's not used beacause client have no idea about indexes.")]
        public int RowIndexFirst = -1;
        
        [System.Obsolete("It does not affect how much rows will be replaced at all.")]
        public int RowCount = -1;

        [System.Obsolete("It's not used beacause client have no idea about indexes.")]
        public string RowIndexFirstVarName;

        [System.Obsolete("It does not affect how much rows will be replaced at all.")]
        public string RowCountVarName;

        public HDF5Mode Mode;

        /// <summary>
        /// Combines the context's group prefix with HDF5Group; it is set per run before any row
        /// method uses it.
        /// </summary>
        private string _groupPath;

        public IResultsStorageWriter ResultsStorageWriter { get; private set; }

        protected override void ExecuteActivity(ITask spawningTask, IExecutionContext context)
        {
            string hdf5File;
            // With the do-not-write marker as path, the whole activity is skipped, including the
            // writer resolution and every mode.
            if (!TryGetPath(context, out hdf5File)) return;
            ResolveResultsStorage(hdf5File);

            // Both names must be set. The context values are unboxed to int, which throws if they
            // are stored as another numeric type. They also overwrite the fields, so they remain
            // in place for later runs.
            if (RowIndexFirstVarName != null && RowCountVarName != null)
            {
                RowIndexFirst = (int)context[RowIndexFirstVarName];
                RowCount = (int)context[RowCountVarName];
            }

            _groupPath = RuleObjectsStorageContext.GetGroupPath(context, HDF5Group);

            switch (Mode)
            {
                case HDF5Mode.AppendRows:
                    AppendRows(context);
                    break;
                case HDF5Mode.DeleteRowsByIndex:
                    DeleteRows();
                    break;
                default:
                    // With both fields at their default of -1, control falls through to the keyed
                    // WriteRows path.
                    if (RowIndexFirst >= 0 && RowCount >= 0)
                    {
                        if(RowCount == 0) return; // Fix to suppress error with 0 rows.
                        OverwriteRows(hdf5File, context);
                    }
                    else
                        WriteRows(hdf5File, context);
                    break;
            }
        }

        /// <summary>
        /// Public so other activities can apply the same skip rule before doing any work.
        /// </summary>
        public static bool TryGetPath(IExecutionContext context, out string hdf5File)
        {
            hdf5File = RuleObjectsStorageContext.GetPath(context);
            return hdf5File != Model.WriteRuleObjects.DoNotWrite;
        }

        private void ResolveResultsStorage(string path)
        {
            // The resolver gets the shared storage service and, as the default, a factory that
            // creates a database storage at the given path.
            ResultsStorageWriter = 
                new ResulstStorageResolverWithDefaultStorage( 
                    ResultsStorageService.Instance, () => new ResultDBStorage(path) 
                ).Resolve(path);
        }
        
        public void WriteRows(string hdf5File, IExecutionContext context)
        {
            RuleObjectsContainer arrayAsObjectListVal = RuleObjectsStorageContext.GetRuleObjectsContainer(context, ItemArrayName);

            // The key value stays null when no key variable is named, and it is passed to the
            // writer along with ReplaceKeyColumnIndex.
            object keyValue = null;
            if (ReplaceKeyVariableName != null)
                keyValue = context[ReplaceKeyVariableName];

            ResultsStorageWriter.WriteRows(_groupPath, HDF5Table, arrayAsObjectListVal, ReplaceKeyColumnIndex, keyValue);
        }
        /// <summary>
        /// A one-shot static variant that resolves a writer for each call instead of using the
        /// instance's ResultsStorageWriter, so it needs no prior ExecuteActivity.
        /// </summary>
        public static void WriteRows(string path, string groupPath, string dataSetName, System.Collections.Generic.IEnumerable<object> rows, int replaceKeyColumnIndex, object keyValue)
        {
            new ResulstStorageResolverWithDefaultStorage(
                    ResultsStorageService.Instance, () => new ResultDBStorage(path)
                ).Resolve(path)
                .WriteRows(groupPath, dataSetName, rows, replaceKeyColumnIndex, keyValue);
        }

        [System.Obsolete("It's not used beacause client have no idea about indexes.")]
        public void OverwriteRows(string hdf5File, IExecutionContext context)
        {
            // Overwriting rejects a negative start or a non-positive count with an error.
            if (RowIndexFirst < 0)
                throw new MelvenixException(Name + ": WriteRowsToHDF5 - RowIndexFirst < 0 !", null, null, MessageType.Error);

            if (RowCount <= 0)
                throw new MelvenixException(Name + ": WriteRowsToHDF5 - RowCount <=0 !", null, null, MessageType.Error);

            RuleObjectsContainer rows = RuleObjectsStorageContext.GetRuleObjectsContainer(context, ItemArrayName);

            ResultsStorageWriter.OverwriteRows(_groupPath, HDF5Table, rows, RowIndexFirst);
        }

        [System.Obsolete("It's not used because corresponding item in GUI is collapsed.")]
        private void AppendRows(IExecutionContext context)
        {
            RuleObjectsContainer rows = RuleObjectsStorageContext.GetRuleObjectsContainer(context, ItemArrayName);

            ResultsStorageWriter.AppendRows(_groupPath, HDF5Table, rows);
        }

        [System.Obsolete("It's not used because corresponding item in GUI is collapsed.")]
        private void DeleteRows()
        {
            // Both values are checked to be non-negative before they are cast to ulong, so the
            // cast never wraps a negative number.
            if (RowIndexFirst >= 0 && RowCount >= 0)
            {
                ResultsStorageWriter.DeleteRows(_groupPath, HDF5Table, (ulong) RowIndexFirst, (ulong) RowCount);
            }
        }
    }
}
