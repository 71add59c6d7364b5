using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using binviz.util;

namespace binviz
{

	/// <summary>
	/// Holds the chosen file, the size of each section image and the cursor (in_row, in_col) into
	/// the offset table. Every navigation, hex and search call reads from this shared state.
	/// </summary>
	internal class Controller
	{
		// Start private member variables
		private string is_input_file = null;
		private int in_row = 0;
		private int in_col = 0;
		/// <summary>
		/// Upper limit for both width and height, 65535, checked before any image or hex view is
		/// built.
		/// </summary>
		private static long XL_MAX_DIMENSION = 0xFFFF;

		/// <summary>
		/// Static, so the processors found by reflection are built once per process and shared by
		/// every Controller.
		/// </summary>
		private static IDictionary<string, AbstractImageProcessor> xo_names2procs = new Dictionary<string, AbstractImageProcessor>();

		private OffsetTable IO_TABLE = new OffsetTable();
		private Size io_size = new Size(800, 600);
		private MagicFileParser io_parser = MagicFileParser.getParser();
		// End private member variables

		internal Controller()
		{
		}

		internal void setImageSize(Size vo_image_size)
		{
			this.io_size = new Size(vo_image_size.Width, vo_image_size.Height);

			/*
			 * after setting the size, if the file has already been set and selected by the user, 
			 * we need to reset the size of the table to account for the change in the attribute values
			*/

			if (null != this.is_input_file)
			{
				this.initTable();
			}
		} // End setImageSize

		/**
         * Returns a value indicating whether the input filename has been set or not
         */
		internal bool isInputFileSet()
		{
			return (null != is_input_file);
		}

		internal bool setInputFilename(string vs_filename)
		{
			bool lb_return = false;
			if (isFileExists(vs_filename))
			{
				this.is_input_file = vs_filename;
				// A new file always opens at its first section.
				this.in_row = this.in_col = 0;
				this.initTable();
				lb_return = true;
			}
			else
			{
				Controller.displayErrorMessage("Invalid File Name Selected. Please select a valid file.");
			}
			return lb_return;
		} // end setInputFilename

		/**
		 * Sets up the file offsets for the image display
		 */
		private void initTable()
		{
			if (null == is_input_file)
			{
				throw new NullReferenceException("Filename is null");
			}

			// A section holds Width + Height bytes, not Width * Height. With the default 800 x 600
			// each section is 1400 bytes.
			long ln_chunk_size = io_size.Width + io_size.Height;
			FileInfo lo_file_info = new FileInfo(is_input_file);

			// A file shorter than one section gets a single section covering the whole file.
			if (lo_file_info.Length < ln_chunk_size)
			{
				ln_chunk_size = lo_file_info.Length;
			}

			IO_TABLE.initTable(ln_chunk_size, lo_file_info.Length);
		} // End initTable

		internal AbstractImageProcessor getImageProcessor(string vs_proc_name)
		{
			if (!Controller.isValidString(vs_proc_name))
			{
				throw new ArgumentException("Inavlid name, name is null or empty");
			}

			if (!Controller.xo_names2procs.ContainsKey(vs_proc_name))
			{
				throw new ArgumentException("Processor for name doesn't exist");
			}

			return xo_names2procs[vs_proc_name];
		} // end getImageProcessor

		internal static string[] getImageProcessorNames()
		{
			string[] ats_return = null;

			// The processor map is filled only on the first call. Later calls return the cached
			// names.
			if (Controller.xo_names2procs.Keys.Count < 1)
			{
				// This may break if there is more than one image processor defined in the same file/dll as the other image processors.
				Type lo_super_class = typeof(AbstractImageProcessor);
				Assembly lo_assembly = Assembly.GetAssembly(lo_super_class);
				// Only subclasses defined in the same assembly as AbstractImageProcessor are
				// found.
				ICollection<Type> lo_sub_classes = Controller.ListSubClassesForType(lo_assembly, lo_super_class);
				if (null != lo_sub_classes)
				{
					Type[] ao_params = new Type[0];
					foreach (Type lo_class_file in lo_sub_classes)
					{
						// Each subclass needs a public parameterless constructor. Without one
						// GetConstructor returns null and the Invoke below throws.
						ConstructorInfo lo_ctor_to_use = lo_class_file.GetConstructor(ao_params);

						AbstractImageProcessor lo_new_proc = (AbstractImageProcessor)lo_ctor_to_use.Invoke(null);

						// Dictionary.Add throws if two processors report the same name.
						xo_names2procs.Add(lo_new_proc.getName(), lo_new_proc);
					}
				}
			}
			ats_return = xo_names2procs.Keys.ToArray();
			return ats_return;
		} // end getImageProcessorNames

