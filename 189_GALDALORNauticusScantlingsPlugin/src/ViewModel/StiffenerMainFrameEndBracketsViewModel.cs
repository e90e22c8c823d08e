using System.Runtime.CompilerServices;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// The main-frame end brackets (top = upper, bottom = lower) that the end-bracket control edits, and the input field
    /// (or field group) that has the focus, which the control's sketch marks: one field is active at a time.
    /// </summary>
    public class StiffenerMainFrameEndBracketsViewModel : Observable
    {
        private string _activeField;

        public StiffenerMainFrameEndBracketsViewModel(StiffenerMainFrameEndBrackets brackets)
        {
            Brackets = brackets;
        }

        public StiffenerMainFrameEndBrackets Brackets { get; }

        public bool TopArmLb1TextFieldActive { get => IsActive(); set => SetActive(value); }
        public bool TopArmLbTextFieldActive { get => IsActive(); set => SetActive(value); }
        public bool TopArmTbTextFieldActive { get => IsActive(); set => SetActive(value); }
        public bool TopWebTextFieldsActive { get => IsActive(); set => SetActive(value); }
        public bool TopFlangeTextFieldsActive { get => IsActive(); set => SetActive(value); }
        public bool BottomArmLb1TextFieldActive { get => IsActive(); set => SetActive(value); }
        public bool BottomArmLbTextFieldActive { get => IsActive(); set => SetActive(value); }
        public bool BottomArmTbTextFieldActive { get => IsActive(); set => SetActive(value); }
        public bool BottomWebTextFieldsActive { get => IsActive(); set => SetActive(value); }
        public bool BottomFlangeTextFieldsActive { get => IsActive(); set => SetActive(value); }

        private bool IsActive([CallerMemberName] string field = null) => _activeField == field;

        /// <summary>Makes the field active (the one before it no longer is), or, cleared, leaves no field active.</summary>
        private void SetActive(bool value, [CallerMemberName] string field = null)
        {
            if (value == IsActive(field))
                return;
            _activeField = value ? field : null;
            RaisePropertyChanged(string.Empty);
        }
    }
}
