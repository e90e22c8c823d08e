/*
 * Loads a tool's name, original path and newest stored content from the database when constructed,
 * then reads its version from the Calculation table.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class ToolObject : ITool
    {
        /// <summary>
        /// The constructor of the <see cref ="ToolObject"/>.
        /// </summary>
        public ToolObject(Guid tid)
        {
            this.ToolID = tid;
            InitTool();
        }

        public Guid ToolID { get; set; }

        public string Name { get; set; }

        public string ToolVersion { get; set; }

        internal string OriginalPath { get; set; }

        internal byte[] Content { get; set; }

        #region private methods.
        private void InitTool()
        {
            var values = new Dictionary<string, object>()
            {
                {"@ToolID", ToolID.ToString()}
            };
            // ORDER BY Version DESC with LIMIT 1 keeps only the highest content version, and the
            // LEFT JOIN still returns the tool when it has no content.
            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT t.ToolName AS ToolName, t.OriginalPath AS OriginalPath, tc.Content AS Content FROM Tool AS t LEFT JOIN ToolContent AS tc ON t.ToolID = tc.ToolID WHERE t.ToolID = @ToolID ORDER BY tc.Version DESC LIMIT 1;", null, values))
            {
                if (dataTable.Rows.Count == 1)
                {
                    Name = SqliteDataAccess.ReadData(dataTable.Rows[0]["ToolName"].ToString(), string.Empty);
                    OriginalPath = SqliteDataAccess.ReadData(dataTable.Rows[0]["OriginalPath"].ToString(), string.Empty);

                    var content = dataTable.Rows[0]["Content"];
                    // Missing content becomes an empty array rather than null.
                    Content = content == DBNull.Value ? new byte[] { } : (byte[])content;
                }
            }

            // The same dictionary is reused, so the second query receives both @ToolID and
            // @ProgramID, each holding the tool id.
            values.Add("@ProgramID", ToolID.ToString());
            ToolVersion = SqliteDataAccess.ExecuteScalar<string>("SELECT ToolVersion FROM Calculation WHERE ProgramID = @ProgramID;", null, values);
        }
        #endregion
    }
}
