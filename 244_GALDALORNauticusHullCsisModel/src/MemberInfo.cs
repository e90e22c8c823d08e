using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Summary description for MemberInfo.
	/// </summary>
	public class MemberInfo
	{

		#region Earlier
		private static System.Type EnumType
		{
			get { return typeof(MemberInfoEnum); }
		}

		public static int Count
		{
			get
			{
				return Enum.GetValues(EnumType).Length;
			}
		}

		/// <summary>
		/// The string is a list position, not an enum value; text that is not a number, or a
		/// position out of range, gives Undefined.
		/// </summary>
		public static MemberInfoEnum MemberInfoFromIndexString(string sIndex)
		{
			try
			{
				int[] values = (int[])Enum.GetValues(EnumType);
				int index = Convert.ToInt32(sIndex);
				// Positions follow the sorted order of Enum.GetValues, so "0" gives the smallest
				// value.
				return (MemberInfoEnum)values[index];	
			}
			catch
			{
				return MemberInfoEnum.Undefined;
			}
		}
		/// <summary>
		/// Gets the ordinal value of the specified enumeration value.
		/// </summary>
		/// <param name="enumValue">Member enumeration.</param>
		/// <returns>Ordinal value of the enumeration value, or -1 if the specified enumeration value is not a member of this enumeration.</returns>
		public static int IndexOfMemberInfo (object enumValue)
		{
			Type valueType = enumValue.GetType( );
			// A boxed int is also accepted; any other type, including a different enum, gives -1.
			if( valueType == EnumType || valueType == typeof(int) ) // Accept also enum values decasted from int.
			{
				int[ ] values = (int[]) Enum.GetValues( EnumType );
				for( int i = 0; i < values.Length; i++ )
				{
					if( values[ i ] == (int) enumValue )
					{
						return i;
					}
				}
			}
			return -1;
		}
		#endregion
	}
}
