/*
 * Keeps named bitmaps for one PictureBox and shows one of them on request. AddImage returns the
 * same instance so registrations can be chained, and ChangeTo swaps the displayed image by id.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Controls
{
    public class ImageControl
    {
        private PictureBox ImageBox { get; set; }

        private Dictionary<string, Bitmap> Images { get; set; }

        public ImageControl(PictureBox imageBox)
        {
            ImageBox = imageBox;
            Images = new Dictionary<string, Bitmap>();
        }

        public ImageControl AddImage(string imageId, Bitmap image)
        {
            // Dictionary.Add throws on a duplicate id.
            Images.Add(imageId, image);
            return this;
        }

        public void ChangeTo(string imageId)
        {
            // An unknown id leaves the current image unchanged.
            if (Images.ContainsKey(imageId))
            {
                ImageBox.Image = Images[imageId];
            }
        }
    }
}
