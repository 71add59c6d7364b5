/*
 * Names this search strategy and compares two byte arrays for exact equality. They are equal only
 * when the lengths match and every byte matches at the same index, and the loop stops at the first
 * difference.
 */
using System;

using binviz.searcher;

namespace binviz.searcher {
	internal class DefaultSearch : AbstractSearch {

		const String XS_NAME = "Default Search";

		public override String getName() {
			return XS_NAME;
		}

		private bool isEqual(Byte[] vab_ref_bytes, Byte[] vab_search_bytes) {
			Boolean vb_eq = vab_ref_bytes.Length == vab_search_bytes.Length;
			if (vb_eq) {
				for (Int32 i = 0; i < vab_ref_bytes.Length && vb_eq; 
				     vb_eq = vab_ref_bytes[i] == vab_search_bytes[i], i++);
			}
			return vb_eq;
		}
	}
}
