using System.Linq;
using log4net;
using GALDALOR.Nauticus.Hull.Model;
using OBBEBEX.Nauticus.Hull.Model.CrossSections;
using GALDALOR.ShipRules.Common;
using PressCalcDS = GALDALOR.Nauticus.Hull.RuleCalculator.Model.CalculationsDataset;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ViewModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using static GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ExportImport;
using static System.Net.Mime.MediaTypeNames;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Windows;
using GALDALOR.ShipRules.RuleService;
using Microsoft.Win32;
using GALDALOR.Common.MessageHandler;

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
