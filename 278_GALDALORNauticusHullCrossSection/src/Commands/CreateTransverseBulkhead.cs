using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Windows.Forms;

using HullBasis=GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
namespace GALDALOR.Nauticus.Hull.CrossSection.Commands
{
 /// <summary>
 /// Class to create a Transversal Section
 /// </summary>
    public class CreateTransverseBulkhead : GeometryBase
    {
        /// <summary>
        /// Reference to the CrossSectionComponent
        /// </summary>
        public CrossSectionComponent Component;
        /// <summary>
        /// Position id for the Transversal Section (i.e, BHD01)
        /// </summary>
        public string ScriptID = "Undefined";
        /// <summary>
        /// From Frame no. (from this frame the transversal section will be created)
        /// </summary>
        public string FrameNo;

        #region ICommand Members

        /// <summary>
        /// Prints the Class values
        /// </summary>
        /// <returns>Command name and parameter values</returns>
        public override string ToString()
        {
            return "CreateTransverseBulkhead " + this.ScriptID;
        }


        /// <summary>
        /// Registers a new bulkhead extent starting at FrameNo; geometry is made by later commands.
        /// </summary>
        override public bool Execute()
        {
            MCrossSectionExtent extent = new MCrossSectionExtent();
            extent.ScriptId = ScriptID;
            extent.Name = ScriptID;
            extent.IsTransverseBulkhead = true;
            extent.Extent.FromFrameNo = FrameNo;
            Component.TransBulkheadExtents.Add(extent);

            //When a new Cross Section command is created, remove any old journal lines.
            //In principal these should not exist, but in bug situation they may
            string jpath = Component.Commands.JournalPath;
            JournalFileDelete(jpath + this.ScriptID + ".js");
            JournalFileDelete(jpath + this.ScriptID + ".xml");
            
            return true;
        }


        /// <summary>
        /// Check if the command can be executed
        /// </summary>
        /// <returns></returns>
        override public bool CanExecute()
        {

            // "Undefined" is the default ScriptID, so an unset id blocks execution.
            if (this.ScriptID == "Undefined") return false;
            if (this.FrameNo == null) return false;
            
            return true;
        }

        /// <summary>
        /// Writes the command to the journal
        /// </summary>
        /// <param name="journalFile"></param>
        public override void Journalize(string journalFile)
        {
            string id = this.ScriptID;
            string fno = this.FrameNo;
            JournalFileWrite(journalFile, "CrossSection.Commands.CreateTransverseBulkhead(\"" + id + "\", \"" + fno + "\");");
        }
        #endregion
    }//class

/// <summary>
/// Class to create a Transversal Section
/// </summary>
    public class CreateTransverseBulkheadCrossSection : GeometryBase
    {
        /// <summary>
        /// Reference to the CrossSectionComponent
        /// </summary>
        public CrossSectionComponent Component;
        /// <summary>
        /// Position id for the Transversal Section (i.e, BHD01)
        /// </summary>
        public string ScriptID = "Undefined";


        #region ICommand Members

        /// <summary>
        /// Prints the Class values
        /// </summary>
        /// <returns>Command name and parameter values</returns>
        public override string ToString()
        {
            return "CreateTransverseBulkheadCrossSection " + this.ScriptID;
        }

        /// <summary>
        /// A cross section whose ScriptID matches case-insensitively is replaced in place and keeps
        /// its list position; otherwise it is appended.
        /// </summary>
        override public bool Execute()
        {
            MCrossSection cSection = new MCrossSection();
            cSection.ScriptId = ScriptID;
            cSection.Name     = ScriptID;
            cSection.XPos     = X_Pos;
            cSection.IsTransverseBulkhead = true;
            MCrossSectionExtent currentExtend = Component.Commands.CurrentCrossSectionExtent;

            if (currentExtend == null) return false;
            bool added = false;
            for (int i = 0; i < currentExtend.CrossSections.Count; i++)
            {
                MCrossSection c = currentExtend.CrossSections[i];
                if (c.ScriptId.ToLower() == this.ScriptID.ToLower())
                {
                    added = true;
                    // The new section is inserted before the old one is removed, so index i stays
                    // valid.
                    currentExtend.CrossSections.Insert(i, cSection);
                    currentExtend.CrossSections.Remove(c);
                    break;
                }
            }
            if (!added) currentExtend.CrossSections.Add(cSection);
            cSection.Parent = currentExtend;

            // The new section becomes current so the geometry commands that follow act on it.
            Component.Commands.CurrentCrossSection = cSection;
            
            return true;
        }


        /// <summary>
        /// Check if the command can be executed
        /// </summary>
        /// <returns></returns>
        override public bool CanExecute()
        {

            if (this.ScriptID == "Undefined") return false;

            return true;
        }

        /// <summary>
        /// Writes the command to the journal
        /// </summary>
        /// <param name="journalFile"></param>
        public override void Journalize(string journalFile)
        {
            string id = this.ScriptID;
            double xPos = this.X_Pos;
            JournalFileWrite(journalFile, "CrossSection.Commands.CreateTransverseBulkheadCrossSection(\"" + id + "\", " +
                                            xPos.ToString(System.Globalization.CultureInfo.InvariantCulture)+ ");");
        }
        #endregion
    }//class

}//namespace
