/*
 * Declares one point of a curve record, with a frame label, double positions and values, and a
 * user-defined flag. Each member has an Is...Null query and a Set...Null marker, the link id
 * included.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCurveValues
{
	int CMomentAndShearForceCurves_Id { get; set; }
	string mFrame { get; set; }
	double mXAP { get; set; }
	double mK { get; set; }
	double mValueByRule { get; set; }
	double mValueByUser { get; set; }
	bool mIsUserDefined { get; set; }

	bool IsCMomentAndShearForceCurves_IdNull();
	void SetCMomentAndShearForceCurves_IdNull();
	bool IsmFrameNull();
	void SetmFrameNull();
	bool IsmXAPNull();
	void SetmXAPNull();
	bool IsmKNull();
	void SetmKNull();
	bool IsmValueByRuleNull();
	void SetmValueByRuleNull();
	bool IsmValueByUserNull();
	void SetmValueByUserNull();
	bool IsmIsUserDefinedNull();
	void SetmIsUserDefinedNull();
}
