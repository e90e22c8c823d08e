/*
 * Identifies one EPP by panel, plate and EPP id, and serves as the grouping key when pressure
 * values from several columns are merged into one table row; only GetHashCode is overridden, so
 * equality stays the default struct comparison.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    internal struct EppReference
    {
        public string PanelScriptID { get; }
        public string PanelName { get; }
        public string PlateScriptID { get; }
        public string PlateName { get; }
        public string EppId { get; }

        public EppReference(string panelScriptID, string panelName, string plateId, string plateName, string eppId)
        {
            PanelScriptID = panelScriptID;
            PanelName = panelName;
            PlateScriptID = plateId;
            PlateName = plateName;
            EppId = eppId;
        }

        /// <summary>
        /// Each non-null field is folded in as hash * 397 ^ field hash, starting from 17, and null
        /// fields are skipped rather than mixed in. With only PanelName set to "P", the result is
        /// 17 * 397 ^ "P".GetHashCode().
        /// </summary>
        public override int GetHashCode()
        {
            // When both PlateScriptID and EppId are null, the default value-type hash is used
            // instead.
            if (PlateScriptID == null && EppId == null)
            {
                return base.GetHashCode();
            }

            var hashCode = 17;

            if (PanelScriptID != null)
            {
                hashCode = hashCode * 397 ^ PanelScriptID.GetHashCode();
            }

            if (PanelName != null)
            {
                hashCode = hashCode * 397 ^ PanelName.GetHashCode();
            }
            if (PlateScriptID != null)
            {
                hashCode = hashCode * 397 ^ PlateScriptID.GetHashCode();
            }
            
            if (PlateName != null)
            {
                hashCode = hashCode * 397 ^ PlateName.GetHashCode();
            }            
            
            if (EppId != null)
            {
                hashCode = hashCode * 397 ^ EppId.GetHashCode();
            }

            return hashCode;
        }
    }
}
