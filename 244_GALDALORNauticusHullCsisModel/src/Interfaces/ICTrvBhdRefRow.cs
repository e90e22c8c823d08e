/*
 * Ties a 2D cell to a bulkhead script id plus a cross-section flag; only the flag lacks a null
 * pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICTrvBhdRefRow
	{
		int CCell2D_Id { get; set; }
		string TrvBhd_ScriptId { get; set; }
		bool mUseTbhdCrossSection { get; set; }

		bool IsCCell2D_IdNull();
		void SetCCell2D_IdNull();
		bool IsTrvBhd_ScriptIdNull();
		void SetTrvBhd_ScriptIdNull();
	}
}
