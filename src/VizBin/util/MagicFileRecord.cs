/*
 * Turns one line of a magic-style signature file into a record holding a record type, a comparison
 * kind, a test value and a message, for MagicFileParser to scan with. Records are built only
 * through createRecord. It splits the line on whitespace, matches the type name, strips a leading
 * comparison symbol and parses the value according to the type, and any parse failure makes it
 * return null. The test value lands in the one field that fits the type, so for a given record
 * only the property matching its Type carries a parsed value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace VizBin.util
{
    internal class MagicFileRecord
    {
        /// <summary>
        /// Shared table of one-character symbols for the comparison kinds, filled by the first
        /// constructor call and read by createRecord.
        /// </summary>
        private static IDictionary<CompareType, String> XO_COMPARITOR_MAP = new Dictionary<CompareType, string>();
        private RecordType e_rtype = RecordType.BYTE;
        private String s_message;
        /// <summary>
        /// Holds USHORT and ULESHORT values in 32 bits, so a value such as 0x1ffff parses without
        /// error.
        /// </summary>
        private UInt32 un_number_test = 0;
        private DateTime o_date_test = new DateTime();
        private String s_string_test;
        private byte by_byte_test;
        /// <summary>
        /// l_number_test, ul_number_test and n_number_test hold LONG/LELONG, ULONG/ULELONG and
        /// SHORT/LESHORT values respectively.
        /// </summary>
        private Int64 l_number_test;
        private UInt64 ul_number_test;
        private int n_number_test;
        private bool b_has_subrecords = false;
        private Regex io_regex;
        private CompareType io_comp_type = CompareType.EQ;
        /// <summary>
        /// The count check fills the symbol table on the first record built, and later
        /// constructions leave it alone.
        /// </summary>
        private MagicFileRecord()
        {
            if (XO_COMPARITOR_MAP.Count < 1)
            {
                XO_COMPARITOR_MAP.Add(CompareType.ANY, "x");
                XO_COMPARITOR_MAP.Add(CompareType.CLEAR_BITS, "^");
                XO_COMPARITOR_MAP.Add(CompareType.EQ, "=");
                XO_COMPARITOR_MAP.Add(CompareType.GT, ">");
                XO_COMPARITOR_MAP.Add(CompareType.LT, "<");
                XO_COMPARITOR_MAP.Add(CompareType.SET_BITS, "&");
                XO_COMPARITOR_MAP.Add(CompareType.NOT, "!");
            }
        }

        internal enum CompareType
        {

            LT,
            GT,
            EQ,
            SET_BITS,
            CLEAR_BITS,
            ANY,
            NOT
        }

        internal enum RecordType
        {

            BYTE,
            UBYTE,
            SHORT,
            USHORT,
            LONG,
            ULONG,
            STRING,
            USTRING,
            DATE,
            LDATE,
            BESHORT,
            UBESHORT,
            BELONG,
            UBELONG,
            BEDATE,
            LESHORT,
            ULESHORT,
            LELONG,
            ULELONG,
            LEDATE,
            LELDATE,
            REGEX,
            SEARCH

        }

        internal System.String Message
        {
            get
            {
                return s_message;
            }

        }
        internal MagicFileRecord.RecordType Type
        {
            get { return e_rtype; }
        }

        internal System.String SearchString
        {
            get { return s_string_test; }
        }
        internal byte SearchByte
        {
            get { return by_byte_test; }
        }

        internal long SearchLong
        {
            get { return l_number_test; }
        }
        internal ulong SearchULong
        {
            get
            {
                return ul_number_test;
            }

        }
        internal int SearchShort
        {
            get { return n_number_test; }
        }
        internal uint SearchUShort
        {
            get { return un_number_test; }
        }
        internal System.DateTime SearchDate
        {
            get { return o_date_test; }
        }
        internal bool HasSubRecords
        {
            get { return b_has_subrecords; }
        }
        internal System.Text.RegularExpressions.Regex SearchRegex
        {
            get { return io_regex; }
        }
        internal MagicFileRecord.CompareType ComparitorType
        {
            get
            {
                return io_comp_type;
            }

        }


        /// <summary>
        /// Expects whitespace-separated fields: an ignored first field, then the type, then an
        /// optional comparison symbol with the test value, then message words. Returns null on any
        /// parse failure, including fewer than three fields.
        /// </summary>
        internal static MagicFileRecord createRecord(String vs_record)
        {
            // Blank input throws here, unlike the parse failures below, which give null;
            // MagicFileParser filters blank lines before calling.
            if (vs_record == null || vs_record.Trim().Length == 0) throw new ArgumentException("Record String is null or empty!");
            var x_ret = new MagicFileRecord();
            var n_index = 1;

            //get the pieces
            var xas_pieces = vs_record.Split((char[])null);
            xas_pieces = cleanArray(xas_pieces);
            if (xas_pieces.Length < 3) return null;
            var b_failed = false;
            var o_type = typeof(RecordType);
            // Enum.IsDefined is case-sensitive, so only an exact upper-case name such as BYTE is
            // taken here, and lower-case names go through the prefix loop.
            if (System.Enum.IsDefined(o_type, xas_pieces[n_index]))
            {
                x_ret.e_rtype = (RecordType)System.Enum.Parse(typeof(RecordType), xas_pieces[n_index], true);
            }
            else
            {
                var b_found = false;
                // Enum.GetValues yields these values in declaration order, and the first name the
                // field starts with, ignoring case, wins. Example: 'ubyte' skips BYTE and takes
                // UBYTE; 'string/c' takes STRING and its suffix is ignored; 'leshort' takes
                // LESHORT. A field that no name prefixes fails the record.
                foreach (RecordType o_enum in System.Enum.GetValues(o_type))
                {
                    if (xas_pieces[n_index].StartsWith(o_enum.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        x_ret.e_rtype = o_enum;
                        b_found = true;
                        break;
                    }
                }
                b_failed = !b_found;
            }
            n_index++;

            // An unknown type skips value parsing entirely, and the record is discarded at the
            // end.
            if (!b_failed)
            {
                var e_comp = CompareType.EQ;
                // CompareType values are tried in declaration order and the first matching symbol
                // wins. The any-match symbol counts only as the whole value, so a value such as
                // "xar!" keeps its x. With no symbol the comparison defaults to EQ and the value is
                // left unchanged.
                foreach (CompareType o_enum in System.Enum.GetValues(typeof(CompareType)))
                {
                    if (xas_pieces[n_index].StartsWith(XO_COMPARITOR_MAP[o_enum]) && (o_enum != CompareType.ANY || xas_pieces[n_index].Length == 1))
                    {
                        e_comp = o_enum;
                        // Only the one-character symbol is removed: '>0x10' becomes GT with value
                        // '0x10', and 'x' leaves an empty value that the switch below never reads.
                        xas_pieces[n_index] = xas_pieces[n_index].Remove(0, 1);
                        break;
                    }
                }
                x_ret.io_comp_type = e_comp;
                xas_pieces[n_index] = xas_pieces[n_index].Trim();

                // An any-match record has no test value to parse.
                if (e_comp != CompareType.ANY)
                switch (x_ret.Type)
                {
                    case RecordType.BEDATE:
                        break;

                    case RecordType.BELONG:
                        break;

                    case RecordType.BESHORT:
                    case RecordType.UBESHORT:
                        break;

                    // A hex value may carry a 0x prefix, which Convert accepts with base 16:
                    // '0x7f' gives 127.
                    case RecordType.BYTE:
                    case RecordType.UBYTE:
                        try
                        {
                            // Plain decimal digits are read as decimal, so "10" stays 10; anything
                            // else is tried as hex first, and decimal is the fallback when that fails.
                            x_ret.by_byte_test = Convert.ToByte(xas_pieces[n_index], getBase(xas_pieces[n_index]));
                        }
                        catch (Exception e)
                        {
                            // The fallback reads culture-aware decimal; a value outside the byte
                            // range, such as 256 or -1, fails both attempts and the record is
                            // dropped.
                            if (!Byte.TryParse(xas_pieces[n_index], out x_ret.by_byte_test))
                            {
                                Controller.displayExcepton("Unable to convert to byte " + xas_pieces[n_index] + " in " + vs_record, e);
                                b_failed = true;
                            }
                        }
                        break;

                    case RecordType.DATE:
                    case RecordType.LEDATE:
                        // TryParse follows the current culture's date formats, so the same line
                        // can parse on one machine and fail on another.
                        if (!DateTime.TryParse(xas_pieces[n_index], out x_ret.o_date_test))
                        {
                            Controller.displayErrorMessage("Unable to parse date in: " + vs_record);
                            b_failed = true;
                        }
                        break;

                    case RecordType.LDATE:
                        break;

                    case RecordType.LELDATE:
                        break;

                    case RecordType.UBELONG:
                        break;

                    case RecordType.ULONG:
                    case RecordType.ULELONG:
                        try
                        {
                            // A negative decimal such as -1 overflows here and also fails
                            // UInt64.TryParse, so the record is dropped.
                            x_ret.ul_number_test = Convert.ToUInt64(xas_pieces[n_index], getBase(xas_pieces[n_index]));
                        }
                        catch (Exception)
                        {
                            if (!UInt64.TryParse(xas_pieces[n_index], out x_ret.ul_number_test))
                            {
                                Controller.displayErrorMessage("Unable to parse: " + vs_record);
                                b_failed = true;
                            }
                        }
                        break;

                    case RecordType.LONG:
                    case RecordType.LELONG:
                        // A trailing 'L' is dropped before parsing. A decimal value, negative too,
                        // is read as decimal and anything else as hex; the fallback is decimal.
                        if (xas_pieces[n_index].EndsWith("L"))
                            xas_pieces[n_index] = xas_pieces[n_index].Remove(xas_pieces[n_index].Length - 1, 1);
                        // Example: '0x10L' loses its L and parses as hex 16.
                        try
                        {
                            x_ret.l_number_test = Convert.ToInt64(xas_pieces[n_index], getBase(xas_pieces[n_index]));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                x_ret.l_number_test = Int64.Parse(xas_pieces[n_index]);
                            }
                            catch (Exception ee)
                            {
                                Controller.displayExcepton("Cannot convert long in record " + vs_record, ee);
                                b_failed = true;
                            }
                        }
                        break;

                    case RecordType.REGEX:
                        try
                        {
                            // The pattern is a single field with no whitespace, since the line was
                            // split on whitespace; an invalid pattern fails the record.
                            x_ret.io_regex = new Regex(xas_pieces[n_index]);
                        }
                        catch (Exception e)
                        {
                            Controller.displayExcepton("Cannot convert regex in line " + vs_record, e);
                            b_failed = true;
                        }
                        break;

                    case RecordType.SEARCH:
                        break;

                    case RecordType.USHORT:
                    case RecordType.ULESHORT:
                        try
                        {
                            x_ret.un_number_test = Convert.ToUInt32(xas_pieces[n_index], getBase(xas_pieces[n_index]));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                x_ret.un_number_test = Convert.ToUInt32(xas_pieces[n_index]);
                            }
                            catch (Exception e2)
                            {
                                Controller.displayExcepton("Cannot convert ushort in line " + vs_record, e2);
                                b_failed = true;
                            }
                        }
                        break;

                    case RecordType.SHORT:
                    case RecordType.LESHORT:
                        try
                        {
                            // Same two-step parse as the unsigned case, into a signed 32-bit int:
                            // '-5' is read as decimal and 'fffe' as hex 65534.
                            x_ret.n_number_test = Convert.ToInt32(xas_pieces[n_index], getBase(xas_pieces[n_index]));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                x_ret.n_number_test = Convert.ToInt32(xas_pieces[n_index]);
                            }
                            catch (Exception e)
                            {
                                Controller.displayExcepton("Cannot parse short in line " + vs_record, e);
                                b_failed = true;
                            }
                        }
                        break;

                    case RecordType.STRING:
                    case RecordType.USTRING:
                        // Stored exactly as written once the symbol is removed, so a value that
                        // was only a symbol, such as '=', leaves an empty string.
                        x_ret.s_string_test = xas_pieces[n_index];
                        break;

                    default:
                        Controller.displayErrorMessage("Unknown Record Type: " + x_ret.e_rtype);
                        b_failed = true;
                        break;
                }
                // Steps past the value field, so the message is every later field joined by single
                // spaces after 'INFO:'. Example: '0 byte 7 small file' gives 'INFO: small file',
                // and a line of exactly three fields gives just 'INFO:'.
                n_index++;
                if (!b_failed)
                {
                    var x_sb = new StringBuilder("INFO:");
                    for (var i = n_index; i < xas_pieces.Length; i++)
                    {
                        x_sb.Append(" " + xas_pieces[i]);
                    }
                    x_ret.s_message = x_sb.ToString();
                }
            }
            if (b_failed) x_ret = null;
            return x_ret;
        }

        /// <summary>
        /// Example: a BYTE record with message 'INFO: small file' prints 'MagicFileRecord: BYTE
        /// INFO: small file'.
        /// </summary>
        public override String ToString()
        {
            var x_sb = new StringBuilder("MagicFileRecord: ");
            x_sb.Append(Type.ToString());
            x_sb.Append(" " + Message);
            return x_sb.ToString();
        }
        /// <summary>
        /// The base a numeric test value is written in: 10 for decimal digits with an optional
        /// minus sign, else 16.
        /// </summary>
        private static int getBase(String vs_value)
        {
            return Regex.IsMatch(vs_value, "^-?[0-9]+$") ? 10 : 16;
        }

        /// <summary>
        /// Keeps the non-null, non-blank entries in their original order, without trimming the kept
        /// ones.
        /// </summary>
        private static String[] cleanArray(String[] vas_pieces)
        {
            if (vas_pieces == null || vas_pieces.Length < 1)
                throw new ArgumentException("Array is null or contains no elements!");
            ICollection<String> xo_temp = new LinkedList<String>();
            //strip out the whitespace
            foreach (var s_str in vas_pieces)
            {
                if (s_str != null && s_str.Trim().Length > 0) xo_temp.Add(s_str);
            }
            return xo_temp.ToArray();
        }



    }
}
