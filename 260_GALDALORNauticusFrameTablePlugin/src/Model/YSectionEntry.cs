/*
 * Wraps one row of the frame table data set's Y-section table as a model object. It keeps local
 * copies of the row's ID, Y position and two spacings, and every setter writes its value straight
 * through to the row. SetSectionRow binds the row and copies its values in, so it must run before
 * any setter is used. The file also declares PosType, four position choices each labelled by a
 * Description attribute.
 */
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using static GALDALOR.Nauticus.Hull.CsisModel.FrameTableDS;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
    public class YSectionEntry : PluginModelBase
    {
        private int id;
        private double pos;
        private double spacingMajor;
        private double spacingMinor;

        public YSectionRow YSectionRow { get { return ySectionRow; } }
        private YSectionRow ySectionRow;

        /// <summary>
        /// The row is stored first because each property setter below writes to the bound row.
        /// Without it they would write to the previous row or fail on null. The values read from
        /// the row are then written back to it unchanged.
        /// </summary>
        public void SetSectionRow(YSectionRow ySectionRow)
        {
            this.ySectionRow = ySectionRow;
            ID = ySectionRow.mID;
            Pos = ySectionRow.mYPos;
            SpacingMajor = ySectionRow.mSpacingMajor;
            SpacingMinor = ySectionRow.mSpacingMinor;
        }
        public int ID
        {
            get { return id; }
            set
            {
                ySectionRow.mID = value;
                id = value;
            }
        }

        public double Pos
        {
            get { return pos; }
            set
            {
                ySectionRow.mYPos = value;
                SetValue(ref pos, value);
            }
        }

        public double SpacingMajor
        {
            get { return spacingMajor; }
            set
            {
                ySectionRow.mSpacingMajor = value;
                SetValue(ref spacingMajor, value);
            }
        }

        public double SpacingMinor
        {
            get { return spacingMinor; }
            set
            {
                ySectionRow.mSpacingMinor = value;
                SetValue(ref spacingMinor, value);
            }
        }
        protected override string GetVariableName()
        {
            return null;
        }


    }

    /// <summary>
    /// Four choices, each carrying a Description attribute whose text labels that value.
    /// </summary>
    public enum PosType
    {
        [Description("Aft of AP")]
        AftAp,
        [Description("Fwd. of AP")]
        FwdAp,
        [Description("Aft of FP")]
        AftFp,
        [Description("Fwd. of FP")]
        FwdFp
    }
}
