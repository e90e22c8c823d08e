/*
 * Node of a member tree with identity fields, a Level depth, a back link to its parent and a list
 * of children. Children sorts that list in place by ID and returns a copy for XML. ChildrenList
 * gives direct access for building the tree.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.OLAP
{
	public class OLAPDTO : IComparable
	{
		private string oid = null;
		private string id = null;
		private string name = null;
		private int level;
		
		public OLAPDTO()
		{
		}

		public string Oid
		{
			get { return oid; }
			set{ oid = value; }
		}

		public string ID
		{
			get{ return id; }
			set{ id = value; }
		}
		
		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}
		
		public int Level
		{
			get{ return level; }
			set{ level = value; }
		}
		
		/// <summary>
		/// Kept out of XML so the serializer never follows a child back up to its parent.
		/// </summary>
		[XmlIgnore]
		public OLAPDTO Parent
		{
			get{ return parent; }
			set{ parent = value; }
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
	
		int IComparable.CompareTo(object obj)
		{
			// Sorting orders nodes by ascending ID; a null ID on this node throws.
			if (obj is OLAPDTO)
				return ID.CompareTo((obj as OLAPDTO).ID);
			else
				return 0;
		}

		public override string ToString()
		{
			return ID;
		}

		private ArrayList children = new ArrayList();
		private OLAPDTO parent = null;

	}
}
