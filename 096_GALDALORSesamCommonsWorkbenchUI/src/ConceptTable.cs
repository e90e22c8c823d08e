namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Input;

    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;

    using PropertyTools.Wpf;

    /// <summary>
    /// Shows properties of different types of Concepts.
    /// </summary>
    public class ConceptTable : DataGrid
    {
        /// <summary>
        /// The command to invoke when you want to insert a concept
        /// </summary>
        public static readonly ICommand InsertConceptCommand = new RoutedCommand("InsertConcept", typeof(ConceptTable));

        /// <summary>
        /// The command to invoke when you want to delete a concept
        /// </summary>
        public static readonly ICommand DeleteConceptCommand = new RoutedCommand("DeleteConcept", typeof(ConceptTable));

        /// <summary>
        /// Initializes a new instance of the <see cref="ConceptTable"/> class.
        /// </summary>
        public ConceptTable()
        {
            // Both commands are bound on the grid itself, so they are only enabled while focus is
            // inside this table and the CanExecute checks pass.
            this.CommandBindings.Add(new CommandBinding(InsertConceptCommand, (s, e) => this.InsertConcept(), (s, e) => e.CanExecute = this.CanInsertConcept()));
            this.CommandBindings.Add(new CommandBinding(DeleteConceptCommand, (s, e) => this.DeleteConcept(), (s, e) => e.CanExecute = this.CanDeleteConcept()));

            // New rows added through the grid are created through the workspace service, so the
            // grid never builds a bare item that the model does not know about.
            this.CreateItem = this.CreateNewItem;
        }

        /// <summary>
        /// Gets or sets the workspace service for this grid
        /// </summary>
        public IWorkspaceService WorkspaceService { get; set; }

        /// <summary>
        /// A slightly modified version of the TrySetCellValue method. This version catches potential exceptions that arise when editing a cell
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="value">The value.</param>
        /// <returns>A value indicating whether the value was set</returns>
        public override bool TrySetCellValue(CellRef cell, object value)
        {
            // An edit that throws, for example on a value that cannot be parsed, is logged and
            // reported as not set instead of being raised to the caller.
            try
            {
                return base.TrySetCellValue(cell, value);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.GetBaseException().Message);
                return false;
            }
        }
        
        private bool CanDeleteConcept()
        {
            var indices = this.GetSelectedRowIndices();
            return indices.Any();
        }

        private void DeleteConcept()
        {
            // The list is taken once so that row indices map onto the items as they were before
            // any delete runs.
            var concepts = this.ItemsSource.OfType<Concept>().ToList();
            // Indices past the end of the list give null and are skipped, so a selection that runs
            // into the new-item row deletes nothing extra.
            var conceptsToDelete = this.GetSelectedRowIndices().Select(i => concepts.ElementAtOrDefault(i)).Where(c => c != null);

            foreach (var concept in conceptsToDelete)
            {
                this.WorkspaceService.DeleteConcept(concept);
            }
        }

        /// <summary>
        /// Insertion needs a composite parent as the data context and an element type that the
        /// parent accepts; otherwise the command is disabled.
        /// </summary>
        private bool CanInsertConcept()
        {
            var parent = this.DataContext as CompositeConcept;
            if (parent != null)
            {
                var type = TypeHelper.GetListElementType(this.ItemsSource.GetType());
                return parent.CanAdd(type, false);
            }

            return false;
        }

        private void InsertConcept()
        {
            var parent = this.DataContext as CompositeConcept;
            if (parent != null)
            {
                var type = TypeHelper.GetListElementType(this.ItemsSource.GetType());
                this.WorkspaceService.CreateConcept(type, parent, null);
            }
        }

        /// <summary>
        /// Returns null when the data context is not a composite concept, and then no row is added.
        /// </summary>
        private object CreateNewItem()
        {
            var parent = this.DataContext as CompositeConcept;
            if (parent != null)
            {
                var type = TypeHelper.GetListElementType(this.ItemsSource.GetType());
                return this.WorkspaceService.CreateConcept(type, parent, null);
            }

            return null;
        }

        /// <summary>
        /// Only whole rows count as selected. For example, in a 4-column grid, cells (2,0) to (5,3)
        /// give rows 2, 3, 4 and 5, and any narrower range gives no rows at all.
        /// </summary>
        private IEnumerable<int> GetSelectedRowIndices()
        {
            var columns = this.ColumnDefinitions.Count;
            var minRow = Math.Min(this.CurrentCell.Row, this.SelectionCell.Row);
            var minCol = Math.Min(this.CurrentCell.Column, this.SelectionCell.Column);
            var maxRow = Math.Max(this.CurrentCell.Row, this.SelectionCell.Row);
            var maxCol = Math.Max(this.CurrentCell.Column, this.SelectionCell.Column);
            if (minCol != 0 || maxCol != columns - 1)
            {
                // When deleting concepts, every column has to be selected
                return Enumerable.Empty<int>();
            }

            // The count is inclusive of both ends: rows 2 to 5 give Range(2, 4).
            return Enumerable.Range(minRow, (maxRow - minRow) + 1);
        }
    }
}
