using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.IO;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Core;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A concept that displays a picture in a report page.
    /// </summary>
    [ReferencableConcept]
    [RequiredParent(typeof(PicturesFolder), typeof(Section))]
    public class Picture : Concept, IInputOutputFileProvider
    {
        #region Fields

        private string fileName;
        private PictureSource pictureSource;
        private string caption;
        private Length width;
        private Length height;
        private Reference<IPictureProvider> pictureProvider;

        #endregion Fields

        #region Action Registry

        [Flags]
        private enum LocalizationKeys
        {
            /// <summary>
            /// The filter limits the picker to PNG files, in line with FileNameDefaultExtension.
            /// </summary>
            [LocalizationKey(null, "*.png", "Portable Network Graphics Files (*.png)|*.png|All files (*.*)|*.*")]
            FileNameFilter,
            [LocalizationKey(typeof(DataAnnotResx), DataAnnotResx.ValueRequired)]
            [RequiredMessage]
            FileNameRequired,

            ExportPicture
        }

        static Picture()
        {
            ConceptAction.Register<Picture>(
               LocalizationKeys.ExportPicture,
               x => x.ExportPicture(),
               x => x.CanExportPicture());
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Picture"/> class.
        /// </summary>
        public Picture()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Picture"/> class.
        /// </summary>
        public Picture(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // Both sides default to 16 cm only through this constructor; the parameterless one
            // used for deserialization leaves them as loaded.
            this.width = 16 * Length.Centimetre;
            this.height = 16 * Length.Centimetre;
            CreateDirectory();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the FileName's base path.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public string FileNameBasePath
        {
            get
            {
                WorkspaceBase wb = GetWorkspace();
                if (wb == null)
                    return null;
                return wb.GetPhysicalPath();
            }
        }

        /// <summary>
        /// Gets the file name's default extension.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public string FileNameDefaultExtension
        {
            get { return ".png"; }
        }

        /// <summary>
        /// Gets the fileName's filter string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public string FileNameFilter
        {
            get { return this.GetLocalizedString(LocalizationKeys.FileNameFilter); }
        }

        /// <summary>
        /// Gets or sets the filename containing the picture to display.
        /// </summary>
        [ExistingFile(true, "FileNameBasePath")]
        [FilterProperty("FileNameFilter")]
        [BasePathProperty("FileNameBasePath")]
        [InputFilePath]
        [DefaultExtensionProperty("FileNameDefaultExtension")]
        [Scriptable(canRead: true, canWrite: true)]
        [EnableBy("IsUserSpecified")]
        [DataMember]
        public string FileName
        {
            get { return this.fileName; }
            set
            {
                // The value is stored relative to the workspace folder, so the setting keeps
                // working when the workspace is moved; a path outside that folder is passed to
                // GetRelativePath as given.
                var relativePath = this.GetRelativePath(value, this.FileNameBasePath);
                // SetValue receives the converted path, so reading FileName straight after setting
                // it can return a different string from the one assigned.
                this.SetValue(ref this.fileName, relativePath, "FileName");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the picture provider is enabled.
        /// </summary>
        [XmlIgnore]
        [PropertyTools.DataAnnotations.Browsable(false)]
        public bool IsViewSettingEnabled
        {
            get { return this.PictureSource == PictureSource.FromViewSetting; }
        }

        /// <summary>
        /// Gets a value indicating whether the picture file is specified by the user.
        /// </summary>
        [XmlIgnore]
        [PropertyTools.DataAnnotations.Browsable(false)]
        public bool IsUserSpecified
        {
            get { return this.PictureSource == PictureSource.UserSpecified; }
        }

        /// <summary>
        /// Gets the effective path to the picture file to use.
        /// </summary>
        /// <returns>A valid path, or null</returns>
        public string GetFullFileName()
        {
            WorkspaceBase wb = GetWorkspace();
            if (wb == null)
            {
                // Paths are stored relative to the workspace, so without a workspace no absolute
                // path can be built.
                throw new InvalidOperationException(Name + " has not been added to the workspace.");
            }
            // A null name is passed back as null, letting callers tell "no file chosen" apart from
            // a failure.
            if (FileName == null)
            {
                return null;
            }
            return wb.GetAbsolutePath(FileName);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the input files required by this concept.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetInputFiles()
        {
            yield break;
        }

        /// <summary>
        /// Gets the output files generated by this concept.
        /// </summary>
        public IEnumerable<string> GetOutputFiles()
        {
            // Only one output file is ever reported, named from the "Picture" key plus ".png";
            // ExportPicture writes to the same path, so the two must stay in step.
            yield return GetFilePath("Picture") + this.FileNameDefaultExtension;
        }

        /// <inheritdoc />
        public override void OnReferenceStateChanged(Concept source)
        {
            base.OnReferenceStateChanged(source);

            // Any provider that reports a state change becomes the referenced provider, replacing
            // whatever reference was held before.
            if (source is IPictureProvider)
                this.PictureProvider = Reference<IPictureProvider>.Parse(source.Id);
        }

        /// <summary>
        /// Exports the picture to the picture folder in the workspace.
        /// </summary>
        public void ExportPicture()
        {
            // GetOutputFiles always yields a single item, which makes this null check a guard
            // only.
            var filename = GetOutputFiles().FirstOrDefault();
            if (filename == null)
                return;

            var provider = PictureProvider;
            // With no resolved provider there is nothing to draw, so the method returns before
            // File.Create and an earlier export is left unchanged.
            if (!provider.HasValue)
                return;

            // The resolution is fixed at 96 dots per inch, so a 16 cm side comes to about 16 /
            // 2.54 * 96 = 604.7 pixels, and the cast below truncates that to 604.
            var resolution = 96 * TypographicResolution.DotsPerInch;
            var width = this.Width * resolution;
            var height = this.Height * resolution;

            // Export picture
            using (var fileStream = File.Create(filename))
            {
                // The cast truncates and never rounds up, so a width or height under one pixel
                // reaches the provider as zero.
                PictureProvider.Value.Export(fileStream, (int)width, (int)height, (int)resolution.ConvertTo(TypographicResolution.DotsPerInch));
            }

            // Open picture in default viewer
            System.Diagnostics.Process.Start(filename);
        }

        /// <summary>
        /// Should <see cref="ExportPicture"/> be enabled?
        /// </summary>
        /// <returns>True if enabled.</returns>
        public bool CanExportPicture()
        {
            // Export is offered only in view-setting mode with a resolved provider; user-picked
            // files have nothing to export.
            return this.IsViewSettingEnabled && this.PictureProvider.HasValue;
        }

        #endregion Methods

        #region Scriptable Public Attributes

        /// <summary>
        /// Gets or sets the PictureSource of the picture.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public PictureSource PictureSource
        {
            get { return this.pictureSource; }
            set
            {
                // The derived flags are raised only when the source really changed, so that
                // bindings using EnableBy refresh both the file and view-setting inputs.
                if (this.SetValue(ref this.pictureSource, value, "PictureSource"))
                {
                    RaisePropertyChanged(() => IsViewSettingEnabled);
                    RaisePropertyChanged(() => IsUserSpecified);
                }
            }
        }

        /// <summary>
        /// Gets or sets the caption of the picture.
        /// </summary>
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public string Caption
        {
            get { return this.caption; }
            set { this.SetValue(ref this.caption, value, "Caption"); }
        }

        /// <summary>
        /// Gets or sets the width of the picture.
        /// </summary>
        [GreaterThanZero]
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public Length Width
        {
            get { return this.width; }
            set { this.SetValue(ref this.width, value, "Width"); }
        }

        /// <summary>
        /// Gets or sets the height of the picture.
        /// </summary>
        [GreaterThanZero]
        [EnableBy("IsViewSettingEnabled")]
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public Length Height
        {
            get { return this.height; }
            set { this.SetValue(ref this.height, value, "Height"); }
        }

        /// <summary>
        /// Gets or sets a reference to a concept that provides the picture.
        /// </summary>
        [EnableBy("IsViewSettingEnabled")]
        [Scriptable(canRead: true, canWrite: true)]
        [DataMember]
        public Reference<IPictureProvider> PictureProvider
        {
            get
            {
                // The reference is resolved lazily each time it is read, so the field can hold an
                // unresolved id until first access.
                this.ResolveReference(ref this.pictureProvider);
                return this.pictureProvider;
            }

            set
            {
                this.SetReference(ref this.pictureProvider, value, "PictureProvider");
            }
        }

        #endregion Scriptable Public Attributes
    }
}
