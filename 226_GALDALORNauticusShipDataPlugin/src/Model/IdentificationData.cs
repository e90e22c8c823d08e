/*
 * Exposes a ship's identification fields to scripting by mirroring the vessel record of a
 * CsisShipData. Assigning CsisShipData loads the name, ship ID, date, signature and comment from
 * that record. Each settable property writes back to the vessel record before storing its own
 * value through SetValue. ShipId can only be set by that load.
 */
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    [ScriptingVisibleClass]
    public class IdentificationData : WorkspaceObject
    {
        private string comment;
        private CsisShipData csisShipData;
        private string date;
        private string projectName;
        private string signature;

        public IdentificationData()
        {
            
        }
        
        /// <summary>
        /// Chains to the default constructor, then assigns CsisShipData so every property is loaded
        /// at construction.
        /// </summary>
        public IdentificationData(CsisShipData csisShipData):this()
        {
            CsisShipData = csisShipData;
        }

        [ScriptingVisible]
        public string ProjectName
        {
            get { return projectName; }
            set
            {
                // Writes through to the vessel record, so CsisShipData must be assigned before any
                // setter runs.
                csisShipData.CVessel.mName = value;
                SetValue(ref projectName, value);
            }
        }

        [ScriptingVisible]
        public string ShipId { get; private set; }

        [ScriptingVisible]
        public string Date
        {
            get { return date; }
            set
            {
                csisShipData.CVessel.mDate = value;
                SetValue(ref date, value);
            }
        }

        [ScriptingVisible]
        public string Signature
        {
            get { return signature; }
            set
            {
                csisShipData.CVessel.mSignature = value;
                SetValue(ref signature, value);
            }
        }

        [ScriptingVisible]
        public string Comment
        {
            get { return comment; }
            set
            {
                csisShipData.CVessel.mComment = value;
                SetValue(ref comment, value);
            }
        }

        public CsisShipData CsisShipData
        {
            get { return csisShipData; }
            set
            {
                csisShipData = value;
                // Reloading goes through the property setters, so each loaded value is also
                // written back to the new record.
                InitializeVariables();
            }
        }

        private void InitializeVariables()
        {
            ProjectName = csisShipData.CVessel.mName;
            ShipId = csisShipData.CVessel.mShipID;
            // A vessel with no date gets the current local time as text, which the Date setter
            // then stores in the record.
            Date = csisShipData.CVessel.IsmDateNull()? System.DateTime.Now.ToString():csisShipData.CVessel.mDate;
            Signature = csisShipData.CVessel.mSignature;
            Comment = csisShipData.CVessel.mComment;
        }

        public override void UpdateDataFlowRelations()
        {
            foreach (var child in GetChildren())
            {
                // A child that does not implement IDataFlowSource is passed to AddReference as
                // null.
                AddReference(child as GALDALOR.Commons.DataFlow.IDataFlowSource);
            }
        }
    }
}
