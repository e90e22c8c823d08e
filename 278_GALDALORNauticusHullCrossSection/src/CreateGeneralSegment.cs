using System;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// This command creates a circular segment of the general panel and updates Linkage
    /// </summary>
    public class CreateGeneralSegment : GeometryBase
    {
        private Double _yCoord = MConst.DOUBLE_UNDEFINED;
        private Double _zCoord = MConst.DOUBLE_UNDEFINED;
        #region Property members

        /// <summary>
        /// Returns the name of this Command.  Useful for display in a tree or treeview
        /// </summary>
        /// <returns>The name of this Command object</returns>
        public override String ToString()
        {
            return "Create General Segment";
        }

        /// <summary>
        /// Get or Set the yCoordinate
        /// </summary>
        public Double yCoord
        {
            get
            {
                return this._yCoord;
            }
            set
            {
                _yCoord = value;
            }
        }
        /// <summary>
        /// Get or Set the zCoordinate
        /// </summary>
        public Double zCoord
        {
            get
            {
                return this._zCoord;
            }
            set
            {
                _zCoord = value;
            }
        }
        #endregion
        #region Execute, Can Execute and Journalize
        /// <summary>
        /// Execute this command.  Uses the valures established through the manager or 
        /// by user interaction
        /// </summary>
        /// <returns>True if the command executed successfully</returns>
        public override Boolean Execute()
        {
            return CreateCSGeneralSegment(_yCoord, _zCoord);
        }

        /// <summary>
        /// Can this command run given the inputs established through the manager
        /// </summary>
        /// <returns>True if all pre-requisite set are complete for Execution</returns>
        public override Boolean CanExecute()
        {
            if (CrossSection == null)
                return false;

            if (_yCoord == MConst.DOUBLE_UNDEFINED)
                return false;
            if (_zCoord == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }

        /// <summary>
        /// Write a line of python to the journal file representing the values set through this Command Object.
        /// </summary>
        /// <param name="journalFile">Journal file to write to</param>
        public override void Journalize(String journalFile)
        {
            double y = this._yCoord;
            double z = this._zCoord;

            GALDALOR.Nauticus.Hull.Model.HullCommandBase.JournalFileWrite(journalFile,
                "CrossSection.Commands.CreateGeneralSegment(" + y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ");");
        }
        #endregion
        #region Non-Execute-Journal methods (internal use)
        public Boolean CreateCSGeneralSegment(double xCoord, double yCoord)
        {
            return this.CreateGeometry(xCoord, yCoord);
        }
        #endregion
        #region Internal methods
        private Boolean CreateGeometry(double xCoord, double yCoord)
        {
            try
            {
     
               
                        // The panel and last node are passed by reference and written back, so the
                        // chain continues from the new end.
                        MPanel gpanel = this.CrossSection.GeneralPanel;
                        MNode lastNode = this.CrossSection.lastNodeInGeneral;
                        MSegment seg = base.AddGeneralSegment(ref gpanel, 
                            ref lastNode, xCoord, yCoord, MEnumLevel1.PLATE_PANEL, MEnumForm.Circular, MEnumRotationDirection.CounterClockwise, 0.0);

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
                
            
            catch
            {
                // Any exception is reported as one fixed message and returns false.
                _errorMsg.Append("Failed to create General Segment");
                return false;
            }
            return true;
        }
        #endregion
    }
}
