/*
 * Declares a named attribute record that offers one value slot per type: string, int, bool, double
 * and DateTime.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

/// <summary>
/// Provides property support for DynamicAttributes classes.
/// </summary>
public interface ICDynamicAttributes
{
	/// <summary>
	/// mShipID has no null pair, unlike the other members. The interface does not tie
	/// mAttributeType to any slot, so each slot carries its own null marker and unused slots can be
	/// left null.
	/// </summary>
	string mShipID { get; set; }
	string mAttributeName { get; set; }
	int mAttributeId { get; set; }
	int mAttributeType { get; set; }
	string mBstrVal { get; set; }
	int mLVal { get; set; }
	bool mBoolVal { get; set; }
	double mDblVal { get; set; }
	DateTime mDateVal { get; set; }
	string rOwner { get; set; }
	string C_OID { get; set; }

	bool IsmAttributeNameNull();
	void SetmAttributeNameNull();
	bool IsmAttributeIdNull();
	void SetmAttributeIdNull();
	bool IsmAttributeTypeNull();
	void SetmAttributeTypeNull();
	bool IsmBstrValNull();
	void SetmBstrValNull();
	bool IsmLValNull();
	void SetmLValNull();
	bool IsmBoolValNull();
	void SetmBoolValNull();
	bool IsmDblValNull();
	void SetmDblValNull();
	bool IsmDateValNull();
	void SetmDateValNull();
	bool IsrOwnerNull();
	void SetrOwnerNull();
	bool IsC_OIDNull();
	void SetC_OIDNull();
}
