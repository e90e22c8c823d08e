/*
 * Builds the editable Y and Z section lists for a frame table and adds new section rows to its
 * data set. Assigning CsisFrameTable walks the data set's YSection and ZSection rows and wraps
 * each one in an entry bound to that row, so edits on an entry land in the data set. The add
 * methods pick the next free ID, create a zeroed row on the table's coordinate grid and bind a
 * fresh entry to it. CsisFrameTable must be set before VesselID or any add method is used, since
 * they all read through it.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.FrameTableDS;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
    public class YZGrid:PluginModelBase
    {
        private CsisFrameTable csisFrameTable;
        private RelationalList<YSectionEntry> ySections;
        private RelationalList<ZSectionEntry> zSections;

        public CsisFrameTable CsisFrameTable
        {
            get { return csisFrameTable; }
            set
            {
                csisFrameTable = value;
                PopulateYSections();
                PopulateZSections();
            }
        }

        public string VesselID
        {
            get { return csisFrameTable.VesselID; }
        }
        /// <summary>
        /// Created on first access, so population and callers share one list instance.
        /// </summary>
        public RelationalList<YSectionEntry> YSections
        {
            get { return ySections ?? (ySections = new RelationalList<YSectionEntry>(this, "YSections", true)); }
        }

        public RelationalList<ZSectionEntry> ZSections
        {
            get { return zSections ?? (zSections = new RelationalList<ZSectionEntry>(this, "ZSections", true)); }
        }

        private void PopulateYSections()
        {
            foreach (YSectionRow entry in csisFrameTable.DataSet.YSection.Rows)
            {
                var m = new YSectionEntry();
                m.SetSectionRow(entry);
                YSections.Add(m);
            }
        }

        private void PopulateZSections()
        {
            foreach (ZSectionRow entry in csisFrameTable.DataSet.ZSection.Rows)
            {
                var m = new ZSectionEntry();
                m.SetSectionRow(entry);
                ZSections.Add(m);
            }
        }

        /// <summary>
        /// Returns one more than the highest existing ID, or 1 when the list is empty. For IDs 3,
        /// 7, 5: 3 gives 4, 7 gives 8, and 5 is below 8, so the result is 8.
        /// </summary>
        private int FindNextYSectionId()
        {
            int id = 1;
            foreach (var ts in YSections)
            {
                if (ts.ID >= id)
                {
                    id = ts.ID + 1;
                }
            }
            return id;
        }

        private int FindNextZSectionId()
        {
            int id = 1;
            foreach (var ts in ZSections)
            {
                if (ts.ID >= id)
                {
                    id = ts.ID + 1;
                }
            }
            return id;
        }

        /// <summary>
        /// Position and both spacings start at zero. The new row is tied to the frame table's
        /// coordinate grid, and binding the entry to it copies those values into the entry.
        /// </summary>
        private void AddNewYSectionRow(YSectionEntry entry, int id)
        {
            var row = csisFrameTable.DataSet.YSection.AddYSectionRow(id, 0, 0,0,csisFrameTable.CoordinateGrid);
            entry.SetSectionRow(row);

        }

        private void AddNewZSectionRow(ZSectionEntry entry, int id)
        {
            var row = csisFrameTable.DataSet.ZSection.AddZSectionRow(id, 0, 0, 0, csisFrameTable.CoordinateGrid);
            entry.SetSectionRow(row);

        }

        /// <summary>
        /// The entry is returned as object, already backed by its new data set row. This method
        /// does not add it to YSections.
        /// </summary>
        public object AddNewYSectionEntry()
        {
            int id = FindNextYSectionId();

            var newEntry = new YSectionEntry();
            AddNewYSectionRow(newEntry, id);
            return newEntry;
        }

        public object AddNewZSectionEntry()
        {
            int id = FindNextZSectionId();

            var newEntry = new ZSectionEntry();
            AddNewZSectionRow(newEntry, id);
            return newEntry;
        }
    }

  
}
