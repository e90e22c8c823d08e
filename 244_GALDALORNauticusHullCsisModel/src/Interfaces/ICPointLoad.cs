/*
 * Describes a point load within a load condition. It carries identifiers and codes, a rule code,
 * X, Y and Z force components, OLD-prefixed coordinates, an OLD-prefixed load object string and an
 * rPoint string. Every member has an Is/Set null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICPointLoad
	{
		int CLoadCondition_Id { get; set; }
		string mName { get; set; }
		string mId { get; set; }
		string mMOID { get; set; }
		string mCibsFunctionCode { get; set; }
		string mCibsComponentCode { get; set; }
		int mRuleCode { get; set; }
		/// <summary>
		/// The force components are doubles, so a force nobody set looks like 0.0 through the
		/// getter. Only the matching Is...Null method can tell the two apart.
		/// </summary>
		double mXForce { get; set; }
		double mYForce { get; set; }
		double mZForce { get; set; }
		/// <summary>
		/// The OLD-prefixed coordinates and rPoint are declared side by side; the interface states
		/// no rule for which of them a caller should read.
		/// </summary>
		double OLDmXPos { get; set; }
		double OLDmYPos { get; set; }
		double OLDmZPos { get; set; }
		string OLDrLoadObject { get; set; }
		string rPoint { get; set; }
		string C_OID { get; set; }
		string mMemberInfoTag { get; set; }

		bool IsCLoadCondition_IdNull();
		void SetCLoadCondition_IdNull();
		bool IsmNameNull();
		void SetmNameNull();
		bool IsmIdNull();
		void SetmIdNull();
		bool IsmMOIDNull();
		void SetmMOIDNull();
		bool IsmCibsFunctionCodeNull();
		void SetmCibsFunctionCodeNull();
		bool IsmCibsComponentCodeNull();
		void SetmCibsComponentCodeNull();
		bool IsmRuleCodeNull();
		void SetmRuleCodeNull();
		bool IsmXForceNull();
		void SetmXForceNull();
		bool IsmYForceNull();
		void SetmYForceNull();
		bool IsmZForceNull();
		void SetmZForceNull();
		bool IsOLDmXPosNull();
		void SetOLDmXPosNull();
		bool IsOLDmYPosNull();
		void SetOLDmYPosNull();
		bool IsOLDmZPosNull();
		void SetOLDmZPosNull();
		bool IsOLDrLoadObjectNull();
		void SetOLDrLoadObjectNull();
		bool IsrPointNull();
		void SetrPointNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
		bool IsmMemberInfoTagNull();
		void SetmMemberInfoTagNull();
	}
}
