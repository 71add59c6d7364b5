using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VizBin.searcher {
	/// <summary>
	/// This is an Abstract class used to house common framework and helper methods across all the search algorithms.
	/// </summary>
	internal abstract class AbstractSearch : Search
	{
        /// <summary>
        /// Each search defines its own name.
        /// </summary>
        /// <returns>The search name - the naming is based on the search values used, and therefore not defined here.</returns>
        public abstract String getName();

		/// <summary>
		/// Generic search method takes the bytes and earches for them in the specified byte array. This simple implementation
		/// is O(n^2). Subclasses need only implement their logic to provide the byte array is the search string.
		/// Note for puritanical people who would get hung up on the fact that search() is also an O(n^2) method don't look at it.
		/// Look directly above at this comment - call me lazy... but efficient.
		/// </summary>
		/// <returns>
		/// ICollection<SearchResult> is returned, unless an exception is thrown, Exceptions are thrown when arguments
		/// are null. The ICollection is an empty structure if not bytes are found.
		/// </returns>
		public virtual System.Collections.Generic.ICollection<SearchResult> getResults(String vs_byte_descriptor,
                byte[] vab_bytes_to_find, byte[] vab_to_search) {
            return getResult(vs_byte_descriptor, vab_bytes_to_find, vab_to_search);
        }

        /// <summary>
        /// Proper way to run a search - pass in the bytes to find. It's worth noting zeros and empty bytes can return 
        /// A LOT of results.
        /// </summary>
        private static ICollection<SearchResult> getResult(String vs_byte_descriptor, byte[] vab_bytes_to_find, byte[] vab_to_search) {
            // Both null checks run before anything else, so a null argument always throws instead
            // of returning an empty collection.
            if (vab_bytes_to_find == null) {
                throw new ArgumentException("Bytes to find is null");
            }
            if (vab_to_search == null) {
                throw new ArgumentException("Bytes to search are null");
            }
            ICollection<SearchResult> loc_hit_collection = new LinkedList<SearchResult>();
            // An empty pattern or one longer than the buffer skips the scan and yields an empty
            // collection.
            if (vab_bytes_to_find.Length > 0 && vab_bytes_to_find.Length <= vab_to_search.Length) {
                // Last start position where the whole pattern still fits, so the copy below never
                // reads past the buffer; a 3-byte pattern in 10 bytes gives a maximum of 7.
                long ll_max = vab_to_search.Length - vab_bytes_to_find.Length;
                for (long ll_source_byte = 0; ll_source_byte <= ll_max; ll_source_byte++) {
                    // Checking the first byte first means the window is only copied where a match
                    // is possible.
                    if (vab_bytes_to_find[0] == vab_to_search[ll_source_byte]) {
                        byte[] ab_tmp = new byte[vab_bytes_to_find.Length];
                        for (int ln_inner = 0; ln_inner < ab_tmp.Length; ln_inner++) {
                            ab_tmp[ln_inner] = vab_to_search[ll_source_byte + ln_inner];
                        }
                        if (isEqual(vab_bytes_to_find, ab_tmp)) {
                            // Every matching start is recorded, overlaps included, so "AA" in
                            // "AAA" hits at 0 and 1; hits come out in ascending offset order.
                            loc_hit_collection.Add(new SearchResult(vs_byte_descriptor, ll_source_byte));
                        }
                    }
                }
            }
            return loc_hit_collection;
        }

        /// <summary>
        /// This isEqual is to avoid the highly destructive strategy described here http://msdn.microsoft.com/en-us/library/bb348051.aspx
        /// Small local method for showing that bytes are equal: both arrays must have the same length and every
        /// byte must match the one at the same position in the other array.
        /// </summary>
        private static bool isEqual(byte[] vab_ref_bytes, byte[] vab_search_bytes) {
            // Arrays of different length are never equal; the loop stops at the first byte that
            // differs.
            bool b_equal = vab_ref_bytes.Length == vab_search_bytes.Length;
            if (b_equal) {
                int ln_cnt = 0;
                while (b_equal && ln_cnt < vab_ref_bytes.Length) {
                    b_equal = vab_ref_bytes[ln_cnt] == vab_search_bytes[ln_cnt];
                    ln_cnt++;
                }
            }
            return b_equal;
        }
	}
}
