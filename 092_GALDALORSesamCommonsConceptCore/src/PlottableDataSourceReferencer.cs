/*
 * Two-level data source choice for plottable providers, built like DataSourceReferencer but
 * reading GetPlottableDataSources. An items source is picked by name among sources whose item type
 * matches ItemsSourceType. When that source has group items, a sub-items name of type
 * SubItemsSourceType follows. Only the three type names are DataMember properties. Changing Source
 * or ItemsSource notifies the lists built from them.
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

	public class PlottableDataSourceReferencer : Observable, IDataSourceInfo, IPlottableDataSourceReferencer, IReferencer
	{
		private string itemsSource;

		private Reference<IPlottableDataSourceProvider> source;

		public PlottableDataSourceReferencer()
		{
		}

		/// <summary>
		/// Copies the provider type and the item types of the referencer's current selections, not
		/// the names. Does nothing when the referencer or its source value is null.
		/// </summary>
		public PlottableDataSourceReferencer( IPlottableDataSourceReferencer referencer )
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

				// Snapshot of plottable sources with item type ItemsSourceType, shown as choices
				// for ItemsSource.
				return this.Source.Value.GetPlottableDataSources().Where( x => x.ItemTypeName == this.ItemsSourceType ).ToReadOnlyCollection();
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

				// Names of group items of the chosen source whose type is SubItemsSourceType.
				return source.GroupItems.Where( x => x.ItemTypeName == this.SubItemsSourceType ).Select( g => g.Name ).ToList();
			}
		}

		[XmlIgnore]
		public Reference<IPlottableDataSourceProvider> Source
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
				// Requires a provider, at least one grouped source, and a type-filtered source
				// named ItemsSource with non-null GroupItems.
				return this.Source.HasValue && this.Source.Value.GetPlottableDataSources().Any( s => s.GroupItems != null ) && this.ItemsSources.Any( c => c.Name == this.ItemsSource && c.GroupItems != null );
			}
		}

		[Browsable( false )]
		[XmlIgnore]
		public bool AreAllItemsSet
		{
			get
			{
				// The sub-items choice only counts when HasSubItems is true; otherwise a provider
				// and a non-blank ItemsSource are enough.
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

		private static DataSource GetItemsSource( IPlottableDataSourceReferencer referencer )
		{
			if( referencer == null || !referencer.Source.HasValue )
				return null;

			var itemsSources = referencer.Source.Value.GetPlottableDataSources().ToList();

			// Returns the first source named ItemsSource from the same list it checked, or null
			// when none has that name.
			return itemsSources.All( x => x.Name != referencer.ItemsSource ) ? null : itemsSources.First( x => x.Name == referencer.ItemsSource );
		}

		private static DataSource GetSubItemsSource( IPlottableDataSourceReferencer referencer )
		{
			var subItemsSources = GetItemsSource( referencer ).GroupItems.ToList();

			// Null when no group item of the selected source has the name in SubItemsSource.
			return subItemsSources.All( x => x.Name != referencer.SubItemsSource ) ? null : subItemsSources.First( x => x.Name == referencer.SubItemsSource );
		}

		private DataSource GetSelectedItemsSource()
		{
			if( !this.Source.HasValue )
				return null;

			var sources = this.Source.Value.GetPlottableDataSources();
			if( sources == null )
				return null;

			// Looks up the name among all plottable sources, ignoring ItemsSourceType.
			return sources.FirstOrDefault( s => s.Name == this.ItemsSource );
		}

		private void OnItemsSourceChanged()
		{
			// A new ItemsSource changes which group items exist, so the sub-items keys and
			// visibility are re-raised.
			this.RaisePropertyChanged( () => this.SubItemsSourceKeys );
			this.RaisePropertyChanged( () => this.HasSubItems );
		}

		private void OnSourceChanged()
		{
			this.RaisePropertyChanged( () => this.ItemsSources );
		}
	}
}
