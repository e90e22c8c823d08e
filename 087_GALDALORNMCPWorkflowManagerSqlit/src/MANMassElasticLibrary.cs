/*
 * Binds the shared SQLite library logic to MAN mass elastic records: rows tagged
 * ExcitationLibraryType.MANMassElastic, parsed with MANMassElasticPropertyParser and created as
 * MANMassElasticFile.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class MANMassElasticLibrary : ExcitationLibraryBase<MANMassElasticFile>
    {
        public MANMassElasticLibrary()
        {
            EngineLibraryFileType = WorkflowManager.Models.ExcitationLibraryType.MANMassElastic;
            PropertiesParser = MANMassElasticPropertyParser.Serializer;
        }

        protected override WorkflowManager.Models.IToolFile CreateObject(Guid oid)
        {
            return new MANMassElasticFile(oid);
        }
    }
}
