/*
 * Wraps one row of the slots table in the ship data set as a bindable model object that the rest
 * of the plugin reads and edits. A new Slot either creates and appends its own row to the current
 * workspace's ship data, or wraps an existing row; either way Init copies every column into a
 * backing field, applying defaults for nulls. Each setter then updates its field through SetValue
 * and writes the value back to the row only when the row is null or holds a different value.
 * Profile type and connection settings also update enable flags and raise change notifications for
 * the properties that depend on them. The combined "1and2" setters group two writes in one undo
 * transaction.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Linq;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// Model representation of slot
    /// </summary>
    public class Slot: CompositeConcept
    {
        /// <summary>
        /// Resolved when the object is created, before any constructor body runs; SetmItemAndInit
        /// and the SlotType setter use it to reach the Slots collection.
        /// </summary>
        private readonly IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// Undo service used only by the combined "1and2" setters; every call on it goes through
        /// ?., so a null service means no grouping but the writes still happen.
        /// </summary>
        private IUndoRedoService UndoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
        /// <summary>
        /// The data row that every property setter writes through to. Init reads from it, so it
        /// must be assigned before Init runs.
        /// </summary>
        private ShipDataDS.CSlotsRow _cSlotsRow;

        /// <summary>
        /// Creates a brand new slot. It finds the first ShipData child of the current workspace and
        /// creates a row in its slots table. If no workspace service can be resolved, it throws
        /// before any row is created.
        /// </summary>
        public Slot()
        {
            var svc = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (svc != null)
            {
                var sd = (svc.CurrentWorkspace as PluginWorkspace).Children.OfType<ShipData>().FirstOrDefault();
                _cSlotsRow = sd.CsisShipData.DataSet.CSlots.NewCSlotsRow();
                // The first slot gets ID 0; later slots take whatever NextFreeId reports. On an
                // empty table the row gets mIdNo 0 and mItem "Slot0".
                _cSlotsRow.mIdNo = sd.CsisShipData.DataSet.CSlots.Count == 0 ? 0 : sd.CsisShipData.DataSet.CSlots.NextFreeId();
                _cSlotsRow.mItem = "Slot" + _cSlotsRow.mIdNo;
                // The row is added to the table before Init, so this slot's own name and ID are
                // already in the table when Init reads them back.
                sd.CsisShipData.DataSet.CSlots.AddCSlotsRow(_cSlotsRow);
            }
            else
                throw new Exception("Fail to get ShipData");
           // Init then copies the row's columns into the fields, giving ScriptableName "Slot" plus
           // the ID, for example "Slot0".
           Init();
        }
        /// <summary>
        /// Calls Delete on the wrapped row. By DataRow rules, a row that was added but not yet
        /// accepted is removed outright; otherwise it is marked Deleted. Nothing happens if no row
        /// is set.
        /// </summary>
        internal void OnRemove()
        {
            if (_cSlotsRow != null)
                _cSlotsRow.Delete();
        }

        /// <summary>
        /// Assigning a new row does not call Init, so the cached fields keep the values read from
        /// the previous row until Init is called again.
        /// </summary>
        public ShipDataDS.CSlotsRow dataRow
        {
            get { return (_cSlotsRow); }
            set { _cSlotsRow = value; }
        }

        /// <summary>
        /// These four flags are plain fields with no notification of their own. Init and the
        /// mProfType, mPos1Conn and mPos2Conn setters write the backing fields directly and then
        /// raise the property names as strings.
        /// </summary>
        private bool _flangeisEnabled = false;
        public bool FlangeIsEnabled
        {
            get => _flangeisEnabled;
            set => _flangeisEnabled = value;
        }

        private bool _pos2isEnabled = false;
        public bool Pos2IsEnabled
        {
            get => _pos2isEnabled;
            set => _pos2isEnabled = value;
        }

        private bool _collar1Enabled = false;
        public bool Collar1Enabled
        {
            get => _collar1Enabled;
            set => _collar1Enabled = value;
        }

        private bool _collar2Enabled = false;
        public bool Collar2Enabled
        {
            get => _collar2Enabled;
            set => _collar2Enabled = value;
        }
        /// <summary>
        /// Copies every column of the row into its backing field. Null columns get defaults, so no
        /// field is left unset. It then derives the enable flags from the profile type and the two
        /// connection flags, and finally raises notifications for the derived properties. Fields
        /// are written directly, so only the six names raised at the end produce notifications.
        /// </summary>
        public void Init()
        {

            ScriptableName = "Slot" + _cSlotsRow.mIdNo.ToString();
            _mIdNo = _cSlotsRow.mIdNo;
            // A null item name is read as "Slot1" no matter what the ID is.
            _mItem = _cSlotsRow.IsmItemNull() ? "Slot1" : _cSlotsRow.mItem;
            if (_cSlotsRow.IsmProfileTypeNull())
                _mProfType = ProfileType.Undefined;
            else
            {
                // The row stores the profile as text. Only "I", "L", "T" and "HP" map to named
                // values; any other text, including empty, becomes Undefined.
                switch (_cSlotsRow.mProfileType)
                {
                    case "I":
                        _mProfType = ProfileType.I;
                        break;
                    case "L":
                        _mProfType = ProfileType.L;
                        break;
                    case "T":
                        _mProfType = ProfileType.T;
                        break;
                    case "HP":
                        _mProfType = ProfileType.HP;
                        break;
                    default:
                        _mProfType = ProfileType.Undefined;
                        break;
                }
            }

            // Numeric columns default to 0 when null. The material columns below default to 1
            // instead.
            _mRTop = _cSlotsRow.IsmRTopNull() ? 0 : _cSlotsRow.mRTop;
            _mRBot = _cSlotsRow.IsmRBotNull() ? 0 : _cSlotsRow.mRBot;
            _mPos1HTop = _cSlotsRow.IsmPos1HTopNull() ? 0 : _cSlotsRow.mPos1HTop;
            _mPos1HBot = _cSlotsRow.IsmPos1HBotNull() ? 0 : _cSlotsRow.mPos1HBot;
            _mPos1Offset = _cSlotsRow.IsmPos1OffsetNull() ? 0 : _cSlotsRow.mPos1Offset;
            _mPos2HTop = _cSlotsRow.IsmPos2HTopNull() ? 0 : _cSlotsRow.mPos2HTop;
            _mPos2HBot = _cSlotsRow.IsmPos2HBotNull() ? 0 : _cSlotsRow.mPos2HBot;
            _mPos2Offset = _cSlotsRow.IsmPos2OffsetNull() ? 0 : _cSlotsRow.mPos2Offset;
            // A null material index is read as 1, not 0, for both positions and for the flange.
            _mMat1 = _cSlotsRow.IsmMat1Null() ? 1 : _cSlotsRow.mMat1;
            _mMat2 = _cSlotsRow.IsmMat2Null() ? 1 : _cSlotsRow.mMat2;
            _mPos1Thickness = _cSlotsRow.IsmPos1ThicknessNull() ? 0 : _cSlotsRow.mPos1Thickness;
            _mPos2Thickness = _cSlotsRow.IsmPos2ThicknessNull() ? 0 : _cSlotsRow.mPos2Thickness;
            _mFlangeThickness = _cSlotsRow.IsmFlangeThicknessNull() ? 0 : _cSlotsRow.mFlangeThickness;
            _mMatFlange = _cSlotsRow.IsmMatFlangeNull() ? 1 : _cSlotsRow.mMatFlange;
            _mPos1Conn = _cSlotsRow.IsmPos1ConnNull() ? false : _cSlotsRow.mPos1Conn;
            _mPos2Conn = _cSlotsRow.IsmPos2ConnNull() ? false : _cSlotsRow.mPos2Conn;
            _mPos1CollarPlate = _cSlotsRow.IsmPos1CollarPlateNull() ? false : _cSlotsRow.mPos1CollarPlate;
            _mPos2CollarPlate = _cSlotsRow.IsmPos2CollarPlateNull() ? false : _cSlotsRow.mPos2CollarPlate;
            _mFlange = _cSlotsRow.IsmFlangeNull() ? false : _cSlotsRow.mFlange;
            _mWidthCollarPlate = _cSlotsRow.IsmWidthCollarPlateNull() ? 0 : _cSlotsRow.mWidthCollarPlate;
            _mWidthCollarPlateMinusFlange = _cSlotsRow.IsmWidthCollarPlateMinusFlangeNull() ? 0 : _cSlotsRow.mWidthCollarPlateMinusFlange;
            switch (_mProfType)
            {
                case ProfileType.I:
                    _flangeisEnabled = false;
                    _mFlange = false;
                    _pos2isEnabled = true;
                    break;
                case ProfileType.L:
                    _flangeisEnabled = true;
                    break;
                case ProfileType.T:
                    _pos2isEnabled = true;
                    _flangeisEnabled = true;
                    break;
                case ProfileType.HP:
                    _flangeisEnabled = false;
                    _mFlange = false;
                    break;
            }

            // The chain works out to CollarNEnabled = !mPosNConn. For example, Pos1 direct and
            // Pos2 not direct gives Collar1Enabled false and Collar2Enabled true.
            if (_mPos1Conn && !_mPos2Conn)
            {
                _collar2Enabled = true;
                _collar1Enabled = false;
            }
            else if (_mPos2Conn && !_mPos1Conn)
            {
                _collar2Enabled = false;
                _collar1Enabled = true;
            }
            else if (_mPos1Conn && _mPos2Conn)
            {
                _collar2Enabled = false;
                _collar1Enabled = false;
                // When both positions are direct, position 2's material and thickness are made
                // equal to position 1's. These writes go through the public setters, so unlike the
                // rest of Init they also update the row and raise notifications.
                if (_mMat2 != _mMat1)
                    mMat2 = mMat1;
                if (_mPos2Thickness != _mPos1Thickness)
                    mPos2Thickness = mPos1Thickness;
            }
            else if (!_mPos1Conn && !_mPos2Conn)
            {
                _collar2Enabled = true;
                _collar1Enabled = true;
            }
            // These names are raised because the fields above were written without notification.
            // The mPos2Conn name is raised even though Init does not change it.
            RaisePropertyChanged("Pos2IsEnabled");
            RaisePropertyChanged("FlangeIsEnabled");
            RaisePropertyChanged("mPos2Conn");
            RaisePropertyChanged("mFlange");
            RaisePropertyChanged("Collar1Enabled");
            RaisePropertyChanged("Collar2Enabled");
        }

        /// <summary>
        /// Wraps a row that already exists and does not add it to any table. The row must not be
        /// null, because Init reads it right away.
        /// </summary>
        public Slot(ShipDataDS.CSlotsRow row)
        {
            _cSlotsRow = row;
            Init();
        }

        private int _mIdNo;
        /// <summary>
        /// The setter refuses an ID that another row in the same table already has. It logs an
        /// error and returns, leaving both the field and the row unchanged.
        /// </summary>
        public int mIdNo
        {
            get { return _mIdNo; }
            set
            {
                // The lookup runs only when the value differs from the row's own ID, so the row
                // never collides with itself. Setting the current ID again goes straight to
                // SetValue.
                if (_cSlotsRow.mIdNo != value)
                {
                    // The row's table is cast to the typed slots table so its key lookup can be
                    // used.
                    if (((ShipDataDS.CSlotsDataTable)_cSlotsRow.Table).FindBymIdNo(value) != null)
                    {
                        LogService.Error($"Can't set slot ID to '{value}' since this number is already used.");
                        return;
                    }
                    _cSlotsRow.mIdNo = value;
                }
                SetValue(ref _mIdNo, value, nameof(mIdNo));
            }
        }

        /// <summary>
        /// Helper to find a "free" name based on proposal
        /// </summary>
        /// <param name="proposed">Proposed item name</param>
        /// <returns>Valid unique name</returns>
        public string GetUniqueName(string proposed)
        {
            string ret = proposed;
            int count = 1;
            var usednames = UsedNames();
            // Appends _1, _2, and so on until the name is unused. If "Slot3" and "Slot3_1" are
            // taken, the loop tries "Slot3_1" and then returns "Slot3_2". The list includes this
            // slot's own name.
            while(usednames.Any(x=> x.Equals(ret)))
            {
                ret = proposed + "_" + count++;
            }
            return ret;
        }

        /// <summary>
        /// Get list of names already in use
        /// </summary>
        /// <returns></returns>
        private string[] UsedNames()
        {
            // Collects mItem from every slot in the current ship data, this one included. Returns
            // an empty array when there is no current ShipData, so every name counts as free.
            ShipData sd = ShipData.CurrentInstance();
            if (sd != null)
            {
                return sd.Slots.SlotList.Select(x => x.mItem).ToArray();
            }
            return new string[] { };
        }

        private string _mItem;
        /// <summary>
        /// The plain setter does not check for uniqueness and does not refresh the selection list;
        /// SetmItemAndInit does both.
        /// </summary>
        public string mItem
        {
            get { return _mItem; }
            set => AssignValue(value);
        }

        /// <summary>
        /// Assigns a name only if no slot already uses it. It returns without doing anything if
        /// there is no workspace service.
        /// </summary>
        public void SetmItemAndInit(string value)
        {
            if (workspaceService == null) { return; }
            var usednames = UsedNames();
            // When the name is in use, nothing is assigned, the row is left as it is, and the
            // selection list is not refreshed.
            if (usednames.Contains(value))
            {
                System.Console.WriteLine("Slot: name is already in use - renamed to unique name");
                return;
            }

            AssignValue(value);

            // After a successful rename, the first Slots object in the workspace rebuilds its
            // static selection list, so lists that show slot names pick up the new one.
            if (workspaceService.CurrentWorkspace.GetDescendants<Slots>(false)?.FirstOrDefault() is Slots slots)
            {
                slots.UpdateStaticSlotsSelectionList();
            }
        }

        /// <summary>
        /// Shared by the mItem setter and SetmItemAndInit. The field is set through SetValue, then
        /// copied into the row when the row's value is null or different.
        /// </summary>
        private void AssignValue(string value)
        {
            SetValue(ref _mItem, value, nameof(mItem));
            if (_cSlotsRow.IsmItemNull() || _cSlotsRow.mItem != value)
            {
                _cSlotsRow.mItem = value;
            }

        }
        private ProfileType _mProfType;
        /// <summary>
        /// Stores the new profile, writes its text code to the row, and recomputes the flange and
        /// position 2 enable flags.
        /// </summary>
        public ProfileType mProfType
        {
            get { return _mProfType; }
            set
            {
                SetValue(ref _mProfType, value, nameof(mProfType));
                var prfType = ProfileType.Undefined;
                if (!_cSlotsRow.IsmProfileTypeNull())
                {
                    // Decodes the row's current text the same way Init does, so the row is
                    // rewritten only when its stored profile differs from the new value.
                    switch (_cSlotsRow.mProfileType)
                    {
                        case "I":
                            prfType = ProfileType.I;
                            break;
                        case "L":
                            prfType = ProfileType.L;
                            break;
                        case "T":
                            prfType = ProfileType.T;
                            break;
                        case "HP":
                            prfType = ProfileType.HP;
                            break;
                        default:
                            prfType = ProfileType.Undefined;
                            break;
                    }
                }
                if (_cSlotsRow.IsmProfileTypeNull() || prfType != value)
                {
                    switch (value)
                    {
                        case ProfileType.I:
                            _cSlotsRow.mProfileType = "I";
                            break;
                        case ProfileType.L:
                            _cSlotsRow.mProfileType = "L";
                            break;
                        case ProfileType.T:
                            _cSlotsRow.mProfileType = "T";
                            break;
                        case ProfileType.HP:
                            _cSlotsRow.mProfileType = "HP";
                            break;
                        default:
                            // Undefined, and any value outside the enum, is stored as an empty
                            // string. Init and this decoder read an empty string back as
                            // Undefined.
                            _cSlotsRow.mProfileType = String.Empty;
                            break;
                    }
                }
                // The range check depends on the enum order I=1 through HP=4. Undefined (0) leaves
                // all flags as they were.
                if (value >= ProfileType.I && value <= ProfileType.HP)
                {
                    switch (_mProfType)
                    {
                        case ProfileType.I:
                            _flangeisEnabled = false;
                            _mFlange = false;
                            _pos2isEnabled = true;
                            break;
                        case ProfileType.L:
                            _flangeisEnabled = true;
                            break;
                        case ProfileType.T:
                            _pos2isEnabled = true;
                            _flangeisEnabled = true;
                            break;
                        case ProfileType.HP:
                            _flangeisEnabled = false;
                            _mFlange = false;
                            break;
                    }
                }
                // The flags and mFlange were changed through their fields, so the dependent
                // properties are announced here by name.
                RaisePropertyChanged("Pos2IsEnabled");
                RaisePropertyChanged("FlangeIsEnabled");
                RaisePropertyChanged("mPos2Conn");
                RaisePropertyChanged("mFlange");
            }
        }

        /// <summary>
        /// Unlike the row encoding, Undefined gives the text "Undefined". A value outside the enum
        /// gives an empty string.
        /// </summary>
        public static string GetProfileTypeString(ProfileType profType)
        {
            switch (profType)
            {
                case ProfileType.I:
                    return "I";
                case ProfileType.L:
                    return "L";
                case ProfileType.T:
                    return "T";
                case ProfileType.HP:
                    return "HP";
                case ProfileType.Undefined:
                    return "Undefined";
            }
            return "";
        }
        private double _mRTop;
        // input for proptector
        public double mRTop
        {
            get { return _mRTop; }
            set
            {
                // The value's default text form is checked against SpecialChars. On a match, a
                // modal error box is shown and both the field and the row stay unchanged.
                if (value.ToString().IndexOfAny(SpecialChars) != -1)
                {
                    System.Windows.MessageBox.Show("Value contains illegal symbols.", "Error symbols", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                SetValue(ref _mRTop, value, nameof(mRTop));
                // The row is written only when it is null or differs, so setting the same value
                // again leaves the row untouched.
                if (_cSlotsRow.IsmRTopNull() || _cSlotsRow.mRTop != value)
                {
                    _cSlotsRow.mRTop = value;
                }
            }
        }

        private double _mRBot;

        // input for proptector
        public double mRBot
        {
            get { return _mRBot; }
            set
            {
                if (value.ToString().IndexOfAny(SpecialChars) != -1)
                {
                    System.Windows.MessageBox.Show("Value contains illegal symbols.", "Error symbols", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                SetValue(ref _mRBot, value, nameof(mRBot));
                if (_cSlotsRow.IsmRBotNull() || _cSlotsRow.mRBot != value)
                {
                    _cSlotsRow.mRBot = value;
                }
            }
        }

        private bool _mPos1Conn;
        /// <summary>
        /// Pos1 Connection - True = direct, false = collarplate
        /// </summary>
        public bool mPos1Conn
        {
            get { return _mPos1Conn; }
            set
            {
                SetValue(ref _mPos1Conn, value, nameof(mPos1Conn));
                if (_cSlotsRow.IsmPos1ConnNull() || _cSlotsRow.mPos1Conn != value)
                {
                    _cSlotsRow.mPos1Conn = value;
                }
                // Recomputes both collar flags from the two connection flags (CollarNEnabled =
                // !mPosNConn). Unlike Init, it does not align position 2's material or thickness
                // when both positions are direct.
                if (_mPos1Conn && !_mPos2Conn)
                {
                    _collar2Enabled = true;
                    _collar1Enabled = false;
                }
                else if (_mPos2Conn && !_mPos1Conn)
                {
                    _collar2Enabled = false;
                    _collar1Enabled = true;
                }
                else if (_mPos1Conn && _mPos2Conn)
                {
                    _collar2Enabled = false;
                    _collar1Enabled = false;
                }
                else if (!_mPos1Conn && !_mPos2Conn)
                {
                    _collar2Enabled = true;
                    _collar1Enabled = true;
                }
                RaisePropertyChanged("Collar1Enabled");
                RaisePropertyChanged("Collar2Enabled");
            }
        }

        private bool _mPos2Conn;
        /// <summary>
        /// Pos2 Connection - True = direct, false = collarplate
        /// </summary>
        public bool mPos2Conn
        {
            get { return _mPos2Conn; }
            set
            {
                SetValue(ref _mPos2Conn, value, nameof(mPos2Conn));
                if (_cSlotsRow.IsmPos2ConnNull() || _cSlotsRow.mPos2Conn != value)
                {
                    _cSlotsRow.mPos2Conn = value;
                }
                // Same collar rule as in the mPos1Conn setter; whichever of the two is set, both
                // flags are recomputed.
                if (_mPos1Conn && !_mPos2Conn)
                {
                    _collar2Enabled = true;
                    _collar1Enabled = false;
                }
                else if (_mPos2Conn && !_mPos1Conn)
                {
                    _collar2Enabled = false;
                    _collar1Enabled = true;
                }
                else if (_mPos1Conn && _mPos2Conn)
                {
                    _collar2Enabled = false;
                    _collar1Enabled = false;
                }
                else if (!_mPos1Conn && !_mPos2Conn)
                {
                    _collar2Enabled = true;
                    _collar1Enabled = true;
                }
                RaisePropertyChanged("Collar1Enabled");
                RaisePropertyChanged("Collar2Enabled");
            }
        }

        private bool _mPos1CollarPlate;
        /// <summary>
        /// Pos1 use Collarplate
        /// </summary>
        public bool mPos1CollarPlate
        {
            get { return _mPos1CollarPlate; }
            set
            {
                // The collar plate flags affect only mConTypePos1 and mConTypePos2; they do not
                // change the collar enable flags.
                SetValue(ref _mPos1CollarPlate, value, nameof(mPos1CollarPlate));
                if (_cSlotsRow.IsmPos1CollarPlateNull() || _cSlotsRow.mPos1CollarPlate != value)
                {
                    _cSlotsRow.mPos1CollarPlate = value;
                }

            }
        }

        private bool _mPos2CollarPlate;
        /// <summary>
        /// Pos2 use collarplate
        /// </summary>
        public bool mPos2CollarPlate
        {
            get { return _mPos2CollarPlate; }
            set
            {
                SetValue(ref _mPos2CollarPlate, value, nameof(mPos2CollarPlate));
                if (_cSlotsRow.IsmPos2CollarPlateNull() || _cSlotsRow.mPos2CollarPlate != value)
                {
                    _cSlotsRow.mPos2CollarPlate = value;
                }

            }
        }

        private double _mPos1HTop;
        // input for lug 
        public double mPos1HTop
        {
            get { return _mPos1HTop; }
            set
            {
                // Returns early on an unchanged value, so the combined setter's calls here and
                // below do nothing when that side already matches.
                if (_mPos1HTop == value)
                    return;

                SetValue(ref _mPos1HTop, value, nameof(mPos1HTop));
                if (_cSlotsRow.IsmPos1HTopNull() || _cSlotsRow.mPos1HTop != value)
                {
                    _cSlotsRow.mPos1HTop = value;
                }
                // The combined mPos1and2HTop getter returns position 1's value, so it is announced
                // whenever position 1 changes.
                RaisePropertyChanged("mPos1and2HTop");
            }
        }

        private double _mPos1HBot;

        //  optional input  for lug
        public double mPos1HBot
        {
            get { return _mPos1HBot; }
            set
            {
                if (_mPos1HBot == value)
                    return;
                SetValue(ref _mPos1HBot, value, nameof(mPos1HBot));

                if (_cSlotsRow.IsmPos1HBotNull() || _cSlotsRow.mPos1HBot != value)
                {
                    _cSlotsRow.mPos1HBot = value;
                }
                RaisePropertyChanged("mPos1and2HBot");
            }
        }

        private double _mPos2HTop;
        // input for lug
        public double mPos2HTop
        {
            get { return _mPos2HTop; }
            set
            {
                if (_mPos2HTop == value)
                    return;

                // No combined notification is raised here, because mPos1and2HTop reads only
                // position 1.
                SetValue(ref _mPos2HTop, value, nameof(mPos2HTop));
                if (_cSlotsRow.IsmPos2HTopNull() || _cSlotsRow.mPos2HTop != value)
                {
                    _cSlotsRow.mPos2HTop = value;
                }
            }
        }

        private double _mPos2HBot;

        //  optional input  for lug
        public double mPos2HBot
        {
            get { return _mPos2HBot; }
            set
            {
                if (_mPos2HBot == value)
                    return;
                SetValue(ref _mPos2HBot, value, nameof(mPos2HBot));

                if (_cSlotsRow.IsmPos2HBotNull() || _cSlotsRow.mPos2HBot != value)
                {
                    _cSlotsRow.mPos2HBot = value;
                }
            }
        }
        /// <summary>
        /// The getter shows position 1 only. The setter writes both positions unless both already
        /// equal the value. For example, 5 with Pos1=5 and Pos2=3 still writes Pos2.
        /// </summary>
        public double mPos1and2HBot
        {
            get { return _mPos1HBot; }
            set
            {
                if (_mPos1HBot == value && _mPos2HBot == value)
                    return;
                try
                {
                    // Both writes go inside one undo transaction, so a single undo reverts both
                    // heights.
                    UndoRedoService?.BeginUndoTransaction(string.Empty);
                    mPos1HBot = value;
                    mPos2HBot = value;
                    UndoRedoService?.EndUndoTransaction();
                }
                catch (Exception ex)
                {
                    // On an exception the transaction is cancelled after logging. A write that
                    // happened before the failure is not rolled back here.
                    LogService.Error("Could not set combined bottom height of lugs. ", ex);
                    UndoRedoService?.CancelUndoTransaction();
                }
            }
        }

        /// <summary>
        /// Same pattern as mPos1and2HBot, for the top heights: it reads position 1 and writes both
        /// positions in one undo transaction.
        /// </summary>
        public double mPos1and2HTop
        {
            get { return _mPos1HTop; }
            set
            {
                if (_mPos1HTop == value && _mPos2HTop == value)
                    return;
                try
                {
                    UndoRedoService?.BeginUndoTransaction(string.Empty);
                    mPos1HTop = value;
                    mPos2HTop = value;
                    UndoRedoService?.EndUndoTransaction();
                }
                catch (Exception ex)
                {
                    LogService.Error("Could not set bottom height of lug. ", ex);
                    UndoRedoService?.CancelUndoTransaction();
                }
            }
        }
        /// <summary>
        /// Connection type
        /// </summary>
        public enum ConnectionType
        {
            /// <summary>
            /// The numeric values do not match any stored column; the connection is kept in the row
            /// as two booleans per position.
            /// </summary>
            None = 0,
            CollarPlate = 1,
            Direct = 2
        };

        /// <summary>
        /// Profile type
        /// </summary>
        public enum ProfileType
        {
            Undefined = 0,
            I = 1,
            L = 2,
            T = 3,
            HP = 4
        };

        /// <summary>
        /// Pos 1  connection type - convenience wrapper for underling types (inefficient...)
        /// </summary>
        public ConnectionType mConTypePos1
        {
            // Direct takes precedence. If mPos1Conn and mPos1CollarPlate are both true, the result
            // is Direct; if both are false, it is None.
            get
            {
                var ct = ConnectionType.None;
                if (mPos1Conn) ct = ConnectionType.Direct;
                else if (mPos1CollarPlate) ct = ConnectionType.CollarPlate;
                return ct;
            }
            set
            {
                // Each case sets both underlying flags, and each setter writes its own row column
                // and raises its own notifications. Setting Direct or None therefore also
                // recomputes the collar enable flags.
                switch (value)
                {
                    case ConnectionType.None:
                        mPos1Conn = false;
                        mPos1CollarPlate = false;
                        break;
                    case ConnectionType.CollarPlate:
                        mPos1Conn = false;
                        mPos1CollarPlate = true;
                        break;
                    case ConnectionType.Direct:
                        mPos1Conn = true;
                        mPos1CollarPlate = false;
                        break;
                    // A value outside the enum changes nothing, but the notification below is
                    // still raised.
                    default:
                        break;
                }
                // Raised by name because the value is derived from two other properties and has no
                // backing field.
                RaisePropertyChanged("mConTypePos1");
            }
        }
        /// <summary>
        /// Pos 2 connection type - convenience wrapper for underling types (inefficient...)
        /// </summary>
        public ConnectionType mConTypePos2
        {
            // Same derivation as mConTypePos1, using position 2's flags.
            get
            {
                var ct = ConnectionType.None;
                if (mPos2Conn) ct = ConnectionType.Direct;
                else if (mPos2CollarPlate) ct = ConnectionType.CollarPlate;
                return ct;
            }
            set
            {
                switch (value)
                {
                    case ConnectionType.None:
                        mPos2Conn = false;
                        mPos2CollarPlate = false;
                        break;
                    case ConnectionType.CollarPlate:
                        mPos2Conn = false;
                        mPos2CollarPlate = true;
                        break;
                    case ConnectionType.Direct:
                        mPos2Conn = true;
                        mPos2CollarPlate = false;
                        break;
                    default:
                        break;
                }
                RaisePropertyChanged("mConTypePos2");
            }
        }

        private int _mMat1;
        public int mMat1
        {
            get { return _mMat1; }
            set
            {
                SetValue(ref _mMat1, value, nameof(mMat1));
                if (_cSlotsRow.IsmMat1Null() || _cSlotsRow.mMat1 != value)
                {
                    _cSlotsRow.mMat1 = value;
                }
            }
        }
        private int _mMat2;
        public int mMat2
        {
            get { return _mMat2; }
            set
            {
                SetValue(ref _mMat2, value, nameof(mMat2));
                if (_cSlotsRow.IsmMat2Null() || _cSlotsRow.mMat2 != value)
                {
                    _cSlotsRow.mMat2 = value;
                }
            }
        }
        /// <summary>
        /// Reads position 1's material and writes both materials in one undo transaction. It is
        /// skipped when both already equal the value.
        /// </summary>
        public int mMat1and2
        {
            get { return _mMat1; }
            set
            {
                if (_mMat1 == value && _mMat2 == value)
                    return;
                try
                {
                    UndoRedoService?.BeginUndoTransaction(string.Empty);
                    mMat1 = value;
                    mMat2 = value;
                    UndoRedoService?.EndUndoTransaction();
                }
                catch (Exception ex)
                {
                    LogService.Error("Could not set combined material of lugs. ", ex);
                    UndoRedoService?.CancelUndoTransaction();
                }


            }
        }
        private bool _mFlange;

        public bool mFlange
        {
            get { return _mFlange; }
            set
            {
                SetValue(ref _mFlange, value, nameof(mFlange));
                if (_cSlotsRow.IsmFlangeNull() || _cSlotsRow.mFlange != value)
                {
                    _cSlotsRow.mFlange = value;
                }
            }
        }
        private double _mPos1Offset = 0;
        // input for lug
        public double mPos1Offset
        {
            get { return _mPos1Offset; }
            set
            {
                // Same illegal-text check as mRTop: a rejected value shows a message box and
                // leaves both the field and the row unchanged.
                if (value.ToString().IndexOfAny(SpecialChars) != -1)
                {
                    System.Windows.MessageBox.Show("Value contains illegal symbols.", "Error symbols", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                SetValue(ref _mPos1Offset, value, nameof(mPos1Offset));
                if (_cSlotsRow.IsmPos1OffsetNull() || _cSlotsRow.mPos1Offset != value)
                {
                    _cSlotsRow.mPos1Offset = value;
                }
            }
        }
        private double _mPos2Offset = 0;

        // input for lug
        public double mPos2Offset
        {
            get { return _mPos2Offset; }
            set
            {
                // Same illegal-text check for position 2's offset.
                if (value.ToString().IndexOfAny(SpecialChars) != -1)
                {
                    System.Windows.MessageBox.Show("Value contains illegal symbols.", "Error symbols", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }

                SetValue(ref _mPos2Offset, value, nameof(mPos2Offset));
                if (_cSlotsRow.IsmPos2OffsetNull() || _cSlotsRow.mPos2Offset != value)
                {
                    _cSlotsRow.mPos2Offset = value;
                }
            }
        }
        private double _mPos1Thickness;
        // input for lug
        public double mPos1Thickness
        {
            get { return _mPos1Thickness; }
            set
            {
                // No illegal-text check is made here, unlike the offsets and radii.
                SetValue(ref _mPos1Thickness, value, nameof(mPos1Thickness));
                if (_cSlotsRow.IsmPos1ThicknessNull() || _cSlotsRow.mPos1Thickness != value)
                {
                    _cSlotsRow.mPos1Thickness = value;
                }
            }
        }

        private double _mPos2Thickness;

        //  optional input  for lug
        public double mPos2Thickness
        {
            get { return _mPos2Thickness; }
            set
            {
                SetValue(ref _mPos2Thickness, value, nameof(mPos2Thickness));
                if (_cSlotsRow.IsmPos2ThicknessNull() || _cSlotsRow.mPos2Thickness != value)
                {
                    _cSlotsRow.mPos2Thickness = value;
                }
            }
        }
        /// <summary>
        /// Reads position 1's thickness and writes both thicknesses in one undo transaction. It is
        /// skipped when both already equal the value.
        /// </summary>
        public double mPos1and2Thickness
        {
            get { return _mPos1Thickness; }
            set
            {
                if (_mPos1Thickness == value && _mPos2Thickness == value)
                    return;

                try
                {
                    UndoRedoService?.BeginUndoTransaction(string.Empty);
                    mPos1Thickness = value;
                    mPos2Thickness = value;
                    UndoRedoService?.EndUndoTransaction();
                }
                catch (Exception ex)
                {
                    LogService.Error("Could not set combined thickness of lugs. ", ex);
                    UndoRedoService?.CancelUndoTransaction();
                }
            }
        }

        private double _mFlangeThickness;

        //  optional input  for lug
        public double mFlangeThickness
        {
            get { return _mFlangeThickness; }
            set
            {
                SetValue(ref _mFlangeThickness, value, nameof(mFlangeThickness));
                if (_cSlotsRow.IsmFlangeThicknessNull() || _cSlotsRow.mFlangeThickness != value)
                {
                    _cSlotsRow.mFlangeThickness = value;
                }
            }
        }

        private int _mMatFlange;
        public int mMatFlange
        {
            get { return _mMatFlange; }
            set
            {
                SetValue(ref _mMatFlange, value, nameof(mMatFlange));
                if (_cSlotsRow.IsmMatFlangeNull() || _cSlotsRow.mMatFlange != value)
                {
                    _cSlotsRow.mMatFlange = value;
                }
            }
        }

        /// <summary>
        /// Also read by IsOldUnsymetricalType_7_8 to tell the older layout of types ID7 and ID8
        /// apart.
        /// </summary>
        private double _mWidthCollarPlate;
        public double mWidthCollarPlate
        {
            get { return _mWidthCollarPlate; }
            set
            {
                SetValue(ref _mWidthCollarPlate, value, nameof(mWidthCollarPlate));
                if (_cSlotsRow.IsmWidthCollarPlateNull() || _cSlotsRow.mWidthCollarPlate != value)
                {
                    _cSlotsRow.mWidthCollarPlate = value;
                }
            }
        }

        private double _mWidthCollarPlateMinusFlange;
        public double mWidthCollarPlateMinusFlange
        {
            get { return _mWidthCollarPlateMinusFlange; }
            set
            {
                SetValue(ref _mWidthCollarPlateMinusFlange, value, nameof(mWidthCollarPlateMinusFlange));
                if (_cSlotsRow.IsmWidthCollarPlateMinusFlangeNull() || _cSlotsRow.mWidthCollarPlateMinusFlange != value)
                {
                    _cSlotsRow.mWidthCollarPlateMinusFlange = value;
                }
            }
        }

        /// <summary>
        /// True only for types ID7 or ID8 whose collar plate width is larger than 0.0001 in
        /// absolute value. For example, a width of 0.00005 gives false.
        /// </summary>
        public bool IsOldUnsymetricalType_7_8 =>
            (SlotType == SlotTypes.ID7 || SlotType == SlotTypes.ID8) &&
            (Math.Abs(mWidthCollarPlate) > 0.0001);

        /// <summary>
        /// Computed lazily by Slots.TypeOfSlot and cached. The cache is bypassed only while the
        /// stored value is the enum's zero value, so once a non-zero type is found, later changes
        /// to the slot do not recompute it unless SlotType is set.
        /// </summary>
        public SlotTypes SlotType
        {
            get
            {
                if (_slotType == 0)
                {
                    _slotType = Slots.TypeOfSlot(this);
                }
                return _slotType;
            }
            set
            {
                // Setting the type also announces SlotShortString and refreshes the Slots
                // selection list, so lists that show the type stay current.
                SetValue(ref _slotType, value, nameof(SlotType));
                RaisePropertyChanged("SlotShortString");
                if (workspaceService.CurrentWorkspace.GetDescendants<Slots>(false).FirstOrDefault() is Slots slots)
                {
                    slots.UpdateStaticSlotsSelectionList();
                }

            }
        }
        private SlotTypes _slotType;

        /// <summary>
        /// Returns a short label for each of the types ID1 to ID9. Its type is object, but every
        /// branch returns a string.
        /// </summary>
        public object SlotShortString
        {
            get
            {
                switch (SlotType)
                {
                    case SlotTypes.ID1:
                        return ("WT");
                    case SlotTypes.ID2:
                        return ("D");
                    case SlotTypes.ID3:
                        return ("DL");
                    case SlotTypes.ID4:
                        return ("LL");
                    case SlotTypes.ID5:
                        return ("S");
                    case SlotTypes.ID6:
                        return ("Da");
                    case SlotTypes.ID7:
                        return ("DLa");
                    case SlotTypes.ID8:
                        return ("LLa");
                    case SlotTypes.ID9:
                        return ("Sa");
                    // Any other type, including the zero value, falls back to the enum member's
                    // name.
                    default:
                        return SlotType.ToString();
                }
            }
        }

        /// <summary>
        /// Includes the space character. The mRTop, mRBot and offset setters
        /// check their value's text against this list.
        /// </summary>
        private static readonly char[] SpecialChars = "!@#$%^&*|§()¤/{}[]_<>?;:\"= ~`\\'¨".ToCharArray();

    }
}
