/*
 * Groups seven Geometry elements and adds mesh selection, bend and other diameters and a
 * direction, re-raising every element change as ObjectGeometryChanged. Dbend1 and Dbend2 are
 * copied into the Outer of the elements picked by FirstMesh and SecondMesh unless the matching
 * ManualBend flag is set. The mesh, Dbend and ManualBend setters each redo that copy. The object
 * counts as dirty when its own flag or any element's flag is set. Clone gives the copy its own
 * element objects.
 */
using System;

namespace GALDALOR.ZALRELIO.GearFaceloadDistribution.Win
{
	[Serializable()]
	public class ObjectGeometry : ICloneable
	{
		/// <summary>
		/// The array is fixed at seven entries, all filled by the constructor; NumberOfElements
		/// does not resize it.
		/// </summary>
		private Geometry[] _geometry = new Geometry[7];
		[NonSerialized()] private bool _isdirty;
		public bool IsDirty
		{
			get
			{
				// This returns true as soon as any element is dirty, even when the object's own
				// flag is false.
				foreach (Geometry g in this._geometry)
				{
					if (g.IsDirty) return true;
				}
				return this._isdirty;
			}
			// Writing passes the value to every element, so assigning false clears all eight
			// flags.
			set
			{
				this._isdirty = value;
				foreach (Geometry g in this._geometry)
				{
					g.IsDirty = value;
				}
			}
		}
		private void Dirty(object o1, object o2)
		{
			if (Utilities.ObjectsDiffer(o1, o2)) _isdirty = true;
		}

		public event ObjectGeometryChangedHandler ObjectGeometryChanged;
		public delegate void ObjectGeometryChangedHandler(object sender, EventArgs e);
		protected virtual void OnObjectGeometryChanged()
		{
			if (this.ObjectGeometryChanged != null)
			{
				this.ObjectGeometryChanged(this, new EventArgs());
			}
		}
		public ObjectGeometry()
		{
			for (int i = 0; i < 7; i++)
			{
				this._geometry[i] = new Geometry(0, 0, 0);
				// Each element write, even one that keeps the same value, re-raises
				// ObjectGeometryChanged.
				this._geometry[i].GeometryChanged += new Geometry.GeometryChangedHandler(ObjectGeometry_GeometryChanged);
			}
		}

		private void ObjectGeometry_GeometryChanged(object sender, EventArgs e)
		{
			this.OnObjectGeometryChanged();
		}
		
		private int _NumberOfElements = 7;
		private Mesh _FirstMesh = Mesh.Third;
		/// <summary>
		/// This starts at the enum's zero value, and the != 0 checks below skip writing Dbend2
		/// while no second mesh is set.
		/// </summary>
		private Mesh _SecondMesh;
		private GALDALOR.ZALRELIO.GearFaceloadDistribution.Win.Direction _TIE;
		private double _Dtors1;
		private double _Dtors2;
		private double _Dbend1;
		private double _Dbend2;
		private bool _ManualBend1;
		private bool _ManualBend2;
		public int NumberOfElements 
		{
			get 
			{ 
				return this._NumberOfElements; 
			}
			set 
			{
				this.Dirty(_NumberOfElements, value);
				this._NumberOfElements = value;	
			}
		}

		public Mesh FirstMesh 
		{
			get 
			{ 
				return this._FirstMesh; 
			}
			set 
			{
				this.Dirty(_FirstMesh, value);
				this._FirstMesh = value;
				// Ensure that the two elements are different
				if (_SecondMesh == _FirstMesh) 
				{
					// For example, if SecondMesh is Third and FirstMesh is set to Third,
					// SecondMesh moves to Fifth. This reassignment does not pass through Dirty.
					_SecondMesh = (_FirstMesh == Mesh.Third ? Mesh.Fifth : Mesh.Third);
				}
				if (!_ManualBend1) 
				{
					// The mesh value minus one is used as the element index, matching ManualBend1,
					// which writes Third to index 2 and Fifth to index 4.
					this._geometry[((int)this._FirstMesh - 1)].Outer = _Dbend1;
				}
				if (!_ManualBend2 && this._SecondMesh != 0) 
				{
					this._geometry[((int)this._SecondMesh - 1)].Outer = _Dbend2;
				}
			}
		}

		public Mesh SecondMesh 
		{
			get 
			{ 
				return this._SecondMesh; 
			}
			set 
			{
				this.Dirty(_SecondMesh, value);
				this._SecondMesh = value;
				// Ensure that the two elements are different
				if (_FirstMesh == _SecondMesh) 
				{
					_FirstMesh = (_SecondMesh == Mesh.Third ? Mesh.Fifth : Mesh.Third);
				}
				if (!_ManualBend1) 
				{
					this._geometry[((int)this._FirstMesh - 1)].Outer = _Dbend1;
				}
				if (!_ManualBend2 && this._SecondMesh != 0) 
				{
					this._geometry[((int)this._SecondMesh - 1)].Outer = _Dbend2;
				}
			}
		}

