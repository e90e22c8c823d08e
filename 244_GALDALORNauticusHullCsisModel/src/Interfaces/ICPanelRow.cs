/*
 * Describes a panel row tied to a cell and a 2D cell by integer keys, with a script id, name,
 * position text, side and level.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICPanelRow
	{
		int CCell_Id { get; set; }
		int CCell2D_Id { get; set; }
		string m_ScriptId { get; set; }
		string mName { get; set; }
		string mPos { get; set; }
		/// <summary>
		/// mSide is the only member without an Is/Set null pair, so the interface offers no way to
		/// mark it absent.
		/// </summary>
		byte mSide { get; set; }
		int mLevel { get; set; }
		string mExtentID { get; set; }

		bool IsCCell_IdNull();
		void SetCCell_IdNull();
		bool IsCCell2D_IdNull();
		void SetCCell2D_IdNull();
		bool Ism_ScriptIdNull();
		void Setm_ScriptIdNull();
		bool IsmNameNull();
		void SetmNameNull();
		bool IsmPosNull();
		void SetmPosNull();
		bool IsmLevelNull();
		void SetmLevelNull();
		bool IsmExtentIDNull();
		void SetmExtentIDNull();
	}
}
