using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    /// <summary>
    /// ObservableCollection whose indexer, count and enumeration read through overridable members,
    /// so a derived list (ReferentialList) can resolve its items on access.
    /// </summary>
    [System.Serializable]
    public class ScriptableObservableCollection<T> : ObservableCollection<T>
    {
        public new T this[int index]
        {
            get { return this.GetItem(index); }
            set { base[index] = value; }
        }

        public new int Count
        {
            get { return this.GetItemCount(); }
        }

        public new IEnumerator<T> GetEnumerator()
        {
            return this.GetItemEnumerator();
        }

        protected virtual T GetItem(int index)
        {
            return this.Items[index];
        }

        protected virtual int GetItemCount()
        {
            return this.Items.Count;
        }

        protected virtual IEnumerator<T> GetItemEnumerator()
        {
            return this.Items.GetEnumerator();
        }
    }

    /// <summary>
    /// A list that scripts can address by index.
    /// </summary>
    public interface IScriptableList<T> : IList<T>
    {
    }
}
