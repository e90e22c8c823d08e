/*
 * Accumulates text line by line and raises PropertyChanged for "Text" after each WriteLine, so
 * bound views can refresh. Reading Text builds a new string from the whole buffer each time.
 */
using Weldetec.Mathlib;
using System.ComponentModel;
using System.Linq;
using System.Text;
using GALDALOR.ShipRules.Common.Compiler;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using Weldetec.TaskExecution;


namespace GALDALOR.ShipRules.Common
{
    #region TextBuffer
    public class TextBuffer : INotifyPropertyChanged
    {
        StringBuilder _text = new StringBuilder("");
        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get { return _text.ToString(); }
        }


        private void NotifyPropertyChanged()
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Text"));
        }
        public void WriteLine(string text)
        {
            // Lines end in "\n" only, not the platform newline; a null text appends just the
            // newline.
            _text.Append(text + "\n");
            NotifyPropertyChanged();
        }
    }
    #endregion TextBuffer
}
