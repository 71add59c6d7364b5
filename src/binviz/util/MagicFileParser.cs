/*
 * Loads signature records once, from a file named magic, when the shared instance is created, then
 * searches byte buffers for each record's test value. The constructor reads the file line by line
 * and passes each line to the string overload of parse, which fills IO_RECORDS. parse(Byte[])
 * turns each record into a byte pattern and collects SearchResult entries from the getResults
 * overloads. Those overloads find candidates by the pattern's first byte and confirm the rest byte
 * for byte.
 */
using System;
using System.IO;
using System.Collections.Generic;
using binviz.searcher;

namespace binviz.util {
	internal class MagicFileParser {

		/// <summary>
		/// Built during static initialisation, so the file is read once per process and getParser
		/// always hands back this instance.
		/// </summary>
		static MagicFileParser XO_PARSER = new MagicFileParser();

		ICollection<MagicFileRecord> IO_RECORDS = new LinkedList<MagicFileRecord>();

		MagicFileParser() {
			try {
				// The relative path is resolved against the current working directory, not the
				// executable's folder.
				using (StreamReader vo_reader = new StreamReader(".\\magic")) {
					String vs_line = null;
					while ((vs_line = vo_reader.ReadLine()) != null) {
						parse(vs_line);
					}
				}
			} catch (Exception e) {
				// A missing or unreadable file is reported rather than thrown. The parser then
				// keeps only the records read before the failure, possibly none, and later
				// searches return correspondingly fewer results.
				Controller.displayErrorMessage(e.Message + "\n" + e.Data + "\n"
				                               + e.StackTrace);
			}
		}

		internal static MagicFileParser getParser() {
			return XO_PARSER;
		}

		/// <summary>
		/// Only top-level records are loaded, and each is searched at every offset in the buffer,
		/// not at its declared offset. Record types without a case here produce no results, and
		/// neither do any-value records, which hold no test value.
		/// </summary>
		internal ICollection<SearchResult> parse(Byte[] vab_bytes) {
			if (vab_bytes == null || vab_bytes.Length < 1) 
				throw new ArgumentException("Byte array cannot be null or empty");
			ICollection<SearchResult> vo_results = new LinkedList<SearchResult>();

			Int32 vn_count = 0;
			foreach (MagicFileRecord vo_rec in IO_RECORDS) {
				vn_count++;
				Console.WriteLine("Processing Record: " + vn_count + " of " + 
				                  IO_RECORDS.Count + " <--> " + vo_rec);
				if (vo_rec.ComparitorType == MagicFileRecord.CompareType.ANY) continue;
				switch (vo_rec.Type) {
				case MagicFileRecord.RecordType.BESHORT:
				case MagicFileRecord.RecordType.BELONG:
				case MagicFileRecord.RecordType.BEDATE:
					break;
				case MagicFileRecord.RecordType.BYTE:
				case MagicFileRecord.RecordType.UBYTE:
					addAll(vo_results, getResults(vo_rec.SearchByte,
					                             vo_rec.Message, vab_bytes));
					break;
				case MagicFileRecord.RecordType.DATE:
				case MagicFileRecord.RecordType.LEDATE:
					// ToBinary yields a long, so the pattern is 8 bytes in the machine's byte
					// order.
					var vab_serialized = BitConverter.GetBytes(vo_rec.SearchDate.ToBinary());
					addAll(vo_results, getResults(vab_serialized, vo_rec.Message, vab_bytes));
					break;
				case MagicFileRecord.RecordType.LDATE:
				case MagicFileRecord.RecordType.LELDATE:
					vab_serialized = BitConverter.GetBytes(vo_rec.SearchDate.ToBinary());
					addAll(vo_results, getResults(vab_serialized, vo_rec.Message, vab_bytes));
					break;
				case MagicFileRecord.RecordType.LONG:
				case MagicFileRecord.RecordType.LELONG:
					// The pattern length is the size of the property's type as produced by
					// BitConverter.GetBytes, in machine byte order.
					vab_serialized = BitConverter.GetBytes(vo_rec.SearchLong);
					addAll(vo_results, getResults(vab_serialized, vo_rec.Message, vab_bytes));
					break;
				case MagicFileRecord.RecordType.SHORT:
				case MagicFileRecord.RecordType.LESHORT:
					vab_serialized = BitConverter.GetBytes(vo_rec.SearchShort);
					addAll(vo_results, getResults(vab_serialized, vo_rec.Message, vab_bytes));
					break;
				case MagicFileRecord.RecordType.REGEX:
				case MagicFileRecord.RecordType.SEARCH:
					break;
				case MagicFileRecord.RecordType.STRING:
				case MagicFileRecord.RecordType.USTRING:
					// Each character becomes one byte, and Convert.ToByte throws OverflowException
					// for any character above U+00FF. An empty search string gives an empty
					// pattern, which getResults rejects with ArgumentException.
					var vac_chars = vo_rec.SearchString.ToCharArray();
					var vab_str = new Byte[vac_chars.Length];
					for (Int32 i = 0; i < vac_chars.Length; i++)
						vab_str[i] = Convert.ToByte(vac_chars[i]);
					addAll(vo_results, getResults(vab_str, vo_rec.Message, vab_bytes));
					break;
				case MagicFileRecord.RecordType.UBESHORT:
				case MagicFileRecord.RecordType.UBELONG:
					break;
				case MagicFileRecord.RecordType.ULONG:
				case MagicFileRecord.RecordType.ULELONG:
					vab_serialized = BitConverter.GetBytes(vo_rec.SearchULong);
					addAll(vo_results, getResults(vab_serialized, vo_rec.Message, vab_bytes));
					break;
				case MagicFileRecord.RecordType.USHORT:
				case MagicFileRecord.RecordType.ULESHORT:
					vab_serialized = BitConverter.GetBytes(vo_rec.SearchUShort);
					addAll(vo_results, getResults(vab_serialized, vo_rec.Message, vab_bytes));
					break;
				}
			}
			return vo_results;
		}

