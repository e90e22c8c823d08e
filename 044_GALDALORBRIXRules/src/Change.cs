namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Container to keep value change for reactive execution of rules
    /// </summary>
    public class Change<T>
    {
        public T OldValue;
        public T NewValue;

        public Change(T oldValue, T newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

    }
}
