/*
 * Keeps an ordered list of PolyLine3D objects and applies transforms, bounds and sorting across
 * all of them, plus XML save and load. Each transform delegates to every polyline and changes its
 * points in place. The list holds references: the array and copy constructors, AddRange, Reverse
 * and Merge all reuse the same PolyLine3D and Point3D objects, so a change made through one is
 * seen through the others. The CollectionBase hooks accept only PolyLine3D or a direct subclass of
 * it.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	[Serializable()]
	public class PolyLine3DList : System.Collections.CollectionBase
	{
		double _miscX;
		public double MiscY;
		public double MiscZ;
		public string MiscA = "";

		public PolyLine3DList(Trigonometry.PolyLine3D[] list)
		{
			foreach(PolyLine3D pl in list)
			{
				Add(pl);
			}
		}

		/// <summary>
		/// Shallow copy: the new list holds the same PolyLine3D objects as list.
		/// </summary>
		public PolyLine3DList(PolyLine3DList list)
		{
			foreach(PolyLine3D pl in list)
			{
				Add(pl);
			}
		}

		public PolyLine3DList()
		{
			// constructor
		}

		public double MiscX
		{
			get{ return _miscX;}
			set { _miscX = value;}
		}

		public void RotateXAt(double ang, Point3D center)
		{
			foreach (PolyLine3D p in this)
			{
				p.RotateXAt(ang, center);
			}
		}

		public void RotateYAt(double ang, Point3D center)
		{
			foreach (PolyLine3D p in this)
			{
				p.RotateYAt(ang, center);
			}
		}

		public void RotateZAt(double ang, Point3D center)
		{
			foreach (PolyLine3D p in this)
			{
				p.RotateZAt(ang, center);
			}
		}

		public void Translate(double dx, double dy, double dz)
		{
			foreach (PolyLine3D p in this)
			{
				p.Translate(dx, dy, dz);
			}
		}

		public void Flip(Axis plane)
		{
			foreach (PolyLine3D p in this)
			{
				p.Flip(plane);
			}
		}
		
		/// <summary>
		/// Takes the lowest MinX over the polylines. An empty list returns Double.MaxValue, and an
		/// empty polyline contributes that same value, so it never lowers the result.
		/// </summary>
		public double MinX()
		{
			double result = Double.MaxValue;
			foreach(PolyLine3D pl in this.List)
			{
				double mx = pl.MinX();
				if (mx < result)
				{
					result = mx;
				}
			}
			return result;
		}

		public double MinY()
		{
			double result = Double.MaxValue;
			foreach(PolyLine3D pl in this.List)
			{
				double min = pl.MinY();
				if (min < result)
				{
					result = min;
				}
			}
			return result;
		}

		public double MinZ()
		{
			double result = Double.MaxValue;
			foreach(PolyLine3D pl in this.List)
			{
				double min = pl.MinZ();
				if (min < result)
				{
					result = min;
				}
			}
			return result;
		}

		/// <summary>
		/// Mirror of MinX: starts at Double.MinValue, which is what an empty list returns.
		/// </summary>
		public double MaxX()
		{
			double result = Double.MinValue;
			foreach(PolyLine3D pl in this.List)
			{
				double max = pl.MaxX();
				if (max > result)
				{
					result = max;
				}
			}
			return result;
		}

		public double MaxY()
		{
			double result = Double.MinValue;
			foreach(PolyLine3D pl in this.List)
			{
				double max = pl.MaxY();
				if (max > result)
				{
					result = max;
				}
			}
			return result;
		}

		public double MaxZ()
		{
			double result = Double.MinValue;
			foreach(PolyLine3D pl in this.List)
			{
				double max = pl.MaxZ();
				if (max > result)
				{
					result = max;
				}
			}
			return result;
		}

		/// <summary>
		/// Box centre over all polylines: lines spanning X 0..2 and X 8..10 give a centre X of 5.
		/// </summary>
		public Point3D Center()
		{
			return new Point3D((this.MaxX() + this.MinX())/2.0,
				(this.MaxY() + this.MinY())/2.0,
				(this.MaxZ() + this.MinZ())/2.0);
		}

		/// <summary>
		/// Concatenates points in list order with no joining or removal of duplicates. The result
		/// shares the Point3D objects, so transforming it also moves the points of the original
		/// polylines.
		/// </summary>
		public PolyLine3D Merge()
		{
			PolyLine3D result = new PolyLine3D();

			foreach(PolyLine3D pl in this.List)
			{
				foreach(Point3D pt in pl)
				{
					result.Add(pt);
				}
			}
			return result;
		}

		public PolyLine3DList Reverse()
		{
			// Creates a list with the polylines in reverse order
			PolyLine3DList result = new PolyLine3DList();

			for (int i = Count - 1; i >= 0; i--)
			{
				// Adds the same PolyLine3D references; only their order in the new list differs.
				result.Add(this[i]);
			}
			return result;
		}

		// Use the CompareTo member of PolyLine3D to sort on a given axe.
		public void Sort(Axis axis)
		{
			// With zero or one line there is nothing to reorder, and returning here also keeps
			// pll[0] from being read on an empty list.
			if (Count < 2)
				return;

			PolyLine3D[] pll = new PolyLine3D[Count];
			List.CopyTo(pll, 0);
			// SortOn is static on PolyLine3D, so setting it through the first element selects the
			// axis for every comparison. The value stays set afterwards for all other PolyLine3D
			// comparisons.
			pll[0].SortOn = axis;
			// Array.Sort calls PolyLine3D.CompareTo, ordering by each line's first point. The sort
			// is not stable, so lines with equal first coordinates may swap.
			Array.Sort(pll);

			// The inner list is rebuilt from the sorted array; adding through List runs the type
			// hooks again.
			List.Clear();
			
			foreach (PolyLine3D pl in pll)
			{
				List.Add(pl);
			}
		}





		#region generated

		public Trigonometry.PolyLine3D this[int index]
		{
			get{ return (Trigonometry.PolyLine3D)List[index]; }
			set{ List[index] = value; }
		}

		public void AddRange(Trigonometry.PolyLine3D[] list)
		{
			foreach(Trigonometry.PolyLine3D pl in list)
			{
				Add(pl);
			}
		}

		public void AddRange(Trigonometry.PolyLine3DList list)
		{
			foreach(Trigonometry.PolyLine3D pl in list)
			{
				Add(pl);
			}
		}

		public int Add(Trigonometry.PolyLine3D value)
		{
			return List.Add(value);
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, Trigonometry.PolyLine3D value)
		{
			List.Insert(index, value);
		}

		public void Remove(Trigonometry.PolyLine3D value)
		{
			List.Remove(value);
		}

		public bool Contains(Trigonometry.PolyLine3D value)
		{
			// If value is not of type PolyLine3D, this will return false.
			return List.Contains(value);
		}

		protected override void OnInsert(int index, object value)
		{
			// Same check as in PolyLine3D: the exact PolyLine3D type or one level of inheritance.
			if (value.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D") &&
				value.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D"))
				throw new ArgumentException("value must be of type PolyLine3D or be inherited from such.");
		}

		protected override void OnRemove(int index, object value)
		{
			if (value.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D") &&
				value.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D"))
				throw new ArgumentException("value must be of type PolyLine3D or be inherited from such.");
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (newValue.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D") &&
				newValue.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D"))
				throw new ArgumentException("newValue must be of type PolyLine3D or be inherited from such.");
		}

		protected override void OnValidate(object value)
		{
			if (value.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D") &&
				value.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3D"))
				throw new ArgumentException("value must be of type PolyLine3D or be inherited from such.");
		}
		#endregion


		public void WriteXML(string file)
		{
			// XmlSerializer handles this CollectionBase type as a collection and writes the items
			// reached through the int indexer.
			XmlSerializer serializer = new XmlSerializer(typeof(PolyLine3DList));
			TextWriter writer = new StreamWriter(file);
			serializer.Serialize(writer, this);
			writer.Close();
		}

		public static PolyLine3DList ReadXML(string file)
		{
			// Reads a file written by WriteXML; the serializer rebuilds the list through the
			// public Add.
			XmlSerializer serializer = new XmlSerializer(typeof(PolyLine3DList));
			TextReader reader = new StreamReader(file);
			PolyLine3DList pll;
			pll = (PolyLine3DList)serializer.Deserialize(reader);
			reader.Close();
			return pll;

		}
	}
}
