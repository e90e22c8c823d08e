using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Commons.ModelCore
{
    public partial class ObservableTable<T>
    {
        /// <summary>
        /// A table of the given size whose change events carry the given property name of its parent.
        /// </summary>
        public ObservableTable(int rowNumber, int columnNumber, IRelationalObject parent, string propertyName)
        {
            if (columnNumber < 0)
            {
                throw new ArgumentException("columnNumber should not be negative.", "columnNumber");
            }

            if (rowNumber < 0)
            {
                throw new ArgumentException("rowNumber should not be negative.", "rowNumber");
            }

            this.ColumnCount = columnNumber;
            this.rowsList = new ObservableCollection<ObservableCollection<T>>();
            for (var i = 0; i < rowNumber; i++)
            {
                this.rowsList.Add(this.CreateRow());
            }

            this.parent = parent;
            this.propertyName = propertyName;
            this.IsReadOnly = false;
        }

        /// <summary>
        /// Adds the number of rows at the end.
        /// </summary>
        public void AddRows(int count)
        {
            for (var i = 0; i < count; i++)
            {
                this.AddRow();
            }
        }

        /// <summary>
        /// Removes the number of rows from the end (all when there are fewer).
        /// </summary>
        public void RemoveRows(int count)
        {
            for (var i = 0; i < count && this.RowCount > 0; i++)
            {
                this.RemoveRowAt(this.RowCount - 1);
            }
        }
    }
}
