/*
 * Property type tags valued by character code, for example String is (int)'s', which is 115.
 */
using System;

namespace GALDALOR.BRIX.Basis
{
	public enum PropertyType
	{
		String	=		(int)'s',
		Boolean =		(int)'b',
		Int		=		(int)'i',
		Double	=		(int)'d',
		DateTime=		(int)'t',
		Guid	=		(int)'g'
	}
}
