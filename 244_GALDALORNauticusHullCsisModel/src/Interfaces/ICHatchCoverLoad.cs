/*
 * Declares a hatch cover load record with a load condition link, reference strings, an int
 * mDynamicAcc and two descriptions.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

/// <summary>
/// Provides property support for HatchCoverLoad classes.
/// </summary>
public interface ICHatchCoverLoad
{
	/// <summary>
	/// CLoadCondition_Id has a null pair here, so a record may carry no link. ICLoadCondition, by
	/// contrast, gives its member of that name no null marker.
	/// </summary>
	int CLoadCondition_Id { get; set; }
	string C_OID { get; set; }
	string rHatchCoverArr { get; set; }
	string rContainerArr { get; set; }
	int mDynamicAcc { get; set; }
	string mContainersDescription { get; set; }
	string mHatchCoverDescription { get; set; }

	bool IsCLoadCondition_IdNull();
	void SetCLoadCondition_IdNull();
	bool IsC_OIDNull();
	void SetC_OIDNull();
	bool IsrHatchCoverArrNull();
	void SetrHatchCoverArrNull();
	bool IsrContainerArrNull();
	void SetrContainerArrNull();
	bool IsmDynamicAccNull();
	void SetmDynamicAccNull();
	bool IsmContainersDescriptionNull();
	void SetmContainersDescriptionNull();
	bool IsmHatchCoverDescriptionNull();
	void SetmHatchCoverDescriptionNull();
}
