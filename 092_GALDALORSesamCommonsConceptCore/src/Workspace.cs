/*
 * Workspace is a root concept that keeps four folder references used as default places for models,
 * plots, reports and tables. It also supplies the lists of folders offered for each choice and
 * checks the plot, report and table choices against what a folder can hold. When a file is dropped
 * on it, it creates a concept in the default models folder. It exports itself as a template
 * through a save dialog. Each reference is resolved when its property is read, and is refreshed
 * when the folder it points to reports a state change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using PropertyTools.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class Workspace : WorkspaceBase
    {
        /// <summary>
        /// These fields are read through their properties, whose getters resolve them first, except
        /// in OnReferenceStateChanged, which compares their Id directly.
        /// </summary>
        private Reference<Folder> defaultModelsFolder;
        private Reference<Folder> defaultPlotFolder;
        private Reference<Folder> defaultReportFolder;
        private Reference<Folder> defaultTableFolder;

        /// <summary>
        /// The getter resolves the stored reference before returning it, so callers get the current
        /// target. The setter goes through SetReference. The folder choices come from
        /// DefaultModelFolders.
        /// </summary>
        [DataMember]
        [ItemsSourceProperty("DefaultModelFolders")]
        public Reference<Folder> DefaultModelsFolder
        {
            get 
            {
                ResolveReference(ref defaultModelsFolder); 
                return defaultModelsFolder; 
            }
            set { SetReference(ref defaultModelsFolder, value); }
        }

        /// <summary>
        /// The choice is checked by ValidateDefaultPlotFolder, which refuses a folder that cannot
        /// add a Plot.
        /// </summary>
        [DataMember]
        [ValidationMethod("ValidateDefaultPlotFolder")]
        [ItemsSourceProperty("DefaultPlotFolders")]
        public Reference<Folder> DefaultPlotFolder
        {
            get 
            {
                ResolveReference(ref defaultPlotFolder); 
                return defaultPlotFolder; 
            }
            set { SetReference(ref defaultPlotFolder, value); }
        }

        [DataMember]
        [ItemsSourceProperty("DefaultReportFolders")]
        [ValidationMethod("ValidateDefaultReportFolder")]
        public Reference<Folder> DefaultReportFolder
        {
            get 
            {
                ResolveReference(ref defaultReportFolder); 
                return defaultReportFolder; 
            }
            set { SetReference(ref defaultReportFolder, value); }
        }

        [DataMember]
        [ItemsSourceProperty("DefaultTableFolders")]
        [ValidationMethod("ValidateDefaultTableFolder")]
        public Reference<Folder> DefaultTableFolder
        {
            get 
            {
                ResolveReference(ref defaultTableFolder); 
                return defaultTableFolder; 
            }
            set { SetReference(ref defaultTableFolder, value); }
        }

        /// <summary>
        /// These names are passed as keys to the localization helpers and to action registration.
        /// </summary>
        private enum LocalizationKeys
        {
            ExportAsTemplate,
            ExportTemplateFilter,
            DropFileNotSupported,
            DropTargetError,
            InvalidDefaultFolder
        }

        /// <summary>
        /// Runs once for the type and registers ExportAsTemplate as an action on every Workspace,
        /// with an availability test that always returns true.
        /// </summary>
        static Workspace()
        {
            ConceptAction.Register<Workspace>(
                LocalizationKeys.ExportAsTemplate,
                x => x.ExportAsTemplate(),
                x => true, 
                true,
                null,
                true);
        }

        public Workspace()
        {
        }

        /// <summary>
        /// The form the object factory creates concepts with; a new workspace has no parent.
        /// </summary>
        public Workspace(CompositeConcept parent, string name)
        {
            // Only the name is stored; the parent argument is not used.
            Name = name;
        }

        [Browsable(false)]
        public IEnumerable<Concept> DefaultModelFolders
        {
            get
            {
                // Every Folder descendant is offered, whatever it can hold, unlike the plot and
                // table lists, which filter by CanAdd.
                return (from c in this.GetDescendants(false) where c is Folder select c).Cast<Concept>();
            }
        }

        [Browsable(false)]
        public IEnumerable<Concept> DefaultPlotFolders
        {
            get
            {
                return GetDefaultFolders(typeof(Plot));
            }
        }

        [Browsable(false)]
        public IEnumerable<Concept> DefaultTableFolders
        {
            get
            {
                return GetDefaultFolders(typeof(Table));
            }
        }

        public override void ExportAsTemplate()
        {
            var saveFileDialogService = GetService<ISaveFileDialogService>();

            // The dialog starts with an empty file name, the application's template extension and
            // the user templates folder from preferences, which defaults to empty.
            saveFileDialogService.FileName = string.Empty;
            saveFileDialogService.DefaultExtension = GetApplicationConstants().TemplateExtension;
            saveFileDialogService.Filter = this.GetLocalizedString(LocalizationKeys.ExportTemplateFilter);
            saveFileDialogService.InitialDirectory = GetPreferencesService().Get<string>(PreferenceKeys.UserTemplatesFolder, string.Empty);
            // An empty preference skips this step; a configured folder that does not exist is
            // created so the dialog can open in it.
            if (!string.IsNullOrEmpty(saveFileDialogService.InitialDirectory) && !Directory.Exists(saveFileDialogService.InitialDirectory))
            {
                Directory.CreateDirectory(saveFileDialogService.InitialDirectory);
            }

            // Only a dialog result of true saves; any other result leaves the workspace untouched.
            if ((saveFileDialogService.ShowDialog() == true) == true)
            {
                var ws = GetService<IWorkspaceService>();
                ws.SaveTemplate(saveFileDialogService.FileName);
            }
        }

        public override bool CanDropFile(string filename)
        {
            // The extension includes the dot, so "runs\case1.dat" gives ".dat"; a name without an
            // extension gives an empty string, and the drop is allowed only if the service maps it
            // to a type.
            string extension = Path.GetExtension(filename);
            return GetWorkspaceService().GetDropConceptType(extension) != null;
        }

        public override void DropFile(string filename)
        {
            var ws = GetWorkspaceService();

            string extension = Path.GetExtension(filename);
            Type conceptType = ws.GetDropConceptType(extension);
            if (conceptType == null)
            {
                this.TraceLocalizedLine(LocalizationKeys.DropFileNotSupported, filename);
                return;
            }
            
            // The type lookup runs before the folder check, so an unsupported extension is traced
            // as unsupported and never reaches the folder test. If no default models folder is
            // set, or it cannot take the type, the drop is traced and nothing is created.
            var parent = this.DefaultModelsFolder.Value;
            // For "runs\case1.dat" the new concept is named "case1".
            string conceptName = Path.GetFileNameWithoutExtension(filename);
            if (parent == null || !parent.CanAdd(conceptType, false))
            {
                // The trace names the workspace when no default models folder is set, and the
                // folder otherwise.
                this.TraceLocalizedLine(LocalizationKeys.DropTargetError, parent == null ? Name : parent.Name, filename);
                return;
            }

            var newConcept = ws.CreateConcept(conceptType, parent, conceptName);
            // Through reflection, if the created type has a property named FileName, it receives
            // the full dropped path; other types get only the name.
            var filenameProperty = conceptType.GetProperty("FileName");
            if (filenameProperty != null)
            {
                filenameProperty.SetValue(newConcept, filename, null);
            }
        }

        public override void OnReferenceStateChanged(Concept source)
        {
            // Base handling runs before the default folder references are checked.
            base.OnReferenceStateChanged(source);

            // Each default that points at the changed folder is reassigned a reference parsed from
            // its Id, through the property setter. One folder can match several defaults, and each
            // match is reassigned.
            if (source is Folder)
            {
                if (source.Id == defaultModelsFolder.Id)
                {
                    DefaultModelsFolder = Reference<Folder>.Parse(source.Id);
                }
                if (source.Id == defaultPlotFolder.Id)
                {
                    DefaultPlotFolder = Reference<Folder>.Parse(source.Id);
                }
                if (source.Id == defaultReportFolder.Id)
                {
                    DefaultReportFolder = Reference<Folder>.Parse(source.Id);
                }
                if (source.Id == defaultTableFolder.Id)
                {
                    DefaultTableFolder = Reference<Folder>.Parse(source.Id);
                }
            }
        }
        
        private ValidationResult ValidateDefaultPlotFolder(string memberName, object value)
        {
            // The value is read as an IReference. A target that is not a CompositeConcept becomes
            // null and therefore passes.
            return ValidateDropTarget(typeof(Plot), ((IReference)value).Value as CompositeConcept);
        }

        private ValidationResult ValidateDefaultReportFolder(string memberName, object value)
        {
            return ValidateDropTarget(typeof(Report), ((IReference)value).Value as CompositeConcept);
        }

        private ValidationResult ValidateDefaultTableFolder(string memberName, object value)
        {
            return ValidateDropTarget(typeof(Table), ((IReference)value).Value as CompositeConcept);
        }

        /// <summary>
        /// A null parent or null type succeeds, so an unset default is valid; only a set folder
        /// that refuses the type fails, with a message naming the folder and the type.
        /// </summary>
        private ValidationResult ValidateDropTarget(Type modelType, CompositeConcept parent)
        {
            if(parent == null)
            {
                return ValidationResult.Success;
            }
            if (modelType == null)
            {
                return ValidationResult.Success;
            }
            if (!parent.CanAdd(modelType, false))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidDefaultFolder, parent.Name, modelType.Name);
            }

            return ValidationResult.Success;
        }

        private IEnumerable<Concept> GetDefaultFolders(Type childType)
        {
            // ToArray builds the list when the property is read, so callers get a fixed list
            // rather than a query.
            return (from c in this.GetDescendants(false)
                let p = c as CompositeConcept
                where p != null && p.CanAdd(childType, false)
                select c).Cast<Concept>().ToArray();
        }


    }
}