		private static ICollection<Type> ListSubClassesForType(Assembly asm, Type baseclassType)
		{
			if (null == asm)
			{
				throw new NullReferenceException("Assembly is null");
			}

			if(null == baseclassType)
			{
				throw new NullReferenceException("base class type is null");
			}

			ICollection<Type> lo_return = new List<Type>();

			Type[] ao_classes = asm.GetTypes();

			foreach(Type lo_class in ao_classes)
			{
				if (lo_class.IsSubclassOf(baseclassType))
				{
					//In this case we want to add this class that inherities from our target class to our list
					lo_return.Add(lo_class);
				}
			}

			return lo_return;
		} // End ListSubClassesForType

		/**
		 * Helper method to open a file stream object for a file for writing data.
		 * 
		 * @param vs_filepath the file name that you want to save.
		 */
		internal static FileStream getRWFileStream(string vs_filepath)
		{
			FileStream lo_file_stream_return = null;

			if (Controller.isValidString(vs_filepath))
			{
				bool lb_open_for_writing = false;

				if (File.Exists(vs_filepath))
				{
					// Confirm that they want to overwrite the existing file
					if (DialogResult.OK == displayMessage("File Exists. Do you wish to overwrite?",
										 "Confirm File Overwrite", MessageBoxButtons.OKCancel))
					{
						lb_open_for_writing = true;
					}
				}
				else
				{
					// File doesn't exist so we can open it for writing
					lb_open_for_writing = true;
				}

				// Finally check if we can open it for writing
				if (lb_open_for_writing)
				{
					try
					{
						// FileMode.Create truncates an existing file, so this happens only after
						// the user confirms the overwrite above.
						lo_file_stream_return = File.Open(vs_filepath, FileMode.Create, FileAccess.ReadWrite);
					} // end try
					catch (Exception e)
					{
						// On failure the user sees the error and the method returns null, so
						// callers must check for null.
						displayErrorMessage("Unable to open file for writing.\n" + e.Message);
					} // End catch
				} // End if we can open it for writing
			} //isValidString
			else
			{
				throw new ArgumentException("File path is invalid, null, or empty");
			}  // End else throw new exception

			// Return the file stream 
			return lo_file_stream_return;
		} // End getRWFileStream

		/// <summary>
		/// Throws for an empty path or a missing file. An IOException while opening is shown to the
		/// user and turns into a null return.
		/// </summary>
		internal static FileStream getROFileStream(string vs_filepath)
		{
			FileStream lo_file_stream = null;
			if (Controller.isValidString(vs_filepath))
			{
				if (File.Exists(vs_filepath))
				{
					try
					{
						lo_file_stream = File.OpenRead(vs_filepath);
					}
					catch (IOException e)
					{
						// Something happened we couldn't open the file that we should've been able to.
						// leave as null indicating error
						Controller.displayErrorMessage("Unable to read file.\n" + e.Message);
					} // End of catch
				} // end if
				else
				{
					throw new ArgumentException(String.Format("File: {0} does not exist!", vs_filepath));
				}
			}
			else
			{
				throw new ArgumentException("FilePath given is either null or empty");
			} // End else

			return lo_file_stream;
		} // end getROFileStream

