/*
 * Static helpers shared by the explorer views. They set the icon on light calculations, report
 * tool-version mismatches between a calculation and its project, show one error box for projects
 * whose calculations failed to load, and recognise spreadsheet calculation files by extension.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GALDALOR.NMCP.Explorer.Services
{
    public class Util
    {
        /// <summary>
        /// Fix icon.
        /// </summary>
        /// <param name="lightCalculation"></param>
        public static void FixIcon(ILightCalculation lightCalculation)
        {
            // A null calculation is ignored, so callers can pass lookup results without checking
            // them first.
            if (lightCalculation == null)
                return;

            FixCalculationIcon(lightCalculation);
        }

        /// <summary>
        /// Fix icon.
        /// </summary>
        /// <param name="lightCalculations"></param>
        public static void FixIcons(IList<ILightCalculation> lightCalculations)
        {
            FixCalculationIcons(lightCalculations);
        }

        public static string CheckToolVersionError(ILightCalculation calc, ILightProject project)
        {
            if (calc == null || project == null)
                return string.Empty;

            // Only the text before the first space of each ToolVersion is compared, so "5.2 beta"
            // is compared as "5.2". A null ToolVersion is passed on as null. The message set by
            // CompareToolVersion is returned whatever the comparison found.
            File.CompareToolVersion(calc.ToolVersion?.Split(' ')[0], project.ToolVersion?.Split(' ')[0], out string msg);
            return msg;
        }

        #region Private methods

        public static void FixCalculationIcon(ILightCalculation lightCalculation)
        {
            // A name that is null, empty or only whitespace leaves the existing icon unchanged.
            if (lightCalculation == null || lightCalculation.Name == null || lightCalculation.Name.Trim().Length == 0)
            {
                return;
            }

            // A calculation with no Scope gets the container icon. Otherwise the icon depends on
            // ProductName and IsRound.
            lightCalculation.Icon = lightCalculation.Scope == null ? CommonProductIcons.GetContainerPath() : CommonProductIcons.GetCalculationIconPath(lightCalculation.ProductName, lightCalculation.IsRound);
        }

        public static void FixCalculationIcons(IList<ILightCalculation> lightCalculations)
        {
            // A null or empty list is a no-op, so setters can pass their new collection straight
            // in.
            if (lightCalculations == null || lightCalculations.Count <= 0)
            {
                return;
            }

            foreach (var lightCalc in lightCalculations)
            {
                FixCalculationIcon(lightCalc);
            }
        }


        public static bool ShowLoadingCalculationsFailureError(IList<string> failedProjects)
        {
            // Returns true only when the box was shown. For failed projects "A" and "B" the text
            // reads: Cannot read Calculations from project(s): 'A', 'B'.
            if (failedProjects != null && failedProjects.Count > 0)
            {
                string message = $@"Cannot read Calculations from project(s): '{string.Join("', '", failedProjects)}'.";
                MessageBox.Show(message, "Project loading error!", MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }

            return false;
        }

        public static bool IsExcel(ICalculation calc)
        {
            if (calc == null)
                return false;

            return IsExcelFile(calc.CalculationFile);
        }

        public static bool IsExcelFile(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
                return false;

            // The suffix check ignores case, so "Model.XLSM" counts and "data.csv" does not. Only
            // these three extensions are recognised.
            return
                fileName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase)
                || fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)
                || fileName.EndsWith(".xlsm", StringComparison.OrdinalIgnoreCase);
        }


        #endregion
    }
}
