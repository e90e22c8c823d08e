/*
 * Imports a file through the macro parser into a part, then stamps the part with the newest XML
 * version and raises its geometry-changed notification.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Parser;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.IO;

namespace GALDALOR.Commons.SurfaceGeometry.Commands;

public class ReadSoldemexFileCommands
{
    public static bool ReadSoldemexFile(string fileNamePath, GeometryPartConcept part)
    {
        // Requires the resolved storage service to be the concrete PluginStorageService; any other
        // implementation, or a null result, throws.
        if (ServiceContainer.Current.Resolve<IPluginStorageService>() is not PluginStorageService)
        {
            throw new Exception("Plugin storage service is not set");
        }
        using FileStream f = File.OpenRead(fileNamePath);
        ParserOptions.ParseOuterShellSurfaces();
        bool result = MacroParserHelper.ImportFileAndCreateConcepts(f, part);
        // Runs even when the import returns false, so a failed import still stamps the version and
        // notifies listeners.
        part.CurrentXmlVersion = ModelVersion.NewestXmlVersion;
        part.OnGeometryChanged();
        return result;
    }
}
