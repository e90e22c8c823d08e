using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Runtime.Loader;
using System.Windows;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Brix.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;
using GALDALOR.Commons.Plugin.Storage.Interfaces;

namespace GALDALOR.Commons.Plugin.Service
{
    public static class WorkspaceServiceExtensions
    {
        /// <summary> Creates the concept of specified type and instance.</summary>
        /// <typeparam name="T"> </typeparam>
        /// <param name="source"></param>
        /// <param name="parent"></param>
        /// <param name="suggestedName"></param>
        /// <returns></returns>
        public static T CreateConcept<T>(this IWorkspaceService source, CompositeConcept parent, string suggestedName = null) where T : Concept
        {
            return (T)source.CreateConcept(typeof(T), parent, suggestedName, false);
        }

        /// <summary> Creates the concept in the given workspace (a composite concept).</summary>
        public static T CreateConcept<T>(this IWorkspaceService source, GALDALOR.Commons.Plugin.Interfaces.IWorkspace parent, string suggestedName = null) where T : Concept
        {
            return CreateConcept<T>(source, (CompositeConcept)parent, suggestedName);
        }

        public static T CreateConcept<T>(this IWorkspaceService source, PluginWorkspace parent, string suggestedName = null) where T : Concept
        {
            return CreateConcept<T>(source, (CompositeConcept)parent, suggestedName);
        }

        public static T CreateConcept<T>(this IWorkspaceService source, CompositeConcept parent, string suggestedName, bool forceSuggestedName) where T : Concept
        {
            return (T)source.CreateConcept(typeof(T), parent, suggestedName, forceSuggestedName);
        }

        /// <summary>
        /// Creates the concept without undo recording, then registers one custom undo action that
        /// carries createCommand. The defaultName argument is not used.
        /// </summary>
        public static T CreateConcept<T>(this IWorkspaceService source, CompositeConcept parent, string createCommand, string defaultName) where T : Concept
        {
            // start an initialization scope for undo/redo
            Concept concept = null;
            // The scope is disposed before the undo action is added, so only the custom action
            // below is recorded.
            using (new InitializationScope(false, false))
            {
                concept = CreateConcept<T>(source, parent);
            }
            var ws = source.CurrentWorkspace as PluginWorkspace;
            // Returns default(T) when the current workspace is not a PluginWorkspace; the concept
            // has still been created, and no undo action is added.
            if (concept == null || ws == null)
            {
                return default(T);
            }
            // use our own Undo/rEdo action
            ServiceContainer.Current.Resolve<IUndoRedoService>()
                .AddUndoRedoAction(new NewWorkspaceItemUndoRedoActionWithCustomCommand(ws, concept, ws.Children.Count - 1, concept.ScriptableName, createCommand));

            return concept as T;
        }
    }
}
