namespace GALDALOR.Sesam.Service.Model
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// DataContract wrapper around a list of model entities that starts with an empty list rather
    /// than null.
    /// </summary>
    [DataContract]
    public class ItemList<T> where T : ModelEntity
    {
        public ItemList()
        {
            this.Items = new List<T>();
        }

        [DataMember]
        public List<T> Items { get; set; }
    }
}
