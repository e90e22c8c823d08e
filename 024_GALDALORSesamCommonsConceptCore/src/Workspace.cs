using System;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a Sesam model, also known as a work space.
    /// </summary>
    public class Workspace : WorkspaceBase
    {
        /// <summary>
        /// Initializes static members of the <see cref="Workspace"/> class.
        /// </summary>
        static Workspace()
        {
            // Registered once per type, when the class is first used.
            ConceptAction.Register<Workspace>(LocalizationKeys.ExportAsTemplate, x => x.ExportAsTemplate(), x => true, true, null, true);
        }

        /// <summary>
        /// Export the concept as a template.
        /// </summary>
        public override void ExportAsTemplate()
        {
            var extension = ApplicationConstants.TemplateExtension;
            var dialog = SaveFileDialogService;

            dialog.FileName = string.Empty;
            dialog.DefaultExtension = extension;
            dialog.Filter = this.FormatLocalizedString(LocalizationKeys.ExportTemplateFilter, extension);
            // An empty preference yields an empty directory path for the dialog.
            dialog.InitialDirectory = GetPreferencesService().Get(PreferenceKeys.UserTemplatesFolder, string.Empty);

            // Creates the user templates folder so the dialog can open in it.
            if (!string.IsNullOrEmpty(dialog.InitialDirectory) && !Directory.Exists(dialog.InitialDirectory))
            {
                Directory.CreateDirectory(dialog.InitialDirectory);
            }

            var isSaved = dialog.ShowDialog();
            // The result is a nullable bool; a cancelled or undecided dialog saves nothing.
            if (isSaved == true)
            {
                GetWorkspaceService().SaveTemplate(dialog.FileName);
            }
        }

        /// <inheritdoc />
        public override bool CanDropFile(string filename)
        {
            var extension = Path.GetExtension(filename);
            return GetWorkspaceService().GetDropConceptType(extension) != null;
        }

        /// <inheritdoc />
        public override void DropFile(string filename)
        {
            var workspaceService = GetWorkspaceService();
            var extension = Path.GetExtension(filename);
            var conceptType = workspaceService.GetDropConceptType(extension);
            if (conceptType == null)
            {
                // We can't get here, since we will not allow a drop if this case occurs.
                this.TraceLocalizedLine(LocalizationKeys.DropFileNotSupported, filename);
                return;
            }
            // The first composite concept among the descendants that accepts the type becomes the
            // parent.
            var defaultParent = GetDefaultFolders(conceptType).FirstOrDefault();
            if (defaultParent == null)
            {
                this.TraceLocalizedLine(LocalizationKeys.DropTargetError, Name, filename);
                return;
            }
            var conceptName = Path.GetFileNameWithoutExtension(filename);
            var newConcept = workspaceService.CreateConcept(conceptType, defaultParent, conceptName);
            // The file name is set by reflection only on concept types that have a FileName
            // property; others just get the name.
            var filenameProperty = conceptType.GetProperty("FileName");
            filenameProperty?.SetValue(newConcept, filename, null);
        }

        private System.Collections.Generic.IEnumerable<Concept> GetDefaultFolders(Type childType)
        {
            // Evaluated eagerly with ToArray so that the whole tree is scanned once.
            return this.GetDescendants(false).Where(c =>
            {
                var folder = c as CompositeConcept;
                if (folder == null)
                {
                    return false;
                }
                return folder.CanAdd(childType, false, true);
            }).Cast<Concept>().ToArray();
        }

        /// <summary>
        /// Localization keys.
        /// </summary>
        private enum LocalizationKeys
        {
            /// <summary>
            /// Name of the export as template action.
            /// </summary>
            ExportAsTemplate,

            /// <summary>
            /// File filter of the dialog when saving a template.
            /// </summary>
            ExportTemplateFilter,

            /// <summary>
            /// "File {0} is not supported."
            /// </summary>
            DropFileNotSupported,

            /// <summary>
            /// "Can't import {1} since it can't be added to {0}."
            /// </summary>
            DropTargetError
        }
    }
}
