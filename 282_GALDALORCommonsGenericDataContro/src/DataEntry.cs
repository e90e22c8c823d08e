/*
 * Describes one entry shown by the generic data control: a dotted property path, a PropertyType
 * that picks how it is shown, and many display options. Text such as caption, tooltip, unit,
 * symbol, filter, group and alias is read through an optional ResourceEntry that only the
 * constructors create; without one, those getters return null, and Caption falls back to the
 * property name. Most setters return early when the value is unchanged, and otherwise hand the
 * field, the new value and an expression naming the property to the inherited SetValue. Every
 * constructor runs Reset first, either directly or by chaining, so the defaults are in place
 * before any constructor-specific values are set.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Resources;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.GenericDataControl;

public class DataEntry : CompositeConcept
{
    /// <summary>
    /// The first member, Numeric, is the default for PropertyType. Reset does not change it, so an
    /// entry stays Numeric until a constructor or caller sets another type.
    /// </summary>
    public enum EPropertyType
    {
        Numeric,
        Text,
        Comment,
        LengthParameter,
        Boolean,
        BooleanString,
        Table,
        ComboBox,
        RadioButton,
        Separator,
        Title,
        Notice,
        Hyperlink,
        Object,
        Chart,
        Chart2Y,
        StartDataColumns,
        EndDataColumns,
        DataColumnHeader,
        Button,
    }

    /// <summary>
    /// None is also the enum default. Reset still sets it explicitly through the TooltipKind
    /// setter.
    /// </summary>
    public enum ETooltipKind
    {
        None,
        Text,
        TextBinding,
        ImageBinding,
    }

    /// <summary>
    /// Null when a constructor got an empty property name, or when the propertyName-only or
    /// parameterless constructor was used. Every resource-backed getter uses ?. on it, so null
    /// yields null rather than an exception.
    /// </summary>
    private ResourceEntry resourceEntry;
    public bool NoticeNoWrap { get; set; }
    public bool HighlightDefaultValue { get; set; }
    public bool ResetToDefaultWhenEmpty { get; set; }
    private int _numberOfChilds;
    /// <summary>
    /// Starts at 1, not 0. Reset does not touch it, so every constructor keeps this starting value.
    /// </summary>
    private int _numberOfDataColumns = 1;
    public StyledTextList Caption
    {
        // With no resource entry, each read builds a new StyledTextList from PropertyName, so two
        // reads return different instances.
        get => resourceEntry?.Caption ?? new StyledTextList(PropertyName);
        private set { }
    }

    public StyledTextList TooltipCaption
    {
        get => resourceEntry?.Tooltip;
        private set { }
    }

    public string Filter
    {
        get => resourceEntry?.Filter;
        private set { }
    }

    public string Group
    {
        get => resourceEntry?.Group;
        private set { }
    }

    public string Location
    {
        get => resourceEntry?.Location;
        private set { }
    }

    public string Alias
    {
        get => resourceEntry?.Alias;
        private set { }
    }

    private bool _reportable = true;
    public bool Reportable
    {
        // Reads and writes go to the resource entry when one exists, and to the local field
        // (default true) otherwise. The choice depends only on whether a constructor created
        // resourceEntry.
        get => resourceEntry is not null ? resourceEntry.Reportable : _reportable;
        set
        {
            if (resourceEntry is null)
                _reportable = value;
            else
                resourceEntry.Reportable = value;
        }
    }

    public int NumberOfChilds
    {
        get => _numberOfChilds;
        set
        {
            // The early return means SetValue runs only on a real change. The same guard is in
            // front of each SetValue call in this class.
            if (value.Equals(_numberOfChilds))
                return;

            SetValue(ref _numberOfChilds, value, () => NumberOfChilds);
        }
    }

    public int NumberOfDataColumns
    {
        get => _numberOfDataColumns;
        set
        {
            if (value.Equals(_numberOfDataColumns))
                return;

            SetValue(ref _numberOfDataColumns, value, () => NumberOfDataColumns);
        }
    }

    private int _dataColumn = 0;
    public int DataColumn
    {
        get => _dataColumn;
        set
        {
            if (value.Equals(_dataColumn))
                return;

            SetValue(ref _dataColumn, value, () => DataColumn);
        }
    }

    private string _propertyName;
    public string PropertyName
    {
        get => _propertyName;
        private set
        {
            if (value == _propertyName)
                return;

            SetValue(ref _propertyName, value, () => PropertyName);
        }
    }

    /// <summary>
    /// Returns everything before the last dot: "Model.Beam.Length" gives "Model.Beam". A name
    /// without a dot, or an empty or null one, gives null.
    /// </summary>
    public string PropertyModelPath
    {
        get
        {
            if (string.IsNullOrEmpty(_propertyName))
                return null;

            var lastDot = _propertyName.LastIndexOf('.');
            if (lastDot < 0)
                return null;

            return _propertyName.Substring(0, lastDot);
        }
    }

    /// <summary>
    /// Returns the segment after the last dot: "Model.Beam.Length" gives "Length". A name without a
    /// dot is returned whole, and an empty or null one gives null.
    /// </summary>
    public string PropertyNameKey
    {
        get
        {
            if (string.IsNullOrEmpty(_propertyName))
                return null;

            var lastDot = _propertyName.LastIndexOf('.');
            if (lastDot < 0)
                return _propertyName;

            return _propertyName.Substring(lastDot + 1);
        }
    }

    public object DisplayObject { get; set; }

    private EPropertyType _propertyType;

    public EPropertyType PropertyType
    {
        get => _propertyType;
        set
        {
            if (value == _propertyType)
                return;

            SetValue(ref _propertyType, value, () => PropertyType);
        }
    }

    private string _leftYCurves;

    public string LeftYCurves
    {
        get => _leftYCurves;
        set
        {
            if (value == _leftYCurves)
                return;

            SetValue(ref _leftYCurves, value, () => LeftYCurves);
        }
    }

    private string _rightYCurves;

    public string RightYCurves
    {
        get => _rightYCurves;
        set
        {
            if (value == _rightYCurves)
                return;

            SetValue(ref _rightYCurves, value, () => RightYCurves);
        }
    }

    public LegendHorizontalPosition LegendHorizontalPosition { get; set; }
    public LegendVerticalPosition LegendVerticalPosition { get; set; }
    public StyledTextList PropertyUnit
    {
        get => resourceEntry?.PropertyUnit;
        private set { }
    }

    private int? _propertyDecimals;

    public int? PropertyDecimals
    {
        // A locally set value overrides the resource value. Setting null again makes the getter
        // fall back to resourceEntry.PropertyDecimals, or null when there is none.
        get => _propertyDecimals ?? resourceEntry?.PropertyDecimals;
        set
        {
            // Nullable Equals treats two nulls as equal, so assigning null over null returns
            // early.
            if (value.Equals(_propertyDecimals))
                return;

            SetValue(ref _propertyDecimals, value, () => PropertyDecimals);
        }
    }

    public StyledTextList Symbol
    {
        get => resourceEntry?.Symbol;
        private set { }
    }

    private string _isReadOnly;

    public string IsReadOnly
    {
        get => _isReadOnly;
        set
        {
            if (value == _isReadOnly)
                return;

            SetValue(ref _isReadOnly, value, () => IsReadOnly);
        }
    }

    private string _comboBoxItemsSource;

    public string ComboBoxItemsSource
    {
        get => _comboBoxItemsSource;
        set
        {
            // The comparison uses ==, so null is accepted. The same pattern is used by the
            // other combo box, table item, visibility and tooltip setters.
            if (value == _comboBoxItemsSource)
                return;

            SetValue(ref _comboBoxItemsSource, value, () => ComboBoxItemsSource);
        }
    }

    private string _comboBoxSelectedValuePath;

    public string ComboBoxSelectedValuePath
    {
        get => _comboBoxSelectedValuePath;
        set
        {
            if (value == _comboBoxSelectedValuePath)
                return;

            SetValue(ref _comboBoxSelectedValuePath, value, () => ComboBoxSelectedValuePath);
        }
    }

    private string _comboBoxSelectedValue;

    public string ComboBoxSelectedValue
    {
        get => _comboBoxSelectedValue;
        set
        {
            if (value == _comboBoxSelectedValue)
                return;

            SetValue(ref _comboBoxSelectedValue, value, () => ComboBoxSelectedValue);
        }
    }

    private string _comboBoxSelectedItem;

    public string ComboBoxSelectedItem
    {
        get => _comboBoxSelectedItem;
        set
        {
            if (value == _comboBoxSelectedItem)
                return;

            SetValue(ref _comboBoxSelectedItem, value, () => ComboBoxSelectedItem);
        }
    }

    private string _comboBoxDisplayMemberPath;

    public string ComboBoxDisplayMemberPath
    {
        get => _comboBoxDisplayMemberPath;
        set
        {
            if (value == _comboBoxDisplayMemberPath)
                return;

            SetValue(ref _comboBoxDisplayMemberPath, value, () => ComboBoxDisplayMemberPath);
        }
    }

    private string _tableSelectedItem;

    public string TableSelectedItem
    {
        get => _tableSelectedItem;
        set
        {
            if (value == _tableSelectedItem)
                return;

            SetValue(ref _tableSelectedItem, value, () => TableSelectedItem);
        }
    }

    private bool _tableIsInteractive;

    public bool TableIsInteractive
    {
        get => _tableIsInteractive;
        set
        {
            if (value.Equals(_tableIsInteractive))
                return;

            SetValue(ref _tableIsInteractive, value, () => TableIsInteractive);
        }
    }

    private string _autoPropertyChangeRefresh;

    public string AutoPropertyChangeRefresh
    {
        get => _autoPropertyChangeRefresh;
        set
        {
            if (value == _autoPropertyChangeRefresh)
                return;

            SetValue(ref _autoPropertyChangeRefresh, value, () => AutoPropertyChangeRefresh);
        }
    }

    private long _tableColumnWidth;

    public long TableColumnWidth
    {
        get => _tableColumnWidth;
        set
        {
            if (value.Equals(_tableColumnWidth))
                return;

            SetValue(ref _tableColumnWidth, value, () => TableColumnWidth);
        }
    }

    private bool _tableRefreshOnLostFocus;

    public bool TableRefreshOnLostFocus
    {
        get => _tableRefreshOnLostFocus;
        set
        {
            if (value.Equals(_tableRefreshOnLostFocus))
                return;

            SetValue(ref _tableRefreshOnLostFocus, value, () => TableRefreshOnLostFocus);
        }
    }

    private string _isVisible;

    public string IsVisible
    {
        get => _isVisible;
        set
        {
            if (value == _isVisible)
                return;

            SetValue(ref _isVisible, value, () => IsVisible);
        }
    }

    private ETooltipKind _tooltipKind;

    public ETooltipKind TooltipKind
    {
        get => _tooltipKind;
        set
        {
            if (value.Equals(_tooltipKind))
                return;

            SetValue(ref _tooltipKind, value, () => TooltipKind);
        }
    }

    private string _tooltip;

    public string Tooltip
    {
        get => _tooltip;
        set
        {
            if (value == _tooltip)
                return;

            SetValue(ref _tooltip, value, () => Tooltip);
        }
    }

    /// <summary>
    /// Created lazily, so the getter never returns null. Even after the setter assigns null, the
    /// next read creates a new empty list.
    /// </summary>
    private List<ValidationRuleValueKind> _validationRuleValueKindList;
    public List<ValidationRuleValueKind> ValidationRuleValueKindList
    {
        get
        {
            if (_validationRuleValueKindList == null)
            {
                _validationRuleValueKindList = new List<ValidationRuleValueKind>();
            }

            return _validationRuleValueKindList;
        }
        set
        {
            _validationRuleValueKindList = value;
        }
    }

    /// <summary>
    /// Goes through the getter, so the first call creates the list.
    /// </summary>
    public void AddValidationRuleKind(ValidationRuleValueKind kind)
    {
        ValidationRuleValueKindList.Add(kind);
    }

    private DataEntry _datatitle;

    public DataEntry DataTitle
    {
        get => _datatitle;
        set
        {
            if (value == _datatitle)
                return;

            SetValue(ref _datatitle, value, () => DataTitle);
        }
    }

    private string _image;

    public string Image
    {
        get => _image;
        set
        {
            if (value == _image)
                return;

            SetValue(ref _image, value, () => Image);
        }
    }

    private string _drawingCanvases;

    public string DrawingCanvases
    {
        get => _drawingCanvases;
        set
        {
            if (value == _drawingCanvases)
                return;

            SetValue(ref _drawingCanvases, value, () => DrawingCanvases);
        }
    }

    private string _chartData;

    public string ChartData
    {
        get => _chartData;
        set
        {
            if (value == _chartData)
                return;

            SetValue(ref _chartData, value, () => ChartData);
        }
    }

    private bool _showTopTitle;

    public bool ShowTopTitle
    {
        get => _showTopTitle;
        set
        {
            if (value == _showTopTitle)
                return;

            SetValue(ref _showTopTitle, value, () => ShowTopTitle);
        }
    }

    /// <summary>
    /// Takes five object arguments and returns a string. Unlike most properties here, its setter
    /// writes the field directly and never calls SetValue.
    /// </summary>
    private Func<object, object, object, object, object, string> _tooltipFunc;
    public Func<object, object, object, object, object, string> TooltipFunc
    {
        get => _tooltipFunc;
        set => _tooltipFunc = value;
    }

    private string _isEnabled;

    public string IsEnabled
    {
        get => _isEnabled;
        set
        {
            if (value == _isEnabled)
                return;

            SetValue(ref _isEnabled, value, () => IsEnabled);
        }
    }

    /// <summary>
    /// Derives the resource key from the property path. For "Model.Beam.Length.Value", ".Value" is
    /// found at index 17. The last dot before it is at 10, so the start becomes 11 and the key is
    /// Substring(11, 6) = "Length", followed by propertyExtension. A null extension adds nothing to
    /// the concatenation.
    /// </summary>
    public DataEntry(ResourceManager resourceManager, string propertyName, string propertyExtension = null)
    {
        Reset();
        if (!string.IsNullOrEmpty(propertyName))
        {
            PropertyName = propertyName;
            var indexOf = propertyName.IndexOf(".Value", StringComparison.Ordinal);

            int subStartIndex;
            if (indexOf > -1)
            {
                // Searches only the part before ".Value", so the key is the segment just ahead of
                // it and not "Value" itself.
                subStartIndex = propertyName.Substring(0, indexOf).LastIndexOf('.');
            }
            else
            {
                // Without ".Value", "Model.Beam.Length" has its last dot at 10, and the key
                // becomes Substring(11) = "Length".
                subStartIndex = propertyName.LastIndexOf('.');
            }

            if (subStartIndex < 0)
            {
                // A name without any dot, such as "Length", is used from index 0 and gives the
                // whole name.
                subStartIndex = 0;
            }
            else
            {
                // Steps past the dot so it is not part of the key.
                subStartIndex++;
            }

            // Cuts the key off before ".Value" only when ".Value" lies after the segment start.
            // When indexOf is -1, this test fails and the rest of the name is used.
            if (indexOf > subStartIndex)
                resourceEntry = new ResourceEntry(resourceManager,
                    propertyName.Substring(subStartIndex, indexOf - subStartIndex) + propertyExtension);
            else
                resourceEntry =
                    new ResourceEntry(resourceManager, propertyName.Substring(subStartIndex) + propertyExtension);
        }
    }
    /// <summary>
    /// The chained constructor runs Reset, which sets BindingArgs to null. The args are assigned
    /// only after that, so they are kept.
    /// </summary>
    public DataEntry(ResourceManager resourceManager, string propertyName, string propertyExtension, DataEntryBindingArgs args) : this(resourceManager, propertyName, propertyExtension)
    {
        BindingArgs = args;
    }

    /// <summary>
    /// A null display object leaves PropertyType at Numeric and DisplayObject unset.
    /// </summary>
    public DataEntry(object displayObject)
    {
        Reset();
        if (displayObject is not null)
        {
            DisplayObject = displayObject;
            PropertyType = EPropertyType.Object;
        }
    }

    /// <summary>
    /// The metadata string goes straight to ResourceEntry, and no key is derived from the property
    /// name. An empty name leaves both PropertyName and resourceEntry unset.
    /// </summary>
    public DataEntry(string metaData, string propertyName)
    {
        Reset();
        if (!string.IsNullOrEmpty(propertyName))
        {
            PropertyName = propertyName;
            resourceEntry = new ResourceEntry(metaData);
        }
    }

    public DataEntry(string propertyName)
    {
        Reset();
        if (!string.IsNullOrEmpty(propertyName))
        {
            PropertyName = propertyName;
            // Leaves the entry without resources, so Caption shows the property name and
            // Reportable uses the local field.
            resourceEntry = null;
        }
    }

    public DataEntry()
    {
        Reset();
    }

    /// <summary>
    /// Most defaults go through the property setters, so values equal to the field defaults (false,
    /// 0, null) return early. Values that differ, such as TableIsInteractive = true, ShowTopTitle =
    /// true and the "" curve strings, reach SetValue. _autoPropertyChangeRefresh and _tooltipFunc
    /// are written to the fields directly. PropertyType, PropertyName, the combo box fields and the
    /// column counts are left as they are.
    /// </summary>
    private void Reset()
    {
        NoticeNoWrap = false;
        HighlightDefaultValue = false;
        ResetToDefaultWhenEmpty = false;
        TableIsInteractive = true;
        TableRefreshOnLostFocus = false;
        TableColumnWidth = 0;
        TooltipKind = ETooltipKind.None;
        Image = null;
        DrawingCanvases = null;
        ChartData = null;
        // Set to an empty string rather than null, so on a fresh entry these are non-null unless a
        // caller later assigns null.
        LeftYCurves = "";
        RightYCurves = "";
        DataTitle = null;
        ShowTopTitle = true;
        _autoPropertyChangeRefresh = "";
        _tooltipFunc = null;
        // Both legend positions are plain auto-properties, so these values are simply stored.
        LegendHorizontalPosition = LegendHorizontalPosition.BottomRight;
        LegendVerticalPosition = LegendVerticalPosition.Bottom;
        BindingArgs = null;
    }

    /// <summary>
    /// Assigned only in Reset, which sets null, and in the constructor that takes
    /// DataEntryBindingArgs. Every other constructor leaves it null.
    /// </summary>
    public DataEntryBindingArgs BindingArgs { get; private set; }
}
