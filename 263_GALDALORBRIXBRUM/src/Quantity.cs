/*
 * A Quantity pairs a decimal amount with a Unit. It can also hold an owning business object, which
 * is marked dirty when the amount or unit changes. Addition needs matching unit symbols. ConvertTo
 * rescales the amount in place between units of the same dimension.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class Quantity
	{
		IBusinessObject reference;
		decimal amount;
		Unit unit;

		public Quantity(decimal anAmount, Unit anUnit)
		{
			this.amount = anAmount;
			this.unit = anUnit;
		}

		public Quantity(decimal anAmount, string unitcode, IUnitOfWork unitOfWork)
		{
			amount = anAmount;
			IUnitFinder unitFinder = unitOfWork.Finder("IUnitFinder") as IUnitFinder;
			// The unit is resolved by code through the unit finder registered on the unit of work.
			unit = unitFinder.FindByCode(unitcode);
		}

		public Quantity(decimal anAmount, Unit anUnit, IBusinessObject reference) : this(anAmount, anUnit)
		{
			this.reference = reference;
		}

		public Unit Unit
		{
			get { return unit;}
		}

		private Quantity() {}

		public decimal Amount
		{
			get {return amount;}
			set 
			{
				amount = value; 
				// Only a reference that is a BusinessObject gets marked dirty; otherwise the
				// change is not tracked.
				if (this.reference as BusinessObject != null) (this.reference as BusinessObject).markDirty();
			}
		}

		public override string ToString()
		{
			return (this.Unit != null)? this.Amount.ToString() + " " + this.Unit.Symbol : this.Amount.ToString();
		}

		/// <summary>
		/// Adds this Quantity to the given quantity and gives back
		/// the sum of this Quantity and the given Quantity, expressed
		/// in the Unit of this Object
		/// </summary>
		public static Quantity operator+ (Quantity qa, Quantity qb)
		{
			Quantity newQ = new Quantity();
			// Units are matched by symbol, not by object, and the sum takes the left operand's
			// unit. The result has no reference.
			if (qa.Unit.Symbol == qb.Unit.Symbol)
			{
				newQ.unit = qa.unit;
				newQ.amount = qa.amount + qb.amount;
			}
			else
				throw new System.Exception("Can't add quantities with different units");
			return newQ;
		}

		public Quantity ConvertTo(Unit newUnit)
		{
			// Conversion is allowed only within one dimension, compared case-sensitively.
			if (string.Compare(newUnit.Dimension, this.Unit.Dimension) != 0)
				throw new System.ArgumentException(string.Format("Can't convert from {0} to {1}", this.Unit.Symbol, newUnit.Symbol));
			
			// Example: converting 50 mm to cm gives 50 * 100 / 1000 = 5.
			this.Amount = Amount*newUnit.SImultiple/Unit.SImultiple; 
			this.unit = newUnit;

			if (this.reference as BusinessObject != null) (this.reference as BusinessObject).markDirty();
			// Returns this same instance after changing it, not a new Quantity.
			return this;
		}


	}
}
