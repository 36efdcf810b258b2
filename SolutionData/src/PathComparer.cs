/*
 * Compares and hashes paths ignoring case and trailing separators, so C:\A\ and c:\a are equal and
 * hash alike when used as a set or dictionary comparer.
 */
using System;
using System.Collections.Generic;
using System.IO;  // for Path

namespace SolutionData
{
	public class PathComparer : IEqualityComparer<string>
	{
		public static readonly PathComparer Default = new PathComparer();
		public static int Compare( string s1, string s2 ) { return string.Compare( NormalizePath( s1 ), NormalizePath( s2 ), true ); }
		public bool Equals( string s1, string s2 ) { return Compare( s1, s2 ) == 0; }
		public int GetHashCode( string s ) { return NormalizePath( s ).GetHashCode(); }

		public static string NormalizePath( string s ) { return s.TrimEnd( new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar } ).ToLower(); }
	}
}
