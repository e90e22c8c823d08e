/*
 * Holds a Y/Z grid as three lists: Y grid lines, Z grid lines, and the grid line inputs the lines
 * are generated from. The inputs are the editable form. BuildGridPositions asks each input to
 * create its lines, Expand replaces each input with the inputs it extracts, Collapse merges runs
 * of following inputs, and Delete removes inputs. Each of these runs in an undo scope. New lines
 * are created as children and routed by AddChild into the list matching their type. ReadXml loads
 * a grid from a file and returns null when none is found or reading fails.
 */
#region

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model {
    /// <summary>
    /// These attributes let XmlSerializer handle GridLine and GridLineInput objects when ReadXml
    /// deserializes a grid.
    /// </summary>
    [XmlInclude(typeof(GridLine))]
    [XmlInclude(typeof(GridLineInput))]
    public sealed class YZGrid : CompositeConcept {
        public const string LoggingCategory = "YZ grid";

        private RelationalList<GridLineY> _gridLinesY;
        private RelationalList<GridLineZ> _gridLinesZ;
        private RelationalList<GridLineInput> _gridLineInputs;

        public RelationalList<GridLineY> GridLinesY {
            get {
                if (_gridLinesY == null) {
                    _gridLinesY = new RelationalList<GridLineY>(this, "GridLinesY");
                }
                return _gridLinesY;
            }
        }

        public RelationalList<GridLineZ> GridLinesZ {
            get {
                if (_gridLinesZ == null) {
                    _gridLinesZ = new RelationalList<GridLineZ>(this, "GridLinesZ");
                }
                return _gridLinesZ;
            }
        }

        public RelationalList<GridLineInput> GridLineInputs {
            get {
                if (_gridLineInputs == null) {
                    _gridLineInputs = new RelationalList<GridLineInput>(this, "GridLineInputs");
                }
                return _gridLineInputs;
            }
        }

        public YZGrid() {
        }

        public YZGrid(CompositeConcept parent, string name)
            : base(parent, name) {
        }

        /// <summary>
        /// Scans the file until it reaches a YZGrid element, deserializes it and returns it,
        /// skipping other nodes with Read. Any exception is logged as a warning and yields null.
        /// Both readers are closed in finally on every path, including the early return.
        /// </summary>
        public static YZGrid ReadXml(string filePath) {
            StreamReader streamReader = null;
            XmlReader xmlReader = null;

            try {
                streamReader = new StreamReader(filePath);
                xmlReader = XmlReader.Create(streamReader);
                xmlReader.MoveToContent();

                while (!xmlReader.EOF) {
                    // Moves back from an attribute to its owning element, so Name reports the
                    // element name.
                    xmlReader.MoveToElement();

                    if (xmlReader.Name == nameof(YZGrid)) {
                        // Deserialize consumes the whole element, which is why this branch does
                        // not call Read.
                        var serializer = new XmlSerializer(typeof(YZGrid));
                        var yzGrid = serializer.Deserialize(xmlReader) as YZGrid;
                        if (yzGrid != null) {
                            return yzGrid;
                        }
                    } else {
                        xmlReader.Read();
                    }
                }
            } catch (Exception ex) {
                LogService.Warning(string.Empty,
                    "Error on reading xml file of y-z positions. The Y/Z grid may be corrupt.",
                    ex);
            } finally {
                xmlReader?.Close();
                streamReader?.Close();
            }

            return null;
        }

        /// <summary>
        /// After the base handling, each input is notified explicitly through its IRelationalObject
        /// interface.
        /// </summary>
        protected override void OnDeserialized() {
            base.OnDeserialized();

            foreach (var input in GridLineInputs) {
                ((IRelationalObject)input).OnDeserialized();
            }
        }

        /// <summary>
        /// All removals share one undo scope. The script is built before any input is removed,
        /// because it finds each input's index with IndexOf in GridLineInputs.
        /// </summary>
        public void Delete(List<GridLineInput> inputs) {
            using (var scope = BeginUndoScope(GetDeleteScript(inputs))) {
                foreach (var input in inputs) {
                    input.RemoveFromGrid();
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// For a grid named Grid with inputs at indices 0 and 2, this yields
        /// Grid.Delete([Grid.GridLineInputs[0], Grid.GridLineInputs[2]]); the isFirst flag puts
        /// commas only between items. An empty list gives Grid.Delete([]);.
        /// </summary>
        private string GetDeleteScript(List<GridLineInput> inputs) {
            var sb = new StringBuilder();
            sb.Append(ScriptableName);
            sb.Append(".Delete(");
            sb.Append("[");
            var isFirst = true;
            foreach (var input in inputs) {
                if (!isFirst) {
                    sb.Append(", ");
                }
                isFirst = false;
                sb.Append(ScriptableName);
                sb.Append(".GridLineInputs[");
                sb.Append(GridLineInputs.IndexOf(input));
                sb.Append("]");
            }
            sb.Append("]);");
            return sb.ToString();
        }

        /// <summary>
        /// Null-conditional calls skip lists whose property was never read, because those fields
        /// stay null until then. No undo scope is opened here.
        /// </summary>
        public void Clear() {
            _gridLinesY?.Clear();
            _gridLinesZ?.Clear();
            _gridLineInputs?.Clear();
        }

        /// <summary>
        /// Data flow stays suspended and the cursor busy for the whole build. An exception is
        /// logged as a warning rather than rethrown, in which case Complete is never reached for
        /// the scope.
        /// </summary>
        public void BuildGridPositions() {
            using (new SuspendDataFlowServiceScope()) {
                MouseCursor.SetBusyState();

                try {
                    using (var scope = BeginUndoScope()) {
                        foreach (var input in GridLineInputs) {
                            input.CreateGridLines();
                        }
                        scope.Complete();
                    }
                } catch (Exception ex) {
                    LogService.Warning(string.Empty,
                        "An unexpected error occured when creating the Y/Z grid. The Y/Z grid may be corrupt.",
                        ex);
                }
            }
        }

        /// <summary>
        /// Takes a snapshot of the inputs before clearing the list, because the originals are still
        /// needed for extraction. Each input's extracted inputs take its place, keeping the input
        /// order. On an exception, the warning is logged and Complete is skipped.
        /// </summary>
        public void Expand() {
            using (var scope = BeginUndoScope(ScriptableName + ".Expand()")) {
                using (new SuspendDataFlowServiceScope()) {
                    try {
                        var currentInputs = GridLineInputs.ToList();
                        GridLineInputs.Clear();

                        var linesExtracted = new List<GridLineInput>();

                        foreach (var input in currentInputs) {
                            linesExtracted.AddRange(input.GetGridLinesExtracted());
                        }

                        linesExtracted.ForEach(i => GridLineInputs.Add(i));

                        scope.Complete();
                    } catch (Exception ex) {
                        LogService.Warning(string.Empty,
                            "An unexpected error occured when expanding the Y/Z grid. The Y/Z grid may be corrupt.",
                            ex);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the inputs once. Each new input starts as a copy of the current one and absorbs
        /// following inputs while CanCollapse accepts them, with a spacing index of 1, 2, 3 and so
        /// on. Each absorbed input adds its position references and raises Count by one, and i
        /// moves past it so it is not visited again. If inputs 0 to 2 merge and input 3 does not,
        /// the result is one input with Count raised by 2, then a copy of input 3.
        /// </summary>
        public void Collapse() {
            using (var scope = BeginUndoScope(ScriptableName + ".Collapse()")) {
                using (new SuspendDataFlowServiceScope()) {
                    try {
                        var linesCollapsed = new List<GridLineInput>();

                        for (int i = 0; i < GridLineInputs.Count; i++) {
                            var currentInput = GridLineInputs[i];
                            var newInput = new GridLineInput();

                            newInput.CopyFrom(currentInput);

                            var spacingIndex = 1;
                            for (int j = i + 1; j < GridLineInputs.Count; j++) {
                                var countInput = GridLineInputs[j];
                                // Every check compares against the run's first input, not the last
                                // input absorbed; spacingIndex gives the distance from that first
                                // input.
                                if (!GridLineInput.CanCollapse(currentInput, countInput, spacingIndex++)) {
                                    break;
                                }

                                newInput.CopyPositionReferencesFrom(countInput);
                                newInput.Count++;
                                i++;
                            }

                            linesCollapsed.Add(newInput);
                        }

                        // The list is rebuilt only after the loop, because the loop reads
                        // GridLineInputs by index while it runs.
                        GridLineInputs.Clear();

                        linesCollapsed.ForEach(input => GridLineInputs.Add(input));

                        scope.Complete();
                    } catch (Exception ex) {
                        LogService.Warning(string.Empty,
                            "An unexpected error occured when collapsing the Y/Z grid. The Y/Z grid may be corrupt.",
                            ex);
                    }
                }
            }
        }

        public GridLineY CreateGridLineY(string scriptableName) {
            return CreateGridLine<GridLineY>(scriptableName);
        }

        public GridLineZ CreateGridLineZ(string scriptableName) {
            return CreateGridLine<GridLineZ>(scriptableName);
        }

        private T CreateGridLine<T>(string scriptableName) where T : GridLine {
            var gridLine = CreateChild<T>(scriptableName, "Geometry");

            AddNewInstanceUndoRedoAction(gridLine);

            return gridLine;
        }

        /// <summary>
        /// Records only GridLineY and GridLineZ instances, and nothing when no undo service is
        /// available. The recorded index is Count - 1, which assumes the new line was appended at
        /// the end of its list.
        /// </summary>
        private void AddNewInstanceUndoRedoAction(PluginModelBase instance) {
            if (instance is GridLineY) {
                GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, GridLinesY, instance, GridLinesY.Count - 1, instance.ScriptableName));
            } else if (instance is GridLineZ) {
                GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, GridLinesZ, instance, GridLinesZ.Count - 1, instance.ScriptableName));
            }

        }

        /// <summary>
        /// Routes a child into GridLinesY or GridLinesZ by its runtime type; any other concept is
        /// neither stored nor reported.
        /// </summary>
        protected override void AddChild(Concept concept) {
            var gridLineY = concept as GridLineY;
            if (gridLineY != null) {
                GridLinesY.Add(gridLineY);
                return;
            }

            var gridLineZ = concept as GridLineZ;
            if (gridLineZ != null) {
                GridLinesZ.Add(gridLineZ);
            }
        }

        /// <summary>
        /// Constructs the input inside an InitializationScope and adds it to the list afterwards,
        /// all within one undo scope carrying a script of the call.
        /// </summary>
        public GridLineInput CreateGridLineInput() {
            using (var scope = BeginUndoScope(ScriptableName + ".CreateGridLineInput();")) {
                GridLineInput input;
                using (new InitializationScope()) {
                    input = new GridLineInput();
                }
                GridLineInputs.Add(input);
                scope.Complete();
                return input;
            }
        }
    }
}
