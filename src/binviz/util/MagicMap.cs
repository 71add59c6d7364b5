/*
 * Holds search results grouped by category, one list per category, with ALL standing for the union
 * of the others rather than a list of its own. The constructor creates an empty list for each real
 * category, and getResults returns either a copy of one list or a new list joining all of them.
 */
using System;
using System.Collections.Generic;
using binviz.searcher;

namespace binviz.util
{
    /// <summary>
    /// A Magic Map is a mapping of magicfilerecords to their priorities as well as a list of results for each
    /// of them.
    /// </summary>
    class MagicMap
    {
        public enum MagicCategories { IMAGES, PDF,OFFICE_DOCS,VIDEO,AUDIO,OTHER,ALL };

        private IDictionary<MagicCategories, List<SearchResult>> io_backing_map = new Dictionary<MagicCategories, List<SearchResult>>();

        public MagicMap()
        {
            foreach (MagicCategories e_enum in Enum.GetValues(typeof(MagicCategories)))
            {
                if(e_enum != MagicCategories.ALL)
                    io_backing_map[e_enum] = new List<SearchResult>();
            }
        }

        internal void setResults(MagicCategories ve_category, IList<SearchResult> vo_results)
        {
            if (vo_results == null) throw new ArgumentException("Result list cannot be null");

            if (ve_category != MagicCategories.ALL)
            {
            }
        }


        /// <summary>
        /// For ALL the lists are appended in enum order, IMAGES first and OTHER last; a single
        /// category's list is copied, so a caller that changes the returned list leaves the map
        /// unchanged.
        /// </summary>
        internal IList<SearchResult> getResults(MagicCategories ve_category)
        {
            List<SearchResult> xo_results = null;
            switch (ve_category)
            {
                case MagicCategories.ALL:
                    xo_results = new List<SearchResult>();
                    foreach (MagicCategories e_mode in Enum.GetValues(typeof(MagicCategories)))
                    {
                        if (e_mode != MagicCategories.ALL)
                            xo_results.AddRange(io_backing_map[e_mode]);
                    }
                    break;

                default:
                    xo_results = new List<SearchResult>(io_backing_map[ve_category]); //full copy to avoid modification
                    break;
            }

            return xo_results;
        }

    }



}
