using System.Globalization;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    /// <summary>
    /// Command that create a bounding indivisible node within a panel.
    /// </summary>
    public class CreateNode : GeometryBase
    {
        public CreateNode()
        {
        }

        // the y-coordinate
        private double _yCoord = MConst.DOUBLE_UNDEFINED;
        /// <summary>
        /// The y-coordinate
        /// </summary>
        public double yCoord
        {
            get { return _yCoord; }
            set { _yCoord = value; }
        }

        // the z-coordinate
        private double _zCoord = MConst.DOUBLE_UNDEFINED;
        /// <summary>
        /// The z-coordinate
        /// </summary>
        public double zCoord
        {
            get { return _zCoord; }
            set { _zCoord = value; }
        }

        /// <summary>
        /// For a UC, this is the detailed command sting used for the audit trail
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Create Node " + _yCoord.ToString() + ", " + _zCoord.ToString();
        }

        /// <summary>
        /// Executes this command i.e. creates a node
        /// </summary>
        public override bool Execute()
        {
            return CreateCSNode(_yCoord, _zCoord);
        }

        /// <summary>
        /// UC and the audit trail use this.
        /// </summary>
        /// <returns>True is this command can be executed with the current input.</returns>
        public override bool CanExecute()
        {
            if (this.CrossSection == null)
                return false; //Command cannot be executed if no valid current cross section has been defined

            // Both coordinates must be set away from the undefined marker, or the node cannot be
            // placed.
            if (_yCoord == MConst.DOUBLE_UNDEFINED)
                return false;

            if (_zCoord == MConst.DOUBLE_UNDEFINED)
                return false;

            return true;
        }

        /// <summary>
        /// Writes journal commands to file.
        /// </summary>
        /// <param name="journalFile">The journal file.</param>
        public override void Journalize(string journalFile)
        {
            double y1 = _yCoord;
            double z1 = _zCoord;

            // Invariant culture keeps a dot as the decimal point, so the script reads back the
            // same on any locale.
            HullCommandBase.JournalFileWrite(journalFile, "CrossSection.Commands.CreateNode(" + y1.ToString(CultureInfo.InvariantCulture) + ", " + z1.ToString(CultureInfo.InvariantCulture) + ");");
        }

        /// <summary>
        /// creates the node.
        /// </summary>
        /// <param name="yCoord">.</param>
        /// <param name="zCoord">.</param>
        /// <returns>true if successful.</returns>
        public bool CreateCSNode(double yCoord, double zCoord)
        {
            return CreateGeometry(yCoord, zCoord);
        }

        /// <summary>
        /// Creates the geometry.
        /// </summary>
        /// <param name="yCoord"> </param>
        /// <param name="zCoord"> </param>
        /// <returns> true if succeded in creating geometry </returns>
        private bool CreateGeometry(double yCoord, double zCoord)
        {
            try
            {
                // Any failure in AddNode gives one general message, and the exception detail is
                // lost.
                AddNode(CrossSection, yCoord, zCoord);
            }
            catch
            {
                _errorMsg.Append("Failed to create Node");
                return false;
            }
            return true;
        }

    }
}
