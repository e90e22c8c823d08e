using System;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Models
{
    /// <summary>
    /// The heavy unit (point) loads as the load editor's grid shows them: one row a load object that a
    /// point load ties to a loading condition, with the object's mass and centre of gravity, its footprint
    /// (the load object's name) and its acceleration (the load object's assembly id).
    /// </summary>
    public class PointLoadsProxy : DataTable
    {
        public PointLoadsProxy()
        {
            Columns.Add("CLoadCondition_Id", typeof(int));
            Columns.Add("LoadObject_Id", typeof(int));
            Columns.Add("mName", typeof(string));
            Columns.Add("mFootPrint", typeof(string));
            Columns.Add("mAcceleration", typeof(string));
            Columns.Add("mMass", typeof(double));
            Columns.Add("mXcog", typeof(double));
            Columns.Add("mYcog", typeof(double));
            Columns.Add("mZcog", typeof(double));
        }

        public PointLoadsProxy(CompAndLoadsDS.CLoadObjectDataTable loadObjects) : this()
        {
            foreach (CompAndLoadsDS.CLoadObject loadObject in loadObjects)
                if (loadObject.RowState != DataRowState.Deleted && loadObject.RowState != DataRowState.Detached)
                    AddNewLoadObjectRow(loadObject);
            AcceptChanges();
        }

        protected override Type GetRowType() => typeof(PointLoadProxy);

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PointLoadProxy(builder);

        /// <summary>Adds the row of a load object; an object that no point load ties to a loading condition gets none.</summary>
        public PointLoadProxy AddNewLoadObjectRow(CompAndLoadsDS.CLoadObject loadObject)
        {
            CompAndLoadsDS.CPointLoad pointLoad = loadObject.GetCPointRows().SelectMany(p => p.GetCPointLoadRows())
                .FirstOrDefault(pl => !pl.IsCLoadCondition_IdNull());
            if (pointLoad == null)
                return null;
            var row = (PointLoadProxy)NewRow();
            row.CLoadCondition_Id = pointLoad.CLoadCondition_Id;
            row.LoadObject = loadObject;
            row.LoadObject_Id = loadObject.CLoadObject_Id;
            row.mFootPrint = loadObject.IsmNameNull() ? "<none>" : loadObject.mName;
            row.mName = row.mFootPrint;
            if (!loadObject.IsmAssemblyIdNull())
                row.mAcceleration = loadObject.mAssemblyId;
            if (!loadObject.IsmMassNull())
                row.mMass = loadObject.mMass;
            if (!loadObject.IsmXcogNull())
                row.mXcog = loadObject.mXcog;
            if (!loadObject.IsmYcogNull())
                row.mYcog = loadObject.mYcog;
            if (!loadObject.IsmZcogNull())
                row.mZcog = loadObject.mZcog;
            Rows.Add(row);
            return row;
        }
    }

    /// <summary>A heavy unit load of the grid (see PointLoadsProxy); LoadObject is the load object it shows.</summary>
    public class PointLoadProxy : DataRow
    {
        protected internal PointLoadProxy(DataRowBuilder builder) : base(builder)
        {
        }

        public CompAndLoadsDS.CLoadObject LoadObject { get; set; }

        public int CLoadCondition_Id { get => (int)this["CLoadCondition_Id"]; set => this["CLoadCondition_Id"] = value; }
        public int LoadObject_Id { get => (int)this["LoadObject_Id"]; set => this["LoadObject_Id"] = value; }
        public string mName { get => this["mName"] as string; set => this["mName"] = value; }
        public string mFootPrint { get => this["mFootPrint"] as string; set => this["mFootPrint"] = value; }
        public string mAcceleration { get => this["mAcceleration"] as string; set => this["mAcceleration"] = value; }
        public double mMass { get => this["mMass"] is double d ? d : 0.0; set => this["mMass"] = value; }
        public double mXcog { get => this["mXcog"] is double d ? d : 0.0; set => this["mXcog"] = value; }
        public double mYcog { get => this["mYcog"] is double d ? d : 0.0; set => this["mYcog"] = value; }
        public double mZcog { get => this["mZcog"] is double d ? d : 0.0; set => this["mZcog"] = value; }
    }
}
