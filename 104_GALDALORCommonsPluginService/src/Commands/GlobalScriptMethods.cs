/*
 * Exposes workspace operations and path lookup to scripts: opening, creating, saving and closing
 * workspaces through the registered workspace service, and resolving a '/'-separated path to a
 * value. Each public method looks up its services from ServiceContainer.Current at call time and
 * holds no state of its own. Reference tries script variables first, then walks the current
 * workspace's children name by name through ResolveByPath, and finally searches all descendants
 * for the last segment.
 */
using System;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;


namespace GALDALOR.Commons.Plugin.Service.Commands
{
    public class GlobalScriptMethods
    {
        [ScriptingVisible]
        public PluginWorkspace OpenWorkspaceFromFile(string path)
        {
            // The open and the read of CurrentWorkspace both run inside an InitializationScope,
            // which is disposed when the block exits, including on an exception.
            using (new InitializationScope(false, false))
            {
                // This requires the concrete WorkspaceService, not just the interface. Any other
                // implementation yields null without opening anything.
                if (ServiceContainer.Current.Resolve<IWorkspaceService>() is not WorkspaceService workspaceService)
                {
                    return null;
                }

                workspaceService.Open(path, null);

                // The method also returns null when the current workspace is not a
                // PluginWorkspace.
                return workspaceService.CurrentWorkspace as PluginWorkspace;
            }
        }

        [ScriptingVisible]
        public void CreateWorkspace(string name, string vesselId)
        {
            (ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService)?.Create(name, vesselId);
            // Messages go out only when the plugin service resolves to PluginService and has at
            // least one category. The first category is announced before WorkspaceChanged, so
            // subscribers see the category switch first.
            var pluginService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Interfaces.IPluginService>() as PluginService;
            if (pluginService is not null && pluginService.Categories.Any())
            {
                var aggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                aggregator?.Publish(new CategoryChanged
                {
                    CategoryName = pluginService.Categories.First().Name
                });
                aggregator?.Publish(new WorkspaceChanged(WorkspaceChangeAction.New, pluginService.Workspace));
            }
        }

        [ScriptingVisible]
        public void SaveWorkspace()
        {
            (ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService).Save(true);
        }

        [ScriptingVisible]
        public bool CloseWorkspace()
        {
            return (ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService).Close();
        }

        /// <summary>
        /// Resolves a '/'-separated path to a script variable value or to the
        /// IScriptableObject in the workspace hierarchy it names. Returns null if nothing matches.
        /// </summary>
        public object Reference(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            // Resolve registered script variables first.
            var parts = path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            // RemoveEmptyEntries drops leading, trailing and doubled slashes. For example,
            // "/a//b/" gives ["a", "b"], and a path made only of slashes returns null here.
            if (parts.Length == 0)
            {
                return null;
            }
            // Only the last segment is checked against script variables. For example, "x/y/speed"
            // returns variable speed if it exists, whatever the earlier segments say.
            var leaf = parts[^1];

            if (ServiceContainer.Current.TryResolve<IScriptingService>() is ScriptingService scriptingService
                && scriptingService.HasVariable(leaf))
            {
                return scriptingService.GetValue(leaf);
            }

            if ((ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService)?.CurrentWorkspace is not PluginWorkspace workspace)
            {
                return null;
            }

            IRelationalObject root = workspace;

            // Walk the hierarchy by variable name first.
            using (new InitializationScope(false, false))
            {
                var workspaceByPath = ResolveByPath(root, parts);
                if (workspaceByPath is not null)
                {
                    return workspaceByPath;
                }

                // Fallback: search descendants for an object whose variable name matches the leaf.
                var match = root.GetDescendants(false)
                    .OfType<IScriptableObject>()
                    .FirstOrDefault(o => string.Equals(o.GetVariableName(), leaf, System.StringComparison.Ordinal));
                // This returns the first match in GetDescendants order, or null if there is none.
                // The comparison is ordinal, so case must match.
                return match;
            }
        }

        /// <summary>
        /// The walk goes one segment at a time, taking the first child whose variable name matches
        /// exactly, and any unmatched segment returns null. For example, with a root named "W"
        /// holding child "A", which holds "B", both "W/A/B" and "A/B" reach B, and "W" alone
        /// returns the root. If a child shares the root's name, a leading segment with that name is
        /// taken as the root.
        /// </summary>
        private static IScriptableObject ResolveByPath(IRelationalObject root, string[] segments)
        {
            IRelationalObject current = root;
            int startIndex = 0;

            var rootName = (root as IScriptableObject)?.GetVariableName();
            // Indexing segments[0] is safe because Reference returns early on an empty array.
            if (!string.IsNullOrEmpty(rootName) && string.Equals(segments[0], rootName, System.StringComparison.Ordinal))
            {
                startIndex = 1;
            }

            for (int i = startIndex; i < segments.Length; i++)
            {
                var name = segments[i];
                IRelationalObject next = null;
                foreach (var child in current.GetChildren())
                {
                    if (child is IScriptableObject scriptable &&
                        string.Equals(scriptable.GetVariableName(), name, System.StringComparison.Ordinal))
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }

            return current as IScriptableObject;
        }
    }
}
