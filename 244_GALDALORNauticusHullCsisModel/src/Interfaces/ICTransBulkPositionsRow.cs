/*
 * Describes a transverse bulkhead position for a ship. It holds a name, position text, and flags
 * for upper stool, lower stool, corrugations, cofferdam, end bulkhead and cross section. It also
 * holds cofferdam length and name, script ids, a typical transverse structure reference and four
 * web distances aft and forward. Every member except the integer key has an Is/Set null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICTransBulkPositionsRow
	{
		int CTransBulkPositions_Id { get; set; }
		string mShipID { get; set; }
		string mName { get; set; }
		/// <summary>
		/// mPos is text, not a number, so any ordering or arithmetic on positions depends on how
		/// callers parse it.
		/// </summary>
		string mPos { get; set; }
		bool mHasUpperStool { get; set; }
		bool mHasLowerStool { get; set; }
		bool mHasCorrigations { get; set; } 
		bool mHasCofferdam { get; set; }
		/// <summary>
		/// Nothing here ties mCofferdamLength and mCofferdamName to the mHasCofferdam flag, so they
		/// can hold values while the flag is false.
		/// </summary>
		double mCofferdamLength { get; set; }
		string mCofferdamName { get; set; }
		bool mIsEndBhd { get; set; }
		string mScriptID { get; set; }
		bool mHasCrossSection { get; set; }
		/// <summary>
		/// mTypTransStruct and mCrossSectionScriptID are strings; ICTypTransStructRow carries
		/// fields named mScriptID and mCrossSectionScriptID of the same type.
		/// </summary>
		string mTypTransStruct { get; set; }
		string mCrossSectionScriptID { get; set; }
		double mDistToWeb1Aft { get; set; }
		double mDistToWeb2Aft { get; set; }
		double mDistToWeb1Fwd { get; set; }
		double mDistToWeb2Fwd { get; set; }
		bool IsmShipIDNull();
		void SetmShipIDNull();
		bool IsmNameNull();
		void SetmNameNull();
		bool IsmPosNull();
		void SetmPosNull();
		bool IsmHasUpperStoolNull();
		void SetmHasUpperStoolNull();
		bool IsmHasLowerStoolNull();
		void SetmHasLowerStoolNull();
		bool IsmHasCorrigationsNull();
		void SetmHasCorrigationsNull();
		bool IsmHasCofferdamNull();
		void SetmHasCofferdamNull();
		bool IsmCofferdamLengthNull();
		void SetmCofferdamLengthNull();
		bool IsmCofferdamNameNull();
		void SetmCofferdamNameNull();
		bool IsmScriptIDNull();
		void SetmScriptIDNull();
		bool IsmHasCrossSectionNull();
		void SetmHasCrossSectionNull();
		bool IsmTypTransStructNull();
		void SetmTypTransStructNull();
		bool IsmCrossSectionScriptIDNull();
		void SetmCrossSectionScriptIDNull();
		bool IsmDistToWeb1AftNull();
		void SetmDistToWeb1AftNull();
		bool IsmDistToWeb2AftNull();
		void SetmDistToWeb2AftNull();
		bool IsmDistToWeb1FwdNull();
		void SetmDistToWeb1FwdNull();
		bool IsmDistToWeb2FwdNull();
		void SetmDistToWeb2FwdNull();
	}
}
