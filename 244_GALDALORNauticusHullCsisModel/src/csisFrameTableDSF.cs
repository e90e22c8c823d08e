using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
/// <summary>
/// metadataclass: csisFrameTableDSF

/// </summary>
	public class csisFrameTableDSF
	{
		#region constants
		public const int MAX_LEN_FRAME_NO        = 31;
		public const string FRAME_NO_ILLEGAL_SUB = "!";
		public const string FRAME_NO_EMPTY_SUB   = "";
		public const string FRAME_NO_STERN       = "Stern";
		public const int NUM_FRAME_NO_STERN      = 100000;
		public const int EX_FRAME_FORMAT_ILL     = -1;
		public const int EX_FRAME_FORMAT_NUM     = 1;
		public const int EX_FRAME_FORMAT_ALPH    = 2;
		public const double INVALID_FRAMENO_ENTRY = 4.294967295e9;
		#endregion

		public static int[] SectionFrames = new int[0];

		#region UpdateFrameTable
		/// <summary>
		/// Create/update the FrameTable entry and related FrameSections, for the given ship (vesselID)
		/// </summary>
		/// <param name="ds">Hull data set</param>
		/// <param name="vesselID">Hull vessel id</param>
		/// <param name="frame0Offset">Distance in mm Frame 0 from FP or AP  </param>
		/// <param name="frame0fwd">Frame 0 is either fwd of AP or FP.</param>
		/// <param name="frame0AP">Frame 0 positioned relative to AP</param>
		/// <param name="isLengthened">True for a lengthened ship</param>
		/// <param name="exFrameFromFrame">The extra frames are positioned between these frames   </param>
		/// <param name="exFrameFirstNo">Start number of the extra frames</param>
		/// <param name="exFrameLastNo">End number of the extra frames</param>
		/// <param name="exFrameSpacing">The spacing between the extra frames</param>
		public static FrameTableDS.CFrametable UpdateFrameTable(FrameTableDS ds, string vesselID, 
			double frame0Offset, bool frame0fwd, bool frame0AP, bool isLengthened, 
			string exFrameFromFrame, string exFrameFirstNo, string exFrameLastNo, double exFrameSpacing)
		{
		
		
			// The table is found by vessel id, and its existing C_OID is reused when it parses as
			// a Guid, so an update does not create a second frame table for the same ship.
			FrameTableDS.CFrametable frmTbl = (FrameTableDS.CFrametable) Misc.FindSingleRow(ds.CFrametableTable, ds.CFrametableTable.mShipIDColumn.ColumnName, vesselID);
			Guid frmTblId = Guid.Empty;
			if (frmTbl != null) 
			{
				try 
				{
					frmTblId = new Guid(frmTbl.C_OID);
				}
				catch 
				{
					//nothing to do 
				}

			}
			if (frmTblId == Guid.Empty) 
			{
				frmTblId = Guid.NewGuid();
			}

			return UpdateFrameTable(ds, frmTblId, 
				frame0Offset, frame0fwd, frame0AP, isLengthened, 
				exFrameFromFrame, exFrameFirstNo, exFrameLastNo, 
				exFrameSpacing, vesselID);
		}
		public static FrameTableDS.CFrametable UpdateFrameTable(FrameTableDS ds, 
			Guid frmTblId, 
			double frame0Offset, bool frame0fwd, bool frame0AP, bool isLengthened, 
			string exFrameFromFrame, string exFrameFirstNo, string exFrameLastNo, 
			double exFrameSpacing, string vesselID )
		{
			bool isExisting = true;

			// The row is looked up by OID and only added to the table if it is new, so calling
			// this again overwrites all fields in place.
			FrameTableDS.CFrametable frmTbl = (FrameTableDS.CFrametable)FindByC_OID(ds.CFrametableTable, ds.CFrametableTable.C_OIDColumn.ColumnName, frmTblId.ToString());
			if (frmTbl == null) 
			{
				frmTbl = ds.CFrametableTable.NewCFrametable();
				isExisting = false;
			}
			frmTbl.C_OID = frmTblId.ToString();
			frmTbl.mMOID  = frmTblId.ToString();
			frmTbl.mShipID = vesselID;

			frmTbl.mName = "FrameTable";
			frmTbl.mRuleCode = 100006;

			frmTbl.mFrame0Offset = frame0Offset;
			frmTbl.mFrame0Fwd = frame0fwd;
			frmTbl.mFrame0AP = frame0AP;
			frmTbl.mIsLengthened = isLengthened;
			frmTbl.mExFrameFromFrame = exFrameFromFrame;
			frmTbl.mExFrameFirstNo = exFrameFirstNo;
			frmTbl.mExFrameLastNo = exFrameLastNo;
			frmTbl.mExFrameSpacing =  exFrameSpacing;

			if (!isExisting) 
			{
				ds.CFrametableTable.AddCFrametable(frmTbl);
			}
			return frmTbl;
		}
		#endregion

		#region NewFrameSection
		public static FrameTableDS.CFrameSection NewFrameSection(FrameTableDS ds, Guid frmTblOID, string frameNo, double frameSpacing, int index)
		{
			FrameTableDS.CFrametable frmTbl = (FrameTableDS.CFrametable)FindByC_OID(ds.CFrametableTable, ds.CFrametableTable.C_OIDColumn.ColumnName, frmTblOID.ToString());
			FrameTableDS.CFrameSection frmSec = NewFrameSection(ds, frmTbl, frameNo, frameSpacing, index);
			return frmSec;
		}

		/// <summary>
		/// Add new framesection to given frametable
		/// </summary>
		/// <param name="ds">Hull data set</param>
		/// <param name="frmTbl">The frametable the section belongs to</param>
		/// <param name="frameNo">Start frame number for the frame section</param>
		/// <param name="frameSpacing">Distance between frames i.e. it will hold until the next frame spacing</param>
		/// <param name="index">index i.e. the order in the frame table </param>
		/// <returns>The new created framesection</returns>
		public static FrameTableDS.CFrameSection NewFrameSection(FrameTableDS ds, FrameTableDS.CFrametable frmTbl, string frameNo, double frameSpacing, int index)
		{
			if (frmTbl  == null ) throw new Exception("Can't add new framestection. Parameter 'frmTbl' is not defined");

			FrameTableDS.CFrameSection frmSec = ds.CFrameSectionTable.NewCFrameSection();

			frmSec.BeginEdit();
			frmSec.C_OID = Guid.NewGuid().ToString();
			frmSec.mName = "FrameSection";
			frmSec.mMOID = frmSec.C_OID;
			frmSec.mRuleCode = 100005;
			frmSec.rContainedIn=frmTbl.C_OID;
			frmSec.mShipID = frmTbl.mShipID;
			frmSec.mFrameNo = frameNo;
			frmSec.mFrameSpacing = frameSpacing;
			frmSec.mIndex = index;

			// Setting the parent relation makes the section appear in
			// frmTbl.GetCFrameSectionRows(), which the position methods read.
			frmSec.CFrametable = frmTbl;

			frmSec.EndEdit();

			ds.CFrameSectionTable.AddCFrameSection(frmSec);
			return frmSec;

		}
		#endregion

		#region delete framesections
		public static void DeleteAllFrameSections(FrameTableDS ds, Guid frmTblOID)
		{ 
			FrameTableDS.CFrametable frmTbl = (FrameTableDS.CFrametable)FindByC_OID(ds.CFrametableTable, ds.CFrametableTable.C_OIDColumn.ColumnName, frmTblOID.ToString());
			DeleteAllFrameSections(frmTbl);
		}

		/// <summary>
		/// Delete all framesections for a given frame table
		/// </summary>
		/// <param name="frmTbl">Frame table</param>
		public static void DeleteAllFrameSections(FrameTableDS.CFrametable frmTbl)
		{ 
			if (frmTbl == null) throw new Exception("DeleteAllFrameSections: Parameter 'frmTbl' is not defined");

			FrameTableDS.CFrameSection[] FrameSections = frmTbl.GetCFrameSectionRows();

			foreach (FrameTableDS.CFrameSection frmSec in FrameSections) 
			{
				// Delete only marks rows that are already stored as deleted until changes are
				// accepted; rows added and not yet accepted are removed at once.
				frmSec.Delete();
			}
		}
		#endregion

		#region GetFrameNoAtPos
		/// <summary>
		/// Compute the frame for a given position
		/// </summary>
		/// <param name="frmTbl">frame table</param>
		/// <param name="xPos">Position in mm</param>
		/// <returns>Frame presented as a string</returns>
		public static string GetFrameNoAtPos(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, double xPos)
		{
            // Rounds the position to 0.1 mm, so 1234.56 becomes 1234.6 and later floors and
            // modulos are not thrown off by tiny float noise.
            xPos = Convert.ToDouble(floor(xPos * 10.0 + 0.5), CultureInfo.InvariantCulture);
            xPos = xPos / 10.0;

			double posOfFrame0 = GetPosOfFrame0(frmTbl);

			double extentSecAft;
			double extentOfExFrameSection;
			double xPosRel;

			double extentSecFwd;
			// Finds the section that holds frame 0. The distance from that section's aft frame to
			// frame 0 shifts the position so that it is measured from the start of that section.
			int sec = GetFrameSectionNo(frmTbl, FrameSections, 0);
			int secNo = 0;

			int noSecs = GetNoOfSections(FrameSections);
			extentSecFwd = GetFrameSectionExtentAftOfFrame(frmTbl, FrameSections, sec, 0);

			// A zero section spacing makes GetFrameSectionExtentAftOfFrame return -100000. In that
			// case no walk is done and the frame is taken at the start of the section.
			if (extentSecFwd < 0) 
			{
				secNo = sec;
				xPosRel = 0;
			}
			else 
			{
				xPosRel = xPos-posOfFrame0+extentSecFwd;
				if (xPosRel < 0) 
				{
					//aft of frameNo 0
					secNo = sec;

					do 
					{
						if (secNo <= 1) break;
						secNo--;
						extentSecAft = GetFrameSectionExtent(frmTbl, FrameSections, secNo);
						xPosRel = xPosRel + extentSecAft;

						// The walk never goes past section 1. A position aft of the first section
						// then keeps a negative relative position inside section 1.
						if (secNo <= 1) break;
					} while (xPosRel < 0);

				}
				else 
				{
					//fwd of frameNo 0
					//find current section
					secNo = sec;
					extentSecAft = GetFrameSectionExtent(frmTbl, FrameSections, secNo);
					while (secNo < noSecs && xPosRel > extentSecAft)
					{
						xPosRel = xPosRel-extentSecAft;
						secNo++;
						extentSecAft = GetFrameSectionExtent(frmTbl, FrameSections, secNo);
					}
				}
			}
			return GetSectionFrameNoAtPos(frmTbl, FrameSections, secNo, xPosRel);
		}
		#endregion

		#region GetPosOfFrameNo
		/// <summary>
		/// Get the position for a given frame
		/// </summary>
		/// <param name="frmTbl">Frame table</param>
		/// <param name="frameNo">Frame number</param>
		/// <returns>Position in x direction = horisontal</returns>
		public static double GetPosOfFrameNo(FrameTableDS.CFrametable frmTbl, string frameNo)
		{
			if (!IsValidFrameNo(frmTbl, frameNo))
			{
				return csisFrameTableDSF.INVALID_FRAMENO_ENTRY;
			}
			string frameNoSub;
			string exFrameNoSub;
			string offsetSub;

			int numFrameNo = 0;
			double xOffSet = 0;
			double posOfOriginalFN = 0;
			double spacingForEx = 0;
			double posInMM = 0;

			try 
			{
				GetFrameNoSubs(frameNo, out frameNoSub, out exFrameNoSub, out offsetSub);
			
				if ((exFrameNoSub.Length > 0) && !frmTbl.mIsLengthened) 
					return csisFrameTableDSF.INVALID_FRAMENO_ENTRY;
			
				numFrameNo =  NumFrameNo(frmTbl, frameNoSub);

				FrameTableDS.CFrameSection[] FrameSections = frmTbl.GetCFrameSectionRows();
				int[] framesSections = new int[GetNoOfSections(FrameSections)];

				for (int i=0; i <= framesSections.GetUpperBound(0); i++) 
				{
					string fn = GetFrameNoAtIndex(FrameSections, i);
					if (fn == null) throw new Exception("Can't get framesection at index " + i.ToString());
					framesSections[i]= NumFrameNo(frmTbl, fn);
				}

				posOfOriginalFN = GetPosOfOriginalFrameNo(frmTbl, FrameSections, numFrameNo);

				if (exFrameNoSub.Length > 0) 
				{
					spacingForEx = GetRelPosOfExtraFrameNo(frmTbl, FrameSections, exFrameNoSub);
				}
				if (offsetSub.Length > 0) 
				{
					xOffSet = Convert.ToDouble(offsetSub, CultureInfo.InvariantCulture);
				}
                // The offset is rounded to 0.1 mm in the same way as positions in GetFrameNoAtPos,
                // so a round trip of number, position, number gives the same offset.
                xOffSet = Convert.ToDouble(floor(xOffSet * 10.0 + 0.5), CultureInfo.InvariantCulture);
                xOffSet = xOffSet / 10.0;
                // When numbering runs aft, a positive offset moves the position towards lower x,
                // so the sign is reversed.
                if (IsFrameNoIncrementingFwd(frmTbl))
				{
					posInMM = posOfOriginalFN + spacingForEx + xOffSet;
				}
				else
				{
					posInMM = posOfOriginalFN + spacingForEx - xOffSet;
				}
			}
			catch(Exception exc)
			{
				// Rethrowing the caught object resets its stack trace to this method.
				throw exc;
			}
			return posInMM;
		}
		#endregion

		#region GetFramePosAftAndFwdOfPos
		public static bool GetFramePosAftAndFwdOfPos(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] frameSections, 
			double xPosInMillimeter, out double xPosFrameAft, out double xPosFrameFwd)
		{
			bool status = true;
			xPosFrameAft = 0;
			xPosFrameFwd = 0;

			string frameNo = GetFrameNoAtPos(frmTbl, frameSections, xPosInMillimeter);
			if (string.IsNullOrEmpty(frameNo))
			{
				status = false;
			}
			else
			{
				//make sure that we have an original frame number
				int i = frameNo.IndexOfAny(new char[]{'+', ' ', '\t', '*', '/'});
				// The shown frame number has no suffix, so the position is on an original frame
				// and the spacings on each side can be applied directly from the position.
				if (i < 0)
				{
					//OK original frame we can compute pos aft and fwd
					double spAft = GetFrameSpacingAftOfFrame(frmTbl, frameSections, frameNo);
					double spFwd = GetFrameSpacingFwdOfFrame(frmTbl, frameSections, frameNo);
					xPosFrameAft = xPosInMillimeter - spAft;
					xPosFrameFwd  = xPosInMillimeter + spFwd;
				}
				else
				{
					// This takes the base frame number in front of the first extra or offset
					// marker; a leading '#' is dropped in case one is present.
					string subFrameNo = frameNo.Substring(0, i).TrimStart(new char[]{'#'});
					//Not an original frame:
					double space = frmTbl.mFrame0AP ? 
						GetFrameSpacingFwdOfFrame(frmTbl, frameSections, subFrameNo) :
						GetFrameSpacingAftOfFrame(frmTbl, frameSections, subFrameNo);

					double pos1 = GetPosOfFrameNo(frmTbl, subFrameNo);
					// The second position is one spacing further from the base frame, written in
					// offset syntax. The pair is then sorted, because which one is aft depends on
					// the numbering direction.
					double pos2 = GetPosOfFrameNo(frmTbl, subFrameNo + "+"+space.ToString(CultureInfo.InvariantCulture));

					if (pos1 < pos2)
					{
						xPosFrameAft = pos1;
						xPosFrameFwd = pos2;
					}
					else
					{
						xPosFrameAft = pos2;
						xPosFrameFwd = pos1;
					}
				}

			}

			return status;
		}
		#endregion

		#region Compute spacing for a given frameNo
		public static double GetFrameSpacingAtFrame(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, string frameNo)
		{
			if (!IsValidFrameNo(frmTbl, frameNo))
				return csisFrameTableDSF.INVALID_FRAMENO_ENTRY;

			double frameSpacingAft = GetFrameSpacingAftOfFrame(frmTbl, FrameSections, frameNo);
			double frameSpacingFwd = GetFrameSpacingFwdOfFrame(frmTbl, FrameSections, frameNo);

			double frameSpacing = csisFrameTableDSF.INVALID_FRAMENO_ENTRY;
			// The mean is taken only when both neighbour spacings are known; otherwise the
			// INVALID_FRAMENO_ENTRY sentinel passes through.
			if (frameSpacingAft != csisFrameTableDSF.INVALID_FRAMENO_ENTRY && frameSpacingFwd != csisFrameTableDSF.INVALID_FRAMENO_ENTRY)
				frameSpacing = (frameSpacingAft + frameSpacingFwd)/2.0;

			return frameSpacing;
		}


		/// <summary>
		/// Compute the spacing Aft of a given frame
		/// </summary>
		/// <param name="frmTbl">Frame table</param>
		/// <param name="frameNo">Frame number e.g. "2" or "2,A"</param>
		/// <returns>the spacing i millimeter. If computation fail INVALID_FRAMENO_ENTRY is returned</returns>
		public static double GetFrameSpacingAftOfFrame(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, string frameNo)
		{
			if (!IsValidFrameNo(frmTbl,frameNo))
				return csisFrameTableDSF.INVALID_FRAMENO_ENTRY;

			//frame positions on hull may have offset, e.g a frame may is moved relative the given frame spacing
			//So, find the corresponding frame with no offset correction
			string surceFrameNo = GetFrameNoAtPos(frmTbl, FrameSections, GetPosOfFrameNo(frmTbl, frameNo));

			//Extract subvalues
			double spacingAft = csisFrameTableDSF.INVALID_FRAMENO_ENTRY;
			int numFrame = 0, numFrameAft;
			int numExFrame = -1;
			double numOffset = 0;
			int frmSecNo = 0;

			try 
			{
				if (GetFrameNoSubValues(frmTbl, surceFrameNo, ref numFrame, ref numExFrame, ref numOffset))
				{

					// if offset > 0 the spacing is the same as spacing fwd
					if (numOffset > 0)
					{
						spacingAft = GetFrameSpacingFwdOfFrame(frmTbl, FrameSections, surceFrameNo);
					}
						// we might have to use spacing for extra frames
					else
					{
						frmSecNo = GetFrameSectionNo(frmTbl,FrameSections , numFrame);

							//may be a stern frame
							if (numExFrame > 0) 
							{
								// The extra frame at the aft end of the block meets the ordinary
								// frames through the half spacing. That frame is the first one
								// when numbering runs forward and the last one when it runs aft.
								if (((numExFrame == GetExSectionNoOfFrames(frmTbl)) && !IsFrameNoIncrementingFwd(frmTbl)) 
									|| ((numExFrame == 1) && IsFrameNoIncrementingFwd(frmTbl)))
								{ 
									//it's either the last or the first
									spacingAft = GetSpacingAftExFrames(frmTbl, FrameSections);
								}
								else 
								{
									//it's one of the extra frames in the middle, so...
									spacingAft = frmTbl.mExFrameSpacing;
								}
							}
							else 
							{
								numFrameAft = numFrame - GetFrameNoFwdInc(frmTbl);
								if (IsShipLengthenedBetweenFrames(frmTbl, numFrame, numFrameAft)) 
								{
									//we need a half extra frame spacing
									spacingAft = GetSpacingFwdExFrames(frmTbl, FrameSections);
								}
								else
								{
									frmSecNo = GetFrameSectionNo(frmTbl,FrameSections , numFrameAft);
									spacingAft = GetSectionSpacing(FrameSections, frmSecNo);
								}
							}
					}
				}
			}
			catch 
			{
				//fall out here will result in retuning spacingAft = INVALID_FRAMENO_ENTRY;
			}
			return spacingAft;
		}

		/// <summary>
		/// Compute the spacing Fwd of a given frame
		/// </summary>
		/// <param name="frmTbl">Frame table</param>
		/// <param name="frameNo">Frame number e.g. "2" or "2,A"</param>
		/// <returns>the spacing i millimeter. If computation fail INVALID_FRAMENO_ENTRY is returned</returns>
		public static double GetFrameSpacingFwdOfFrame(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, string frameNo)
		{

			if (!IsValidFrameNo(frmTbl, frameNo))
				return csisFrameTableDSF.INVALID_FRAMENO_ENTRY;

			//frame positions on hull may have offset, e.g a frame may is moved relative the given frame spacing
			//So, find the corresponding frame with no offset correction
			string surceFrameNo = GetFrameNoAtPos(frmTbl, FrameSections, GetPosOfFrameNo(frmTbl, frameNo));

			//Extract subvalues
			double spacingFwd = csisFrameTableDSF.INVALID_FRAMENO_ENTRY;
			int numFrame = 0, numFrameFwd;
			double numOffset = 0;
			int numExFrame= -1;
			int frmSecNo=0;

			if (GetFrameNoSubValues(frmTbl, surceFrameNo, ref numFrame, ref numExFrame, ref numOffset)) 
			{
				frmSecNo = GetFrameSectionNo(frmTbl,FrameSections , numFrame);
				//we might have to use spacing for extra frames
				if (numExFrame > 0) 
				{
					// This is the forward-end counterpart of the aft-spacing test: the extra frame
					// next to the ordinary frames forward of the block has a half spacing to them.
					if (((numExFrame == GetExSectionNoOfFrames(frmTbl)) && IsFrameNoIncrementingFwd(frmTbl)) ||
						((numExFrame == 1) && !IsFrameNoIncrementingFwd(frmTbl)))
					{ 
						//it's either the last or the first
						spacingFwd = GetSpacingFwdExFrames(frmTbl, FrameSections);
					}
					else 
					{
						//it's one of the extra frames in the middle, so...
						spacingFwd = frmTbl.mExFrameSpacing;
					}
				}
				else 
				{
					numFrameFwd = numFrame + GetFrameNoFwdInc(frmTbl);
					if (IsShipLengthenedBetweenFrames(frmTbl, numFrame, numFrameFwd))
					{
						//we need a half frame spacing
						spacingFwd = GetSpacingAftExFrames(frmTbl, FrameSections);
					}
					else 
					{
						spacingFwd = GetSectionSpacing(FrameSections, frmSecNo);
					}
				}
			}
			return spacingFwd;
		}
		#endregion

		#region Reference frame
		public static bool IsFrame0RelativToAP(FrameTableDS.CFrametable frmTbl) 
		{
			bool isFrame0RelativToAP = true;
			if (frmTbl != null) 
			{
				isFrame0RelativToAP = frmTbl.mFrame0AP;
			}
			return isFrame0RelativToAP;
		}

		public static bool IsFrameNosFwd(FrameTableDS.CFrametable frmTbl) 
		{
			return frmTbl.mFrame0Fwd;
		}
		#endregion

		#region Frame sections
		/// <summary>
		/// Extract section info from a row in the  table
		/// </summary>
		public static string GetFrameNoAtRow(FrameTableDS.CFrameSection[] FrameSections, int RowNo) 
		{ 
			string fn = null;
			// RowNo is 1-based and converted to a 0-based mIndex. A RowNo past the end gives null
			// or 0; a RowNo of 0 or less still goes to the index lookup, which finds nothing
			// unless some row has that negative mIndex.
			if (FrameSections.GetUpperBound(0) >= RowNo-1) 
			{
				fn = GetFrameNoAtIndex(FrameSections, RowNo-1);
			}
			return fn;
		}
		public static double GetSpacingAtRow(FrameTableDS.CFrameSection[] FrameSections, int RowNo) 
		{
			double space = 0;
			if (FrameSections.GetUpperBound(0) >= RowNo-1) 
			{
				space = GetSpacingAtIndex(FrameSections, RowNo-1);
			}
			return space;
		}

		/// <param name="index">INDEX, not RowNo</param>
		private static string GetFrameNoAtIndex(FrameTableDS.CFrameSection[] FrameSections, int index) 
		{
			string fn = null;
			foreach (FrameTableDS.CFrameSection  row in FrameSections) 
			{
				if (row.mIndex == index) 
				{
					fn = row.mFrameNo;
					break;
				}
			}

			return fn;
		}

		/// <param name="index">INDEX, not RowNo</param>
		private static double GetSpacingAtIndex(FrameTableDS.CFrameSection[] FrameSections, int index) 
		{
			double dist = 0;
			foreach (FrameTableDS.CFrameSection  row in FrameSections) 
			{
				if (row.mIndex == index) 
				{
                    dist = row.mFrameSpacing;
					break;
				}
			}
			
			return dist;
		}

		#endregion


		#region Frame 0 offset
		public static double GetFrame0Offset(FrameTableDS.CFrametable frmTbl ) {
			return frmTbl.mFrame0Offset;
		}

		public static double ShipLbp
		{
			get;
			set;
		}

		#endregion

		#region Core funcs
		/// <summary>
		/// Get the distance from FP or AP? where frame number 0 is located
		/// </summary>
		private static double GetPosOfFrame0(FrameTableDS.CFrametable frmTbl)
		{
			double posOfFrame0 = 0;

			double offsetOfFrame0=frmTbl.mFrame0Offset;
			bool frame0AP = frmTbl.mFrame0AP;
			bool frame0Fwd = frmTbl.mFrame0Fwd;
			double Lbp = 0;

			if (frame0Fwd)
				posOfFrame0 = offsetOfFrame0;
			else
				posOfFrame0 = -offsetOfFrame0;

			// If frame 0 is referenced to FP, its position is shifted by the ship length. ShipLbp
			// is given in metres here and turned into whole millimetres, so 120.5 becomes 120500.
			if (!frame0AP)
			{
				//Need to know the ship length, it's not set as band data yet. ==> Fail with an exception for now
				if (ShipLbp < 0.1)
					throw new System.ApplicationException("Can't use frame table from FP without setting static property csisFrameTableDSF.ShipLbp.");
				Lbp = ShipLbp;
				Lbp = Convert.ToDouble(floor(Lbp * 1000.0 + 0.5), CultureInfo.InvariantCulture);
				posOfFrame0 = posOfFrame0+Lbp;
			}
			return posOfFrame0;
		}

		/// <summary>
		/// Get the position for a frame number. Handle extra frames but not the extra position specified as 2+3,1
		/// </summary>
		private static double GetPosOfOriginalFrameNo(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int frameNo) 
		{
			double pos = 0;
			double relativePosInMM = 0;
			double posOfFrame0 = 0;

			//Get the distance between the frame0 to the specified frame...
			relativePosInMM = GetDistanceBetweenFrames(frmTbl, FrameSections, frameNo, 0);

			posOfFrame0 = GetPosOfFrame0(frmTbl);

			// find if the position is before or after the position for frame0
			if (IsFrameNoIncrementingFwd(frmTbl)) //Frame0 is aft of frameNo
			{
				// For negative frame numbers the signed direction is flipped, because
				// GetDistanceBetweenFrames returns an absolute distance.
				if (frameNo < 0) 
				{
					pos = posOfFrame0 - relativePosInMM;
				}
				else 
				{
					pos = posOfFrame0 + relativePosInMM;
				}
			} 
			else //Frame0 is fwd of framNo, so the "real" position is minus
			{
				if (frameNo < 0) 
				{
					pos = posOfFrame0 + relativePosInMM;
				}
				else 
				{
					pos = posOfFrame0 - relativePosInMM;
				}
			}

			// return the value
			return pos;
		}

		private static double GetRelPosOfExtraFrameNo(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, string exFrameNo)
		{
			double relPos = 0;
			double spacing = 0;
			// Get the relative distance between the first extra and the specified extra.
			long numExFrameNo = NumExFrameNo(frmTbl, exFrameNo);
			spacing = frmTbl.mExFrameSpacing;
			relPos = (numExFrameNo -1)*spacing;	//default)
		
			if (IsFrameNoIncrementingFwd(frmTbl)) //Frame0 is aft of frameNo
			{
				// The first extra frame sits one half spacing beyond the from-frame, and each
				// further extra frame adds one extra spacing. With a 700 mm section spacing and
				// 600 mm extra spacing, extra frame 3 lies 350+1200 = 1550 mm from the from-frame.
				relPos = GetSpacingFwdExFrames(frmTbl, FrameSections) + (numExFrameNo -1)*spacing;
			} 
			else //Frame0 is fwd of frameNo
			{
				relPos = - GetSpacingAftExFrames(frmTbl, FrameSections) - (numExFrameNo -1)*spacing;
			}
			return relPos;
		}

		private static int GetFrameSectionNo(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int frameNo)
		{
			int currSecNumber = 0;
			int firstSection = 0;
			// A non-empty static SectionFrames overrides the section rows. It holds the aft frame
			// number of each section by 1-based section number, and it is shared by all frame
			// tables.
			int arrayLength = csisFrameTableDSF.SectionFrames.GetLength(0);
			if (arrayLength == 0)
			{
				arrayLength = GetNoOfSections(FrameSections);


				if (IsFrameNoIncrementingFwd(frmTbl))
				{
					//start one position forward from the last
					currSecNumber = arrayLength;
					//iterate all sections from end to beginning until
					//CSIS frame number is less then the frame number
					while (firstSection == 0)
					{
						if (GetSectionAftFrameNo(frmTbl,FrameSections , currSecNumber) <= frameNo) 
						{
							firstSection = currSecNumber;
						}
						currSecNumber--;
					}

				}
				else
				{
					//start one position forward from the last
					currSecNumber = arrayLength;
					//iterate all sections from end to beginning until
					//CSIS frame number is less then the frame number
					while (firstSection == 0)
					{
						if (GetSectionAftFrameNo(frmTbl,FrameSections , currSecNumber) >= frameNo) 
						{
							firstSection = currSecNumber;
						}
						currSecNumber--;
					}
				}
			}
			else
			{
				if (IsFrameNoIncrementingFwd(frmTbl))
				{
					//start one position forward from the last
					currSecNumber = arrayLength;
					//iterate all sections from end to beginning until
					//CSIS frame number is less then the frame number
					while (firstSection == 0)
					{
						if (csisFrameTableDSF.SectionFrames[currSecNumber-1] <= frameNo) 
						{
							firstSection = currSecNumber;
						}
						currSecNumber--;
					}

				}
				else
				{
					//start one position forward from the last
					currSecNumber = arrayLength;
					//iterate all sections from end to beginning until
					//CSIS frame number is less then the frame number
					while (firstSection == 0)
					{
						if (csisFrameTableDSF.SectionFrames[currSecNumber-1] >= frameNo) 
						{
							firstSection = currSecNumber;
						}
						currSecNumber--;
					}
				}

			}
			return firstSection;

		}

		private static int GetNoOfSections(FrameTableDS.CFrametable frmTbl) 
		{
			return frmTbl.GetCFrameSectionRows().GetLength(0);
		}

		public static int GetNoOfSections(FrameTableDS.CFrameSection[] FrameSections) 
		{
			return FrameSections.GetLength(0);
		}

		private static double GetFrameSectionExtentAftOfFrame(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int secNo, int frameNo)
		{
			// Get the distance between the frame and the CSIS Frame no in the beginning of the section
			// in the direction towards aft of the frames.

			int firstFrameNo = GetSectionAftFrameNo(frmTbl, FrameSections, secNo);
			double secSpacing = GetSectionSpacing(FrameSections, secNo);
			// Counts whole frames between the section's first frame and frameNo, then adds the
			// extra block when the lengthening lies between them.
			int numFrames = System.Convert.ToInt32(System.Math.Abs(frameNo - firstFrameNo));

			// add with Extra fram section extent if it ends between frames
			double ExSectionBetweenFrames = GetExtraFrameSectionExtentBetweenFrames(frmTbl, frameNo, firstFrameNo);
			double returnValue = (numFrames * secSpacing) + ExSectionBetweenFrames;
			// -100000 is a sentinel for a zero-spacing section; GetFrameNoAtPos treats any
			// negative value as "do not walk sections".
			if (secSpacing.Equals(0)) returnValue = -100000;
			return returnValue;
		}

		private static double GetFrameSectionExtentFwdOfFrame(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int secNo, int frameNo)
		{
			// Get the distance between the frame and the CSIS Frame no in the end of the section
			// in the direction towards aft of the frames.
			int lastFrameNo = GetSectionFwdFrameNo(frmTbl, FrameSections, secNo);

			double secSpacing = GetSectionSpacing(FrameSections, secNo);
			long numFrames = System.Math.Abs(lastFrameNo-frameNo);
			// add with Extra fram section extent if it ends between frames
			double ExSectionBetweenFrames = GetExtraFrameSectionExtentBetweenFrames(frmTbl, frameNo, lastFrameNo);

			return (numFrames * secSpacing) + ExSectionBetweenFrames;
		}

		private static double GetFrameSectionExtent(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int secNo)
		{
			// Get total extent of the section in the direction towards aft of the frames.
			// Note, frames are from aft to fwd		
			int lastFrameNo = GetSectionFwdFrameNo(frmTbl, FrameSections, secNo);
			int firstFrameNo = GetSectionAftFrameNo(frmTbl, FrameSections, secNo);

			int numFrames = GetSectionNoOfFrames(frmTbl, FrameSections, secNo)-1;
			double secSpacing = GetSectionSpacing(FrameSections, secNo);

			// add with Extra frame section extent if it ends between frames
			double ExSectionBetweenFrames = GetExtraFrameSectionExtentBetweenFrames(frmTbl, firstFrameNo, lastFrameNo);

			double returnValue = numFrames*secSpacing+ExSectionBetweenFrames;
			// A zero-spacing section is given a large extent of 100000 so that a forward walk
			// passes over it.
			if (secSpacing.Equals(0)) returnValue = 100000;
			return returnValue;
		}

		private static string GetSectionFrameNoAtPos(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int sec, double secXPos)
		{
			int extraFNo = 0;
			int numberOfSpacingSize = 0;
			double offSetFrame = 0;
			int firstFrameNo = GetSectionAftFrameNo(frmTbl, FrameSections, sec);

            int frameNoFromAft = 0;
            int frameNo = 0;
            int exSecFrameNoRelativeFirstFrame = 0, numberOfExFramesSection = 0;
            int fStart = 0;
			double frameSpacing = GetSectionSpacing(FrameSections, sec);
			double spacingAftExFrames = 0;
			double exSpacing = 0;
			double exFrameSecExtent = 0;
			double xPosInExFrameSec = 0;

			if (frameSpacing.Equals(0)) return FormatFrameNo(frmTbl, 0, 0, 0);

            // The 0.000001 bias stops a position that is an exact multiple of the spacing, such as
            // 1599.9999999 for 1600, from flooring one frame short. The result is then signed by
            // the numbering direction, so with 800 mm spacing, secXPos 1600 gives 2 when numbering
            // runs forward and -2 when it runs aft.
            frameNoFromAft = floor((secXPos/frameSpacing)+0.000001)*GetFrameNoFwdInc(frmTbl); //limit error +-1
            // fStart is the next frame past frameNoFromAft in the numbering direction; it is used
            // to test whether the lengthening falls between the section start and that next frame.
            fStart = frameNoFromAft + GetFrameNoFwdInc(frmTbl);
            if (IsShipLengthenedBetweenFrames(frmTbl, firstFrameNo, firstFrameNo+fStart))
            {
                extraFNo = GetExSectionFromFrameNo(frmTbl);
                spacingAftExFrames = GetSpacingAftExFrames(frmTbl, FrameSections);
                exSpacing = frmTbl.mExFrameSpacing;
                numberOfExFramesSection = GetExSectionNoOfFrames(frmTbl);
                exFrameSecExtent = GetExtraFrameSectionExtent(frmTbl);
                if (IsFrameNoIncrementingFwd(frmTbl)) 
                {
                    exSecFrameNoRelativeFirstFrame = extraFNo-firstFrameNo;
                    xPosInExFrameSec = secXPos-(exSecFrameNoRelativeFirstFrame)*frameSpacing;

                    // The position lies past the whole extra block plus one ordinary spacing, so
                    // it is on ordinary frames forward of the block. The extent is subtracted
                    // first and the remainder is counted in ordinary spacings from the from-frame.
                    if ((xPosInExFrameSec > (exFrameSecExtent+frameSpacing))
                        || xPosInExFrameSec.Equals(exFrameSecExtent+frameSpacing) )
                    {
                        xPosInExFrameSec = xPosInExFrameSec-exFrameSecExtent;
                        extraFNo = extraFNo + floor((xPosInExFrameSec/frameSpacing)+0.000001);
                        offSetFrame = fmod(xPosInExFrameSec, frameSpacing);
                        // fmod can return the full divisor through floating error when the
                        // remainder should be 0; this folds it back to 0 so no "+spacing" offset
                        // is printed.
                        if (offSetFrame.Equals(frameSpacing)) offSetFrame = 0;

                    }
                    else if ((xPosInExFrameSec < spacingAftExFrames) && !(xPosInExFrameSec.Equals(spacingAftExFrames)))
                    {
                        offSetFrame = xPosInExFrameSec;
                    } 
                    else
                    {
                        xPosInExFrameSec = xPosInExFrameSec - spacingAftExFrames;
                        if (xPosInExFrameSec > exFrameSecExtent)
                        {
                            numberOfSpacingSize = numberOfExFramesSection;
                            offSetFrame = xPosInExFrameSec-exFrameSecExtent;
                        }
                        else
                        {
                            // Extra frames count from 1, so a position exactly on the first extra
                            // frame (remainder 0) gives 1. For example, with 600 mm extra spacing,
                            // 1250 mm into the block gives floor(2.083)+1 = 3 and an offset of 50.
                            numberOfSpacingSize = floor((xPosInExFrameSec/exSpacing)+0.000001)+1;
                            offSetFrame = fmod(xPosInExFrameSec, exSpacing);
                            if (offSetFrame.Equals(exSpacing)) offSetFrame = 0;
                        }
                    }
                }
                else
                {
                    // When numbering runs aft, the from-frame lies one number beyond the block in
                    // the position direction, hence the extra -1 in the frame count from the
                    // section start.
                    exSecFrameNoRelativeFirstFrame = firstFrameNo-extraFNo-1;
                    xPosInExFrameSec = secXPos-(exSecFrameNoRelativeFirstFrame)*frameSpacing;

                    if ((xPosInExFrameSec > (exFrameSecExtent+frameSpacing))
                        || xPosInExFrameSec.Equals(exFrameSecExtent+frameSpacing))
                    {
                        xPosInExFrameSec = xPosInExFrameSec-(exFrameSecExtent+frameSpacing);
                        extraFNo = extraFNo - floor((xPosInExFrameSec/frameSpacing)+0.000001);
                        offSetFrame = fmod(xPosInExFrameSec, frameSpacing);
                        if (offSetFrame.Equals(frameSpacing)) offSetFrame = 0;
                    }
                    else if ((xPosInExFrameSec < spacingAftExFrames) && !(xPosInExFrameSec.Equals(spacingAftExFrames)))
                    {
                        // When numbering runs aft, the ordinary frame just aft of the extra block
                        // is one number above the from-frame.
                        extraFNo = extraFNo +1;
                        offSetFrame = xPosInExFrameSec;
                    } 
                    else
                    {
                        xPosInExFrameSec = xPosInExFrameSec - spacingAftExFrames;
                        if (xPosInExFrameSec > exFrameSecExtent)
                        {
                            numberOfSpacingSize = 1;
                            offSetFrame = xPosInExFrameSec-exFrameSecExtent;
                        }
                        else
                        {
                            // Extra frames are numbered against position when numbering runs aft,
                            // so the count is taken back from the last extra frame.
                            numberOfSpacingSize = numberOfExFramesSection - floor((xPosInExFrameSec/exSpacing)+0.000001);
                            offSetFrame = fmod(xPosInExFrameSec, exSpacing);
                            if (offSetFrame.Equals(exSpacing)) offSetFrame = 0;
                        }
                    }
                }
            }
            else 
            {
                if (GetFrameNoFwdInc(frmTbl) == -1)
                {
                    // Positions grow in the opposite direction to the numbers here, so the offset
                    // is measured back to the next frame: 1700 mm with 800 mm spacing gives
                    // 800-100 = 700 from frame firstFrameNo+fStart. An exact multiple leaves no
                    // offset and stays on frameNoFromAft.
                    offSetFrame = (frameSpacing-fmod(secXPos, frameSpacing));
                    if (offSetFrame.Equals(frameSpacing)) offSetFrame = 0;
                    if (offSetFrame == 0)
                    {
                        extraFNo = firstFrameNo+frameNoFromAft;
                    }
                    else
                    {
                        extraFNo = firstFrameNo+fStart;
                    }
                }
                else
                {
                    extraFNo = firstFrameNo+frameNoFromAft;
                    offSetFrame = fmod(secXPos, frameSpacing);
                    if (offSetFrame.Equals(frameSpacing)) offSetFrame = 0;
                }
            }

			frameNo = extraFNo;

			return FormatFrameNo(frmTbl, frameNo, numberOfSpacingSize, offSetFrame);

		}




		private static int GetSectionAftFrameNo(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] frameSections, int secNo)
		{
			int arrayLengt = csisFrameTableDSF.SectionFrames.GetLength(0);
			if (arrayLengt == 0)
			{
				string firstFrameNo = GetFrameNoAtIndex(frameSections, secNo-1);
				if (firstFrameNo == null) throw new Exception("Can't get framesection at index " + (secNo-1).ToString());
				return NumFrameNo(frmTbl, firstFrameNo);
			}
			else
			{
				if ((secNo <= arrayLengt) && (secNo >=1 )) return csisFrameTableDSF.SectionFrames[secNo-1];
			}

			throw new Exception("Can't get framesection at index " + (secNo-1).ToString());
		}


		private static int GetSectionFwdFrameNo(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int secNo)
		{
			int lastFrameNo = 0;
			//in the FrameSection table the sections is sorted from fwd to aft

			if (secNo < GetNoOfSections(FrameSections)) lastFrameNo = GetSectionAftFrameNo(frmTbl, FrameSections, secNo+1);
			else
			{
				// The last section has no next row, so its forward end is pushed to a far frame
				// number in the numbering direction, which stands for an open-ended section.
				if (IsFrameNoIncrementingFwd(frmTbl)) lastFrameNo = NUM_FRAME_NO_STERN;
				else lastFrameNo = -100000;
			}
			return lastFrameNo;
		}


		private static double GetSectionSpacing(FrameTableDS.CFrameSection[] FrameSections, int secNo)
		{
			return GetSpacingAtIndex(FrameSections, secNo-1);
		}
		
		//Extra frames 

		private static int GetFrameNoFwdInc(FrameTableDS.CFrametable frmTbl)
		{
			//+1 if frameNo is no computed  fwd e.g. is frame 0 AP
			int returnValue = 1;
			if (!IsFrameNoIncrementingFwd(frmTbl))
				returnValue = -1;

			return returnValue;
		}


		/// <summary>
		/// True if frameNo1 if positioned before (aft) framNo2
		/// </summary>
		private static bool IsFrameNoAftOf(FrameTableDS.CFrametable frmTbl, int frameNo1, int frameNo2) 
		{
			bool isAft;
			if (IsFrameNoIncrementingFwd(frmTbl)) 
			{
				isAft = frameNo1 < frameNo2;
			}
			else 
			{
				isAft = frameNo1 > frameNo2;
			}

			return isAft;
		}

		/// <summary>
		/// True if frame numbering is "from aft to fwd" = increasing frame no's is in fwd direction
		/// </summary>
		private static bool IsFrameNoIncrementingFwd(FrameTableDS.CFrametable frmTbl)
		{
			return frmTbl.mFrame0AP;
		}	

		/// <summary>
		/// Find if the ships is lengthened between to frame numbers
		/// </summary>
		private static bool IsShipLengthenedBetweenFrames(FrameTableDS.CFrametable frmTbl, int frameNo1, int frameNo2) 
		{
			bool isShipLengthened = false;
			int frameMin = System.Convert.ToInt32(System.Math.Min(frameNo1, frameNo2));
			int frameMax = System.Convert.ToInt32(System.Math.Max(frameNo1, frameNo2));
			int currFrame = 0;
			if (frmTbl.mIsLengthened)
			{
				currFrame = GetExSectionFromFrameNo(frmTbl);
				// Lengthening counts as between two frames when the from-frame is in [min, max).
				// So the pair (from, from+1) is lengthened, but (from-1, from) is not.
				if ((frameMin <= currFrame) && (currFrame < frameMax)) 
				{
					isShipLengthened = true;
				}
			}
			return isShipLengthened;
		}


		private static int GetSectionNoOfFrames(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int secNo)
		{
			int numFrame = GetNoOfSections(FrameSections);
			int firstFrameNo = 0;
			firstFrameNo = GetSectionAftFrameNo(frmTbl, FrameSections, secNo);

			return System.Math.Abs(GetSectionFwdFrameNo(frmTbl, FrameSections, secNo)-firstFrameNo)+1;
		}


		/// <summary>
		/// Get the spacing between beginning of extra frames and the frame aft of them. 
		/// Here is the assumption that the first frame starts at the half spacing for the forward frame. That can be chaned if CSIS support till sth. else.
		/// Another assumption is that it is not allowed to lenghten in half a spacing for the afterst frame
		/// </summary>
		private static double GetSpacingAftExFrames(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections)
		{
			int exSection = GetExSectionFromFrameNo(frmTbl);
			if (!IsFrameNoIncrementingFwd(frmTbl))
			{
				// When numbering runs aft, the frame on the aft side of the block is from+1, so
				// the half spacing is taken from the section that holds it.
				exSection++;
			}

			int sec = GetFrameSectionNo(frmTbl, FrameSections, exSection);
			//spacing of half of the frame spacing close to the extra frames
			return GetSectionSpacing(FrameSections, sec)/2;
		}


		/// <summary>
		/// Get the spacing between extra frames and the frame fwd of them regardless direcion of the frame numbering
		/// </summary>
		private static double GetSpacingFwdExFrames(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections)
		{
			return  GetSpacingAftExFrames(frmTbl, FrameSections);
		}

		/// <summary>
		/// distance between 2 frames, given by their numbers
		/// </summary>
		/// <returns>Distance in millimeter</returns>
		private static double GetDistanceBetweenFrames(FrameTableDS.CFrametable frmTbl, FrameTableDS.CFrameSection[] FrameSections, int frameNo1, int frameNo2)
		{
			int frameMax = 0;
			int frameMin = 0;
			int sectionTop = 0;
			int sectionBott = 0;

			int currSec = 0;

			double spacing=0;
			double relativePosInMM=0;
			double frameSecExtFwd = 0;
			double frameSecExtAft = 0;
			double frameSecs = 0;
			double frameSecExt = 0;

			//find "first" of the two framenumbers
			if (IsFrameNoAftOf(frmTbl, frameNo1, frameNo2))
			{
				frameMin= frameNo1;
				frameMax= frameNo2;
			}
			else
			{
				frameMin= frameNo2;
				frameMax= frameNo1;
			}

			sectionTop = GetFrameSectionNo(frmTbl,FrameSections , frameMin);
			sectionBott = GetFrameSectionNo(frmTbl,FrameSections , frameMax);
			//Get the distance between the current framesection and the number of frames                 
			if (sectionTop == sectionBott)
			{
				spacing = GetSectionSpacing(FrameSections, sectionTop);
				// Inside one section the distance is simply the frame count times the spacing,
				// plus the extra block when it lies in between. For 10 frames at 700 mm with no
				// lengthening this gives 7000.
				relativePosInMM = System.Math.Abs(frameMin-frameMax) * spacing;
				//now add with Extra frame section extent if it ends between
				frameSecExt = GetExtraFrameSectionExtentBetweenFrames(frmTbl, frameNo1, frameNo2);
				relativePosInMM = relativePosInMM + frameSecExt;
			}
			else
			{
				frameSecExtFwd = GetFrameSectionExtentFwdOfFrame(frmTbl, FrameSections, sectionTop, frameMin);
				frameSecExtAft = GetFrameSectionExtentAftOfFrame(frmTbl, FrameSections, sectionBott, frameMax);
				// Whole sections strictly between the two end sections are added in full; the
				// partial ends come from the extent of each end section on its own side of the
				// frame.
				currSec = sectionTop+1;
				while (currSec < sectionBott) 
				{
					//always add to get the total distance
					frameSecs = frameSecs + GetFrameSectionExtent(frmTbl, FrameSections, currSec);
					currSec++;
				}
				relativePosInMM = frameSecExtFwd + frameSecExtAft + frameSecs;
			}
			return relativePosInMM;
		}


		/// <summary>
		/// Get the extent of the extra frame seciton
		///  if not lengthened, the result is 0 
		/// </summary>
		/// <returns>Extent of extra frames in millimeter</returns>
		private static double GetExtraFrameSectionExtent(FrameTableDS.CFrametable frmTbl)
		{
			double exFrameSecExtent = 0;
			double exSpacing = 0;
			if (frmTbl.mIsLengthened)
			{
				// the extra section is: (noOfex-1)*spacing)
				int numberOfExFramesSection = GetExSectionNoOfFrames(frmTbl) - 1;
				exSpacing = frmTbl.mExFrameSpacing;
				exFrameSecExtent = numberOfExFramesSection * exSpacing;
			}
			return exFrameSecExtent;
		}

		private static double GetExtraFrameSectionExtentBetweenFrames(FrameTableDS.CFrametable frmTbl, int frameNo1, int frameNo2) 
		{
			double relativePosInMM = 0;
			//Check if extra frame section "between" the two frames...
			if (IsShipLengthenedBetweenFrames(frmTbl, frameNo1, frameNo2)) 
			{
				relativePosInMM = GetExtraFrameSectionExtent(frmTbl);
			}
			return relativePosInMM;
		}



		/// <summary>
		/// Get the distance between Frame 0 and the framenumber of the first extra frame
		/// Note, frame 0 is computed from the AP, i.e. there might be values of frame0offset if there is now bow rake
		/// </summary>
		private static int GetExSectionFromFrameNo(FrameTableDS.CFrametable frmTbl) 
		{
			string frameNo = null;

			frameNo = frmTbl.mExFrameFromFrame;
			return NumFrameNo(frmTbl, frameNo);
		}
		

		/// <summary>
		/// Get the number of extra frames
		/// </summary>
		private static int GetExSectionNoOfFrames(FrameTableDS.CFrametable frmTbl) 
		{
			int noOfFrames = 0;

			string exFrameFirstNo = null;
			string exFrameLastNo = null;


			if (frmTbl.mIsLengthened) 
			{
				exFrameFirstNo = frmTbl.mExFrameFirstNo;
				exFrameLastNo = frmTbl.mExFrameLastNo;

				noOfFrames =  GetExFrameSectionNoOfFrames(exFrameFirstNo, exFrameLastNo);
			}
			return noOfFrames;
		}


		private static int GetExFrameSectionNoOfFrames(string firstExFrameNo, string lastExFrameNo)
		{
			return NumExFrameNo(firstExFrameNo, lastExFrameNo, lastExFrameNo);
		}




		/// <summary>
		/// Convert to a number
		/// </summary>
		private static int NumFrameNo(FrameTableDS.CFrametable frmTbl, string frameNo) 
		{
		
			int numFrameNo = 0;

			if (frameNo.Length > 0) 
			{
				if (frameNo.Equals(FRAME_NO_STERN)) 
				{
					if (IsFrameNoIncrementingFwd(frmTbl)) 
					{
						// "Stern" maps to the far aft end in the numbering direction, the opposite
						// sign to the open forward end in GetSectionFwdFrameNo.
						numFrameNo = -NUM_FRAME_NO_STERN;
					}
					else
					{
						numFrameNo = NUM_FRAME_NO_STERN;
					}
				}
				else 
				{
					// This uses the current culture and throws on non-integer text, so callers
					// pass only the integer part that GetFrameNoSubs has split off.
					numFrameNo = Convert.ToInt32(frameNo);
				}
			}
			return numFrameNo;
		}




		
		/// <summary>
		/// Convert to a number, allow all from "ac", and check the range
		/// return -1 if illegal
		/// </summary>
		private static int NumExFrameNo(FrameTableDS.CFrametable frmTbl, string exFrameNo) 
		{
		
			string exFrameNoFirst, exFrameNoLast;
			
			exFrameNoFirst = frmTbl.mExFrameFirstNo;
			exFrameNoLast = frmTbl.mExFrameLastNo;

			return NumExFrameNo(exFrameNoFirst, exFrameNoLast, exFrameNo);
		}

		/// <summary>
		/// Convert to a number and check the range
		/// </summary>
		private static int NumExFrameNo(string firstExFrameNo, string lastExFrameNo, string exFrameNo) 
		{
			int short_numExFrameNo = 0;
			int short_numExFrameNoFirst=0;
			int short_numExFrameNoLast=0;
		
			if (exFrameNo.Length > 0) 
			{
				//Variables used to convert into number
				char chrExFrameNo,chrExFrameNoFirst, chrExFrameNoLast;
				chrExFrameNoFirst = chrExFrameNo = chrExFrameNoLast = '\0';

				//Check if it's legal and what is the type of all frame numbers
				int formatTypeFirst = GetExFrameNoFormatType(firstExFrameNo);
				int formatTypeLast = GetExFrameNoFormatType(lastExFrameNo);
				int formatType = GetExFrameNoFormatType(exFrameNo);
				// First, last and the given extra number must all be numeric or all be a single
				// letter; a mix gives EX_FRAME_FORMAT_ILL (-1).
				if (formatTypeFirst != formatTypeLast || formatTypeFirst != formatType) 
				{
					short_numExFrameNo = EX_FRAME_FORMAT_ILL;
				}
				else 
				{
					//Convert to a number
					if (formatTypeFirst == EX_FRAME_FORMAT_NUM)
					{
						short_numExFrameNoFirst = Convert.ToInt32(firstExFrameNo);
						short_numExFrameNoLast = Convert.ToInt32(lastExFrameNo);
						short_numExFrameNo = Convert.ToInt32(exFrameNo);
					}
					else 
					{
						chrExFrameNoFirst = Convert.ToChar(firstExFrameNo);
						chrExFrameNoLast = Convert.ToChar(lastExFrameNo);
                        chrExFrameNo = Convert.ToChar(exFrameNo);
						// Letters map to 1-based alphabet positions ('a' or 'A' gives 1). A range
						// whose case changes from first to last continues past 26, so 'a' to 'C'
						// gives 26+3 = 29.
						short_numExFrameNoFirst = char.ToUpper(chrExFrameNoFirst)-65+1;
                        
						if (char.IsUpper(chrExFrameNoFirst).Equals(char.IsUpper(chrExFrameNoLast))) 
						{
							//chrExFrameNoLast-chrExFrameNoFirst equal number of letters. Note chr is char = ascii and could be both uppercase mixed 
							//type or all lowercase and when computing in ascii we must add 26 to fix it.
							short_numExFrameNoLast = chrExFrameNoLast - chrExFrameNoFirst+1;
						}
						else 
						{
						
							//one is upper case and one is lower case; 
							short_numExFrameNoLast = char.ToUpper(chrExFrameNoLast)-65+1 + 90-65+1;

						}
						if (char.IsUpper(chrExFrameNoFirst).Equals(char.IsUpper(chrExFrameNo))) 
						{
							//chrExFrameNoLast-chrExFrameNoFirst equal number of letters. Note chr is char = ascii and could be both uppercase mixed 
							//type or all lowercase and when computing in ascii we must add 26 to fix it.
							short_numExFrameNo = chrExFrameNo - chrExFrameNoFirst+1;
						}
						else 
						{
							//one is upper case and one is lower case; 
							short_numExFrameNo = char.ToUpper(chrExFrameNo)- char.ToUpper(chrExFrameNoFirst) + 1 + 90-65+1;
						}
					}
					//Valid number only in the range
					if (short_numExFrameNoFirst != 1 || (short_numExFrameNo < short_numExFrameNoFirst) || (short_numExFrameNo > short_numExFrameNoLast)) 
					{
						short_numExFrameNo = EX_FRAME_FORMAT_ILL;
					}
				}
			}
			return short_numExFrameNo;
		}


		private static string FormatFrameNo(FrameTableDS.CFrametable frmTbl, int frameNo, int exFrameNo, double offset)
		{
			string firstExFrameNo = frmTbl.mExFrameFirstNo;
			string lastExFrameNo = frmTbl.mExFrameLastNo;

			string exFrameStr = FormatExFrameNo(exFrameNo, firstExFrameNo, lastExFrameNo);
			string offsetStr;
			if (offset.Equals(0)) 
			{
				offsetStr = "";
			}
			else
			{
				// The "+0.#" format always shows a sign and at most one decimal, so 350.04 prints
				// as "+350" and a negative offset prints with a "-".
				offsetStr = offset.ToString("+0.#", CultureInfo.InvariantCulture);
			}
			string frameNoStr;

			frameNoStr = Convert.ToString(frameNo, CultureInfo.InvariantCulture) + exFrameStr + offsetStr;
			
			return frameNoStr;
		}

		/// <summary>
		/// Format extra frame number, i.e. return text like ",2" or "B", or "" if exFrameNo is not positive
		/// </summary>
		private static string FormatExFrameNo(int exFrameNo, string exFrameFirst, string exFrameLast)
		{
			string exFrameNoStr = "";
			char exFrameChar;
			bool isUpperCase = false;

			
			//not extra frame
			if (exFrameNo <= 0) 
			{
				exFrameNoStr = "";
			}
				//numeric
			else if (GetExFrameNoFormatType(exFrameFirst) == EX_FRAME_FORMAT_NUM) 
			{
				exFrameNoStr = ",";
				exFrameNoStr = exFrameNoStr + Convert.ToString(exFrameNo);
				
			}
			//characters
			else 
			{
				
				// This is the reverse of the mixed-case mapping in NumExFrameNo. With a lower-case
				// start, 27 and above switch to upper case; with an upper-case start, 27 and above
				// switch to lower case.
				if (exFrameFirst.Equals("a")) 
				{
					if (exFrameNo > 26) 
					{
						exFrameNo -= 26;
						isUpperCase = true;
					}
					else 
					{
						isUpperCase = false;
					}
				}
				else if (exFrameNo > 26) 
				{
					exFrameNo = exFrameNo-26;
					isUpperCase = false;
				}
				else 
				{
					isUpperCase = true;
				}
				if (isUpperCase) 
				{
					exFrameChar = Convert.ToChar ( 'A'+exFrameNo-1);
				}
				else 
				{
					exFrameChar = Convert.ToChar ( 'a'+exFrameNo-1);
				}
				exFrameNoStr = Convert.ToString(exFrameChar);

			}

			return exFrameNoStr;
		}




		/// <summary>
		/// Checks if - whole number - EX_FRAME_FORMAT_NUM or - character string  - EX_FRAME_FORMAT_ALPH otherwise EX_FRAME_FORMAT_ILL
		/// </summary>
		private static int GetExFrameNoFormatType(string exFrameNo) 
		{
			int frameType = EX_FRAME_FORMAT_ILL;

			int lengthOfFrame = exFrameNo.Length;
			int numberOfLetters = 0, numberOfNumbers = 0;
			string frameString = "";

			numberOfNumbers = ScanUnsignedNumber(ref exFrameNo, ref frameString);
			numberOfLetters = ScanLetters(ref exFrameNo, ref frameString);

			// An empty string counts as numeric here, since 0 digits equal the length 0.
			if (numberOfNumbers.Equals(lengthOfFrame)) frameType = EX_FRAME_FORMAT_NUM;
			else if ((numberOfLetters == 1) && (lengthOfFrame == 1)) frameType = EX_FRAME_FORMAT_ALPH;

			return frameType;
		}



		/// <summary>
		/// Scans for [+ - ' ' '\t'] [0-9] [.] [0-9]
		/// e.g. frameNoAll = " -2, C + 0.5"
		/// returns 0 if OK
		/// </summary>
		private static int GetFrameNoSubs(string frameNoAll, out string frameNo, out string exFrameNo, out string offset)
		{
			bool isValid = true;
			int scanLen = 0;

			frameNo = "";
			exFrameNo = "";
			offset = "";

			//Trim the string of all excess spaces...
			frameNoAll = frameNoAll.Trim();

			// Get frame number
			scanLen = ScanSignedNumber(ref frameNoAll, ref frameNo);
			if (scanLen <= 0) 
			{
				frameNo = FRAME_NO_ILLEGAL_SUB;
				exFrameNo = FRAME_NO_ILLEGAL_SUB;
				offset = FRAME_NO_ILLEGAL_SUB;
				isValid = false;
			}
			if (isValid) 
			{
				//Skip the comma
				string commaStr = "";
				// The extra frame number is either ",digits" or a letter given straight after the
				// number. More than one letter makes the frame number invalid.
				if (ScanChar(ref frameNoAll, ref commaStr, ",") > 0)
				{
					// Comma is present, scan frameNo
					scanLen = ScanUnsignedNumber(ref frameNoAll, ref exFrameNo);
					if (scanLen <= 0) 
					{
						isValid = false;
					}
				}
				else if (ScanLetters(ref frameNoAll, ref exFrameNo) > 1) 
				{
					isValid = false;
				}
			}
			if (isValid == false) 
			{
				exFrameNo = FRAME_NO_ILLEGAL_SUB;
				offset = FRAME_NO_ILLEGAL_SUB;
			}

			if (isValid) 
			{
				// Get offset
				if (ScanChar(ref frameNoAll, ref offset, "+-")  == 1) 
				{
					scanLen = ScanUnsignedNumber(ref frameNoAll, ref offset);
					if (ScanChar(ref frameNoAll, ref offset, ".") == 1) 
					{
						scanLen += ScanUnsignedNumber(ref frameNoAll, ref offset);
					}
					// An offset sign with no digits, such as "12+", is rejected, as is any text
					// left over after the offset.
					if (scanLen == 0) 
					{
						isValid = false;
					}
				}
				if (frameNoAll.Length != 0) 
				{
					isValid = false;
				}
			}
			if (isValid == false) 
			{
				offset = FRAME_NO_ILLEGAL_SUB;
			}

			if (isValid) { return 0; } else {return -1;}
		}



		//Split frameNo and extract to integers. Return true if all legal and are inside hull frames borders
		private static bool GetFrameNoSubValues(FrameTableDS.CFrametable frmTbl, string frameNo,  ref int numFrameNo, ref int numExFrameNo,
			ref double numOffset)
		{
			bool isAllLegal = true;
			string frameNoSub, exFrameNoSub, offsetSub;
			GetFrameNoSubs(frameNo, out frameNoSub, out exFrameNoSub, out offsetSub);
				
			//Convert to real number and legal range and really inside the hull
			numFrameNo = NumFrameNo(frmTbl, frameNoSub);
			//	check the extra frame no
			if (exFrameNoSub.Equals(FRAME_NO_ILLEGAL_SUB)) 
			{
				numExFrameNo = EX_FRAME_FORMAT_ILL;
				isAllLegal = false;
			}
			else 
			{
				numExFrameNo = NumExFrameNo(frmTbl, exFrameNoSub);
			}
	
			//	Get the offset
			if (offsetSub.Equals(FRAME_NO_ILLEGAL_SUB)) 
			{
				numOffset = -1;
				isAllLegal = false;
			}
			else 
			{
				if (offsetSub.Length > 0)
				{
					numOffset = Convert.ToDouble(offsetSub, CultureInfo.InvariantCulture);
				}
				//make sure limit error to do not grow!
				numOffset = Convert.ToDouble(floor(numOffset * 1000.0 + 0.5), CultureInfo.InvariantCulture);
			}
			return isAllLegal;
		}

		/// <summary>
		/// Check if format and range is legal
		/// </summary>
		private static bool IsValidFrameNo(FrameTableDS.CFrametable frmTbl, string frameNo)
		{
			int numExFrameNo;
			
			string frameNoSub, exFrameNoSub, offsetSub;

			if (!IsLegalFrameNoWithOffset(frameNo)) 
			{
				return false;
			}

			GetFrameNoSubs(frameNo, out frameNoSub, out exFrameNoSub, out offsetSub);

			//	check the extra frame no
			if (exFrameNoSub.Length > 0) 
			{
				if (frmTbl.mIsLengthened == false) 
				{
					return false;
				}
				numExFrameNo = NumExFrameNo(frmTbl, exFrameNoSub);
				if (numExFrameNo < 0) 
				{
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// Is frameNo legal
		/// Allowed format e.g. 3,1+12 or 3a+12
		/// </summary>
		public static bool IsLegalFrameNoWithOffset(string frameNo)
		{
			string frameNoSub, exFrameNoSub, offsetSub;
			bool isAllLegal = true;

			GetFrameNoSubs(frameNo, out frameNoSub, out exFrameNoSub, out offsetSub);

			if (frameNoSub.Equals(FRAME_NO_ILLEGAL_SUB) || exFrameNoSub.Equals(FRAME_NO_ILLEGAL_SUB) ||
				offsetSub.Equals(FRAME_NO_ILLEGAL_SUB)) 
			{
				isAllLegal = false;
			}

			return isAllLegal;
		}

		/// <summary>
		/// Scan for sign (-/+) digit { digit }
		/// </summary>
		/// <param name="str">string to scan in</param>
		/// <param name="strNumber">integer char buffer to update with sign</param>
		private static int ScanSignedNumber(ref string str, ref string strNumber) 
		{
			int n = 0, m;
			if (str.Length > 0) 
			{
				n = ScanChar(ref str, ref strNumber, "+-");
				m = ScanUnsignedNumber(ref str, ref strNumber);
				if (m > 0)
				{
					n += m;
				}
			}
			return n;
		}

		/// <summary>
		/// Scan for digit { digit }
		/// </summary>
		/// <param name="str">string to scan in</param>
		/// <param name="strNumber">integer char buffer to update with digit(s)</param>
		private static int ScanUnsignedNumber(ref string str, ref string strNumber) 
		{
			int n = 0;
			if (str.Length > 0) 
			{
				char[] chars = str.ToCharArray();
				int i = 0;
				do 
				{
					if (char.IsDigit(chars[i])) 
					{
						strNumber = strNumber + chars[i];
						str = str.Remove(0, 1);
						n++;
					}
					// The loop stops at the first non-digit, so it reads only a leading run of
					// digits. If the first char is not a digit, it returns 0 without consuming
					// anything.
					i++;
				} while ((i <= chars.GetUpperBound(0)) && char.IsDigit(chars[i]));
			}
			return n;
		}








		/// <summary>
		/// Scan for one entry of chars in characters
		/// </summary>
		/// <param name="str">string to scan in</param>
		/// <param name="extractedChar">chracter buffer to update</param>
		/// <param name="testChars">string of chars to check</param>
		/// <returns>0 if not char matched or the number of the char that was found</returns>
		private static int ScanChar(ref string str, ref string extractedChar, string testChars) 
		{
			if (str.Length > 0) 
			{
				char[] c = testChars.ToCharArray();
				// Only the first char is tested, and on a match Substring(i,1) with i = 0 takes
				// that same first char.
				int i = str.Substring(0, 1).IndexOfAny(c);
				if (i >= 0) 
				{
					extractedChar = extractedChar + str.Substring(i, 1);
					str = str.Remove(i, 1);
					return 1;
				}
				else 
				{
					return 0;
				}
			}
			return 0;
		}



		/// <summary>
		/// Scan for alphabetic characters, only one char allowed 
		/// Note -> "ABC" is not allowed, only one of allowed range "ABCDEFGHIJKLMNOPQRSTUWXYSabcdefghijklmnopqrstuwxyz"
		/// </summary>
		/// <param name="str">string to scan in</param>
		/// <param name="letters">alphabetic letters buffer to update</param>
		private static int ScanLetters(ref string str, ref string letters) 
		{
			int n = 0;
			if (str.Length > 0) 
			{
				char[] chars = str.ToCharArray();
				int i = 0;
				do 
				{
					if (char.IsLetter(chars[i])) 
					{
						letters = letters + chars[i];
						str = str.Remove(0, 1);
						n++;
					}
					i++;
				} while ((i <= chars.GetUpperBound(0) - 1) && char.IsLetter(chars[i]));
			}
			return n;
		}
		

		#region mathfuncs
		private static double fmod(double x, double y)
		{
			double a;
			a = x / y;
			// This is a floored modulo, so its result has the sign of y, unlike the % operator.
			// For example, fmod(-100, 800) = 700.
			return x - floor(a) * y;

        }

        private static int floor(double x)
        {
            // Convert.ToInt32 overflows for values outside the int range, so positions scaled by
            // 10 or 1000 must stay below about 2.1e9.
            return Convert.ToInt32(Math.Floor(x));
        }
        #endregion

        #endregion

        /// <summary>
        /// Find row in dataset table with primary key to the given DataTable
        /// </summary>
        /// <param name="table">target table of the query</param>
        /// <param name="colname">name of Oid key</param>
        /// <param name="oid">Oid key value</param>
        /// <returns>The requested row (DataRow) or null if not found</returns>
        private static System.Data.DataRow FindByC_OID(System.Data.DataTable table, string colname, string oid)
        {
            // Quotes in the id are doubled so the value stays a single string literal in the
            // DataTable.Select filter; a null id becomes an empty literal and matches only rows
            // whose key is empty.
            System.Data.DataRow[] rows = table.Select(colname + " = '" + (oid ?? "").Replace("'", "''") + "'");
            if (rows.Length == 0)
            {
                return null;
            }
            else if (rows.Length > 1)
            {
                // Duplicate keys only raise a trace assertion; the first matching row is still
                // returned, so callers see one arbitrary row out of the duplicates.
                System.Diagnostics.Trace.Assert(false, "WARNING: There are " + rows.Length.ToString() + 
                    " compartments in table '" + table.TableName + "' with '" + colname + "'='" + oid +  "'.");
            }
            return rows[0];
        }


        /// <summary>
        /// Change internal frametable id.
        /// OBS!Intended for use to support "Save As" fuctionality in Deltaship
        /// </summary>
        /// <param name="vesselId">Ship Id to change all data with </param>
        public static void ChangeInternalShipId(FrameTableDS ds, string vesselId)
        {

            // The new id is made the default for mShipID columns before existing rows are
            // rewritten, so rows added later take it too.
            Misc.DefineDefaultValue(ds, "mShipID", vesselId);

            //Find out if we're forcing a change
            if (ds.CFrametableTable != null && ds.CFrametableTable.Count > 0 && ds.CFrametableTable[0].mShipID != vesselId)
            {
                string oldVesselId = ds.CFrametableTable[0].mShipID;
                foreach (System.Data.DataTable t in ds.Tables)
                {
                    if (t.Columns.Contains("mShipID"))
                    {
                        foreach (System.Data.DataRow r in t.Rows)
                        {
                            r["mShipID"] = vesselId;
                        }
                    }
                }

                //if frametable exists, remove ID to ensure change of ID
                ds.CFrametableTable[0].C_OID = "";
            }
        }






        /// <summary>
        /// Convert a frame number in input syntax (e.g. #32+500) or a plain number to a position in mm
        /// </summary>
        public static double FrameNoToMM(FrameTableDS.CFrametable frametable, string frameNo)
        {
            double mmValue = 0;
            if (frametable != null)
            {
                frameNo = frameNo.Trim();
                // All spaces are removed, so "# 32 + 500" is read the same as "#32+500". A leading
                // '#' marks frame syntax; anything else is read as a plain number.
                frameNo = frameNo.Replace(" ", "");
                if (frameNo.StartsWith("#"))
                {
                    mmValue = GetPosOfFrameNo(frametable, frameNo.Substring(1));
                }
                else
                {
                    mmValue = ConvertStringToDouble(frameNo);
                }
            }

            return mmValue;

        }

        /// <summary>
        /// Get the frame number for a given x-position
        /// </summary>
        /// <param name="x">Position</param>
        /// <returns>Frame no in plain text format e.g. #231-500</returns>
        public static string MMToFrameNo(FrameTableDS.CFrametable frametable, FrameTableDS.CFrameSection[] FrameSections, double x)
        {
            if (frametable == null)
                return "";

            string frameNo = GetFrameNoAtPos(frametable, FrameSections, x);
            if (frameNo == null || frameNo == "")
                return "";

            //Format:
            return "#" + frameNo;
        }


        private static double ConvertStringToDouble(string stringValue)
        {
            string decimalSeperator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            double returnValue = 0.0;
            string doubleFormat = "";

            // The current-culture separator is first turned into '.', then back after filtering.
            // This lets both "." and the local separator be accepted, and a second separator is
            // dropped.
            stringValue = stringValue.Replace(decimalSeperator, ".");

            int decimalCount = 0;
            int eCount = 0;

            foreach (char chr in stringValue)
            {
                switch (chr)
                {

                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        doubleFormat += chr;
                        break;

                    case '.':
                        decimalCount = decimalCount + 1;
                        if (decimalCount == 1)
                        {
                            doubleFormat += decimalSeperator;
                        }
                        break;

                    case 'e':
                    case 'E':
                        eCount = eCount + 1;
                        if (eCount == 1)
                        {
                            doubleFormat += "E";
                        }
                        break;

                    case '-':
                        doubleFormat += "-";
                        break;

                    case '+':
                        doubleFormat += "+";
                        break;
                }
            }
            if (doubleFormat.Length > 0)
            {
                returnValue = Convert.ToDouble(doubleFormat);
            }


            return returnValue;
        }



        /// <summary>
        /// Resort the array framesections.mIndex <> framesections.mFrameNo
        /// </summary>
        /// <param name="sections"></param>
        /// <param name="isFrame0AP"></param>
        public static void GenerateSortedFrameSectionIndex(FrameTableDS.CFrameSection[] sections, bool isFrame0AP)
        {
            if (sections.Length < 1)
                return;

            // mIndex is rewritten to sorted order, ascending from "Stern" for AP tables and
            // descending with "Stern" first for FP tables, because the lookups by index depend on
            // this order.
            List<FrameTableDS.CFrameSection> oSections = isFrame0AP ? sections.ToList().OrderBy(o => o.mFrameNo, new compareFrameNoAP()).ToList() :
                sections.ToList().OrderByDescending(o => o.mFrameNo, new compareFrameNoFP()).ToList();
            for (int i = 0; i < oSections.Count; i++)
            {
                oSections[i].mIndex = i;
            }
        }

        class compareFrameNoAP : IComparer<string>
        {
            int IComparer<string>.Compare(string s1, string s2)
            {
                if (s1 == null || s2 == null)
                    return 0;

                double d1;
                if (s1.ToLower().StartsWith("stern"))
                    d1 = double.MinValue;
                else
                {
                    try
                    {
                        d1 = double.Parse(s1);
                    }
                    catch
                    {
                        // Text that does not parse as a number sorts last in the AP order and,
                        // through MinValue with a descending sort, also last in the FP order.
                        d1 = double.MaxValue;
                    }
                }
                double d2;
                if (s2.ToLower().StartsWith("stern"))
                    d2 = double.MinValue;
                else
                {
                    try
                    {
                        d2 = double.Parse(s2);
                    }
                    catch
                    {
                        d2 = double.MaxValue;
                    }
                }
                return new CaseInsensitiveComparer().Compare(d1, d2);
            }
        }
        class compareFrameNoFP : IComparer<string>
        {
            int IComparer<string>.Compare(string s1, string s2)
            {
                if (s1 == null || s2 == null)
                    return 0;

                double d1;
                if (s1.ToLower().StartsWith("stern"))
                    d1 = double.MaxValue;
                else
                {
                    try
                    {
                        d1 = double.Parse(s1);
                    }
                    catch
                    {
                        d1 = double.MinValue;
                    }
                }
                double d2;
                if (s2.ToLower().StartsWith("stern"))
                    d2 = double.MaxValue;
                else
                {
                    try
                    {
                        d2 = double.Parse(s2);
                    }
                    catch
                    {
                        d2 = double.MinValue;
                    }
                }
                return new CaseInsensitiveComparer().Compare(d1, d2);
            }
        }
    }
}
