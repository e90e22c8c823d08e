/*
 * Wraps one cross-section position row of the ship data set as a concept holding string values for
 * ship id, name, start and end position and script id. The values are cached in fields.
 * SetNewCrossSectionPositions loads them from a row, and each property setter writes a changed
 * value back into that same row.
 */
using System;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Xml.Serialization;

namespace  GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    [Serializable]
    public class CrossSectPositions : CompositeConcept
    {
        private ShipDataDS.CCrossSectPositionsRow _crossSectPositionsRow;
        private string _shipId;
        private string _name;
        private string _posStart;
        private string _posEnd;
        private string _scriptId;

        /// <summary>
        /// Constructors
        /// </summary>
        public CrossSectPositions()
        {
            ScriptableName = "CSPosition";
        }

        /// <summary>
        /// Fills only the cached fields. The row stays unset until SetNewCrossSectionPositions or
        /// the CrossSectPositionsRow setter supplies one, and the property setters need that row to
        /// write into.
        /// </summary>
        public CrossSectPositions(string mShipId, string mName, string mPosStart, string mPosEnd, string mScriptId)
        {
            _shipId = mShipId;
            _name = mName;
            _posStart = mPosStart;
            _posEnd = mPosEnd;
            _scriptId = mScriptId;
        }

        public void SetNewCrossSectionPositions(ShipDataDS.CCrossSectPositionsRow CrossSectionPosRow)
        {
            // This must come first, because the lines below read the column values through the
            // CrossSectPositionsRow property, which returns this field. Null columns become
            // string.Empty rather than null.
            _crossSectPositionsRow = CrossSectionPosRow;
            _shipId = CrossSectionPosRow.IsmShipIDNull() ? string.Empty : CrossSectPositionsRow.mShipID;
            _name = CrossSectionPosRow.IsmNameNull() ? string.Empty : CrossSectPositionsRow.mName;
            _posStart = CrossSectionPosRow.IsmPosStartNull() ? string.Empty : CrossSectPositionsRow.mPosStart;
            _posEnd = CrossSectionPosRow.IsmPosEndNull() ? string.Empty : CrossSectPositionsRow.mPosEnd;
            _scriptId = CrossSectionPosRow.IsmScriptIDNull() ? string.Empty : CrossSectPositionsRow.mScriptID;
        }

        public ShipDataDS.CCrossSectPositionsRow CrossSectPositionsRow
        {
            get { return _crossSectPositionsRow; }
            set { _crossSectPositionsRow = value; }
        }

        public string ShipId
        {
            get { return _shipId; }
            set
            {
                // The row column is written only when SetValue returns true, which keeps the
                // cached field and the row in step. The other four setters follow the same
                // pattern.
                if (SetValue(ref _shipId, value, () => ShipId))
                    _crossSectPositionsRow.mShipID = value;
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (SetValue(ref _name, value, () => Name))
                    _crossSectPositionsRow.mName = value;
            }
        }

        public string PosStart
        {
            get { return _posStart; }
            set
            {
                if (SetValue(ref _posStart, value, () => PosStart))
                    _crossSectPositionsRow.mPosStart = value;
            }
        }

        public string PosEnd
        {
            get { return _posEnd; }
            set
            {
                if (SetValue(ref _posEnd, value, () => PosEnd))
                    _crossSectPositionsRow.mPosEnd = value;
            }
        }

        public string ScriptId
        {
            get { return _scriptId; }
            set
            {
                if (SetValue(ref _scriptId, value, () => ScriptId))
                    _crossSectPositionsRow.mScriptID = value;
            }
        }
    }
}
