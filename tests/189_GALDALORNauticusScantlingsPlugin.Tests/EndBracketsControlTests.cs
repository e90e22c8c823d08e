using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using Xunit;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    /// <summary>
    /// The main-frame end-bracket control's view model: the field the user is in is the one marked. (The control itself is
    /// WPF, which Mono can't load.)
    /// </summary>
    public class EndBracketsControlTests
    {
        /// <summary>
        /// Moving from the bottom web to the top arm marks the top arm alone and tells the view; clearing the top arm leaves
        /// no field marked, and clearing a field that is not marked changes nothing.
        /// </summary>
        [Fact]
        public void EndBracketControlMarksTheFieldInFocus()
        {
            var brackets = new StiffenerMainFrameEndBracketsViewModel(new StiffenerMainFrameEndBrackets());
            var changed = new List<string>();
            brackets.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            brackets.BottomWebTextFieldsActive = true;
            brackets.TopArmLbTextFieldActive = true;
            Assert.True(brackets.TopArmLbTextFieldActive);
            Assert.False(brackets.BottomWebTextFieldsActive);
            Assert.False(brackets.TopArmLb1TextFieldActive);
            Assert.Equal(2, changed.Count);

            brackets.BottomFlangeTextFieldsActive = false;
            Assert.True(brackets.TopArmLbTextFieldActive);
            brackets.TopArmLbTextFieldActive = false;
            Assert.False(brackets.TopArmLbTextFieldActive);
            Assert.Equal(3, changed.Count);
        }
    }
}
