using System;
using System.ComponentModel;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation
{
	/// <summary>
	/// MenuElementCollection implements a typed collection of <see cref="GALDALOR.BRIX.Navigation.MenuElement"/>
	/// objects
	/// </summary>
	public class MenuElementCollection : BindingList<MenuElement>
	{
		/// <summary>
		/// Exactly one of these three owners is set, by the constructor that was used; InsertItem
		/// and RemoveItem decide which back-link to maintain from whichever one is non-null.
		/// </summary>
		private Menu _menu;
		private MenuElement _parentElement;
		private Tool _tool;

		/// <summary>
		/// Construct a MenuElementCollection for a <see cref="GALDALOR.BRIX.Navigation.Menu"/>
		/// </summary>
		/// <param name="menu">Each of the elements in this collection have the property
		/// <see cref="GALDALOR.BRIX.Navigation.MenuElement.Menu"/> set to <paramref name="menu"/></param>
		public MenuElementCollection( Menu menu )
		{
			BxAssert.ArgNotNull( menu, "menu" );
			_menu = menu;
		}

		/// <summary>
		/// Construct a MenuElementCollection for a number of elements with the same parent
		/// element.
		/// </summary>
		/// <param name="parentElement">Each of the elements in this collection have the property
		/// <see cref="MenuElement.Parent"/> set to <paramref name="parentElement"/></param>
		public MenuElementCollection( MenuElement parentElement )
		{
			BxAssert.ArgNotNull( parentElement, "parentElement" );
			_parentElement = parentElement;
		}

		/// <summary>
		/// Construct a MenuElementCollection for a <see cref="GALDALOR.BRIX.Navigation.Tool"/>.
		/// </summary>
		/// <param name="tool">Each of the elements in this collection have the property
		/// <see cref="GALDALOR.BRIX.Navigation.MenuElement.Tool"/> set to <paramref name="tool"/></param>
		public MenuElementCollection( Tool tool )
		{
			BxAssert.ArgNotNull( tool, "tool" );
			_tool = tool;
		}

		internal void ClearMenu()
		{
			// Children are detached before the field is cleared, so no element is left pointing at
			// a menu this collection no longer belongs to.
			foreach ( MenuElement element in this ) element.ClearMenu();
			_menu = null;
		}

		internal void SetMenu( Menu menu )
		{
			BxAssert.ArgNotNull( menu, "menu" );
			foreach ( MenuElement element in this ) element.SetMenu( menu );
			_menu = menu;
		}

		public MenuElement FindByAlias( string alias )
		{
			PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties( typeof( MenuElement ) );
			PropertyDescriptor propertyDescriptor = propertyDescriptors.Find( "Alias", false );
			// Goes through IBindingList.Find so the search reaches FindCore below; it returns -1
			// when no alias matches, which becomes null here.
			int nIndex = ( (IBindingList)this ).Find( propertyDescriptor, alias );
			if ( nIndex < 0 ) return null;
			return this[nIndex];
		}

		protected override void InsertItem( int index, MenuElement item )
		{
			// The item is placed in the list first, and its back-links are set afterwards.
			base.InsertItem( index, item );
			if ( item != null )
			{
				// A parent element takes precedence over a menu or tool: the item gets the parent,
				// and it inherits the parent's menu only if the parent is already attached to one.
				if ( _parentElement != null )
				{
					item.Parent = _parentElement;
					if ( _parentElement.Menu != null ) item.SetMenu( _parentElement.Menu );
				}
				else if ( _menu != null ) item.SetMenu( _menu );
				else if ( _tool != null ) item.ToolInternal = _tool;
			}
		}

		protected override void RemoveItem( int index )
		{
			// The item is read before base.RemoveItem, because after removal the index no longer
			// refers to it.
			MenuElement item = this[index];
			if ( item != null )
			{
				// Elements owned by a menu or by a parent element lose both their menu and their
				// parent; tool-owned elements lose only their tool link.
				if ( _parentElement != null || _menu != null )
				{
					item.ClearMenu();
					item.Parent = null;
				}
				else if ( _tool != null ) item.ToolInternal = null;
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
				// Matching is an exact, case-sensitive Equals, while validation treats aliases as
				// unique regardless of case. Null elements are skipped.
				if ( Items[i] != null && object.Equals( property.GetValue( Items[i] ), key ) ) return i;
			}
			return -1;
		}
	}
}