		public GALDALOR.ZALRELIO.GearFaceloadDistribution.Win.Direction TIE 
		{
			get 
			{ 
				return this._TIE; 
			}
			set 
			{
				this.Dirty(_TIE, value);
				this._TIE = value;
			}
		}

		public double Dtors1 
		{
			get 
			{ 
				return this._Dtors1; 
			}
			set 
			{
				// This value is stored only; it does not pass through Dirty and raises no event.
				this._Dtors1 = value;	
			}
		}

		public double Dtors2 
		{
			get 
			{ 
				return this._Dtors2; 
			}
			set 
			{
				this._Dtors2 = value;	
			}
		}

		public double Dbend1 
		{
			get { return _Dbend1; }
			set 
			{ 
				// This is not passed to Dirty; the object becomes dirty only through the element
				// whose Outer changes.
				this._Dbend1 = value; 
				// Only write the outer diameter if manual bend diameters are disabled
				if (!_ManualBend1) 
				{
					this._geometry[((int)this._FirstMesh - 1)].Outer = _Dbend1;
				}
			}
		}

		public double Dbend2 
		{
			get { return _Dbend2; }
			set 
			{ 
				this._Dbend2 = value; 
				// Only write the outer diameter if manual bend diameters are disabled
				if (!_ManualBend2 && this._SecondMesh != 0) 
				{
					this._geometry[((int)this._SecondMesh - 1)].Outer = _Dbend2;
				}
			}
		}

		public bool ManualBend1 
		{
			get 
			{ 
				return this._ManualBend1; 
			}
			set 
			{
				this.Dirty(_ManualBend1, value);
				this._ManualBend1 = value;
				// Update the bend diameters for the first mesh
				if (!_ManualBend1) 
				{
					if (_FirstMesh == Mesh.Third) 
					{
						_geometry[2].Outer = _Dbend1;
					} 
					else if (_FirstMesh == Mesh.Fifth) 
					{
						_geometry[4].Outer = _Dbend1;
					}
				}
				// Update the bend diameters for the second mesh
				if (!_ManualBend2) 
				{
					if (_SecondMesh == Mesh.Third) 
					{
						_geometry[2].Outer = _Dbend2;
					} 
					else if (_SecondMesh == Mesh.Fifth) 
					{
						_geometry[4].Outer = _Dbend2;
					}
				}
			}
		}
		
		public bool ManualBend2 
		{
			get 
			{ 
				return this._ManualBend2; 
			}
			set 
			{
				this.Dirty(_ManualBend2, value);
				this._ManualBend2 = value;
				// Update the bend diameters for the second mesh
				if (!_ManualBend2) 
				{
					if (this._SecondMesh == Mesh.Third) 
					{
						_geometry[2].Outer = _Dbend2;
					} 
					else if (this._SecondMesh == Mesh.Fifth) 
					{
						_geometry[4].Outer = _Dbend2;
					}
				}
				// Update the bend diameters for the first mesh
				if (!_ManualBend1) 
				{
					if (_FirstMesh == Mesh.Third) 
					{
						_geometry[2].Outer = _Dbend1;
					} 
					else if (_FirstMesh == Mesh.Fifth) 
					{
						_geometry[4].Outer = _Dbend1;
					}
				}
			}
		}

		public Geometry[] Geometry
		{
			get { return _geometry; }
		}	

		public double ShaftLength 
		{
			
			get 
			{ 
				double eta1 = 0.0;
				foreach (Geometry g in _geometry) 
				{
					// This sums all seven element lengths; for example, 40 and 60 with the rest at
					// 0 gives 100.
					eta1 += g.Length;
				}
				return eta1;
			}

			
		}

		public object Clone() 
		{
			// MemberwiseClone alone would leave the copy sharing the source's array, so
			// CloneGeometry replaces it with a clone of each element.
			ObjectGeometry retval = (ObjectGeometry)MemberwiseClone();
			retval.CloneGeometry(this);
			return retval;
		}
		private void CloneGeometry(ObjectGeometry src) 
		{
			this._geometry = new Geometry[src.Geometry.Length];
			for (int i = 0; i < src.Geometry.Length; i++) 
			{
				this._geometry[i] = (Geometry)src.Geometry[i].Clone();
			}
		}
	}
}
