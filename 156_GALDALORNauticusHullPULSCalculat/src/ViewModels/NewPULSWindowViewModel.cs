/*
 * View model for the dialog that creates a new PULS window. It holds the name typed by the user,
 * an action label and the chosen PULS entry, which starts as the Unstiffened entry. CanCreate is
 * true only when the name is non-empty.
 */
namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
  public class NewPULSWindowViewModel : GALDALOR.Commons.ModelCore.Observable  
  {
    private string _windowName = "";
    private string _windowAction = "";

    public NewPULSWindowViewModel()
    {
      SelectedPULS = Helpers.PULS.GetPULSFromList(Helpers.PULS.EPULSType.Unstiffened);
    }

    public string WindowName
    {
      get { return _windowName; }
      set
      {
        _windowName = value;
        // Notifies bindings about CanCreate, so the create button re-evaluates as the name is
        // typed.
        RaisePropertyChanged(nameof(CanCreate));
      }
    }

    public string WindowAction
    {
      get { return _windowAction; }
      set
      {
        _windowAction = value;
        RaisePropertyChanged(nameof(WindowAction));
      }
    }


    private Helpers.PULS _selectedPULS;
    public Helpers.PULS SelectedPULS
    {
      get { return _selectedPULS; }
      set
      {
        _selectedPULS = value;
        // CanCreate depends only on WindowName, but it is still re-announced here.
        RaisePropertyChanged(nameof(CanCreate));
        RaisePropertyChanged(nameof(SelectedPULS));
      }
    }

    public bool CanCreate
    {
      get { return !string.IsNullOrEmpty(WindowName); }
    }
  }
}