		internal Image getBinaryMap(int vn_width, int vn_height, AbstractImageProcessor vo_img_proc)
		{
			if ((vn_width < 1) || (vn_width > Controller.XL_MAX_DIMENSION))
			{
				throw new ArgumentException("Width must be between 1 and 655355. Invalid width: " + vn_width);
			}

			if ((vn_height < 1) || (vn_height > Controller.XL_MAX_DIMENSION))
			{
				throw new ArgumentException("Height must be between 1 and 65535. Invalid height: " + vn_height);
			}

			if (null == vo_img_proc)
			{
				throw new NullReferenceException("Image processor cannot be null");
			}

			// The overview samples the same Width + Height number of bytes, spread evenly across
			// the whole file.
			long ln_chunk_size = vn_height + vn_width;
			FileInfo lo_file_info = new FileInfo(is_input_file);

			if (lo_file_info.Length < ln_chunk_size)
			{
				ln_chunk_size = lo_file_info.Length;
			}

			long ln_step = 1;
			// The step is the file length divided by the sample count, using integer division. For
			// a 10000 byte file and 1400 samples the step is 7, so bytes 0, 7, 14 and so on are
			// sampled.
			if ((ln_chunk_size < lo_file_info.Length) && (lo_file_info.Length > 0))
			{
				ln_step = lo_file_info.Length / ln_chunk_size;
			}

			// Init variables
			byte[] lab_bytes = new byte[ln_chunk_size];
			Image lo_image = null;
			FileStream lo_fs = Controller.getROFileStream(this.is_input_file);

			if (null != lo_fs)
			{
				long ln_start = lo_fs.Position;

				// The loop ends once enough samples are taken or the position passes the end of
				// the stream. ReadByte returns -1 at end of file, and the cast turns that into
				// 255.
				for (int ln_byte_count = 0; (ln_start <= lo_fs.Length && ln_byte_count < ln_chunk_size && lo_fs.CanRead); ln_start += ln_step)
				{
					lab_bytes[ln_byte_count] = (byte)lo_fs.ReadByte();
					ln_byte_count++;
					// Seeks straight to the next sample instead of reading the bytes in between.
					lo_fs.Position = ln_start + ln_step;
				} // End of for loop

				close(lo_fs);
			} // End of if statement
			lo_image = vo_img_proc.getOverviewImage(lab_bytes, vn_width, vn_height);
			return lo_image;
		} // end getBinaryMap

		internal Image getImage(AbstractImageProcessor vo_img_proc, DirectionalEnum ve_direction)
		{
			if (null == vo_img_proc)
			{
				throw new ArgumentException("Image Processor cannot be null");
			}

			Image lo_image = null;
			// Moving past any edge leaves the cursor where it is. The cursor keeps its new
			// position, so later hex, offset and search calls use the moved cell.
			// Up and down also stay put where that row has no cell in the current column.
			switch (ve_direction)
			{
				case DirectionalEnum.CENTER:
					break;
				case DirectionalEnum.DOWN:
					if (!((IO_TABLE.getRowCount() - 1) <= in_row) && null != IO_TABLE.getCell(in_row + 1, in_col))
					{
						in_row += 1;
					}
					break;
				case DirectionalEnum.LEFT:
					if (0 < in_col)
					{
						in_col--;
					}
					break;
				case DirectionalEnum.RIGHT:
					// A row can have its own column count, so the right bound comes from the
					// current row.
					if (!((IO_TABLE.getColumnCount(in_row) - 1) <= in_col))
					{
						in_col += 1;
					}
					break;
				case DirectionalEnum.UP:
					if (0 < in_row && null != IO_TABLE.getCell(in_row - 1, in_col))
					{
						in_row -= 1;
					}
					break;
				default:
					throw new ArgumentException("Unrecognized Directional Enum: " + ve_direction);
			} // end switch

			OffsetStruct lo_os = IO_TABLE.getCell(in_row, in_col);
			if (null != lo_os)
			{
				lo_image = Controller.getImage(is_input_file, vo_img_proc, this.io_size, lo_os);
			}

			return lo_image;
		} // end getImage

		internal string getMagicSearchResults()
		{
			OffsetStruct lo_os = IO_TABLE.getCell(in_row, in_col);
			// The section is treated as the half-open range [start, end), so its length is end
			// minus start.
			byte[] lab_bytes = new byte[lo_os.getEnd() - lo_os.getStart()];
			FileStream lo_in_stream = Controller.getROFileStream(this.is_input_file);

			if ((null != lo_in_stream) && (lo_in_stream.CanRead))
			{
				lo_in_stream.Position = lo_os.getStart();
				lo_in_stream.Read(lab_bytes, 0, lab_bytes.Length);
			}

			Controller.close(lo_in_stream);

			// Only the bytes of the current section are searched, so a signature that crosses a
			// section edge is not found.
			ICollection<searcher.SearchResult> lo_results = io_parser.parse(lab_bytes);

			StringBuilder lo_builder = new StringBuilder("Magic Search Results:\n");
			foreach (searcher.SearchResult lo_result in lo_results)
			{
				lo_builder.Append("\n" + lo_result.ToString());
			}

			return lo_builder.ToString();
		} // end getMagicSearchResults()

		internal string getOffsetDisplayString()
		{
			StringBuilder lo_builder = new StringBuilder("Bytes: ");
			OffsetStruct lo_os = IO_TABLE.getCell(in_row, in_col);
			lo_builder.Append(lo_os.getStart());
			lo_builder.Append(" to ");
			lo_builder.Append(lo_os.getEnd());
			return lo_builder.ToString();
		} // end getOffsetDisplayString

