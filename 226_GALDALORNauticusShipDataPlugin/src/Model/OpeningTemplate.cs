/*
 * Wraps one row of the ship data set's COpeningTemplates table as a bindable opening template and
 * draws its outline as path geometry text. Each property keeps a cached field that Init fills from
 * the row, and each setter writes back to that row, so the row must be set before Init or any
 * setter runs. Dimension setters turn negative values into null and clear the cached outline,
 * which GetGraphicsPathDataStorage rebuilds on demand. BeginEdit, CancelEdit and EndEdit give edit
 * rollback through a shallow snapshot of the object.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.ComponentModel;
using System.Windows;
using Point = System.Windows.Point;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class OpeningTemplate : Concept, IEditableObject
    {
        #region Variables for Implementing IEditableObject
        /// <summary>
        /// Shallow copy taken by BeginEdit; it shares dataRow with this object, so only its cached
        /// fields serve as the rollback values.
        /// </summary>
        OpeningTemplate temp_Task;
        /// <summary>
        /// Stops a second BeginEdit from replacing the first snapshot before EndEdit or CancelEdit
        /// runs.
        /// </summary>
        bool m_Editing = false;

        public ShipDataDS.COpeningTemplatesRow dataRow { get; set; } = null;

        #endregion

        private string _mName;
        private OpeningTypes _mOpeningType;
        private double? _mWidth;
        private double? _mHeight;
        private double? _mRadius;

        /// <summary>
        /// Creates a fresh row and adds it to the table of the current ShipData straight away, so a
        /// template built this way is already in the data set before any list holds it; throws when
        /// there is no current ShipData.
        /// </summary>
        public OpeningTemplate()
        {
            _registerInDataFlow = false;
            var shipData = ShipData.CurrentInstance();
            if (shipData != null)
            {
                dataRow = shipData.CsisShipData.DataSet.COpeningTemplates.NewCOpeningTemplatesRow();
                shipData.CsisShipData.DataSet.COpeningTemplates.AddCOpeningTemplatesRow(dataRow);
            }
            else
                throw new Exception("Fail to get ShipData");
            Init();
        }

        /// <summary>
        /// Wraps an existing row without adding it anywhere; the row must not be null because Init
        /// reads it at once.
        /// </summary>
        public OpeningTemplate(ShipDataDS.COpeningTemplatesRow row)
        {
            dataRow = row;
            _registerInDataFlow = false;
            Init();
        }
        /// <summary>
        /// Deleting a row that is still in Added state detaches it, while a stored row is marked
        /// Deleted; RestoreCsis and the selection lists treat both states as gone.
        /// </summary>
        internal void OnRemove()
        {
            if (dataRow != null)
                dataRow.Delete();
        }

        /// <summary>
        /// Builds a new row from the cached field values when the current row has been deleted or
        /// detached, so a template put back into a list gets a live row again; null dimensions stay
        /// null in the new row. Any other row state keeps the existing row.
        /// </summary>
        internal void RestoreCsis(ShipDataDS shipdata)
        {
            if (dataRow.RowState == System.Data.DataRowState.Detached || dataRow.RowState == System.Data.DataRowState.Deleted)
            {
                var newRow= shipdata.COpeningTemplates.NewCOpeningTemplatesRow();
                newRow.mName = this.mName;
                newRow.mOpeningType = (int)this.mOpeningType;
                if (mWidth.HasValue)
                    newRow.mWidth = mWidth.Value;
                if (mHeight.HasValue)
                    newRow.mHeight = mHeight.Value;
                if (mRadius.HasValue)
                    newRow.mRadius = mRadius.Value;
                shipdata.COpeningTemplates.AddCOpeningTemplatesRow(newRow);
                dataRow = newRow;
            }
        }

        /// <summary>
        /// Copies row values into the fields without going through the setters, so nothing is
        /// written back; a null opening type falls back to CurrentDefaultType. A null width, height
        /// or radius column leaves the matching field unchanged rather than clearing it.
        /// Notifications for all five properties follow so bound views refresh.
        /// </summary>
        public void Init()
        {
            _mName = dataRow.IsmNameNull() ? null : dataRow.mName;
            _mOpeningType = dataRow.IsmOpeningTypeNull() ? CurrentDefaultType : (OpeningTypes)dataRow.mOpeningType;

            if (!dataRow.IsmWidthNull())
            {
                _mWidth = dataRow.mWidth;
            }

            if (!dataRow.IsmHeightNull())
            {
                _mHeight = dataRow.mHeight;
            }

            if (!dataRow.IsmRadiusNull())
            {
                _mRadius = dataRow.mRadius;
            }

            RaisePropertyChanged(nameof(mName));
            RaisePropertyChanged(nameof(mOpeningType));
            RaisePropertyChanged(nameof(mWidth));
            RaisePropertyChanged(nameof(mHeight));
            RaisePropertyChanged(nameof(mRadius));
        }

        #region IEditableObject Implementation
        public void BeginEdit()
        {
            if (!m_Editing)
            {
                this.temp_Task = this.MemberwiseClone() as OpeningTemplate;
                m_Editing = true;
            }
        }

        /// <summary>
        /// Restores through the property setters, so the row is rewritten and the outline cache
        /// cleared as well; without a prior BeginEdit nothing happens.
        /// </summary>
        public void CancelEdit()
        {
            if (m_Editing == true)
            {
                this.mName = temp_Task.mName;
                this.mOpeningType = temp_Task.mOpeningType;
                this.mWidth = temp_Task.mWidth;
                this.mHeight = temp_Task.mHeight;
                this.mRadius = temp_Task.mRadius;

                m_Editing = false;
            }
        }

        /// <summary>
        /// Keeps the edited values and drops the snapshot.
        /// </summary>
        public void EndEdit()
        {
            if (m_Editing == true)
            {
                this.temp_Task = null;
                m_Editing = false;
            }
        }
        #endregion

        /// <summary>
        /// The ?? binds tighter than ?:, so a missing row and a null id column both give null.
        /// </summary>
        public int? mId => dataRow?.IsmIdNull() ?? true ? null : dataRow.mId;


        public string mName
        {
            get => _mName;
            set
            {
                SetValue(ref _mName, value);
                // The row is written only when its column is null or holds a different value,
                // avoiding a redundant write.
                if (dataRow.IsmNameNull() || dataRow.mName != value)
                    dataRow.mName = value;
            }
        }
        
        public OpeningTypes mOpeningType
        {
            get => _mOpeningType;
            set
            {
                SetValue(ref _mOpeningType, value);
                if (dataRow.IsmOpeningTypeNull() || dataRow.mOpeningType != (int)value)
                    dataRow.mOpeningType = (int)value;
                // An empty cache string makes the next GetGraphicsPathDataStorage call redraw.
                _graphicsPathDataStorage = string.Empty;
                RaisePropertyChanged(nameof(GraphicsPathData));
            }
        }

        public string mOpeningTypeStr => mOpeningType.ToString();

        public double? mWidth
        {
            get => _mWidth;
            set
            {
                // Negative sizes are stored as null, e.g. -5 becomes null and the column is set to
                // null; a null width or height later makes GetGraphicsPathData return the default
                // outline.
                if (value < 0)
                    value = null;
                SetValue(ref _mWidth, value);
                // Comparing a double with a double? is lifted, so a null value always counts as
                // different and the branch then sets the column null.
                if (dataRow.IsmWidthNull() || dataRow.mWidth != value)
                {
                    if (value.HasValue)
                        dataRow.mWidth = value.Value;
                    else
                        dataRow.SetmWidthNull();
                }
                _graphicsPathDataStorage = string.Empty;
                RaisePropertyChanged(nameof(GraphicsPathData));
            }
        }

        public double? mHeight
        {
            get => _mHeight;
            set
            {
                if (value < 0)
                    value = null;
                SetValue(ref _mHeight, value);
                if (dataRow.IsmHeightNull() || dataRow.mHeight != value)
                {
                    if (value.HasValue)
                        dataRow.mHeight = value.Value;
                    else
                        dataRow.SetmHeightNull();
                }
                _graphicsPathDataStorage = string.Empty;
                RaisePropertyChanged(nameof(GraphicsPathData));
            }
        }

        public double? mRadius
        {
            get => _mRadius;
            set
            {
                if (value < 0)
                    value = null;
                SetValue(ref _mRadius, value);
                if (dataRow.IsmRadiusNull() || dataRow.mRadius != value)
                {
                    if (value.HasValue)
                        dataRow.mRadius = value.Value;
                    else
                        dataRow.SetmRadiusNull();
                }
                _graphicsPathDataStorage = string.Empty;
                RaisePropertyChanged(nameof(GraphicsPathData));
            }
        }

        #region graphics

        /// <summary>
        /// Default drawing area and padding for GraphicsPathData and the initial cache keys; 0.9
        /// makes the larger opening side span 90% of the smaller canvas side.
        /// </summary>
        private const double _grCanvasWidth = 1000d;
        private const double _grCanvasHeight = 1000d;
        private const double _paddingScale = 0.9;

        /// <summary>
        /// Returns the cached outline, redrawing only when a setter has cleared the cache or any of
        /// the three drawing arguments differs from the last call; the keys are compared with exact
        /// double equality.
        /// </summary>
        public string GetGraphicsPathDataStorage(double paddingScale, double grCanvasWidth, double grCanvasHeight)
        {
            if (string.IsNullOrEmpty(_graphicsPathDataStorage)
                || paddingScale != _paddingScaleStorage
                || _grCanvasWidthStorage != grCanvasWidth
                || grCanvasHeight != _grCanvasHeightStorage)
            {
                _grCanvasWidthStorage = grCanvasWidth;
                _grCanvasHeightStorage = grCanvasHeight;
                _paddingScaleStorage = paddingScale;
                _graphicsPathDataStorage = GetGraphicsPathData(paddingScale, grCanvasWidth, grCanvasHeight);
            }
            return _graphicsPathDataStorage;
        }

        /// <summary>
        /// Starts empty so the first GetGraphicsPathDataStorage call always draws.
        /// </summary>
        private string _graphicsPathDataStorage = string.Empty;
        private double _grCanvasWidthStorage = _grCanvasWidth, _grCanvasHeightStorage = _grCanvasHeight, _paddingScaleStorage = _paddingScale;


        /// <summary>
        /// Unlike GetGraphicsPathDataStorage, this redraws on every read, with the default canvas
        /// and padding.
        /// </summary>
        public string GraphicsPathData { get => GetGraphicsPathData(_paddingScale, _grCanvasWidth, _grCanvasHeight); }

        /// <summary>
        /// Only Standard and TwoRadii have a drawing; any other type, or a missing width or height,
        /// gives DEFAULT_GRAPHIC_DATA. A null radius is drawn as 0.
        /// </summary>
        public string GetGraphicsPathData(double paddingScale, double grCanvasWidth = _grCanvasWidth, double grCanvasHeight = _grCanvasHeight)
        {
            if (mHeight.HasValue && mWidth.HasValue)
            {
                if (mOpeningType == OpeningTypes.Standard)
                    return MakeGraphics_Standard(grCanvasWidth, grCanvasHeight, mHeight.Value, mWidth.Value, mRadius ?? 0, paddingScale);
                else if (mOpeningType == OpeningTypes.TwoRadii)
                    return MakeGraphics_TwoRadii(grCanvasWidth, grCanvasHeight, mHeight.Value, mWidth.Value, mRadius ?? 0, paddingScale);
            }
            return DEFAULT_GRAPHIC_DATA;
        }

        /// <summary>
        /// Fallback path returned whenever no outline can be drawn.
        /// </summary>
        public const string DEFAULT_GRAPHIC_DATA = "M480,500 h10 m10,0 h10 m10,0 h10 m0,10";

        /// <summary>
        /// Draws a rounded rectangle centred on the canvas, scaled so the larger of height and
        /// width spans paddingScale of the smaller canvas side. For 1000x1000, 0.9, h 800, w 600, r
        /// 300: scale 1.125 gives h 900, w 675, r 337.5, so the path starts at 162.5,387.5 and the
        /// straight vertical sides are 225 long.
        /// </summary>
        private string MakeGraphics_Standard(double grCanvasWidth, double grCanvasHeight, double hmm, double wmm, double rmm, double paddingScale = 0.5)
        {
            if (hmm <= 0 || wmm <= 0)
                return DEFAULT_GRAPHIC_DATA;

            double cx = grCanvasWidth / 2, cy = grCanvasHeight / 2;
            double scale = Math.Min(grCanvasWidth, grCanvasHeight) * paddingScale / Math.Max(hmm, wmm);
            double h = hmm * scale, w = wmm * scale, r = rmm * scale;
            // The radius is capped at half of each side so no straight segment gets a negative
            // length; r 0 gives a plain rectangle.
            if (r > w / 2)
                r = w / 2;
            if (r > h / 2)
                r = h / 2;
            // Runs counterclockwise from the top of the left side: down, bottom-left corner, along
            // the bottom, up the right side and back along the top; invariant formatting keeps a
            // dot as decimal separator in every culture.
            string graph = FormattableString.Invariant($"M{cx - w / 2},{cy - h / 2 + r} ")
                + FormattableString.Invariant($"v{h - r - r} ")
                + FormattableString.Invariant($"a{r},{r} 0 0 0 {r},{r} ")
                + FormattableString.Invariant($"h{w - r - r} ")
                + FormattableString.Invariant($"a{r},{r} 0 0 0 {r},{-r} ")
                + FormattableString.Invariant($"v{-h + r + r} ")
                + FormattableString.Invariant($"a{r},{r} 0 0 0 {-r},{-r} ")
                + FormattableString.Invariant($"h{-w + r + r} ")
                + FormattableString.Invariant($"a{r},{r} 0 0 0 {-r},{r}");
            return graph;
        }

        /// <summary>
        /// Draws a tall shape made of a top circle of half the width and a bottom circle of radius
        /// rmm, joined by two tangent lines. A height not above the width, a negative radius or a
        /// radius beyond half the width gives the default outline.
        /// </summary>
        private string MakeGraphics_TwoRadii(double grCanvasWidth, double grCanvasHeight, double hmm, double wmm, double rmm, double scale = 0.5d)
        {
            // These checks keep the acos argument in range: the centre distance d = h - w/2 - r
            // exceeds the radius difference w/2 - r by exactly h - w, which is positive, so the
            // ratio lies in [0,1).
            if (hmm <= 0 || wmm <= 0 || rmm < 0 || hmm <= wmm || rmm > wmm / 2)
                return DEFAULT_GRAPHIC_DATA;

            double cx = grCanvasWidth / 2, cy = grCanvasHeight / 2;
            // Since rmm is at most half the width, 2*rmm never exceeds the width and the divisor
            // is in effect the height.
            double paddingScale = Math.Min(grCanvasWidth, grCanvasHeight) * scale / Math.Max(2 * rmm, Math.Max(hmm, wmm));
            double h = hmm * paddingScale, w = wmm * paddingScale, r = rmm * paddingScale;
            double r1 = w / 2;
            if (r > w / 2)
                r = w / 2;
            if (r > h / 2)
                r = h / 2;
            Point topCenter = new Point(cx, cy - h / 2 + r1);//center of the top radius
            Point botCenter = new Point(cx, cy + h / 2 - r);//center of the bottom radius

            // For h 850, w 650, r 220 on 1000x1000 with 0.9: h 900, r1 about 344.1, r about 232.9,
            // d about 323.0, so acos(0.344) is about 1.22 rad.
            double radAlpha = Math.Acos((r1 - r) / (h - r1 - r)); //vertical angle between the centers

            double dx1 = r1 * Math.Sin(radAlpha);
            double dy1 = r1 * Math.Cos(radAlpha);
            double dx2 = r * Math.Sin(radAlpha);
            double dy2 = r * Math.Cos(radAlpha);


            // t and t1 are the right and left tangent points on the top circle, b1 and b2 the left
            // and right ones on the bottom circle; each lies below its centre by the cosine term.
            Point t = new Point(cx + dx1, topCenter.Y + dy1);
            Point t1 = new Point(cx - dx1, topCenter.Y + dy1);
            Point b1 = new Point(cx - dx2, botCenter.Y + dy2);
            Point b2 = new Point(cx + dx2, botCenter.Y + dy2);


            // The large arc goes over the top of the upper circle from right to left, the small
            // arc under the lower circle from left to right, and the two lines form the sides.
            string graph = FormattableString.Invariant($"M{t.X},{t.Y} A{r1},{r1} 0 1 0 {t1.X},{t1.Y} ")
                + FormattableString.Invariant($" L{b1.X},{b1.Y} ")
                + FormattableString.Invariant($" A{r},{r} 0 0 0 {b2.X},{b2.Y} ")
                + FormattableString.Invariant($" L{t.X},{t.Y}");
            return graph;
        }

        #endregion

        /// <summary>
        /// Static, so it applies to every template: Init uses it when a row has no opening type.
        /// </summary>
        public static OpeningTypes CurrentDefaultType { get; set; } = OpeningTypes.Standard;
    }
}
