using System;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// This command creates the Segments and updates Linkage
    /// </summary>
    public class CreateGeometry : GeometryBase
    {
        #region Constructors
        /// <summary>
        /// This command creates the Segments and updates Linkage
        /// </summary>
        public CreateGeometry()
        {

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
            // Creates the outer shell geometry first and then the inner bottom and side at the
            // same X position. The results of both are ignored, so this method always returns
            // true.
            CreateOSGeometry createOSCommand = new CreateOSGeometry();
            createOSCommand.X_Pos = this.X_Pos;
            createOSCommand.CsComponent = this.CsComponent;
            createOSCommand.Ship = this.Ship;
            createOSCommand.Execute();

            CreateInnerBottomSide createIBSCommand = new CreateInnerBottomSide();
            createIBSCommand.X_Pos = this.X_Pos;
            createIBSCommand.CsComponent = this.CsComponent;
            createIBSCommand.Ship = this.Ship;
            createIBSCommand.Execute();
         
            return true;
        }
        /// <summary>
        /// Can this command run given the inputs established through the manager
        /// </summary>
        /// <returns>True if all pre-requisite set are complete for Execution</returns>
        public override Boolean CanExecute()
        {
            if (CrossSection == null)
                return false;
            if (X_Pos == MConst.DOUBLE_UNDEFINED)
                return false;
            
            return true;
        }
       #endregion       
    }
}
