/*
 * Keeps a ship-data plugin's library of end connections in step with the CEndConnections table of
 * a CsisShipData data set, and moves entries between that table and HMX import/export objects.
 * Setting CsisShipData builds the list of wrappers and subscribes a collection handler; from then
 * on, additions whose row is not in the table get a new table row, and removals get OnRemove. Each
 * list change rebuilds a static id/label selection list and raises FilteredEndConnectionList.
 * Import goes through AddEndConnection and FindEndConnection, export through
 * CreateEndConnectionHMX. The static TypeOfEndConnection functions work out an EndConTypes value
 * from collar plate, support stiffener, bracket, soft toe, scallop and heel fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Commons.ModelCore;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using HmxEndConnection = GALDALOR.Nauticus.Hull.ExportImportHMX.EndConnection;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// Workspace object that owns the end connection list for one ship data set; most members need
    /// CsisShipData to have been set first, because that setter creates the list and the change
    /// handler.
    /// </summary>
    public class EndConnections : WorkspaceObject
    {
        /// <summary>
        /// Raises this class's own PropertyChanged event, after checking it has subscribers; in
        /// this class only the EndConnectionCollectionView setter calls it, while the other
        /// properties use the inherited RaisePropertyChanged.
        /// </summary>
        void NotifyPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }


        /// <summary>
        /// View over the end connections, set from outside; this class only stores it and announces
        /// the change.
        /// </summary>
        private ICollectionView _endConnectionCollectionView;

        public ICollectionView EndConnectionCollectionView
        {
            get { return _endConnectionCollectionView; }
            set
            {
                _endConnectionCollectionView = value;
                NotifyPropertyChanged("EndConnectionCollectionView");
            }
        }

        /// <summary>
        /// Created by the CsisShipData setter and null until then, so members that enumerate or add
        /// to it depend on that setter having run with a non-null value.
        /// </summary>
        private RelationalList<EndConnection> _endConnectionList;

        public RelationalList<EndConnection> EndConnectionList
        {
            get
            {
                return _endConnectionList;
            }
        }

        /// <summary>
        /// Source data set whose CEndConnections table holds the rows behind every wrapper in the
        /// list.
        /// </summary>
        private CsisShipData csisShipData;

        /// <summary>
        /// Excluded from XML serialization; the setter rebuilds the whole list from the data set's
        /// table, so assigning it again discards the earlier wrappers and starts a new list.
        /// </summary>
        [XmlIgnore]
        public CsisShipData CsisShipData 
        { 
            get
            {
                return csisShipData;
            }
            set
            {
                // The handler is detached before the old list is cleared, so the Clear below does
                // not run EndConnectionListOnCollectionChanged and OnRemove is not called for the
                // discarded wrappers.
                if (_endConnectionList != null)
                {
                    _endConnectionList.CollectionChanged -= EndConnectionListOnCollectionChanged;
                }

                csisShipData = value;
                
                // Assigning null leaves the previous list in place but no longer subscribed; it is
                // neither cleared nor rebuilt.
                if (csisShipData != null)
                {
                    if (_endConnectionList != null)
                    {
                        _endConnectionList.Clear();
                    }
                    
                    // A fresh list is created rather than reusing the cleared one, so any code
                    // holding the old list reference keeps an empty list.
                    _endConnectionList = new RelationalList<EndConnection>(this, nameof(EndConnectionList), true);

                    // Filling happens before the handler is attached, so these initial Adds do not
                    // go through the row-copying logic of the handler.
                    foreach (CEndConnectionsRow row in csisShipData.DataSet.CEndConnections.Select())
                    {
                        _endConnectionList.Add(new EndConnection(row));
                    }

                    if (_endConnectionList != null)
                    {
                        // From here on every Add or Remove on the list reaches
                        // EndConnectionListOnCollectionChanged.
                        _endConnectionList.CollectionChanged += EndConnectionListOnCollectionChanged;
                    }
                }
                
                // Runs even when the value is null, so the static selection list always reflects
                // whatever list this instance holds after the assignment.
                UpdateStaticEndConnectionSelectionList();
            }
        }

        private string _filter;
        /// <summary>
        /// Text used by FilteredEndConnectionList; setting it announces both itself and the
        /// filtered list so views re-query the filtered results.
        /// </summary>
        public string Filter
        {
            set
            {
                _filter = value;
                RaisePropertyChanged("Filter");
                RaisePropertyChanged("FilteredEndConnectionList");
            }
            get
            {
                return _filter;
            }
        }

        public IEnumerable<EndConnection> FilteredEndConnectionList
        {
            get
            {
                // Null, empty or whitespace filter returns the live list itself; otherwise a new
                // List snapshot of the entries whose name contains the filter, ignoring case under
                // the current culture, is returned. Example: filter "aft" keeps "Main AFT 2" but
                // drops "Fwd 1". Null entries are skipped.
                return string.IsNullOrWhiteSpace(_filter)
                    ? EndConnectionList
                    : EndConnectionList.Where(p => p != null && p.mName.IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            }
        }

        /// <summary>
        /// Static, so it is shared by all instances: whichever instance last called
        /// UpdateStaticEndConnectionSelectionList decides its content.
        /// </summary>
        public static List<KeyValuePair<int, string>> EndConnectionSelectionList { get; private set; }

        /// <summary>
        /// Builds a new list and swaps it in at the end, so readers never see a half-filled list,
        /// only the previous one or the new one.
        /// </summary>
        public void UpdateStaticEndConnectionSelectionList()
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            // Entry with id -1 always comes first; -1 is also what FindEndConnection returns when
            // nothing matches.
            list.Add(new KeyValuePair<int, string>(-1, "Undefined"));
            
            if (_endConnectionList != null)
            {
                foreach (EndConnection ec in _endConnectionList)
                {
                    // Label format is the type short string in brackets, then the name; for
                    // example id 5, short string "ID3" and name "Deck" give the pair (5, "(ID3)
                    // Deck").
                    list.Add(new KeyValuePair<int, string>(ec.mId, $"({ec.EndConTypeShortString}) {ec.mName}"));
                }
            }

            EndConnectionSelectionList = list;
        }

        /// <summary>
        /// Appends one new wrapper per table row to the current list without removing anything
        /// first, and raises EndConnectionList once per row. Both csisShipData and
        /// _endConnectionList are dereferenced, so CsisShipData must already be set; each Add goes
        /// through the change handler like any other addition.
        /// </summary>
        public void UpdateListFromCEndConnections()
        {
            foreach (CEndConnectionsRow row in csisShipData.DataSet.CEndConnections.Select())
            {
                _endConnectionList.Add(new EndConnection(row));
                RaisePropertyChanged("EndConnectionList");
            }
        }

        /// <summary>
        /// Keeps the table and the list consistent after list changes. After every action, not only
        /// Add and Remove, the static selection list is rebuilt and FilteredEndConnectionList is
        /// raised.
        /// </summary>
        void EndConnectionListOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Remove branch: each removed EndConnection gets OnRemove, and items of other types
            // are ignored.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                //To make sure callback methods are called in all instances:
                foreach (var obj in e.OldItems)
                {
                    if (obj is EndConnection)
                    {
                        (obj as EndConnection).OnRemove();
                    }
                }

                //Update view in EndConnections:
                RaisePropertyChanged("FilteredEndConnectionList");
                
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // Add branch: only wrappers whose row is outside the table, detached or deleted,
                // get a new table row; wrappers already backed by a live row are left as they are.
                foreach (var obj in e.NewItems)
                {
                    if (obj is EndConnection)
                    {
                        // A Detached row was never added to the table, and a Deleted row is marked
                        // for removal, so in both cases the values must be copied into a fresh row
                        // for the entry to exist in the data set.
                        if ((obj as EndConnection).dataRow.RowState == System.Data.DataRowState.Detached || (obj as EndConnection).dataRow.RowState == System.Data.DataRowState.Deleted)
                        {
                            EndConnection ec = (EndConnection)obj;
                            // NewRow builds a row with the table's schema that is not yet in the
                            // table; it is filled field by field from the wrapper before being
                            // added.
                            CEndConnectionsRow uRow = (CEndConnectionsRow)csisShipData.DataSet.CEndConnections.NewRow();
                            uRow.mId = ec.mId;
                            uRow.mName = ec.mName;
                            uRow.mBracketLenghtAft = ec.mBracketLengthAft;
                            uRow.mBracketLenghtFwd = ec.mBracketLengthFwd;
                            uRow.mBracketRadiusAft = ec.mBracketRadiusAft;
                            uRow.mBracketRadiusFwd = ec.mBracketRadiusFwd;
                            uRow.mBracketTypeAft = ec.mBracketTypeAft;
                            uRow.mBracketTypeFwd = ec.mBracketTypeFwd;
                            // The wrapper keeps the heel type as a number, so it is cast to the
                            // data set's EHeelType enum for the typed HeelType column.
                            uRow.HeelType = (GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EHeelType)ec.mHeelType;
                            uRow.mSoftToeRadius = ec.SoftToeRadius;
                            uRow.mTriBracketBottom = ec.mTriBracketBottom;
                            uRow.mTriBracketHeight = ec.mTriBracketHeight;
                            uRow.mTriBracketToeScallop = ec.mTriBracketToeScallop;
                            uRow.mTriBracketTop = ec.mTriBracketTop;
                            uRow.mSuppStiffHeight = ec.mSuppStiffHeight;
                            uRow.mDoubleSkin = ec.mDoubleSkin;
                            uRow.mSupportStiffener = ec.mSupportStiffener;
                            uRow.mWeldedTo = ec.mWeldedTo;
                            // These three fields are copied from the wrapper like the
                            // others. mType is not copied in this block at all.
                            uRow.mh_HS_Aft = ec.mMh_HS_Aft;
                            uRow.mh_HS_Fwd = ec.mMh_HS_Fwd;
                            uRow.mDistStiffEdgeAndFaceEnd = ec.mDistStiffEdgeAndFaceEnd;
                            uRow.mSoftToeLength = ec.mSoftToeLength;
                            uRow.mSoftToeHeight = ec.mSoftToeHeight;
                            uRow.mWebStiffenerMaterial = ec.mWebStiffenerMaterial;
                            uRow.mWebStiffenerThickness = ec.mWebStiffenerThickness;
                            uRow.mWebStiffenerRadiusHeel = ec.mWebStiffenerRadiusHeel;
                            uRow.mWebStiffenerHeightHeel = ec.mWebStiffenerHeightHeel;
                            uRow.mAftBracketMaterial = ec.mAftBracketMaterial;
                            uRow.mAftBracketHeight = ec.mAftBracketHeight;
                            uRow.mAftBracketThickness = ec.mAftBracketThickness;
                            uRow.mAftBracketHeightToe = ec.mAftBracketHeightToe;
                            uRow.mAftBracketRadiusHeel = ec.mAftBracketRadiusHeel;
                            uRow.mAftBracketHeightHeel = ec.mAftBracketHeightHeel;
                            uRow.mFwdBracketMaterial = ec.mFwdBracketMaterial;
                            uRow.mFwdBracketHeight = ec.mFwdBracketHeight;
                            uRow.mFwdBracketThickness = ec.mFwdBracketThickness;
                            uRow.mFwdBracketHeightToe = ec.mFwdBracketHeightToe;
                            uRow.mFwdBracketRadiusHeel = ec.mFwdBracketRadiusHeel;
                            uRow.mFwdBracketHeightHeel = ec.mFwdBracketHeightHeel;
                            uRow.mHasCollarPlate = ec.mCollarPlate;
                            // Adding the row makes it part of the table, so later
                            // CreateEndConnectionHMX calls can find it by id.
                            csisShipData.DataSet.CEndConnections.AddCEndConnectionsRow(uRow);
                            // The wrapper is pointed at the new table row so its later reads and
                            // writes go to the row that lives in the data set.
                            ec.dataRow = uRow;
                        }
                    }
                }
            }

            // Runs for every action so the ids and labels in the selection list match the list
            // after the change.
            UpdateStaticEndConnectionSelectionList();

            RaisePropertyChanged("FilteredEndConnectionList");
        }

        /// <summary>
        /// Instance event raised by NotifyPropertyChanged; the inherited RaisePropertyChanged calls
        /// in this class do not go through it.
        /// </summary>
        public event PropertyChangedEventHandler  PropertyChanged;

        /// <summary>
        /// Registers each child object from GetChildren as a data flow reference; children that are
        /// not an IDataFlowSource reach AddReference as null because of the "as" cast.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            foreach (var child in GetChildren())
            {
                AddReference(child as GALDALOR.Commons.DataFlow.IDataFlowSource); 
            }

        }

        /// <summary>
        /// Base attach logic runs first, then data flow references are refreshed for the new parent
        /// context.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            UpdateDataFlowRelations();
        }

        /// <summary>
        /// Same order as on attach: base detach first, then the references are rebuilt.
        /// </summary>
        protected override void OnDetached()
        {
            base.OnDetached();
            UpdateDataFlowRelations();
        }


        /// <summary>
        /// Exports one table row as an HMX end connection; returns null if the id has no row, or if
        /// the row is deleted or detached. Requires CsisShipData to be set.
        /// </summary>
        public HmxEndConnection CreateEndConnectionHMX(int id)
        {
            // Rows.Find looks the value up in the table's primary key and gives null when no row
            // has it.
            var endConRow = (CEndConnectionsRow)CsisShipData.DataSet.CEndConnections.Rows.Find(id);
            if (endConRow == null || endConRow.RowState == System.Data.DataRowState.Deleted || endConRow.RowState == System.Data.DataRowState.Detached)
                return null;

            var nec = new HmxEndConnection();
            // All values and Specified flags are filled by SetHMXFromRow, which substitutes
            // defaults for null columns.
            SetHMXFromRow(nec, endConRow);
            return nec;
        }


        /// <summary>
        /// Imports an HMX end connection as a new library entry and returns the wrapper, or null if
        /// any step throws. With useExistingName false the name is made unique first; with true the
        /// HMX name is taken as is.
        /// </summary>
        public EndConnection AddEndConnection(HmxEndConnection nec, bool useExistingName = false)
        {
            try
            {
                // New wrapper whose dataRow is written directly by SetRowFromHMX below, so it must
                // already have a row after construction.
                var endConRow = new EndConnection();

                // GetUniqueName is given the HMX name and its result becomes the entry's name.
                var validName = useExistingName ? nec.mName : endConRow.GetUniqueName(nec.mName);

                endConRow.mName = validName;
                
   
                // Copies every HMX property except id, name and type; those are handled on the
                // wrapper itself.
                SetRowFromHMX(endConRow.dataRow, nec);

                // Init runs after the row values are copied, so it sees the imported bracket, toe
                // and heel fields.
                endConRow.Init();

                int hmxEndConType = nec.mType;

                // Enum.ToObject accepts any integer, including ones with no named EndConTypes
                // member, so only the value Unknown triggers the inference below.
                EndConTypes ecType = (EndConTypes)Enum.ToObject(typeof(EndConTypes), hmxEndConType);

                // When the file carries Unknown, the type is worked out from the imported geometry
                // by TypeOfEndConnection, which can itself still return Unknown.
                if (ecType == EndConTypes.Unknown)
                {
                    ecType = TypeOfEndConnection(endConRow);
                }
                
                // Type is set before the entry goes into the list, so the Add handler and the
                // rebuilt selection label already see the final type; the Add then copies the
                // detached row into the table.
                endConRow.EndConType = ecType;

                //Same as _endConnectionList.Add
                EndConnectionList.Add(endConRow); 

                return endConRow;
            }
            catch (Exception ex)
            {
                // Failure is logged as an import error and execution falls through to return null;
                // nothing is added to the list if the exception came before the Add.
                LogService.ErrorMessage("Importing", "Error adding end connection to libraries",false);
                LogService.Error(ex, true, true);
                
            }
            return null;
        }

        /// <summary>
        /// Tries to find an end connection 'nec' in libraries based on checks contrained by the arguments. If found returns its id, if not returns -1
        /// </summary>
        /// <param name="nec">The end connection we are looking for</param>
        /// <param name="checkNames">Determines whether we also check for name equality as well as the other properties. This is specifically ment for checking end connections where they all have the name "End connection name"</param>
        /// <returns>end connection id</returns>
        public int FindEndConnection(HmxEndConnection nec, bool checkNames)
        {
            try
            {
                // First pass: the first entry whose name equals the HMX name exactly is tried, and
                // it wins only if its other properties also match.
                if (checkNames)
                {
                    // List.Find returns the first match only, so with duplicate names later ones
                    // are reached only through the loop below.
                    var nameCheck = _endConnectionList.ToList().Find(x => x.mName == nec.mName);

                    //If match both on name and other properties, then we return imediatly
                    if (nameCheck != null)
                    {
                        if (IsSamePropertiesExceptName(nameCheck, nec))
                        {
                            return nameCheck.mId;
                        }
                    }
                }

                // Second pass, over a snapshot of the list. Example with checkNames true and HMX
                // name "Brk": "Brk" with different values fails both passes, then "Brk 2" with
                // equal values is reached in the loop and its id is returned.
                var allDefinedEndConnections = _endConnectionList.ToList();
                foreach (var endConRow in allDefinedEndConnections)
                {
                    // With checkNames the name only has to contain the HMX name, a case-sensitive
                    // substring test; without checkNames the first entry with matching values is
                    // returned whatever its name.
                    if (checkNames && !endConRow.mName.Contains(nec.mName))
                        continue;

                    if (IsSamePropertiesExceptName(endConRow, nec))
                    {
                        return endConRow.mId;
                    }
                }
                
            } catch (Exception ex)
            {
                // Any exception, for instance when the list was never built because CsisShipData
                // was not set, is logged and the method returns -1.
                LogService.ErrorMessage("Importing", "Error trying to find endconnections in library!",false);
                LogService.Error(ex, true, true);
                
            }
            return -1;
        }

        /// <summary>
        /// Will compare main properties from end connections to decide if they are the same or not. 
        /// The reason for not comparing name is that we are working with the case where several 
        /// end connections have ended with the name "End connection name" and in that case we wont
        /// be able to uniquely identify the end connection
        /// </summary>
        /// <param name="endConRow"></param>
        /// <param name="nec"></param>
        /// <returns></returns>
        bool IsSamePropertiesExceptName(GALDALOR.Nauticus.ShipData.Plugin.Model.EndConnection endConRow, HmxEndConnection nec)
        {
            // Exact equality on every geometric and material field plus the collar plate flag; id,
            // name and type are not compared, so two entries that differ only in those count as
            // the same.
            return nec.mBracketLenghtAft == endConRow.mBracketLengthAft
                   && nec.mBracketLenghtFwd == endConRow.mBracketLengthFwd
                   && nec.mBracketRadiusAft == endConRow.mBracketRadiusAft
                   && nec.mBracketRadiusFwd == endConRow.mBracketRadiusFwd
                   && nec.mBracketTypeAft == endConRow.mBracketTypeAft
                   && nec.mBracketTypeFwd == endConRow.mBracketTypeFwd
                   && nec.mHeelType == endConRow.mHeelType
                   && nec.mSoftToeRadius == endConRow.mSoftToeRadius
                   && nec.mTriBracketBottom == endConRow.mTriBracketBottom
                   && nec.mTriBracketHeight == endConRow.mTriBracketHeight
                   && nec.mTriBracketToeScallop == endConRow.mTriBracketToeScallop
                   && nec.mTriBracketTop == endConRow.mTriBracketTop
                   && nec.mSuppStiffHeight == endConRow.mSuppStiffHeight
                   && nec.mDoubleSkin == endConRow.mDoubleSkin
                   && nec.mSupportStiffener == endConRow.mSupportStiffener
                   && nec.mWeldedTo == endConRow.mWeldedTo
                   && nec.mh_HS_Aft == endConRow.mMh_HS_Aft
                   && nec.mh_HS_Fwd == endConRow.mMh_HS_Fwd
                   && nec.mDistStiffEdgeAndFaceEnd == endConRow.mDistStiffEdgeAndFaceEnd
                   && nec.mSoftToeLength == endConRow.mSoftToeLength
                   && nec.mSoftToeHeight == endConRow.mSoftToeHeight
                   && nec.mWebStiffenerMaterial == endConRow.mWebStiffenerMaterial
                   && nec.mWebStiffenerThickness == endConRow.mWebStiffenerThickness
                   && nec.mWebStiffenerRadiusHeel == endConRow.mWebStiffenerRadiusHeel
                   && nec.mWebStiffenerHeightHeel == endConRow.mWebStiffenerHeightHeel
                   && nec.mAftBracketMaterial == endConRow.mAftBracketMaterial
                   && nec.mAftBracketHeight == endConRow.mAftBracketHeight
                   && nec.mAftBracketThickness == endConRow.mAftBracketThickness
                   && nec.mAftBracketHeightToe == endConRow.mAftBracketHeightToe
                   && nec.mAftBracketRadiusHeel == endConRow.mAftBracketRadiusHeel
                   && nec.mAftBracketHeightHeel == endConRow.mAftBracketHeightHeel
                   && nec.mFwdBracketMaterial == endConRow.mFwdBracketMaterial
                   && nec.mFwdBracketHeight == endConRow.mFwdBracketHeight
                   && nec.mFwdBracketThickness == endConRow.mFwdBracketThickness
                   && nec.mFwdBracketHeightToe == endConRow.mFwdBracketHeightToe
                   && nec.mFwdBracketRadiusHeel == endConRow.mFwdBracketRadiusHeel
                   && nec.mFwdBracketHeightHeel == endConRow.mFwdBracketHeightHeel
                   && nec.mHasCollarPlate == endConRow.mCollarPlate;
        }

        /// <summary>
        /// Fills every HMX value from the row and marks most of them as specified so serializers
        /// write them even when they equal defaults. Null columns become 0, except the tri-bracket
        /// toe scallop and double skin flags, which default to true, the three material fields,
        /// which default to 1, and collar plate, which defaults to false.
        /// </summary>
        void SetHMXFromRow(HmxEndConnection nec, CEndConnectionsRow endConRow)
        {
            nec.mId = endConRow.mId;
            nec.mIdSpecified = true;
            nec.mName = endConRow.mName;
            // When the type column is null, mType is left at whatever the new HMX object already
            // holds.
            if (!endConRow.IsmTypeNull())
                nec.mType = endConRow.mType; // this is special since "Unknown" has value =0 and so enconders will not put the value in xml since it is the default value. need to specify this can be 0 
            // Each value is copied or defaulted, then its Specified flag is set to true regardless
            // of whether the column was null.
            if (!endConRow.IsmBracketLenghtAftNull())
                nec.mBracketLenghtAft = endConRow.mBracketLenghtAft; else nec.mBracketLenghtAft=0;
            nec.mBracketLenghtAftSpecified = true;
            if (!endConRow.IsmBracketLenghtFwdNull())
                nec.mBracketLenghtFwd = endConRow.mBracketLenghtFwd; else nec.mBracketLenghtFwd=0;
            nec.mBracketLenghtFwdSpecified = true;
            if (!endConRow.IsmBracketRadiusAftNull())
                nec.mBracketRadiusAft = endConRow.mBracketRadiusAft; else nec.mBracketRadiusAft=0;
            nec.mBracketRadiusAftSpecified = true;
            if (!endConRow.IsmBracketRadiusFwdNull())
                nec.mBracketRadiusFwd = endConRow.mBracketRadiusFwd; else nec.mBracketRadiusFwd=0;
            nec.mBracketRadiusFwdSpecified = true;
            if (!endConRow.IsmBracketTypeAftNull())
                nec.mBracketTypeAft = endConRow.mBracketTypeAft; else nec.mBracketTypeAft=0;
            nec.mBracketTypeAftSpecified = true;
            if (!endConRow.IsmBracketTypeFwdNull())
                nec.mBracketTypeFwd = endConRow.mBracketTypeFwd; else nec.mBracketTypeFwd=0;
            nec.mBracketTypeFwdSpecified = true;
            if (!endConRow.IsmHeelTypeNull())
                nec.mHeelType = endConRow.mHeelType; else nec.mHeelType=0;
            nec.mHeelTypeSpecified = true;
            if (!endConRow.IsmSoftToeRadiusNull())
                nec.mSoftToeRadius = endConRow.mSoftToeRadius; else nec.mSoftToeRadius=0;
            nec.mSoftToeRadiusSpecified = true;
            if (!endConRow.IsmTriBracketBottomNull())
                nec.mTriBracketBottom = endConRow.mTriBracketBottom; else nec.mTriBracketBottom=0;
            nec.mTriBracketBottomSpecified = true;
            if (!endConRow.IsmTriBracketHeightNull())
                nec.mTriBracketHeight = endConRow.mTriBracketHeight; else nec.mTriBracketHeight=0;
            nec.mTriBracketHeightSpecified = true;
            if (!endConRow.IsmTriBracketToeScallopNull())
                nec.mTriBracketToeScallop = endConRow.mTriBracketToeScallop; else nec.mTriBracketToeScallop=true;
            nec.mTriBracketToeScallopSpecified = true;
            if (!endConRow.IsmTriBracketTopNull())
                nec.mTriBracketTop = endConRow.mTriBracketTop; else nec.mTriBracketTop=0;
            nec.mTriBracketTopSpecified = true;
            if (!endConRow.IsmSuppStiffHeightNull())
                nec.mSuppStiffHeight = endConRow.mSuppStiffHeight; else nec.mSuppStiffHeight=0;
            nec.mSuppStiffHeightSpecified = true;
            // Double skin gets a true default on null, and no Specified flag is set for it in this
            // method.
            if (!endConRow.IsmDoubleSkinNull())
                nec.mDoubleSkin = endConRow.mDoubleSkin;else nec.mDoubleSkin=true;
            if (!endConRow.IsmSupportStiffenerNull())
                nec.mSupportStiffener = endConRow.mSupportStiffener; else nec.mSupportStiffener=0;
            nec.mSupportStiffenerSpecified = true;
            if (!endConRow.IsmWeldedToNull())
                nec.mWeldedTo = endConRow.mWeldedTo; else nec.mWeldedTo=0;
            nec.mWeldedToSpecified = true;
            if (!endConRow.Ismh_HS_AftNull())
                nec.mh_HS_Aft = endConRow.mh_HS_Aft; else nec.mh_HS_Aft=0;
            nec.mh_HS_AftSpecified = true;
            if (!endConRow.Ismh_HS_FwdNull())
                nec.mh_HS_Fwd = endConRow.mh_HS_Fwd; else nec.mh_HS_Fwd=0;
            nec.mh_HS_FwdSpecified = true;
            if (!endConRow.IsmDistStiffEdgeAndFaceEndNull())
                nec.mDistStiffEdgeAndFaceEnd = endConRow.mDistStiffEdgeAndFaceEnd; else nec.mDistStiffEdgeAndFaceEnd=0;
            nec.mDistStiffEdgeAndFaceEndSpecified = true;
            if (!endConRow.IsmSoftToeLengthNull())
                nec.mSoftToeLength = endConRow.mSoftToeLength; else nec.mSoftToeLength=0;
            nec.mSoftToeLengthSpecified = true;
            if (!endConRow.IsmSoftToeHeightNull())
                nec.mSoftToeHeight = endConRow.mSoftToeHeight; else nec.mSoftToeHeight=0;
            nec.mSoftToeHeightSpecified = true;
            if (!endConRow.IsmWebStiffenerMaterialNull())
                nec.mWebStiffenerMaterial = endConRow.mWebStiffenerMaterial; else nec.mWebStiffenerMaterial=1;
            nec.mWebStiffenerMaterialSpecified = true;
            if (!endConRow.IsmWebStiffenerThicknessNull())
                nec.mWebStiffenerThickness = endConRow.mWebStiffenerThickness; else nec.mWebStiffenerThickness=0;
            nec.mWebStiffenerThicknessSpecified = true;
            if (!endConRow.IsmWebStiffenerRadiusHeelNull())
                nec.mWebStiffenerRadiusHeel = endConRow.mWebStiffenerRadiusHeel; else nec.mWebStiffenerRadiusHeel=0;
            nec.mWebStiffenerRadiusHeelSpecified = true;
            if (!endConRow.IsmWebStiffenerHeightHeelNull())
                nec.mWebStiffenerHeightHeel = endConRow.mWebStiffenerHeightHeel; else nec.mWebStiffenerHeightHeel=0;
            nec.mWebStiffenerHeightHeelSpecified = true;
            if (!endConRow.IsmAftBracketMaterialNull())
                nec.mAftBracketMaterial = endConRow.mAftBracketMaterial; else nec.mAftBracketMaterial=1;
            nec.mAftBracketMaterialSpecified = true;
            if (!endConRow.IsmAftBracketHeightNull())
                nec.mAftBracketHeight = endConRow.mAftBracketHeight; else nec.mAftBracketHeight=0;
            nec.mAftBracketHeightSpecified = true;
            if (!endConRow.IsmAftBracketThicknessNull())
                nec.mAftBracketThickness = endConRow.mAftBracketThickness; else nec.mAftBracketThickness=0;
            nec.mAftBracketThicknessSpecified = true;
            if (!endConRow.IsmAftBracketHeightToeNull())
                nec.mAftBracketHeightToe = endConRow.mAftBracketHeightToe; else nec.mAftBracketHeightToe=0;
            nec.mAftBracketHeightToeSpecified = true;
            if (!endConRow.IsmAftBracketRadiusHeelNull())
                nec.mAftBracketRadiusHeel = endConRow.mAftBracketRadiusHeel; else nec.mAftBracketRadiusHeel=0;
            nec.mAftBracketRadiusHeelSpecified = true;
            if (!endConRow.IsmAftBracketHeightHeelNull())
                nec.mAftBracketHeightHeel = endConRow.mAftBracketHeightHeel; else nec.mAftBracketHeightHeel=0;
            nec.mAftBracketHeightHeelSpecified = true;
            if (!endConRow.IsmFwdBracketMaterialNull())
                nec.mFwdBracketMaterial = endConRow.mFwdBracketMaterial; else nec.mFwdBracketMaterial=1;
            nec.mFwdBracketMaterialSpecified = true;
            if (!endConRow.IsmFwdBracketHeightNull())
                nec.mFwdBracketHeight = endConRow.mFwdBracketHeight; else nec.mFwdBracketHeight=0;
            nec.mFwdBracketHeightSpecified = true;
            if (!endConRow.IsmFwdBracketThicknessNull())
                nec.mFwdBracketThickness = endConRow.mFwdBracketThickness; else nec.mFwdBracketThickness=0;
            nec.mFwdBracketThicknessSpecified = true;
            if (!endConRow.IsmFwdBracketHeightToeNull())
                nec.mFwdBracketHeightToe = endConRow.mFwdBracketHeightToe; else nec.mFwdBracketHeightToe=0;
            nec.mFwdBracketHeightToeSpecified = true;
            if (!endConRow.IsmFwdBracketRadiusHeelNull())
                nec.mFwdBracketRadiusHeel = endConRow.mFwdBracketRadiusHeel; else nec.mFwdBracketRadiusHeel=0;
            nec.mFwdBracketRadiusHeelSpecified = true;
            if (!endConRow.IsmFwdBracketHeightHeelNull())
                nec.mFwdBracketHeightHeel = endConRow.mFwdBracketHeightHeel; else nec.mFwdBracketHeightHeel=0;
            nec.mFwdBracketHeightHeelSpecified = true;
            // Collar plate is copied or set to false, and no Specified flag is set for it.
            if (!endConRow.IsmHasCollarPlateNull())
                nec.mHasCollarPlate = endConRow.mHasCollarPlate; else nec.mHasCollarPlate = false;
        }

        /// <summary>
        /// Writes the HMX values straight into the row in the same field set that
        /// IsSamePropertiesExceptName compares; id, name and type are not written, and the HMX
        /// Specified flags are not consulted, so unspecified values are copied as they stand.
        /// </summary>
        void SetRowFromHMX(CEndConnectionsRow endConRow, HmxEndConnection nec)
        {
                endConRow.mBracketLenghtAft = nec.mBracketLenghtAft;
                endConRow.mBracketLenghtFwd = nec.mBracketLenghtFwd;
                endConRow.mBracketRadiusAft = nec.mBracketRadiusAft;
                endConRow.mBracketRadiusFwd = nec.mBracketRadiusFwd;
                endConRow.mBracketTypeAft = nec.mBracketTypeAft;
                endConRow.mBracketTypeFwd = nec.mBracketTypeFwd;
                endConRow.mHeelType = nec.mHeelType;
                endConRow.mSoftToeRadius = nec.mSoftToeRadius;
                endConRow.mTriBracketBottom = nec.mTriBracketBottom;
                endConRow.mTriBracketHeight = nec.mTriBracketHeight;
                endConRow.mTriBracketToeScallop = nec.mTriBracketToeScallop;
                endConRow.mTriBracketTop = nec.mTriBracketTop;
                endConRow.mSuppStiffHeight = nec.mSuppStiffHeight;
                endConRow.mDoubleSkin = nec.mDoubleSkin;
                endConRow.mSupportStiffener = nec.mSupportStiffener;
                endConRow.mWeldedTo = nec.mWeldedTo;
                endConRow.mh_HS_Aft = nec.mh_HS_Aft;
                endConRow.mh_HS_Fwd = nec.mh_HS_Fwd;
                endConRow.mDistStiffEdgeAndFaceEnd = nec.mDistStiffEdgeAndFaceEnd;
                endConRow.mSoftToeLength = nec.mSoftToeLength;
                endConRow.mSoftToeHeight = nec.mSoftToeHeight;
                endConRow.mWebStiffenerMaterial = nec.mWebStiffenerMaterial;
                endConRow.mWebStiffenerThickness = nec.mWebStiffenerThickness;
                endConRow.mWebStiffenerRadiusHeel = nec.mWebStiffenerRadiusHeel;
                endConRow.mWebStiffenerHeightHeel = nec.mWebStiffenerHeightHeel;
                endConRow.mAftBracketMaterial = nec.mAftBracketMaterial;
                endConRow.mAftBracketHeight = nec.mAftBracketHeight;
                endConRow.mAftBracketThickness = nec.mAftBracketThickness;
                endConRow.mAftBracketHeightToe = nec.mAftBracketHeightToe;
                endConRow.mAftBracketRadiusHeel = nec.mAftBracketRadiusHeel;
                endConRow.mAftBracketHeightHeel = nec.mAftBracketHeightHeel;
                endConRow.mFwdBracketMaterial = nec.mFwdBracketMaterial;
                endConRow.mFwdBracketHeight = nec.mFwdBracketHeight;
                endConRow.mFwdBracketThickness = nec.mFwdBracketThickness;
                endConRow.mFwdBracketHeightToe = nec.mFwdBracketHeightToe;
                endConRow.mFwdBracketRadiusHeel = nec.mFwdBracketRadiusHeel;
                endConRow.mFwdBracketHeightHeel = nec.mFwdBracketHeightHeel;
                endConRow.mHasCollarPlate = nec.mHasCollarPlate;

        }


        /// <summary>
        /// Delegate declared inside the class, so within it the name EventHandler refers to this
        /// type rather than System.EventHandler.
        /// </summary>
        public delegate void EventHandler(object sender, EventArgs e);
        public event EventHandler SelectedEndConModified;
        /// <summary>
        /// Raises SelectedEndConModified with this object as sender; with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        public void RaiseModelRedrawRequest()
        {
            SelectedEndConModified?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Classifies an end connection: collar plate first, then the support stiffener kind
        /// decides which helper runs. Example: no collar, stiffener SUPPWEBSTIFFAFT, aft NoBracket,
        /// forward Curved and no soft toe lead to ID9 in TypeOfEndConnection_SuppWebStiffAft.
        /// </summary>
        public static EndConTypes TypeOfEndConnection(EndConnection ec)
        {
            if (ec.mCollarPlate)
            {
                return TypeOfEndConnection_Collar(ec);
            }

            // Without a collar plate, NOWEBSTIFF maps directly to ID32; the other four kinds each
            // have their own helper.
            switch ((ESuppStiffener)ec.mSupportStiffener)
            {
                case ESuppStiffener.NOWEBSTIFF:
                    return EndConTypes.ID32;
                case ESuppStiffener.SUPPWEBSTIFFAFT:
                    return TypeOfEndConnection_SuppWebStiffAft(ec);
                case ESuppStiffener.SUPPWEBSTIFFFWD:
                    return TypeOfEndConnection_SuppWebStiffFwd(ec);
                case ESuppStiffener.TRIBRACKETAFT:
                    return TypeOfEndConnection_TriBracketAft(ec);
                case ESuppStiffener.TRIBRACKETFWD:
                    return TypeOfEndConnection_TriBracketFwd(ec);
                // Any stiffener value outside the five handled cases is logged and gives Unknown.
                default:
                    LogService.Error("Unknown end connection type (mSupportStiffener=" + ec.mSupportStiffener.ToString() + ")", true, false);
                    return EndConTypes.Unknown;
            }

        }

        /// <summary>
        /// Classifies connections with a collar plate; calling it without one logs an error and
        /// yields Unknown.
        /// </summary>
        private static EndConTypes TypeOfEndConnection_Collar(EndConnection ec)
        {
            if (!ec.mCollarPlate)
            {
                LogService.Error("Can't use method 'TypeOfEndConnection_Collar' for end connection without collar plate", true, false);
                return EndConTypes.Unknown;
            }

            // For web stiffener cases a soft toe takes priority over a bracket on the stiffener's
            // side; for tri-bracket cases a soft toe takes priority over a scallop. Example:
            // TRIBRACKETFWD with both soft toe and scallop gives ID29F.
            switch ((ESuppStiffener)ec.mSupportStiffener)
            {
                case ESuppStiffener.NOWEBSTIFF:
                    return EndConTypes.ID31;
                case ESuppStiffener.SUPPWEBSTIFFAFT:
                    if (ec.HasSoftToe) 
                    { 
                        return EndConTypes.ID26; 
                    }

                    if (ec.HasBracketAft)
                    {
                        return EndConTypes.ID27;
                    }
                    return EndConTypes.ID25;
                case ESuppStiffener.SUPPWEBSTIFFFWD:
                    if (ec.HasSoftToe)
                    {
                        return EndConTypes.ID26F;
                    }

                    if (ec.HasBracketFwd)
                    {
                        return EndConTypes.ID27F;
                    }
                    return EndConTypes.ID25F;
                case ESuppStiffener.TRIBRACKETAFT:
                    if (ec.HasSoftToe)
                    {
                        return EndConTypes.ID29;
                    }

                    if (ec.HasScallop)
                    {
                        return EndConTypes.ID30;
                    }
                    return EndConTypes.ID28;
                case ESuppStiffener.TRIBRACKETFWD:
                    if (ec.HasSoftToe)
                    {
                        return EndConTypes.ID29F;
                    }

                    if (ec.HasScallop)
                    {
                        return EndConTypes.ID30F;
                    }
                    return EndConTypes.ID28F;
                default:
                    LogService.Error("Unknown end connection type (mSupportStiffener=" + ec.mSupportStiffener.ToString() + ")", true, false);
                    return EndConTypes.Unknown;
            }

        }

        /// <summary>
        /// Classifies aft web stiffener connections from the aft bracket type first, then the
        /// forward one, then soft toe and heel type. Heel types other than CONVENTIONAL and
        /// SOFTHEEL lead to Unknown.
        /// </summary>
        private static EndConTypes TypeOfEndConnection_SuppWebStiffAft(EndConnection ec)
        {
            // With no aft bracket: no forward bracket means heel type decides, from ID1 to ID4
            // depending on soft toe; a curved forward bracket gives ID5 or ID9, a straight one
            // ID11 or ID10.
            if (ec.mBracketTypeAft == (int)ELongBracketType.NoBracket)
            {
                if (ec.mBracketTypeFwd == (int)ELongBracketType.NoBracket)
                {
                    if (ec.HasSoftToe)
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID3;
                        }
                        else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID4;
                        }
                        else if (ec.mHeelType == (int)EHeelType.Unknown)
                        {
                            return EndConTypes.Unknown;
                        }
                    }
                    else
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL)
                        {
                            return EndConTypes.ID1;
                        }
                        else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID2;
                        }
                        else if (ec.mHeelType == (int)EHeelType.Unknown)
                        {
                            return EndConTypes.Unknown;
                        }
                    }
                    return EndConTypes.Unknown;
                }
                else if (ec.mBracketTypeFwd == (int)ELongBracketType.Curved)
                {
                    if (ec.HasSoftToe)
                    {
                        return EndConTypes.ID5;
                    }
                    return EndConTypes.ID9;
                }
                else if (ec.mBracketTypeFwd == (int)ELongBracketType.Straight)
                {
                    if (ec.HasSoftToe)
                    {
                        return EndConTypes.ID11;
                    }
                    return EndConTypes.ID10;
                }
            }
            else if (ec.mBracketTypeAft == (int)ELongBracketType.Curved)
            {
                // A curved aft bracket is classified only when the forward side has no bracket,
                // and then as Unknown; other forward types fall through to Unknown at the end.
                if (ec.mBracketTypeFwd == (int)ELongBracketType.NoBracket)
                {
                    return EndConTypes.Unknown;
                }
            }
            else if (ec.mBracketTypeAft == (int)ELongBracketType.Straight)
            {
                // Straight aft and no forward bracket: conventional heel gives ID7 and soft heel
                // ID6; straight or curved forward brackets give ID8 or ID12 without looking at toe
                // or heel.
                if (ec.mBracketTypeFwd == (int)ELongBracketType.NoBracket)
                {
                    if (ec.mHeelType == (int)EHeelType.CONVENTIONAL)
                    {
                        return EndConTypes.ID7;
                    }
                    else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                    {
                        return EndConTypes.ID6;
                    }
                    else if (ec.mHeelType == (int)EHeelType.Unknown)
                    {
                        return EndConTypes.Unknown;
                    }

                    return EndConTypes.Unknown;
                }
                else if (ec.mBracketTypeFwd == (int)ELongBracketType.Straight)
                {
                    return EndConTypes.ID8;
                }
                else if (ec.mBracketTypeFwd == (int)ELongBracketType.Curved)
                {
                    return EndConTypes.ID12;
                }
            }

            // Reached for any bracket combination not matched above.
            return EndConTypes.Unknown;
        }

        /// <summary>
        /// Mirror of the aft web stiffener case with forward and aft swapped, returning the F
        /// variants, for example ID3F in place of ID3.
        /// </summary>
        private static EndConTypes TypeOfEndConnection_SuppWebStiffFwd(EndConnection ec)
        {
            if (ec.mBracketTypeFwd == (int)ELongBracketType.NoBracket)
            {
                if (ec.mBracketTypeAft == (int)ELongBracketType.NoBracket)
                {
                    if (ec.HasSoftToe)
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID3F;
                        }
                        else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID4F;
                        }
                        else if (ec.mHeelType == (int)EHeelType.Unknown)
                        {
                            return EndConTypes.Unknown;
                        }
                    }
                    else
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL)
                        {
                            return EndConTypes.ID1F;
                        }
                        else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID2F;
                        }
                        else if (ec.mHeelType == (int)EHeelType.Unknown)
                        {
                            return EndConTypes.Unknown;
                        }
                    }
                    return EndConTypes.Unknown;
                }
                else if (ec.mBracketTypeAft == (int)ELongBracketType.Curved)
                {
                    if (ec.HasSoftToe)
                    {
                        return EndConTypes.ID5F;
                    }
                    return EndConTypes.ID9F;
                }
                else if (ec.mBracketTypeAft == (int)ELongBracketType.Straight)
                {
                    if (ec.HasSoftToe)
                    {
                        return EndConTypes.ID11F;
                    }
                    return EndConTypes.ID10F;
                }
            }
            else if (ec.mBracketTypeFwd == (int)ELongBracketType.Curved)
            {
                if (ec.mBracketTypeAft == (int)ELongBracketType.NoBracket)
                {
                    return EndConTypes.Unknown;
                }
            }
            else if (ec.mBracketTypeFwd == (int)ELongBracketType.Straight)
            {
                if (ec.mBracketTypeAft == (int)ELongBracketType.NoBracket)
                {
                    if (ec.mHeelType == (int)EHeelType.CONVENTIONAL)
                    {
                        return EndConTypes.ID7F;
                    }
                    else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                    {
                        return EndConTypes.ID6F;
                    }
                    else if (ec.mHeelType == (int)EHeelType.Unknown)
                    {
                        return EndConTypes.Unknown;
                    }
                    return EndConTypes.Unknown;
                }
                else if (ec.mBracketTypeAft == (int)ELongBracketType.Straight)
                {
                    return EndConTypes.ID8F;
                }
                else if (ec.mBracketTypeAft == (int)ELongBracketType.Curved)
                {
                    return EndConTypes.ID12F;
                }
            }

            return EndConTypes.Unknown;
        }

        /// <summary>
        /// Classifies aft tri-bracket connections; any aft longitudinal bracket gives Unknown at
        /// once.
        /// </summary>
        private static EndConTypes TypeOfEndConnection_TriBracketAft(EndConnection ec)
        {
            if (ec.mBracketTypeAft != (int)ELongBracketType.NoBracket)
            {
                //IDFs: Not yet supported
                return EndConTypes.Unknown;
            }

            // No forward bracket: soft toe is checked before scallop, and heel type then picks
            // between the conventional and soft heel IDs (ID17/18, ID21/22 or ID13/14).
            if (ec.mBracketTypeFwd == (int)ELongBracketType.NoBracket)
            {
                if (ec.mBracketTypeAft == (int)ELongBracketType.NoBracket)
                {
                    if (ec.HasSoftToe)
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID17;
                        }
                        else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID18;
                        }
                        else if (ec.mHeelType == (int)EHeelType.Unknown)
                        {
                            return EndConTypes.Unknown;
                        }
                        return EndConTypes.Unknown;
                    }
                    else if (ec.HasScallop)
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID21;
                        }
                        else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID22;
                        }
                        else if (ec.mHeelType == (int)EHeelType.Unknown)
                        {
                            return EndConTypes.Unknown;
                        }
                        return EndConTypes.Unknown;
                    }
                    else
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID13;
                        }
                        else if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID14;
                        }
                        else if (ec.mHeelType == (int)EHeelType.Unknown)
                        {
                            return EndConTypes.Unknown;
                        }
                        return EndConTypes.Unknown;
                    }
                }
            }
            else if (ec.mBracketTypeFwd == (int)ELongBracketType.Straight)
            {
                if (ec.HasSoftToe)
                {
                    return EndConTypes.ID20;
                }
                else if (ec.HasScallop)
                {
                    return EndConTypes.ID24;
                }
                else
                {
                    return EndConTypes.ID15;
                }
            }
            else if (ec.mBracketTypeFwd == (int)ELongBracketType.Curved)
            {
                // Forward curved bracket follows the same order: ID19, ID23, else ID16.
                if (ec.HasSoftToe)
                {
                    return EndConTypes.ID19;
                }
                if (ec.HasScallop)
                {
                    return EndConTypes.ID23;
                }
                return EndConTypes.ID16;
            }

            return EndConTypes.Unknown;
        }

        /// <summary>
        /// Mirror of the aft tri-bracket case: any forward longitudinal bracket gives Unknown, and
        /// the aft bracket type then picks among the F variants.
        /// </summary>
        private static EndConTypes TypeOfEndConnection_TriBracketFwd(EndConnection ec)
        {
            if (ec.mBracketTypeFwd != (int)ELongBracketType.NoBracket)
            {
                //IDFs: Not yet supported
                return EndConTypes.Unknown;
            }

            // With no aft bracket, soft toe is checked before scallop and heel type decides; heel
            // types other than conventional or soft give Unknown.
            if (ec.mBracketTypeAft == (int)ELongBracketType.NoBracket)
            {
                if (ec.mBracketTypeFwd == (int)ELongBracketType.NoBracket)
                {
                    if (ec.HasSoftToe)
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID17F;
                        }
                        if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID18F;
                        }
                        return EndConTypes.Unknown;
                    }
                    else if (ec.HasScallop)
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID21F;
                        }
                        if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID22F;
                        }
                        return EndConTypes.Unknown;
                    }
                    else
                    {
                        if (ec.mHeelType == (int)EHeelType.CONVENTIONAL) //Heel type
                        {
                            return EndConTypes.ID13F;
                        }
                        if (ec.mHeelType == (int)EHeelType.SOFTHEEL)
                        {
                            return EndConTypes.ID14F;
                        }
                        return EndConTypes.Unknown;
                    }
                }
            }
            else if (ec.mBracketTypeAft == (int)ELongBracketType.Straight)
            {
                if (ec.HasSoftToe)
                {
                    return EndConTypes.ID20F;
                }
                else if (ec.HasScallop)
                {
                    return EndConTypes.ID24F;
                }
                else
                {
                    return EndConTypes.ID15F;
                }
            }
            else if (ec.mBracketTypeAft == (int)ELongBracketType.Curved)
            {
                if (ec.HasSoftToe)
                {
                    return EndConTypes.ID19F;
                }
                if (ec.HasScallop)
                {
                    return EndConTypes.ID23F;
                }
                return EndConTypes.ID16F;
            }

            // Reached when the aft bracket type is none of NoBracket, Straight or Curved.
            return EndConTypes.Unknown;
        }

    }
}