		internal string[] getHex(DirectionalEnum ve_direction)
		{
			// Works on copies of the cursor, so a hex preview of a neighbouring cell never moves
			// the current position.
			int ln_in_row = in_row;
			int ln_in_col = in_col;

			switch (ve_direction)
			{
				case DirectionalEnum.CENTER:
					break;
				case DirectionalEnum.DOWN:
					if (!((IO_TABLE.getRowCount() - 1) <= ln_in_row))
					{
						ln_in_row++;
					}
					break;
				case DirectionalEnum.LEFT:
					if (0 < ln_in_col)
					{
						ln_in_col--;
					}
					break;
				case DirectionalEnum.RIGHT:
					if (!((IO_TABLE.getColumnCount(ln_in_row) - 1) <= ln_in_col))
					{
						ln_in_col++;
					}
					break;
				case DirectionalEnum.UP:
					if (0 < ln_in_row)
					{
						ln_in_row--;
					}
					break;
				default:
					throw new ArgumentException("Unrecognized Directional Enum: " + ve_direction);
			}

			OffsetStruct lo_os = IO_TABLE.getCell(ln_in_row, ln_in_col);
			string[] as_return = null;

			if (null != lo_os)
			{
				as_return = getHex(is_input_file, this.io_size, lo_os);
			}

			return as_return;
		} // end GetHex

		/// <summary>
		/// Synchronized on a static method locks on the Controller type, so hex reads and image
		/// reads run one at a time.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private static string[] getHex(string vs_filename, Size vo_size, OffsetStruct vo_struct)
		{
			if ((Controller.XL_MAX_DIMENSION < vo_size.Height) || (vo_size.Height < 1))
			{
				throw new ArgumentException("Height must be between 1 and " + Controller.XL_MAX_DIMENSION);
			}

			if ((Controller.XL_MAX_DIMENSION < vo_size.Width) || (vo_size.Width < 1))
			{
				throw new ArgumentException("Width must be between 1 and " + Controller.XL_MAX_DIMENSION);
			}

			if (null == vo_struct)
			{
				throw new NullReferenceException("OffsetStruct cannot be null");
			}

			if (!Controller.isFileExists(vs_filename))
			{
				throw new NullReferenceException("String filename cannot be null or an invalid file");
			}

			byte[] lab_bytes = new byte[vo_struct.getEnd() - vo_struct.getStart()];

			FileStream lo_fs = Controller.getROFileStream(vs_filename);

			if ((null != lo_fs) && (lo_fs.CanRead))
			{
				lo_fs.Position = vo_struct.getStart();
				lo_fs.Read(lab_bytes, 0, lab_bytes.Length);
			}
			Controller.close(lo_fs);

			StringBuilder lo_byte_builder = new StringBuilder();
			StringBuilder lo_char_builder = new StringBuilder();

			foreach (byte lab_byte in lab_bytes)
			{
				// Each byte becomes two lowercase hex digits and a space. For example 0x0A is
				// written as "0a ".
				lo_byte_builder.Append(Convert.ToString(lab_byte, 16).PadLeft(2, '0'));
				lo_byte_builder.Append(' ');

				// Convert.ToChar maps the byte value directly to a char, so values 128 to 255 are
				// treated as Latin-1 code points.
				char lo_char = Convert.ToChar(lab_byte);

				if (!char.IsLetterOrDigit(lo_char))
				{
					lo_char = '.';
				}
				// Each character cell is written as three characters: a space, the character
				// itself, and a space.
				lo_char_builder.Append(' ');
				lo_char_builder.Append(lo_char);
				lo_char_builder.Append(' ');
			}

			// Index 0 holds the hex text and index 1 holds the character text.
			string[] as_return = new string[2];

			as_return[0] = lo_byte_builder.ToString();
			as_return[1] = lo_char_builder.ToString();

			return as_return;
		} // getHex

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private static Image getImage(string vs_filename, AbstractImageProcessor vo_img_proc, Size vo_size, OffsetStruct vo_struct)
		{
			if ((vo_size.Width <= 0) || (Controller.XL_MAX_DIMENSION < vo_size.Width))
			{
				throw new ArgumentException(String.Format("Width: {0} is invalid. Width must be between 1 and 65535", vo_size.Width));
			}

			if ((vo_size.Height <= 0) || (Controller.XL_MAX_DIMENSION < vo_size.Height))
			{
				throw new ArgumentException(String.Format("Height: {0} is invalid. Height must be between 1 and 65535", vo_size.Height));
			}

			if (!Controller.isFileExists(vs_filename))
			{
				throw new ArgumentException("File name: " + vs_filename + " is invalid. The file path is invalid or the file does not exist.");
			}

			if (null == vo_img_proc)
			{
				throw new NullReferenceException("Image processor cannot be null");
			}

			if (null == vo_struct)
			{
				throw new NullReferenceException("Offset Struct cannot be null");
			}

			Image lo_ret_image = null;
			// If the stream cannot be opened, the array stays all zeros and is still passed to the
			// processor.
			byte[] lab_bytes = new byte[vo_struct.getEnd() - vo_struct.getStart()];
			FileStream lo_fs = getROFileStream(vs_filename);

			if ((null != lo_fs) && (lo_fs.CanRead))
			{

				lo_fs.Position = vo_struct.getStart();
				lo_fs.Read(lab_bytes, 0, lab_bytes.Length);
			} // End if
			Controller.close(lo_fs);

			lo_ret_image = vo_img_proc.getImage(lab_bytes, vo_size.Width, vo_size.Height);

			return lo_ret_image;
		} // end getImage

