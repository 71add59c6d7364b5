/*
 * Supplies the search option's display name and a private helper that reports two byte arrays
 * equal only when their lengths match and each byte matches in order, stopping at the first
 * difference.
 */
using System;

namespace VizBin.searcher
{
    class DefaultSearch : AbstractSearch
    {
        private const String XS_NAME = "Default Search";
        public override String getName()
        {
            return XS_NAME;
        }
        private bool isEqual(byte[] vab_ref_bytes, byte[] vab_search_bytes)
        {
            var b_equal = vab_ref_bytes.Length == vab_search_bytes.Length;
            if (b_equal)
            {
                for (int i = 0; i < vab_ref_bytes.Length && b_equal; i++)
                {
                    b_equal = vab_ref_bytes[i] == vab_search_bytes[i];
                }

            }
            return b_equal;
        }

    }
}
