/*
 * Command that builds a general panel in the cross-section one point at a time. With FirstNode set
 * to "true" it places a start node; otherwise it appends a straight plate segment from the last
 * node. The cross-section's GeneralPanel and lastNodeInGeneral carry the state between successive
 * commands, so a first-node command has to run before any segment command. CanExecute needs a
 * cross-section and both coordinates set. After Execute the coordinates hold the created point,
 * which Journalize then writes.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// This command creates the first node or a straight segment of the general panel and updates Linkage
    /// </summary>
    internal class CreateGeneralPanel : GeometryBase
    {
        /// <summary>
        /// DOUBLE_UNDEFINED marks an unset coordinate and makes CanExecute return false.
        /// </summary>
        private Double _yPos = MConst.DOUBLE_UNDEFINED;
        private Double _zPos = MConst.DOUBLE_UNDEFINED;
        /// <summary>
        /// Only the exact text "true" selects the start-node path; any other text appends a
        /// segment, and null ends in the catch block as a failure.
        /// </summary>
        private String _firstNode;
        /// <summary>
        /// Passed on to AddNode and AddGeneralSegment.
        /// </summary>
        private Boolean _bInquire = false;

        public override String ToString()
        {
            return "Create General Panel";
        }
        public Boolean BInquire
        {
            get
            {
                return this._bInquire;
            }
            set
            {
                _bInquire = value;
            }
        }
        public String FirstNode
        {
            get
            {
                return this._firstNode;
            }
            set
            {
                _firstNode = value;
            }
        }
        public Double YPos
        {
            get
            {
                return this._yPos;
            }
            set
            {
                _yPos = value;
            }
        }
        public Double ZPos
        {
            get
            {
                return this._zPos;
            }
            set
            {
                _zPos = value;
            }
        }

        #region Execute, Can Execute and Journalize
        /// <summary>
        /// Execute this command.  Uses the valures established through the manager or 
        /// by user interaction
        /// </summary>
        /// <returns>True if the command executed successfully</returns>
        public override Boolean Execute()
        {
            return CreateCSGeneralSegment(_yPos, _zPos, _firstNode);
        }

        /// <summary>
        /// Can this command run given the inputs established through the manager
        /// </summary>
        /// <returns>True if all pre-requisite set are complete for Execution</returns>
        public override Boolean CanExecute()
        {
            if (CrossSection == null)
                return false;

            if (_yPos == MConst.DOUBLE_UNDEFINED)
                return false;
            if (_zPos == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }

        /// <summary>
        /// Write a line of python to the journal file representing the values set through this Command Object.
        /// </summary>
        /// <param name="journalFile">Journal file to write to</param>
        public override void Journalize(String journalFile)
        {
            double y = this._yPos;
            double z = this._zPos;

            // Invariant culture writes the decimal separator as a point, e.g. 1.5 rather than 1,5,
            // and FirstNode is written in quotes.
            GALDALOR.Nauticus.Hull.Model.HullCommandBase.JournalFileWrite(journalFile,
                string.Format("CrossSection.Commands.CreateGeneralPanel({0}, {1}, \"{2}\");",
                    y.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    z.ToString(System.Globalization.CultureInfo.InvariantCulture), _firstNode));
        }
        #endregion
        #region Non-Execute-Journal methods (internal use)
        public Boolean CreateCSGeneralSegment(double xPos, double yPos, string firstNode)
        {
           
            // The stored _yPos and _zPos are passed on, not the method's arguments.
            return this.CreateGeometry(_yPos, _zPos, firstNode);
        }
        #endregion
        #region Internal methods
        private Boolean CreateGeometry(double xPos, double yPos, string _firstNode)
        {
             try
             {
                 if (_firstNode.Equals("true"))
                 {
                     // The stored coordinates are replaced by those of the created node.
                     MNode node = base.AddNode(this.CrossSection, xPos, yPos, _bInquire);
                     _yPos = node.Y;
                     _zPos = node.Z;

                     // Resets the general panel and records this node as the point the next
                     // segment starts from.
                     this.CrossSection.GeneralPanel = null;
                     this.CrossSection.lastNodeInGeneral = node;
                 }
                 else
                 {
                   
                        MPanel gpanel = this.CrossSection.GeneralPanel;
                        MNode lastNode = this.CrossSection.lastNodeInGeneral;
                        // gpanel and lastNode are passed by ref and written back below, because
                        // AddGeneralSegment can replace them. The segment is straight with no
                        // rotation and radius -1; afterwards the stored coordinates take the new
                        // end node's values.
                        MSegment seg = base.AddGeneralSegment(ref gpanel,
                            ref lastNode,xPos, yPos, MEnumLevel1.PLATE_PANEL, MEnumForm.Straight, MEnumRotationDirection.NoRotation, -1.0, BInquire);
                        _yPos = seg.EndNode.Y;
                        _zPos = seg.EndNode.Z;

                        seg.Radius = - 1;
                        seg.IsRadiusLocked = true;

                        // Written back so that the next command continues from the new end node.
                        // Linkage is updated only when both a segment and a panel exist.
                        this.CrossSection.GeneralPanel = gpanel;
                        this.CrossSection.lastNodeInGeneral = lastNode;
                        
                        
                        if (seg != null)
                        {
                            if (this.CrossSection.GeneralPanel != null)
                            {
                                this.CrossSection.GeneralPanel.updateLinkage();
                            }
                        }
                    }
                
            }
            catch
            {
                // Any exception, including one from a null FirstNode, ends with this message and a
                // false result.
                _errorMsg.Append("Failed to create General Panel");
                return false;
            }
            return true;

        }
        #endregion

    }
}
