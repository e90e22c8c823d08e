namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Excitation data given as a table of empirical cylinder pressure curves: one curve per mean
    /// indicated pressure of DieselEngine.CalculateMips, one sample per crank degree.
    /// </summary>
    [Serializable]
    public class ExcitationDataPressureTableMethod : DieselEngine.ExcitationDataBase
    {
        /// <summary>
        /// Number of strokes of the engine ("2" or "4"), kept in step with DieselEngine.NumberOfStrokes.
        /// </summary>
        [Browsable(false)]
        public string Stroke { get; set; } = "2";

        /// <summary>
        /// Connecting rod ratio written into the cylinder pressure file.
        /// </summary>
        [Browsable(false)]
        public double ConnectingRodRatio { get; set; }

        /// <summary>
        /// Empirical cylinder pressure curves in bar, lined up with the mean indicated pressures.
        /// </summary>
        [Browsable(false)]
        public List<List<double>> EmpricalPressureDatas { get; set; } = new List<List<double>>();

        /// <summary>
        /// Whether a pressure table has been given.
        /// </summary>
        [DisplayName("Excitation data table")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string DataTableMethod
        {
            get { return Utility.ExcitationTableState[EmpricalPressureDatas != null && EmpricalPressureDatas.Count > 0 ? 1 : 0]; }
        }

        /// <summary>
        /// Writes the normal firing cylinder pressure file for the given mean indicated pressures; the
        /// table holds no misfiring curves, so the misfiring file is left empty.
        /// </summary>
        public void FormFiringPath(double[] mip, string normalFiringPath, string misFiringPath)
        {
            File.WriteAllText(normalFiringPath, Utility.FormNauticusCylinderPressures(EmpricalPressureDatas, Stroke, ConnectingRodRatio, 10, mip, false).ToString());
            File.WriteAllText(misFiringPath, string.Empty);
        }
    }
}
