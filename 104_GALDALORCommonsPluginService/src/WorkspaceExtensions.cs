using System.Collections.Generic;
using System.IO;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using IWorkspace = GALDALOR.Commons.Plugin.Interfaces.IWorkspace;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// The model tree of the current workspace as callers read it through the workspace interface: the plugin
    /// workspace is the root concept of the tree.
    /// </summary>
    public static class WorkspaceExtensions
    {
        extension(IWorkspace workspace)
        {
            /// <summary>The concepts directly below the workspace.</summary>
            public RelationalList<Concept> Children => ((CompositeConcept)workspace).Children;
        }

        public static IEnumerable<T> GetDescendants<T>(this IWorkspace workspace) where T : IRelationalObject
        {
            return RelationalObjectExtensions.GetDescendants<T>((CompositeConcept)workspace);
        }

        public static IEnumerable<T> GetDescendants<T>(this IWorkspace workspace, bool includeSource) where T : IRelationalObject
        {
            return RelationalObjectExtensions.GetDescendants<T>((CompositeConcept)workspace, includeSource);
        }

        /// <summary>
        /// The path below the workspace storage root (the folder holding the vessels).
        /// </summary>
        public static string GetAbsolutePath(this IWorkspace workspace, string path)
        {
            return Path.Combine(((PluginWorkspace)workspace).WorkspaceRoot ?? "", path ?? "");
        }
    }
}
