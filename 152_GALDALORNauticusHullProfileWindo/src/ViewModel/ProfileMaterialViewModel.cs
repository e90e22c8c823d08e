using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Runtime.CompilerServices;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    /// <summary>
    /// Class holds the view model information that is shared between profile database and direct input windows.
    /// When shown, an instance of this is passed to each and if the user chooses OK in either, this holds the values that
    /// are used to create a profile.
    /// </summary>
    public class ProfileMaterialViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// All the options for materials in a list, as the material descriptions.
        /// </summary>
        public ObservableCollection<string> MaterialList { get; private set; }
        /// <summary>
        /// A match between the material number and the material description that is shown to the user.
        /// </summary>
        protected readonly Dictionary<int, string> MaterialLink = new Dictionary<int, string>();
        private int mCurrentMaterialIndex;
        private Visibility mShowMaterialControl;     //whether to display the selected or not
        private string mCurrentMaterial;              //the selected material type
        private double mShearFactorFy;         //shear factor for fy
        private double mShearFactorFz;         //shear factor for fz
        private bool mIgnoreShearCenterOffset; //whether to consider the offset between S and M
        private bool mIsInputEnabled;           //whether the controls should be greyed out

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };

        /// <summary>
        /// Constructor initializes properties.
        /// </summary>
        public ProfileMaterialViewModel()
        {
            MaterialList = new ObservableCollection<string>();
            // -1 means nothing selected, the same value the lookups return for no match.
            mCurrentMaterialIndex = -1;
            mShearFactorFy = 1.0;
            mShearFactorFz = 1.0;
            mIgnoreShearCenterOffset = false;
            mIsInputEnabled = true;
        }

        /// <summary>
        /// Initialize all the material information from an existing instance.
        /// </summary>
        /// <param name="otherViewModel">the view model with key values</param>
        public void CopyFrom(ProfileMaterialViewModel otherViewModel)
        {
            // Appends to the lists already held instead of replacing them. A material number
            // already present makes MaterialLink.Add throw, so call this on a fresh or cleared
            // instance. Materials are copied before the selection so the selected description has
            // a matching entry.
            foreach (KeyValuePair<int, string> material in otherViewModel.MaterialLink)
            {
                MaterialList.Add(material.Value);
                MaterialLink.Add(material.Key, material.Value);
            }

            SelectedMaterial = otherViewModel.SelectedMaterial;
            ShearFactorFy = otherViewModel.ShearFactorFy;
            ShearFactorFz = otherViewModel.ShearFactorFz;
            IgnoreShearCenterOffset = otherViewModel.IgnoreShearCenterOffset;
        }

        /// <summary>
        /// This gets the material description ready for the view model to be bound to the UI. It has the index as a decimal
        /// prefix, along with a space.
        /// </summary>
        /// <param name="materialString"></param>
        public void AddMaterialString(string materialString)
        {
            int index = GetIndexFromMaterialString(materialString);

            // Strings without a positive number prefix are dropped without notice. A repeated
            // number throws from Dictionary.Add before the list is touched, so both collections
            // stay in step.
            if (index > 0)
            {
                MaterialLink.Add(index, materialString);
                MaterialList.Add(materialString);

                // Only the first accepted string becomes the default selection; later additions
                // leave the choice alone.
                if (MaterialLink.Count == 1)
                {
                    //the first item must be selected by default
                    SelectedMaterial = materialString;
                }
            }
        }

        private int GetIndexFromMaterialString(string materialString)
        {
            // A null separator splits on any white space, and the count of 2 keeps the rest of the
            // description whole: "12 Mild steel" gives "12" and "Mild steel". A null string throws
            // here.
            string[] parts = materialString.Split(null, 2);
            if (parts.Length > 0)
            {
                // A failed parse leaves index at 0, so text prefixes, zero and negative numbers
                // all end as -1.
                int.TryParse(parts[0], out int index); //if it is not valid number index=0

                if (index > 0)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Call to get the numeric index of the currently selected material.
        /// </summary>
        /// <returns></returns>
        public int GetCurSelectedMaterial()
        {
            // Recomputed from the selected text on every call, so a choice made through
            // SelectedMaterial shows up here.
            mCurrentMaterialIndex = GetIndexForSelectedMaterial();
            return mCurrentMaterialIndex;
        }

        private int GetIndexForSelectedMaterial()
        {
            foreach (KeyValuePair<int, string> pair in MaterialLink)
            {
                // Matched on the full description text, so a null or unlisted selection yields -1.
                if (pair.Value == mCurrentMaterial)
                {
                    return pair.Key;
                }
            }

            return -1;
        }

        /// <summary>
        /// Call this to show the material that corresponds to the index.
        /// </summary>
        /// <param name="index">the material index to show (not the index into the collection!)</param>
        public void SetCurSelectedMaterial(int index)
        {
            // An unknown number leaves both the selection and the cached index unchanged.
            if (MaterialLink.TryGetValue(index, out string material))
            {
                SelectedMaterial = material;
                mCurrentMaterialIndex = index;
            }
        }

        public Visibility ShowMaterialControl
        {
            get
            {
                // Outside a 3D beam call this always reports Collapsed, whatever was set; the
                // stored value is still kept and notified.
                if (!SingeltonVariable.CalledFrom3Dbeam)
                    return Visibility.Collapsed;
                return mShowMaterialControl;
            }

            set
            {
                mShowMaterialControl = value;
                OnPropertyChanged("ShowMaterialControl");
            }
        }

        /// <summary>
        /// The described material that matches the index of the material that is currently selected. 
        /// </summary>
        public string SelectedMaterial
        {
            get { return mCurrentMaterial; }

            set
            {
                mCurrentMaterial = value;
                OnPropertyChanged("SelectedMaterial");
            }
        }

        /// <summary>
        /// The fraction of average shear area that is used for the Fy component of shear area.
        /// </summary>
        public double ShearFactorFy
        {
            get
            {
                // The stored value is kept as entered and only the getter substitutes 1.0, so
                // after setting 0 this reads 1.0.
                if (mShearFactorFy <= 0.0)
                    return 1.0;  // non-positive values fall back to 1.0. If these factors are 1.0 then the shear area components are not modified.
                return mShearFactorFy;
            }

            set
            {
                mShearFactorFy = value;
                OnPropertyChanged("ShearFactorFy");
            }
        }

        /// <summary>
        /// The fraction of average shear area that is used for the Fz component of shear area.
        /// </summary>
        public double ShearFactorFz
        {
            get
            {
                if (mShearFactorFz <= 0.0)
                    return 1.0;  // non-positive values fall back to 1.0. If these factors are 1.0 then the shear area components are not modified.
                return mShearFactorFz;
            }

            set
            {
                mShearFactorFz = value;
                OnPropertyChanged("ShearFactorFz");
            }
        }

        /// <summary>
        /// Whether the shearing centre offset (distance between Shear Centre and Centroide should be considered).
        /// </summary>
        public bool IgnoreShearCenterOffset
        {
            get { return mIgnoreShearCenterOffset; }

            set
            {
                mIgnoreShearCenterOffset = value;
                OnPropertyChanged("IgnoreShearCenterOffset");
            }
        }

        /// <summary>
        /// Whether the inputting in the material TextBoxes is enabled
        /// </summary>
        public bool IsInputEnabled
        {
            get { return mIsInputEnabled; }

            set
            {
                mIsInputEnabled = value;
                OnPropertyChanged("IsInputEnabled");
            }
        }

        /// <summary>
        /// Call to just clear the lists of values.
        /// </summary>
        public void ClearMaterialList()
        {
            MaterialList.Clear();
            // SelectedMaterial keeps its old text, so GetCurSelectedMaterial returns -1 until a
            // new selection is made.
            MaterialLink.Clear();
        }

        private void OnPropertyChanged(string name)
        {
            // PropertyChanged starts with an empty handler, so it is never null here.
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
       public void Dispose()
        { }
    }
}
