using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Sesam.Commons.SifTool;

namespace GALDALOR.Nauticus.Hull.CrossSection.Commands
{
	/// <summary>
	/// This is a facade class around the SifTool, used to load deflection results.
	/// </summary>
	/// <remarks>
	/// This class is based on the sesam CreateDeflectionFile
    /// </remarks>
public class SifToolFacade : IDisposable 
{
	/// <summary>
	/// Owned by this facade and disposed with it.
	/// </summary>
	readonly ARSSIFTool _sifTool;

	public SifToolFacade(string sinFileFullName)
	{
		_sifTool = CreateDeflectionFile.GetSifTool(sinFileFullName);
	}

    /// <summary>
    /// Load the deflections at the aft and forward ends
    /// </summary>
    /// <returns>True if both ends were loaded</returns>
	public bool LoadDisplacements(MStiffener stiffener, MPanel panel, 
                                    OM.AnalysisModelDS analysisModel,
                                    OM.AnalysisModelDS.CrossSectionPositionRow csRow, 
                                    string unit,
                                    CsisCompAndLoads compAndLoads,
                                    LoadConditionTypeEnum loadConditionType, 
                                    System.ComponentModel.BindingList<Message> messages)
    {
                                            
        // Both ends are always loaded, even when the aft load fails, so messages come back for
        // both.
        bool aftOk = CreateDeflectionFile.LoadDeflections(stiffener, panel, "aft", 
                                                _sifTool, analysisModel, csRow, 
                                                unit, compAndLoads, loadConditionType, messages);
        bool fwdOk = CreateDeflectionFile.LoadDeflections(stiffener, panel, "fwd",
                                                _sifTool, analysisModel, csRow,
                                                unit, compAndLoads, loadConditionType, messages);
        return (aftOk && fwdOk);
    }

    #region IDisposable Members

	public void Dispose()
	{
		((IDisposable)_sifTool).Dispose();
	}
    #endregion

}//SifToolFacade

}//namespace
