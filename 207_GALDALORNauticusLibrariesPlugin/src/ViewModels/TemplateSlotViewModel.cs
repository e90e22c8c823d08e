/*
 * Backs a form for defining a slot template: it holds three length parameters, a description and a
 * preview image, and works out whether the entry may be added. A new or existing slot is loaded
 * through one of the constructors, and existing slot values are divided by 1000 on the way in.
 * CheckSelectedSlot maps a chosen thumbnail URI to its enlarged image and slot name. The
 * Description setter checks names against the workspace's slots and a set of forbidden characters.
 * Both raise change notifications so bound visibilities and error text refresh, and
 * CanAddSlotTemplate combines these results into the final check.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;

using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;

using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Slot = GALDALOR.Nauticus.ShipData.Plugin.Model.Slot;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class TemplateSlotViewModel : Observable
    {
        private LengthParameter _lngParamW;
        private LengthParameter _lngParamRBot;
        private LengthParameter _lngParamRTop;
        private bool _canAdd;

        /// <summary>
        /// Characters a description must not contain; the Description setter rejects a name if
        /// IndexOfAny finds any of them, so "Deck_A" fails on '_' and "Deck A" fails on the space.
        /// </summary>
        private static readonly char[] SpecialChars = ".,!@#$%^&*|§()¤/{}[]_<>?;:\"= ~`\\'¨".ToCharArray();
        [XmlIgnore] private string _description;
        /// <summary>
        /// Resolved once per instance when the object is built; the Description setter reads the
        /// current workspace through it on every assignment.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private System.Windows.Media.Imaging.BitmapImage _imageString;

        /// <summary>
        /// Constructor for a new slot
        /// </summary>
        public TemplateSlotViewModel()
        {
            _lngParamW = new LengthParameter();
            _lngParamRBot = new LengthParameter();
            _lngParamRTop = new LengthParameter();
            _canAdd = false;
            // Nothing has assigned _imageString at this point, so the image starts Hidden and
            // NonValidSlotVisibility reports Visible.
            ImageVisibility = _imageString == null ? Visibility.Hidden : Visibility.Visible;
            RaisePropertyChanged("NonValidSlotVisibility");
        }

        /// <summary>
        /// Constructor for an existing slot
        /// </summary>
        /// <param name="selectedSlot"></param>
        public TemplateSlotViewModel(Slot selectedSlot)
        {
            // With a null slot the constructor stops here and leaves the three length parameters
            // null, so CanAddSlotTemplate returns false for this instance.
            if (selectedSlot == null) return;
            // Stored slot values are divided by 1000 before wrapping, so an mPos2Offset of 350
            // yields a LengthParameter built from 0.35.
            _lngParamW = new LengthParameter(selectedSlot.mPos2Offset / 1000.0);
            _lngParamRBot = new LengthParameter(selectedSlot.mRBot / 1000.0);
            _lngParamRTop = new LengthParameter(selectedSlot.mRTop / 1000.0);
            _description = selectedSlot.mItem;
            // The existing name is accepted as valid without passing through the Description
            // setter's duplicate and symbol checks.
            _canAdd = true;
            CheckSlotForEdit(selectedSlot);
            // Hidden unless an image was assigned before this point; NonValidSlotVisibility is
            // derived from this value.
            ImageVisibility = _imageString == null ? Visibility.Hidden : Visibility.Visible;
            RaisePropertyChanged("NonValidSlotVisibility");
        }

        /// <summary>
        /// Method for verifying selected slot string, setting corresponding image
        /// </summary>
        /// <param name="name"></param>
        public void CheckSelectedSlot(string name)
        {
            // Only the ten known thumbnail pack URIs are matched, each by exact string. For
            // example, the slot3.png URI loads Slot3_extended.png relative to the application and
            // sets CurrentSlot to "Slot3". Any other string, including one that differs only in
            // casing, matches no case and leaves the previous image and CurrentSlot untouched.
            switch (name)
            {
               case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot1.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot1_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot1";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot2.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot2_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot2";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot3.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot3_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot3";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot4.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot4_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot4";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot5.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot5_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot5";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot6.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot6_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot6";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot7.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot7_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot7";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot8.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot8_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot8";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot9.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot9_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot9";
                    break;

                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/slot10.png":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/Slot10_extended.png", UriKind.Relative));
                    CurrentSlot = "Slot10";
                    break;
            }
            // Visibility follows whether an image is now held. The notifications below make
            // bindings re-read the image, both visibility properties and the slot name, because
            // these auto-properties raise nothing themselves.
            ImageVisibility = _imageString != null ? Visibility.Visible : Visibility.Hidden;
            RaisePropertyChanged("ImageString");
            RaisePropertyChanged("ImageVisibility");
            RaisePropertyChanged("NonValidSlotVisibility");
            RaisePropertyChanged("CurrentSlot");

        }

        /// <summary>
        /// Property for setting visibility of image
        /// </summary>
        public Visibility ImageVisibility { get; set; }
        
        /// <summary>
        /// Current set slot to find image
        /// </summary>
        public string CurrentSlot { get; set; }

        [XmlIgnore]
        public LengthParameter LngParamW
        {
            get { return _lngParamW; }
        }

        [XmlIgnore]
        public LengthParameter LngParamRBot
        {
            get { return _lngParamRBot; }
        }

        [XmlIgnore]
        public LengthParameter LngParamRTop
        {
            get { return _lngParamRTop; }
        }
        [XmlIgnore]
        public bool CanAdd
        {
            get { return _canAdd; }
        }

        public Visibility ErrorVisibility
        {
            // Collapsed rather than Hidden when ValidationError is null or empty, so the error
            // area takes no layout space.
            get { return !string.IsNullOrEmpty(ValidationError) ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Property for setting visibility when no image is set
        /// </summary>
        public Visibility NonValidSlotVisibility
        {
            // The inverse of ImageVisibility: a placeholder shows whenever the image is Hidden or
            // Collapsed.
            get { return ImageVisibility != Visibility.Visible ? Visibility.Visible : Visibility.Collapsed; }
        }

        public string Description
        {
            get { return _description; }
            set 
            {
                // Finds the first Slot among the workspace's descendants whose mItem equals the
                // new value, using case-sensitive string equality; a match means the name is
                // already taken.
                var existingSlot = ((CompositeConcept)_workspaceService.CurrentWorkspace).GetDescendants<Slot>(false).FirstOrDefault(x => x.mItem.Equals(value));
                int i = value.IndexOfAny(SpecialChars);
                if (existingSlot != null)
                {
                    ValidationError = "Name is already in use";
                    _canAdd = false;
                    RaisePropertyChanged("CanAdd");
                    RaisePropertyChanged("ValidationError");
                    RaisePropertyChanged("ErrorVisibility");
                }
                // Checked after the duplicate test, so when a name is both taken and contains
                // forbidden characters, the symbol message is the one left in ValidationError.
                if (i != -1)
                {
                    ValidationError = "Value contains illegal symbols.";
                    _canAdd = false;
                     RaisePropertyChanged("CanAdd");
                    RaisePropertyChanged("ValidationError");
                    RaisePropertyChanged("ErrorVisibility");

                }
                // The value is stored even when it is invalid, so the form keeps what was typed;
                // only _canAdd records whether it passed both checks.
                _canAdd = i == -1 && existingSlot == null;
                _description = value;
                // Only a fully valid name clears the error text, which collapses ErrorVisibility.
                if (i == -1 && existingSlot == null)
                {
                    ValidationError = "";
                    RaisePropertyChanged("CanAdd");
                    RaisePropertyChanged("ValidationError");
                    RaisePropertyChanged("ErrorVisibility");
                } 
            }
        }

        [XmlIgnore]
        public BitmapImage ImageString
        {
            get { return _imageString; } 
            set { _imageString = value; }
        }

        [XmlIgnore]
        public Slot TemplateSlot { get; set; }
        [XmlIgnore]
        public string ValidationError { get; set; }

        /// <summary>
        /// Method used for checking if properties are set when creating a new slot
        /// </summary>
        /// <returns></returns>
        public bool CanAddSlotTemplate()
        {
            // Every condition must hold: validation passed, all three length parameters exist, the
            // description is non-empty, and an image with a non-empty UriSource is set, such as
            // one loaded by CheckSelectedSlot.
            return _canAdd && _lngParamW != null && _lngParamRBot != null && _lngParamRTop != null 
                && !String.IsNullOrEmpty(Description) && !String.IsNullOrEmpty(_imageString?.UriSource?.ToString());
        }

        public void CheckSlotForEdit(Slot selectedSlot)
        {
        }

        /// <summary>
        /// Method used for adding a new slot
        /// </summary>
        public bool AddSlotTemplate()
        {
            // Returns true on success; any exception is written to the console and turned into
            // false rather than propagated.
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Method to edit an existing slot
        /// </summary>
        /// <param name="selectedSlot"></param>
        public bool EditSlotTemplate(Slot selectedSlot)
        {
            // Same contract as AddSlotTemplate: true on success, and false after printing the
            // message of any caught exception.
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
