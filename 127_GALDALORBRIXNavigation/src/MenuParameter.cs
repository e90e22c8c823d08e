using System;
using System.ComponentModel;
using System.Collections.Generic;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation
{
	/// <summary>
	/// MenuParameter
	/// </summary>
	[DesignerCategory( "code" )]
	[Serializable]
	[System.Xml.Serialization.XmlType( Namespace = NamespaceDefinitions.NamespaceDefinition, TypeName = "menuParameter" )]
	public class MenuParameter
	{
		private MenuElement _element;
		private string _alias = "";
		private string _description = "";
		private string _name = "";
		private byte[] _timeStamp = null;
		private bool _usedBySiteMap = false;
		private string _value = ""; 
		private MenuVariable _variable;
		private string _variableAlias = null;

		/// <summary>
		/// Initialize a new instance of the <see cref="MenuParameter"/> class.
		/// </summary>
		public MenuParameter()
		{
		}

		public string GetNameInPath()
		{
			return string.Format( "MenuParameter[\"{0}\"]", ( Alias == null ) ? "(null)" : Alias );
		}

		public string GetPath()
		{
			return string.Format( "{0}.{1}", Element.GetPath(), GetNameInPath() );
		}

		/// <summary>
		/// <c>alias</c> is a unique name for the MenuParameter in the MenuElement.
		/// </summary>
		/// <remarks>
		/// 	This property is a mandatory part (identifier) of the menuParameter object.
		/// 	
		/// The <c>alias</c> can be between 1 and 20 characters,
		/// and must match the regular expression <c>^[A-Za-z][A-Za-z0-9_]*$</c>
		/// 
		/// Mapped to column C_ALIAS in table EP_CMENU_PARAMETER
		/// </remarks>
		[System.Xml.Serialization.XmlElement( ElementName = "alias" )]
		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}

		/// <summary>
		/// A longer explanation of the purpose of this MenuParameter.
		/// </summary>
		/// <remarks>
		/// 	This property is an optional part of the menuParameter object.
		/// 
		/// The <c>description</c> can be up to 255 characters.
		/// 
		/// Mapped to column C_DESCRIPTION in table EP_CMENU_PARAMETER
		/// </remarks>
		[System.Xml.Serialization.XmlElement( ElementName = "description" )]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// The defined name of this MenuParameter.
		/// </summary>
		/// <remarks>
		/// 	This property is a mandatory part of the menuParameter object.
		/// 
		/// The <c>name</c> can be up to 60 characters.
		/// 
		/// Mapped to column C_NAME in table EP_CMENU_PARAMETER
		/// </remarks>
		[System.Xml.Serialization.XmlElement( ElementName = "name" )]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Timestamp. The system handles this internally.
		/// </summary>
		/// <remarks>
		/// 	This property is an optional part of the menuParameter object.
		/// 
		/// Mapped to column C_TSTAMP in table EP_CMENU_PARAMETER
		/// </remarks>
		[System.Xml.Serialization.XmlElement( ElementName = "timeStamp", DataType = "base64Binary" )]
		public byte[] TimeStamp
		{
			get { return _timeStamp; }
			set { _timeStamp = value; }
		}

		/// <summary>
		/// Flag telling if the parameter is available for the sitemap or not.
		/// </summary>
		/// <remarks>
		/// 	This property is a mandatory part of the menuParameter object.
		/// 
		/// Mapped to column D_USED_BY_SITEMAP in table EP_CMENU_PARAMETER
		/// </remarks>
		[System.Xml.Serialization.XmlElement( ElementName = "usedBySiteMap" )]
		public bool UsedBySiteMap
		{
			get { return _usedBySiteMap; }
			set { _usedBySiteMap = value; }
		}

		/// <summary>
		/// The value of this menu parameter.
		/// </summary>
		/// <remarks>
		/// 	This property is a mandatory part of the menuParameter object.
		/// 
		/// The <c>value</c> can be up to 255 characters.
		/// 
		/// Mapped to column C_VALUE in table EP_CMENU_PARAMETER
		/// </remarks>
		[System.Xml.Serialization.XmlElement( ElementName = "value" )]
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// This is a placeholder for the <see cref="MenuVariable"/> that this parameter
		/// is a member of.
		/// </summary>
		/// <remarks>
		/// 	If the MenuParameter hasn't been added to any of the collections in the
		/// Menu, accessing this getter will cause an exception. Similarly, if the 
		/// MenuParameter has been assigned a different name in the MenuGroup then 
		/// what is assigned here an exception will be thrown.
		/// </remarks>
		[System.Xml.Serialization.XmlElement( ElementName = "variableAlias" )]
		public string VariableAlias
		{
			get
			{
				// Reading this getter goes through Variable, which may look up a pending alias and
				// throw if it cannot be found.
				if ( Variable == null ) return null;
				return Variable.Alias;
			}
			set { _variableAlias = value; }
		}

		/// <summary>
		/// Returns the <see cref="MenuElement"/> that this parameter belongs to.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public MenuElement Element
		{
			get { return _element; }
			internal set { _element = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		internal MenuVariable VariableInternal
		{
			get { return _variable; }
			set { _variable = value; }
		}

		/// <summary>
		/// Returns the <see cref="MenuVariable"/> that this parameter belongs to (if any).
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public MenuVariable Variable
		{
			get
			{
				if ( !string.IsNullOrEmpty( _variableAlias ) )
				{
					// A pending alias and a resolved link never exist together, because the
					// Variable setter always clears _variableAlias.
					BxAssert.Assert( _variable == null, "this._variable shall be null at this point." );

					// Try to sync up any declared reference to a MenuVariable
					MenuVariable variable = Element.Menu.Group.Variables.FindByAlias( _variableAlias );
					if ( variable == null ) throw new ApplicationException( string.Format( "The variable '{0}' referenced from the menu parameter '{1}' does not exist.", _variableAlias, GetPath() ) );
					// Assigning through the setter adds this parameter to the variable's
					// Parameters, and that collection's InsertItem sets _variable.
					Variable = variable;
				}
				return _variable;
			}
			set
			{
				_variableAlias = null;
				// The parameter is moved from its old variable to the new one through the
				// collections, so each collection sets or clears VariableInternal; setting null
				// just detaches it.
				if ( _variable != null ) _variable.Parameters.Remove( this );
				if ( value != null ) value.Parameters.Add( this );
			}
		}

		internal bool Validate( MenuElement menuElement, SortedDictionary<string, MenuParameter> aliasMap, string parentPath, out ValidationError error )
		{
			string path = string.Format( "{0}.{1}", parentPath, GetNameInPath() );
			// The parent is checked before GetPath is called, because GetPath would dereference a
			// null Element.
			if ( Element != menuElement )
			{
				if ( Element == null ) error = new ValidationError( this, "Element", ValidationErrorType.NullParent, string.Format( "{0}.Element is null, should be {1}.", path, parentPath ) );
				else error = new ValidationError( this, "Element", ValidationErrorType.InvalidParent, string.Format( "{0}.Element[\"{1}\"] should be {2}.", path, Element.Alias, parentPath ) );
				return false;
			}

			path = GetPath();

			// Attributes
			if ( !ValidateAttributes( path, out error ) ) return false;

			// Alias
			string upperAlias = Alias.ToUpper();
			if ( aliasMap.ContainsKey( upperAlias ) )
			{
				error = new ValidationError( this, "Alias", ValidationErrorType.AliasNotUnique, string.Format( "{0} has the same alias as {1}.", path, aliasMap[upperAlias].GetPath() ) );
				return false;
			}
			aliasMap.Add( upperAlias, this );

			// Variable
			if ( Variable != null )
			{
				if ( Variable.Group == null )
				{
					error = new ValidationError( this, "Variable", ValidationErrorType.NullReference, string.Format( "{0}.{1}.Group is null, should be {2}.", path, Variable.GetNameInPath(), Element.Menu.Group.GetPath() ) );
					return false;
				}
				if ( Variable.Group != Element.Menu.Group )
				{
					error = new ValidationError( this, "Variable", ValidationErrorType.InvalidReference, string.Format( "{0}.{1}.{2} should be {3}.", path, Variable.GetNameInPath(), Variable.Group.GetNameInPath(), Element.Menu.Group.GetPath() ) );
					return false;
				}
				// The parameter must appear in its variable's Parameters list as well, not only
				// point to the variable.
				if ( !Variable.Parameters.Contains( this ) )
				{
					error = new ValidationError( this, "Variable", ValidationErrorType.MissingBackReference, string.Format( "{0}.Parameters should contain {1}.", Variable.GetPath(), path ) );
					return false;
				}
			}
			return true;
		}

		private bool ValidateAttributes( string path, out ValidationError error )
		{
			// Alias
			if ( !Validation.ValidateString( this, path, "Alias", Alias, 1, 20, "^[A-Za-z][A-Za-z0-9_]*$", out error ) ) return false;

			// Description
			if ( !Validation.ValidateString( this, path, "Description", Description, 0, 255, null, out error ) ) return false;

			// Name
			if ( !Validation.ValidateString( this, path, "Name", Name, 1, 60, null, out error ) ) return false;

			// Value
			if ( !Validation.ValidateString( this, path, "Value", Value, 0, 255, null, out error ) ) return false;

			return true;
		}

		internal string GetPrefixedAlias()
		{
			// The stored alias is made of group, menu, element and parameter aliases separated by
			// spaces, for example "G M E P".
			return string.Format( "{0} {1} {2} {3}", Element.Menu.Group.Alias, Element.Menu.Alias, Element.Alias, Alias );
		}

		internal static string StripPrefixFromAlias( string rowAlias )
		{
			// Takes the fourth part of the stored alias; "G M E P" gives "P". A stored alias with
			// fewer than four parts throws.
			return rowAlias.Split( new char[] { ' ' } )[3];
		}

		internal void UpdateRowAttributes( DSNavigation.CMenuParameter menuParameterRow )
		{
			if ( String.Compare( menuParameterRow.mDescription, Description ) != 0 ) menuParameterRow.mDescription = Description;
			if ( String.Compare( menuParameterRow.mName, Name ) != 0 ) menuParameterRow.mName = Name;
			if ( menuParameterRow.IsC_TSTAMPNull() || ( TimeStamp != null && !NavigationDSF.CompareTimeStamps( menuParameterRow.C_TSTAMP, TimeStamp ) ) ) menuParameterRow.C_TSTAMP = TimeStamp;
			if ( menuParameterRow.mUsedBySiteMap != UsedBySiteMap ) menuParameterRow.mUsedBySiteMap = UsedBySiteMap;
			if ( String.Compare( menuParameterRow.mValue, Value ) != 0 ) menuParameterRow.mValue = Value;
		}

		private void UpdateRowVariableReference( DSNavigation.CMenuParameter menuParameterRow )
		{
			if ( Variable != null )
			{
				DSNavigation ds = (DSNavigation)menuParameterRow.Table.DataSet;
				string variableAlias = Variable.GetPrefixedAlias();
				DSNavigation.CMenuVariable cvariableRow = MenuVariableDSF.FindByAlias( ds.CMenuVariableTable, variableAlias );
				if ( cvariableRow == null ) throw new ApplicationException( string.Format( "The variable '{0}' referenced from the menu parameter '{1}' does not exist.", variableAlias, GetPrefixedAlias() ) );
				menuParameterRow.rCVariable = cvariableRow;
			}
			else menuParameterRow.SetrVariableNull();
		}

		internal void UpdateMenuParameterRow( DSNavigation.CMenuElement menuElementRow, int order )
		{
			BxAssert.ArgNotNull( menuElementRow, "menuElementRow" );
			DSNavigation ds = (DSNavigation)menuElementRow.Table.DataSet;
			string alias = GetPrefixedAlias();

			// Find the current row. If not found - create it.
			DSNavigation.CMenuParameter row = MenuParameterDSF.FindByAlias( ds.CMenuParameterTable, alias );
			if ( row == null ) row = MenuParameterDSF.Create( ds, menuElementRow, alias );
			// An existing row is re-attached to this element's OID and given the current order, so
			// it follows moves and reordering.
			if ( row.rElement != menuElementRow.C_OID ) row.rElement = menuElementRow.C_OID;
			if ( row.mOrder != order ) row.mOrder = order;
			UpdateRowAttributes( row );

			// Update relations
			UpdateRowVariableReference( row );
		}

		private void UpdateClassAttributes( DSNavigation.CMenuParameter menuParameterRow )
		{
			Alias = StripPrefixFromAlias( menuParameterRow.mAlias );
			Description = menuParameterRow.mDescription;
			Name = menuParameterRow.mName;
			if ( !menuParameterRow.IsC_TSTAMPNull() ) TimeStamp = menuParameterRow.C_TSTAMP;
			UsedBySiteMap = menuParameterRow.mUsedBySiteMap;
			Value = menuParameterRow.mValue;
		}

		internal static MenuParameter CreateClass( MenuElement menuElement, DSNavigation.CMenuParameter menuParameterRow )
		{
			BxAssert.ArgNotNull( menuElement, "menuElement" );
			BxAssert.ArgNotNull( menuParameterRow, "menuParameterRow" );
			MenuParameter menuParameter = new MenuParameter();
			// The parameter is added before the variable is resolved, because that lookup goes
			// through Element.
			menuElement.Parameters.Add( menuParameter );

			// Update attributes
			menuParameter.UpdateClassAttributes( menuParameterRow );

			// Find referenced variable
			if ( menuParameterRow.rCVariable != null )
			{
				menuParameter.VariableAlias = MenuVariable.StripPrefixFromAlias( menuParameterRow.rCVariable.mAlias );

				// Try to sync up any declared reference to a MenuVariable. This will throw an exception if the reference cannot be resolved
				MenuVariable variable = menuParameter.Variable;
			}

			return menuParameter;
		}
	}
}
