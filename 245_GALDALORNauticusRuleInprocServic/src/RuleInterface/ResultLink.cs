using System;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleInterface
{
    public struct ResultLink : IResultLink
    {
        public string ScriptId { get; }

        public string PanelScriptId { get; }

        public ResultLink(string scriptId, string panelScriptId)
        {
            // Both ids are required, so no link is built from a row with a missing id.
            if (scriptId == null)
            {
                throw new ArgumentNullException("scriptId");
            }

            if (panelScriptId == null)
            {
                throw new ArgumentNullException("panelScriptId");
            }

            ScriptId = scriptId;
            PanelScriptId = panelScriptId;
        }
    }

    /// <summary>
    /// Stands for a missing link: both ids are null and every NoResultLink equals every other.
    /// </summary>
    public struct NoResultLink : IResultLink
    {
        public string ScriptId
        {
            get { return null; }
        }

        public string PanelScriptId
        {
            get { return null; }
        }

        public override bool Equals(object obj)
        {
            return obj is NoResultLink;
        }

        public override int GetHashCode()
        {
            // Value 0 is selected to highlight the fact that NoResultLink cannot
            // be stored as a key in the existing concept map (where it is ultimately
            // used).

            return 0;
        }
    }
}
