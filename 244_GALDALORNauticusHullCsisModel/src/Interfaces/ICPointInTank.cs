/*
 * Describes a named point inside a compartment, keyed by an integer compartment id, with X, Y, Z
 * doubles, an object id and a member tag; every member has an Is/Set null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICPointInTank
	{
		int CCompartment_Id { get; set; }
		string mName { get; set; }
		double mX { get; set; }
		double mY { get; set; }
		double mZ { get; set; }
		string C_OID { get; set; }
		string mMemberInfoTag { get; set; }

		bool IsCCompartment_IdNull();
		void SetCCompartment_IdNull();
		bool IsmNameNull();
		void SetmNameNull();
		bool IsmXNull();
		void SetmXNull();
		bool IsmYNull();
		void SetmYNull();
		bool IsmZNull();
		void SetmZNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
		bool IsmMemberInfoTagNull();
		void SetmMemberInfoTagNull();
	}
}
