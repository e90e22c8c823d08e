/*
 * Models a report picture that lives under a pictures folder or a section. The image comes either
 * from a file the user picks, stored relative to the workspace folder, or from a referenced
 * IPictureProvider. PictureSource selects the mode and, through IsUserSpecified and
 * IsViewSettingEnabled, decides whether FileName or Height and PictureProvider are enabled. The
 * registered Export Picture action sizes Width and Height at 96 dpi, writes the provider's image
 * as a PNG to the concept's output path, and then opens the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;
using System.ComponentModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(PicturesFolder), typeof(Section))]
    [ReferencableConcept]
    public class Picture : Concept, IInputOutputFileProvider
    {
        // file to be used and its source
        private string fileName;
        /// <summary>
        /// Selects between a user file and a view-setting export; IsUserSpecified and
        /// IsViewSettingEnabled are derived from it.
        /// </summary>
        private PictureSource pictureSource;

        // for report
        private string caption;
        /// <summary>
        /// Report dimensions: the parented constructor sets both to 16 cm, and ExportPicture
        /// converts them to pixels.
        /// </summary>
        private Length width;
        private Length height;

        /// <summary>
        /// Reference to the picture provider that is exported. Its getter resolves it before
        /// returning it.
        /// </summary>
        private Reference<IPictureProvider> pictureProvider;

        static Picture()
        {
            // Runs once for the type. The framework uses CanExportPicture to decide whether
            // ExportPicture is offered.
            ConceptAction.Register<Picture>(
                LocalizationKeys.ExportPicture,
                (Picture x) => x.ExportPicture(),
                (Picture x) => x.CanExportPicture(),
                true
                );
        }

        /// <summary>
        /// Unlike the parented constructor, this one leaves width and height at their defaults and
        /// creates no directory.
        /// </summary>
        public Picture()
        {}

        public Picture(CompositeConcept parent, string name)
            : base(parent, name)
        {
            width = 16.0 * Length.Centimetre;
            height = 16.0 * Length.Centimetre;

            CreateDirectory();
        }

        [Browsable(false)]
        [XmlIgnore]
        public string FileNameBasePath
        {
            get
            {
                WorkspaceBase workspace = GetWorkspace();
                // Is null while the picture is outside a workspace, and FileName's setter then
                // passes that null on as the base path.
                return workspace?.GetPhysicalPath();
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string FileNameDefaultExtension => ".png";

        [Browsable(false)]
        [XmlIgnore]
        public string FileNameFilter => this.GetLocalizedString(LocalizationKeys.FileNameFilter);

        [InputFilePath]
        [FilterProperty("FileNameFilter")]
        [DefaultExtensionProperty("FileNameDefaultExtension")]
        [ExistingFile(true, "FileNameBasePath")]
        [BasePathProperty("FileNameBasePath")]
        [Scriptable]
        [DataMember]
        [EnableBy("IsUserSpecified")]
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                // The incoming path is made relative to FileNameBasePath before it is stored, so
                // the getter returns the relative form.
                string fileRelativePath = GetRelativePath(value, FileNameBasePath);
                SetValue(ref fileName, fileRelativePath, PropertyChangedFlags.None, nameof(FileName));
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsViewSettingEnabled
        {
            get
            {
                return this.PictureSource == PictureSource.FromViewSetting;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsUserSpecified
        {
            get
            {
                return this.PictureSource == PictureSource.UserSpecified;
            }
        }

        /// <summary>
        /// Rebuilds the absolute path from the stored relative FileName. It throws first if there
        /// is no workspace, and only then returns null when no file is set.
        /// </summary>
        public string GetFullFileName()
        {
            WorkspaceBase workspace = GetWorkspace();
            if (workspace == null)
            {
                throw new InvalidOperationException(Name + " has not been added to the workspace.");
            }

            if (FileName == null)
            {
                return null;
            }

            return workspace.GetAbsolutePath(FileName);
        }

        /// <summary>
        /// Declares no input files, even in user-specified mode.
        /// </summary>
        public IEnumerable<string> GetInputFiles()
        {
            yield break;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            // The single output path is the concept's file path for the key Picture plus .png, and
            // ExportPicture writes to the same path.
            yield return GetFilePath("Picture") + FileNameDefaultExtension;
        }

        protected override IEnumerable<object> GetDependencies()
        {
            yield return PictureProvider.Value;
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            // When a provider reports a state change, the reference is rebuilt from that source's
            // Id so that it points at the reporting object.
            if (source is IPictureProvider)
            {
                PictureProvider = Reference<IPictureProvider>.Parse(source.Id);
            }
        }

        public void ExportPicture()
        {
            string outputFile = GetOutputFiles().FirstOrDefault();
            if (outputFile == null)
            {
                return;
            }

            // Without a provider there is nothing to export.
            if (!PictureProvider.HasValue)
            {
                return;
            }

            // Lengths are converted at 96 dots per inch; the default 16 cm is about 6.3 inches,
            // which becomes 604 pixels per side after the int cast truncates.
            TypographicResolution tr = 96.0 * TypographicResolution.DotsPerInch;
            double width = Width * tr;
            double height = Height * tr;

            using (FileStream fileStream = File.Create(outputFile))
            {
                PictureProvider.Value.Export(fileStream, (int)width, (int)height, (int)tr.ConvertTo(TypographicResolution.DotsPerInch));
            }

            // Opens the written PNG with the shell's default handler.
            Process.Start(outputFile);
        }

        /// <summary>
        /// Export is offered only in view-setting mode, and only when a provider is set.
        /// </summary>
        public bool CanExportPicture()
        {
            if (!IsViewSettingEnabled)
            {
                return false;
            }
            return PictureProvider.HasValue;
        }
        #region Propertis shown in GUI

        [DataMember]
        [Scriptable]
        public PictureSource PictureSource
        {
            get
            {
                return pictureSource;
            }
            set
            {
                // The dependent flags are raised only when SetValue reports that the source
                // actually changed, which keeps the enabled states of FileName, Height and
                // PictureProvider current.
                if (SetValue(ref pictureSource, value, PropertyChangedFlags.None, nameof(PictureSource)))
                {
                    RaisePropertyChanged(nameof(IsViewSettingEnabled));
                    RaisePropertyChanged(nameof(this.IsUserSpecified));
                }
            }
        }

        /// <summary>
        /// Picture Caption.
        /// </summary>
        [DataMember]
        [Scriptable]
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                SetValue(ref caption, value, PropertyChangedFlags.None, nameof(Caption));
            }
        }

        /// <summary>
        /// Picture Width.
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [Scriptable]
        public Length Width
        {
            get
            {
                return width;
            }
            set
            {
                SetValue(ref width, value, PropertyChangedFlags.None, nameof(Width));
            }
        }

        /// <summary>
        /// Picture Height.
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [Scriptable]
        [EnableBy("IsViewSettingEnabled")]
        public Length Height
        {
            get
            {
                return height;
            }
            set
            {
                SetValue(ref height, value, PropertyChangedFlags.None, nameof(Height));
            }
        }

        /// <summary>
        /// Picture Provider.
        /// </summary>
        [DataMember]
        [EnableBy("IsViewSettingEnabled")]
        [Scriptable]
        public Reference<IPictureProvider> PictureProvider
        {
            get
            {
                // The reference is resolved on every read, so callers get the target object.
                ResolveReference(ref pictureProvider);
                return pictureProvider;
            }
            set
            {
                SetReference(ref pictureProvider, value);
            }
        }

        #endregion
        /// <summary>
        /// Keys for localized strings, such as the file filter text and the action label.
        /// </summary>
        private enum LocalizationKeys
        {
            FileNameFilter,
            FileNameRequired,
            ExportPicture
        }
    }
}
