/*
 * Stores picture bytes as an attachment in BLOB and resizes them to a fixed canvas. FixedSize
 * works from stream to stream, while FixSize reads BLOB and writes the result back into it. Both
 * scale the picture to fit inside Width×Height while keeping its aspect ratio. They center it on a
 * white canvas and encode it in the requested format.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using log4net;

namespace GALDALOR.BRIX.BRUM {
    public class Image : Attachment {
        #region Constructors

        internal Image(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork){        
        }

        public Image(IBusinessObject reference, IUnitOfWork unitOfWork) : base(reference, unitOfWork) {
        }

        public Image(IUnitOfWork unitOfWork) : base(unitOfWork) {

        }
        #endregion
        #region Static
        public static MemoryStream FixedSize(Stream fst , int Width, int Height, ImageFormat imageFormat)  {
            System.Drawing.Image FullsizeImage = System.Drawing.Image.FromStream(fst) ;
            
            int OriginalWidth = FullsizeImage.Width ;          
            int OriginalHeight = FullsizeImage.Height ;
                       
            int StartX = 0;
            int StartY = 0;
            int WOffset = 0;
            int HOffset = 0;
            float ratio = 0;
            float wRatio = 0;
            float hRatio = 0;
            
            wRatio = (Width / (float)OriginalWidth);
            hRatio = (Height / (float)OriginalHeight);
            
            // The smaller ratio is the one that fits. For an 800x600 source into 200x200, wRatio
            // is 0.25 and hRatio about 0.333, so ratio is 0.25 and HOffset is (200-150)/2 = 25.
            if (hRatio < wRatio) {
                ratio = hRatio;
                WOffset = Convert.ToInt16((Width - (OriginalWidth * ratio)) / 2);
            } else {
                ratio = wRatio;
                HOffset = Convert.ToInt16((Height - (OriginalHeight * ratio)) / 2);
            }
            
            // The casts truncate, so a scaled side can come out one pixel short of the canvas.
            int width = (int)(OriginalWidth * ratio) ;
            int height = (int)(OriginalHeight * ratio) ;
            
            // The canvas always has the requested size, and Clear fills the bands that the scaled
            // picture leaves uncovered with white.
            Bitmap smallerImage = new Bitmap(Width ,Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // Copies the source DPI so the output keeps the same resolution metadata.
            smallerImage.SetResolution(FullsizeImage.HorizontalResolution, FullsizeImage.VerticalResolution);

            Graphics gPhoto = Graphics.FromImage(smallerImage);
            gPhoto.Clear(Color.White) ;
            gPhoto.DrawImage(FullsizeImage,new Rectangle(WOffset, HOffset, width, height),new Rectangle(StartX, StartY, OriginalWidth, OriginalHeight),GraphicsUnit.Pixel);
                        
            gPhoto.Dispose();

            MemoryStream mS = new MemoryStream();
 
            // After Save the stream position is left at the end of the written data.
            smallerImage.Save(mS, imageFormat);

            return mS ;            
        }

        #endregion

        #region Public properties
        public System.Drawing.Image DrawingImage {
            get {
                // Each get decodes a new image from the current BLOB bytes.
                MemoryStream imageStream = new MemoryStream(BLOB);
                return System.Drawing.Image.FromStream(imageStream);
            }
        }
                
        #endregion
        #region Public methods
        /// <summary>
        /// Uses the same fit, offset and white-band steps as FixedSize, but its source is BLOB.
        /// </summary>
        public void FixSize(int Width, int Height , System.Drawing.Imaging.ImageFormat imageFormat) {
            MemoryStream fst = new MemoryStream(BLOB);
            System.Drawing.Image FullsizeImage = System.Drawing.Image.FromStream(fst);

            int OriginalWidth = FullsizeImage.Width;
            int OriginalHeight = FullsizeImage.Height;

            int StartX = 0;
            int StartY = 0;
            int WOffset = 0;
            int HOffset = 0;
            float ratio = 0;
            float wRatio = 0;
            float hRatio = 0;

            wRatio = (Width / (float)OriginalWidth);
            hRatio = (Height / (float)OriginalHeight);

            if (hRatio < wRatio) {
                ratio = hRatio;
                WOffset = Convert.ToInt16((Width - (OriginalWidth * ratio)) / 2);
            } else {
                ratio = wRatio;
                HOffset = Convert.ToInt16((Height - (OriginalHeight * ratio)) / 2);
            }

            int width = (int)(OriginalWidth * ratio);
            int height = (int)(OriginalHeight * ratio);

            Bitmap smallerImage = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            smallerImage.SetResolution(FullsizeImage.HorizontalResolution, FullsizeImage.VerticalResolution);

            Graphics gPhoto = Graphics.FromImage(smallerImage);
            gPhoto.Clear(Color.White);
            gPhoto.DrawImage(FullsizeImage, new Rectangle(WOffset, HOffset, width, height), new Rectangle(StartX, StartY, OriginalWidth, OriginalHeight), GraphicsUnit.Pixel);
            gPhoto.Dispose();

            MemoryStream mS = new MemoryStream();
            smallerImage.Save(mS, imageFormat);
            // ToArray copies the whole buffer whatever the position is, so BLOB becomes exactly
            // the encoded output.
            BLOB = mS.ToArray();
        }
        #endregion
    }
}
