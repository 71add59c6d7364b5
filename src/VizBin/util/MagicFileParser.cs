/*
 * Loads signature records once from a file named magic in the working directory into one shared
 * instance, then scans byte buffers for them. Each loaded line becomes a MagicFileRecord, and
 * parse(byte[]) turns each record's test value into a byte pattern for getResults. Matching runs
 * in two stages: the single-byte getResults finds every offset whose byte passes the record's
 * comparison, and the multi-byte getResults keeps the offsets where the whole pattern fits and
 * every byte passes. Hits come back as SearchResult pairs of message and offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VizBin.searcher;

namespace VizBin.util
{
    class MagicFileParser
    {
        /// <summary>
        /// Built when the type is initialised, so the file is read once and getParser hands every
        /// caller the same records.
        /// </summary>
        private static MagicFileParser XO_PARSER = new MagicFileParser();
        /// <summary>
        /// Records in file order; parse(byte[]) walks them in this order, which fixes the order of
        /// its results.
        /// </summary>
        private ICollection<MagicFileRecord> IO_RECORDS = new LinkedList<MagicFileRecord>();

        private MagicFileParser()
        {
            // A relative path, resolved against the current working directory; with no file the
            // list stays empty and every scan returns no hits.
            if (File.Exists(".\\magic"))
            {
                try
                {
                    const string XS_FILE = ".\\magic";
                    var xsa_lines = File.ReadAllLines(XS_FILE);
                    foreach (var xs_line in xsa_lines)
                    {
                        parse(xs_line);
                    }
                }
                catch (Exception e)
                {
                    // An exception stops the remaining lines, while records added before it stay
                    // loaded.
                    Controller.displayErrorMessage(e.Message + "\n" + e.Data + "\n" + e.StackTrace);
                }

            }
        }
        /// <summary>
        /// Carries the byte and comparison into an instance so that Matches can be passed to
        /// Array.FindIndex as its predicate.
        /// </summary>
        private class PredicateWrapper
        {
            byte ib_byte = 0x00;
            MagicFileRecord.CompareType ie_comp_type = MagicFileRecord.CompareType.EQ;

            internal PredicateWrapper(byte vb_byte, MagicFileRecord.CompareType ve_comp_type)
            {
                ib_byte = vb_byte;
                this.ie_comp_type = ve_comp_type;
            }

            /// <summary>
            /// Only EQ, GT and LT can give true. GT and LT compare the candidate against the stored
            /// byte, so GT matches bytes greater than the stored one, as the multi-byte check does.
            /// </summary>
            internal bool Matches(byte vb_byte)
            {
                bool b_ret = false;

                switch (ie_comp_type)
                {
                    case MagicFileRecord.CompareType.SET_BITS:
                        break;

                    case MagicFileRecord.CompareType.CLEAR_BITS:
                        break;

                    case MagicFileRecord.CompareType.ANY:
                        break;

                    case MagicFileRecord.CompareType.EQ:
                        b_ret = ib_byte == vb_byte;
                        break;

                    case MagicFileRecord.CompareType.GT:
                        b_ret = vb_byte > ib_byte;
                        break;

                    case MagicFileRecord.CompareType.LT:
                        b_ret = vb_byte < ib_byte;
                        break;

                    case MagicFileRecord.CompareType.NOT:
                        break;
                }
                return b_ret;
            }
        }

        internal static MagicFileParser getParser()
        {
            return XO_PARSER;
        }
        /// <summary>
        /// Runs every loaded record against the bytes and puts all hits into one list in record
        /// order. Record types with an empty case add nothing, and neither do any-value records,
        /// which hold no test value.
        /// </summary>
        internal ICollection<SearchResult> parse(byte[] vab_bytes)
        {
            if (vab_bytes == null || vab_bytes.Length < 1) throw new ArgumentException("Byte array cannot be null or empty");
            ICollection<SearchResult> xo_ret = new LinkedList<SearchResult>();
            foreach (var xo_record in IO_RECORDS)
            {
                if (xo_record.ComparitorType == MagicFileRecord.CompareType.ANY) continue;
                switch (xo_record.Type)
                {
                    case MagicFileRecord.RecordType.BESHORT:
                        break;

                    case MagicFileRecord.RecordType.BELONG:
                        break;

                    case MagicFileRecord.RecordType.BEDATE:
                        break;

                    case MagicFileRecord.RecordType.BYTE:
                    case MagicFileRecord.RecordType.UBYTE:
                        // A byte test goes straight to the single-byte search, giving one result
                        // per offset whose byte passes.
                        addAll(xo_ret, getResults(xo_record.SearchByte, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;

                    case MagicFileRecord.RecordType.DATE:
                    case MagicFileRecord.RecordType.LEDATE:
                        // ToBinary packs the date's kind and ticks into a 64-bit value, so the
                        // pattern is the eight bytes of that value in machine byte order.
                        var dat_b = BitConverter.GetBytes(xo_record.SearchDate.ToBinary());
                        addAll(xo_ret, getResults(dat_b, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;

                    case MagicFileRecord.RecordType.LDATE:
                    case MagicFileRecord.RecordType.LELDATE:
                        var ldat_b = BitConverter.GetBytes(xo_record.SearchDate.ToBinary());
                        addAll(xo_ret, getResults(ldat_b, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;

                    case MagicFileRecord.RecordType.LONG:
                    case MagicFileRecord.RecordType.LELONG:
                        // BitConverter uses machine byte order, so on a little-endian machine 1
                        // becomes 01 00 00 00 00 00 00 00; LONG and LELONG both search that
                        // eight-byte pattern.
                        var lng_b = BitConverter.GetBytes(xo_record.SearchLong);
                        addAll(xo_ret, getResults(lng_b, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;

                    case MagicFileRecord.RecordType.SHORT:
                    case MagicFileRecord.RecordType.LESHORT:
                        // SearchShort is an int, so this pattern is four bytes long: 0x1234
                        // becomes 34 12 00 00 on a little-endian machine.
                        var sht_b = BitConverter.GetBytes(xo_record.SearchShort);
                        addAll(xo_ret, getResults(sht_b, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;

                    case MagicFileRecord.RecordType.REGEX:
                        break;

                    case MagicFileRecord.RecordType.SEARCH:
                        break;

                    case MagicFileRecord.RecordType.STRING:
                    case MagicFileRecord.RecordType.USTRING:
                        // Each character becomes one byte, and a character above 255 makes
                        // Convert.ToByte throw, which ends the whole scan. A value that was only a
                        // comparison symbol arrives here empty and makes getResults throw.
                        var char_b = xo_record.SearchString.ToCharArray();
                        var b_vals = new byte[char_b.Length];
                        for (int i = 0; i < char_b.Length; i++)
                        {
                            b_vals[i] = Convert.ToByte(char_b[i]);
                        }
                        addAll(xo_ret, getResults(b_vals, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;

                    case MagicFileRecord.RecordType.UBESHORT:
                        break;

                    case MagicFileRecord.RecordType.UBELONG:
                        break;

                    case MagicFileRecord.RecordType.ULONG:
                    case MagicFileRecord.RecordType.ULELONG:
                        // Eight bytes of the unsigned 64-bit value, in machine byte order.
                        var ulg_b = BitConverter.GetBytes(xo_record.SearchULong);
                        addAll(xo_ret, getResults(ulg_b, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;

                    case MagicFileRecord.RecordType.USHORT:
                    case MagicFileRecord.RecordType.ULESHORT:
                        // SearchUShort is a uint, so the pattern is four bytes long.
                        var usht_b = BitConverter.GetBytes(xo_record.SearchUShort);
                        addAll(xo_ret, getResults(usht_b, xo_record.Message, vab_bytes, xo_record.ComparitorType));
                        break;
                }
            }
            return xo_ret;
        }

        /// <summary>
        /// Appends in source order, so results stay grouped by record and ascend by offset within
        /// each record.
        /// </summary>
        private static void addAll(ICollection<SearchResult> vo_target, IEnumerable<SearchResult> vo_source)
        {
            foreach (var xo_result in vo_source)
            {
                vo_target.Add(xo_result);
            }
        }

        /// <summary>
        /// Pairs every matching offset with the record's message; the message must be non-null
        /// because every SearchResult is built with it.
        /// </summary>
        private static ICollection<SearchResult> getResults(byte vb_byte, String vs_message, byte[] vab_bytes,
            MagicFileRecord.CompareType ve_comp_type)
        {
            if (vab_bytes == null || vab_bytes.Length < 1) throw new ArgumentException("Byte array cannot be null or empty");
            if (vs_message == null) throw new ArgumentException("Message cannot be null");
            var xo_ints = getResults(vb_byte, vab_bytes, ve_comp_type);
            ICollection<SearchResult> xo_results = new LinkedList<SearchResult>();
            foreach (var n_result in xo_ints)
            {
                xo_results.Add(new SearchResult(vs_message, n_result));
            }
            return xo_results;
        }

        /// <summary>
        /// Repeats Array.FindIndex from one past the last hit until no hit remains, collecting
        /// offsets in ascending order. The array starts at buffer length, the most hits possible,
        /// and is trimmed to the hit count. Example: searching 41 00 41 for EQ 0x41 finds 0, then
        /// 2, then nothing, giving [0, 2].
        /// </summary>
        private static ICollection<int> getResults(byte vb_byte, byte[] vab_bytes,
            MagicFileRecord.CompareType ve_comp_type)
        {
            if (vab_bytes == null || vab_bytes.Length < 1) throw new ArgumentException("Byte array cannot be null or empty");
            var xn_ret = new int[vab_bytes.Length];
            var n_top = 0;
            var n_hits = 0;
            var xo_wrap = new PredicateWrapper(vb_byte, ve_comp_type);
            do
            {
                n_top = Array.FindIndex(vab_bytes, n_top, xo_wrap.Matches);
                if (n_top > -1)
                {
                    xn_ret[n_hits] = n_top;
                    n_hits++;
                    n_top++;
                }
            } while (n_top > -1);
            Array.Resize(ref xn_ret, n_hits);
            return xn_ret;
        }

        /// <summary>
        /// Uses the first pattern byte to pick candidate offsets, then compares the whole window at
        /// each one. Example with EQ: pattern 50 4B in 00 50 4B 50 gives candidates 1 and 3; 3 is
        /// dropped because two bytes do not fit after it, and the window at 1 matches, so one
        /// result at offset 1.
        /// </summary>
        private static ICollection<SearchResult> getResults(byte[] vab_bytes_to_find, String vs_message, byte[] vab_bytes_to_search,
            MagicFileRecord.CompareType ve_comp_type)
        {
            if (vab_bytes_to_find == null || vab_bytes_to_find.Length < 1) throw new ArgumentException("Bytes to find cannot be null or empty");
            if (vab_bytes_to_search == null || vab_bytes_to_search.Length < 1) throw new ArgumentException("Bytes to search cannot be null or empty");
            //search for the first byte. if we get a hit, then search for the other bytes too.
            var b_find = vab_bytes_to_find[0];
            var xo_init_results = getResults(b_find, vab_bytes_to_search, ve_comp_type);
            ICollection<SearchResult> xo_ret = new LinkedList<SearchResult>();
            foreach (var n_init in xo_init_results)
            {
                // The test is inclusive, so a match may end exactly on the last byte of the buffer.
                // For example, 4 bytes at offset 6 in a 10-byte buffer qualify.
                var b_is_good = (n_init + vab_bytes_to_find.Length) <= vab_bytes_to_search.Length;
                if (b_is_good)
                {
                    // The window is copied out so that the comparison loops index both arrays from
                    // zero.
                    var b_subarray = new byte[vab_bytes_to_find.Length];
                    Array.Copy(vab_bytes_to_search, n_init, b_subarray, 0, vab_bytes_to_find.Length);
                    switch (ve_comp_type)
                    {
                        case MagicFileRecord.CompareType.SET_BITS:
                            break;

                        case MagicFileRecord.CompareType.CLEAR_BITS:
                            break;

                        case MagicFileRecord.CompareType.ANY:
                            break;

                        case MagicFileRecord.CompareType.EQ:
                            for (int i = 0; i < b_subarray.Length && b_is_good; i++)
                            {
                                b_is_good = b_is_good && b_subarray[i] == vab_bytes_to_find[i];
                            }
                            break;

                        // GT and LT must hold for each byte of the window against the byte at the
                        // same position in the pattern, not for the value as a number: with GT,
                        // pattern 10 20 accepts window 11 21 but rejects 30 20.
                        case MagicFileRecord.CompareType.GT:
                            for (int i = 0; i < b_subarray.Length && b_is_good; i++)
                            {
                                b_is_good = b_is_good && b_subarray[i] > vab_bytes_to_find[i];
                            }
                            break;

                        case MagicFileRecord.CompareType.LT:
                            for (int i = 0; i < b_subarray.Length && b_is_good; i++)
                            {
                                b_is_good = b_is_good && b_subarray[i] < vab_bytes_to_find[i];
                            }
                            break;

                        case MagicFileRecord.CompareType.NOT:
                            break;
                    }
                    if (b_is_good) xo_ret.Add(new SearchResult(vs_message, n_init));
                }
            }
            return xo_ret;
        }

        /// <summary>
        /// Lines starting with # and blank lines are skipped, and lines starting with &gt; or &amp;
        /// are not turned into records. Every other line goes to createRecord, and only a non-null
        /// record is kept, so a line it rejects is left out while loading carries on.
        /// </summary>
        private void parse(String vs_line)
        {
            if (vs_line == null) throw new ArgumentException("Parsed Line is null and shouldn't be! Error parsing Magic File");
            if (!vs_line.StartsWith("#") && vs_line.Trim().Length > 0)
            {
                MagicFileRecord o_record = null;
                if (!vs_line.StartsWith(">") && !vs_line.StartsWith("&"))
                {
                    o_record = MagicFileRecord.createRecord(vs_line);
                    if (o_record != null) IO_RECORDS.Add(o_record);
                }
                else
                {
                    if (o_record != null)
                    {
                        Controller.displayErrorMessage(vs_line);
                    }
                }
            }
        }
    }
}
