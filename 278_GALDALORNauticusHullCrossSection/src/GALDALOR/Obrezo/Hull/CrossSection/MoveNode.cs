/*
 * Moves one cross-section node, found by its script id, to new Y and Z coordinates and records the
 * move in a journal. CanExecute requires a cross section and both coordinates set away from the
 * undefined sentinel. Execute then goes through MoveCSNode to Move, which looks the node up in the
 * current cross section, assigns the coordinates and asks each panel reached through the node's
 * segments to update its material layout. Journalize writes a node selection followed by the move
 * line, so a replayed journal selects the node before moving it.
 */
using System;
using System.Linq;
using System.Globalization;
using GALDALOR.Obrezo.Hull.CsisModel;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
        public class MoveNode : GeometryBase
        {
            private string _scriptId = "";
            /// <summary>
            /// Both coordinates start at the undefined sentinel, so a command whose coordinates
            /// were never set fails CanExecute.
            /// </summary>
            private double _yCoord = MConst.DOUBLE_UNDEFINED;
            private double _zCoord = MConst.DOUBLE_UNDEFINED;

            public string ScriptId { get { return _scriptId; } set { _scriptId = value; } }
            public double yCoord { get { return _yCoord; } set { _yCoord = value; } }
            public double zCoord { get { return _zCoord; } set { _zCoord = value; } }

            public MoveNode()
            {
            }

            public override string ToString()
            {
                // Formats with the current culture, so the decimal separator here can differ from
                // the journal text.
                return "Move Node " + _yCoord.ToString() + ", " + _zCoord.ToString();
            }

            public override bool Execute()
            {
                return MoveCSNode(_yCoord, _zCoord);
            }
            public override bool CanExecute()
            {
                if (CrossSection == null)
                    return false;

                if (_yCoord == MConst.DOUBLE_UNDEFINED)
                    return false;

                if (_zCoord == MConst.DOUBLE_UNDEFINED)
                    return false;

                return true;
            }

            public override void Journalize(string journalFile)
            {
                // select the node on which the move command is to be executed on
                string node_id = _scriptId;
                // The node selection is written before the move line, with "true" as its second
                // argument.
                JournalFileWrite(journalFile, "CrossSection.Commands.SelectNode(\"" + node_id + "\", \"true\");");

                // print out the move node command
                double y = _yCoord;
                double z = _zCoord;
                // Coordinates are written with the invariant culture, so the text does not
                // depend on the current culture's number format.
                JournalFileWrite(journalFile, "CrossSection.Commands.MoveNode(" + y.ToString(CultureInfo.InvariantCulture) + ", " + z.ToString(CultureInfo.InvariantCulture) + ");");
            }
            /// <summary>
            /// Moves CS node to the specific locations
            /// </summary>
            public bool MoveCSNode(double yCoord, double zCoord)
            {
                return Move(yCoord, zCoord);
            }

            public bool Move(double yCoord, double zCoord)
            {
                // move the node
                try
                {
                    //store the node to be moved
                    MNode nodeToMove = FindNode(ScriptId);
                    // A script id that matches no node leaves the model unchanged and Move still
                    // returns true; only an exception gives false.
                    if (nodeToMove != null)
                    {
                        nodeToMove.Y = yCoord;
                        nodeToMove.Z = zCoord;

                        // Runs after both coordinates are assigned, so the panels recompute from
                        // the node's final position.
                        UpdateRelatedPanels(nodeToMove);
                    }

                }
                catch
                {
                    _errorMsg.Append("Failed to create Node");
                    return false;
                }
                return true;
            }

            public void UpdateRelatedPanels(MNode node)
            {
                if (node != null)
                {
                    foreach (MSegment nodeSegement in node.Segments)
                        nodeSegement.Panel.updateMaterialLayout();
                }

            }

            /// <summary>
            /// Compares lower-cased ids, so "N1" and "n1" match; the first match in
            /// CurrentCrossSection.Nodes wins and null means no match.
            /// </summary>
            private MNode FindNode(string scriptIdP)
            {
                foreach (MNode node in CsComponent.Commands.CurrentCrossSection.Nodes)
                {
                    if (node.ScriptId.ToLower() == scriptIdP.ToLower())
                        return node;
                }
                return null;
            }
        }
}
