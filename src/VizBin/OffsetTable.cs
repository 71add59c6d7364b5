using System;
using System.Collections.Generic;

namespace VizBin
{
	/// <summary>
	/// This is a map of the offsets as an ordinal number - physical maps of the hard drive really aren't that useful.
	/// So this key'd hash/table is implemented in my own way that's geared towards how I open and control a more 
	/// fixed, read-able view.
	///
	/// Need to apply offsets in contigous and consistent manner. This class encapsulates all that and makes
	/// it possible to search, order and manipulate them.
	/// </summary>
	internal class OffsetTable
	{
		/// <summary>
		/// This map is important and implemented with zero-based indexes - the sort-order matters; each
		/// key is an integer and values are a list of offsets for objects gathered for searching.
		/// </summary>
		private System.Collections.Generic.IDictionary<int, System.Collections.Generic.IList<OffsetStruct>> IO_MAP =
		        new System.Collections.Generic.Dictionary<int, System.Collections.Generic.IList<OffsetStruct>>();

		internal OffsetTable() {
		}

		/// <summary>
		/// This method initializes the map for searching, very cool - this is the point of existance
		/// for a consistently updatable search algoirthm.
		/// </summary>
		internal void initTable(long vl_read_length, long vl_total_bytes)
		{
			// Both values must be positive: a zero read length would divide by zero below, and
			// zero bytes would leave nothing to lay out.
			if (vl_read_length < 1) throw new System.ArgumentException("Read length must be at least 1 byte");
			if (vl_total_bytes < 1) throw new System.ArgumentException("Total bytes must be at least 1 byte");
			// The table is rebuilt from scratch on every call, so earlier rows never mix with new
			// ones.
			IO_MAP.Clear();
			/*
			 * The basic algorithm works by taking the first side-length, and simply squaring it. This is
			 * how we can have a trivially contigous search space. To make a complete image, the side's
			 * tail is now clipped off from the last square.
			 */
			long ll_modulus = vl_total_bytes % vl_read_length; // Hooray, I get to do a modulus
			// Row count is the number of ranges rounded up, so a partial trailing range still gets
			// a slot.
			long ln_rows = vl_total_bytes / vl_read_length;
			if (ll_modulus > 0) ln_rows++; // Additional rows, extra-credit only
			// The side is the whole square root, rounded down, so the square block is never more
			// than the row count; 7 ranges give a 2 by 2 block.
			int ln_root_square = (int)System.Math.Sqrt(ln_rows);
			long ll_offset = 0;
			for (int ln_row_cnt = 0; ln_row_cnt < ln_root_square; ln_row_cnt++)
			{
				for (int ln_col_cnt = 0; ln_col_cnt < ln_root_square; ln_col_cnt++)
				{
					// Cells run left to right, row by row, each starting where the previous ended,
					// so the ranges are contiguous with no gaps. The last may be clipped to the total.
					long ln_end = (ll_offset + vl_read_length);
					if (ln_end > vl_total_bytes) ln_end = vl_total_bytes;
					OffsetStruct o_struct = new OffsetStruct(ll_offset, ln_end);
					ll_offset = ln_end;
					setCell(ln_row_cnt, ln_col_cnt, o_struct);
				}
			}
			// Bytes left after the square go into one extra row at index equal to the side. With
			// 20 bytes and length 3, the square covers 12 bytes, and the 8 left give three
			// columns: 12-15, 15-18 and 18-20.
			if (ll_offset < vl_total_bytes)
			{
				int ln_last_used_row = ln_root_square;
				long ll_delta = vl_total_bytes - ll_offset;
				ll_modulus = ll_delta % vl_read_length;
				long ll_cols = ll_modulus > 0 ? (ll_delta / vl_read_length + 1) : ll_delta / vl_read_length;
				for (long ll_col_cnt = 0; ll_offset < vl_total_bytes && ll_col_cnt < ll_cols; ll_col_cnt++)
				{
					long ln_end = (ll_offset + vl_read_length);
					// The final range is clipped to the total, so it may be shorter than the read
					// length.
					if (ln_end > vl_total_bytes) ln_end = vl_total_bytes;
					setCell(ln_last_used_row, (int)ll_col_cnt, new OffsetStruct(ll_offset, ln_end));
					ll_offset = ln_end;
				}
			}
		}

		private void setCell(int vn_row, int vn_col, OffsetStruct vo_struct)
		{
			if (vn_row < 0) throw new System.ArgumentException("Row cannot be less 0");
			if (vn_col < 0) throw new System.ArgumentException("Col cannot be less than 0");
			if (vo_struct == null) throw new System.ArgumentException("OffsetStruct cannot be null");
			System.Collections.Generic.IList<OffsetStruct> o_col_values = null;
			// A row with no list yet gets a new one, which is stored back into the map below.
			if (IO_MAP.ContainsKey(vn_row) && IO_MAP[vn_row] != null)
				o_col_values = IO_MAP[vn_row]; // Change existing offsets
			else 
				o_col_values = new System.Collections.Generic.List<OffsetStruct>(); // Make a new list for the row
			// Insert at the column index only works because columns are filled in order from 0; an
			// index past the list's count would throw.
			o_col_values.Insert(vn_col, vo_struct); // This make it so can just foreach() the list and get everything.
			IO_MAP[vn_row] = o_col_values;
		}

		internal OffsetStruct getCell(int vn_row, int vn_col)
		{
			OffsetStruct o_struct = null;
			if (vn_row < 0) throw new System.ArgumentException("Row cannot be less than 0");
			if (vn_col < 0) throw new System.ArgumentException("Col cannot be less than 0");
			if (vn_row > IO_MAP.Count) throw new System.ArgumentException("Row is greater than highest row number");
			if (IO_MAP.ContainsKey(vn_row))
			{
				System.Collections.Generic.IList<OffsetStruct> o_col_values = IO_MAP[vn_row];
				// A column past the row's end yields null instead of throwing.
				if (o_col_values != null && o_col_values.Count > vn_col) o_struct = o_col_values[vn_col];
			}
			return o_struct;
		}
		
		internal int getRowCount()
		{
			// Counts only rows that were filled, including the extra tail row.
			return IO_MAP.Keys.Count;
		}
		
		internal int getColumnCount(int vn_row)
		{
			if (vn_row < 0) throw new System.ArgumentException("Row index cannot be less than 0");
			int ln_count = 0;
			if (IO_MAP.ContainsKey(vn_row))
			{
				System.Collections.Generic.IList<OffsetStruct> ol_list = IO_MAP[vn_row];
				if (ol_list != null) ln_count = ol_list.Count;
			}
			return ln_count;
		}
	}
}
