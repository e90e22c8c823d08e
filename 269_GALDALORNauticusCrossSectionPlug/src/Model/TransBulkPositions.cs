/*
 * Holds the name, X-position text and script id of a transverse bulkhead position, and copies each
 * change into the linked GirderPosition row. The setters forward a value only when SetValue
 * returns true, so TransBulkPositionsRow must be assigned before any of them is set.
 */
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    [Serializable]
    [DisplayNameKey("TransBulkPosition")]
    [IconKey("TransBulkPosition_Logo.png;component/Images/TransBulkPosition_Logo.png")]
    public sealed class TransBulkPositions : CompositeConcept
    {
        #region Constructors

        public TransBulkPositions()
        {
            ScriptableName = "TransBulkPosition";
        }

        public TransBulkPositions(string mName, string mPos, Guid mScriptId)
            : base()
        {
            // The backing fields are written directly, bypassing SetValue, so no row is updated
            // here and TransBulkPositionsRow may still be unset.
            _name = mName;
            _pos = mPos;
            _scriptId = mScriptId;
        }

        #endregion Constructors

        private GirderPosition _transBulkPositionsRow;
        private String _name;
        private String _pos;
        private Guid _scriptId;

        public GirderPosition TransBulkPositionsRow
        {
            get { return _transBulkPositionsRow; }
            set { _transBulkPositionsRow = value; }
        }
        public String Name
        {
            get { return _name; }
            set
            {
                // The row's DynamicName is updated only when SetValue returns true.
                if (SetValue(ref _name, value, () => Name))
                {
                    TransBulkPositionsRow.DynamicName = value;
                }
            }
        }
        public String Pos
        {
            get { return _pos; }
            set
            {
                if (SetValue<string>(ref _pos, value, () => Pos))
                {
                    // The position is kept as text and copied unchanged into the row's XPosition.
                    TransBulkPositionsRow.XPosition = value;
                }
            }
        }
        public Guid ScriptId
        {
            get { return _scriptId; }
            set
            {
                if (SetValue<Guid>(ref _scriptId, value, () => ScriptId))
                {
                    TransBulkPositionsRow.Id = value;
                }
            }
        }
    }
}
