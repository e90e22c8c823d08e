/*
 * Security objects of mixed types are held in a BindingList that disables AddNew and finds items
 * by OID through a linear FindCore scan. Its insert and remove overrides only pass through to
 * BindingList.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.BRIX.Security
{
	internal class BRIXSecurityCollection : BindingList<BRIXSecurityObject>
	{
		#region Implementation
		internal BRIXSecurityCollection()
		{
			// With AllowNew false, bound UI cannot create entries through AddNew.
			AllowNew=false;
		}
		#endregion

		#region Public Methods

		public BRIXSecurityObject FindByOID(Guid oid)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = 
				System.ComponentModel.TypeDescriptor.GetProperties(typeof(BRIXSecurityObject));
			System.ComponentModel.PropertyDescriptor prop = properties.Find("OID", false);
			int index = ((IBindingList)this).Find(prop, oid);
			if (index < 0)
				return null;
			else
				return this[index];
		}
		#endregion

		#region Private Methods

		protected override void InsertItem(int index, BRIXSecurityObject item)
		{
			base.InsertItem (index, item);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem (index);
		}
		#endregion

		#region System.ComponentModel.BindingList Overrided methods

		protected override bool SupportsSearchingCore
		{
			get 
			{
				return true;
			}
		}

		/// <summary>
		/// An OID that is not present gives -1, which FindByOID turns into null.
		/// </summary>
		protected override int FindCore(PropertyDescriptor property, object key)
		{    
			for (int i = 0; i < this.Count; ++i)
			{
				if(property.GetValue(this.Items[i]).Equals(key)) 
					return i;
			}

			return -1;
		}

		#endregion
	}
}
