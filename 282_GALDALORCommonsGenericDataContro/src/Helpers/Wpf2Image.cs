/*
 * Renders WPF elements to temporary PNG files for reports and records every file it writes so they
 * can be deleted later. Gdc2Png wraps one DataEntry in a GenericDataControl, switches the view
 * model into report mode and hands the control to Canvas2Png. Canvas2Png lays the element out,
 * draws it scaled into a bitmap and writes it under a TempVessel\Report folder below the given
 * path. Callers pass back their previous file so each new image replaces the last one, and
 * DeleteTempFiles removes everything recorded in FileNames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.GenericDataControl.UserControls;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    public static class Wpf2Image
    {
        /// <summary>
        /// This list only grows, so DeleteTempFiles may revisit names already deleted; those fail
        /// the File.Exists check and are skipped.
        /// </summary>
        private static readonly List<string> FileNames = new List<string>();
        private static string DeleteTempPng(string fileName)
        {
            // Anything else, including a file that no longer exists, is left alone and returns an
            // empty string.
            if ((String.IsNullOrEmpty(fileName)) || (!fileName.EndsWith(".png")) || (!File.Exists(fileName)))
            {
                return String.Empty;
            }

            try
            {
                File.Delete(fileName);
                fileName = String.Empty;
            }
            catch (Exception e)
            {
                // A failed delete is written to the console and then rethrown to the caller.
                Console.WriteLine(e);
                throw;
            }

            return fileName;
        }
        public static void DeleteTempFiles()
        {
            foreach (string fileName in FileNames)
			{
				DeleteTempPng(fileName);
			}
		}
        public static string Gdc2Png(DataEntry dataEntry, string path, string previousFile, object dataContext, double scale = 1)
        {
            GenericDataControl gdc = new GenericDataControl() {DataContext = dataContext };
            bool reportMode = false;
            // The previous ReportMode is saved so it can be restored once the image exists.
            if (dataContext is IGenericBaseViewModel igdv)
            {
                reportMode = igdv.ReportMode;
                igdv.ReportMode = true;
            }
            var itemGroupList = new ObservableList<ItemGroup>();
            // A single group with no header holding just this entry, so the image shows only that
            // one field.
            var itemGroup = new ItemGroup() { GroupHeader = null };
            itemGroup.ItemsCollection.Add(dataEntry);
            itemGroupList.Add(itemGroup);
            gdc.ItemsSourceData = itemGroupList;
            var gdcPrintWindow = new GenericDataControlPrintPreview(gdc);
            // The control is hosted in the print preview window, shown and closed, before
            // Canvas2Png measures and renders it.
            gdcPrintWindow.Show();
            gdcPrintWindow.Close();
            string pngPath = Canvas2Png(gdc, path, previousFile, scale);
            if (dataContext is IGenericBaseViewModel igdv2)
            {
                igdv2.ReportMode = reportMode;
            }
            return pngPath;
        }

		/// <summary>
		/// Generates the PNG file.
		/// </summary>
		/// <returns>Path to image file or empty string if failed</returns>
		public static string Canvas2Png(FrameworkElement canvas, string path, string previousFile, double scale = 1, bool doMeasure = true)
		{
            // The previous image is removed first, even if this call then fails to produce a new
            // one.
            if (!string.IsNullOrEmpty(previousFile))
            {
                DeleteTempPng(previousFile);
            }
        
			if ((canvas == null) || (String.IsNullOrEmpty(path)) || (!Directory.Exists(path)))
			{
				return String.Empty;
			}
            if(doMeasure)
            {
                // Measuring against an unbounded size gives the element its natural size, which
                // then sets the bitmap size.
                canvas.Measure(new Size(Double.MaxValue, Double.MaxValue));
                canvas.Arrange(new Rect(-100, -100, canvas.DesiredSize.Width, canvas.DesiredSize.Height));
            }
			// An element that lays out to nothing produces no file.
			if(canvas.RenderSize == new Size(0, 0))
			{
				return String.Empty;
			}
            var directoryPath = Path.Combine(path, "TempVessel\\Report");
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
			// A random name keeps images in the same folder from overwriting each other.
			var fileName = Path.Combine(directoryPath, Path.GetRandomFileName() + ".png");

            var height = (double)canvas.RenderSize.Height;

            var width = (double)canvas.RenderSize.Width;

            var adjustedHeight = height * scale;

            // Pixel size is the render size times scale, truncated; a 300 by 120 element at scale
            // 2 gives a 600 by 240 bitmap at 96 DPI.
            var rtb = new RenderTargetBitmap
            (
                (int)((((double)canvas.RenderSize.Width))*scale),
                (int)adjustedHeight,
                96,
                96,
                PixelFormats.Default
            );

			var vs = new VisualBrush(canvas);
			var dv = new DrawingVisual();
			var ctx = dv.RenderOpen();
			using (ctx)
			{
				// The brush fills a rectangle of the unscaled size, and the scale transform
				// stretches it to fill the enlarged bitmap exactly.
				ctx.PushTransform(new ScaleTransform(scale, scale)); 
				ctx.DrawRectangle(vs, null, new Rect(new Point(0, 0), new Point(width, height)));
			}
            rtb.Render(dv);

			var png = new PngBitmapEncoder();
			png.Frames.Add(BitmapFrame.Create(rtb));

			var stream = new MemoryStream();
			png.Save(stream);
			stream.Close();
			File.WriteAllBytes(fileName, stream.ToArray());
            // Recording the name lets DeleteTempFiles remove the file later.
            FileNames.Add(fileName);

			return fileName;
		}
	}
}
