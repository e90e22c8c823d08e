using System.Linq;
using log4net;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Windows;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    ///   Slenderness calculation base abstract class.
    ///   For calculation the following fields are calculated and inserted from the database
    /// </summary>
    /// <remarks>
    /// !!! REMARK MAKE SURE YOU DO NOT INSERT ANY FIELD FROM DATABASE __WITHOUT__ ASSIGNING THE REFERENCE TO THE FIXED COPY OF THE FIELD !!!
    /// </remarks>
    public abstract partial class SlendernessCalcBase : CalcBase
    {
    }
}
