using System;
using System.Data;
using GALDALOR.BRIX.Basis;
using log4net;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// The basic class for deriving all typed row exceptions.
	/// </summary>
	public class InvalidRowException : System.ApplicationException
	{
		#region fields
		/// <summary>
		/// The row that broke the rule. It stays null when the parameterless constructor is used,
		/// and ViolatingRow can replace it later.
		/// </summary>
		private DataRow dr;
		#endregion fields

		#region constructors
		/// <summary>
		/// Leaves ViolatingRow null and keeps the base class's default message.
		/// </summary>
		public InvalidRowException() {}
		public InvalidRowException(DataRow row, string message) :  base(message) 
		{
			dr = row;
		}
		public InvalidRowException(DataRow row, string message, Exception inner) :  base(message, inner) 
		{
			dr = row;
		}
		#endregion constructors

		#region properties
		public DataRow ViolatingRow 
		{
			get {return dr; } 
			set { dr = value; }
		}
		#endregion properties
	}

	/// <summary>
	/// Using some variable X via its DataRelation
	/// </summary>
	public class MissingRelationException : InvalidRowException 
	{
		/// <summary>
		/// Stored as given. A null or empty relation name is accepted unchecked.
		/// </summary>
		private string nameOfRelation;

		/// <summary>
		/// Name of the missing DataRelation
		/// </summary>
		public string Relation 
		{
			get{ return nameOfRelation; }
			set{ nameOfRelation = value; }
		}

		public MissingRelationException(string relation, DataRow row, string message) : base(row, message) 
		{
			nameOfRelation = relation;
		}
		public MissingRelationException(string relation, DataRow row, string message, Exception inner) : base(row, message, inner) 
		{
			nameOfRelation = relation;
		}
	}

	/// <summary>
	/// Setting X to Y, or returning X wrong type
	/// </summary>
	public class InvalidTypeException : InvalidRowException 
	{
		public InvalidTypeException(DataRow row, string message) : base(row, message) 
		{
		}
		public InvalidTypeException(DataRow row, string message, Exception inner) : base(row, message, inner) 
		{
		}

	}
}
