/*
 * Holds the length, outer and inner dimension of one element. It marks itself dirty when a value
 * really changes and raises GeometryChanged after every write so an owner can react.
 */
using System;

namespace GALDALOR.ZALRELIO.GearFaceloadDistribution.Win
{
	[Serializable()]
	public class Geometry : ICloneable
	{
		/// <summary>
		/// Kept out of serialization along with _oid. It is set by Dirty only when a new value
		/// differs from the stored one.
		/// </summary>
		[NonSerialized()] private bool _isdirty;
		[NonSerialized()] private System.Guid _oid;
		private double _length;
		private double _outer;
		private double _inner;

		public bool IsDirty
		{
			get
			{
				return this._isdirty;
			}
			set
			{
				this._isdirty = value;
			}
		}
		public System.Guid Oid
		{
			get
			{
				return this._oid;
			}
			set
			{
				this._oid = value;
			}
		}

		/// <summary>
		/// Utilities.ObjectsDiffer compares two doubles with !=, so writing the same value leaves
		/// the flag as it was.
		/// </summary>
		private void Dirty(object o1, object o2)
		{
			if (Utilities.ObjectsDiffer(o1, o2)) _isdirty = true;
		}

		public event GeometryChangedHandler GeometryChanged;
		public delegate void GeometryChangedHandler(object sender, EventArgs e);
		protected virtual void OnGeometryChanged()
		{
			if (this.GeometryChanged != null)
			{
				this.GeometryChanged(this, new EventArgs());
			}
		}
		
		public Geometry(double length, double outer, double inner)
		{
			this._length = length;
			this._outer = outer;
			this._inner = inner;
			this._oid = System.Guid.NewGuid();
		}

		public double Length 
		{
			get 
			{ 
				return this._length; 
			}
			// The event fires even when the value is unchanged. It fires after the field is
			// stored, so handlers read the new value.
			set 
			{
				this.Dirty(_length, value);
				this._length = value;
				this.OnGeometryChanged();
			}
		}

		public double Outer 
		{
			get 
			{ 
				return this._outer; 
			}
			set 
			{
				this.Dirty(_outer, value);
				this._outer = value;
				this.OnGeometryChanged();
			}
		}

		public double Inner 
		{
			get 
			{ 
				return this._inner; 
			}
			set 
			{
				this.Dirty(_inner, value);
				this._inner = value;
				this.OnGeometryChanged();
			}
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
