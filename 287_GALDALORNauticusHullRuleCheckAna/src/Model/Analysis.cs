/*
 * Describes one rule-check analysis as plain settable properties that XmlSerializer can read and
 * write, with ImageUri kept out of the XML. FileExtension is derived from Source on each read, and
 * Clone copies every stored property into a new instance. CopySourceTo would map Source onto the
 * install directory and copy that file, but its error-level Obsolete mark means no code that calls
 * it compiles.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Special;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model
{
    public class Analysis
    {
        #region Properties

        public string Name { get; set; }
        public string Description { get; set; }
        public string LongDescription { get; set; }

        public AnalyseType Type { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Never written to or read from XML, so a deserialized instance has it null until code
        /// sets it; Clone still carries it over.
        /// </summary>
        [XmlIgnore]
        public string ImageUri { get; set; }

        public string Category { get; set; }

        public string ClassNotation { get; set; }

        public double MinShipLength { get; set; }
        public double MaxShipLength { get; set; }
        public string ShipType { get; set; }

        public string HtmlRef { get; set; }

        public string DefaultDirectory { get; set; }
        
        public int MinRuleVersion { get; set; }
        
        public int MaxRuleVersion { get; set; }

        #endregion

        /// <summary>
        /// Because the Obsolete error flag is true, any call to this method is a compile error
        /// rather than a warning.
        /// </summary>
        [Obsolete("", true)]
        internal bool CopySourceTo(string target)
        {
            string s = Source;

            s = s.Replace("%HullDataDir%", "");
            s = s.Replace("%SpreadsheetDir%", "");

            s = s.Replace("%HullDataDir%", "");
            // Trimming leading separators keeps Path.Combine from treating the rest as rooted and
            // dropping the install dir: "%HullDataDir%\Sheets\a.xlsx" becomes "Sheets\a.xlsx",
            // then InstallDir\Sheets\a.xlsx.
            s = s.Trim(' ', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            var v = ServiceContainer.Current.Resolve<IPluginStorageService>();
            var x = v.ClientAdapter.GetInputStream("");
            var sourcePath = Path.Combine(HullPath.InstallDir(), s);

            if (File.Exists(sourcePath))
            {
                try
                {
                    // Overwrites any existing target; a copy failure is logged and returns false,
                    // the same result as a missing source.
                    File.Copy(sourcePath, target, true);
                }
                catch (Exception ex)
                {
                    LogService.Error("Fail to copy " + s, MethodBase.GetCurrentMethod(), ex, true, false);
                    return false;
                }
                return true;
            }

            return false;
        }

        public string FileExtension
        {
            // Includes the dot, so "a.xlsx" gives ".xlsx"; empty when Source has no extension.
            get { return Path.GetExtension(Source); }
        }

        internal Analysis Clone()
        {
            // Each property has to be listed here, or clones silently lose its value.
            return new Analysis
            {
                Category = this.Category,
                ClassNotation = this.ClassNotation,
                DefaultDirectory = this.DefaultDirectory,
                Description = this.Description,
                HtmlRef = this.HtmlRef,
                ImageUri = this.ImageUri,
                LongDescription = this.LongDescription,
                MaxRuleVersion = this.MaxRuleVersion,
                MaxShipLength = this.MaxShipLength,
                MinRuleVersion = this.MinRuleVersion,
                MinShipLength = this.MinShipLength,
                Name = this.Name,
                ShipType = this.ShipType,
                Source = this.Source,
                Type = this.Type
            };
        }
    }
}
