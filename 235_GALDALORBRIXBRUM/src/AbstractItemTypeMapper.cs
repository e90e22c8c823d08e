/*
 * Maps item types to rows of the item-type table and looks them up by name. Find searches three
 * places in order. First it checks objects registered as new in the unit of work, then rows
 * already in the dataset. If the holder is not yet filled, it fills the holder with the name and
 * searches the dataset again. Save stores "Name;Code" in mName when a code exists, and DoLoad
 * strips that suffix off again, so the two formats have to change together. Every saved row also
 * gets this mapper's TypeCode.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public abstract class AbstractItemTypeMapper : Mapper
    {
        public AbstractItemTypeMapper(PmodKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }

        private PmodKnownledgeDataSetHolder PmodKnownledgeDataSetHolder
        {
            get { return (PmodKnownledgeDataSetHolder)DataSetHolder; }
        }

        protected override DataTable Table
        {
            get { return PmodKnownledgeDataSetHolder.PmodKnownledgeData.CItemTypeTable; }
        }

        private ItemType FindInNewObjects(string name)
        {
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            // This uses string.Compare with default arguments, which is case-sensitive and
            // culture-aware. The first match in the map's enumeration order is returned.
            foreach (BusinessObject bo in newObjects.Values)
            {
                ItemType itemType = bo as ItemType;
                if (itemType != null && string.Compare(itemType.Name, name) == 0)
                    return itemType;
            }
            return null;
        }

        private ItemType FindInDataSet()
        {
            string filter = string.Format("mTypeCode LIKE '{0}%'", TypeCode);
            DataRow[] rows = Table.Select(filter);
            foreach (DataRow row in rows)
            {
                Find((Guid)row["C_OID"]);
            }
            return null;
        }

        private ItemType FindInDataSet(string name)
        {
            // Quotes are doubled for the filter syntax. The name matches exactly or followed by ";",
            // because Save stores "Name;Code" in mName. Of several matches, the first row wins.
            string filter = string.Format("mName = '{0}' OR mName LIKE '{0};%'", name == null ? null : name.Replace("'", "''"));
            DataRow[] rows = Table.Select(filter);
            if (rows.Length != 0)
                return (ItemType)Find(rows[0]);
            return null;
        }

        /// <summary>
        /// Example: for Find("Pump"), a new unsaved ItemType named "Pump" wins over any row. Next,
        /// a row with mName "Pump;P1" matches. Once the holder is Filled, a miss returns null
        /// without querying again.
        /// </summary>
        public ItemType Find(string name)
        {
            ItemType itemType = FindInNewObjects(name);
            if (itemType != null)
                return itemType;

            itemType = FindInDataSet(name);
            if (itemType != null)
                return itemType;

            if (!PmodKnownledgeDataSetHolder.Filled)
            {
                // The name is passed as the fill argument, so only the matching types are fetched.
                PmodKnownledgeDataSetHolder.Fill(name);
            }
            return FindInDataSet(name);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            PmodKnownledgeData.CItemType itemTypeRow = (PmodKnownledgeData.CItemType)row;
            ItemType itemType = (ItemType)obj;
            itemType.Code = itemTypeRow.mCode;
            string suffix = ";" + itemType.Code;
            // Example: mName "Pump;P1" with Code "P1" gives Name "Pump". With Code "P2", or with a
            // null Code, the whole "Pump;P1" is kept.
            itemType.Name = itemType.Code != null && itemTypeRow.mName != null && itemTypeRow.mName.EndsWith(suffix, StringComparison.Ordinal)
                ? itemTypeRow.mName.Substring(0, itemTypeRow.mName.Length - suffix.Length)
                : itemTypeRow.mName;
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            ItemType itemType = (ItemType)obj;
            PmodKnownledgeData.CItemType itemTypeRow = (PmodKnownledgeData.CItemType)row;
            // Example: Name "Pump" with Code "P1" stores "Pump;P1"; a null Code stores just
            // "Pump".
            itemTypeRow.mName = itemType.Code != null ? itemType.Name + ";" + itemType.Code : itemType.Name;
            itemTypeRow.mTypeCode = TypeCode;
        }

        /// <summary>
        /// This makes the same holder call that Find uses, but it ignores the Filled flag.
        /// </summary>
        public void Fill(string type)
        {
            PmodKnownledgeDataSetHolder.Fill(type);
        }
    }
}
