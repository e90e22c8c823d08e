/*
 * Splits a function's parts into nested spaces and compartments and numbers them. The public
 * constructor wraps each part of the requested type in a Compartment, and Calculate groups those
 * compartments along the plane dimension and then each group along the line dimension. Grouping
 * repeatedly takes the compartment that starts lowest, gathers compatible compartments into a new
 * Space and removes them until none remain. GenerateNumbering hands out numbers from the
 * compartment count down to 1, type by type, flipping a shared invert flag after each numbered
 * compartment.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
	public class Space : AbstractSpace
	{
		ArrayList subspaces = new ArrayList();
		/// <summary>
		/// Maps a height key to a type name; the public constructor keys by MaxZ and the protected
		/// one by -MaxZ, and GenerateNumbering walks the types in key order.
		/// </summary>
		SortedList typelist = new SortedList();
		string spacetype = "";

		public Space(Function function, DimensionSequence sequence, string type, bool calculate): base(function.BoundingBox, sequence)
		{
			spacetype = function.Type.Name;
			foreach(Function sub in function.Parts.Data.Values)
			{
				if(sub.Type.IsType(type))
				{
					subspaces.Add(new Compartment(sub, sequence));
					// A type is recorded only the first time it appears and only if its height key
					// is free, which also keeps SortedList.Add from throwing on a duplicate key.
					if(!typelist.ContainsValue(sub.Type.Name) && !typelist.ContainsKey(sub.BoundingBox.MaxZ))
						typelist.Add(sub.BoundingBox.MaxZ, sub.Type.Name);
				}
			}
			if(calculate)
				Calculate(); 
		}

		public Space(Function function, string type, bool calculate): this(function, new DimensionSequence(Dimension.Z, Dimension.Y, Dimension.X), type, calculate){}

		protected Space(ArrayList subspaces, DimensionSequence sequence):base(sequence)
		{
			// The box grows to cover every compartment's extents; each entry must be a
			// Compartment, or the typed foreach throws.
			this.box = new BoundingBox();
			foreach(Compartment sub in subspaces)
			{
				if(this.box.MaxX < sub.Box.MaxX)
					this.box.MaxX = sub.Box.MaxX;
				if(this.box.MaxY < sub.Box.MaxY)
					this.box.MaxY = sub.Box.MaxY;
				if(this.box.MaxZ < sub.Box.MaxZ)
					this.box.MaxZ = sub.Box.MaxZ;
				if(this.box.MinX > sub.Box.MinX)
					this.box.MinX = sub.Box.MinX;
				if(this.box.MinY > sub.Box.MinY)
					this.box.MinY = sub.Box.MinY;
				if(this.box.MinZ > sub.Box.MinZ)
					this.box.MinZ = sub.Box.MinZ;
				if(!typelist.ContainsValue(sub.Function.Type.Name) && !typelist.ContainsKey(-sub.Box.MaxZ))
					typelist.Add(-sub.Box.MaxZ, sub.Function.Type.Name);
			}
			this.subspaces = subspaces;
		}

		public ArrayList SubSpaces
		{
			get
			{
				return this.subspaces;
			}
			set
			{
				this.subspaces = value;
			}
		}

		public override bool HasType(string type)
		{
			foreach(string typestring in typelist.Values)
			{
				if(typestring == type)
					return true;
			}
			return false;
		}

		public void Calculate()
		{
			// Expects subspaces to still hold Compartments: the first pass replaces them with
			// grouped Spaces, and the second regroups each Space's compartments along the line
			// dimension.
			this.subspaces = this.FindSubsets(this, this.Sequence.PlaneDimension);
			foreach(Space space in this.subspaces)
				space.SubSpaces = this.FindSubsets(space, this.Sequence.LineDimension);
		}

		private ArrayList FindSubsets(Space compartment, Dimension dimension)
		{
			// Works on the space's own list, not a copy: GetBaseSubCompartment removes every
			// grouped compartment from it, which is what ends the loop.
			ArrayList compartmentlist = compartment.subspaces;

			ArrayList basecompartmentlist = new ArrayList();
			while(compartmentlist.Count > 0)
			{
				Compartment minimalarea = (Compartment)compartmentlist[0];
				float minimalvalue = minimalarea.MinPoint.GetValue(dimension);
				foreach(Compartment current in compartmentlist)
				{
					// A compartment starting more than 0.1 lower wins; within 0.01 of the current
					// start, the one ending earlier wins. Example: starts 0 and 0.005 with ends 10
					// and 5 pick the second.
					if(current.MinPoint.GetValue(dimension) - minimalvalue < -0.1)
					{
						minimalarea = current;
						minimalvalue = minimalarea.MinPoint.GetValue(dimension);
					}
					else if(Math.Abs(current.MinPoint.GetValue(dimension) - minimalvalue) < 0.01)
					{
						if(current.MaxPoint.GetValue(dimension) < minimalarea.MaxPoint.GetValue(dimension))
						{
							minimalarea = current;
							minimalvalue = minimalarea.MinPoint.GetValue(dimension);
						}
					}
				}
				Space nextsubcompartment = GetBaseSubCompartment(minimalarea, dimension, compartmentlist);
				basecompartmentlist.Add(nextsubcompartment);
			}
			return basecompartmentlist;
		}
		private Space GetBaseSubCompartment(Compartment basecompartment, Dimension dimension, ArrayList remainingCompartments)
		{
			remainingCompartments.Remove(basecompartment);
			float maxpoint = basecompartment.MaxPoint.GetValue(dimension);
			ArrayList list = new ArrayList();
			list.Add(basecompartment);
			foreach(Compartment checkedcompartment in remainingCompartments)
			{
				bool isbase = true;
				// Only compartments starting more than 500 below the base's end along this
				// dimension are candidates; with the base ending at 3000, one starting at 2400
				// qualifies and one at 2600 does not.
				if(checkedcompartment.MinPoint.GetValue(dimension) - maxpoint < -500) 
				{
					foreach(Compartment block in list)
					{
						// A candidate is refused when it partly overlaps a group member in X, Y
						// and Z together.
						if((
							(block.MaxPoint.X > checkedcompartment.MinPoint.X && block.MinPoint.X < checkedcompartment.MinPoint.X) ||
							(block.MinPoint.X < checkedcompartment.MaxPoint.X && block.MaxPoint.X > checkedcompartment.MaxPoint.X) ||
							(checkedcompartment.MaxPoint.X > block.MinPoint.X && checkedcompartment.MinPoint.X < block.MinPoint.X) ||
							(checkedcompartment.MinPoint.X < block.MaxPoint.X && checkedcompartment.MaxPoint.X > block.MaxPoint.X)
							)
							&
							(
							(block.MaxPoint.Y > checkedcompartment.MinPoint.Y && block.MinPoint.Y < checkedcompartment.MinPoint.Y) ||
							(block.MinPoint.Y < checkedcompartment.MaxPoint.Y && block.MaxPoint.Y > checkedcompartment.MaxPoint.Y) ||
							(checkedcompartment.MaxPoint.Y > block.MinPoint.Y && checkedcompartment.MinPoint.Y < block.MinPoint.Y) ||
							(checkedcompartment.MinPoint.Y < block.MaxPoint.Y && checkedcompartment.MaxPoint.Y > block.MaxPoint.Y)
							)
							&
							(
							(block.MaxPoint.Z > checkedcompartment.MinPoint.Z && block.MinPoint.Z < checkedcompartment.MinPoint.Z) ||
							(block.MinPoint.Z < checkedcompartment.MaxPoint.Z && block.MaxPoint.Z > checkedcompartment.MaxPoint.Z) ||
							(checkedcompartment.MaxPoint.Z > block.MinPoint.Z && checkedcompartment.MinPoint.Z < block.MinPoint.Z) ||
							(checkedcompartment.MinPoint.Z < block.MaxPoint.Z && checkedcompartment.MaxPoint.Z > block.MaxPoint.Z)
							)
						)
						{
							isbase = false;
						}
					}
					if(isbase)
						list.Add(checkedcompartment);
				}
			}
			// Removal waits until after the loop because changing an ArrayList while enumerating
			// it throws; the base was already removed up front.
			foreach(Compartment compartment in list)
				remainingCompartments.Remove(compartment);
			Space result = new Space(list, this.Sequence);
			return result;
		}

		public override int NumberOfSubCompartments(ref int i)
		{
			// The running count is passed by ref through each subspace's override, and the final
			// value is returned.
			foreach(AbstractSpace subspace in this.SubSpaces)
				i = subspace.NumberOfSubCompartments(ref i);
			return i;
		}

		public void GenerateNumbering()
		{	
			ArrayList tempNum = new ArrayList();
			int n = 0;
			int subCompartmentCount = NumberOfSubCompartments(ref n);
			// Numbers run from the count down to 1, so a count of 3 gives [3, 2, 1] and the first
			// compartment numbered receives 3; invert starts true only for an even count.
			for(int i = subCompartmentCount; i > 0; --i)
				tempNum.Add(i);
			bool invert = subCompartmentCount%2 == 0;
			foreach(string type in this.typelist.Values)
				DoNumbering(ref invert, tempNum, type);
		}

		private void DoNumbering(ref bool invert, ArrayList numbers, string type)
		{
			ArrayList compartmentstonumber = new ArrayList();
			this.FindCompartmentsOfType(compartmentstonumber, type);
			// Only compartments directly under this space are gathered, since
			// FindCompartmentsOfType skips child Spaces; SpaceComparer orders them using the
			// current flag.
			compartmentstonumber.Sort(new SpaceComparer(invert, false));
			foreach(Compartment compartment in compartmentstonumber)
			{
				// Takes the front number; ArrayList.Remove drops the first equal value, which is
				// that front entry because all numbers are distinct. Enough numbers must remain
				// for every compartment, or numbers[0] throws.
				int compartmentNumber = (int)numbers[0];
				numbers.Remove(compartmentNumber);
				compartment.Function.Number = compartmentNumber.ToString();

				// Passed by ref, so the alternation carries on across types and child spaces.
				invert = !invert;
			}
			ArrayList subSpaces = (ArrayList)this.SubSpaces.Clone();
			foreach(AbstractSpace subspace in subSpaces)
			{
				if(subspace is Space)
				{
					((Space)subspace).DoNumbering(ref invert, numbers, type);
				}
			}
		}

		public override void FindCompartmentsOfType(ArrayList compartmentstonumber, string type)
		{
			ArrayList subcompartments = (ArrayList)this.SubSpaces.Clone();
			foreach(AbstractSpace subspace in subcompartments)
			{
				if(subspace is Compartment)
					subspace.FindCompartmentsOfType(compartmentstonumber, type);
			}
		}
	}

	public struct DimensionSequence
	{
		/// <summary>
		/// Plane is the first grouping axis in Calculate and line the second; Space does not read
		/// point.
		/// </summary>
		private Dimension planeDimension, lineDimension, pointDimension;

		/// <summary>
		/// Constructor for DimensionSequence struct
		/// </summary>
		/// <param name="plane">Direction in "depth"</param>
		/// <param name="line">Direction in "width"</param>
		/// <param name="point">Direction in "height"</param>
		public  DimensionSequence(Dimension plane, Dimension line, Dimension point)
		{
			this.planeDimension = plane;
			this.lineDimension = line;
			this.pointDimension = point;
		}
		public Dimension PlaneDimension
		{
			get{return this.planeDimension;}
			set{this.planeDimension = value;}
		}
		public Dimension LineDimension
		{
			get{return this.lineDimension;}
			set{this.lineDimension = value;}
		}
		public Dimension PointDimension
		{
			get{return this.pointDimension;}
			set{this.pointDimension = value;}
		}
	}
}
