/*
 * Extends the Attachment wrapper with drawing details. The name is the attachment's file name
 * without its extension. Number, revision and orientation are packed as three ';'-separated slots
 * in the attachment's Description. Each getter parses Description afresh through the nested
 * Details class, and each setter parses it, changes one slot and saves the whole string, leaving
 * the other slots unchanged.
 */
using System;
using System.IO;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    //! Basically an attachment
    public class Drawing: Attachment
    {
        public Drawing(GALDALOR.BRIX.BRUM.Attachment drawing)
            : base(drawing)
        {
        }

        public string DrawingName
        {
            get
            {
                if (_attachment == null)
                    return "";
                return Path.GetFileNameWithoutExtension(_attachment.FileName);
            }
            set
            {
                if (_attachment != null)
                {
                    // Renaming keeps the current extension: "plan.dwg" renamed to "section"
                    // becomes "section.dwg".
                    _attachment.FileName = value + Path.GetExtension(_attachment.FileName);
                }
            }
        }

        //! Can be 'normal' or (fore-/aft)-'shortened'
        public DrawingOrientation DrawingOrientation
        {
            get
            {
                Details d = new Details(_attachment);
                return d.DrawingOrientation;
            }
            set
            {
                Details d = new Details(_attachment);
                d.DrawingOrientation = value;
                d.Save();
            }
        }

        public string DrawingNumber
        {
            get
            {
                Details d = new Details(_attachment);
                return d.DrawingNumber;
            }
            set
            {
                Details d = new Details(_attachment);
                d.DrawingNumber = value;
                d.Save();
            }
        }

        public string DrawingRevision
        {
            get
            {
                Details d = new Details(_attachment);
                return d.DrawingRevision;
            }
            set
            {
                Details d = new Details(_attachment);
                d.DrawingRevision = value;
                d.Save();
            }
        }

        class Details : DetailsBase
        {
            GALDALOR.BRIX.BRUM.Attachment _drawing;
            public string DrawingNumber { get { return GetString(0); } set { SetString(0, value); } }
            public String DrawingRevision { get { return GetString(1); } set { SetString(1, value); } }
            public DrawingOrientation DrawingOrientation
            {
                get
                {
                    // An empty slot reads as Normal. Otherwise the slot holds the enum's integer
                    // value, which int.Parse converts back and which throws on text that is not a
                    // number.
                    DrawingOrientation ro = DrawingOrientation.Normal;
                    String ort = GetString(2);
                    if (ort != "")
                        ro = (DrawingOrientation)int.Parse(ort);
                    return ro;
                }
                set { SetString(2, ((int)value).ToString()); }
            }

            public Details(GALDALOR.BRIX.BRUM.Attachment draw)
            {
                _drawing = draw;
                // With three fixed slots, a shorter Description is padded with empty slots, and
                // any extra segments are dropped when Save writes back.
                SetItemCount(3);
                SetData(_drawing.Description);
            }

            public void Save()
            {
                _drawing.Description = GetData();
            }
        }
    }
}