		/// <summary>
		/// ICollection has no range add, so results are appended one at a time in source order.
		/// </summary>
		void addAll(ICollection<SearchResult> vo_target, ICollection<SearchResult> vo_source) {
			foreach (SearchResult vo_result in vo_source)
				vo_target.Add(vo_result);
		}

		/// <summary>
		/// Single-byte records: every position holding the byte becomes a SearchResult carrying the
		/// record's message.
		/// </summary>
		ICollection<SearchResult> getResults(Byte vb_byte, String vs_message,
		 		Byte[] vab_bytes) {
			if (vab_bytes == null || vab_bytes.Length < 1) 
				throw new ArgumentException("Byte array cannot be null or empty");
			if (vs_message == null)
				throw new ArgumentException("Message cannot be null");
			ICollection<Int32> vo_results = getResults(vb_byte, vab_bytes);
			ICollection<SearchResult> vas_search_results = new LinkedList<SearchResult>();
			foreach(Int32 vn_pos in vo_results) {
				vas_search_results.Add(new SearchResult(vs_message, vn_pos));
			}
			return vas_search_results;
		}

		ICollection<Int32> getResults(Byte vb_byte, Byte[] vab_bytes) {
			ICollection<Int32> vo_results = new LinkedList<Int32>();
			if (vab_bytes == null || vab_bytes.Length < 1) 
				throw new ArgumentException("Byte array cannot be null or empty");

			// Starting at -1 makes the first IndexOf begin at index 0, and each later search
			// resumes one past the last hit. Example: byte 41 in {41,00,41} gives 0 and 2, then
			// the search from index 3 (equal to Length) returns -1 and ends the loop.
			var vn_pos_result = -1;
				do {
					vn_pos_result = Array.IndexOf(vab_bytes, vb_byte, vn_pos_result + 1);
					if (vn_pos_result > -1)
						vo_results.Add(vn_pos_result);
				} while (vn_pos_result > -1 && vn_pos_result < vab_bytes.Length);
			return vo_results;
		}

		ICollection<SearchResult> getResults(Byte[] vab_bytes_to_find, String vs_message, 
		                                          Byte[] vab_bytes_to_search) {
			if (vab_bytes_to_find == null || vab_bytes_to_find.Length < 1) 
				throw new ArgumentException("Bytes to find cannot be null or empty");
			if (vab_bytes_to_search == null || vab_bytes_to_search.Length < 1) 
				throw new ArgumentException("Bytes to search cannot be null or empty");
			// Candidates are every occurrence of the pattern's first byte, and a candidate is kept
			// only if the whole pattern fits and matches. Example: pattern {7F,45} in {7F,7F,45}
			// gives candidates 0 and 1; 0 fails at the second byte, 1 matches.
			var vb_byte = vab_bytes_to_find[0];
			var vo_results = getResults(vb_byte, vab_bytes_to_search);
			var vo_search_results = new LinkedList<SearchResult>();
			foreach(int vn_start in vo_results) {
				// Rejecting candidates too close to the end keeps vn_start + i inside the searched
				// array.
				var vb_found = (vn_start + vab_bytes_to_find.Length) <= vab_bytes_to_search.Length;
				for (Int32 i = 0; i < vab_bytes_to_find.Length && vb_found; 
				     i++) {
					vb_found = vb_found && vab_bytes_to_find[i] 
					== vab_bytes_to_search[vn_start + i];
				}
				if (vb_found)
					vo_search_results.AddLast(new SearchResult(vs_message, vn_start));
			}
			return vo_search_results;
		}

		void parse(String vs_line) {
			if (vs_line == null) 
				throw new ArgumentException("Parsed Line is null and shouldn't be! " +
				                            "Error parsing Magic File");
			// Only a # in the very first column marks a comment, so "  #x" is not skipped; blank
			// and whitespace-only lines are skipped.
			Boolean vb_skip_line = vs_line.StartsWith("#") || vs_line.Trim().Length <= 0;
			if (!vb_skip_line) {
				MagicFileRecord vo_record = null;
				if (!vs_line.StartsWith(">") && !vs_line.StartsWith("&")) {
					vo_record = MagicFileRecord.createRecord(vs_line);
					// A null from createRecord drops the line without any error.
					if (vo_record != null)
						IO_RECORDS.Add(vo_record);
				}
			}
		}
	}
}
