/*
 * Base for searches that find every offset where a byte pattern occurs in a buffer, overlapping
 * matches included. Each match is labelled with the caller's descriptor and its offset. getResults
 * is virtual so subclasses can replace the search, and getName is left to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace binviz.searcher
{
    internal abstract class AbstractSearch : Search
    {
        public abstract string getName();

        public virtual ICollection<SearchResult> getResults(string vs_byte_descriptor, byte[] vab_bytes_to_find, byte[] vab_to_search)
        {
            return getResult(vs_byte_descriptor, vab_bytes_to_find, vab_to_search);
        }

        private static ICollection<SearchResult> getResult(String vs_byte_descriptor, Byte[] vab_bytes_to_find, Byte[] vab_to_search)
        {
            if (vab_bytes_to_find == null)
                throw new ArgumentException("Bytes to find is null");
            if (vab_to_search == null)
                throw new ArgumentException("Bytes to search are null");
            ICollection<SearchResult> result = new LinkedList<SearchResult>();
            // An empty pattern or one longer than the buffer gives an empty collection, not an
            // error.
            if (vab_bytes_to_find.Length > 0 && vab_bytes_to_find.Length <= vab_to_search.Length)
            {
                // The last start at which the whole pattern fits: searching 10 bytes for 3 checks
                // starts 0 through 7.
                long lastCheckpoint = vab_to_search.Length - vab_bytes_to_find.Length;
                for (long i = 0; i <= lastCheckpoint; i++)
                {
                    // The window is copied and compared only when the first byte matches.
                    if (vab_bytes_to_find[0] == vab_to_search[i])
                    {
                        byte[] subArr = new byte[vab_bytes_to_find.Length];
                        for (int j = 0; j < subArr.Length; j++)
                            subArr[j] = vab_to_search[(i + j)];
                        // Copy is equal
                        if (isEqual(vab_bytes_to_find, subArr))
                            result.Add(new SearchResult(vs_byte_descriptor + " at " + i, i));
                    }
                }
            }
            return result;
        }

        private static Boolean isEqual(Byte[] vab_ref_bytes, Byte[] vab_search_bytes)
        {
            Boolean b_equal = vab_ref_bytes.Length == vab_search_bytes.Length;
            if (b_equal)
            {
                int i = 0;
                // Stops at the first byte that differs.
                while (b_equal && i < vab_ref_bytes.Length)
                {
                    b_equal = vab_ref_bytes[i] == vab_search_bytes[i];
                    i++;
                }
            }
            return b_equal;
        }
    }
}
