using System;

namespace binviz.searcher
{
    public class SearchResult
    {

        private String is_result = null;
        private long il_offset = -1;


        /// <summary>
        /// A constructor for search result
        /// </summary>
        /// <param name="vs_result">the result string</param>
        /// <param name="vl_offset">the offset at which the result was found. (passing a negative value will throw an 
        /// argument exception.</param>
        internal SearchResult(String vs_result, long vl_offset)
        {
            // A result must have text and a non-negative offset, so every instance holds both.
            if(vs_result == null || vs_result.Length < 1)
                throw new ArgumentException("Null Result or empty string is not allowed");

            if (vl_offset < 0)
                throw new ArgumentException("Offset must be greater or equal to 0");

            il_offset = vl_offset;
            is_result = vs_result;
        }

        public override String ToString()
        {
            // Example: result " PDF document" at offset 0 gives " PDF document at: 0".
            return is_result + " at: " + il_offset;
        }

        internal String getResult()
        {
            return is_result;
        }

        internal long getOffset()
        {
            return il_offset;
        }
    }
}
