/*
 * Specializes the base library for engine excitation records, tagging rows with
 * ExcitationLibraryType.EngineExcitation and reading the Properties XML with
 * EngineExcitationPropertyParser. The Nauticus data travels inside that XML: AddFile stores it as
 * a string on the file, and the export methods read it back from there.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class EngineExcitationLibrary : ExcitationLibraryBase<EngineExcitationFile>
    {
        public EngineExcitationLibrary()
        {
            EngineLibraryFileType = ExcitationLibraryType.EngineExcitation;
            PropertiesParser = EngineExcitationPropertyParser.Serializer;
        }

        public override bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile)
        {
            var engineExcitation = excitationFile as IEngineExcitationFile;
            if (engineExcitation != null)
            {
                // Decoding must happen before the base insert because NauticusFile is part of the
                // XML that PrepareParameters serializes; a null array makes GetString throw.
                engineExcitation.NauticusFile = Encoding.UTF8.GetString(nauticusFile);
                return base.AddFile(excitationFile, originalFile, nauticusFile);
            }

            // Files of other types are neither stored nor added to Files.
            return false;
        }

        public override byte[] ExportNauticusByteContent(IToolFile excitationFile)
        {
            // Parses the stored text as an Excitation, then encodes the PreviewConvertedData
            // result with Encoding.Default rather than the UTF-8 used to store it.
            var excitation = Excitation.PreviewConvertedData(ObjectXMLSerializer<Excitation>.Load(ExportNauticusFileContent(excitationFile)));
            return Encoding.Default.GetBytes(excitation);
        }

        public override Stream ExportNauticusFileContent(IToolFile excitationFile)
        {
            var engineExcitation = excitationFile as EngineExcitationFile;
            if (engineExcitation != null)
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(engineExcitation.NauticusFile));
            }

            // Returns null, not the base class's Stream.Null, when the file is not an
            // EngineExcitationFile.
            return null;
        }


        protected override IToolFile CreateObject(Guid oid)
        {
            return new EngineExcitationFile(oid);
        }
    }
}
