using System.Collections.Generic;

namespace VizBin.searcher
{
    /// <summary>
    /// The aim of VizBin.Searchers is to provide the logic to actually search 
    /// the data presented by the viewer. Search is an interface, default 
    /// searches have been provided in default implementations, but there is 
    /// no limitation to creating your own search implementations.
    /// </summary>
    public interface Search
    {
        /// <summary>
        /// Gets the name of the search. 
        /// </summary>
        /// <returns>the name of the search</returns>
        string getName();

        /// <summary>
        /// Searches the given array of bytes for the given query and returns a collection of search results.
        /// </summary>
        /// <param name="vs_byte_descriptor">
        /// the string that will be used to represent the index position 
        /// </param>
        /// <param name="vab_bytes_to_find">
        /// the bytes to search for
        /// </param>
        /// <param name="vab_to_search">
        /// the bytes to search
        /// </param>
        /// <returns>
        /// all the results of the search. if no results are found, the collection is returned empty!
        /// </returns>
        ICollection<SearchResult> getResults(string vs_byte_descriptor, byte[] vab_bytes_to_find, byte[] vab_to_search);
    }
}
