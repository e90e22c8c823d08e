using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer
{
    /// <summary>
    /// The explorer's side of ExplorerService: the workflow queues a calculation on the calculation tag and asks for it by OID
    /// (or, for the XML form, by none); its tool's "type, assembly" comes from the tool registry (MachineryToolVersions.config,
    /// shipped beside the explorer) and the screen is shown in the explorer content.
    /// </summary>
    public class ExplorerController : IExplorerController
    {
        private readonly IExplorerContent _content;
        private readonly IProfilePanel _profilePanel;

        public ExplorerController(IExplorerContent content, IProfilePanel profilePanel)
        {
            _content = content;
            _profilePanel = profilePanel;
            ExplorerService.SetCalculationTag(new CalculationTag(null));
            VersionService.DataPath = Path.GetDirectoryName(typeof(ExplorerController).Assembly.Location);
        }

        private static List<object> Queued => ((CalculationTag)ExplorerService.GetCalculationTag()).CalculationList;

        public void ActivateCalculation(string calcOID = null)
        {
            if (ShowTool(calcOID))
                _content.EnterTool();
        }

        public async Task ActivateCalculationAsync(string calcOID = null)
        {
            if (ShowTool(calcOID))
                await _content.EnterToolAsync();
        }

        /// <summary>
        /// The last queued calculation with the OID (without one, the last queued XML calculation) is shown in its tool's screen;
        /// false when none is queued or its tool has no screen in the registry.
        /// </summary>
        private bool ShowTool(string calcOID)
        {
            var calc = Queued.LastOrDefault(c => calcOID == null ? c is XmlElement : (c as ICalculation)?.OID.ToString() == calcOID);
            if (calc == null)
                return false;
            var xml = calc as XmlElement;
            var progId = xml != null ? xml.GetAttribute("ProgID") : ((ICalculation)calc).ProgID;
            var toolVersion = xml != null ? xml.GetAttribute("ToolVersion") : ((ICalculation)calc).ToolVersion;
            var clrType = ServiceContainer.Current.GetObject<ICalculationToolLibrary>().GetToolClrType(progId, toolVersion, out _);
            if (string.IsNullOrEmpty(clrType))
            {
                ExplorerService.SetWarningText($"No screen is registered for {progId} {toolVersion}.");
                return false;
            }
            var typeAndAssembly = clrType.Split(',');
            _content.ChangeContent(typeAndAssembly[1].Trim() + ".dll", typeAndAssembly[0].Trim(), false);
            _content.SetToolCalculation(calc);
            return true;
        }

        public void CloseLastActiveCalculation()
        {
            if (Queued.LastOrDefault() is ICalculation calc)
                calc.IsActive = false;
            if (Queued.Count > 0)
                Queued.RemoveAt(Queued.Count - 1);
        }

        public void DisableCommonWork() => _profilePanel.DisableCommonWork();
    }
}
