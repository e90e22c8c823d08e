/*
 * Gathers static helpers for the explorer: folder picking, size and type checks before adding
 * drawings or attachments, icon lookup and assignment, an Excel check, and copying deleted
 * calculations into a recycle folder. Icons come from two lazily built caches: a customized list
 * fed by the icon library and a fixed standard list. Images merges the two with customized entries
 * first, so these win on a shared key. FixIcon and FixCalculationIcon choose an icon by lock
 * state, tool type and tool name, and store it on the light calculation. The size checks read
 * their limit and a deny-or-warn mode from Utility, and may show message boxes to the user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Win.Interop;
using GALDALOR.NMCP.Explorer.Properties;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using MessageBox = System.Windows.MessageBox;
using Size = System.Drawing.Size;

namespace GALDALOR.NMCP.Explorer.Services
{
    public class Util
    {
        /// <summary>
        /// Merged cache of customized then standard icons, rebuilt by Images whenever it is null or
        /// empty.
        /// </summary>
        private static IList<IconAdapter> _images;
        private static CustomizedImages _customizedImages;
        /// <summary>
        /// Fixed built-in icon set, built lazily by StandardImages.
        /// </summary>
        private static IconAdapters _standardImages;

        /// <summary>
        /// Shows at most one error box per process. A null or empty list does nothing, and after
        /// the first box DontShowCalculationErrors stays true and hides every later list. Each
        /// failed name goes on its own line, indented by two spaces.
        /// </summary>
        internal static void ShowLoadingCalculationsFailureError(IList<string> failedCalculations)
        {
            if (failedCalculations != null && failedCalculations.Any() && !DontShowCalculationErrors)
            {
                MessageBox.Show("Below calculation(s) failed to load due to data corrupted: " + Environment.NewLine +
                                string.Join(Environment.NewLine, failedCalculations.Select(c => "  " + c))
                    , "Error loading calculations", MessageBoxButton.OK, MessageBoxImage.Error);
                DontShowCalculationErrors = true;
            }
        }

        /// <summary>
        /// Resolved against the current working directory on each read, one level up and then into
        /// a fixed sibling path, so the result changes if the process changes directory.
        /// </summary>
        public static string ProjectDirectory =>
            System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), @"..\WorkflowManager\GALDALOR.NMCP.Explorer");
        
        /// <summary>
        /// Shell call that FixIcon uses to fill SHFILEINFO with an icon handle for a file.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        /// <summary>
        /// Static, so once set it suppresses the load-failure box for the rest of the process.
        /// </summary>
        private static bool DontShowCalculationErrors { get; set; }

        /// <summary>
        /// Opens the dialog's selected file and closes the stream straight away. Any exception from
        /// this is discarded.
        /// </summary>
        public static void UnlockOpenFileDialog(Microsoft.Win32.OpenFileDialog dlg)
        {
            try
            {
                dlg.OpenFile().Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the chosen path, or an empty string if the user does not confirm with OK. The
        /// default folder is preselected only when it exists.
        /// </summary>
        public static string SelectFolder(string defaultFolder = null)
        {
            var dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = "Select a folder";
            if (defaultFolder != null && Directory.Exists(defaultFolder))
            {
                dlg.SelectedPath = defaultFolder;
            }

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dlg.SelectedPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Because of &amp;&amp;, the size check runs only once the file is known to exist and be
        /// non-empty. errorMsg describes only the empty-or-missing case. A size rejection returns
        /// false with an empty errorMsg, after the user has already seen a message box.
        /// </summary>
        public static bool AllowDrawing(string file, out string errorMsg)
        {
            double max = Utility.GetMaximumDrawingSize();
            return CheckEmptyFileSize(file, out errorMsg) && CheckMaximumFileSize(max, file);
        }

        /// <summary>
        /// Same flow as AllowDrawing, but with the attachment limit from Utility.
        /// </summary>
        public static bool AllowAttachment(string file, out string errorMsg)
        {
            double max = Utility.GetMaximumAttachmentSize();
            return CheckEmptyFileSize(file, out errorMsg) && CheckMaximumFileSize(max, file);
        }

        /// <summary>
        /// Check if the specified file is a supported drawing.
        /// </summary>
        /// <param name="filename">The name of the file to check</param>
        /// <returns>True if the file type is supported, false otherwise.</returns>
        public static bool IsSupportedDrawingFile(string filename)
        {
            // Case-insensitive suffix test: "Photo.JPG" passes, while "photo.jpg.txt" fails.
            var supportedDrawingFileTypes = new[] {".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tiff", ".tif", ".heic"};
            return supportedDrawingFileTypes.Any(ext => filename.EndsWith(ext, StringComparison.OrdinalIgnoreCase));
        }

        private static bool CheckEmptyFileSize(string file, out string errorMsg)
        {
            // Returns false for a null or empty path, a file that does not exist, or a zero-length
            // file, and the message then names the given path.
            var allowed = !string.IsNullOrEmpty(file) && File.Exists(file) && new FileInfo(file).Length != 0;

            errorMsg = allowed ? string.Empty : $"{file} is empty or does not exist.";
            return allowed;
        }

        /// <summary>
        /// max is in kB, and 0 means no limit. Example: a 3,145,728-byte file is 3072 kB, which is
        /// too big for a max of 2048. In warn mode the user may accept it with Yes; in deny mode an
        /// information box is shown and false is returned.
        /// </summary>
        private static bool CheckMaximumFileSize(double max, string file)
        {
            const int deny = 0;
            const int warn = 1;
            // Any mode value other than 0 or 1 rejects an oversized file without showing a
            // message.
            int denyWarn = Utility.GetDenyWarn();
            var fileInfo = new FileInfo(file);
            double fileSizeKB = fileInfo.Length / 1024d;
            // The closing question is added only in warn mode, where the box offers Yes and No;
            // both sizes are rounded to whole kB.
            string message = "The file is larger than maximum allowed." +
                             "\n\n" +
                             "File name:\t" + fileInfo.FullName + "\n" +
                             "Maximum size:\t" + max.ToString("F0") + " kB\n" +
                             "Actual size:\t" + fileSizeKB.ToString("F0") + " kB\n" +
                             (denyWarn == warn ? "Add the file anyway?" : "");
            bool sizeOk = max == 0 || fileInfo.Length / 1024d <= max;
            if (!sizeOk && denyWarn == warn &&
                MessageBox.Show(message, "Nauticus Machinery", MessageBoxButton.YesNo, MessageBoxImage.Warning) ==
                MessageBoxResult.Yes)
            {
                sizeOk = true;
            }

            if (!sizeOk && denyWarn == deny)
            {
                MessageBox.Show(message, "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            return sizeOk;
        }

        internal static IList<IconAdapter> Images
        {
            get
            {
                // An empty cache counts as unloaded too, so an empty load is retried on the next
                // read.
                if (_images == null || _images.Count == 0)
                {
                    LoadImages();
                }

                return _images;
            }
        }

        public static CustomizedImages CustomizedImages
        {
            get
            {
                if (_customizedImages == null)
                {
                    _customizedImages = new CustomizedImages();
                    // Each IconChanged reloads this list. The merged Images cache keeps its old
                    // entries until ReloadImages clears it.
                    _customizedImages.IconChanged += () =>
                    {
                        _customizedImages.Reload();
                    };

                    _customizedImages.Reload();
                }

                return _customizedImages;
            }
        }
        
        /// <summary>
        /// Only drops the merged cache; the next Images read rebuilds it from the current
        /// customized and standard lists.
        /// </summary>
        public static void ReloadImages()
        {
            _images = null;
        }

        /// <summary>
        /// Looks up the key in the merged list, where customized entries come first. With no match
        /// it falls back to the standard DefaultFunction entry, and returns null if that is missing
        /// too.
        /// </summary>
        public static Icon GetImage(string key)
        {
            return (Images.FirstOrDefault(x => x.Key == key) ?? DefaultFunctionImage)?.Icon;
        }

        private static void LoadImages()
        {
            // Customized entries go first so that FirstOrDefault lookups by key prefer them over a
            // standard entry with the same key.
            _images = new List<IconAdapter>();
            // Customized images should be added first
            foreach (var img in CustomizedImages)
            {
                _images.Add(img);
            }

            foreach (var img in StandardImages)
            {
                _images.Add(img);
            }
        }

        private static void LoadCustomizedImages()
        {
            CustomizedImages.Reload();
        }

        /// <summary>
        /// Matches on Name, not on Key.
        /// </summary>
        private static IconAdapter DefaultFunctionImage
        {
            get { return StandardImages?.FirstOrDefault(image => image.Name == "DefaultFunction"); }
        }
        
        public static IconAdapters StandardImages
        {
            get
            {
                // Rebuilt when empty as well as when null.
                if (_standardImages == null || _standardImages.Count == 0)
                {
                    _standardImages = LoadStandardImages();
                }

                return _standardImages;
            }
        }

        private static IconAdapters LoadStandardImages()
        {
            // Some of these keys are requested by FixIcon and FixCalculationIcon by item kind or
            // tool name. Several entries share one resource, for example shaft fatigue and shaft
            // vibration.
            return new IconAdapters()
                   {
                       new IconAdapter("Project scope", "DefaultProject", Resources.Vessel),
                       new IconAdapter("Default folder", "DefaultFunction", Resources.Function_in_NPS),
                       new IconAdapter("Default calculation icon", "DefaultCalculation", Resources.Calculation),
                       new IconAdapter("Default component", "DefaultComponent", Resources.Component),
                       new IconAdapter("Locked", Resources.AdminAccess),
                       new IconAdapter("__ATTACHMENT__", Resources.Attachment),
                       new IconAdapter("__CALCULATION__", Resources.Calculation),
                       new IconAdapter("__GEAR RATING__", Resources.Gear_RT),
                       new IconAdapter("__GEAR RATING (BETA)__", Resources.Gear_RT),
                       new IconAdapter("__GEAR FACELOAD__", Resources.Gear_FL),
                       new IconAdapter("__TORSIONAL VIBRATIONS__", Resources.TVC),
                       new IconAdapter("__SHAFT ALIGNMENT__", Resources.Shaftalign),
                       new IconAdapter("__SHAFT ALIGNMENT (BETA)__", Resources.Shaftalign),
                       new IconAdapter("__SHAFT FATIGUE__", Resources.Shafting),
                       new IconAdapter("__SHAFT VIBRATION__", Resources.Shafting),
                       new IconAdapter("__CRANKSHAFT FATIGUE__", Resources.Crankshaft),
                       new IconAdapter("__PROPELLER BLADE__", Resources.Propeller_256),
                       new IconAdapter("__CONTROLLABLE PITCH MECHANISM__", Resources.CP_mech_256),
                       new IconAdapter("__FUNCTIONWITHCALCULATION__", Resources.Calculation),
                       new IconAdapter("__COMPONENTWITHCALCULATION__", Resources.Calc_w_wheel_256),
                       new IconAdapter("__COMPONENTWITHOUTCALCULATION__", Resources.Component)
                   };
        }

        /// <summary>
        /// Null does nothing. A calculation gets a tool icon through FixCalculationIcon, an
        /// attachment gets the shell icon for its file, and any other item is left unchanged.
        /// </summary>
        public static void FixIcon(ILightCalculation lightCalc)
        {
            if (lightCalc == null)
            {
                return;
            }

            if (lightCalc.IsCalculation)
            {
                FixCalculationIcon(lightCalc);
            }
            else if (lightCalc.IsAttachment)
            {
                // Extract icon from file
                Icon icon = null;
                // An exception here or in Icon.FromHandle is logged and leaves icon null, so the
                // standard attachment icon is used instead.
                try
                {
                    SHFILEINFO shinfo = new SHFILEINFO();
                    SHGetFileInfo(lightCalc.FileName, 0, ref shinfo, (uint) Marshal.SizeOf(shinfo), 0x000000100 | 0x0000010 | 0x0000001);
                    icon = Icon.FromHandle(shinfo.HIcon);
                }
                catch (Exception ex)
                {
                    new Logger().Error(typeof(Util), "Icon problem", ex);
                }

                // First throws if no standard entry has the key "__ATTACHMENT__".
                lightCalc.Icon = icon ?? StandardImages.First(i => i.Key == "__ATTACHMENT__").Icon;
            }
        }

        /// <summary>
        /// Does nothing when the item or its Calculation is null. A non-empty LockedBy wins over
        /// the tool, so a locked calculation gets the Locked icon whatever its type. The name is
        /// read first so the log line can name the item if a later step throws. Any exception is
        /// logged and not rethrown.
        /// </summary>
        public static void FixCalculationIcon(ILightCalculation lightCalc)
        {
            if (lightCalc?.Calculation == null)
            {
                return;
            }

            var name = string.Empty;
            try
            {
                name = lightCalc.Name;

                var calc = lightCalc.Calculation;
                if (!string.IsNullOrEmpty(calc.LockedBy))
                {
                    calc.CalculationIcon = StandardImages.GetIcon("Locked");
                }
                else
                {
                    if (calc.ToolType == ToolType.Calculation)
                    {
                        // The tool name is upper-cased, so matching ignores case. Example: "Gear
                        // Rating (Beta)" becomes "GEAR RATING (BETA)" and gets the __GEAR RATING__
                        // icon, while an unlisted tool gets __CALCULATION__.
                        var toolName = calc.Tool.ToUpper();
                        switch (toolName)
                        {
                            case "GEAR RATING":
                            case "GEAR RATING (BETA)":
                                calc.CalculationIcon = StandardImages.GetIcon("__GEAR RATING__");

                                break;
                            case "GEAR FACELOAD":
                                calc.CalculationIcon = StandardImages.GetIcon("__GEAR FACELOAD__");

                                break;
                            case "SHAFT ALIGNMENT":
                            case "SHAFT ALIGNMENT (BETA)":
                                calc.CalculationIcon = StandardImages.GetIcon("__SHAFT ALIGNMENT__");

                                break;
                            case "SHAFT FATIGUE":
                                calc.CalculationIcon = StandardImages.GetIcon("__SHAFT FATIGUE__");

                                break;
                            case "CRANKSHAFT FATIGUE":
                            case "CRANKSHAFT FATIGUE (BETA)":
                                calc.CalculationIcon = StandardImages.GetIcon("__CRANKSHAFT FATIGUE__");

                                break;
                            case "TORSIONAL VIBRATIONS":
                                calc.CalculationIcon = StandardImages.GetIcon("__TORSIONAL VIBRATIONS__");

                                break;
                            case "PROPELLER BLADE":
                                // This icon and the next are requested explicitly at 16 by 16.
                                calc.CalculationIcon = StandardImages.GetIcon("__PROPELLER BLADE__", new Size(16, 16));
                                break;
                            case "CONTROLLABLE PITCH MECHANISM":
                                calc.CalculationIcon = StandardImages.GetIcon("__CONTROLLABLE PITCH MECHANISM__", new Size(16, 16));
                                break;
                            default:
                                calc.CalculationIcon = StandardImages.GetIcon("__CALCULATION__");
                                break;
                        }
                    }
                    else if (calc.ToolType == ToolType.Attachment)
                    {
                        // An attachment-type calculation gets the attachment icon at 16 by 16.
                        calc.CalculationIcon = StandardImages.GetIcon("__ATTACHMENT__", new Size(16, 16));
                    }
                    else
                    {
                        calc.CalculationIcon = StandardImages.GetIcon("__CALCULATION__");
                    }
                }

                // The light item takes the icon chosen for its calculation.
                lightCalc.Icon = calc.CalculationIcon;
            }
            catch (Exception ex)
            {
                new Logger().Error(typeof(Util), $"Failed to fix icon for Calculation {name}", ex);
            }
        }

        /// <summary>
        /// Each item is handled on its own. FixCalculationIcon logs its own errors, so one bad item
        /// does not stop the rest.
        /// </summary>
        public static void FixCalculationIcons(Collection<ILightCalculation> lightCalculations)
        {
            foreach (var lightCalculation in lightCalculations)
            {
                FixCalculationIcon(lightCalculation);
            }
        }

        /// <summary>
        /// Looks only at the first attachment's file name. No attachments or an empty name gives
        /// false.
        /// </summary>
        public static bool IsExcel(ICalculation calc)
        {
            var fileName = (calc.Attachments?.FirstOrDefault())?.FileName;
            if (!string.IsNullOrEmpty(fileName) && InteropHelper.IsExcel(fileName))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Saves a copy of a calculation in the recycle folder as "[ project ] name.ext". The
        /// extension is .xml for calculation types and the first attachment's extension otherwise,
        /// and a null or empty project becomes Unknown project. Write errors are logged, not
        /// thrown.
        /// </summary>
        public static void RescueDeletedCalculationToRecycleFolder(string projectName, ICalculation calculation)
        {
            var toolDir = FileVisitor.GetRecycleFolderPath();
            var calcName = calculation.CalculationName;
            var fileName = System.IO.Path.GetFileName((calculation.Attachments?.FirstOrDefault())?.FileName);
            var extension = calculation.ToolType == ToolType.Calculation ? ".xml" : System.IO.Path.GetExtension(fileName);
            calcName = "[ " + (string.IsNullOrEmpty(projectName) ? "Unknown project" : projectName) + " ] " + calcName + extension;
            var finalFileName = System.IO.Path.Combine(toolDir, calcName);
            // Example: if "[ P1 ] Gear.xml" exists, the loop tries "[ P1 ] Gear ( 1 ) .xml", then
            // "( 2 )" and so on, each built from the base name, until one is free.
            var index = 1;
            while (File.Exists(finalFileName))
            {
                finalFileName = System.IO.Path.Combine(toolDir,
                    $"{System.IO.Path.GetFileNameWithoutExtension(calcName)}" + string.Format(" ( {0} ) ", index) +
                    $"{System.IO.Path.GetExtension(calcName)}");
                index++;
            }

            // If the first attachment has no data, an empty file is created under the chosen name
            // instead.
            var bytes = (calculation.Attachments?.FirstOrDefault())?.Data;
            if (bytes != null && bytes.Length > 0)
            {
                try
                {
                    File.WriteAllBytes(finalFileName, bytes);
                }
                catch (Exception ex)
                {
                    new Logger().Error(typeof(Util), "Failed to write calculation content to temp folder when deleting, calculation name: " + calculation.CalculationName, ex);
                }
            }
            else
            {
                try
                {
                    File.Create(finalFileName).Close();
                }
                catch (Exception ex)
                {
                    new Logger().Error(typeof(Util), "Failed to create temp file when deleting calculation, calculation name: " + calculation.CalculationName, ex);
                }
            }
        }

        /// <summary>
        /// Rescues each calculation in order under the same project name. A failing write is logged
        /// for that item and the loop goes on.
        /// </summary>
        public static void RescueDeletedCalculationsToRecycleFolder(string projectName, IList<ICalculation> calculations)
        {
            foreach (var calculation in calculations)
            {
                RescueDeletedCalculationToRecycleFolder(projectName, calculation);
            }
        }
    }

    /// <summary>
    /// Managed mirror of the shell's file-info structure, with sequential layout, Unicode strings
    /// and fixed inline buffers of 260 and 80 characters, so that Marshal.SizeOf gives the size
    /// passed to the shell call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct SHFILEINFO
    {
        public IntPtr HIcon;
        public IntPtr IIcon;
        public uint DwAttributes;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string SzDisplayName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string SzTypeName;
    }
}
