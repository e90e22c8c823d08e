/*
 * Keeps the bracket templates read from the ship data set's CBracketTemplates table and offers
 * filtered pick lists of them by attachment and bracket type. Assigning CsisShipData rebuilds the
 * list from the table rows and hooks a change handler. The handler calls OnRemove on removed
 * templates and puts detached or deleted rows back into the data set when templates are added
 * again, as undo and redo do. AddDefaultBrackets adds any of fourteen fixed type pairs that are
 * missing, all inside one undo scope. TrippingBrackets gives a tripping-only view over a Brackets
 * instance.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// This is a collection of bracket templates.
    /// </summary>
    public class Brackets : WorkspaceObject
    {
        /// <summary>
        /// Null until CsisShipData is first set to a non-null value. BracketList, every selection
        /// list and NewIfMissing read it without a null check, so that assignment must come first.
        /// </summary>
        private RelationalList<BracketTemplate> _bracketList;
        #region Constructors

        public Brackets( ) : base()
        {
            _registerInDataFlow = false;
        }

        #endregion Constructors

        #region Methods

        private CsisShipData csisShipData;
        [XmlIgnore]
        public CsisShipData CsisShipData
        {
            get => csisShipData;
            set
            {
                // Unhooks the handler before the rebuild, so the Clear and the reload below don't
                // run OnRemove or RestoreCsis. Unhooking first also keeps the handler from being
                // attached twice over repeated assignments.
                if (_bracketList != null)
                    _bracketList.CollectionChanged -= EndConnectionListOnCollectionChanged;
                csisShipData = value;
                // Assigning null keeps the current list contents and leaves the handler unhooked.
                if (csisShipData != null)
                {
                    // The existing list instance is cleared and reused rather than replaced, so
                    // callers holding BracketList keep seeing the same object.
                    if (_bracketList != null)
                        _bracketList.Clear();
                    else
                        _bracketList = new RelationalList<BracketTemplate>(this, nameof(BracketList), true);
                    // Each table row becomes one BracketTemplate wrapping that row, in the order
                    // the rows are returned.
                    foreach (ShipDataDS.CBracketTemplatesRow row in csisShipData.DataSet.CBracketTemplates.Select( ))
                    {
                        _bracketList.Add(new BracketTemplate(row));
                    }
                    if (_bracketList != null)
                        _bracketList.CollectionChanged += EndConnectionListOnCollectionChanged;
                }
            }
        }

        public RelationalList<BracketTemplate> BracketList
        {
            get => _bracketList;
        }

        /// <summary>
        /// Only tripping-bracket templates of type NoneKH whose row is neither deleted nor detached
        /// are listed, keyed by nullable int id. A null key with an empty name always comes first.
        /// Example: live templates with ids 3 and 7 give (null, ""), (3, name), (7, name).
        /// </summary>
        public List<KeyValuePair<int?, string>> SelectionList_TrippingBrackets ///for enum brkTemplate
        {
            get
            {
                var l = BracketList.Where(s => s.mAttachmentType == StiffenerAttachmentTypes.TripBracket && s.mBracketType == BracketTypes.NoneKH && s.dataRow.RowState != DataRowState.Deleted && s.dataRow.RowState != DataRowState.Detached).Select(x => new KeyValuePair<int?, string>(x.mId, x.mName)).ToList( );
                l.Insert(0, new KeyValuePair<int?,string>(null, string.Empty));
                return l;
            }
        }

        /// <summary>
        /// Keys are IdStr strings. The list is framed by a null key with an empty name at the front
        /// and a "-1" key labelled "None" at the end, so a bound field can hold either of the two.
        /// </summary>
        public List<KeyValuePair<string, string>> SelectionListStr_WebStiffToes ///for string brkTemplate
        {
            get
            {
                var l = BracketList.Where(s => s.mAttachmentType == StiffenerAttachmentTypes.WebStiff && s.dataRow.RowState != DataRowState.Deleted && s.dataRow.RowState != DataRowState.Detached).Select(x => new KeyValuePair<string, string>(x.IdStr, x.mName)).ToList( );
                l.Insert(0, new KeyValuePair<string, string>(null, string.Empty));
                l.Add(new KeyValuePair<string, string>("-1", "None"));
                return l;
            }
        }

        /// <summary>
        /// Built like the web-stiffener list, but from backing-bracket templates.
        /// </summary>
        public List<KeyValuePair<string, string>> SelectionListStr_BackingBrackets ///for string brkTemplate
        {
            get
            {
                var l = BracketList.Where(s => s.mAttachmentType == StiffenerAttachmentTypes.BackingBracket && s.dataRow.RowState != DataRowState.Deleted && s.dataRow.RowState != DataRowState.Detached).Select(x => new KeyValuePair<string, string>(x.IdStr, x.mName)).ToList( );
                l.Insert(0, new KeyValuePair<string, string>(null, string.Empty));
                l.Add(new KeyValuePair<string, string>("-1", "None"));
                return l;
            }
        }

        /// <summary>
        /// Takes every tripping-bracket type except NoneKH, the complement of
        /// SelectionListStr_TrippingBrackets below. NoneSH tripping templates therefore appear
        /// here.
        /// </summary>
        public List<KeyValuePair<string, string>> SelectionListStr_TrippingBracketToes   ///for string brkTemplate
        {
            get
            {
                var l = BracketList.Where(s => s.mAttachmentType == StiffenerAttachmentTypes.TripBracket && s.mBracketType != BracketTypes.NoneKH && s.dataRow.RowState != DataRowState.Deleted && s.dataRow.RowState != DataRowState.Detached).Select(x => new KeyValuePair<string, string>(x.IdStr, x.mName)).ToList( );
                l.Insert(0, new KeyValuePair<string, string>(null, string.Empty));
                l.Add(new KeyValuePair<string, string>("-1", "None"));
                return l;
            }
        }

        /// <summary>
        /// Same filter as SelectionList_TrippingBrackets, but with string keys and the trailing
        /// "-1"/"None" entry.
        /// </summary>
        public List<KeyValuePair<string, string>> SelectionListStr_TrippingBrackets ///for string brkTemplate
        {
            get
            {
                var l = BracketList.Where(s => s.mAttachmentType == StiffenerAttachmentTypes.TripBracket && s.mBracketType == BracketTypes.NoneKH && s.dataRow.RowState != DataRowState.Deleted && s.dataRow.RowState != DataRowState.Detached).Select(x => new KeyValuePair<string, string>(x.IdStr, x.mName)).ToList( );
                l.Insert(0, new KeyValuePair<string, string>(null, string.Empty));
                l.Add(new KeyValuePair<string, string>("-1", "None"));
                return l;
            }
        }

        /// <summary>
        /// Only Remove and Add actions are handled. Replace, Move and Reset notifications pass
        /// through with no effect.
        /// </summary>
        private void EndConnectionListOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                // Only BracketTemplate items get OnRemove. Other item types in OldItems are
                // skipped.
                foreach (object removeItem in e.OldItems)
                {
                    if (removeItem is BracketTemplate p)
                        p.OnRemove( );
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                //handling undo/redo
                foreach (var p in e.NewItems.OfType<BracketTemplate>( ))
                {
                    // Templates whose row is still attached and not deleted are left alone. Only
                    // rows cut off by an earlier removal are restored.
                    if (p.dataRow.RowState == DataRowState.Detached || p.dataRow.RowState == DataRowState.Deleted)
                    {
                        // This relies on csisShipData being non-null. The setter hooks the handler
                        // only in its non-null branch.
                        p.RestoreCsis(this.csisShipData.DataSet);
                    }
                }
            }
        }
        protected override void OnAttached( )
        {
            base.OnAttached( );
            // Attaching and detaching both rebuild the data-flow references from the current
            // children.
            UpdateDataFlowRelations( );
        }

        protected override void OnDetached( )
        {
            base.OnDetached( );
            UpdateDataFlowRelations( );
        }

        public override void UpdateDataFlowRelations( )
        {
            foreach (var child in GetChildren( ))
            {
                // The cast uses as, so a child that is not an IDataFlowSource is passed to
                // AddReference as null.
                AddReference(child as GALDALOR.Commons.DataFlow.IDataFlowSource);
            }
        }

        public void AddDefaultTrippingBrackets( )
        {
        }

        public void AddDefaultBrackets( )
        {
            using UndoTransactionScope scope = BeginUndoScope( );
            // The same out variable br is reused for each pair and holds null whenever the pair
            // already exists.
            if (NewIfMissing(StiffenerAttachmentTypes.WebStiff, BracketTypes.NoneSH, out BracketTemplate br))
            {
                br.mName = "NoBrkt StrHeel";
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.WebStiff, BracketTypes.NoneKH, out br))
            {
                br.mName = "NoBrkt KeyHole";
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.WebStiff, BracketTypes.StraightSH, out br))
            {
                br.mName = "Brkt 200x200 StrHeel";
                br.mLength = 200;
                br.mHeight = 200;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.WebStiff, BracketTypes.StraightKH, out br))
            {
                br.mName = "Brkt 200x200 KeyHole";
                br.mLength = 200;
                br.mHeight = 200;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.WebStiff, BracketTypes.SoftSH, out br))
            {
                br.mName = "SoftToe 200R250 StrHeel";
                br.mLength = 200;
                br.mRadius = 250;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.WebStiff, BracketTypes.SoftKH, out br))
            {
                br.mName = "SoftToe 200R250 KeyHole";
                br.mLength = 200;
                br.mRadius = 250;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            // The tripping-bracket defaults repeat the six web-stiffener bracket types with their
            // own names and sizes. The straight types here set mRadius instead of length and
            // height.
            if (NewIfMissing(StiffenerAttachmentTypes.TripBracket, BracketTypes.NoneSH, out br))
            {
                br.mName = "NoBrkt StrHeel";
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.TripBracket, BracketTypes.NoneKH, out br))
            {
                br.mName = "NoBrkt KeyHole";
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.TripBracket, BracketTypes.StraightSH, out br))
            {
                br.mName = "ToeAlt StrHeel";
                br.mRadius = 25;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.TripBracket, BracketTypes.StraightKH, out br))
            {
                br.mName = "ToeAlt KeyHole";
                br.mRadius = 25;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.TripBracket, BracketTypes.SoftSH, out br))
            {
                br.mName = "SoftToe StrHeel";
                br.mLength = 100;
                br.mRadius = 150;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.TripBracket, BracketTypes.SoftKH, out br))
            {
                br.mName = "SoftToe KeyHole";
                br.mLength = 100;
                br.mRadius = 150;
                br.mToeHeight = 15;
                br.mHeelHeight = 15;
                br.mHeelRadius = 25;
            }
            // Backing brackets get defaults only for StraightSH and SoftSH. No None or keyhole
            // backing templates are created.
            if (NewIfMissing(StiffenerAttachmentTypes.BackingBracket, BracketTypes.StraightSH, out br))
            {
                br.mName = "Brkt 200x200";
                br.mLength = 200.0;
                br.mHeight = 200.0;
                br.mToeHeight = 15.0;
                br.mHeelHeight = 15.0;
                br.mHeelRadius = 25;
            }
            if (NewIfMissing(StiffenerAttachmentTypes.BackingBracket, BracketTypes.SoftSH, out br))
            {
                br.mName = "Brkt 200R250";
                br.mLength = 200.0;
                br.mHeight = 200.0;
                br.mRadius = 250.0;
                br.mToeHeight = 15.0;
                br.mHeelHeight = 15.0;
                br.mHeelRadius = 25;
            }
            // Completes the scope only after all fourteen checks have run.
            scope.Complete( );
        }

        /// <summary>
        /// A pair counts as present when any template matches both types, whatever its row state. A
        /// template whose row is deleted still blocks a new default. On a match, br is null and the
        /// result is false; otherwise a new template is added and returned for the caller to fill
        /// in.
        /// </summary>
        private bool NewIfMissing(StiffenerAttachmentTypes attType, BracketTypes bracketType, out BracketTemplate br)
        {
            if (BracketList.Any(b => b.mAttachmentType == attType && b.mBracketType == bracketType))
            {
                br = null;
                return false;
            }
            // Both type fields are set in the initializer before the Add, so the list never holds
            // a template without its types. The caller sets the names and sizes after it is
            // already in the list.
            br = new BracketTemplate { mAttachmentType = attType, mBracketType = bracketType };
            BracketList.Add(br);
            return true;
        }
        #endregion Methods
    }

    /// <summary>
    /// A read-only view over a Brackets instance that does no filtering of its own beyond
    /// attachment type.
    /// </summary>
    public class TrippingBrackets
    {
        #region Properties

        /// <summary>
        /// Set only from inside the assembly. Enumerating TrippingBracketList before it is set
        /// throws.
        /// </summary>
        public Brackets Brackets { get; internal set; }

        public IEnumerable<BracketTemplate> TrippingBracketList
        {
            get
            {
                // Filtered lazily on each enumeration, across all bracket types and row states,
                // including deleted and detached rows.
                return Brackets.BracketList.Where(p => p.mAttachmentType == StiffenerAttachmentTypes.TripBracket);
            }
        }
        #endregion Properties
    }
}
