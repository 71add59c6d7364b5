using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace binviz.util
{
    /// <summary>
    /// Parses text into a record.
    /// </summary>
    internal class MagicFileRecord
    {
        /// <summary>
        /// Full Map of Compare Types
        /// </summary>
        private static IDictionary<CompareType, String> XO_COMPARITOR_MAP = new Dictionary<CompareType, String>();
     

        #region setup

        /// <summary>
        /// Private Constructor Used by factory method
        /// </summary>
        private MagicFileRecord()
        {
            // The comparator map is static and filled on first construction; later instances reuse
            // it.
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


        /// <summary>
        /// Factory Method responsible for converting a string into a record.
        /// </summary>
        /// <param name="vs_record">a string</param>
        /// <returns>a filled out magic file record.</returns>
        internal static MagicFileRecord createRecord(String vs_record)
        {
            //Initial Checks:
            if (vs_record == null || vs_record.Trim().Length == 0)
                throw new ArgumentException("Record String is null or empty!");

            MagicFileRecord xo_record = new MagicFileRecord();
            int n_record_index = 1; //assume the offset is at index 0.
            String[] as_pieces = vs_record.Split();

            as_pieces = cleanArray(as_pieces);
            if (as_pieces.Length < 3) return null;

            bool b_errors = false;
            String s_extra_string = null;
            // Only an exact enum name matches here; a type with a suffix attached (such as
            // "string/c") falls to the prefix scan below.
            if (Enum.IsDefined(typeof(RecordType), as_pieces[n_record_index]))
            {
                xo_record.e_rtype = (RecordType)Enum.Parse(typeof(RecordType), as_pieces[n_record_index], true);
            }
            else
            {
                bool b_record_found = false;
                foreach (RecordType e_rtype in Enum.GetValues(typeof(RecordType)))
                {

                    // Enum values are scanned in declaration order and the first prefix match
                    // wins, so SHORT is chosen before LESHORT is ever tried only because the text
                    // must start with the name.
                    if (as_pieces[n_record_index].StartsWith(e_rtype.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        int n_index_of = as_pieces[n_record_index].IndexOf(e_rtype.ToString(), StringComparison.CurrentCultureIgnoreCase);
                        // Whatever follows the type name is kept in s_extra_string; for
                        // "byte&0x0f" that would be "&0x0f".
                        s_extra_string = as_pieces[n_record_index].Substring(n_index_of + e_rtype.ToString().Length);
                        xo_record.e_rtype = e_rtype;
                        b_record_found = true;
                        break;
                    }
                }
                b_errors = !b_record_found;
            }

            // The test value is expected as the third whitespace-separated piece; a record with
            // fewer than three pieces gave null above.
            n_record_index++;

            //parse the test string into a comparitor & the test String
            if (!b_errors)
            {
                CompareType e_comp_type = CompareType.EQ; //default equality
                // The operator is a single leading character, so only one character is removed;
                // "<=" would leave "=" in the test value. The any-match "x" counts only as the whole
                // value, so a value such as "xar!" keeps its x.
                foreach (CompareType e_comp_check in Enum.GetValues(typeof(CompareType)))
                {
                    // Every CompareType needs an entry in XO_COMPARITOR_MAP or this lookup throws
                    // KeyNotFoundException.
                    if (as_pieces[n_record_index].StartsWith(XO_COMPARITOR_MAP[e_comp_check]) && (e_comp_check != CompareType.ANY || as_pieces[n_record_index].Length == 1))
                    {
                        e_comp_type = e_comp_check;
                        as_pieces[n_record_index] = as_pieces[n_record_index].Remove(0, 1); //remove compare type.
                        break;
                    }
                }

                xo_record.io_comp_type = e_comp_type;
                as_pieces[n_record_index] = as_pieces[n_record_index].Trim();


                // An any-match record has no test value to parse.
                if (e_comp_type != CompareType.ANY)
                switch (xo_record.Type)
                {

                    case RecordType.BEDATE:
                      break;

                    case RecordType.BELONG:
                        break;

                    case RecordType.BESHORT:
                    case RecordType.UBESHORT:
                        break;

                    case RecordType.BYTE:
                    case RecordType.UBYTE:
                        try
                        {
                            // Plain decimal digits are read as decimal, so "10" stays 10; anything
                            // else is tried as hex first, and decimal is the fallback when that fails.
                            xo_record.by_byte_test = Convert.ToByte(as_pieces[n_record_index], getBase(as_pieces[n_record_index]));
                        }
                        catch (Exception xo_ex)
                        {

                            if (!byte.TryParse(as_pieces[n_record_index], out xo_record.by_byte_test))
                            {
                                Controller.displayExcepton("Unable to convert to byte " + as_pieces[n_record_index] + " in " + vs_record, xo_ex);
                                b_errors = true;
                            }

                        }
                        break;

                    case RecordType.DATE:
                    case RecordType.LEDATE:
                        // Date tests are parsed with the current culture's date format.
                        if (!DateTime.TryParse(as_pieces[n_record_index], out xo_record.o_date_test))
                        {
                            Controller.displayErrorMessage("Unable to parse date in: " + vs_record);
                            b_errors = true;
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
                            xo_record.ul_number_test = Convert.ToUInt64(as_pieces[n_record_index], getBase(as_pieces[n_record_index]));
                        }
                        catch (Exception xo_ex)
                        {
                            if (!ulong.TryParse(as_pieces[n_record_index],out xo_record.ul_number_test))
                            {
                                Controller.displayErrorMessage("Unable to parse: " + vs_record);
                                b_errors = true;
                            }
                        }
                      break;

                    case RecordType.LONG:
                    case RecordType.LELONG:
                        

                        // A trailing "L" suffix is dropped before parsing, so "0x7fL" is read as
                        // 0x7f.
                        if (as_pieces[n_record_index].EndsWith("L"))
                            as_pieces[n_record_index] = as_pieces[n_record_index].Remove(as_pieces[n_record_index].Length - 1, 1);

                        try
                        {
                            xo_record.l_number_test = Convert.ToInt64(as_pieces[n_record_index], getBase(as_pieces[n_record_index]));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                // The fallback is a decimal parse, so a negative value such as -5 is
                                // read too.
                                xo_record.l_number_test = long.Parse(as_pieces[n_record_index]);
                            }
                            catch (Exception xo_ex)
                            {
                                Controller.displayExcepton("Cannot convert long in record " + vs_record, xo_ex);
                                b_errors = true;
                            }

                        }
                      break;

                    case RecordType.REGEX:
                        try
                        {
                            Regex xo_regex = new Regex(as_pieces[n_record_index], RegexOptions.None);
                            xo_record.io_regex = xo_regex;
                        }
                        catch (Exception xo_ex)
                        {
                            Controller.displayExcepton("Cannot convert regex in line " + vs_record, xo_ex);
                            b_errors = true;
                        }

                      break;

                    case RecordType.SEARCH:
                      break;

                    case RecordType.USHORT:
                    case RecordType.ULESHORT:
                        try
                        {
                            // Both ushort types are stored in a uint, so values above 65535 are
                            // accepted rather than rejected.
                            xo_record.un_number_test = Convert.ToUInt32(as_pieces[n_record_index], getBase(as_pieces[n_record_index]));
                        }
                        catch (Exception)
                        {
                            try
                            {
                                xo_record.un_number_test = Convert.ToUInt32(as_pieces[n_record_index]);
                            }
                            catch (Exception xo_ex_1)
                            {
                                Controller.displayExcepton("Cannot convert ushort in line " + vs_record, xo_ex_1);
                                b_errors = true;
                            }
                        }
                      break;

                    case RecordType.SHORT:
                    case RecordType.LESHORT:
                        try
                        {
                            // Both short types are stored in an int, so the value is not
                            // range-checked to 16 bits.
                            xo_record.n_number_test = Convert.ToInt32(as_pieces[n_record_index], getBase(as_pieces[n_record_index]));
                        }
                        catch (Exception xo_ex)
                        {
                            try
                            {
                                xo_record.n_number_test = Convert.ToInt32(as_pieces[n_record_index]);
                            }
                            catch (Exception xo_ex_1)
                            {
                                Controller.displayExcepton("Cannot parse short in line " + vs_record, xo_ex_1);
                                b_errors = true;
                            }
                        }

                      break;

                    case RecordType.STRING:
                    case RecordType.USTRING:
                      // The test string is a single piece, so a test value that itself contains
                      // spaces is split and the remainder becomes part of the message.
                      xo_record.s_string_test = as_pieces[n_record_index];
                      break;

                    default:
                      // Types with empty cases above (dates, BELONG, SEARCH and others) are
                      // accepted with no stored test value; every type has a case, so none lands
                      // here.
                      Controller.displayErrorMessage("Unknown Record Type: " + xo_record.e_rtype);

                      b_errors = true;
                      break;

                }


                


                n_record_index++;
                //get the message from the last bit of the record...
                StringBuilder xo_builder = new StringBuilder();
                // Each piece is prefixed with a space, so a non-empty message always starts with
                // one space.
                for(int n_conc = n_record_index;n_conc < as_pieces.Length && !b_errors;n_conc++){
                    xo_builder.Append(" " + as_pieces[n_conc]);
                }
                xo_record.s_message = xo_builder.ToString();
            }


            // Any parse error turns the result into null rather than throwing, so callers must
            // check for null.
            if (b_errors) xo_record = null;
            return xo_record;
        }

        public override string ToString()
        {
            StringBuilder xo_builder = new StringBuilder("MagicFileRecord: ");
            xo_builder.Append(Type.ToString());
            xo_builder.Append(" "+Message);
            return xo_builder.ToString();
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
        /// cleanArray removes weird spaces and returns the array as a cleaner looking array
        /// that contains no spaces.
        /// </summary>
        /// <param name="vas_pieces">the array to clean</param>
        /// <returns>a cleaned version of the array.</returns>
        private static String[] cleanArray(String[] vas_pieces)
        {
            // Split() with no arguments splits on any whitespace and leaves empty entries for runs
            // of spaces, which this removes.
            if (vas_pieces == null || vas_pieces.Length < 1)
                throw new ArgumentException("Array is null or contains no elements!");

            ICollection<String> xco_results = new LinkedList<String>();

            foreach (String s_test in vas_pieces)
            {
                // Pieces made only of whitespace are dropped as well as empty ones.
                if (!(s_test == null || s_test.Trim().Length <= 0)) //We throw out null and empty strings
                    xco_results.Add(s_test);
            }

            return xco_results.ToArray();
        }
        #endregion


        /// <summary>
        /// Getter for the message from this record
        /// </summary>
        internal String Message
        {
            get { return this.s_message; }
        }

        internal RecordType Type
        {
            get { return this.e_rtype; }
        }

        internal String SearchString
        {
            get { return this.s_string_test; }
        }

        internal byte SearchByte
        {
            get { return this.by_byte_test; }
        }



        internal long SearchLong
        {
            get { return this.l_number_test; }
        }

        internal ulong SearchULong
        {

            get { return this.ul_number_test; }
        }

        internal int SearchShort
        {

            get { return this.n_number_test; }
        }

        internal uint SearchUShort
        {
            get { return this.un_number_test; }
        }

        internal DateTime SearchDate
        {

            get { return this.o_date_test; }
        }


        internal bool HasSubRecords
        {
            get { return this.b_has_subrecords; }
        }

        internal Regex SearchRegex
        {

            get { return this.io_regex; }
        }

        internal CompareType ComparitorType
        {
            get { return this.io_comp_type; }
        }
     

        /// <summary>
        /// Record types.
        /// </summary>
        internal enum RecordType
        {
            BYTE, 
            UBYTE,
            SHORT,
            USHORT,
            LONG,
            ULONG,
            STRING, //case Sensitive String Search
            USTRING, //Case Insensitive String Search
            DATE, 
            LDATE, 
            BESHORT, //big endian short
            UBESHORT,
            BELONG, //big endian long
            UBELONG,
            BEDATE, //Big endian date - current date.
            LESHORT, //little endian short
            ULESHORT,
            LELONG, //little endian long
            ULELONG,
            LEDATE, //little endian date - convert to current time.
            LELDATE, //little endian date - convert to local time. (available for completeness sake, only a c library function)
            REGEX,
            SEARCH
        };

        internal enum CompareType
        {
            LT, GT, EQ, SET_BITS, CLEAR_BITS, ANY, NOT
        };

        #region Variables
        private String s_message = null;
        /// <summary>
        /// BYTE is the default type until parsing sets one.
        /// </summary>
        private RecordType e_rtype = RecordType.BYTE; // smallest record size
        private String s_string_test = null;
        private byte by_byte_test = 0;
        private long l_number_test = 0;
        private ulong ul_number_test = 0;
        private int n_number_test = 0;
        private uint un_number_test = 0;
        private DateTime o_date_test = new DateTime();
        private bool b_has_subrecords = false;
        private Regex io_regex = null;
        private CompareType io_comp_type = CompareType.EQ;
        #endregion
    }

}
