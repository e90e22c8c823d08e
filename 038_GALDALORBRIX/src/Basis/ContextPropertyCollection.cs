/*
 * Stores ContextProperty objects in a Hashtable keyed by each property's own Key, and every add or
 * set checks that the two keys match. A collection can be filled from a quoted comma-separated
 * key=value string, or from a cpc XML document of cp elements with k, t, v and d children.
 * GetCommaSeparatedContext writes that XML sorted by key, and AddCommaSeparatedContext sends any
 * text starting with "<cpc" back to the XML reader, so the output can be read back. Bulk updates
 * come in three forms: AddRange replaces changed values, MergeFrom merges each property in place,
 * and DeleteMissing prunes keys. Expand substitutes $name$ markers through BxContext.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Context Property Collection and Dictionary
	/// </summary>

	[Serializable]
	public sealed class ContextPropertyCollection : IDictionary, ICollection, IEnumerable, ICloneable
	{
		/// <summary>
		/// Holds string keys mapped to ContextProperty values; the typed Add methods and the
		/// indexer keep each key equal to its value's Key.
		/// </summary>
		private Hashtable _innerHash;

		#region Constructors

		public ContextPropertyCollection()
		{
			_innerHash = new Hashtable();
		}

		/// <summary>
		/// The new table holds the same ContextProperty instances as the original, so changing a
		/// property through one collection is visible through the other.
		/// </summary>
		public ContextPropertyCollection( ContextPropertyCollection original)
		{
			_innerHash = new Hashtable( original._innerHash);
		}

		public ContextPropertyCollection(System.Collections.IDictionary dictionary)
		{
			_innerHash = new System.Collections.Hashtable(dictionary);
		}

		public ContextPropertyCollection(int capacity)
		{
			_innerHash = new System.Collections.Hashtable( capacity );
		}

		public ContextPropertyCollection(System.Collections.IDictionary dictionary, float loadFactor)
		{
			_innerHash = new System.Collections.Hashtable( dictionary, loadFactor );
		}

		public ContextPropertyCollection(IHashCodeProvider codeProvider, System.Collections.IComparer comparer)
		{
			_innerHash = new System.Collections.Hashtable( codeProvider, comparer );
		}

		public ContextPropertyCollection(int capacity, int loadFactor)
		{
			_innerHash = new System.Collections.Hashtable(capacity, loadFactor);
		}

		public ContextPropertyCollection(System.Collections.IDictionary dictionary, IHashCodeProvider codeProvider, System.Collections.IComparer comparer)
		{
			_innerHash = new System.Collections.Hashtable( dictionary, codeProvider, comparer );
		}

		public ContextPropertyCollection(int capacity, IHashCodeProvider codeProvider, System.Collections.IComparer comparer)
		{
			_innerHash = new System.Collections.Hashtable( capacity, codeProvider, comparer );
		}

		public ContextPropertyCollection(System.Collections.IDictionary dictionary, float loadFactor, IHashCodeProvider codeProvider, System.Collections.IComparer comparer)
		{
			_innerHash = new System.Collections.Hashtable( dictionary, loadFactor, codeProvider, comparer );
		}

		public ContextPropertyCollection(int capacity, float loadFactor, IHashCodeProvider codeProvider, System.Collections.IComparer comparer)
		{
			_innerHash = new System.Collections.Hashtable( capacity, loadFactor, codeProvider, comparer );
		}
		#endregion

		#region Enumerators

		/// <summary>
		/// Enumerator - enumerates key/value pairs (as DictionaryEntries).
		/// </summary>

		public ContextPropertyCollectionEnumerator GetEnumerator()
		{
			return new ContextPropertyCollectionEnumerator(this);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return new ContextPropertyCollectionEnumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region General

		/// <summary>
		/// Remove element by key.
		/// </summary>
		/// <param name="key">Element's key.</param>

		public void Remove(string key)
		{
			_innerHash.Remove(key);
		}
		void IDictionary.Remove(object key)
		{
			Remove((string)key);
		}

		/// <summary>
		/// Check if key exists.
		/// </summary>
		/// <param name="key">Element's key.</param>

		public bool Contains(string key)
		{
			return _innerHash.Contains( key );
		}
		bool IDictionary.Contains(object key)
		{
			return Contains((string)key);
		}

		public void Clear()
		{
			_innerHash.Clear();
		}

		#endregion

		#region Generic
		/// <summary>
		/// Adding an existing key replaces that entry through the indexer instead of throwing as
		/// Hashtable.Add would.
		/// </summary>
		public void Add(ContextProperty value)
		{
			if ( _innerHash.ContainsKey( value.Key ))
				this[ value.Key ] = value;
			else
				_innerHash.Add( value.Key, value );
		}
		/// <summary>
		/// A key that differs from value.Key throws before anything is stored.
		/// </summary>
		public void Add(string key, ContextProperty value)
		{
			if (key != value.Key)
				throw new ApplicationException("The key in the ContextProperty do not match the key in the collection");
			Add( value );
		}
		void System.Collections.IDictionary.Add(object key, object value)
		{
			Add( (string)key, (ContextProperty)value);
		}

		public bool IsReadOnly
		{
			get { return _innerHash.IsReadOnly; }
		}

		/// <summary>
		/// Get/Set value at a given key.
		/// </summary>
		public ContextProperty this[ string key ]
		{
			get	{ return (ContextProperty)_innerHash[ key ]; }
			// The key-match check reads value.Key, so assigning null fails there instead of
			// storing null.
			set
			{
				if (key != value.Key)
					throw new ApplicationException("The key in the ContextProperty do not match the key in the collection");
				_innerHash[ key ] = value;
			}
		}
		object System.Collections.IDictionary.this[object key]
		{
			get  {return this[(string)key];}
			set  {this[(string)key] = (ContextProperty)value;}
		}

		public System.Collections.ICollection Values
		{
			get	{return _innerHash.Values;}
		}

		public System.Collections.ICollection Keys
		{
			get	{return _innerHash.Keys;}
		}

		public bool IsFixedSize
		{
			get {return _innerHash.IsFixedSize;}
		}

		public void CopyTo( Array array, int index )
		{
			_innerHash.CopyTo( array, index );
		}

		public bool IsSynchronized
		{
			get {return _innerHash.IsSynchronized;}
		}

		public int Count
		{
			get {return _innerHash.Count;}
		}

		public object SyncRoot
		{
			get {return _innerHash.SyncRoot;}
		}

		#region Cloning

		/// <summary>
		/// Hashtable.Clone copies only the table, so the clone shares its ContextProperty
		/// instances; Copy is the deep version.
		/// </summary>
		public ContextPropertyCollection Clone()
		{
			ContextPropertyCollection clone = new ContextPropertyCollection();
			clone._innerHash = (Hashtable)_innerHash.Clone();
			return clone;
		}
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		/// <summary>
		/// Replaces each entry of the shallow clone with a cloned property, so changing a property
		/// in the copy leaves this collection unchanged.
		/// </summary>
		public ContextPropertyCollection Copy()
		{
			ContextPropertyCollection copyOfColl = Clone();
			foreach (string key in this.Keys)
			{
				copyOfColl[key] = copyOfColl[key].Clone();
			}
			return copyOfColl;
		}

		#endregion

		public bool ContainsKey(string key)
		{
			return _innerHash.ContainsKey(key);
		}

		public bool ContainsValue(ContextProperty value)
		{
			return _innerHash.ContainsValue(value);
		}

		/// <summary>
		/// The wrapper shares nonSync's table, so changes made through either collection are seen
		/// by both.
		/// </summary>
		public static ContextPropertyCollection Synchronized(ContextPropertyCollection nonSync)
		{
			ContextPropertyCollection copy = new ContextPropertyCollection();
			copy._innerHash = System.Collections.Hashtable.Synchronized( nonSync._innerHash);
			return copy;
		}

		internal Hashtable InnerHash
		{
			get { return _innerHash; }
		}

		/// <summary>
		/// Adds properties
		/// From a comma seperated string with key=value pairs according to the following:
		/// context = ( key=value pair [, context] )
		/// where key=values is on the form name=value or name:typename=value, where typeName is String, Boolean, Int, double or datetime
		/// and value is enclosed in " if the value contains , or =;
		/// ",context"
		/// </summary>
		public void AddCommaSeparatedContext(string context)
		{
			// The XML path runs outside the try below, so XML errors reach the caller, while
			// errors in the comma format are swallowed.
			if ( context.StartsWith("<cpc"))
			{
				AddXMLSeparatedContext( context );
				return;
			}

			// Parse the com,,,ma separated string, keys must have no commas, but may have equalssigns
			// data may have both commas and equals signs as long as they are also surrounded by " to quote the data
			try 
			{
				// Any exception in the loop ends parsing silently; properties stored before it
				// remain, and a segment without "=" ends parsing this way.
				int nNextKeySep, nNextDataSep;
				string key, data, displayValue, strTypeName;
				string unparsedString = context;
				bool bParseAgain = false;

				// Each pass consumes one key=data segment from the front of unparsedString. For
				// example, a=1,b="x,y" gives a with 1 and then b with x,y.
				while (unparsedString.Length > 0)
				{
					while (unparsedString.Length > 0 &&
						(unparsedString[0] == '"' || unparsedString[0] == ','))
					{
						unparsedString = unparsedString.Substring(1);
					}

					// Parse next key until equalssign
					nNextKeySep = unparsedString.IndexOf("=");
					// Keys end at the first "=", so a key cannot contain one, but the data after
					// it can.
					key = unparsedString.Substring(0, nNextKeySep);
					unparsedString = unparsedString.Substring(nNextKeySep + 1);

					// Next data up to another , or EOL
					if (unparsedString[0] == '"') 
					{
						// Quoted data ends at the next quote followed by a comma, so commas inside
						// the quotes stay in the data. The opening quote is dropped.
						nNextDataSep = unparsedString.Substring(1).IndexOf("\",");
						unparsedString = unparsedString.Substring(1);

					}
					else
					{
						nNextDataSep = unparsedString.IndexOf(",");
					}

					// Remove trailing "
					switch (nNextDataSep)
					{
						// With no terminator left, the rest of the string is the data and one
						// trailing quote is removed; a terminator at position 0 gives empty data.
						case -1:
							data = unparsedString;
							if (data.EndsWith("\"")) data = data.Substring(0, data.Length -1);
							unparsedString = "";
							break;
						case 0:
							data = "";
							unparsedString = unparsedString.Substring(1);
							break;
						default:
							data = unparsedString.Substring(0, nNextDataSep);
							unparsedString = unparsedString.Substring(nNextDataSep + 1);
							break;
					}

					int nIndexOfColon = data.IndexOf(":");
					// A colon with "=" two places after it marks nested content, as in the
					// existing example; the data is then extended through ParseInnerConfig instead
					// of being split for display text.
					if (nIndexOfColon > -1 && data.Length > nIndexOfColon + 2)
					{
						// Something like wd=10:(999,89)="99"
						if (data[nIndexOfColon + 2] == '=')
							bParseAgain = true;
					}
					if (bParseAgain)
					{
						if (!data.EndsWith("\"") || data.EndsWith(":\"") || data.EndsWith("=\""))
						{
							data += "\"";
							// The closing quote is put back before the remaining text is appended
							// to the data. The display text is set to an empty string, not null,
							// so the stored property reports HasDisplayValue.
							data = ParseInnerConfig( key, data, ref unparsedString);
						}
						displayValue = "";
						bParseAgain = false;
					}
					else
					{
					// Try to find a display value \":\" (double quote within a double quote) in the 
					// parsed data
						nNextDataSep = data.IndexOf("\":\"");
					// Display text follows a quote, colon, quote sequence: k="v":"Shown" leaves
					// data v":"Shown, which splits into the value v and the display text Shown.
					if (nNextDataSep >= 0)
					{
						displayValue = data.Substring(nNextDataSep + 3);
						data = data.Substring(0, nNextDataSep);
					}
					else
						displayValue = null;
					}
					// remove any leading quotes or commas
					while (unparsedString.Length > 0 && (unparsedString[0] == '"' || unparsedString[0] == ','))
						unparsedString = unparsedString.Substring(1);

					// Now separate the key (and type name)
					strTypeName = PropertyType.String.ToString();
					// A type suffix such as b:Int is used only when the colon is not the first
					// character; "b:Int" becomes key b with type name Int.
					nNextDataSep = key.IndexOf(":");
					if (nNextDataSep > 0)
					{
						strTypeName = key.Substring(nNextDataSep + 1);
						key = key.Substring(0, nNextDataSep);
					}

					// Convert to PropertyType
					PropertyType propType = ContextProperty.GetTypeFromName(strTypeName);

					// Create new ContextProperty from data
					ContextProperty prop = new ContextProperty(key, data, propType);
					if (displayValue != null)
						prop.DisplayValue = displayValue;
					
					// Add this Context Property
					this[ key ] = prop;
				}
			}
			catch 
			{
				// just continue anyway
			}
		}

		/// <summary>
		/// Extends val with text taken from restOfConfig up to a quote, quote, comma sequence that
		/// is not preceded by "=" or ":". That text and the three characters of the sequence are
		/// then consumed. If no such sequence exists, everything except the last two characters is
		/// taken and the rest is emptied.
		/// </summary>
		private string ParseInnerConfig(string key, string val, ref string restOfConfig)
		{
			string newVal = restOfConfig;
			bool stop = false;
			// Find next , 
			int nextComma = restOfConfig.IndexOf("\"\",");
			// The check of position nextComma - 1 requires nextComma to be greater than 2, so a
			// match at the very start is never skipped here.
			while (nextComma > 2 && (restOfConfig[nextComma - 1] == '=' || restOfConfig[nextComma - 1] == ':'))
			{
				nextComma = restOfConfig.IndexOf("\"\",", nextComma + 1);
			}

			if (nextComma == -1)
			{
				stop = true;
				newVal = restOfConfig.Substring(0, restOfConfig.Length - 2);
				restOfConfig = String.Empty;
			}
			
			// The second search also skips matches preceded by ':' and stops at the first other
			// match, taking everything before it.
			while (nextComma > -1 && !stop)
			{
				if (restOfConfig[nextComma - 1] == ':')
					nextComma = restOfConfig.IndexOf("\"\",", nextComma + 1);
				else 
				{
					stop = true;
					newVal = restOfConfig.Substring(0, nextComma);
					restOfConfig = restOfConfig.Substring(nextComma + 3);

				}

			}
			newVal = val + newVal;
			return newVal;
		}

		/// <summary>
		/// Each child of the root is read as one property: k and v are used without null checks, t
		/// is optional and defaults to String, and d is optional and becomes the display text.
		/// </summary>
		private void AddXMLSeparatedContext(string context)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities named in the
			// document.
			doc.XmlResolver = null;
								
			doc.LoadXml(context);

			XmlElement root = doc.DocumentElement;

			foreach ( XmlElement node in root.ChildNodes )
			{
				XmlElement kNode = FindElement(node, "k");
				XmlElement tNode = FindElement(node, "t");
				XmlElement vNode = FindElement(node, "v");
				XmlElement dNode = FindElement(node, "d");
				PropertyType propType = PropertyType.String;
				if (tNode != null) propType = ContextProperty.GetTypeFromName( tNode.InnerText );
				string vStr = "";
				// A value whose markup is itself a cpc document is kept as raw XML text, so a
				// nested collection passes through as a string value.
				if (vNode.InnerXml.StartsWith("<cpc")) vStr = vNode.InnerXml;
				else vStr = vNode.InnerText;

				ContextProperty prop = new ContextProperty( kNode.InnerText, vStr, propType);
				if (dNode != null)
				{
					prop.DisplayValue = dNode.InnerText;
				}
				this[ kNode.InnerText ] = prop;
			}
		}

		private XmlElement FindElement(XmlElement el, string key)
		{
			return (XmlElement)el.SelectSingleNode(key);
		}

		private string XMLValueDecode(string sTmp)
		{
			sTmp = sTmp.Replace("&gt;", ">");
			sTmp = sTmp.Replace("&lt;", "<");
			return sTmp;
		}

		/// <summary>
		/// Despite the name, this writes XML: a cpc root with one cp element per property holding
		/// k, t and v, plus d only when display text is set.
		/// </summary>
		public string GetCommaSeparatedContext()
		{
			if (_innerHash == null)
			{
				return "";
			}

			// Copying into a SortedDictionary orders the cp elements by key, so equal collections
			// produce the same text.
			SortedDictionary<string, ContextProperty> sortedDict = new SortedDictionary<string, ContextProperty>();
			foreach (DictionaryEntry entry in this)
			{
				ContextProperty prop = (ContextProperty)entry.Value;
				sortedDict.Add((string)entry.Key, prop);
			}

			XmlDocument doc = new XmlDocument();
			XmlElement rootEl = doc.CreateElement("cpc");
			doc.AppendChild(rootEl);
			foreach( KeyValuePair<String, ContextProperty> entry in sortedDict )
			{
				ContextProperty prop = entry.Value;
				XmlElement prophEl = doc.CreateElement("cp");
				XmlElement keyEl = doc.CreateElement("k");
				XmlElement typeEl = doc.CreateElement("t");
				XmlElement valueEl = doc.CreateElement("v");
				XmlElement dispEl = null;

				keyEl.InnerText = entry.Key;
				// The t element holds the type id character from GetTypeId and is read back by the
				// XML reader through GetTypeFromName.
				char type = (char)prop.Type;
				typeEl.InnerText = type.ToString();
				string valStr = prop.ValueAsString;
				// A value starting with "<cpc" is inserted as markup rather than escaped text,
				// which mirrors the check in the XML reader.
				if (valStr.StartsWith("<cpc")) valueEl.InnerXml = valStr;
				else valueEl.InnerText = valStr;
				if (prop.HasDisplayValue)
				{
					dispEl = doc.CreateElement("d");
					dispEl.InnerText = prop.DisplayValue; 
				}

				prophEl.AppendChild(keyEl);
				prophEl.AppendChild(typeEl);
				prophEl.AppendChild(valueEl);
				if (dispEl != null) prophEl.AppendChild(dispEl);

				doc.DocumentElement.AppendChild(prophEl);
			}

			sortedDict.Clear();
			return doc.InnerXml;

		}

		/// <summary>
		/// Adds the range such that it overwrites EXISTING keys with the contents of the incoming ones
		///  but does not touch the unaffected keys.
		/// </summary>
		/// <param name="source"></param>
		public void AddRange(ICollection source)
		{
			// Source items may be DictionaryEntry pairs or bare ContextProperty objects; anything
			// else throws, and items before it have already been applied.
			foreach (object item in source)
			{
				string key;
				ContextProperty val;
				if ( item is DictionaryEntry)
				{
					DictionaryEntry entry = (DictionaryEntry) item;
					key = (string)entry.Key;
					val = (ContextProperty)entry.Value;
				}
				else if ( item is ContextProperty )
				{
					val = (ContextProperty)item;
					key = val.Key;
				}
				else 
					throw new ApplicationException("Unsupported contents in collection");

				// A property is replaced only when its key is missing or its value string differs,
				// so a change only in type or display text is ignored. The incoming instance
				// itself is stored, not a clone.
				if ( ! ContainsKey( key ) || this[ key ].ValueAsString.CompareTo( val.ValueAsString ) != 0)
				{
					this[ key ] = val;
				}
			}

		}

		/// <summary>
		/// Merges the range such that it overwrites ALL existing keys with the contents of the incoming ones.
		/// </summary>
		/// <param name="source"></param>
		public void MergeFrom( ICollection source )
		{
			// Unlike AddRange, existing keys always go through ContextProperty.MergeFrom, which
			// updates the stored object in place. New keys receive a clone, so the source's
			// objects are never shared.
			foreach (object item in source)
			{
				string key;
				ContextProperty val;
				if ( item is DictionaryEntry)
				{
					DictionaryEntry entry = (DictionaryEntry) item;
					key = (string)entry.Key;
					val = (ContextProperty)entry.Value;
				}
				else if ( item is ContextProperty )
				{
					val = (ContextProperty)item;
					key = val.Key;
				}
				else 
					throw new ApplicationException("Unsupported contents in collection");

				// Updating in place keeps references to the existing property valid, but
				// ContextProperty.MergeFrom raises no change events.
				if ( ContainsKey( key ) )
					this[ key].MergeFrom( val );
				else 
					this[ key ] = val.Clone();
				
			}
		}

		/// <summary>
		/// Deletes all the keys in this collection that are not present in the incoming source.
		/// Note: different from AddRange, and as a result, this changes the Count.
		/// </summary>
		public void DeleteMissing( ContextPropertyCollection source)
		{
			// The loop runs over a clone because removing entries while enumerating the Hashtable
			// itself would make its enumerator throw.
			foreach (DictionaryEntry entry in this.Clone() )
			{
				ContextProperty prop = (ContextProperty)entry.Value;
				string key = prop.Key;
				if (!source.ContainsKey( key ))
					Remove( key );
			}
		}

		/// <summary>
		/// Equal when the counts match and every key here exists in coll with a property that
		/// passes EqualsProperty; with equal counts, this covers every key of coll too.
		/// </summary>
		public bool EqualsCollection( ContextPropertyCollection coll )
		{
			if (this.Count != coll.Count)
				return false;
			foreach (DictionaryEntry entry in this)
			{
				string key = (string)entry.Key;
				if (!coll.ContainsKey( key ))
					return false;
				ContextProperty thisProp = coll[key];
				ContextProperty collProp = (ContextProperty)entry.Value;
				if (!thisProp.EqualsProperty( collProp ))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Replaces each $name$ with its looked-up value and turns $$ into a single $. For example,
		/// a$$b gives a$b, and x$k$y gives x1y when k's lookup yields 1. A $ with no closing $
		/// always throws, whatever failOnMissingProperty is.
		/// </summary>
		public string Expand( string unexpanded, bool failOnMissingProperty )
		{
			string toBeExpanded = unexpanded;
			StringBuilder expanded = new StringBuilder();
			while (toBeExpanded.Length > 0)
			{
				// Find next $
				int firstSign = toBeExpanded.IndexOf('$');
				if (firstSign < 0)
				{
					expanded.Append(toBeExpanded);
					toBeExpanded = "";
				}
				else
				{
					// A doubled $ keeps the text up to and including the first $ and then skips
					// both characters.
					if (toBeExpanded.Length > firstSign + 1 && toBeExpanded[firstSign+1] == '$')
					{
						expanded.Append(toBeExpanded.Substring(0, firstSign + 1));
						toBeExpanded = toBeExpanded.Substring(firstSign + 2);
					}
					else
					{
						// Find next $
						int nextSign = toBeExpanded.IndexOf('$', firstSign + 1);
						if (nextSign < 0)
							throw new InvalidOperationException("The $ in position " + firstSign + " does not have a matching $.");
						// add string before replace
						expanded.Append(toBeExpanded.Substring(0, firstSign));
						// Replace the text 
						string toReplace = toBeExpanded.Substring(firstSign + 1, nextSign - firstSign - 1);
						// The name is looked up through
						// BxContext.GetStringValueFromContextOrAppSettings with this collection
						// and an empty default.
						string val = BxContext.GetStringValueFromContextOrAppSettings( toReplace, this, "");

						// An empty lookup result is treated as missing: it throws when
						// failOnMissingProperty is set, and otherwise leaves the $name$ text as it
						// was.
						if (val.Length > 0)
							expanded.Append(val);
						else 
						{
							if (failOnMissingProperty)
								throw new InvalidOperationException("The expansion variable '" + toReplace + "' in position " + firstSign + " does not have a matching context property.");
							else
							{
								// if no match leave the text as it is 
								expanded.Append("$");
								expanded.Append(toReplace);
								expanded.Append("$");
							}
						}


						// Remove from to be expanded
						toBeExpanded = toBeExpanded.Substring(nextSign + 1);
					}
				}
			}

			return expanded.ToString();
		}

		/// <summary>
		/// Shows the configure form for this component.
		/// </summary>
		/// <param name="context">The context to show the configure form for</param>
		/// <returns>TRUE if succeeded</returns>
		public static bool ShowConfigureForm(ref ContextPropertyCollection context)
		{
			// Locates the editor type by reflection and calls its public static ShowConfigureForm
			// with the collection in an argument array; the bool it returns is the result.
			bool succeeded = false;

			try
			{
				// from GALDALOR.BRIX.Win.PLA.ContextEditorForm :
				System.Type type = System.Type.GetType("GALDALOR.BRIX.Win.PLA.ContextEditorForm,GALDALOR.BRIX.Win");
				
				if (type == null)
				{
					// Second attempt: loads the assembly by partial name when the
					// assembly-qualified lookup returns null.
					System.Reflection.Assembly asm = System.Reflection.Assembly.LoadWithPartialName("GALDALOR.BRIX.Win");
					if (asm != null)
						type = asm.GetType("GALDALOR.BRIX.Win.PLA.ContextEditorForm");
				}
				if (type == null)
					throw new ApplicationException();
				System.Reflection.MethodInfo method = type.GetMethod("ShowConfigureForm", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				object[] args = new object[]{context};
				// Every failure, including a missing method or an exception raised inside the form
				// (which Invoke wraps in TargetInvocationException), is rethrown below as an
				// ApplicationException naming the type.
				succeeded = (bool)method.Invoke( null, args );
			}
			catch (Exception ex)
			{
				// from GALDALOR.BRIX.Win.PLA.ContextEditorForm :
				throw new ApplicationException( 
					string.Format("The type '{0},{1}' is not available, cannot show the configure form.",
					"GALDALOR.BRIX.Win.PLA.ContextEditorForm","GALDALOR.BRIX.Win"), ex);
			}

			return succeeded;

		}


		#endregion
	}

	#region ContextPropertyCollectionEnumerator class

	/// <summary>
	/// Wraps the Hashtable's dictionary enumerator and exposes keys as strings and values as
	/// ContextProperty. Like the underlying enumerator, it fails if the collection changes during
	/// enumeration.
	/// </summary>
	public class ContextPropertyCollectionEnumerator : IDictionaryEnumerator
	{

		private IDictionaryEnumerator innerEnumerator;

		internal ContextPropertyCollectionEnumerator(ContextPropertyCollection enumerable)
		{
			innerEnumerator = enumerable.InnerHash.GetEnumerator();
		}

		public string Key
		{ 
			get { return (string)innerEnumerator.Key; } 
		} 
		object IDictionaryEnumerator.Key
		{ 
			get { return (string)innerEnumerator.Key; } 
		}
		public ContextProperty Value
		{ 
			get { return (ContextProperty)innerEnumerator.Value; } 
		}
		object IDictionaryEnumerator.Value
		{ 
			get { return (ContextProperty)innerEnumerator.Value; } 
		}
		public DictionaryEntry Entry
		{ 
			get { return innerEnumerator.Entry; }
		}

		public void Reset()
		{
			innerEnumerator.Reset();
		}
		public bool MoveNext()
		{
			return innerEnumerator.MoveNext();
		}
		public object Current
		{
			// Current is the boxed DictionaryEntry from the Hashtable, which is why foreach loops
			// over the collection declare DictionaryEntry.
			get { return innerEnumerator.Current; }
		}

	}
	#endregion
}
