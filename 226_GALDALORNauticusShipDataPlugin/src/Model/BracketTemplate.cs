/*
 * Wraps one row of the ship dataset's bracket-template table as an editable object that raises
 * property-change notifications. Each property keeps a cached backing field and also writes to the
 * bound row, while Init copies the row's values into the fields and raises change notifications
 * for all of them. The parameterless constructor creates and adds a fresh row in the current
 * ShipData's dataset, and the other constructor binds an existing row. OnRemove deletes the row,
 * and RestoreCsis can later rebuild a new row from the cached fields. BeginEdit, CancelEdit and
 * EndEdit snapshot and roll back the fields, and the read-only members classify the template and
 * format its dimensions as text.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class BracketTemplate : GALDALOR.Commons.Plugin.Service.Model.Concept, System.ComponentModel.IEditableObject
    {
        /// <summary>
        /// Snapshot taken by BeginEdit; CancelEdit reads its values back and EndEdit drops it.
        /// </summary>
        private BracketTemplate temp_Task;
        /// <summary>
        /// True between BeginEdit and EndEdit or CancelEdit; it guards all three, so a repeated or
        /// unmatched call does nothing.
        /// </summary>
        private bool m_Editing = false;

        public BracketTemplate()
        {
            _registerInDataFlow = false;

            // A current ShipData instance is required; without one the constructor throws before
            // Init, so no object is produced and no row is added.
            ShipData shipData = ShipData.CurrentInstance();
            if (shipData != null)
            {
                // The row is created and added at once, so the template has a live row in its
                // table from the start. Most of its columns are unset, so Init falls back to
                // defaults for them.
                dataRow = shipData.CsisShipData.DataSet.CBracketTemplates.NewCBracketTemplatesRow();
                shipData.CsisShipData.DataSet.CBracketTemplates.AddCBracketTemplatesRow(dataRow);
            }
            else
            {
                throw new Exception("Fail to get ShipData");
            }

            // Init has to run after dataRow is set, because it reads every column from it.
            Init();
        }

        public BracketTemplate(ShipDataDS.CBracketTemplatesRow row)
        {
            // The given row is used as it is; Init copies its values and uses the type defaults
            // for a null attachment or bracket type.
            dataRow = row;
            _registerInDataFlow = false;

            Init();
        }

        /// <summary>
        /// Removes the template's row from its table. Delete detaches a row that was added and
        /// never accepted, and marks any other row as Deleted. RestoreCsis checks for both states
        /// when it rebuilds the row.
        /// </summary>
        internal void OnRemove()
        {
            if (dataRow is not null)
            {
                dataRow.Delete();
            }
        }

        public ShipDataDS.CBracketTemplatesRow dataRow { get; set; }

        /// <summary>
        /// These static fallbacks are shared by all instances. Init uses them only when the row's
        /// attachment or bracket type column is null, so changing them affects templates
        /// initialised afterwards, not existing ones.
        /// </summary>
        static public StiffenerAttachmentTypes CurrentDefaultAttachmentType { get; set; }
        static public BracketTypes CurrentDefaultBracketType { get; set; }

        /// <summary>
        /// Loads the row's columns into the backing fields without going through the setters, so
        /// the row itself is not modified. A null column leaves its field as it was, so calling
        /// Init again keeps earlier values for every column that is null.
        /// </summary>
        public void Init()
        {
            _mName = dataRow.IsmNameNull() ? null : dataRow.mName;
            // Example: with a null attachment-type column, the field takes
            // CurrentDefaultAttachmentType. The value is cast through int to match the column's
            // integer storage.
            _mAttachmentType = (StiffenerAttachmentTypes)(dataRow.IsmAttachmentTypeNull() ? (int)CurrentDefaultAttachmentType : dataRow.mAttachmentType);
            _mBracketType = (BracketTypes)(dataRow.IsmBracketTypeNull() ? (int)CurrentDefaultBracketType : dataRow.mBracketType);
            if (!dataRow.IsmCriteriaNull())
                _mCriteria = dataRow.mCriteria;
            if (!dataRow.IsmLengthNull())
                _mLength = dataRow.mLength;
            if (!dataRow.IsmLengthTopNull())
                _mLengthTop = dataRow.mLengthTop;
            if (!dataRow.IsmHeightNull())
                _mHeight = dataRow.mHeight;
            if (!dataRow.IsmRadiusNull())
                _mRadius = dataRow.mRadius;
            if (!dataRow.IsmToeLengthNull())
                _mToeLength = dataRow.mToeLength;
            if (!dataRow.IsmToeHeightNull())
                _mToeHeight = dataRow.mToeHeight;
            if (!dataRow.IsmHeelHeightNull())
                _mHeelHeight = dataRow.mHeelHeight;
            if (!dataRow.IsmHeelRadiusNull())
                _mHeelRadius = dataRow.mHeelRadius;
            if (!dataRow.IsmThicknessNull())
                _mThickness = dataRow.mThickness;
            if (!dataRow.IsmMaterialIdNull())
                _mMaterialId = dataRow.mMaterialId;
            else if (_mAttachmentType == StiffenerAttachmentTypes.TripBracket)
                _mMaterialId = 1;

            // Notifications go out for every property only after all fields are loaded, so bound
            // views see a consistent set of values.
            base.RaisePropertyChanged(nameof(mName));
            base.RaisePropertyChanged(nameof(mAttachmentType));
            base.RaisePropertyChanged(nameof(mBracketType));
            base.RaisePropertyChanged(nameof(mCriteria));
            base.RaisePropertyChanged(nameof(mLength));
            base.RaisePropertyChanged(nameof(mLengthTop));
            base.RaisePropertyChanged(nameof(mHeight));
            base.RaisePropertyChanged(nameof(mRadius));
            base.RaisePropertyChanged(nameof(mToeLength));
            base.RaisePropertyChanged(nameof(mToeHeight));
            base.RaisePropertyChanged(nameof(mHeelHeight));
            base.RaisePropertyChanged(nameof(mHeelRadius));
            base.RaisePropertyChanged(nameof(mThickness));
            base.RaisePropertyChanged(nameof(mMaterialId));
        }

        /// <summary>
        /// Rebuilds the template's row in the given dataset when the current row is detached or
        /// deleted, for example after OnRemove; a row in any other state is left alone. Values come
        /// from the cached fields, and a nullable number that is null leaves its column unassigned.
        /// </summary>
        internal void RestoreCsis(ShipDataDS shipdata)
        {
            if (dataRow.RowState == System.Data.DataRowState.Detached || dataRow.RowState == System.Data.DataRowState.Deleted)
            {
                var row = shipdata.CBracketTemplates.NewCBracketTemplatesRow();
                row.mName = mName;
                row.mAttachmentType = (int)mAttachmentType;
                row.mBracketType = (int)mBracketType;
                row.mCriteria = mCriteria;
                if (mLength != null)
                {
                    row.mLength = mLength.Value;
                }
                if (mLengthTop != null)
                {
                    row.mLengthTop = mLengthTop.Value;
                }
                if (mHeight != null)
                {
                    row.mHeight = mHeight.Value;
                }
                if (mRadius != null)
                {
                    row.mRadius = mRadius.Value;
                }
                if (mToeLength != null)
                {
                    row.mToeLength = mToeLength.Value;
                }
                if (mToeHeight != null)
                {
                    row.mToeHeight = mToeHeight.Value;
                }
                if (mHeelHeight != null)
                {
                    row.mHeelHeight = mHeelHeight.Value;
                }
                if (mHeelRadius != null)
                {
                    row.mHeelRadius = mHeelRadius.Value;
                }
                if (mThickness != null)
                {
                    row.mThickness = mThickness.Value;
                }
                if (mMaterialId != null)
                {
                    row.mMaterialId = mMaterialId.Value;
                }
                shipdata.CBracketTemplates.AddCBracketTemplatesRow(row);
                // The new row must become dataRow here; otherwise later setters would keep writing
                // to the deleted or detached row.
                this.dataRow = row;
            }
        }

        /// <summary>
        /// Takes a shallow MemberwiseClone. The copied property fields are strings, enums and
        /// nullable values, so editing this object later does not change the snapshot. A second
        /// BeginEdit while editing keeps the first snapshot.
        /// </summary>
        public void BeginEdit()
        {
            if (!m_Editing)
            {
                temp_Task = this.MemberwiseClone() as BracketTemplate;
                m_Editing = true;
            }
        }

        public void CancelEdit()
        {
            if (m_Editing)
            {
                // Restoring through the public setters, not the fields, also writes the old values
                // back to the row and passes each one through SetValue.
                mName = temp_Task.mName;
                mAttachmentType = temp_Task.mAttachmentType;
                mBracketType = temp_Task.mBracketType;
                mCriteria = temp_Task.mCriteria;
                mLength = temp_Task.mLength;
                mLengthTop = temp_Task.mLengthTop;
                mHeight = temp_Task.mHeight;
                mRadius = temp_Task.mRadius;
                mToeLength = temp_Task.mToeLength;
                mToeHeight = temp_Task.mToeHeight;
                mHeelHeight = temp_Task.mHeelHeight;
                mHeelRadius = temp_Task.mHeelRadius;
                mThickness = temp_Task.mThickness;
                mMaterialId = temp_Task.mMaterialId;
                m_Editing = false;
            }
        }

        public void EndEdit()
        {
            if (m_Editing)
            {
                // Accepting an edit only drops the snapshot, because the setters already wrote
                // each change to the row as it was made.
                temp_Task = null;
                m_Editing = false;
            }
        }

        public int? mId
        {
            // Null when there is no bound row or when its id column is null; the ?? true makes a
            // missing row count as a null id.
            get => dataRow?.IsmIdNull() ?? true ? null : dataRow.mId;
               
        }

        public string IdStr
        {
            get
            {
                // Unlike mId, this checks the row state before reading the id and returns null for
                // a deleted or detached row. Example: id 42 gives "42", formatted with the
                // invariant culture.
                if (dataRow != null && dataRow.RowState != System.Data.DataRowState.Deleted && dataRow.RowState != System.Data.DataRowState.Detached && !dataRow.IsmIdNull())
                {
                    return dataRow.mId.ToString(CultureInfo.InvariantCulture);
                }
                return null;
            }
        }

        private string _mName;
        public string mName
        {
            get => _mName;

            set
            {
                // Every setter follows the same pattern: it updates the cached field through the
                // base SetValue, then writes to the row only when the column is null or holds a
                // different value, so setting an equal value leaves the row unchanged. The setters
                // need a bound dataRow.
                SetValue(ref _mName, value, nameof(mName));

                if (dataRow.IsmNameNull() || dataRow.mName != value)
                    dataRow.mName = value;
            }
        }

        private StiffenerAttachmentTypes _mAttachmentType;
        public StiffenerAttachmentTypes mAttachmentType
        {
            get => _mAttachmentType;

            set
            {
                SetValue(ref _mAttachmentType, value, nameof(mAttachmentType));

                if (dataRow.IsmAttachmentTypeNull() || dataRow.mAttachmentType != (int)value)
                    dataRow.mAttachmentType = (int)value;
            }
        }

        private BracketTypes _mBracketType;
        public BracketTypes mBracketType
        {
            get => _mBracketType;

            set
            {
                SetValue(ref _mBracketType, value, nameof(mBracketType));

                if (dataRow.IsmBracketTypeNull() || dataRow.mBracketType != (int)value)
                    dataRow.mBracketType = (int)value;
            }
        }

        private string _mCriteria;
        public string mCriteria
        {
            get => _mCriteria;

            set
            {
                SetValue(ref _mCriteria, value, nameof(mCriteria));

                if (dataRow.IsmCriteriaNull() || dataRow.mCriteria != value)
                    dataRow.mCriteria = value;
            }
        }

        /// <summary>
        /// Numeric form of the criteria text. "*" gives 9999999, and text that parses as a positive
        /// number gives that number, so "12.5" gives 12.5. Anything else, including null, zero,
        /// negative or unparsable text, gives double.MaxValue.
        /// </summary>
        public double mCriteriaAsDouble
        {
            get
            {
                if (_mCriteria == "*")
                    return 9999999;

                // Parsing uses the invariant culture with NumberStyles.Any, so "1,000.5" reads as
                // 1000.5 whatever the user's locale.
                if (double.TryParse(_mCriteria, NumberStyles.Any, CultureInfo.InvariantCulture, out var value) && value > 0)
                    return value;

                return double.MaxValue;
            }
        }


        private double? _mLength;
        public double? mLength
        {
            get => _mLength;

            set
            {
                SetValue(ref _mLength, value, nameof(mLength));

                // For nullable columns, this comparison also catches clearing a value. With a
                // stored 120 and a null value, 120 != null is true, so the column is set to null.
                // With a stored 120 and a new 120, nothing is written.
                if (dataRow.IsmLengthNull() || dataRow.mLength != value)
                {
                    if (value.HasValue)
                        dataRow.mLength = value.Value;
                    else
                        dataRow.SetmLengthNull();
                }
            }
        }

        private double? _mLengthTop;
        public double? mLengthTop
        {
            get => _mLengthTop;

            set
            {
                SetValue(ref _mLengthTop, value, nameof(mLengthTop));

                if (dataRow.IsmLengthTopNull() || dataRow.mLengthTop != value)
                {
                    if (value.HasValue)
                        dataRow.mLengthTop = value.Value;
                    else
                        dataRow.SetmLengthTopNull();
                }
            }
        }

        private double? _mHeight;
        public double? mHeight
        {
            get => _mHeight;

            set
            {
                SetValue(ref _mHeight, value, nameof(mHeight));

                if (dataRow.IsmHeightNull() || dataRow.mHeight != value)
                {
                    if (value.HasValue)
                        dataRow.mHeight = value.Value;
                    else
                        dataRow.SetmHeightNull();
                }
            }
        }

        private double? _mRadius;
        public double? mRadius
        {
            get => _mRadius;

            set
            {
                SetValue(ref _mRadius, value, nameof(mRadius));

                if (dataRow.IsmRadiusNull() || dataRow.mRadius != value)
                {
                    if (value.HasValue)
                        dataRow.mRadius = value.Value;
                    else
                        dataRow.SetmRadiusNull();
                }
            }
        }

        private double? _mToeLength;
        public double? mToeLength
        {
            get => _mToeLength;

            set
            {
                SetValue(ref _mToeLength, value, nameof(mToeLength));

                if (dataRow.IsmToeLengthNull() || dataRow.mToeLength != value)
                {
                    if (value.HasValue)
                        dataRow.mToeLength = value.Value;
                    else
                        dataRow.SetmToeLengthNull();
                }
            }
        }

        private double? _mToeHeight;
        public double? mToeHeight
        {
            get => _mToeHeight;

            set
            {
                SetValue(ref _mToeHeight, value, nameof(mToeHeight));

                if (dataRow.IsmToeHeightNull() || dataRow.mToeHeight != value)
                {
                    if (value.HasValue)
                        dataRow.mToeHeight = value.Value;
                    else
                        dataRow.SetmToeHeightNull();
                }
            }
        }

        private double? _mHeelHeight;
        public double? mHeelHeight
        {
            get => _mHeelHeight;

            set
            {
                SetValue(ref _mHeelHeight, value, nameof(mHeelHeight));

                if (dataRow.IsmHeelHeightNull() || dataRow.mHeelHeight != value)
                {
                    if (value.HasValue)
                        dataRow.mHeelHeight = value.Value;
                    else
                        dataRow.SetmHeelHeightNull();
                }
            }
        }

        private double? _mHeelRadius;
        public double? mHeelRadius
        {
            get => _mHeelRadius;

            set
            {
                SetValue(ref _mHeelRadius, value, nameof(mHeelRadius));

                if (dataRow.IsmHeelRadiusNull() || dataRow.mHeelRadius != value)
                {
                    if (value.HasValue)
                        dataRow.mHeelRadius = value.Value;
                    else
                        dataRow.SetmHeelRadiusNull();
                }
            }
        }

        private double? _mThickness;
        public double? mThickness
        {
            get => _mThickness;

            set
            {
                SetValue(ref _mThickness, value, nameof(mThickness));

                if (dataRow.IsmThicknessNull() || dataRow.mThickness != value)
                {
                    if (value.HasValue)
                        dataRow.mThickness = value.Value;
                    else
                        dataRow.SetmThicknessNull();
                }
            }
        }

        private int? _mMaterialId;
        public int? mMaterialId
        {
            get => _mMaterialId;

            set
            {
                SetValue(ref _mMaterialId, value, nameof(mMaterialId));

                if (dataRow.IsmMaterialIdNull() || dataRow.mMaterialId != value)
                {
                    if (value.HasValue)
                        dataRow.mMaterialId = value.Value;
                    else
                        dataRow.SetmMaterialIdNull();
                }
            }
        }

        /// <summary>
        /// Tests the bit with value 2 in the bracket type's integer value. For example, an integer
        /// value of 3 or 6 gives true, and 1 or 4 gives false.
        /// </summary>
        public bool IsKeyHoleHeel => ((int)mBracketType & 2) > 0;

        public bool IsValidForWebStiffToe => mAttachmentType == StiffenerAttachmentTypes.WebStiff;

        /// <summary>
        /// True for trip brackets whose bracket type is anything other than the enum's zero value.
        /// </summary>
        public bool IsValidForTrippingBracketToe => (mAttachmentType == StiffenerAttachmentTypes.TripBracket) && (mBracketType != 0);

        public bool IsTrippingBracket => (mAttachmentType == StiffenerAttachmentTypes.TripBracket) && (mBracketType == BracketTypes.None);

        public bool IsBackingBracket => mAttachmentType == StiffenerAttachmentTypes.BackingBracket;

        /// <summary>
        /// Label for the toe group of the bracket type; bracket types not listed give an empty
        /// string. The two alternative-design types give one label for trip brackets and another
        /// for all other attachment types.
        /// </summary>
        public string Group1Text
        {
            get
            {
                switch (mBracketType)
                {
                    case BracketTypes.None:
                    case BracketTypes.NoneKH:
                    case BracketTypes.NoneSH:
                        return "No bracket";

                    case BracketTypes.SoftKH:
                    case BracketTypes.SoftSH:
                        return "Soft toe";

                    case BracketTypes.StraightBracketAlternativeDesign:
                    case BracketTypes.SoftStraightBracketAlternativeDesign:
                        return mAttachmentType == StiffenerAttachmentTypes.TripBracket ? "Soft toe - alternative design" : "Straight bracket";

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// A null length, zero or a negative length gives false, since a null nullable compares
        /// false with 0.
        /// </summary>
        public bool IsValidForTerminated => mLength != null && mLength > 0;

        /// <summary>
        /// Label for the heel group; bracket types without a straight-heel or key-hole variant give
        /// an empty string.
        /// </summary>
        public string Group2Text
        {
            get
            {
                switch (mBracketType)
                {
                    case BracketTypes.NoneSH:
                    case BracketTypes.SoftSH:
                    case BracketTypes.StraightSH:
                        return "Straight heel";
                    case BracketTypes.NoneKH:
                    case BracketTypes.SoftKH:
                    case BracketTypes.StraightKH:
                        return "Key hole";
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Label for backing-bracket shapes; any other bracket type gives an empty string.
        /// </summary>
        public string GroupBackingBracket
        {
            get
            {
                switch (mBracketType)
                {
                    case BracketTypes.StraightCurvedCurved:
                    case BracketTypes.SoftCurvedCurved:
                        return "Curved bracket";
                    case BracketTypes.StraightStraightStraight:
                    case BracketTypes.SoftStraightStraight:
                        return "Straight bracket";
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Builds a comma-separated list of dimensions whose fields depend on the attachment and
        /// bracket type. Null dimensions print as 0, so each value keeps its position. Thickness is
        /// added as "t=value", and the material name is added only when those values are set.
        /// Attachment types other than the three handled give an empty string, and string
        /// interpolation formats the numbers with the current culture.
        /// </summary>
        public string GetDimensionText()
        {
            StringBuilder sb = new StringBuilder();

            if (mAttachmentType == StiffenerAttachmentTypes.WebStiff)
            {
                switch (mBracketType)
                {
                    case BracketTypes.None:
                    case BracketTypes.NoneSH:
                    case BracketTypes.NoneKH:
                        sb.Append($"{mHeelHeight ?? 0}, {mHeelRadius ?? 0}");
                        break;
                    case BracketTypes.SoftSH:
                    case BracketTypes.SoftKH:
                        // Example: mLength 300, mRadius null, mToeHeight 15, mHeelHeight 20 and
                        // mHeelRadius 35 give "300, 0, 15, 20, 35".
                        sb.Append($"{mLength ?? 0}, {mRadius ?? 0}, {mToeHeight ?? 0}, {mHeelHeight ?? 0}, {mHeelRadius ?? 0}");
                        break;
                    default:
                        sb.Append($"{mLength ?? 0}, {mHeight ?? 0}, {mToeHeight ?? 0}, {mHeelHeight ?? 0}, {mHeelRadius ?? 0}");
                        if (mThickness != null)
                        {
                            sb.Append($", t={mThickness}");
                        }
                        if (mMaterialId is not null)
                        {
                            sb.Append($", {Materials.GetNameFromId(mMaterialId ?? 1)}");
                        }
                        break;
                }
            }
            else if (mAttachmentType == StiffenerAttachmentTypes.TripBracket)
            {
                if (mBracketType == BracketTypes.None)
                {
                    sb.Append($"{mLength ?? 0}, {mHeight ?? 0}, {mLengthTop ?? 0}");
                    if (mThickness != null)
                    {
                        sb.Append($", t={mThickness}");
                    }
                    if (mMaterialId is not null)
                    {
                        sb.Append($", {Materials.GetNameFromId(mMaterialId ?? 1)}");
                    }
                }
                else
                {
                    switch (mBracketType)
                    {
                        case BracketTypes.NoneSH:
                        case BracketTypes.NoneKH:
                            sb.Append($"{mHeelHeight ?? 0}, {mHeelRadius ?? 0}");
                            break;
                        case BracketTypes.SoftSH:
                        case BracketTypes.SoftKH:
                            sb.Append($"{mLength ?? 0}, {mRadius ?? 0}, {mToeHeight ?? 0}, {mHeelHeight ?? 0}, {mHeelRadius ?? 0}");
                            break;
                        default:
                            sb.Append($"{mRadius ?? 0}, {mToeHeight ?? 0}, {mHeelHeight ?? 0}, {mHeelRadius ?? 0}");
                            break;
                    }
                    // This is appended after the text from the switch with a comma separator,
                    // so both groups of dimensions appear in the result.
                    sb.Append($", {mLength ?? 0}, {mHeight ?? 0}, {mToeHeight ?? 0}, {mHeelHeight ?? 0}, {mHeelRadius ?? 0}");
                }
            }
            else if (mAttachmentType == StiffenerAttachmentTypes.BackingBracket)
            {
                sb.Append($"{mLength ?? 0}, {mHeight ?? 0}");
                // A null, zero or negative radius compares false here, so the radius is left out
                // entirely instead of printing as 0. With mRadius null, the text lists length,
                // height, toe height, heel height and heel radius.
                if(mRadius > 0)
                {
                    sb.Append($", {mRadius}");
                }
                sb.Append($", {mToeHeight ?? 0}, {mHeelHeight ?? 0}, {mHeelRadius ?? 0}");

                if (mThickness != null)
                {
                    sb.Append($", t={mThickness}");
                }
                if (mMaterialId is not null)
                {
                    sb.Append($", {Materials.GetNameFromId(mMaterialId ?? 1)}");
                }
            }

            return sb.ToString();
        }
    }
}
