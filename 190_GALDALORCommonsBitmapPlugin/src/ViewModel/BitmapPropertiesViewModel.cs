/*
 * Presents one selected MappedBitmap for a property grid. Each SelectionChanged message carrying a
 * MappedBitmap becomes the new _image and re-raises every displayed property. With no image
 * selected, the getters return empty text, and IsVisible reports true. Renaming goes through
 * FileName, which asks the current BitmapWorkspaceItem to rename the image file.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.ComponentModel;

namespace GALDALOR.Commons.BitmapPlugin.ViewModel
{
    public class BitmapPropertiesViewModel : Observable
    {
        private MappedBitmap _image;

        /// <summary>
        /// cmdVm is the Commands object shared with the ribbon, and it is exposed through Commands
        /// for view bindings.
        /// </summary>
        public BitmapPropertiesViewModel(Commands cmdVm)
        {
            this.Commands = cmdVm;
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<SelectionChanged>(this.SelectionChanged);
            }

        }


        /// <summary>
        /// A selection that is not a MappedBitmap keeps the previous image.
        /// </summary>
        public void SelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is MappedBitmap selected)
            {
                this._image = selMessage.Selected as MappedBitmap;
                this.RaisePropertyChanged(nameof(this.IsVisible));
                this.RaisePropertyChanged(nameof(this.Name));
                this.RaisePropertyChanged(nameof(this.FileName));
                this.RaisePropertyChanged(nameof(this.FileExtension));
                this.RaisePropertyChanged(nameof(this.PositionText));
            }
        }

        [Category("General")]
        [DefaultValue("")]
        [Description("Name of image")]
        [ReadOnly(true)]
        [DisplayName("Name")]
        public string Name
        {
            get => this._image != null && this._image.Name != null ? this._image.Name : string.Empty;
            set
            {
                // Blank or unchanged names are ignored. Otherwise the name is combined with the
                // current extension. For example, if FileExtension is ".png", setting Name to "b"
                // requests the file name "b.png".
                if (string.IsNullOrWhiteSpace(value) || value == this.Name) { return; }

                this.FileName = value + this.FileExtension;
                this.RaisePropertyChanged(nameof(this.Name));
            }
        }
        /// <summary>
        /// Returns empty when the image or its Name is null; otherwise returns the image's own
        /// FileExtension.
        /// </summary>
        public string FileExtension { get => this._image != null && this._image.Name != null ? this._image.FileExtension : string.Empty;}

        [Category("General")]
        [DefaultValue("")]
        [Description("File name")]
        [ReadOnly(true)]
        [DisplayName("File name")]
        public string FileName
        {
            get => this._image != null ? this._image.FileName : string.Empty;
            set
            {
                // Blank values or the unchanged file name stop here.
                if (string.IsNullOrWhiteSpace(value) || value == this._image.FileName) { return; }
                BitmapWorkspaceItem currentItem = (PluginWorkspace.CurrentInstance()?.CurrentItem as BitmapWorkspaceItem);
                // Without a current BitmapWorkspaceItem the rename is skipped, but the change
                // notification below is still raised.
                if (currentItem != null)
                    currentItem.RenameImageFile(this._image, value);
                this.RaisePropertyChanged(nameof(this.FileName));
            }
        }


        [Category("General")]
        [DefaultValue("")]
        [Description("Position")]
        [ReadOnly(true)]
        [DisplayName("Position")]
        public string PositionText
        {
            get => this._image != null ? this._image.PositionText : string.Empty;
        }
       
        [Category("General")]
        [DefaultValue("")]
        [Description("Visibility")]
        [ReadOnly(false)]
        [DisplayName("Visible")]
        public bool IsVisible
        {
            get => this._image == null ? true : this._image.IsVisible;

            set
            {
                // With no image, or an unchanged value, nothing is written or raised.
                if ((this._image == null) || (this._image.IsVisible == value)) { return; }
                this._image.IsVisible = value;
                this.RaisePropertyChanged(nameof(this.IsVisible));
            }
        }

        public Commands Commands { get; private set; }
    }
}
