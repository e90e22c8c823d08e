/*
 * Supplies PROD properties to the generic PropertyConverter. The constructor forwards the
 * CROD-with-PROD element converter to the base, and GetProperties reads the model's PROD
 * container.
 */
using GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Base;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Crod
{
    public class ProdConverter : PropertyConverter<Nastran.Bdf.Elements.LineElements.Crod, Prod>
    {
        public ProdConverter(IElementWithPropertiesConverter<Nastran.Bdf.Elements.LineElements.Crod, Prod> crodWithProdConverter) : base(crodWithProdConverter)
        {
        }

        /// <summary>
        /// Returns every PROD card in the model container as it is, with no filtering.
        /// </summary>
        protected override IEnumerable<Prod> GetProperties(NastranObjectModel nastran)
        {
            return nastran.GetContainer<Prod>();
        }
    }
}
