/*
 * Wraps one CTugContactZones row as a scriptable zone whose Xaft, Xfwd, Zmin and Zmax properties
 * read and write the row's expression columns. Writing a property puts the text into the row,
 * where TugContactData's ColumnChanging handler, when attached, evaluates it. The SetXxxProperty
 * methods work the other way: they only raise a change notification once the table is accepting a
 * value. Attaching and detaching the zone restore or delete its row.
 */
using GALDALOR.Nauticus.Hull.CsisModel;


namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.ModelCore;
    using System.Data;

    public class TugContactZone : CompositeConcept
	{
        /// <summary>
        /// The row this zone mirrors; the getters read it directly, so the zone holds no copy of
        /// the values.
        /// </summary>
        internal ShipDataDS.CTugContactZonesRow CsisRow { get; set; }

        public TugContactZone(ShipDataDS.CTugContactZonesRow row)
        {
            CsisRow = row;
            Init();
        }

        private void Init()
        {
            // For example, a row with mId 4 gives the scriptable name TugZone4.
            this.ScriptableName = "TugZone" + CsisRow.mId.ToString();
        }

        internal void SetXaftProperty(string oldval, string newval)
        {
            string oldaft = oldval;
            // Because of the local copy, SetValue only notifies about the change. The row isn't
            // written here, because this method is called while the row's own column change is in
            // progress.
            this.SetValue(ref oldaft, newval, "Xaft");
        }

        internal void SetXfwdProperty(string oldval, string newval)
        {
            string oldfwd = oldval;
            this.SetValue(ref oldfwd, newval, "Xfwd");
        }

        internal void SetZminProperty(string oldval, string newval)
        {
            string old = oldval;
            this.SetValue(ref old, newval, "Zmin");
        }

       internal void SetZmaxProperty(string oldval, string newval)
        {
            string old = oldval;
            this.SetValue(ref old, newval, "Zmax");
        }

        public string Xaft
        {
            get
            {
                // A null column reads as an empty string.
                if (!CsisRow.IsmXaftExpressionNull())
                {
                    return CsisRow.mXaftExpression;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                string oldaft = this.Xaft;
                // The value written to the row is the local passed by ref to SetValue. Nothing is
                // written when SetValue returns false.
                if (this.SetValue(ref oldaft, value, "Xaft"))
                {
                    CsisRow.BeginEdit();
                    CsisRow.mXaftExpression = oldaft;
                    CsisRow.EndEdit();
                }
            }
        }

        public string Xfwd
        {
            get
            {
                if (!CsisRow.IsmXfwdExpressionNull())
                {
                    return CsisRow.mXfwdExpression;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                string oldfwd = this.Xfwd;
                if (this.SetValue(ref oldfwd, value, "Xfwd"))
                {
                    CsisRow.BeginEdit();
                    CsisRow.mXfwdExpression = oldfwd;
                    CsisRow.EndEdit();
                }
            }
        }

        public string Zmin
        {
            get
            {
                if (!CsisRow.IsmZminExpressionNull())
                {
                    return CsisRow.mZminExpression;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                string old = this.Zmin;
                if (this.SetValue(ref old, value, "Zmin"))
                {
                    CsisRow.BeginEdit();
                    CsisRow.mZminExpression = old;
                    CsisRow.EndEdit();
                }
            }
        }

        public string Zmax
        {
            get
            {
                if (!CsisRow.IsmZmaxExpressionNull())
                {
                    return CsisRow.mZmaxExpression;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                string old = this.Zmax;
                if (this.SetValue(ref old, value, "Zmax"))
                {
                    CsisRow.BeginEdit();
                    CsisRow.mZmaxExpression = old;
                    CsisRow.EndEdit();
                }
            }
        }

        protected override void OnAttached()
        {
            // RejectChanges brings a row marked Deleted back to its state at the last
            // AcceptChanges, so reattaching the zone restores its data.
            if (CsisRow.RowState == DataRowState.Deleted)
            {
                CsisRow.RejectChanges();
            }

            base.OnAttached();
        }

        protected override void OnDetached()
        {
            // The row is deleted only if it isn't already marked Deleted, as it is when the
            // deletion started in the table itself.
            if (CsisRow.RowState != DataRowState.Deleted)
            {
                CsisRow.Delete();
            }

            base.OnDetached();
        }
    }
}
