using System;
using System.ComponentModel;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation
{
	/// <summary>
	/// MenuParameterCollection implements a typed collection of <see cref="GALDALOR.BRIX.Navigation.MenuParameter"/>
	/// objects
	/// </summary>
	public class MenuParameterCollection : BindingList<MenuParameter>
	{
		/// <summary>
		/// Only one of these is set. A parameter that belongs to an element collection gets Element
		/// set, while one in a variable's collection gets only its variable link.
		/// </summary>
		private MenuElement _element;
		private MenuVariable _variable;

		/// <summary>
		/// Construct a MenuParameterCollection for a specific <see cref="GALDALOR.BRIX.Navigation.MenuElement"/>
		/// </summary>
		/// <param name="element">Each of the parameters in this collection have the property
		/// <see cref="GALDALOR.BRIX.Navigation.MenuParameter.Element"/> set to <paramref name="element"/></param>
		public MenuParameterCollection( MenuElement element )
		{
			BxAssert.ArgNotNull( element, "element" );
			_element = element;
		}

		/// <summary>
		/// Construct a MenuParameterCollection for a specific <see cref="GALDALOR.BRIX.Navigation.MenuVariable"/>
		/// </summary>
		/// <param name="variable"></param>
		public MenuParameterCollection( MenuVariable variable )
		{
			BxAssert.ArgNotNull( variable, "variable" );
			_variable = variable;
		}

		public MenuParameter FindByAlias( string alias )
		{
			PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties( typeof( MenuParameter ) );
			PropertyDescriptor propertyDescriptor = propertyDescriptors.Find( "Alias", false );
			int nIndex = ( (IBindingList)this ).Find( propertyDescriptor, alias );
			if ( nIndex < 0 ) return null;
			return this[nIndex];
		}

		protected override void InsertItem( int index, MenuParameter item )
		{
			base.InsertItem( index, item );
			if ( item != null )
			{
				// Sets VariableInternal rather than Variable, because the Variable setter calls
				// Add on this same collection and would loop back here.
				if ( _element != null ) item.Element = _element;
				else if ( _variable != null ) item.VariableInternal = _variable;
			}
		}

		protected override void RemoveItem( int index )
		{
			// The item is read before it is removed, so its link can be cleared while the index
			// still points to it.
			MenuParameter item = this[index];
			if ( item != null )
			{
				if ( _element != null ) item.Element = null;
				else if ( _variable != null ) item.VariableInternal = null;
			}
			base.RemoveItem( index );
		}

		protected override bool SupportsSearchingCore
		{ 
			get { return true; }
		}

		protected override int FindCore( PropertyDescriptor property, object key )
		{
			for ( int i = 0; i < Count; i++ )
			{
				// Exact, case-sensitive match; a null Alias matches only a null key.
				if ( object.Equals( property.GetValue( Items[i] ), key ) ) return i;
			}
			return -1;
		}
	}
}
