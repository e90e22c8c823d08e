using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Wraps CalculationToolRepo; passing a model shares that context, otherwise the repo uses its
    /// own.
    /// </summary>
    public class CalculationToolServices
    {
        private CalculationToolRepo repo = null;

        public CalculationToolServices(MachineryDataModel model = null)
        {
            this.repo = (model == null) ? new CalculationToolRepo() : new CalculationToolRepo(model);
        }

        public CalculationToolEntity CreateCalculationTool()
        {
            return this.repo.CreateCalculationTool();
        }

        /// <summary>
        /// create a new CalculationToolEntity
        /// </summary>
        /// <param name="toolname">orgital name of tool.</param>
        /// <param name="tooltype">type of tool</param>
        /// <returns>a new CalculationToolEntity</returns>
        public CalculationToolEntity CreateCalculationTool(string toolname, string tooltype)
        {
            return this.repo.CreateCalculationTool(toolname, tooltype);
        }

        /// <summary>
        /// create a new calculation tool based on the file, if exist in database, just update the database.
        /// </summary>
        /// <param name="filepath">file name of tool</param>
        /// <param name="toolname">event original name</param>
        /// <param name="revisiondescription">description</param>
        /// <param name="isExist">whether the tool exist in database</param>
        /// <returns>CalculationToolEntity</returns>
        public CalculationToolEntity CreateCalculationToolIfMissing(string filepath, string toolname, string revisiondescription, ref bool isExist)
        {
            // The flag is cleared before the call, so the caller never sees a stale true from an
            // earlier use.
            isExist = false;
            return this.repo.CreateCalculationToolIfMissing(filepath, toolname, revisiondescription, ref isExist);
        }

        /// <summary>
        /// create a calcuation tool based on the tool info and pass it to the database.
        /// </summary>
        /// <param name="tool">tool info</param>
        /// <returns>CalculationToolEntity</returns>
        public CalculationToolEntity CreateCalculationToolIfMissing(ICalculationTool tool)
        {
            return this.repo.CreateCalculationToolIfMissing(tool);
        }

        /// <summary>
        /// create a new calculation tool based on the tool ID in database.
        /// </summary>
        /// <param name="toolID">tool ID.</param>
        /// <returns>CalculationToolEntity</returns>
        public CalculationToolEntity CreateCalculationToolIfMissing(Guid toolID)
        {
            return this.repo.CreateCalculationToolIfMissing(toolID);
        }

        public CalculationToolEntity FindCalculationTool(Guid toolID)
        {
            return this.repo.FindCalculationTool(toolID);
        }

        public CalculationToolEntity FindCalculationTool(string toolName, string toolType = null)
        {
            return this.repo.FindCalculationTool(toolName, toolType);
        }

        public void DeleteCalculationTool(CalculationToolEntity tool)
        {
            this.repo.DeleteCalculationTool(tool);
        }

        public IList<CalculationToolEntity> GetToolsBy(string toolType, string toolName)
        {
            return this.repo.GetToolsBy(toolType, toolName);
        }

        public IList<CalculationToolEntity> GetToolsByOrigionalName(string originalName)
        {
            return repo.GetToolsByOriginalName(originalName);
        }
    }
}
