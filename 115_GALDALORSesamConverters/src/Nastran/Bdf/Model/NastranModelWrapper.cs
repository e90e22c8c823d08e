using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic;
using System.Collections.Generic;
using ICardProvider = GALDALOR.Sesam.Converters.Common.CardModel.ICardProvider;
using Pbeam = GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements.Pbeam;
using Pshell = GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements.Pshell;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Model
{
    /// <summary>
    /// Wraps the model's card store: the AddXIfNotDefined methods skip a property whose Pid is
    /// already present, while the AddCard overloads append unconditionally.
    /// </summary>
    public class NastranModelWrapper
    {
        private readonly ICardProvider cardProvider;

        public NastranCoordinateSystemProvider CoordinateSystemProvider { get; private set; }

        public NastranModelWrapper(ICardProvider cardProvider)
        {
            this.cardProvider = cardProvider;
            // Built from the same card provider, so coordinate systems reflect whatever cards the
            // provider holds.
            this.CoordinateSystemProvider = new NastranCoordinateSystemProvider(cardProvider);
        }

        public ICardProvider CardProviderService
        {
            get
            {
                return cardProvider;
            }
        }

        public void AddPbeamlIfNotDefined(Pbeaml property)
        {
            this.AddPropertyIfNotDefined(property, cardProvider.GetContainer<Pbeaml>());
        }

        public void AddPbeamIfNotDefined(Pbeam property)
        {
            this.AddPropertyIfNotDefined(property, cardProvider.GetContainer<Pbeam>());
        }

        public void AddPbarlIfNotDefined(Pbarl property)
        {
            this.AddPropertyIfNotDefined(property, cardProvider.GetContainer<Pbarl>());
        }

        public void AddProdIfNotDefined(Prod property)
        {
            this.AddPropertyIfNotDefined(property, cardProvider.GetContainer<Prod>());
        }

        /// <summary>
        /// Duplicates are judged by Pid alone, so a second property with the same Pid but different
        /// data is dropped silently and the first one stays.
        /// </summary>
        private void AddPropertyIfNotDefined<T>(T property, ICollection<T> propertyCollection) where T : IPropertyAndMaterialReference
        {
            if (!this.IsPropertyAlreadyDefined(property.Pid, propertyCollection))
            {
                propertyCollection.Add(property);
            }
        }

        /// <summary>
        /// Linear scan on every add, so adding n properties of one type costs O(n²) comparisons;
        /// returns false for an empty collection.
        /// </summary>
        private bool IsPropertyAlreadyDefined<T>(int propertyId, IEnumerable<T> propertyCollection) where T : IPropertyAndMaterialReference
        {
            foreach (T prop in propertyCollection)
            {
                if (propertyId == prop.Pid)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The AddCard overloads cast the container to List&lt;T&gt;, so they throw
        /// InvalidCastException if the provider hands back any other ICollection&lt;T&gt;; unlike
        /// the IfNotDefined methods they do not check for an existing ID.
        /// </summary>
        public void AddCard(Prod card)
        {
            cardProvider.GetContainer<Prod>().Add(card);
        }

        public void AddCard(Cbeam card)
        {
            cardProvider.GetContainer<Cbeam>().Add(card);
        }

        public void AddCard(Pbeaml card)
        {
            cardProvider.GetContainer<Pbeaml>().Add(card);
        }

        internal void AddCard(Crod card)
        {
            cardProvider.GetContainer<Crod>().Add(card);
        }

        internal void AddCard(Pbeam card)
        {
            cardProvider.GetContainer<Pbeam>().Add(card);
        }

        internal void AddCard(Cbar card)
        {
            cardProvider.GetContainer<Cbar>().Add(card);
        }

        internal void AddCard(Pbarl card)
        {
            cardProvider.GetContainer<Pbarl>().Add(card);
        }

        public void AddCard(Pshell pshell)
        {
            cardProvider.GetContainer<Pshell>().Add(pshell);
        }

        public void AddCard(Mat1 material)
        {
            cardProvider.GetContainer<Mat1>().Add(material);
        }
    }
}
