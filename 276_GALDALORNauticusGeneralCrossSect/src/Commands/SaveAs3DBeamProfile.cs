/*
 * Exports a computed cross section as an XML file of reusable beam profiles. OnExportButtonPressed
 * asks the user for a target path, then SaveSection2Xml builds the document: a ProjectInfo header
 * and a Profiles list. The list always holds a type-70 profile built from the section's computed
 * properties. A second, type-49 profile with the contour point coordinates is added only when the
 * geometry is one outer contour with at most one inner contour. All numbers are written with the
 * invariant culture, and any failure while building or saving is shown to the user and reported as
 * a false return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Xml;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands
{
    /// <summary>
    /// The class handles the generation of Nauticus 3DBeam profile file
    /// </summary>
    internal class SaveAs3DBeamProfile
    {
        #region Members
        /// <summary>
        /// The Dimensions text separates its fields with this string, the points of a contour with
        /// the point string, and the x, y and radius of one point with the coordinate string.
        /// </summary>
        private const string DimensionSplitString = " / ";
        private const string GeneralProfilePntSplitString = " ! ";
        private const string GeneralProfileCrdSplitString = " : ";
        /// <summary>
        /// Invariant culture keeps '.' as the decimal separator whatever the user's locale, so 12.5
        /// is written as "12.5" and never as "12,5".
        /// </summary>
        private static readonly CultureInfo DecimalSeparatorCultureUsed = CultureInfo.InvariantCulture;

        #endregion

        #region Methods

        /// <summary>
        /// Creates a Xml 3DBeam profile file based on the given cross section
        /// </summary>
        /// <param name="name">the file name and cross section name</param>
        /// <param name="plateAndAreaResults">containts the results</param>
        /// <param name="interSection2D">the cross section</param>
        internal static void OnExportButtonPressed(string name, Nv5012PlateAndAreaResults plateAndAreaResults, Intersection2D interSection2D)
        {
            const string DefaultExt = "xml";
            const string Filter = "*.xml|*.xml";
            var saveFileDialog = new SaveFileDialog { DefaultExt = DefaultExt, Filter = Filter, Title = "Give file name for storing of 3D-Beam Profile:" };
            // The dialog result is not checked; if no file name is chosen, FileName stays empty
            // and the IsNullOrEmpty test below skips the export.
            saveFileDialog.ShowDialog();
            string sFile = saveFileDialog.FileName;
            if (!string.IsNullOrEmpty(sFile))
            {
                // The confirmation is shown only on success, because SaveSection2Xml already
                // reports its own failures in a message box.
                if (SaveSection2Xml(name, plateAndAreaResults, interSection2D, sFile))
                {
                    MessageBox.Show("Saved to: " + sFile, "Saved as 3D-BeamProfile");
                }
            }
        }

        /// <summary>
        /// Saves the XML.
        /// </summary>
        /// <param name="name">the name</param>
        /// <param name="plateAndAreaResults">The plate and area results.</param>
        /// <param name="interSection2D">The i sec2 d.</param>
        /// <param name="sFile">The s file.</param>
        /// <returns></returns>
        internal static bool SaveSection2Xml(
            string name,
            Nv5012PlateAndAreaResults plateAndAreaResults,
            Intersection2D interSection2D,
            string sFile)
        {
            // This flag turns true only after doc.Save returns, so an exception from geometry
            // processing, XML building or file writing leaves it false.
            bool saved = false;
            var doc = new XmlDocument();
            try
            {
                var plateCalcs = new PlateCalculationsBasedOnProfileLibrary();
                List<List<PlottingPoint>> outerPointsOfX;
                List<List<PlottingPoint>> innerPointsOfX;
                double miny, maxy, maxx;
                // Fills one point list per contour, outer and inner, and these lists drive both
                // the single-division test and the general profile dimensions below.
                plateCalcs.CreatePlottingPointsForGeometry(interSection2D, out outerPointsOfX, out innerPointsOfX, out miny, out maxy, out maxx);

                var root = doc.CreateElement("ReUsableProfiles");
                // The document element is kept in rootRoot, while root is reused as a scratch
                // variable for every child element created afterwards.
                var rootRoot = (XmlElement)doc.AppendChild(root);

                var xeProject = doc.CreateElement("ProjectInfo");
                rootRoot.AppendChild(xeProject);

                root = doc.CreateElement("FileVersion");
                root.InnerText = "3";
                xeProject.AppendChild(root);
                root = doc.CreateElement("CalculationProgram");
                root.InnerText = "Nauticus 3D Beam";
                xeProject.AppendChild(root);
                root = doc.CreateElement("Contents");
                root.InnerText = "Beam profiles";
                xeProject.AppendChild(root);
                root = doc.CreateElement("Date");
                // The date uses a fixed pattern and the invariant culture, so the text does not
                // depend on regional settings.
                root.InnerText = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                xeProject.AppendChild(root);

                root = doc.CreateElement("Profiles");
                rootRoot.AppendChild(root);
                // rootRoot is re-pointed from the document element to the Profiles element found
                // by tag name, so each Profile element becomes a child of Profiles.
                rootRoot = (XmlElement)doc.GetElementsByTagName("Profiles").Item(0);
                var xeProfile = doc.CreateElement("Profile");
                if (rootRoot != null)
                {
                    rootRoot.AppendChild(xeProfile);
                }

                root = doc.CreateElement("Type");
                var type = 70;
                root.InnerText = Convert.ToString(type);
                xeProfile.AppendChild(root);
                root = doc.CreateElement("Name");
                root.InnerText = name;
                xeProfile.AppendChild(root);
                root = doc.CreateElement("Dimensions");
                // Dimensions holds the section property values joined by " / "; the order of the
                // fields is fixed by TruncateSpecifiedPropertiesDims.
                root.InnerText = TruncateSpecifiedPropertiesDims(plateAndAreaResults);
                xeProfile.AppendChild(root);
                root = doc.CreateElement("Parameters");
                root.InnerText = string.Empty;
                xeProfile.AppendChild(root);
                root = doc.CreateElement("Corrosions");
                root.InnerText = "0 / 0 / Rule0";
                xeProfile.AppendChild(root);
                root = doc.CreateElement("Description");
                root.InnerText = "Specified properties";
                xeProfile.AppendChild(root);

                // Only if one division
                if (outerPointsOfX.Count == 1 && innerPointsOfX.Count <= 1)
                {
                    var xeProfile2 = doc.CreateElement("Profile");
                    if (rootRoot != null)
                    {
                        rootRoot.AppendChild(xeProfile2);
                    }

                    root = doc.CreateElement("Type");
                    var type2 = 49;
                    root.InnerText = Convert.ToString(type2);
                    xeProfile2.AppendChild(root);
                    root = doc.CreateElement("Name");
                    // The suffix "2" keeps this profile's name distinct from the first one's.
                    root.InnerText = name + "2";
                    xeProfile2.AppendChild(root);
                    root = doc.CreateElement("Dimensions");
                    root.InnerText = TruncateGeneralProfileDims(plateAndAreaResults, outerPointsOfX, innerPointsOfX);
                    xeProfile2.AppendChild(root);
                    root = doc.CreateElement("Parameters");
                    root.InnerText = "Wx=1cm3, Ix=1cm4, Cw=1cm6, NeglectIyz=True";
                    xeProfile2.AppendChild(root);
                    root = doc.CreateElement("Corrosions");
                    root.InnerText = "0 / 0 / Rule0";
                    xeProfile2.AppendChild(root);
                    root = doc.CreateElement("Description");
                    root.InnerText = "General profile from geometry";
                    xeProfile2.AppendChild(root);
                }

                doc.Save(sFile);
                saved = true;
            }
            catch (Exception ex)
            {
                // The exception text is shown together with the target path, and the method then
                // returns false.
                MessageBox.Show("Failed to save file: " + sFile + "\r\n" + ex.Message, "Profile list");
            }

            return saved;
        }

        private static string TruncateSpecifiedPropertiesDims(Nv5012PlateAndAreaResults plateAndAreaResults)
        {
            var sb = new StringBuilder();
            const double ExtMoment = 0d;
            const double TorMoment = 0d;
            // The three areas are scaled by 100 and the other values are written as they are, each
            // with one decimal; for example, SumCrossArea03 = 12.345 gives "1234.5 / ". Every
            // field, the last one included, ends with the separator.
            sb.Append((plateAndAreaResults.SumCrossArea03 * 100).ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append((plateAndAreaResults.HorShearArea17 * 100).ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append((plateAndAreaResults.VerShearArea16 * 100).ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.StVenantsMod12.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.InertiaIxxNa06.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.InertiaIyyNa07.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.TorsionSectMod.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.SecModulMinY18.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.SecModulMaxY19.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.SecModulMaxX21.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.SecModulMinX20.ToString("0.0", DecimalSeparatorCultureUsed) + DimensionSplitString);
            // The two moments are zero constants, so both are written as "0".
            sb.Append(ExtMoment.ToString(DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(TorMoment.ToString(DecimalSeparatorCultureUsed) + DimensionSplitString);
            return sb.ToString();
        }

        private static string TruncateGeneralProfileDims(
            Nv5012PlateAndAreaResults plateAndAreaResults,
            List<List<PlottingPoint>> outerCircumferentialPoints,
            List<List<PlottingPoint>> innerCircumferentialPoints)
        {
            var sb = new StringBuilder();
            const double XScale = 1d;
            const double YScale = 1d;
            const double AddX = 0d;
            // The header holds the torsion modulus, the St Venant value, the unit scales and a
            // zero x-offset, written at full precision with no format string, and the outer
            // contour points follow it.
            sb.Append(plateAndAreaResults.TorsionSectMod.ToString(DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(plateAndAreaResults.StVenantsMod12.ToString(DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(XScale.ToString(DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(YScale.ToString(DecimalSeparatorCultureUsed) + DimensionSplitString);
            sb.Append(AddX.ToString(DecimalSeparatorCultureUsed) + DimensionSplitString);
            foreach (var division in outerCircumferentialPoints)
            {
                foreach (var plottingPoint in division)
                {
                    // Each point becomes "x : y : radius ! " with values rounded to 4 decimals;
                    // for example, (1.23456, 2, 0) gives "1.2346 : 2 : 0 ! ".
                    sb.Append(Math.Round(plottingPoint.PosX, 4).ToString(DecimalSeparatorCultureUsed) + GeneralProfileCrdSplitString + Math.Round(plottingPoint.PosY, 4).ToString(DecimalSeparatorCultureUsed) + GeneralProfileCrdSplitString + Math.Round(plottingPoint.RadiusOfNextSegment, 4).ToString(DecimalSeparatorCultureUsed) + GeneralProfilePntSplitString);
                }
            }

            string sect = sb.ToString();
            if (sect.Length > 3)
            {
                // This drops the final 3 characters, which are the trailing " ! " after the last
                // point. If there are no outer points, the trailing " / " of the header is dropped
                // instead, since both separators are 3 characters long.
                sect = sb.ToString().Substring(0, Math.Min(sb.ToString().Length - 3, sb.ToString().Length));
            }

            // sect2 starts as the header plus the outer contour, and the inner contour is appended
            // to it only if one exists.
            string sect2 = sect;
            sb = new StringBuilder();
            // The builder is replaced so that the inner contour's text can be tested on its own
            // and joined to the outer part with " / ".
            foreach (var division in innerCircumferentialPoints)
            {
                foreach (var plottingPoint in division)
                {
                    sb.Append(Math.Round(plottingPoint.PosX, 4).ToString(DecimalSeparatorCultureUsed) + GeneralProfileCrdSplitString + Math.Round(plottingPoint.PosY, 4).ToString(DecimalSeparatorCultureUsed) + GeneralProfileCrdSplitString + Math.Round(plottingPoint.RadiusOfNextSegment, 4).ToString(DecimalSeparatorCultureUsed) + GeneralProfilePntSplitString);
                }
            }

            string inn = sb.ToString();
            // Any inner point produces more than 3 characters, so this test means "at least one
            // inner point". With two outer points and one inner point, the result is "T / S / 1 /
            // 1 / 0 / x1 : y1 : r1 ! x2 : y2 : r2 / xi : yi : ri".
            if (inn.Length > 3)
            {
                inn = sb.ToString().Substring(0, Math.Min(sb.ToString().Length - 3, sb.ToString().Length));
                sect2 = sect2 + DimensionSplitString + inn;
            }

            return sect2;
        }
        #endregion
    }
}
