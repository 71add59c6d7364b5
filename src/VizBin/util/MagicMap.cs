using System;
using System.Collections.Generic;

using VizBin.searcher;

namespace VizBin.util
{
	/// <summary>
	/// <c>MagicMap</c>
	/// This class houses the logic for relating special
	/// file magic with file extensions.
	/// </summary>
	class MagicMap
	{
		/// <summary>
		/// <c>MagicCategories</c>, file categratories like images, video, office documents etc.
		/// </summary>
		public enum MagicCategories {IMAGES, PDF, OFFICE_DOCS, VIDEO, AUDIO, OTHER, ALL};


		/// <summary>
		/// Holds one list per category except ALL. ALL has no entry of its own and is built on
		/// demand.
		/// </summary>
		private IDictionary<MagicCategories, List<SearchResult>> io_backing_map = new Dictionary<MagicCategories, List<SearchResult>>();

		public MagicMap()
		{
			// Every category other than ALL gets a key here, so the indexer in getResults never
			// misses.
			foreach (MagicCategories XeCategories in Enum.GetValues(typeof(MagicCategories)))
				if (XeCategories != MagicCategories.ALL)
					io_backing_map[XeCategories] = new List<SearchResult>();
		}

		internal void setResults(MagicMap.MagicCategories ve_category, IList<VizBin.searcher.SearchResult> vo_results)
		{
			// We can't take a "null" list as a list.
			if (vo_results == null)
				throw new ArgumentException("Result list cannot be null");
		}

		internal IList<VizBin.searcher.SearchResult> getResults(MagicMap.MagicCategories ve_category)
		{
			List<VizBin.searcher.SearchResult> XoReturn = null;

			switch (ve_category)
			{
				/// This means someone is either wanting the whole list which means no confusion
				/// or us to throw an exception.
				case MagicCategories.ALL:
					// A fresh list concatenating every category in enum declaration order.
					XoReturn = new List<VizBin.searcher.SearchResult>();

					// Pack em in there!
					foreach (MagicCategories XeTempCategory in Enum.GetValues(typeof(MagicCategories)))
						if (XeTempCategory != MagicCategories.ALL)
							XoReturn.AddRange(io_backing_map[XeTempCategory]);

					break;

				default:
					// Returns a copy, so callers can change it without touching the stored list.
					XoReturn = new List<VizBin.searcher.SearchResult>(io_backing_map[ve_category]);
					break;
			}

			return XoReturn;
		}
	}
}
