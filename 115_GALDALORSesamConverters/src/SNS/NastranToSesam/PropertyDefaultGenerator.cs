using GALDALOR.Sesam.Converters.SNS.NastranModel;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam
{
    /// <summary>
    /// Represent a default property generator for element with support of properties.
    /// </summary>
    /// <typeparam name="TElement">Nastran element for property generation</typeparam>
    /// <typeparam name="TProperty">Property of specified element</typeparam>
    public abstract class PropertyDefaultGenerator<TElement, TProperty> : IPropertyConverter<TElement> 
        where TElement : IElementWithPropertyCard 
        where TProperty : IPropertyCard
    {
        private readonly IElementWithPropertiesConverter<TElement, TProperty> elementWithPropertyConverter;

        /// <summary>
        /// The wrapped converter does the real element conversion; this class only supplies the
        /// property it uses.
        /// </summary>
        public PropertyDefaultGenerator(IElementWithPropertiesConverter<TElement, TProperty> elementWithPropertyConverter)
        {
            this.elementWithPropertyConverter = elementWithPropertyConverter;
        }

        /// <summary>
        /// Generate a default property and convert the element using it as property.
        /// </summary>
        /// <param name="element">Element on wich conversion will base</param>
        /// <param name="nastran">Nastran objects</param>
        /// <param name="sesam">Sesam objects</param>
        /// <param name="logger">Log</param>
        public void ConvertElement(TElement element, NastranObjectModel nastran, SesamObjectModel sesam, Converters.Common.Services.Logging.LoggerBase logger)
        {
            // A fresh property is made per element, so no two elements share one default instance.
            var properyCard = CreateDefaultProperty();
            // The element's own Pid is copied in, so the output still refers to the property id
            // the element asked for.
            properyCard.Pid = element.Pid;
            elementWithPropertyConverter.ConvertAndAddElement(element, properyCard, nastran, sesam, logger);
        }

        protected abstract TProperty CreateDefaultProperty();


        /// <summary>
        /// Default generatior always can convert.
        /// </summary>
        public bool CanConvert(TElement element, NastranObjectModel nastran)
        {
            // Returns true for every element, so this generator works as a fallback when no real
            // property card matches.
            return true;
        }
    }
}
