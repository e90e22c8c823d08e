/*
 * Caches the visualization library's TrueType fonts by integer size and converts sizes between
 * points, device-independent units (DIPs) and pixels. The static constructor picks one font file
 * from the system Fonts folder, based on the system message font family. GetFont then creates one
 * font per size and keeps it. Until ComputeDipToPixels has run, the stored ratio is null:
 * GetFontScaled uses a factor of 1, and the pixel conversions only round their input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using IxrivexFont = Ixrivex.SelvaVan.Visualization.Font;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    internal class Fonts
    {
        /// <summary>
        /// Ratio of device pixels to DIPs along X, set by ComputeDipToPixels and null until then.
        /// </summary>
        private static double? diptoPixels = null;

        private static double fontScaleFactor => diptoPixels ?? 1.0;
        private static object SyncRoot { get; set; }
        private static readonly Dictionary<int, IxrivexFont> fontDictionary;
        private static readonly string folderPath;
        private static readonly string fontNameIncludingPath;
        private static string backupFontName = "arial.ttf";

        public const double DefaultFontSizeInPts = 10.0;

        public static double FontFamilyLineSpacing = 1;
        public static double FontFamilyBaseLine = 1;

        static Fonts()
        {
            fontDictionary = new Dictionary<int, IxrivexFont>();
            folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // Resolved once in the static constructor, so the chosen file path stays fixed for the
            // life of the process.
            fontNameIncludingPath = GetFileNameForFontFamily(SystemFonts.MessageFontFamily.Source);
            SyncRoot = new object();
        }

        private static string GetFileNameForFontFamily(string familySource)
        {
            string searchTerm;
            string[] files;
            // Keeps only the first letter of the family name, so "Abc UI" gives the pattern
            // "A*ui*sym*.ttf" and "Abc" gives "A*sym*.ttf".
            searchTerm = familySource.Remove(1);
            searchTerm += familySource.Contains("UI") ? "*ui*" : "*";
            searchTerm += "sym*.ttf";
            // The first match is taken in whatever order Directory.GetFiles returns, which is not
            // guaranteed to be sorted.
            files = Directory.GetFiles(folderPath, searchTerm);
            if (files.Any())
            {
                return files.First(); 
            }
            else
            {
                // The second try removes all whitespace from the family name plus ".ttf", so "Abc
                // UI" becomes the exact name "AbcUI.ttf".
                searchTerm = new string((familySource + ".ttf").Where(c => !char.IsWhiteSpace(c)).ToArray());
                files = Directory.GetFiles(folderPath, searchTerm);
                if (files.Any())
                {
                    return files.First();
                }
            }
            // Falls back to the backup name without checking that the file exists.
            return folderPath + "\\" + backupFontName;
        }

        public static IxrivexFont GetFont(int size)
        {
            IxrivexFont font = null;
            // The lock makes the lookup and insert on the shared dictionary one step, so
            // concurrent callers get a single font per size.
            lock (SyncRoot)
            {
                if (fontDictionary.ContainsKey(size))
                {
                    font = fontDictionary[size];
                }
                else
                {
                    // If the chosen file gives null, the backup font is tried; whatever comes
                    // back, even null, is cached for that size.
                    font = IxrivexFont.createTrueTypeFont((Ixrivex.SelvaVan.Str)fontNameIncludingPath, (uint)size)
                        ?? IxrivexFont.createTrueTypeFont((Ixrivex.SelvaVan.Str)(folderPath + "\\" + backupFontName), (uint)size);

                    fontDictionary[size] = font;
                }
                return font;
            }
        }

        public static IxrivexFont GetFontScaled(int fontSize)
        {
            // For example, 16 DIPs is 12 points, and at a ratio of 1.5 that gives size 18. A null
            // font falls back to the library's normal font.
            return GetFont((int)(fontScaleFactor * ConvertDipToPts(fontSize)))
                        ?? IxrivexFont.createNormalFont();
        }

        public static void ComputeDipToPixels(UIElement element)
        {
            Matrix m = new Matrix();
            // With no element, or one not attached to a presentation source, a temporary
            // HwndSource supplies the device transform.
            if (element == null)
            {
                m = RetrieveConversionMatrixFromNewSource();
            }
            else
            {
                PresentationSource source = PresentationSource.FromVisual(element);
                if (source != null)
                {
                    // A source without a composition target leaves m as the identity matrix,
                    // giving a ratio of 1.
                    if(source.CompositionTarget != null)
                    {
                        m = source.CompositionTarget.TransformToDevice;
                    }
                }
                else
                {
                    m = RetrieveConversionMatrixFromNewSource();
                }
            }
            // Only the X scale is read: at 144 DPI the device transform scales by 1.5, so 100
            // becomes 150 and the ratio is 1.5.
            Size original = new Size(100, 100);
            var scaled = (Size)m.Transform((Vector)original);
            var dipToPixels = scaled.Width / original.Width;

            diptoPixels = dipToPixels;
        }

        public static int ConvertDipToPixel(double size)
        {
            // For example, 10.4 DIPs at a ratio of 1.5 is 15.6, which Floor(x + 0.5) rounds to 16.
            size = diptoPixels * size ?? size;
            int pixelSize = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, Math.Floor(size + 0.5)));
            // A result of 0 becomes 1, so tiny sizes never give a zero pixel size.
            return pixelSize != 0 ? pixelSize : 1;
        }

        /// <summary>
        /// For example, 12 points is 16 DIPs, or 24 pixels at a ratio of 1.5.
        /// </summary>
        public static double ConvertPtsToPixel(double size)
        {
            // Points to DIPs uses 96/72.
            return ConvertDipToPixel(size/72*96);
        }

        public static double ConvertPixelToDip(int size)
        {
            // For example, 15 pixels at a ratio of 1.5 is 10 DIPs; with no ratio the value passes
            // through.
            double dipSize = size/diptoPixels??size;
            // Results whose integer part is 0, such as 0.6, become 1.
            return (int)dipSize != 0 ? dipSize : 1;
        }

        public static double ConvertDipToPts(double size)
        {
            return size * 72 / 96;
        }

        public static double ConvertPtsToDip(double size)
        {
            return size * 96 / 72;
        }

        private static Matrix RetrieveConversionMatrixFromNewSource()
        {
            using (HwndSource source = new HwndSource(new HwndSourceParameters()))
            {
                if (source.CompositionTarget != null)
                {
                     return source.CompositionTarget.TransformToDevice;
                }
            }
            // The identity matrix gives a ratio of 1.
            return new Matrix();
        }
    }
}
