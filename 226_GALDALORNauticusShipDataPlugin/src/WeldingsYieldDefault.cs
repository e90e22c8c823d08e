/*
 * Keeps the weld yield value shown in the UI and copies each accepted value into the first
 * CWeldingDefaults row of the attached ship data.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Windows;
using System.Linq;

/// <summary>
/// We need to somehow keep track of the CWeldingDefaults instance that we show in the UI
/// <remarks>This is a bit hacky</remarks>
/// </summary>
public class WeldingsYieldDefault : WorkspaceObject
{
    private CsisShipData csisShipData;
    public CsisShipData CsisShipData { get { return csisShipData; } set { csisShipData = value; } }
    public string Yield { get; set; }
    public int WeldYieldRule { get; set; }
    private int _weldYield;
    /// <summary>
    /// Values below WeldYieldRule are rejected with a message box and leave the value unchanged.
    /// </summary>
    public int WeldYield
    {
        get { return _weldYield; }
        set
        {
            if (value >= this.WeldYieldRule)
            {
                SetValue(ref _weldYield, value, "WeldYield");
                // If no ship data is attached or it has no welding-defaults rows, only this
                // property changes.
                if (csisShipData != null && csisShipData.DataSet.CWeldingDefaults.Any())
                {
                    // The rule value picks the column. For example, with rule 375 a value of 380
                    // goes into mRehWeld265to355. For any rule other than 305, 375 or 400, no
                    // column is written.
                    if (this.WeldYieldRule == 305)
                    {
                        csisShipData.DataSet.CWeldingDefaults.First().mRehWeld235 = value;
                    }
                    else if (this.WeldYieldRule == 375)
                    {
                        csisShipData.DataSet.CWeldingDefaults.First().mRehWeld265to355 = value;
                    }
                    else if (this.WeldYieldRule == 400)
                    {
                        csisShipData.DataSet.CWeldingDefaults.First().mRehWeld390 = value;
                    }
                }
            }
            else
            {
                MessageBox.Show("ReH weld can not be less than rule value", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
    }
}
