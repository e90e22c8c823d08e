/*
 * Declares a load object record holding identifiers, int and string codes, a double mass and the
 * three doubles mXcog, mYcog and mZcog.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

/// <summary>
/// Provides property support for LoadObject classes.
/// </summary>
public interface ICLoadObject
{
	/// <summary>
	/// CLoadObject_Id and mShipID are the two members without a null pair, so neither can be marked
	/// null through this interface.
	/// </summary>
	int CLoadObject_Id { get; set; }
	string mName { get; set; }
	string mId { get; set; }
	string mMOID { get; set; }
	int mRuleCode { get; set; }
	string mCibsFunctionCode { get; set; }
	string mCibsComponentCode { get; set; }
	string mShipID { get; set; }
	/// <summary>
	/// mMass and each coordinate have their own null marker, so a record can carry a mass while
	/// some coordinates are missing; callers must check each one.
	/// </summary>
	double mMass { get; set; }
	double mXcog { get; set; }
	double mYcog { get; set; }
	double mZcog { get; set; }
	string mAssemblyId { get; set; }
	string rVessel { get; set; }
	string C_OID { get; set; }
	string mMemberInfoTag { get; set; }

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
	bool IsmMassNull();
	void SetmMassNull();
	bool IsmXcogNull();
	void SetmXcogNull();
	bool IsmYcogNull();
	void SetmYcogNull();
	bool IsmZcogNull();
	void SetmZcogNull();
	bool IsmAssemblyIdNull();
	void SetmAssemblyIdNull();
	bool IsrVesselNull();
	void SetrVesselNull();
	bool IsC_OIDNull();
	void SetC_OIDNull();
	bool IsmMemberInfoTagNull();
	void SetmMemberInfoTagNull();
}
