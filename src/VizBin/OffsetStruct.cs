using System;

namespace VizBin
{
	/// <summary>
	/// This is a table used to set the contraints of search offsets - every search begins and ends
	/// at some common physical boundary. It doesn't make sense to search some portion of a byte.
	/// This simply structure names the convention as a class.
	/// </summary>
	internal class OffsetStruct
	{
		/// <summary>
		/// Both bounds start at -1, but every public path sets them, so a built instance always has
		/// non-negative bounds.
		/// </summary>
		private long il_offset_start = -1, il_offset_end = -1;

		// Right, not going to default anything
		private OffsetStruct()
		{
		}

		/// <summary>
		/// This constructor is for out-of-box replication of DD - the beginning is effectively always 
		/// zero, and the value below are effectively the ending - this is a default search range.
		/// </summary>
		internal OffsetStruct(long vl_offset_end) : this()
		{
			// The end is checked here first; the two-argument constructor relies on this for its
			// end value.
			if (vl_offset_end < 0) throw new ArgumentException("Offset end cannot be less than 0.");
			il_offset_end = vl_offset_end;
			il_offset_start = 0;
		}

		/// <summary>
		/// I don't know why anyone would need this, but the start and end are in fact
		/// whatever you make them in this constructor. It's just an offset structure,
		/// extend it to do whatever you need.
		/// </summary>
		internal OffsetStruct(long vl_offset_start, long vl_offset_end) : this(vl_offset_end)
		{
			if (vl_offset_start < 0) throw new ArgumentException("Offset start cannot be less than 0.");
			// The end may equal the start, which gives an empty range; only an end before the
			// start is refused.
			if (vl_offset_end < vl_offset_start)
				throw new ArgumentException("Offset end (" + vl_offset_end + ") cannot be less than the start ("
				                            + vl_offset_start + ")");
			// The start is set last, replacing the 0 that the chained constructor assigned.
			il_offset_start = vl_offset_start;
		}

		/// <summary>
		/// Always how many bytes to how past after initialization of DD.
		/// </summary>
		internal long getStart()
		{
			return il_offset_start;
		}

		/// <summary>
		/// This method is the effectively moral-end for search.
		/// </summary>
		internal long getEnd()
		{
			return il_offset_end;
		}
	}
}