		private static bool isFileExists(string vs_file_path)
		{
			bool lb_return = false;
			if (isValidString(vs_file_path))
			{
				lb_return = File.Exists(vs_file_path);
			}
			return lb_return;
		} // End isFileExists

		private static bool isValidString(string vs_string_to_test)
		{
			bool lb_return = true;
			if (null == vs_string_to_test)
			{
				lb_return = false;
			}
			else
			{
				string vs_test = vs_string_to_test.Trim();
				if (vs_test.Length == 0)
				{
					lb_return = false;
				}
			}
			return lb_return;
		}

		// Starts global or shared utility methods
		internal static void displayExcepton(string vs_message, Exception vo_e)
		{
			if (null == vo_e)
			{
				throw new ArgumentException("Exception cannot be null (how ironic)");
			}

			if (null == vs_message)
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
			displayErrorMessage(lo_sb.ToString());
		} // End displayExcepton

		internal static void displayErrorMessage(string vs_message)
		{
			displayMessage(vs_message, "Error!", MessageBoxButtons.OK);
		}

		/// <summary>
		/// Blank or null text is replaced before display. The raw message is still written to the
		/// console.
		/// </summary>
		internal static DialogResult displayMessage(string vs_message, string vs_title, MessageBoxButtons vo_buttons)
		{
			string vs_temp_message;
			string vs_temp_title;
			if ((null != vs_message) && (0 < vs_message.Trim().Length))
			{
				vs_temp_message = vs_message;
			}
			else
			{
				vs_temp_message = "<Missing Text>";
			}

			if ((null != vs_title) && (0 < vs_title.Trim().Length))
			{
				vs_temp_title = vs_title;
			}
			else
			{
				vs_temp_title = "";
			}
			Console.WriteLine(vs_message);
			return MessageBox.Show(vs_temp_message, "Binary Visualizer - " + vs_temp_title, vo_buttons);
		}

		internal static string getFileNameFromUser(bool vb_file_exists)
		{
			string vs_return = null;

			FileDialog lo_form;
			if (!vb_file_exists)
			{
				lo_form = new SaveFileDialog();
			}
			else
			{
				lo_form = new OpenFileDialog();
			}
			lo_form.Title = "Select File";
			// RestoreDirectory makes the dialog restore the process's current directory after it
			// closes.
			lo_form.InitialDirectory = @"c:\";
			lo_form.CheckFileExists = vb_file_exists;
			lo_form.CheckPathExists = true;
			lo_form.Filter = "All files(*.*)|*.*";
			lo_form.FilterIndex = 1;
			lo_form.RestoreDirectory = true;

			if (lo_form.ShowDialog() == DialogResult.OK)
			{
				vs_return = lo_form.FileName;
			}
			return vs_return;
		} // End getFileNameFromUser

		/// <summary>
		/// Errors while closing are ignored. Setting the parameter to null has no effect on the
		/// caller's variable.
		/// </summary>
		private static void close(Stream vo_stream)
		{
			if (null != vo_stream)
			{
				try
				{
					vo_stream.Close();
				}
				catch (Exception)
				{
					// Do nothing, we tried to close the stream but couldn't so keep going anyway
				}
				finally
				{
					vo_stream = null;
				}
			} // End of if statement
		}
	} // end class Controller

}
