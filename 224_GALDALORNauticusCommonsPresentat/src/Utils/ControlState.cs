/*
 * Holds the display state of one control (value, selection, enabled, visibility and label) and
 * reports each change through PropertyChanged for WPF bindings, then through a plain StateChanged
 * event. Every setter except Visible is private, so callers change state through the fluent
 * methods. Most of these return the same instance for chaining, for example new
 * ControlState<int>(5, false, true).Disable().Hide(). ControlStateWrapper reads the state through
 * IControlState.
 */
using System.ComponentModel;
using System.Windows;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.ModelCore.Observable;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public interface IControlState : INotifyPropertyChanged
{
    Visibility Visibility { get; }

    bool Enabled { get; }

    string Label { get; }

    /// <summary>
    /// Detaches every StateChanged subscriber. ControlStateWrapper calls this whenever a state is
    /// assigned to it.
    /// </summary>
    void ClearBindings();
}

public class ControlState<T> : Observable, IControlState
{
    private bool _enabled;
    private string _label;
    private bool _selected;
    private T _value;
    private bool _visible;

    public ControlState()
    {
        // Both start out true, so a new state is shown and usable. StateChanged has no subscribers
        // yet at this point.
        Enabled = true;
        Visible = true;
    }

    public ControlState(T value, bool selected, bool enabled)
        : this()
    {
        Value = value;
        Enabled = enabled;
        Selected = selected;
        Label = string.Empty;
    }

    public T Value
    {
        get => _value;
        private set
        {
            // As in every setter here, there is no equality check, so assigning the same value
            // again still raises both events.
            _value = value;
            RaisePropertyChanged("Value");
            OnStateChanged();
        }
    }

    public Visibility Visibility => Visible ? Visibility.Visible : Visibility.Collapsed;

    public bool Selected
    {
        get => _selected;
        private set
        {
            _selected = value;
            RaisePropertyChanged("Selected");
            OnStateChanged();
        }
    }

    public bool Enabled
    {
        get => _enabled;
        private set
        {
            _enabled = value;
            RaisePropertyChanged("Enabled");
            OnStateChanged();
        }
    }

    public bool Visible
    {
        get => _visible;
        set
        {
            _visible = value;
            RaisePropertyChanged("Visible");
            // Visibility is computed from Visible and has no setter of its own, so its change must
            // be raised here or bindings to it would keep the old value.
            RaisePropertyChanged(ExpressionUtilities.GetName(() => Visibility));
            OnStateChanged();
        }
    }

    public string Label
    {
        get => _label;
        private set
        {
            _label = value;
            RaisePropertyChanged("Label");
            OnStateChanged();
        }
    }

    public void ClearBindings()
    {
        StateChanged = null;
    }

    public event EventHandler StateChanged;

    public ControlState<T> SetSelected()
    {
        Selected = true;
        return this;
    }

    public ControlState<T> Disable()
    {
        Enabled = false;
        return this;
    }

    public ControlState<T> Hide()
    {
        Visible = false;
        return this;
    }

    public ControlState<T> Show()
    {
        Visible = true;
        return this;
    }

    public ControlState<T> SetValue(T value)
    {
        Value = value;
        return this;
    }

    public ControlState<T> SetLabel(string label)
    {
        Label = label;
        return this;
    }

    /// <summary>
    /// Unlike the other fluent methods, this returns void, so it can only end a call chain.
    /// </summary>
    public void Enable()
    {
        Enabled = true;
    }

    protected virtual void OnStateChanged()
    {
        var handler = StateChanged;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }
}
