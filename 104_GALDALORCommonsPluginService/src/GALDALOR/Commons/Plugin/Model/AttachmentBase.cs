/*
 * Keeps the name, load and selection state shared by all attachments, while subclasses supply the
 * type name, file name and saving. GetInputStream opens the attachment's file through the current
 * workspace, but only when that workspace is a PluginWorkspace.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System.IO;

namespace GALDALOR.Commons.Plugin.Model
{
    public abstract class AttachmentBase : IAttachment
    {
        public string Name { get; set; }

        public abstract string TypeName { get; }

        public bool IsLoaded { get; set; }

        public bool IsSelected { get; set; }

        public abstract string FileName { get; set; }

        public abstract bool Save(Stream stream);

        protected Stream GetInputStream()
        {
            var service = GALDALOR.Commons.ComponentModel.ServiceContainer.Current
                .Resolve<Service.IWorkspaceService>();

            // Returns null when no service is resolved or the workspace is another type, so
            // callers must test the stream for null.
            if (service?.CurrentWorkspace is PluginWorkspace pluginWorkspace)
            {
                return pluginWorkspace.GetInputStream(FileName);
            }

            return null;
        }
    }
}
