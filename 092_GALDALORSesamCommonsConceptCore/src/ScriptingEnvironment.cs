/*
 * Exposes workspace and application operations to scripts by forwarding each call to the injected
 * workspace and application services, and exposes the localization service through a property.
 * Concept lookups go through the current workspace, which is fetched anew from the workspace
 * service on each access, and they return null when no workspace is open. CurrentConcept reads as
 * null and ignores writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using GALDALOR.Brix.Scripting;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class ScriptingEnvironment : IScriptingEnvironment, ILocalizable
    {
        #region Variables

        private readonly IApplicationService applicationService;
        private readonly IApplicationConstants applicationConstants;
        private readonly ILocalizationService localizationService;
        private readonly IWorkspaceService workspaceService;
        #endregion

        #region Constructors

        public ScriptingEnvironment(ILocalizationService localizationService, IWorkspaceService workspaceService, IApplicationService applicationService, IApplicationConstants applicationConstants)
        {
            this.localizationService = localizationService;
            this.workspaceService = workspaceService;
            this.applicationService = applicationService;
            this.applicationConstants = applicationConstants;
        }

        #endregion

        #region Properties

        public IConcept CurrentConcept
        {
            get { return null; }
            set { }
        }

        public ILocalizationService LocalizationService
        {
            get { return localizationService; }
        }

        public IEnumerable<IConcept> SelectedConcepts
        {
            get { return workspaceService.GetSelectedConcepts(); }
        }

        /// <summary>
        /// This value is not cached: each read asks the service again, so each Reference method
        /// calls the service twice per lookup.
        /// </summary>
        public IWorkspace Workspace { get { return workspaceService.GetCurrentWorkspace(); } }

        #endregion

        #region Methods

        public void CloseWorkspace()
        {
            workspaceService.Close();
        }

        public void Copy(IConcept concept)
        {
            // Wraps the single concept in a one-element list for the service's list-based Copy.
            workspaceService.Copy(new List<IConcept>()
                {
                    concept
                });
        }

        public void CreateWorkspace(string location, string name, string templateFile)
        {
            // The name is passed twice and the last three arguments are null, and the workspace
            // type comes from the application constants.
            workspaceService.Create(applicationConstants.WorkspaceType, location, name, name, templateFile, null, null, null);
        }

        public void Copy(IConcept concept, ICompositeConcept target, int index)
        {
            workspaceService.Copy(concept, target, index);
        }

        public void Delete(IConcept concept)
        {
            workspaceService.DeleteConcept(concept);
        }

        /// <summary>
        /// The argument is cast to ExecutableConcept, so any other IExecutable throws
        /// InvalidCastException.
        /// </summary>
        public void Execute(IExecutable concept)
        {
            ((ExecutableConcept)concept).Execute();
        }

        public void Exit(int exitCode = 0)
        {
            applicationService.Exit(exitCode);
        }

        public void OpenWorkspace(string path)
        {
            workspaceService.Open(path);
        }

        public void Paste(ICompositeConcept target)
        {
            workspaceService.Paste(target);
        }

        public IConcept Reference(string path)
        {
            if (Workspace == null)
            {
                return null;
            }

            // The result of Find is cast with as, so a match that is not an IConcept yields null
            // rather than an exception.
            return Workspace.Find(path) as IConcept;
        }

        public void ExportAsTemplate(IConcept concept, string filePath)
        {
           workspaceService.ExportAsTemplate(concept, filePath);
        }

        public IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath)
        {
            return workspaceService.ImportTemplate(parentConcept, filePath);
        }


        /// <summary>
        /// Only wraps the path string, and nothing is looked up in the workspace here.
        /// </summary>
        [NotDocumented]
        public GALDALOR.Commons.ModelCore.StringWrapper DeferredReference(string path)
        {
            return new GALDALOR.Commons.ModelCore.StringWrapper(path);
        }

        public IConcept Reference(Guid id)
        {
            if (Workspace == null)
            {
                return null;
            }

            // A visited concept that does not implement IReferencableConcept makes the cast throw
            // rather than being skipped.
            return Workspace.Find(c => ((IReferencableConcept)c).GetReference() == id);
        }

        public IConcept Rename(IConcept concept, string newName)
        {
            // Sets Name directly without going through the workspace service, and returns the same
            // instance it was given.
            concept.Name = newName;
            return concept;
        }

        public void SaveWorkspace()
        {
            workspaceService.Save();
        }


        #endregion


    }
}
