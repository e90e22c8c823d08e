/*
 * Shortcuts over IProcessService.Start that build the ProcessStartInfo; opening a URL or exploring
 * a folder passes that URL or path itself as the file to start.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Diagnostics;

    public static class ProcessServiceExtensions
    {
        public static void Start(this IProcessService processService, string fileName, string arguments = null)
        {
            processService.Start(new ProcessStartInfo(fileName, arguments));
        }

        public static void OpenBrowser(this IProcessService processService, string url)
        {
            Start(processService, url);
        }

        public static void ExploreFolder(this IProcessService processService, string path)
        {
            Start(processService, path);
        }

        public static void ExploreFile(this IProcessService processService, string path)
        {
            // Explorer's select argument opens the containing folder with the file highlighted.
            Start(processService, @"Explorer.exe", "/e, /select," + path);
        }

        public static void OpenCommandShell(this IProcessService processService, string path)
        {
            // The shell starts in the given folder through WorkingDirectory rather than an
            // argument.
            processService.Start(new ProcessStartInfo("cmd.exe") { WorkingDirectory = path });
        }
    }
}
