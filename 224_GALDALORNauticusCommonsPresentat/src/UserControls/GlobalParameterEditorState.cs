/*
 * Per-editor state shared between GlobalParameterEditor and its converter. It holds the unit text
 * shown beside the editor, an expression type and a runtime display unit quantity. Only the unit
 * text raises PropertyChanged, once on every assignment, which is what makes the editor redraw its
 * unit label.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Commons.PresentationCore.Annotations;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public class GlobalParameterEditorState : INotifyPropertyChanged
    {
        private string displayedUnitText;
        private ExpressionType expressionType;


        public GlobalParameterEditorState()
        {
          // Starts as empty rather than null, so the text is non-null until a caller assigns null.
          DisplayedUnitText = string.Empty;
        }

        public string DisplayedUnitText
        {
            get => displayedUnitText;
            private set
            {
                displayedUnitText = value;
                OnPropertyChanged(nameof(DisplayedUnitText));
            }
        }


        /// <summary>
        /// Changes raise no notification, so nothing redraws when the type is set.
        /// </summary>
        public ExpressionType ExpressionType
        {
            get => expressionType;
            internal set
            {
                expressionType = value;
            }
        }

        public IQuantity RuntimeDisplayUnit { get; private set; }


        /// <summary>
        /// Virtual, so subclasses can reinterpret unit text before it is stored.
        /// </summary>
        public virtual void UpdateDisplayUnitText(string unitText)
        {
            DisplayedUnitText = unitText;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the quantity first, so listeners reacting to the single unit-text notification
        /// already see the matching quantity.
        /// </summary>
        public void SetRuntimeDisplayUnit(IQuantity displayUnit, string displayUnitText)
        {
            RuntimeDisplayUnit = displayUnit;
            DisplayedUnitText = displayUnitText;
        }

        public void ForceExpressionType(ExpressionType expressionType)
        {
            ExpressionType = expressionType;
        }
    }
}
