using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Types of command line arguments
	/// </summary>
	public enum CommandLineArgumentType
	{
		/// <summary>A string argument</summary>
		String,
		
		/// <summary>A boolean switch</summary>
		Switch,
		
		/// <summary>An integer numeric argument</summary>
		Int,
		
		/// <summary>A unsigned integer numeric argument</summary>
		UInt,
		
		/// <summary>An multiple instance argument will be stored in a collection.
		/// The field type must implement ICollection and the collection must
		/// have a no argument constructor so that the parser can create instances.
		/// </summary>
		MultipleUse,
	};

	/// <summary>
	/// Base class for argument attributes.  Can be used by programs to define
	/// extensions of @ see CommandLineParser but should not be used by
	/// application classes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class CommandLineArgumentAttribute : Attribute
	{
		/// <summary>
		/// A null name means it was not given; DefaultShortName and DefaultLongName report that.
		/// </summary>
		private string shortName; 
		private string longName;
		private CommandLineArgumentType type;
		
		// This constructor defines the only required information for the
		// attribute.
		public CommandLineArgumentAttribute(CommandLineArgumentType type)
		{
			// The type is fixed at construction. Names are optional and are set as named attribute
			// arguments.
			this.type = type;
		}
		
		public bool DefaultShortName
		{
			get 
			{
				// True while no short name is set. Assigning null makes it true again.
				return null == shortName;
			}
		}

		public bool DefaultLongName
		{
			get 
			{
				return null == longName;
			}
		}

		/// <summary>Type of argument</summary>
		public CommandLineArgumentType Type
		{
			get 
			{
				return type;
			}
		}

		/// <summary>Single character to select the argument</summary>
		public string ShortName
		{
			get 
			{
				return shortName;
			}
			set 
			{
				shortName = value; 
			}
		}

		/// <summary>Multi charactert name for argument</summary>
		public string LongName
		{
			get 
			{
				return longName;
			}
			set 
			{
				longName = value; 
			}
		}
	}

	/// <summary>
	/// An argument attribute for foolish programmer that can not tell
	/// the difference between multi character words and multi option
	/// single character arguments.
	/// </summary>
	/// <remarks>Use this attribute with caution</remarks>
	[AttributeUsage(AttributeTargets.Field)]
	public class DefaultCommandLineArgumentAttribute : CommandLineArgumentAttribute
	{
		/// <summary>
		/// Adds no members; it differs from the base attribute only by its type.
		/// </summary>
		public DefaultCommandLineArgumentAttribute(CommandLineArgumentType type) : base(type)
		{
		}
	}
}
