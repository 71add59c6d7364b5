/*
 * Holds one search hit as a non-empty result string and a non-negative offset, both checked and
 * fixed in the internal constructor, then read through the getters or joined by ToString.
 */
using System;

namespace VizBin.searcher
{
	/// <summary>
	/// <c>SearchResult</c>
	/// Designed to simply store the Results of a file
	/// type search.
	/// </summary>
	public class SearchResult
	{
		private string is_result = null;
		private long il_offset = -1;

		internal SearchResult(string vs_result, long vl_offset)
		{
			if (vs_result == null || vs_result.Length < 1)
				throw new ArgumentException("Null Result or empty string is not allowed");

			if (vl_offset < 0)
				throw new ArgumentException("Offset must be greater or equal to 0");

			il_offset = vl_offset;
			is_result = vs_result;
		}

		public override string ToString()
		{
			// A result "PNG" at offset 512 gives "PNG at: 512".
			return is_result + " at: " + il_offset;
		}

		internal string getResult()
		{
			return is_result;
		}

		internal long getOffset()
		{
			return il_offset;
		}
	}
}
