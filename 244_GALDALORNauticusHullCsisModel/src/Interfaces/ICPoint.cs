/*
 * Describes a named point keyed to a load object by an integer. It holds identifiers, a rule code,
 * two code strings, a point reference as text and X, Y, Z coordinates. Every member except C_OID
 * has an Is/Set null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICPoint
	{
		int CLoadObject_Id { get; set; }
		string mName { get; set; }
		string mId { get; set; }
		string mMOID { get; set; }
		int mRuleCode { get; set; }
		string mCibsFunctionCode { get; set; }
		string mCibsComponentCode { get; set; }
		string mPointRef { get; set; }
		/// <summary>
		/// The coordinates are doubles, so an unset position can only be told apart from a real 0.0
		/// through IsmXPosNull, IsmYPosNull and IsmZPosNull.
		/// </summary>
		double mXPos { get; set; }
		double mYPos { get; set; }
		double mZPos { get; set; }
		string C_OID { get; set; }
		string mMemberInfoTag { get; set; }

		bool IsCLoadObject_IdNull();
		void SetCLoadObject_IdNull();
		bool IsmNameNull();
		void SetmNameNull();
		bool IsmIdNull();
		void SetmIdNull();
		bool IsmMOIDNull();
		void SetmMOIDNull();
		bool IsmRuleCodeNull();
		void SetmRuleCodeNull();
		bool IsmCibsFunctionCodeNull();
		void SetmCibsFunctionCodeNull();
		bool IsmCibsComponentCodeNull();
		void SetmCibsComponentCodeNull();
		bool IsmPointRefNull();
		void SetmPointRefNull();
		bool IsmXPosNull();
		void SetmXPosNull();
		bool IsmYPosNull();
		void SetmYPosNull();
		bool IsmZPosNull();
		void SetmZPosNull();
		bool IsmMemberInfoTagNull();
		void SetmMemberInfoTagNull();
	}
}
