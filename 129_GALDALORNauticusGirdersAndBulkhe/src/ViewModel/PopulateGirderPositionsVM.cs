/*
 * Holds the options for populating girder positions from a frame table: a frame range, a step, a
 * maximum number, which item kinds to include and how to merge. The frame bounds are checked
 * against the frame table and stored in the form the table returns. The numeric setters drop
 * out-of-range values without notification, and the boolean setters skip unchanged values.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.ViewModel;

public class PopulateGirderPositionsVM : Observable
{
    IFrameTableModel _frameTable;
    /// <summary>
    /// Set this before FromFrame or ToFrame; while it is null every frame input is rejected.
    /// </summary>
    public IFrameTableModel FrameTable
    {
        get => _frameTable;
        set => _frameTable = value;
    }

    string _fromFrame;
    public string FromFrame
    {
        get => _fromFrame;
        set
        {
            // A rejected input keeps the old value but still raises the notification, so a bound
            // field reverts to the stored text.
            if (ValidateFrameInput(ref value)) _fromFrame = value;
            RaisePropertyChanged(nameof(FromFrame));
        }
    }

    string _toFrame;
    public string ToFrame
    {
        get => _toFrame;
        set
        {
            if (ValidateFrameInput(ref value)) _toFrame = value;
            RaisePropertyChanged(nameof(ToFrame));
        }
    }

    int _step = 1;
    public int Step
    {
        get => _step;
        set
        {
            // Values below 1 are dropped silently; an equal value still raises a notification.
            if (value < 1) return;
            _step = value;
            RaisePropertyChanged(nameof(Step));
        }
    }

    int _maxNum = 999;
    public int MaxNum
    {
        get => _maxNum;
        set
        {
            // Only the upper bound is checked; zero or negative values are stored.
            if (value > 999) return;
            _maxNum = value;
            RaisePropertyChanged(nameof(MaxNum));
        }
    }

    bool _doTrBhd;
    public bool DoTrBhd
    {
        get => _doTrBhd;
        set
        {
            if (value == _doTrBhd) return;
            _doTrBhd = value;
            RaisePropertyChanged(nameof(DoTrBhd));
        }
    }

    bool _doWebFr = true;
    public bool DoWebFr
    {
        get => _doWebFr;
        set
        {
            if (value == _doWebFr) return;
            _doWebFr = value;
            RaisePropertyChanged(nameof(DoWebFr));
        }
    }

    bool _merge = true;
    public bool MergeMode
    {
        get => _merge;
        set
        {
            if (value == _merge) return;
            _merge = value;
            RaisePropertyChanged(nameof(MergeMode));
        }
    }

    bool _mergeOverwrite;
    public bool MergeModeOverwrite
    {
        get => _mergeOverwrite;
        set
        {
            if (value == _mergeOverwrite) return;
            _mergeOverwrite = value;
            RaisePropertyChanged(nameof(MergeModeOverwrite));
        }
    }

    /// <summary>
    /// On success, replaces value with the table's evaluated string; the other two outputs are
    /// discarded.
    /// </summary>
    bool ValidateFrameInput(ref string value)
    {
        if (FrameTable is not null && 
            FrameTable.TryEvaluateXPosString(value, out string result, out _, out _))
        {
            value = result;
            return true;
        }

        return false;
    }
}
