/*
 * Named group of OLAPDTO items. The Children getter sorts the live list in place by ID and returns
 * an array copy for XML. ChildrenList is skipped by the serializer and exposes the list itself.
 */
using System;
using System.Collections;
using System.Xml.Serialization;


namespace GALDALOR.BRIX.OLAP
{
	public class OLAPCollection : IComparable
	{
		private string name = null;
		private ArrayList children = new ArrayList();

		public OLAPCollection()
		{
		}
		public OLAPCollection(string name)
		{
			this.name = name;
		}
		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}
		public OLAPDTO[] Children
		{
			get
			{
				children.Sort();
				return (OLAPDTO[])children.ToArray(typeof(OLAPDTO));
			}
			set{ children = new ArrayList(value); }
		}
		
		[XmlIgnore]
		public ArrayList ChildrenList
		{
			get{ return children; }
			set{ children = value; }
		}
		
		public virtual int CompareTo(object obj)
		{
			// The other object's name is compared to this one, reversed, so sorting collections
			// gives descending name order; non-collections compare as equal.
			if (obj is OLAPCollection)
				return (obj as OLAPCollection).Name.CompareTo(Name);
			else
				return 0;
		}

	}
}
