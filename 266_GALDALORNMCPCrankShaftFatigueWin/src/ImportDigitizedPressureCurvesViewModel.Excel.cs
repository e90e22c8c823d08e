namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using GALDALOR.BRIX.Explorer;
    using Microsoft.Office.Interop.Excel;

    public partial class ImportDigitizedPressureCurvesViewModel
    {
        /// <summary>
        /// Reads a digitized cylinder pressure curve from the first worksheet of an Excel file
        /// through Excel itself: crank angle in degrees in column A and pressure in bar in column B,
        /// one point per row; rows without two numbers (headings) are skipped. The angles feed the
        /// resampling in DigitizedCylinderPressure, which gets the pressures in pascal. Returns
        /// false, after telling the user, when Excel is missing or the sheet holds no points.
        /// </summary>
        private bool ImportCurvesImpl(string fileName)
        {
            var excelType = Type.GetTypeFromProgID("Excel.Application");
            if (excelType == null)
            {
                ShowImportMessage("Microsoft Excel is needed to import the cylinder pressure curve.");
                return false;
            }

            dynamic excel = Activator.CreateInstance(excelType);
            var angles = new List<int>();
            var pressures = new List<double>();
            try
            {
                dynamic book = excel.Workbooks.Open(fileName);
                dynamic sheet = book.Worksheets[1];
                Range lastCell = ((Range)sheet.Cells[sheet.Rows.Count, 1]).get_End(XlDirection.xlUp);
                string lastRow = new string(lastCell[false, false].Where(char.IsDigit).ToArray());
                var values = ((Range)sheet.Range["A1", "B" + lastRow]).Value2 as object[,];
                if (values != null)
                {
                    for (int row = values.GetLowerBound(0); row <= values.GetUpperBound(0); row++)
                    {
                        object angle = values[row, values.GetLowerBound(1)];
                        object pressure = values[row, values.GetUpperBound(1)];
                        if (angle is double && pressure is double)
                        {
                            angles.Add((int)Math.Round((double)angle));
                            pressures.Add((double)pressure * 1e5);
                        }
                    }
                }
                book.Close(false);
            }
            catch (COMException e)
            {
                ShowImportMessage("The cylinder pressure curve could not be read: " + e.Message);
                return false;
            }
            finally
            {
                excel.Quit();
                Marshal.ReleaseComObject(excel);
            }

            if (angles.Count == 0)
            {
                ShowImportMessage("No crank angle and pressure values were found in " + fileName + ".");
                return false;
            }

            _importedCylinderPressureAngleList = angles;
            DigitizedCylinderPressure = pressures.ToArray();
            FilePath = fileName;
            return true;
        }

        private void ShowImportMessage(string text)
        {
            CalculationContext.GetService<IMessageBox>().Show(text, "Import cylinder pressure curve", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
    }
}
