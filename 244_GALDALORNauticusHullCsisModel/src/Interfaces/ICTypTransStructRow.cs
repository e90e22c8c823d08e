/*
 * Describes a typical transverse structure by script id, name, cross-section script id and integer
 * reference point; these four have Is/Set null pairs, the integer key does not.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICTypTransStructRow
	{
		int CTypTransStruct_Id { get; set; }
		string mScriptID { get; set; }
		string mName { get; set; }
		string mCrossSectionScriptID { get; set; }
		int mReferencePoint { get; set; }

		bool IsmScriptIDNull();
		void SetmScriptIDNull();
		bool IsmNameNull();
		void SetmNameNull();
		bool IsmCrossSectionScriptIDNull();
		void SetmCrossSectionScriptIDNull();
		bool IsmReferencePointNull();
		void SetmReferencePointNull();
	}
}
