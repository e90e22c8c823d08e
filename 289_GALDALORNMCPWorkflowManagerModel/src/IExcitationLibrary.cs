/*
 * Keeps a list of tool files filled by GetFilesFromDataBase, and adds, updates, deletes by Guid
 * and exports them. AddFile takes both original and Nauticus bytes, and Nauticus content exports
 * either as bytes or as a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IExcitationLibrary
    {
        List<IToolFile> Files{ get; }
        void GetFilesFromDataBase();

        bool AddFile(IToolFile excitationFile, byte[] originalFile, byte[] nauticusFile);
        bool DeleteFile(Guid fileId);
        byte[] ExportOriginalFileContent(IToolFile excitationFile, string fileFullNameToExport);
        byte[] ExportNauticusByteContent(IToolFile excitationFile);
        Stream ExportNauticusFileContent(IToolFile excitationFile);
        bool UpdateFile(IToolFile excitationFile);
    }
}
