using System;
using System.Collections.Generic;


namespace binviz.searcher
{
    /// <summary>
    /// Implementations search one byte pattern within a block and tag each match with the given
    /// descriptor.
    /// </summary>
    public interface Search
    {
        /// <summary>
        /// Returns the name of this search algorithm
        /// </summary>
        /// <returns>The search name</returns>
        string getName();

        /// <summary>
        /// Returns all the search results for the name given.
        /// </summary>
        /// <returns>The results.</returns>
        /// <param name="vs_byte_descriptor">The intrisic meaning of the bytes being searched.</param>
        /// <param name="vab_bytes_to_find">The byte values to find</param>
        /// <param name="vab_to_search">The bytes to search</param>
        /// <exception cref="System.ArgumentNullException"> Thrown if the name is invalid or either the bytes to find or to search are null </exception>
        ICollection<SearchResult> getResults(string vs_byte_descriptor, byte[] vab_bytes_to_find, byte[] vab_to_search);
    }
}
