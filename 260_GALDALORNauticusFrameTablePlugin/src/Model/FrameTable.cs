/*
 * Keeps a ship's frame table as a workspace item and converts between frame numbers and
 * longitudinal positions in millimetres. The CsisFrameTable object holds the stored data. Its
 * CsisFrameTable setter copies the stored values into properties and builds one FrameSectionEntry
 * per section row. After that, property setters and collection changes write back into the
 * underlying rows, re-sort the section indices and publish FrameTableChanged. Static length
 * values, shared by every instance, drive the normalised-position helpers and the drawing. Two
 * drawing routines render the table: a 3D strip of tick lines and labels, and a 2D list of plot
 * ticks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;

using OBBEBEX.One.Geometry;

using OBBEBEX.One.Graphics;

using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Model;

using GALDALOR.Obrezo.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel;

using GALDALOR.Sesam.Commons.ApplicationCore;

using log4net;

using QuantityTypes;

using DataFlow = GALDALOR.Commons.DataFlow;
using Point = System.Windows.Point;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
	public class FrameTable : Concept, IModel3DFacade, IConceptCategory, IWorkspaceItem, IHasChanged, IFrameTableModel,
		IFrameTable, IMultiUserItem, IModelParameter, IRelationalObject, IModelParameterContainer
	{
		/// <summary>
		/// Only the 3D graphics mode is offered, and it is also what DefaultMode returns.
		/// </summary>
		private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>
		{
			PanelViewModeEnum.Graphics3DView
		};

		/// <summary>
		/// Labels gathered by CreateLineGraphicsFrameEntryList; the billboard text model built in
		/// Get3DGraphics shows this same list.
		/// </summary>
		private readonly List<BillboardTextItem> textItems = new List<BillboardTextItem>();
		private const string ICON_STD = "pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bullet32.png";
		private const string ICON_UNLOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_open16.png";
		private const string ICON_LOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_closed16.png";
		private const string SternIdentificationText = "Stern";
		/// <summary>
		/// Sentinel that the position lookups can return. Results equal to it are treated as a
		/// frame with no position.
		/// </summary>
		private const double UnassignedDouble = 4294967295d;
		/// <summary>
		/// Tolerance used by Convert_FrameToPos when it compares a lookup result with
		/// UnassignedDouble.
		/// </summary>
		private const double UnassignedDoubleThreshold = 1e-8;

		#region PluginModelData

		#region Properties

		public string Name
		{
			// The name is fixed, and the setter discards whatever is assigned.
			get { return "FrameTable"; }
			set { }
		}

		public string Category
		{
			get { return "ShipData"; }
		}

		[XmlIgnore]
		public string ImageUri { get; set; }

		public string FileName { get; set; }

		public bool IsLatest { get; set; } = true;
		public string RelativePath
		{
			get { return "ShipData"; }
		}

		public StorageLevel StorageLevel { get; set; }

		public IModelFacade ModelFacade
		{
			get {  return null; }
		}
		#endregion // Properties

		#region IWorkspaceItem Implementation

		/// <summary>
		/// Builds a fresh table for the current vessel that holds a single section row. That row
		/// uses the stern text as its frame number, a spacing of 1000 and index 0.
		/// </summary>
		public void LoadDefaultValues()
		{
			using (new InitializationScope(false, false))
			{
				string vesselID = GetWorkspace().VesselId;
				csisFrameTable = new CsisFrameTable(vesselID);
				var cFrameSection =
					csisFrameTable.CFrametable;
				csisFrameTable.DataSet.CFrameSectionTable.AddCFrameSection(cFrameSection, string.Empty,
					string.Empty, 0, vesselID, SternIdentificationText, 1000, 0, string.Empty,
					string.Empty);
				// Assigning through the property rather than the field fills the public properties
				// and FrameSections from the new table.
				CsisFrameTable = csisFrameTable;
			}
		}

		public void Save(Stream stream)
		{
			csisFrameTable.WriteStream(stream);
			TimeLoaded = DateTime.Now + TimeSpan.FromSeconds(2); // Pretend that we where loaded in the near future.
		}

		public bool HasChanged()
		{
			return true;
		}

		public void GetBrowserView(IBrowserNode parentNode)
		{
			parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/TableBrowser32.png";
			PluginWorkspace workspace =
				ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
			string owner;
			// When this returns true the unlocked icon is chosen below, unless the item is at
			// standard storage level.
			bool definatlyCheckedOutByOther = workspace.IsCheckedOutToCurrentUser(this, out owner);
			if (!IsLatest)
			{
				// For an item that is not the latest version, the tooltip shows the last history
				// entry instead of the check-out owner.
				owner = workspace.LastHistoryInfo(this);
			}
			BrowserNode item = new BrowserNode
			{
				Name = "Frame table",
				HelpContext = "1_4",
				Object = this,
				WorkspaceItem = this
			};
			item.IsLatest = IsLatest;
			item.IsStorageItem = true;

			if (StorageLevel == StorageLevel.Standard) item.ImageUri = ICON_STD;
			else if (definatlyCheckedOutByOther) item.ImageUri = ICON_UNLOCKED;
			else item.ImageUri = ICON_LOCKED;
			// A blank owner gives no tooltip at all, rather than an empty one.
			item.ToolTip = string.IsNullOrWhiteSpace(owner) ? null : owner;
			parentNode.Children.Add(item);
		}

		public void Open(Stream stream)
		{
			// The load time is recorded before the stream is read.
			TimeLoaded = DateTime.Now;

			string vesselID = GetWorkspace().VesselId;

			// The vessel ID is set before ReadStream so that the read data belongs to the current
			// workspace vessel.
			csisFrameTable = new CsisFrameTable { VesselID = vesselID };
			csisFrameTable.ReadStream(stream);

			using (new InitializationScope(false, false))
			{
				// The setter converts the read rows into FrameSections and the relative-position
				// setting.
				CsisFrameTable = csisFrameTable;
			}
		}

		protected override void OnDetaching()
		{
			if (GetWorkspace() != null)
			{
				// Undoes the registration that the parent-taking constructor performs.
				GetWorkspace().Items.Remove(this);
			}
			base.OnDetaching();
		}

		#endregion // IWorkspaceItem Implementation

		#region IModelView Members

		public IEnumerable<PanelViewModeEnum> SupportedModes
		{
			get { return _supportedModes; }
		}

		public PanelViewModeEnum DefaultMode
		{
			get { return PanelViewModeEnum.Graphics3DView; }
		}

		public bool IsModeSupported(PanelViewModeEnum mode)
		{
			return SupportedModes.Contains(mode);
		}

		#endregion IModelView Members

		[XmlIgnore]
		public DateTime LastTimeActivated { get; set; }

		[XmlIgnore]
		public bool IsSupportingLateLoading { get; set; }

		#region Item history
		public List<HistoryEntry> HistoryLocalCopy { get; } = new List<HistoryEntry>();
		#endregion // Item history

		#endregion //PluginModelData

		#region Constructors
		public FrameTable()
        {
        
        }

		public FrameTable(CompositeConcept parent, string name) : base(parent, name)
		{
			FileName = "FrameTable.xml";
			// Registers the new table in the current workspace, so CurrentInstance can find it and
			// OnDetaching removes it again.
			ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace.Items.Add(this);
		}
		#endregion //Constructors

		#region PropertiesAndFields

		public Guid NpsId { get; set; }

		public CsisFrameTable CsisFrameTable
		{
			get
			{
				return csisFrameTable;
			}
			set
			{
				csisFrameTable = value;
				// While isLoading is set, OnFrameSectionsChanged ignores the Clear/Add calls made
				// by PopulateFrameSections, so no duplicate rows are written into the data set.
				// The property setters below still write the same values back into the row and
				// publish updates.
				isLoading = true;
				Frame0Offset = csisFrameTable.CFrametable.mFrame0Offset;
				IsLengthened = csisFrameTable.CFrametable.mIsLengthened;
				ExFrameFromFrame = csisFrameTable.CFrametable.mExFrameFromFrame;
				ExFrameFirstNo = csisFrameTable.CFrametable.mExFrameFirstNo;
				ExFrameLastNo = csisFrameTable.CFrametable.mExFrameLastNo;
				ExFrameSpacing = csisFrameTable.CFrametable.mExFrameSpacing;
				PopulateFrameSections();
				// Maps the two stored flags to a PosType: Frame0AP chooses AP or FP and Frame0Fwd
				// chooses Fwd or Aft. For example, AP=true and Fwd=false gives AftAp. The
				// RelativePosition setter applies the reverse mapping.
				if (!csisFrameTable.CFrametable.mFrame0Fwd && csisFrameTable.CFrametable.mFrame0AP)
				{
					// The backing field is set directly, so the RemapIndices in the
					// RelativePosition setter does not run during load.
					relativePosition = PosType.AftAp;
				}
				else if (csisFrameTable.CFrametable.mFrame0Fwd && csisFrameTable.CFrametable.mFrame0AP)
				{
					relativePosition = PosType.FwdAp;
				}
				else if (!csisFrameTable.CFrametable.mFrame0Fwd && !csisFrameTable.CFrametable.mFrame0AP)
				{
					relativePosition = PosType.AftFp;
				}
				else if (csisFrameTable.CFrametable.mFrame0Fwd && !csisFrameTable.CFrametable.mFrame0AP)
				{
					relativePosition = PosType.FwdFp;
				}
				else
				{
					relativePosition = PosType.AftAp;
				}
				isLoading = false;
			}
		}

		public string VesselID
		{
			get { return CsisFrameTable.VesselID; }
		}

		public double Frame0Offset
		{
			get
			{
				return frame0Offset;
			}
			set
			{
				// Each of these setters writes to the underlying row first, so saving and
				// checksums see the new value even if SetValue reports no change.
				CsisFrameTable.CFrametable.mFrame0Offset = value;
				SetValue(ref frame0Offset, value);
				OnFrameTableUpdated();
			}
		}

		public bool IsLengthened
		{
			get
			{
				return isLengthened;
			}
			set
			{
				CsisFrameTable.CFrametable.mIsLengthened = value;
				// Unlike the other setters, this one publishes no FrameTableChanged.
				SetValue(ref isLengthened, value);
			}
		}

		public string ExFrameFromFrame
		{
			get
			{
				return exFrameFromFrame;
			}
			set
			{
				CsisFrameTable.CFrametable.mExFrameFromFrame = value;
				SetValue(ref exFrameFromFrame, value);
				OnFrameTableUpdated();
			}
		}

		public string ExFrameFirstNo
		{
			get
			{
				return exFrameFirstNo;
			}
			set
			{
				CsisFrameTable.CFrametable.mExFrameFirstNo = value;
				SetValue(ref exFrameFirstNo, value);
				OnFrameTableUpdated();
			}
		}
		public string ExFrameLastNo
		{
			get
			{
				return exFrameLastNo;
			}
			set
			{
				CsisFrameTable.CFrametable.mExFrameLastNo = value;
				SetValue(ref exFrameLastNo, value);
				OnFrameTableUpdated();
			}
		}

		public double ExFrameSpacing
		{
			get
			{
				return exFrameSpacing;
			}
			set
			{
				CsisFrameTable.CFrametable.mExFrameSpacing = value;
				SetValue(ref exFrameSpacing, value);
				OnFrameTableUpdated();
			}
		}

		public RelationalList<FrameSectionEntry> FrameSections
		{
			get
			{
				// Created lazily. The change handler is attached only once, when the list is first
				// created.
				if (frameSections == null)
				{
					frameSections =
						new RelationalList<FrameSectionEntry>(this, "FrameSections", true);
					frameSections.CollectionChanged += OnFrameSectionsChanged;
				}
				return frameSections;
			}
		}

		public PosType RelativePosition
		{
			get
			{
				return relativePosition;
			}
			set
			{
				// The flags are rewritten and indices remapped only when the value actually
				// changes.
				if (SetValue(ref relativePosition, value))
				{
					switch (relativePosition)
					{
						case PosType.AftAp:
							CsisFrameTable.CFrametable.mFrame0AP = true;
							CsisFrameTable.CFrametable.mFrame0Fwd = false;
							break;
						case PosType.FwdAp:
							CsisFrameTable.CFrametable.mFrame0AP = true;
							CsisFrameTable.CFrametable.mFrame0Fwd = true;
							break;
						case PosType.AftFp:
							CsisFrameTable.CFrametable.mFrame0AP = false;
							CsisFrameTable.CFrametable.mFrame0Fwd = false;
							break;
						case PosType.FwdFp:
							CsisFrameTable.CFrametable.mFrame0AP = false;
							CsisFrameTable.CFrametable.mFrame0Fwd = true;
							break;

					}
					RemapIndices();
				}
			}
		}

		#endregion PropertiesAndFields

		#region Functions
		/// <summary>
		/// Returns one more than the number of entries whose ID reaches the running counter. For
		/// IDs 1, 2, 3 in that order the counter goes 1→2→3→4, so 4 is returned.
		/// </summary>
		public int FindNextFrameSectionId()
		{
			int id = 1;
			foreach (FrameSectionEntry fse in FrameSections)
			{
				if (fse.ID >= id) id++;
			}
			return id;
		}

		/// <summary>
		/// Skipped between LargeUiUpdateBegin and LargeUiUpdateEnd; End then calls this once.
		/// </summary>
		public void RemapIndices()
		{
			if (_suspendUpdates)
			{
				return;
			}

			// Recomputes each section row's mIndex in sorted order, taking the Frame0AP flag into
			// account.
			csisFrameTableDSF.GenerateSortedFrameSectionIndex(csisFrameTable.CFrametable.GetCFrameSectionRows(),
				csisFrameTable.CFrametable.mFrame0AP);
			FrameTableDS.CFrameSection[] sections = csisFrameTable.CFrametable.GetCFrameSectionRows();
			for (int i = 0; i < sections.Length; i++)
			{
				var sec = sections[i];
				// Entries are matched to rows by their CFrameSection, so entries not bound to a
				// row keep their old Index.
				FrameSectionEntry item = FrameSections.FirstOrDefault(xx => xx.CFrameSection.Equals(sec));
				if (item != null)
				{
					item.Index = sec.mIndex;
				}
			}
			// Publishes the change even if no index moved.
			OnFrameTableUpdated();
		}

		public double GetPosition(string frameNo)
		{
			if (TryEvaluateXPosString(frameNo, out _, out var pos, out var error))
			{
				return pos;
			}

			// A failed lookup becomes an ArgumentException that carries the lookup's error text.
			throw new ArgumentException(error);
		}

		public string ToFr(double xPos)
		{
			return GetFrameNoAtPos(xPos);
		}

		public double ToPos(string frame)
		{
			return GetPosition(frame);
		}

		public string GetFrameNoAtPos(double xPos)
		{
			try
			{
				// On a failed lookup the error is only logged and whatever frame value came back
				// is still returned. Only exceptions are rethrown, wrapped in
				// FrameTableParsingException.
				if (!GetFrameNoAtPos(xPos, out var frame, out var error))
				{
					Log.Error(new FrameTableParsingException($"Exception fetching frame number: {error}").ToString());
				}
				return frame;
			}
			catch (Exception e)
			{
				Log.Error($"Error getting frame for position (mm): {xPos}");
				throw new FrameTableParsingException("Exception fetching frame number.", e);
			}
		}

		/// <summary>
		/// These static values are shared by all FrameTable instances. The normalising helpers and
		/// the drawing code read them, and nothing in this class sets them.
		/// </summary>
		[XmlIgnore]
		public static double L { get; set; }

		[XmlIgnore]
		public static double Lll { get; set; }

		[XmlIgnore]
		public static double Lbp { get; set; }

		[XmlIgnore]
		public static double FwdXofLll { get; set; }

		[XmlIgnore]
		public static bool IsHSLC { get; set; }

		[XmlIgnore]
		public static bool IsRUNAV { get; set; }

		[XmlIgnore]
		public static bool IsRUYACHT { get; set; }

		public bool GetPosOfFrameNo(string frame, out double xPos, out string error)
		{
			return csisFrameTable.GetPosOfFrameNo(frame, out xPos, out error);
		}

		public double GetPosOfFrameNo(string frame)
		{
			try
			{
				// Same pattern as GetFrameNoAtPos: a false result is logged and the position is
				// still returned.
				if (!GetPosOfFrameNo(frame, out var pos, out var error))
				{
					Log.Error(new FrameTableParsingException($"Exception fetching frame position: {error}").ToString());
				}
				return pos;
			}
			catch (Exception e)
			{
				Log.Error($"Error getting position for frame: {frame}");
				throw new FrameTableParsingException("Exception fetching frame position.", e);
			}
		}

		public double TryEvaluateXPosString(string frame)
		{
			// A failed evaluation and a real position of 0 both return 0. Use the four-argument
			// overload to tell them apart.
			if (csisFrameTable.TryEvaluateXPosString(frame, out _, out var pos, out _))
			{
				return pos;
			}
			else
			{
				return 0;
			}
		}

		public bool TryEvaluateXPosString(string proposedXPos, out string frame, out double xpos, out string error)
		{
			return csisFrameTable.TryEvaluateXPosString(proposedXPos, out frame, out xpos, out error);
		}

		/// <summary>
		/// Macro format: the first token is the offset of frame 0 in metres, and after that names
		/// and spacings alternate, with spacings in metres. "5, 600, 10, 700" gives offset 5000 mm,
		/// a "Stern" section with spacing 600000 mm, then section "10" with spacing 700000 mm.
		/// </summary>
		public bool ParseFrames(string macro)
		{
			if (csisFrameTable == null || string.IsNullOrEmpty(macro))
			{
				// With a null or empty macro the current table is replaced by an empty one, and
				// the table ends up with no section rows.
				csisFrameTable = new CsisFrameTable();
			}

			if (csisFrameTable.VesselID == null)
			{
				csisFrameTable.VesselID = "testVessel";
			}

			if (csisFrameTable.DataSet == null)
			{
				csisFrameTable.DataSet = new FrameTableDS();
			}

			// Clearing the list here raises a collection change. OnFrameSectionsChanged then only
			// remaps indices, because the clear is not an Add or Remove.
			csisFrameTable.DataSet.Clear();
			FrameSections.Clear();

			// Parsed tables are always treated as frame 0 aft of AP.
			csisFrameTable.CFrametable.mFrame0AP = true;
			csisFrameTable.CFrametable.mFrame0Fwd = false;
			if (macro != null)
			{
				// Splits on both comma and space with empty entries dropped, so "5,600" and "5
				// 600" both tokenise the same way.
				List<string> sections = macro.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
				var curFrameNo = 0;
				var i = 0;
				var frameName = SternIdentificationText;
				foreach (var section in sections)
				{
					var trim = section.Trim();
					if (i == 0)
					{
						if (double.TryParse(trim, System.Globalization.NumberStyles.Any,
							System.Globalization.CultureInfo.InvariantCulture, out double db0))
						{
							csisFrameTable.CFrametable.mFrame0Offset = db0 * 1000;
						}
						else
						{
							// Only an unreadable first token throws. An unreadable spacing token
							// is skipped without adding a row or advancing the section index.
							throw new FormatException("FrameTable. Unable to parse distance to AP.");
						}
					}
					else if ((i % 2) == 0)
					{
						// Tokens at even positions rename the section that the next spacing token
						// will create. The first section keeps the stern name unless a name comes
						// first.
						frameName = section.Trim();
					}
					else
					{
						if (double.TryParse(trim, System.Globalization.NumberStyles.Any,
							System.Globalization.CultureInfo.InvariantCulture, out double db))
						{
							db *= 1000;
							csisFrameTable.DataSet.CFrameSectionTable.AddCFrameSection(
								csisFrameTable.CFrametable,
								string.Empty,
								string.Empty,
								0, string.Empty, frameName, db, curFrameNo, string.Empty, string.Empty);
								curFrameNo += 1;
						}
					}
					i++;
				}
			}
			// Re-assigning fills FrameSections and the relative position from the rebuilt rows.
			CsisFrameTable = csisFrameTable;

			return true;
		}

		public bool IsValid()
		{
			return CheckIfFrameTableValid();
		}

		public string Convert_FrameToPos(string frame)
		{
			try
			{
				FrameTableDS.CFrametable fTable = csisFrameTable.CFrametable;
				// Leading and trailing '#' and spaces are removed, so "#12" and "12" give the same
				// result.
				string pos = frame.Trim('#', ' ');
				double posOfFrame = csisFrameTableDSF.GetPosOfFrameNo(fTable, pos);
				// A sentinel result gives "ERROR". Any exception is returned as its message text
				// instead of being thrown.
				if (Math.Abs(posOfFrame - UnassignedDouble) <
				    UnassignedDoubleThreshold) return "ERROR";
				return posOfFrame.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			catch(Exception ee)
			{
				return ee.Message;
			}
		}

		/// <summary>
		/// Converts a xpos to a string frame representation.
		/// If you request a frame number at a position outside the frame span of the frame table, the
		/// adjacent frame number is provided instead, without taken into account the frame spacing outside the
		/// frame table
		/// </summary>
		/// <param name="pos">the xpos in millimeters </param>
		/// <returns></returns>
		public string Convert_PosToFrame(string pos)
		{
			try
			{
				// Parses with the invariant culture, matching Convert_FrameToPos, which formats with
				// the invariant culture.
				if (double.TryParse(pos, System.Globalization.NumberStyles.Any,
					System.Globalization.CultureInfo.InvariantCulture, out var xpos))
				{
					FrameTableDS.CFrametable fTable = csisFrameTable.CFrametable;
					return csisFrameTableDSF.GetFrameNoAtPos( fTable, fTable.GetCFrameSectionRows(), xpos);
				}
				// Any text that is not a number gives this marker string instead of an exception.
				return "NOT DOUBLE";
			}
			catch (Exception ee)
			{
				return ee.Message;
			}
		}

		public bool GetFrameNoAtPos(double xPos, out string frame, out string error)
		{
			return csisFrameTable.GetFrameNoAtPos(xPos, out frame, out error);
		}

		public bool CheckIfFrameTableValid()
		{
			// Every section other than the stern must have an integer frame number. This check
			// accepts the stern text in any letter case.
			var containsNonNumeric = frameSections.Any(
				x => !IsFrameSectionStern(x) && (!int.TryParse(x.FrameNo, out _)));

			// This count compares case-sensitively, so a table whose only stern entry is written
			// "stern" passes the numeric check but fails here.
			var oneStern = frameSections.Count(x => x.FrameNo.Equals(SternIdentificationText)) == 1;

			return !containsNonNumeric && oneStern;
		}

		private static bool IsFrameSectionStern(FrameSectionEntry x)
		{
			return string.Equals(x.FrameNo, SternIdentificationText, StringComparison.OrdinalIgnoreCase);
		}
		#endregion // Functions

		#region internal
		private void PopulateFrameSections()
		{
			FrameSections.Clear();
			foreach (
				FrameTableDS.CFrameSection section in
					csisFrameTable.DataSet.CFrameSectionTable.Select().Cast<FrameTableDS.CFrameSection>())
			{
				var item = new FrameSectionEntry();
				FrameSections.Add(item);
				// The ID is assigned after the entry is added to the list, so the entry is part of
				// the scan.
				item.ID = FindNextFrameSectionId();
				item.SetNewCFrameSectionRow(section);
			}
		}
		private void OnFrameSectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Ignores changes made while the setter is loading and before any table exists.
			if (isLoading || csisFrameTable == null)
			{
				return;
			}

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						// Only the first new item is written to the data set. A missing frame
						// number is stored as "0".
						var item = e.NewItems.OfType<FrameSectionEntry>().First();

						FrameTableDS.CFrameSection section = csisFrameTable.DataSet.CFrameSectionTable.AddCFrameSection(
							csisFrameTable.CFrametable, item.Name ?? string.Empty, string.Empty,
							0, VesselID, item.FrameNo ?? "0", item.FrameSpacing, 0, string.Empty,
							string.Empty);
						// Binding the row is kept out of the undo journal, so the add counts as
						// one user action.
						using (GetJournalService().Suspend())
						{
							item.SetNewCFrameSectionRow(section);
						}
						break;
					}
				case NotifyCollectionChangedAction.Remove:
					{
						var oldItem = e.OldItems.OfType<FrameSectionEntry>().First();

						// The row to remove is found by frame number, so of two rows with the same
						// number the first one is deleted.
						var section = csisFrameTable.DataSet.CFrameSectionTable.FirstOrDefault(x => x.mFrameNo == oldItem.FrameNo);
						if (section != null)
						{
							csisFrameTable.DataSet.CFrameSectionTable.RemoveCFrameSection(section);
						}
						break;
					}
			}
			// Runs after every handled change, including Reset, to keep Index values in order.
			RemapIndices();
		}

		/// <summary>
		/// Must be paired with LargeUiUpdateEnd. In between, RemapIndices and change notifications
		/// are suppressed.
		/// </summary>
		internal void LargeUiUpdateBegin()
		{
			_suspendUpdates = true;
		}

		internal void LargeUiUpdateEnd()
		{
			_suspendUpdates = false;
			RemapIndices();
		}

		internal void OnFrameTableUpdated()
		{
			if (!_suspendUpdates)
			{
				// Null-conditional calls let this run when no service container or aggregator is
				// available.
				ServiceContainer.Current?.Resolve<IEventAggregator>()?.Publish(new FrameTableChanged());
			}
		}

		#endregion // internal

		#region Private
		private static readonly ILog Log =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private CsisFrameTable csisFrameTable;

		private string exFrameFirstNo;
		private string exFrameFromFrame;
		private string exFrameLastNo;
		private double exFrameSpacing;
		private double frame0Offset;
		private RelationalList<FrameSectionEntry> frameSections;
		private bool isLengthened;
		/// <summary>
		/// True only inside the CsisFrameTable setter.
		/// </summary>
		private bool isLoading;
		/// <summary>
		/// Set by LargeUiUpdateBegin and cleared by LargeUiUpdateEnd.
		/// </summary>
		private bool _suspendUpdates;
		private PosType relativePosition;
		#endregion // Private

		#region IWorkspaceItem Members

		string IWorkspaceItem.ScriptableName
		{
			get { return base.ScriptableName; }
			set { base.ScriptableName = value; }
		}

		/// <summary>
		/// The table is set up by LoadDefaultValues or Open; the plugin interface's Initialize has nothing to add.
		/// </summary>
		void IWorkspaceItem.Initialize()
		{
		}
		#endregion // IWorkspaceItem Members

		#region ModelCheckin

		/// <summary>
		/// UserName of checked out user
		/// </summary>
		public string Owner { get; set; }

		/// <summary>
		/// When model was opened.
		/// </summary>
		public DateTime TimeLoaded { get; private set; }

		public string LockedIcon
		{
			get { return ICON_LOCKED; }
		}

		public string UnlockedIcon
		{
			get { return ICON_UNLOCKED; }
		}

		/// <summary>
		/// Returns an item that keeps track of staus for this model.
		/// </summary>
		public IWorkspaceItem StorageMaster
		{
			get { return this; }
		}
		/// <summary>
		/// Create a checksum for the concept 
		/// </summary>
		/// <returns>checksum for the frametable (The underlying CsisFrameTable)</returns>
		public byte[] CheckSum()
		{
			return csisFrameTable.CheckSum();
		}
		/// <summary>
		///  Returns true if checksum is identical. Used to see if a temp item has been changed.
		/// </summary>
		public bool CheckSumSame(byte[] was)
		{
			return csisFrameTable.CheckSumSame(was);
		}

		private GALDALOR.Commons.Plugin.Model.ViewContext _viewContext = new ViewContext();

		#endregion //ModelCheckin

		#region ModelInterfaces

		public static double GetXdlAtPos(double xPos)
		{
			// A length that is zero, negative or NaN gives 0 instead of dividing by it.
			if (!(L > 0)) return 0;
			double xdl; 
			// With IsHSLC this reduces to xPos/L. Otherwise it is 1-(Lbp-xPos)/L: with L=100,
			// Lbp=98 and xPos=49 that is 0.51.
			if (IsHSLC)
			{
				xdl = 1d - (L - xPos) / L;
			}
			else
			{
				xdl = 1d - (Lbp - xPos) / L;
			}
			// Clamped to [0, 1], so positions beyond either end give 0 or 1.
			xdl = Math.Max(0.0d, Math.Min(1.0d, xdl));
			return xdl;
		}

		public static double GetXllInMillimeterAtPos(double xPos)
		{
			// Shifts xPos so that FwdXofLll-Lll becomes zero, then scales by 1000. FwdXofLll=105,
			// Lll=100 and xPos=30 give 25000.
			var minlll = FwdXofLll - Lll;
			return (xPos - minlll) * 1000;
		}

		public static double GetXlldLll(double xll)
		{
			// Returns 0 when Lll is not positive, and clamps the ratio to [0, 1].
			if (!(Lll > 0)) return 0;
			var xlld = xll / Lll;
			xlld = Math.Max(0.0d, Math.Min(1.0d, xlld));
			return xlld;
		}

		public static FrameTable CurrentInstance()
		{
			var service = ServiceContainer.Current?.Resolve<IWorkspaceService>();
			if (service == null)
			{
				return null;
			}

			var workspace = service.CurrentWorkspace;
			if (workspace == null)
			{
				return null;
			}

			// Returns the first frame table in the workspace, or null when there is no service,
			// workspace or table.
			return workspace.Items.OfType<FrameTable>().FirstOrDefault();
		}

		public List<IModelParameter> GetGlobalModelParameters()
		{
			return new List<IModelParameter> { this };
		}

		#endregion // ModelInterfaces

		#region ShowModel

		public OBBEBEX.One.Graphics.Model GraphicModel { get; private set; }
		public ViewContext ViewContext { get { return _viewContext; } }

		
		public void AddViewCases(ICollection<IViewCase> viewCases)
		{
			// not used
		}

		public void CreateContextMenu(object contextMenu)
		{
			// not used
		}

		public OBBEBEX.One.Graphics.Model Get3DGraphics(DataFlow.IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
		{
			try
			{
				var geometry = new CompositeModel(factory);
				GraphicModel = geometry;
				// Kept out of the bounds so the strip below the hull does not change zoom extents.
				GraphicModel.IncludeInBounds = false;
				
				// Rebuilds textItems before the text model below takes the list.
				CreateLineGraphicsFrameEntryList(factory, geometry);

				var textColor = Colors.Gray;

				var textModel = new BillboardTextModel(factory)
				{
					Background = Colors.Transparent,
					Foreground = textColor,
					Items = textItems,
				};
				geometry.Add(textModel);

				geometry.SetSelectabilityIncludingChildren(false);
			}
			catch (Exception ee)
			{
				// Any failure is logged and null is returned instead of a model.
				Log.Error(ee.Message);
				return null;
			}
			return GraphicModel;
		}

		public IBoundingBox GetBoundingBox()
		{
			return null;
		}


		public ICollection<IGeometryPart> GetGeometryParts()
		{
			return null;
		}

		public ICollection<IStructuralPart> GetStructuralParts()
		{
			return null;
		}
		private void CreateLineGraphicsFrameEntryList(IGraphicsFactory factory, CompositeModel geometry)
		{
			try
			{
				textItems.Clear();
				// Table positions are in millimetres and scene coordinates in metres, hence the
				// /1000 and *1000 conversions below.
				if (CsisFrameTable == null || CsisFrameTable.CFrametable == null)
				{
					return;
				}
				FrameTableDS.CFrametable cFrameTable = CsisFrameTable.CFrametable;
				FrameTableDS.CFrameSection[] frameTableEntries = cFrameTable.GetCFrameSectionRows();
				if (frameTableEntries.Length == 0) return;
				double frameTableHeight = -0.2d; //low but not on the frames
				double xAP = 0;
				// AP sits at scene x=0 and FP at Lbp. Each gets a short marker and a label below
				// the strip.
				CreateLineGraphics(factory, geometry, new Point3D(xAP, 0, (frameTableHeight - 3.25)), new Point3D(xAP, 0, (frameTableHeight - 3.5)));
				textItems.Add(new BillboardTextItem("AP", new Point3D(xAP, 0, (frameTableHeight - 4)), 0, 0));

				double xFP = xAP + Lbp;
				CreateLineGraphics(factory, geometry, new Point3D(xFP, 0, (frameTableHeight - 3.25)), new Point3D(xFP, 0, (frameTableHeight - 3.5)));
				textItems.Add(new BillboardTextItem("FP", new Point3D(xFP, 0, (frameTableHeight - 4)), 0, 0));

				// The tick range starts 3 m beyond AP and FP and widens to include every defined
				// frame position.
				double minPos = (xAP - 3) * 1000, maxPos = (xFP + 3) * 1000;
				List<double> positionList = new List<double>();
				foreach (FrameTableDS.CFrameSection frameTableEntry in cFrameTable.GetCFrameSectionRows())
				{
					string frameNo = frameTableEntry.mFrameNo;
					// The stern row is looked up as frame "0".
					if (frameNo == SternIdentificationText) frameNo = "0";
					double pos = csisFrameTableDSF.GetPosOfFrameNo(cFrameTable, frameNo);
					if (pos == UnassignedDouble) continue;
					if (pos < minPos) minPos = pos;
					if (pos > maxPos) maxPos = pos;
					CreateLineGraphics(factory, geometry, new Point3D(pos / 1000, 0, frameTableHeight), new Point3D(pos / 1000, 0, (frameTableHeight - 2)));
					textItems.Add(new BillboardTextItem(frameNo.ToString(), new Point3D(pos / 1000, -0.2, (frameTableHeight - 2.5)), 0, 0));
					positionList.Add(pos);
				}
				
				positionList.Sort();
				
				// Ticks are kept at least 1/200 of the range apart. With a 106000 mm range the
				// minimum is 530, so a spacing of 200 doubles to 400 and then 800.
				double minDistance = (maxPos - minPos) / 200;
				if (positionList.Count > 0)
				{
					double firstDefinedFramePosition = positionList[0];
					string firstDefinedFrame = csisFrameTableDSF.GetFrameNoAtPos(cFrameTable, frameTableEntries, firstDefinedFramePosition);
					double spacingAft = csisFrameTableDSF.GetFrameSpacingAftOfFrame(cFrameTable, frameTableEntries, firstDefinedFrame);
					// Spacings below 10 are skipped. Among other things, this keeps a zero spacing
					// out of the doubling loop, which would never end.
					if (spacingAft != UnassignedDouble && spacingAft >= 10)
					{
						while (spacingAft < minDistance)
						{
							spacingAft *= 2;
						}
						// Steps aft from the first defined frame until the range start.
						for (double xPos = firstDefinedFramePosition; xPos > minPos; xPos -= spacingAft)
						{
							if (xPos > minPos - 10 && xPos < maxPos + 10)
							{
								string frameName = csisFrameTableDSF.GetFrameNoAtPos(cFrameTable, frameTableEntries, xPos);
								// Frames whose name ends in "0" get a full-length tick and a
								// label; all others get a half-length tick with no label.
								bool small = !frameName.EndsWith("0");

								CreateLineGraphics(factory, geometry, new Point3D(xPos / 1000, 0, frameTableHeight),
									new Point3D(xPos / 1000, 0, (frameTableHeight - (small ? 1 : 2))));
								if (!small)
									textItems.Add(new BillboardTextItem(frameName, new Point3D(xPos / 1000, -0.2, (frameTableHeight - 2.5)), 0, 0));
							}
						}
					}
				}



				for (int xi = 0; xi < positionList.Count; xi++)
				{
					double xPos = positionList[xi];
					string frameName = csisFrameTableDSF.GetFrameNoAtPos(cFrameTable, frameTableEntries, xPos);
					double spacingFwd = csisFrameTableDSF.GetFrameSpacingFwdOfFrame(cFrameTable, frameTableEntries, frameName);
					if (spacingFwd != UnassignedDouble)
					{
						if (spacingFwd < 10) continue;
						while (spacingFwd < minDistance) spacingFwd *= 2;
						// Each defined frame's forward spacing applies up to the next defined
						// frame, or up to the range end after the last one.
						double maxX = xi + 1 < positionList.Count ? positionList[xi + 1] : maxPos;
						for (double tickPos = xPos; tickPos < maxX; tickPos += spacingFwd)
						{
							if (tickPos > minPos - 10 && tickPos < maxPos + 10)
							{
								string frameName1 = csisFrameTableDSF.GetFrameNoAtPos(cFrameTable, frameTableEntries, tickPos);
								bool small = !frameName1.EndsWith("0");

								CreateLineGraphics(factory, geometry, new Point3D(tickPos / 1000, 0, frameTableHeight),
										new Point3D(tickPos / 1000, 0, (frameTableHeight - (small ? 1 : 2))));
								if (!small)
									textItems.Add(new BillboardTextItem(frameName1, new Point3D(tickPos / 1000, -0.2, (frameTableHeight - 2.5)), 0, 0));
							}
						}//for tickPos in the forward spacing interval
					}
				} //for all frame table elements

			}
			catch (Exception ee)
			{
				// Errors are written to the console, and the ticks drawn so far remain in the
				// model.
				Console.WriteLine(ee.Message);
			}
		}

		public void DestroyGraphicModel()
		{
			GraphicModel = null;
		}

		private OBBEBEX.One.Graphics.Model CreateLineGraphics(IGraphicsFactory factory, CompositeModel geometry, Point3D start, Point3D end)
		{
			// Each line gets its own composite wrapper inside geometry, and the wrapper is also
			// returned.
			CompositeModel model = new CompositeModel(factory);

			List<Point3D> positionList = new List<Point3D>();
			positionList.Add(new Point3D(start.X, start.Y, start.Z));
			positionList.Add(new Point3D(end.X, end.Y, end.Z));

			List<int> indexList = new List<int>();
			indexList.Add(0);
			indexList.Add(1);

			LineModel line = new LineModel(factory);
			// BeginInit/EndInit group the colour and geometry assignments into one initialisation.
			line.BeginInit();
			line.Color = Colors.Gray;
			line.Geometry = new LineGeometry(factory) { Vertices = new OBBEBEX.One.Graphics.VertexCollection(factory) { Positions = positionList }, LineIndices = new IndexCollection(factory) { Indices = indexList } };
			line.EndInit();

			model.Add(line);

			geometry.Add(model);
			return model;
		}

		public void MakeFrameTablePlotTicks(ObservableList<FrameTableGr> frameTablePlot, double grx, double scaleY) //make ticks for frame table after call to AddToDraw
		{
			frameTablePlot.Clear();
			var fTable = CsisFrameTable;
			// Uses Lbp when it is positive and L otherwise, as the length that maps to the plot
			// width grx.
			var l = Lbp > 0 ? Lbp : L;
			const double xMinMarker = 26;  // smallest distance to set a number
			const double xMinTick = 10;  // smallest distance to draw a tick
			var ymarktick = 12 * scaleY;  // the y coord of the text where tickmarks are used
			var ynotick = 15 * scaleY;    // the y coord of the text where tick mask are not used
			var startFrameNo = 0;
			var isFrame0RelativToAP = fTable.IsFrame0RelativToAP();
			if (isFrame0RelativToAP)
			{
				// Finds the starting frame number from the closest frame at AP (0) or at FP
				// (l*1000). The number is parsed after the first character, and 0 is used if
				// parsing fails.
				var frameNoStr = fTable.GetClosestFrame(0);
				if (frameNoStr.Length > 1) if (!int.TryParse(frameNoStr.Substring(1), out startFrameNo)) startFrameNo = 0;
			}
			else
			{
				var frameNoStr = fTable.GetClosestFrame(l * 1000);
				if (frameNoStr.Length > 1) if (!int.TryParse(frameNoStr.Substring(1), out startFrameNo)) startFrameNo = 0;
			}
			var lastx = -1000000.0;
			var lasttickx = -100000.0;
			// At most 3000 frames are tried from the start frame.
			for (var istart = startFrameNo; istart < 3000; istart++)
			{
				var xPos = fTable.GetPosOfFrameNo("#" + istart);
				// Scales mm to plot units: with grx=1000 and l=100, a frame at 5000 mm sits at 50.
				var grXpos = grx * xPos / (l * 1000);
				// Frames closer than 10 units to the last one drawn are skipped. For example, 50
				// after 42 is dropped and lastx stays at 42.
				if (Math.Abs(grXpos - lastx) < xMinTick) continue; // smaller than xMinTick so skip
				lastx = grXpos;
				// A frame gets a number and the higher text position only when it is 26 or more
				// units from the last numbered frame.
				var tick = Math.Abs(grXpos - lasttickx) >= xMinMarker;
				if (tick)
				{
					lasttickx = grXpos;
				}
				frameTablePlot.Add(new FrameTableGr {X = grXpos, Y = tick ? ymarktick : ynotick, Text = tick ? istart.ToString() : string.Empty});
				// Stops after the first frame beyond L*1000 when frame 0 is relative to AP, or
				// below 0 otherwise. That frame is still added.
				if (isFrame0RelativToAP && (xPos > (L * 1000)) || !isFrame0RelativToAP && (xPos < 0)) break;
			}
		}
		#endregion // ShowModel
	}
}
