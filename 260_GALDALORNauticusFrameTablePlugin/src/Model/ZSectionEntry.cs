/*
 * Z-axis counterpart of the Y-section entry. It wraps one ZSection row, keeps local copies of the
 * ID, Z position and two spacings, and writes each setter's value through to the row.
 * SetSectionRow must run first, because every setter dereferences the bound row.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using static GALDALOR.Nauticus.Hull.CsisModel.FrameTableDS;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
    public class ZSectionEntry : PluginModelBase
    {
        private int id;
        private double pos;
        private double spacingMajor;
        private double spacingMinor;
        /// <summary>
        /// Data set row backing this entry; null until SetSectionRow is called.
        /// </summary>
        private ZSectionRow zSectionRow;

        public ZSectionRow ZSectionRow { get { return zSectionRow; } }

        public int ID
        {
            get { return id; }
            set
            {
                zSectionRow.mID = value;
                id = value;
            }
        }

        public double Pos
        {
            get { return pos; }
            set
            {
                zSectionRow.mZPos = value;
                SetValue(ref pos, value, "Pos");
            }
        }

        public double SpacingMajor
        {
            get { return spacingMajor; }
            set
            {
                zSectionRow.mSpacingMajor = value;
                SetValue(ref spacingMajor, value);
            }
        }

        public double SpacingMinor
        {
            get { return spacingMinor; }
            set
            {
                zSectionRow.mSpacingMinor = value;
                SetValue(ref spacingMinor, value);
            }
        }

        /// <summary>
        /// The row is assigned before the setters run so that each one writes into this row. The
        /// values are read from the row and then written back to it unchanged.
        /// </summary>
        public void SetSectionRow(ZSectionRow zSectionRow)
        {
            this.zSectionRow = zSectionRow;
            ID = zSectionRow.mID;
            Pos = zSectionRow.mZPos;
            SpacingMajor = zSectionRow.mSpacingMajor;
            SpacingMinor = zSectionRow.mSpacingMinor;
        }
        protected override string GetVariableName()
        {
            return null;
        }

    }
}
