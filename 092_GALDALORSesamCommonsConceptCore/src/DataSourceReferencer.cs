/*
 * Holds a two-level choice of data source from a provider for property editors. First comes an
 * items source, picked by name among the provider's sources whose item type matches
 * ItemsSourceType. Then, optionally, a sub-items name is picked among that source's group items of
 * type SubItemsSourceType. Only the type names are DataMember properties, and the chosen names and
 * the provider are XmlIgnore. Setting Source or ItemsSource raises change notifications for the
 * dependent lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	using System.Runtime.Serialization;

	using PropertyTools.DataAnnotations;

	public class DataSourceReferencer : Observable, IDataSourceInfo, IDataSourceReferencer, IReferencer
	{
		private string itemsSource;

		private Reference<IDataSourceProvider> source;
		
		public DataSourceReferencer()
		{
		}

		/// <summary>
		/// Records only type names: the provider's runtime type and the item types of the
		/// referencer's selected items and sub-items sources. Leaves them unset when the referencer
		/// or its source value is null.
		/// </summary>
		public DataSourceReferencer( IDataSourceReferencer referencer )
		{
			if( referencer != null && referencer.Source.Value != null )
			{
				this.SourcePropertyType = referencer.Source.Value.GetType().FullName;
				this.ItemsSourceType = GetItemsSource( referencer ).ItemTypeName;
				if( referencer.HasSubItems )
					this.SubItemsSourceType = GetSubItemsSource( referencer ).ItemTypeName;
			}
		}

		[Browsable( false )]
		[XmlIgnore]
		public IList<DataSource> ItemsSources
		{
			get
			{
				if( this.Source.Value == null )
					return new DataSource[0];

				// Offers only sources whose item type equals ItemsSourceType, copied into a
				// read-only list.
				return this.Source.Value.GetDataSources().Where( x => x.ItemTypeName == this.ItemsSourceType ).ToReadOnlyCollection();
			}
		}

		[Browsable( false )]
		[XmlIgnore]
		public IList<string> SubItemsSourceKeys
		{
			get
			{
				var source = this.GetSelectedItemsSource();
				if( source == null || source.GroupItems == null )
					return new string[0];

				// Empty when no source is named ItemsSource or that source has no group items.
				return source.GroupItems.Where( x => x.ItemTypeName == this.SubItemsSourceType ).Select( g => g.Name ).ToList();
			}
		}

		[XmlIgnore]
		public Reference<IDataSourceProvider> Source
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;
				this.OnSourceChanged();
			}
		}

		[ItemsSourceProperty( "ItemsSources" )]
		[SelectedValuePath( "Name" )]
		[XmlIgnore]
		public string ItemsSource
		{
			get
			{
				return this.itemsSource;
			}
			set
			{
				this.itemsSource = value;
				this.OnItemsSourceChanged();
			}
		}

		[ItemsSourceProperty( "SubItemsSourceKeys" )]
		[VisibleBy( "HasSubItems" )]
		[XmlIgnore]
		public string SubItemsSource { get; set; }

		[Browsable( false )]
		[XmlIgnore]
		public bool HasSubItems
		{
			get
			{
				// False when the selected source has null GroupItems, and that also hides
				// SubItemsSource through VisibleBy.
				return this.Source.HasValue && this.Source.Value.GetDataSources().Any( s => s.GroupItems != null ) && this.ItemsSources.Any( c => c.Name == this.ItemsSource && c.GroupItems != null );
			}
		}

		[HeaderPlacement( HeaderPlacement.Collapsed )]
		[FillTab]
		[Browsable( false )]
		[XmlIgnore]
		public RelationalList<TableColumn> Columns { get; set; }

		[Browsable( false )]
		[XmlIgnore]
		public bool AreAllItemsSet
		{
			get
			{
				// A sub-items name is required only when HasSubItems is true. For example, a set
				// source with ItemsSource "Beams" and no groups gives true even with
				// SubItemsSource blank.
				return this.Source.Value != null && !string.IsNullOrWhiteSpace( this.ItemsSource ) && ( !this.HasSubItems || !string.IsNullOrWhiteSpace( this.SubItemsSource ) );
			}
		}

		[Browsable( false )]
		[XmlIgnore]
		public bool AutoUpdateFieldsOnSourceChanged { get; set; }

		[DataMember]
		public string SourcePropertyType { get; set; }

		[DataMember]
		public string ItemsSourceType { get; set; }

		[DataMember]
		public string SubItemsSourceType { get; set; }

		private static DataSource GetItemsSource( IDataSourceReferencer referencer )
		{
			if( referencer == null || !referencer.Source.HasValue )
				return null;

			var itemsSources = referencer.Source.Value.GetDataSources().ToList();

			// Null when no source has the name in ItemsSource; otherwise it queries the provider
			// again and returns the first match.
			return itemsSources.All( x => x.Name != referencer.ItemsSource ) ? null : referencer.Source.Value.GetDataSources().First( x => x.Name == referencer.ItemsSource );
		}

		private static DataSource GetSubItemsSource( IDataSourceReferencer referencer )
		{
			var subItemsSources = GetItemsSource( referencer ).GroupItems.ToList();

			return subItemsSources.All( x => x.Name != referencer.SubItemsSource ) ? null : subItemsSources.First( x => x.Name == referencer.SubItemsSource );
		}

		private DataSource GetSelectedItemsSource()
		{
			if( !this.Source.HasValue )
				return null;

			var sources = this.Source.Value.GetDataSources();
			if( sources == null )
				return null;

			// Matches by name across all of the provider's sources, without the ItemsSourceType
			// filter that ItemsSources applies.
			return sources.FirstOrDefault( s => s.Name == this.ItemsSource );
		}

		private void OnItemsSourceChanged()
		{
			// Both values are derived from the selected items source, so their listeners are told
			// to re-read them.
			this.RaisePropertyChanged( () => this.SubItemsSourceKeys );
			this.RaisePropertyChanged( () => this.HasSubItems );
		}

		private void OnSourceChanged()
		{
			this.RaisePropertyChanged( () => this.ItemsSources );
		}	
	}
}
