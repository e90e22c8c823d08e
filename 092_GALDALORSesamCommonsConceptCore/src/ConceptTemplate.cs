/*
 * Serializable recipe for building a concept. It holds a type name, optional data source
 * referencers, child templates, and the concept's own XML kept in a CDATA section. ConceptXml is a
 * non-serialized text view over ConceptData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	[XmlInclude( typeof( DataSourceReferencer ) )]
	[XmlInclude( typeof( PlottableDataSourceReferencer ) )]
	public class ConceptTemplate : IConceptTemplate
	{
		private List<ConceptTemplate> children;
		
		[DataMember]
		public DataSourceReferencer DataSourceReferencer { get; set; }
		
		public PlottableDataSourceReferencer PlottableDataSourceReferencer { get; set; }

		public List<ConceptTemplate> Children
		{
			get
			{
				// The list is created on first read, so Children never returns null.
				return this.children ?? ( this.children = new List<ConceptTemplate>() );
			}
		}

		public string ConceptTypeName { get; set; }

		[XmlIgnore]
		public string ConceptXml
		{
			get
			{
				// Null when no concept data has been set.
				return this.ConceptData == null ? null : this.ConceptData.InnerText;
			}
			set
			{
				if( this.ConceptData == null )
				{
					// On the first set, a new document creates the CDATA section, and later sets
					// only replace its text.
					var doc = new XmlDataDocument();
					this.ConceptData = doc.CreateCDataSection( value );
				}
				else
					this.ConceptData.InnerText = value;
			}
		}
		public XmlCDataSection ConceptData { get; set; }
	}
}
