/*
 * Holds the state of a binary viewer: the chosen input file, a view size, and an OffsetTable that
 * splits the file into chunks of width times height bytes, with a row and column cursor into that
 * table. Navigation calls move the cursor, read the selected chunk from disk and pass its bytes to
 * an AbstractImageProcessor or format them as a hex dump, while the search calls scan the same
 * chunk. Image processors are found by reflection on first request and cached in a static
 * dictionary keyed by their names. The image, hex and search calls read is_input_file, which stays
 * null until setInputFilename accepts a file. Errors reach the user through MessageBox dialogs
 * that also echo to the console.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using VizBin.searcher;
using VizBin.util;

namespace VizBin
{

    /// <summary>
    /// Instance members hold the open file, the view size and the cursor. Static members are shared
    /// by every instance: the processor cache, the stream helpers and the dialog helpers.
    /// </summary>
    internal class Controller
    {
        /// <summary>
        /// The upper limit for both width and height.
        /// </summary>
        private static long XL_MAX_DIMENSION = 65535;
        /// <summary>
        /// Null until setInputFilename accepts a file. A refused file leaves the previous value in
        /// place.
        /// </summary>
        private string is_input_file;
        /// <summary>
        /// Static, so one cache serves all instances. Only getImageProcessorNames fills it, so
        /// getImageProcessor finds nothing until that method has run once.
        /// </summary>
        private static IDictionary<string, AbstractImageProcessor> xo_names2procs = new Dictionary<string, AbstractImageProcessor>();
        /// <summary>
        /// Cursor row into IO_TABLE. Only the instance getImage and the two reset paths change it.
        /// getHex works on a copy.
        /// </summary>
        private int in_row = 0;
        private int in_col = 0;

        /// <summary>
        /// Rebuilt by initTable from the chunk size and the file length each time the file or the
        /// view size changes.
        /// </summary>
        private OffsetTable IO_TABLE = new OffsetTable();
        /// <summary>
        /// Width times height is the chunk size in bytes. The default 800 by 600 gives 480000 bytes
        /// per chunk.
        /// </summary>
        private Size io_size = new Size(800, 600);
        private MagicFileParser io_parser = MagicFileParser.getParser();
        /// <summary>
        /// Set by each call to the instance getImage and reported by getScale. It reads 1 before
        /// any image is drawn.
        /// </summary>
        private int in_scale = 1;

        internal Controller()
        {
        }

        /// <summary>
        /// The chunk size depends on width times height, so a new size rebuilds the table while a
        /// file is open. The row and column go back to the first chunk, since the old ones may
        /// point past the new table's bounds.
        /// </summary>
        internal void setImageSize(Size vo_image_size)
        {
            this.io_size = new Size(vo_image_size.Width, vo_image_size.Height);
            if (this.is_input_file != null)
            {
                this.in_col = (this.in_row = 0);
                this.initTable();
            }
        }

        internal bool isInputFileSet()
        {
            return this.is_input_file != null;
        }

        internal bool setInputFilename(String vs_filename)
        {
            bool lb_return = false;
            checked
            {
                // isFileExists also opens the file for reading, so a path that exists but cannot
                // be read falls to the error dialog and returns false.
                if (Controller.isFileExists(vs_filename))
                {
                    String ls_previous = this.is_input_file;
                    int ln_row = this.in_row, ln_col = this.in_col;
                    this.is_input_file = vs_filename;
                    // The position is reset before the table is rebuilt, so a new file always
                    // opens at its first chunk. A refused file restores the previous file and
                    // position.
                    this.in_col = (this.in_row = 0);
                    lb_return = this.initTable();
                    if (!lb_return) { this.is_input_file = ls_previous; this.in_row = ln_row; this.in_col = ln_col; }
                }
                else
                {
                    Controller.displayErrorMessage("Invalid File Name Selected. Please select a valid file.");
                }
                return lb_return;
            }
        }

        /// <summary>
        /// Builds the table for the current file and view size. It returns false after showing a
        /// dialog when OffsetTable.initTable throws ArgumentException. Other exceptions pass to the
        /// caller.
        /// </summary>
        private bool initTable()
        {
            bool lb_return;
            long ln_chunk_size;
            checked
            {
                if (this.is_input_file == null)
                {
                    throw new ArgumentException("Filename is null");
                }
                lb_return = false;
                // For example, the default 800 by 600 gives 480000. A 1000-byte file then caps the
                // chunk size to 1000 on the next lines.
                ln_chunk_size = this.io_size.Width * this.io_size.Height;
                FileInfo lo_file_info = new FileInfo(this.is_input_file);
                if (lo_file_info.Length < ln_chunk_size)
                {
                    ln_chunk_size = lo_file_info.Length;
                }
                try
                {
                    this.IO_TABLE.initTable(ln_chunk_size, lo_file_info.Length);
                    lb_return = true;
                }
                catch (System.ArgumentException ex)
                {
                    Controller.displayErrorMessage("Cannot display image.\n" + ex.Message);
                }
                return lb_return;
            }
        }

        /// <summary>
        /// Looks up a processor by the name its getName returned. A blank or unknown name throws
        /// ArgumentException.
        /// </summary>
        internal AbstractImageProcessor getImageProcessor(string vs_proc_name)
        {
            checked
            {
                if (!Controller.isValidString(vs_proc_name))
                {
                    throw new ArgumentException("Inavlid name, name is null or empty");
                }
                if (!Controller.xo_names2procs.ContainsKey(vs_proc_name))
                {
                    throw new ArgumentException("Processor for name doesn't exist");
                }
                return Controller.xo_names2procs[vs_proc_name];
            }
        }

        /// <summary>
        /// On the first call, while the cache is empty, every subclass of AbstractImageProcessor in
        /// its assembly is built through its parameterless constructor and stored under its getName
        /// value. Later calls return the cached names without scanning again.
        /// </summary>
        internal static string[] getImageProcessorNames()
        {
            string[] as_return = null;
            checked
            {
                if (Controller.xo_names2procs.Keys.Count < 1)
                {
                    Type baseClassType = typeof(AbstractImageProcessor);
                    Assembly asm = Assembly.GetAssembly(baseClassType);
                    ICollection<Type> lo_sub_classes = Controller.ListSubClassesForType(asm, baseClassType);
                    if (lo_sub_classes != null)
                    {
                        Type[] ao_params = new Type[0];
                        foreach (Type lo_class in lo_sub_classes)
                        {
                            // GetConstructor with an empty type array finds only a public
                            // parameterless constructor. Each subclass found needs one for Invoke
                            // to succeed.
                            ConstructorInfo constructor = lo_class.GetConstructor(ao_params);
                            AbstractImageProcessor abstractImageProcessor = (AbstractImageProcessor)constructor.Invoke(null);
                            // Dictionary.Add throws ArgumentException if two processors report the
                            // same name.
                            Controller.xo_names2procs.Add(abstractImageProcessor.getName(), abstractImageProcessor);
                        }
                    }
                }
                as_return = Controller.xo_names2procs.Keys.ToArray<string>();
                return as_return;
            }
        }

        /// <summary>
        /// IsSubclassOf matches indirect subclasses as well and excludes the base type itself. When
        /// nothing matches, the result is an empty list.
        /// </summary>
        private static ICollection<Type> ListSubClassesForType(Assembly asm, Type baseclassType)
        {
            if (asm == null)
            {
                throw new ArgumentException("Assembly is null");
            }
            if (baseclassType == null)
            {
                throw new ArgumentException("base class type is null");
            }
            ICollection<Type> lo_return = new List<Type>();
            Type[] types = asm.GetTypes();
            for (int i = 0; i < types.Length; i = checked(i + 1))
            {
                Type type = types[i];
                if (type.IsSubclassOf(baseclassType))
                {
                    lo_return.Add(type);
                }
            }
            return lo_return;
        }

        /// <summary>
        /// Returns null when the user declines the overwrite or the open fails. FileMode.Create
        /// truncates an existing file to zero length. A blank path throws ArgumentException. The
        /// caller owns the returned stream.
        /// </summary>
        internal static FileStream getRWFileStream(string vs_filepath)
        {
            FileStream result = null;
            if (Controller.isValidString(vs_filepath))
            {
                bool lb_open_for_writing = true;
                if (File.Exists(vs_filepath))
                {
                    if (Controller.displayMessage("File Exists. Do you wish to overwrite?", "Confirm File Overwrite", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        lb_open_for_writing = true;
                    }
                    else
                    {
                        lb_open_for_writing = false;
                    }
                }
                if (lb_open_for_writing)
                {
                    try
                    {
                        result = File.Open(vs_filepath, FileMode.Create, FileAccess.ReadWrite);
                    }
                    catch (Exception ex)
                    {
                        Controller.displayErrorMessage("Unable to open file for writing.\n" + ex.Message);
                    }
                }
                return result;
            }
            throw new ArgumentException("File path is invalid, null, or empty");
        }

        /// <summary>
        /// A blank path or a missing file throws ArgumentException. An IOException shows a dialog
        /// and returns null. Exceptions of other types, such as UnauthorizedAccessException, are
        /// not caught.
        /// </summary>
        internal static FileStream getROFileStream(string vs_filepath)
        {
            FileStream result = null;
            if (Controller.isValidString(vs_filepath))
            {
                if (File.Exists(vs_filepath))
                {
                    try
                    {
                        result = File.OpenRead(vs_filepath);
                    }
                    catch (IOException ex)
                    {
                        Controller.displayErrorMessage("Unable to read file.\n" + ex.Message);
                    }
                    return result;
                }
                throw new ArgumentException("File: " + vs_filepath + " does not exist!");
            }
            throw new ArgumentException("FilePath given is either null or empty");
        }

        /// <summary>
        /// Reads the bytes from start up to, but not including, end. For example, start 480000 and
        /// end 960000 give a 480000-byte array.
        /// </summary>
        private static byte[] getArrayAtOffset(string vs_filename, OffsetStruct vo_struct)
        {
            byte[] lab_bytes = null;
            checked
            {
                if (vo_struct == null)
                {
                    throw new ArgumentException("OffsetStruct cannot be null");
                }
                if (!Controller.isValidString(vs_filename))
                {
                    throw new ArgumentException("Invalid File: " + vs_filename);
                }
                lab_bytes = new byte[vo_struct.getEnd() - vo_struct.getStart()];
                FileStream lo_fs = Controller.getROFileStream(vs_filename);
                if (lo_fs != null && lo_fs.CanRead)
                {
                    lo_fs.Position = vo_struct.getStart();
                    // A single Read call is made. Bytes it does not fill, and the whole array when
                    // the stream is null, stay zero.
                    lo_fs.Read(lab_bytes, 0, lab_bytes.Length);
                }
                Controller.close(lo_fs);
                return lab_bytes;
            }
        }

        /// <summary>
        /// Builds an overview of the whole file rather than of the current chunk. It uses the width
        /// and height passed in, not io_size, and does not touch the cursor.
        /// </summary>
        internal Image getBinaryMap(int vn_width, int vn_height, AbstractImageProcessor vo_img_proc)
        {
            checked
            {
                if (vn_width < 1 || vn_width > Controller.XL_MAX_DIMENSION)
                {
                    throw new ArgumentException("Width must be between 1 and 655355. Invalid width: " + vn_width);
                }
                if (vn_height < 1 || vn_height > Controller.XL_MAX_DIMENSION)
                {
                    throw new ArgumentException("Height must be between 1 and 65535. Invalid height: " + vn_height);
                }
                if (vo_img_proc == null)
                {
                    throw new ArgumentException("Image processor cannot be null");
                }
                long ln_chunk_size = vn_height * vn_width;
                FileInfo lo_file_info = new FileInfo(this.is_input_file);
                if (lo_file_info.Length < ln_chunk_size)
                {
                    ln_chunk_size = lo_file_info.Length;
                }
                long ln_step = 1;
                if (ln_chunk_size < lo_file_info.Length && lo_file_info.Length > 0)
                {
                    // Integer division spreads the samples over the file. For example, a
                    // 10,000,000-byte file at 800 by 600 gives step 20, so it reads bytes 0, 20,
                    // 40 and so on, up to byte 9,599,980. A file no larger than one chunk keeps
                    // step 1 and is read whole.
                    ln_step = lo_file_info.Length / ln_chunk_size;
                }
                byte[] lab_bytes = new byte[ln_chunk_size];
                Image result = null;
                FileStream lo_fs = Controller.getROFileStream(this.is_input_file);
                if (lo_fs != null)
                {
                    long ln_position = lo_fs.Position;
                    int ln_byte_count = 0;
                    // Stops when all samples are taken or the position passes the end of the file.
                    // Samples not reached stay 0.
                    while (ln_position <= lo_fs.Length && ln_byte_count < ln_chunk_size && lo_fs.CanRead)
                    {
                        lab_bytes[ln_byte_count] = (byte)lo_fs.ReadByte();
                        ln_byte_count += 1;
                        ln_position += ln_step;
                        lo_fs.Position = ln_position;
                    }
                    Controller.close(lo_fs);
                }
                result = vo_img_proc.getOverviewImage(lab_bytes, vn_width, vn_height + 1);
                return result;
            }
        }

        /// <summary>
        /// True only when a next row exists and getCell returns a non-null cell at the same column
        /// in that row. getColumnCount takes a row, so rows can differ in length.
        /// </summary>
        internal bool canMoveDown()
        {
            checked
            {
                bool result = false;
                if (this.IO_TABLE != null && this.IO_TABLE.getRowCount() - 1 > this.in_row)
                {
                    result = (this.IO_TABLE.getCell(this.in_row + 1, this.in_col) != null);
                }
                return result;
            }
        }

        /// <summary>
        /// Needs a row above and a non-null cell at the same column in that row.
        /// </summary>
        internal bool canMoveUp()
        {
            bool result = false;
            if (this.IO_TABLE != null && this.in_row > 0)
            {
                result = (this.IO_TABLE.getCell(checked(this.in_row - 1), this.in_col) != null);
            }
            return result;
        }

        /// <summary>
        /// Needs a column to the left and a non-null cell there in the current row.
        /// </summary>
        internal bool canMoveLeft()
        {
            bool result = false;
            if (this.IO_TABLE != null && this.in_col > 0)
            {
                result = (this.IO_TABLE.getCell(this.in_row, checked(this.in_col - 1)) != null);
            }
            return result;
        }

        /// <summary>
        /// Bounds the column by the current row's column count, then requires a non-null cell at
        /// the next column.
        /// </summary>
        internal bool canMoveRight()
        {
            checked
            {
                bool result = false;
                if (this.IO_TABLE != null && this.IO_TABLE.getColumnCount(this.in_row) - 1 > this.in_col)
                {
                    result = (this.IO_TABLE.getCell(this.in_row, this.in_col + 1) != null);
                }
                return result;
            }
        }

        /// <summary>
        /// Moves the cursor at most one step and then renders the chunk under it. A move past an
        /// edge leaves the cursor unchanged and renders the current chunk again, and CENTER renders
        /// it without moving.
        /// </summary>
        internal Image getImage(AbstractImageProcessor vo_img_proc, DirectionalEnum ve_direction)
        {
            if (vo_img_proc == null)
            {
                throw new ArgumentException("Image Processor cannot be null");
            }
            checked
            {
                Image result = null;
                switch (ve_direction)
                {
                    case DirectionalEnum.CENTER:
                        break;
                    case DirectionalEnum.UP:
                        if (this.in_row > 0)
                        {
                            this.in_row--;
                        }
                        break;
                    case DirectionalEnum.DOWN:
                        if (this.IO_TABLE.getRowCount() - 1 > this.in_row)
                        {
                            this.in_row++;
                        }
                        break;
                    case DirectionalEnum.LEFT:
                        if (this.in_col > 0)
                        {
                            this.in_col--;
                        }
                        break;
                    case DirectionalEnum.RIGHT:
                        if (this.IO_TABLE.getColumnCount(this.in_row) - 1 > this.in_col)
                        {
                            this.in_col++;
                        }
                        break;
                    default:
                        throw new ArgumentException("Unrecognized Directional Enum: " + ve_direction);
                }
                OffsetStruct cell = this.IO_TABLE.getCell(this.in_row, this.in_col);
                result = Controller.getImage(this.is_input_file, vo_img_proc, this.io_size, cell);
                // Computed after rendering from the view size and the chunk's byte length, so
                // getScale describes the chunk just drawn.
                this.in_scale = AbstractImageProcessor.getScalingFactor(this.io_size.Width, this.io_size.Height, Convert.ToInt32(cell.getEnd() - cell.getStart()));
                return result;
            }
        }

        /// <summary>
        /// Searches only the current chunk. The descriptor passed to DefaultSearch is the raw
        /// search text.
        /// </summary>
        internal string getSearchResults(string vs_search)
        {
            byte[] lab_chunk = Controller.getArrayAtOffset(this.is_input_file, this.IO_TABLE.getCell(this.in_row, this.in_col));
            bool lb_parsed = false;
            byte[] vab_bytes_to_find = null;
            byte b;
            try
            {
                // Hex is tried first, so "12" searches for 18, not 12. "ff" searches for 255.
                b = Convert.ToByte(vs_search, 16);
                vab_bytes_to_find = new byte[]
				{
					b
				};
                lb_parsed = true;
            }
            catch (Exception)
            {
                b = 0;
                // Reached only when the hex parse throws. For example, "200" overflows as hex
                // 0x200 but parses here as decimal 200. "300" fails both ways and is searched as
                // text.
                if (byte.TryParse(vs_search, out b))
                {
                    vab_bytes_to_find = new byte[]
					{
						b
					};
                    lb_parsed = true;
                }
            }
            if (!lb_parsed)
            {
                // Falls back to one byte per character. An empty string gives an empty pattern.
                // Convert.ToByte throws OverflowException for a character above 255, and that
                // exception is not caught.
                char[] ac_chars = vs_search.ToCharArray();
                vab_bytes_to_find = new byte[ac_chars.Length];
                checked
                {
                    for (int i = 0; i < ac_chars.Length; i++)
                    {
                        vab_bytes_to_find[i] = Convert.ToByte(ac_chars[i]);
                    }
                }
            }
            DefaultSearch defaultSearch = new DefaultSearch();
            ICollection<SearchResult> results = defaultSearch.getResults(vs_search, vab_bytes_to_find, lab_chunk);
            StringBuilder lo_builder = new StringBuilder("Search Results:");
            foreach (SearchResult lo_result in results)
            {
                lo_builder.Append(Environment.NewLine);
                lo_builder.Append(lo_result.ToString());
            }
            return lo_builder.ToString();
        }

        /// <summary>
        /// Reads the current chunk from disk the same way getArrayAtOffset does, then lists what
        /// the magic parser reports, or a fixed message when it reports nothing.
        /// </summary>
        internal string getMagicSearchResults()
        {
            OffsetStruct cell = this.IO_TABLE.getCell(this.in_row, this.in_col);
            checked
            {
                byte[] lab_bytes = new byte[cell.getEnd() - cell.getStart()];
                FileStream lo_fs = Controller.getROFileStream(this.is_input_file);
                if (lo_fs != null && lo_fs.CanRead)
                {
                    lo_fs.Position = cell.getStart();
                    lo_fs.Read(lab_bytes, 0, lab_bytes.Length);
                }
                Controller.close(lo_fs);
                ICollection<SearchResult> lo_results = this.io_parser.parse(lab_bytes);
                StringBuilder lo_builder = new StringBuilder("Magic Search Results:\n");
                if (lo_results.Count > 0)
                {
                    foreach (SearchResult lo_result in lo_results)
                    {
                        lo_builder.Append("\n" + lo_result.ToString());
                    }
                }
                else
                {
                    lo_builder.Append("No Results for Current byte chunk");
                }
                return lo_builder.ToString();
            }
        }

        /// <summary>
        /// Produces text such as "Bytes: 0 to 480000 of 10000000". The end value is exclusive,
        /// matching getArrayAtOffset. A null cell leaves just "Bytes: ".
        /// </summary>
        internal string getOffsetDisplayString()
        {
            StringBuilder lo_builder = new StringBuilder("Bytes: ");
            OffsetStruct cell = this.IO_TABLE.getCell(this.in_row, this.in_col);
            checked
            {
                if (cell != null)
                {
                    lo_builder.Append(cell.getStart());
                    lo_builder.Append(" to ");
                    lo_builder.Append(cell.getEnd());
                    lo_builder.Append(" of ");
                    lo_builder.Append(new FileInfo(this.is_input_file).Length);
                }
                return lo_builder.ToString();
            }
        }

        internal string getScale()
        {
            return "Current Image Scaling Factor: " + this.in_scale + " pixels per byte";
        }

        /// <summary>
        /// Applies the same clamped one-step move as getImage, but to local copies. The cursor
        /// stays put, which lets a caller preview a neighbouring chunk. Returns null when the
        /// target cell is null.
        /// </summary>
        internal string getHex(DirectionalEnum ve_direction)
        {
            int ln_row = this.in_row;
            int ln_col = this.in_col;
            checked
            {
                switch (ve_direction)
                {
                    case DirectionalEnum.CENTER:
                        break;
                    case DirectionalEnum.UP:
                        if (ln_row > 0)
                        {
                            ln_row--;
                        }
                        break;
                    case DirectionalEnum.DOWN:
                        if (this.IO_TABLE.getRowCount() - 1 > ln_row)
                        {
                            ln_row++;
                        }
                        break;
                    case DirectionalEnum.LEFT:
                        if (ln_col > 0)
                        {
                            ln_col--;
                        }
                        break;
                    case DirectionalEnum.RIGHT:
                        if (this.IO_TABLE.getColumnCount(ln_row) - 1 > ln_col)
                        {
                            ln_col++;
                        }
                        break;
                    default:
                        throw new ArgumentException("Unrecognized Directional Enum: " + ve_direction);
                }
                OffsetStruct cell = this.IO_TABLE.getCell(ln_row, ln_col);
                string result = null;
                if (cell != null)
                {
                    result = Controller.getHex(this.is_input_file, this.io_size, cell);
                }
                return result;
            }
        }

        /// <summary>
        /// A synchronized static method locks on the Controller type, so calls to this method and
        /// to the static getImage run one at a time across all instances.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static string getHex(string vs_filename, Size vo_size, OffsetStruct vo_struct)
        {
            checked
            {
                if (vo_size.Height < 1 || vo_size.Height > Controller.XL_MAX_DIMENSION)
                {
                    throw new ArgumentException("Height must be between 1 and " + Controller.XL_MAX_DIMENSION);
                }
                if (vo_size.Width < 1 || vo_size.Width > Controller.XL_MAX_DIMENSION)
                {
                    throw new ArgumentException("Width must be between 1 and " + Controller.XL_MAX_DIMENSION);
                }
                if (vo_struct == null)
                {
                    throw new ArgumentException("OffsetStruct cannot be null");
                }
                if (!Controller.isFileExists(vs_filename))
                {
                    throw new ArgumentException("String filename cannot be null or an invalid file");
                }
                byte[] lab_bytes = Controller.getArrayAtOffset(vs_filename, vo_struct);
                StringBuilder lo_builder = new StringBuilder();
                StringBuilder lo_byte_builder = new StringBuilder();
                StringBuilder lo_char_builder = new StringBuilder();
                long ln_offset = vo_struct.getStart();
                int ln_line_count = 0;
                // Labels are zero-padded to the digit count of the end offset. For example, end
                // 480000 gives six digits and a label width of 16.
                int ln_digits = vo_struct.getEnd().ToString().Length;
                int totalWidth = ln_digits * 2 + 4;
                StringBuilder lo_digits_format = new StringBuilder();
                for (int i = 0; i < ln_digits; i++)
                {
                    lo_digits_format.Append("0");
                }
                // Groups seven bytes per output line. Each line shows a 1-based inclusive range
                // label, then the hex values right-aligned to 25 characters, then the characters
                // right-aligned to 20. The first line of a chunk starting at 0 is labelled "000001
                // - 000007".
                for (int i = 0; i < lab_bytes.Length; i++)
                {
                    byte b = lab_bytes[i];
                    lo_byte_builder.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
                    lo_byte_builder.Append(' ');
                    // Convert.ToChar maps each byte to the code point of the same value. Anything
                    // not a letter, digit or punctuation shows as a dot, including spaces, control
                    // codes and symbols such as '+'.
                    char c = Convert.ToChar(b);
                    if (!char.IsLetterOrDigit(c) && !char.IsPunctuation(c))
                    {
                        c = '.';
                    }
                    lo_char_builder.Append(c);
                    lo_char_builder.Append(' ');
                    ln_line_count++;
                    // The second test flushes a final line with fewer than seven bytes. An empty
                    // chunk produces an empty string.
                    if (ln_line_count >= 7 || i + 1 >= lab_bytes.Length)
                    {
                        string s_label = (ln_offset + 1L).ToString(lo_digits_format.ToString()) + " - " + (ln_offset + ln_line_count).ToString(lo_digits_format.ToString());
                        lo_builder.Append(s_label.PadRight(totalWidth, ' '));
                        ln_offset += ln_line_count;
                        lo_builder.Append(lo_byte_builder.ToString().PadLeft(25, ' '));
                        lo_byte_builder = new StringBuilder();
                        lo_builder.AppendLine(lo_char_builder.ToString().PadLeft(20, ' '));
                        lo_char_builder = new StringBuilder();
                        ln_line_count = 0;
                    }
                }
                return lo_builder.ToString();
            }
        }

        /// <summary>
        /// Validates its inputs, reads the chunk's bytes and hands them to the processor. Null
        /// processor or cell arguments raise NullReferenceException, while bad sizes or files raise
        /// ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static Image getImage(string vs_filename, AbstractImageProcessor vo_img_proc, Size vo_size, OffsetStruct vo_struct)
        {
            checked
            {
                if (vo_size.Width <= 0 || vo_size.Width > Controller.XL_MAX_DIMENSION)
                {
                    throw new ArgumentException("Width: " + vo_size.Width + " is invalid. Width must be between 1 and 65535");
                }
                if (vo_size.Height <= 0 || vo_size.Height > Controller.XL_MAX_DIMENSION)
                {
                    throw new ArgumentException("Height: " + vo_size.Height + " is invalid. Height must be between 1 and 65535");
                }
                if (!Controller.isFileExists(vs_filename))
                {
                    throw new ArgumentException("File name: " + vs_filename + " is invalid. The file path is invalid or the file does not exist.");
                }
                if (vo_img_proc == null)
                {
                    throw new NullReferenceException("Image processor cannot be null");
                }
                if (vo_struct == null)
                {
                    throw new NullReferenceException("Offset Struct cannot be null");
                }
                Image result = null;
                byte[] lab_bytes = Controller.getArrayAtOffset(vs_filename, vo_struct);
                result = vo_img_proc.getImage(lab_bytes, vo_size.Width, vo_size.Height + 1);
                return result;
            }
        }

        /// <summary>
        /// The file is opened with FileMode.Open for reading only, so a file that can only be read
        /// still counts as existing here. Any exception gives false.
        /// </summary>
        private static bool isFileExists(string vs_file_path)
        {
            bool result = false;
            if (Controller.isValidString(vs_file_path) && File.Exists(vs_file_path))
            {
                try
                {
                    using (FileStream fileStream = new FileStream(vs_file_path, FileMode.Open, FileAccess.Read))
                    {
                        result = fileStream.CanRead;
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Whitespace-only strings count as invalid, as do null and empty strings.
        /// </summary>
        private static bool isValidString(string vs_string_to_test)
        {
            bool result = true;
            if (vs_string_to_test == null)
            {
                result = false;
            }
            else
            {
                string s_trimmed = vs_string_to_test.Trim();
                if (s_trimmed.Length == 0)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Shows the message, the exception message, the Data collection and the stack trace, each
        /// on its own line. Both arguments are required.
        /// </summary>
        internal static void displayExcepton(string vs_message, Exception vo_e)
        {
            if (vo_e == null)
            {
                throw new ArgumentException("Exception cannot be null (how ironic)");
            }
            if (vs_message == null)
            {
                throw new ArgumentException("Message to display cannot be null");
            }
            StringBuilder lo_sb = new StringBuilder(vs_message);
            lo_sb.Append('\n');
            lo_sb.Append(vo_e.Message);
            lo_sb.Append('\n');
            lo_sb.Append(vo_e.Data);
            lo_sb.Append('\n');
            lo_sb.Append(vo_e.StackTrace);
            Controller.displayErrorMessage(lo_sb.ToString());
        }

        internal static void displayErrorMessage(string vs_message)
        {
            Controller.displayMessage(vs_message, "Error!", MessageBoxButtons.OK);
        }

        /// <summary>
        /// A blank message is replaced with "&lt;Missing Text&gt;" in the dialog, while the console
        /// gets the original text. The return value is the button the user pressed, which
        /// getRWFileStream uses for its overwrite question.
        /// </summary>
        internal static DialogResult displayMessage(string vs_message, string vs_title, MessageBoxButtons vo_buttons)
        {
            string s_message = (vs_message != null && vs_message.Trim().Length > 0) ? vs_message : "<Missing Text>";
            string s_title = (vs_title != null && vs_title.Trim().Length > 0) ? vs_title : "";
            Console.WriteLine(vs_message);
            return MessageBox.Show(s_message, "Binary Visualizer - " + s_title, vo_buttons);
        }

        /// <summary>
        /// True gives an open dialog that requires an existing file. False gives a save dialog that
        /// accepts new names. Returns null when the user cancels.
        /// </summary>
        internal static string getFileNameFromUser(bool vb_file_exists)
        {
            string result = null;
            FileDialog fileDialog;
            if (vb_file_exists)
            {
                fileDialog = new OpenFileDialog();
            }
            else
            {
                fileDialog = new SaveFileDialog();
            }
            fileDialog.Title = "Select File";
            fileDialog.InitialDirectory = "c:\\";
            fileDialog.CheckFileExists = vb_file_exists;
            fileDialog.CheckPathExists = true;
            fileDialog.Filter = "All files(*.*)|*.*";
            fileDialog.FilterIndex = 1;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing does not change relative paths.
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                result = fileDialog.FileName;
            }
            return result;
        }

        /// <summary>
        /// Ignores null and swallows any exception from Close. This lets callers pass the possibly
        /// null result of getROFileStream without checking it.
        /// </summary>
        private static void close(Stream vo_stream)
        {
            if (vo_stream != null)
            {
                try
                {
                    vo_stream.Close();
                }
                catch (Exception)
                {
                }
                finally
                {
                    vo_stream = null;
                }
            }
        }
    }
}
