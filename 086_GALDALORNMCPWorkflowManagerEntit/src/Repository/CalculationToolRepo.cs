using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    /// <summary>
    /// Repository for calculation tool templates; every instance shares one static
    /// MachineryDataModel context.
    /// </summary>
    public class CalculationToolRepo
    {
        private readonly ILogger log = new Logger();
        public CalculationToolRepo()
        {
            // The context is registered only on first construction, so later instances reuse it
            // and its tracked changes.
            if (model == null)
                model = MachineryDataModel.Register();
        }
        public CalculationToolRepo(MachineryDataModel model1)
        {
            // Replaces the shared static context for every CalculationToolRepo instance, not just
            // this one.
            model = model1;
        }
        private static MachineryDataModel model;
        /// <summary>
        /// Create a new Calculation Tool in database.
        /// </summary>
        /// <returns>Returns a new Calculation Tool instance.</returns>
        public CalculationToolEntity CreateCalculationTool()
        {
            // Create() builds the entity through the context, so any proxy type comes from EF
            // rather than from new.
            CalculationToolEntity entity = model.CalculationTools.Create();
            model.CalculationTools.Add(entity);
            model.SaveChanges();
            log.Info(typeof(CalculationToolRepo), "Create a blank Calculation Tool in database.");
            return entity;
        }

        /// <summary>
        /// Create a new Calculation Tool in database.
        /// </summary>
        /// <param name="toolname">Tool's name</param>
        /// <param name="tooltype">Tool's type</param>
        /// <returns>Returns a new Calculation Tool instance.</returns>
        public CalculationToolEntity CreateCalculationTool(string toolname, string tooltype)
        {
            CalculationToolEntity entity = model.CalculationTools.Create();
            entity.Name = toolname;
            entity.ToolTypeDescription = tooltype;
            model.CalculationTools.Add(entity);
            model.SaveChanges();
            // The entity is logged after SaveChanges so store-generated values are present in the
            // message.
            log.Info(typeof(CalculationToolRepo), $"Create a new Calculation Tool template [{entity.ToLog()}] in database.");
            return entity;
        }

        /// <summary>
        /// Save the specified tool into database if the tool is missing.
        /// </summary>
        /// <param name="filepath">The path of the tool.</param>
        /// <param name="toolName">The tool name.</param>
        /// <param name="revisiondescription">The revision description.</param>
        /// <param name="isExist">True if the tool already exists.</param>
        /// <returns>Returns the calculation tool added in database if the tool is missing.</returns>
        public CalculationToolEntity CreateCalculationToolIfMissing(string filepath, string toolName, string revisiondescription, ref bool isExist)
        {
            // Reset before the lookup so a caller's stale true never survives a new insert.
            isExist = false;
            string origName = Path.GetFileName(filepath);

            // The whole table is loaded and matched in memory, so the name comparison here is an
            // ordinal C# string comparison.
            var tools = model.CalculationTools.ToList();

            // Existence is decided by Name alone; a different file path with the same name still
            // counts as existing and returns null.
            if (tools.FirstOrDefault(ct => ct.Name == toolName) != null)
            {
                isExist = true;
                return null;
            }
            var entity = model.CalculationTools.Create();
            entity.Name = toolName;
            entity.CalculationToolType = ToolType.Calculation;
            // Stored as an absolute path so the later path lookup by OriginalPath matches
            // regardless of the caller's working directory.
            entity.OriginalPath = Path.GetFullPath(filepath);
            entity.FullName = origName;
            entity.Description = "";
            model.CalculationTools.Add(entity);
            model.SaveChanges();
            log.Info(typeof(CalculationToolRepo), $"Create tool template [{entity.ToLog()}] in database while it's missing.");
            return entity;
        }

        /// <summary>
        /// Create a new Calculation Tool in database which has same name as the specified tool if the database tool is missing.
        /// </summary>
        /// <param name="tool">Calculation tool.</param>
        /// <returns>Returns a new Calculation Tool instance with the same name as the specified tool.</returns>
        public CalculationToolEntity CreateCalculationToolIfMissing(ICalculationTool tool)
        {
            string filename = tool.OriginalPath;
            // Unlike the overload above, this one matches on OriginalPath, not Name, and returns
            // the existing row instead of null.
            var ct = model.CalculationTools.ToList().FirstOrDefault(_ => _.OriginalPath == filename);
            if (ct != null)
                return ct;

            // add new
            var entity = model.CalculationTools.Create();
            entity.OriginalPath = tool.OriginalPath;
            entity.FullName = tool.FullName;
            entity.Name = tool.Name;
            entity.ToolTypeDescription = tool.ToolTypeDescription;
            entity.CalculationToolType = ToolType.Calculation;
            entity.Description = tool.Description;
            entity.RuleEdition = tool.RuleEdition;
            entity.RuleReference = tool.RuleReference;
            entity.ResponsibleUnit = tool.ResponsibleUnit;
            // The entity is only added to the context here; it reaches the database on the next
            // SaveChanges by whoever shares the context.
            model.CalculationTools.Add(entity);
            log.Info(typeof(CalculationToolRepo), $"Create calculation tool template [{entity.ToLog()}] while it's missing.");
            return entity;
        }

        /// <summary>
        /// Create a new Calculation Tool in database.
        /// </summary>
        /// <param name="toolID">Calculation Tool GUID.</param>
        /// <returns>Returns a new Calculation Tool instance.</returns>
        public CalculationToolEntity CreateCalculationToolIfMissing(Guid toolID)
        {
            // Find checks tracked entities first, then queries the store by key.
            var tool = model.CalculationTools.Find(toolID);
            if (tool != null)
                return tool;

            tool = model.CalculationTools.Create();
            // The caller's key is kept so later lookups by toolID resolve to this blank row.
            tool.OID = toolID;
            model.CalculationTools.Add(tool);
            model.SaveChanges();
            log.Info(typeof(CalculationToolRepo), "Create blank tool template if missing.");
            return tool;
        }
        /// <summary>
        /// Find the specified tool in databse.
        /// </summary>
        /// <param name="toolID">Tool's OID.</param>
        /// <returns>Returns the tool with specified OID. If there is no tool found, then return null.</returns>
        public CalculationToolEntity FindCalculationTool(Guid toolID)
        {
            return model.CalculationTools.Find(toolID);
        }

        /// <summary>
        /// Find the tool with the specified name. Returns null if no tool is found.
        /// </summary>
        /// <param name="toolName">Calculation tool's name</param>
        /// <returns>The tool with the specified name.</returns>
        public CalculationToolEntity FindCalculationTool(string toolName, string toolType = null)
        {
            // With no type given, the first name match of any type is returned.
            if (string.IsNullOrEmpty(toolType))
                return model.CalculationTools.FirstOrDefault(ct => ct.Name == toolName);

            return model.CalculationTools.FirstOrDefault(ct => ct.Name == toolName && ct.ToolTypeDescription == toolType);
        }

        /// <summary>
        /// Delete the specified tool in database.
        /// </summary>
        /// <param name="tool">Tool to be deleted.</param>
        public void DeleteCalculationTool(CalculationToolEntity tool)
        {
            if (tool == null)
            {
                log.Warn(typeof(CalculationToolRepo), "Cannot delete calculation tool: tool is null.");
                return;
            }
            DeleteCalculationTool(tool.OID);
        }

        /// <summary>
        /// Delete the specified tool in database.
        /// </summary>
        /// <param name="oid">Tool's OID.</param>
        public void DeleteCalculationTool(Guid oid)
        {
            var tool = model.CalculationTools.Find(oid);
            if (tool == null)
                return;
            var name = tool.Name;
            model.CalculationTools.Remove(tool);
            model.SaveChanges();
            log.Info(typeof(CalculationToolRepo), $"Delete calculation tool template {name} from database.");
        }

        /// <summary>
        /// Get the list of tools by name or type.
        /// </summary>
        /// <param name="toolType">Tool type's description. Could be null.</param>
        /// <param name="toolName">Tool name.</param>
        /// <returns>The list of calculation tools matching the specified tool type and tool name.</returns>
        public IList<CalculationToolEntity> GetToolsBy(string toolType, string toolName)
        {
            // Translated to SQL by EF; rows whose type is "Nauticus" are always excluded, even
            // when that type is requested.
            var query = model.CalculationTools.Where(ct =>
                (string.IsNullOrEmpty(toolType) || ct.ToolTypeDescription == toolType)
                && ct.ToolTypeDescription != "Nauticus"
                && (string.IsNullOrEmpty(toolName) || ct.Name.ToUpper().Contains(toolName.ToUpper())));

            var list = query?.ToList() ?? new List<CalculationToolEntity>();
            log.Info(typeof(CalculationToolRepo), $"Get {list.Count} tools from database according to ToolType={toolType} and ToolName={toolName}.");
            return list;
        }

        /// <summary>
        /// Get the list of tools by the tool's name of original file.
        /// </summary>
        /// <param name="originalName">The tool's name of original file.</param>
        /// <returns>The list of tools.</returns>
        public IList<CalculationToolEntity> GetToolsByOriginalName(string originalName)
        {
            // Despite the parameter name, rows are matched on Name, compared in memory after
            // loading the full table.
            var tools = model.CalculationTools.ToList()
                                .Where(ct => ct.Name == originalName);
            if (tools != null)
                return tools.ToList();
            return new List<CalculationToolEntity>();
        }

        /// <summary>
        /// Tests if the specified entity matches criteria.
        /// </summary>
        private bool CriteriaMatched(CalculationToolEntity entity, string toolType, string toolName)
        {
            if (entity == null)
                return false;
            // Either criterion alone is enough: an empty type makes every non-null entity match
            // regardless of name.
            if (string.IsNullOrEmpty(toolType) || entity.ToolTypeDescription == toolType)
                return true;
            if (string.IsNullOrEmpty(toolName) || entity.Name.ToUpper().Contains(toolName.ToUpper()))
                return true;

            return false;
        }
    }
}
