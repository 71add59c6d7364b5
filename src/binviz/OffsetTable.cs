/*
 * Divides a byte range of a given total into chunks of a fixed read length and lays them out on a
 * grid. As many chunks as fit go into the largest full square, and any leftover chunks go on one
 * extra row. Rows live in a dictionary keyed by row index. Each row is a list of OffsetStruct
 * ranges, where the start is included and the end is excluded, because each end becomes the next
 * chunk's start. initTable clears and rebuilds the grid, so getCell and the count methods reflect
 * the last call.
 */
using System;
using System.Collections.Generic;
namespace binviz
{
    internal class OffsetTable
    {
        private IDictionary<int, IList<OffsetStruct>> IO_MAP = new Dictionary<int, IList<OffsetStruct>>();

        internal OffsetTable() { }

        internal void initTable(long vl_read_length, long vl_total_bytes)
        {
            if (vl_read_length < 1)
                throw new ArgumentException("Read length must be at least 1 byte");
            if (vl_total_bytes < 1)
                throw new ArgumentException("Total bytes must be at least 1 byte");
            IO_MAP.Clear();
            // Ceiling division: 10 bytes read 3 at a time give 10/3 = 3 with remainder 1, so 4
            // chunks.
            long rem = vl_total_bytes % vl_read_length;
            long ln_chunks = (vl_total_bytes / vl_read_length);
            if (rem > 0) ln_chunks++;
            // The square side is the truncated root, so the square holds at most ln_chunks chunks;
            // 10 chunks give a 3 by 3 square with 1 chunk left over.
            int n_side = (int)Math.Sqrt(ln_chunks);
            long start_cntr = 0;
            for (int i = 0; i < n_side; i++)
            {
                for (int j = 0; j < n_side; j++)
                {
                    // Cells in the square are full length, but the last is clamped to the file end
                    // as in the leftover row.
                    long end = start_cntr + vl_read_length;
                    // With 10 bytes and a length of 3 the square is 2 by 2, holding [0,3), [3,6),
                    // [6,9) and a clamped [9,10). That covers the file, so no leftover row is
                    // added.
                    end = end <= vl_total_bytes ? end : vl_total_bytes;
                    OffsetStruct o_struct = new OffsetStruct(start_cntr, end);
                    start_cntr = end;
                    setCell(i, j, o_struct);
                }
            }
            // Add remaining bytes on their own row
            if (start_cntr < vl_total_bytes)
            {
                // The leftover row is keyed n_side, right below the square, so the row keys stay
                // contiguous.
                int n_row_cntr = n_side;
                // With 10 bytes and a length of 1 the square takes 9 bytes, so 1 byte goes to row
                // 3, column 0.
                long l_rem_bytes = vl_total_bytes - start_cntr;
                rem = l_rem_bytes % vl_read_length;
                // Ceiling division again, so a short final chunk still gets its own column.
                long l_cols = rem > 0 ? l_rem_bytes / vl_read_length + 1 : l_rem_bytes / vl_read_length;
                for (long l_col = 0; l_col < l_cols && start_cntr < vl_total_bytes; l_col++)
                {
                    long end = start_cntr + vl_read_length;
                    end = end <= vl_total_bytes ? end : vl_total_bytes;
                    setCell(n_row_cntr, (int)l_col, new OffsetStruct(start_cntr, end));
                    start_cntr = end;
                }
            }
        }

        private void setCell(int vn_row, int vn_col, OffsetStruct vo_struct)
        {
            if (vn_row < 0)
                throw new ArgumentException("Row cannot be less 0");
            if (vn_col < 0)
                throw new ArgumentException("Col cannot be less than 0");
            if (vo_struct == null)
                throw new NullReferenceException("OffsetStruct cannot be null");
            IList<OffsetStruct> mapRow = null;
            if (IO_MAP.ContainsKey(vn_row) && IO_MAP[vn_row] != null)
                mapRow = IO_MAP[vn_row];
            else
                mapRow = new List<OffsetStruct>();
            // Insert at a column past the row's count throws, so columns must arrive as 0, 1, 2
            // and so on, which initTable does.
            mapRow.Insert(vn_col, vo_struct);
            IO_MAP[vn_row] = mapRow;
        }

        internal OffsetStruct getCell(int vn_row, int vn_col)
        {
            if (vn_row < 0)
                throw new ArgumentException("Row cannot be less than 0");
            if (vn_col < 0)
                throw new ArgumentException("Col cannot be less than 0");
            // A row equal to the count passes this check. Having no key, it yields null, as does a
            // column past the row's end.
            if (vn_row > IO_MAP.Count)
                throw new ArgumentException("Row is greater than highest row number");
            OffsetStruct o_struct = null;
            if (IO_MAP.ContainsKey(vn_row))
            {
                IList<OffsetStruct> mapRow = IO_MAP[vn_row];
                if (mapRow != null && mapRow.Count > vn_col)
                    o_struct = mapRow[vn_col];
            }
            return o_struct;
        }

        internal int getRowCount()
        {
            // Includes the leftover row when there is one.
            return IO_MAP.Count;
        }

        /// <summary>
        /// Returns 0 for a row that does not exist. The leftover row can be shorter than the
        /// square's side.
        /// </summary>
        internal int getColumnCount(int vn_row)
        {
            if (vn_row < 0)
                throw new ArgumentException("Row index cannot be less than 0");
            int colCnt = 0;
            if (IO_MAP.ContainsKey(vn_row))
            {
                IList<OffsetStruct> row = IO_MAP[vn_row];
                if (row != null)
                    colCnt = row.Count;
            }
            return colCnt;
        }
    }
    
    internal class OffsetStruct
    {
        /// <summary>
        /// Stays at -1 only until a constructor runs, because both public constructors set both
        /// fields.
        /// </summary>
        long il_offset_start = -1;
        long il_offset_end = -1;

        private OffsetStruct() { }

        internal OffsetStruct(long vl_offset_end) : this()
        {
            if (vl_offset_end < 0)
                throw new ArgumentException("Offset end cannot be less than 0.");
            il_offset_end = vl_offset_end;
            il_offset_start = 0;
        }

        /// <summary>
        /// The chained constructor checks that the end is non-negative and sets the start to 0, and
        /// that start is then replaced here.
        /// </summary>
        internal OffsetStruct(long vl_offset_start, long vl_offset_end) : this(vl_offset_end)
        {
            if (vl_offset_start < 0)
                throw new ArgumentException("Offset start cannot be less than 0.");
            if (vl_offset_end < vl_offset_start)
                throw new ArgumentException("Offset end (" + vl_offset_end + ") cannot be less than the start (" + vl_offset_start + ")");
            il_offset_start = vl_offset_start;
        }

        internal long getStart()
        {
            return il_offset_start;
        }

        internal long getEnd()
        {
            return il_offset_end;
        }
    }
}
