/*
 * Shows a strip of five thumbnails, a sliding window over PhotoCollection, above a larger main
 * photo. Derived classes fill PhotoCollection in AddPhotoToPhotoCollection, which runs on
 * initialization, and then call RefreshPhotos to place the window. RearIndex is the collection
 * index of the first thumbnail, RelSelectedIndex is the strip position of the checked one, and
 * AbsSelectedIndex is their sum. Checking a thumbnail swaps the main photo, and the arrow buttons
 * move the selection, sliding the window by one photo at either end.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.View;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    public partial class PhotoStack : UserControl
    {
        private const int MaximumPhotoInStack = 5;
        private int _rearIndex;
        private int RearIndex
        {
            get { return _rearIndex; }
            set
            {
                _rearIndex = value;
                UpdateLeftRightButtons();
            }
        }
        /// <summary>
        /// Returns the checked thumbnail's position, 0 to 4, or -1 when the strip doesn't hold
        /// exactly five thumbnails or none is checked.
        /// </summary>
        private int RelSelectedIndex
        {
            get
            {
                if (photos != null && (photos.Children != null && photos.Children.Count == MaximumPhotoInStack))
                {

                    // MaximumPhotoInStack is the number of thumbnails the strip keeps.
                    for (int i = 0; i < MaximumPhotoInStack; i++)
                    {
                        if (((ThumbnailPhoto)photos.Children[i]).IsSelected)
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Collection index of the selected photo; it alone decides which arrow buttons are
        /// enabled.
        /// </summary>
        private int AbsSelectedIndex { get; set;}
        public readonly List<Photo> PhotoCollection = new List<Photo>();

        public PhotoStack()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Left is disabled on the first photo and right on the last; with seven photos, an index
        /// of 6 disables right.
        /// </summary>
        private void UpdateLeftRightButtons()
        {
            LeftButton.IsEnabled = !(AbsSelectedIndex == 0);
            RightButton.IsEnabled = !(AbsSelectedIndex == (PhotoCollection.Count - 1));
        }

        public virtual void AddPhotoToPhotoCollection() { }

        /// <summary>
        /// Rebuilds the strip from scratch; rearIndex plus five must not exceed
        /// PhotoCollection.Count, and relSelectedIndex must be 0 to 4.
        /// </summary>
        public void RefreshPhotos(int rearIndex, int relSelectedIndex)
        {
            photos.Children.Clear();
            int k = 0;
            for (int i = rearIndex; i < rearIndex + MaximumPhotoInStack; i++)
            {
                AddPhotoToStack(PhotoCollection[i]);
                ((ThumbnailPhoto)photos.Children[k]).ImageName = PhotoCollection[i].ImageName;
                ((ThumbnailPhoto)photos.Children[k]).VerticalAlignment = VerticalAlignment.Bottom;
                k++;
            }
            ((ThumbnailPhoto)photos.Children[relSelectedIndex]).IsSelected = true;
            // Checking the thumbnail above fires tp_ThumbnailClick while RearIndex still holds its
            // old value, so the absolute index is recomputed here once the new window is known.
            AbsSelectedIndex = rearIndex + relSelectedIndex;
            RearIndex = rearIndex;
            UpdateLeftRightButtons();
        }

        public virtual void ShowCurrentPagePhoto(string pageName) { }

        private void AddPhotoToStack(Photo photo, bool isInsert = false)
        {
            ThumbnailPhoto tp = new ThumbnailPhoto();
            tp.ThumbnailClick += tp_ThumbnailClick;
            tp.ImageSource = photo.Image;
            tp.ImageName = photo.ImageName;
            // A twelfth of the control's width, so a control 1200 wide gives thumbnails 100 high.
            tp.ImageHeight = this.ActualWidth/12;
            if (isInsert)
                photos.Children.Insert(0, tp);
            else
                photos.Children.Add(tp);
        }


        private void tp_ThumbnailClick(object sender, ThumbnailEventArgs e)
        {
            mainPhoto.Source = e.ImageSource;
            mainPhoto.Height = this.ActualWidth/3.5;
            AbsSelectedIndex = RearIndex + RelSelectedIndex;
            UpdateLeftRightButtons();
        }

        private void RightButton_Click(object sender, RoutedEventArgs e)
        {
            // Inside the strip only the next thumbnail is checked; at position 4 the window slides
            // right instead.
            if (RelSelectedIndex < 4)
                ((ThumbnailPhoto)photos.Children[RelSelectedIndex + 1]).IsSelected = true;
            else
            {
                // Drops the leftmost thumbnail and appends the photo just past the window; from
                // RearIndex 0 that is collection index 5, and RearIndex then becomes 1.
                photos.Children.RemoveAt(0);
                AddPhotoToStack(PhotoCollection[RearIndex + MaximumPhotoInStack ]);
                RearIndex++;
                ((ThumbnailPhoto)photos.Children[3]).IsSelected = false;
                ((ThumbnailPhoto)photos.Children[4]).IsSelected = true;
            }
            UpdatePhotoSize();
            AbsSelectedIndex = RearIndex + RelSelectedIndex;
            UpdateLeftRightButtons();
        }
        private void LeftButton_Click(object sender, RoutedEventArgs e)
        {
            if (RelSelectedIndex > 0)
                ((ThumbnailPhoto)photos.Children[RelSelectedIndex - 1]).IsSelected = true;
            else
            {
                // Drops the rightmost thumbnail; RearIndex is decremented before the lookup, so
                // from 2 the photo at index 1 is inserted at the front.
                photos.Children.RemoveAt(4);
                AddPhotoToStack(PhotoCollection[--RearIndex], true);
                ((ThumbnailPhoto)photos.Children[1]).IsSelected = false;
                ((ThumbnailPhoto)photos.Children[0]).IsSelected = true;
            }
            UpdatePhotoSize();
            AbsSelectedIndex = RearIndex + RelSelectedIndex;
            UpdateLeftRightButtons();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            AddPhotoToPhotoCollection();
        }

        private void UpdatePhotoSize()
        {
            for (int i = 0; i < MaximumPhotoInStack; i++)
            {
                ((ThumbnailPhoto)photos.Children[i]).ImageHeight = this.ActualWidth / 12;
                ((ThumbnailPhoto)photos.Children[i]).VerticalAlignment = VerticalAlignment.Bottom;
            }
        }

        private void mainPhoto_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Each wheel event scales the main photo by one percent, so a height of 200 becomes
            // 202 or 198.
            if (e.Delta > 0)
            {
                mainPhoto.Height = mainPhoto.Height*1.01;
                mainPhoto.Width = mainPhoto.Width*1.01;
            }
            if (e.Delta < 0)
            {
                mainPhoto.Height = mainPhoto.Height * 0.99;
                mainPhoto.Width = mainPhoto.Width * 0.99;
            }
        }
    }
}
