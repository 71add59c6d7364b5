/*
 * Validates the byte buffer and target size before handing them to subclass rendering. getImage
 * and getOverviewImage each reject a null or empty array, or a width or height below 1, with
 * ArgumentException. They then delegate to the matching abstract create method.
 */
using System;
using System.Drawing;

namespace binviz {
	internal abstract class AbstractImageProcessor : ImageProcessor {

		public abstract String getName();

		public abstract Bitmap createImage(Byte[] vab_bytes, Int32 vn_width, Int32 vn_height);

		public abstract Bitmap createOverviewImage(Byte[] vab_bytes, Int32 vn_width, 
			Int32 vn_height);

		/// <summary>
		/// The checks run in the order null, empty, width, height, so only the first failure is
		/// reported. Create methods reached through here can assume a non-empty array and positive
		/// sizes.
		/// </summary>
		internal Bitmap getImage(Byte[] vab_bytes, Int32 vn_width, Int32 vn_height) {
			if (vab_bytes == null) 
				throw new ArgumentException("Byte array is null");
			if (vab_bytes.Length < 1) 
				throw new ArgumentException("Byte array is empty");
			if (vn_width < 1) 
				throw new ArgumentException("Width dimension is less than 1");
			if (vn_height < 1) 
				throw new ArgumentException("Height dimension is less than 1");
			return createImage(vab_bytes, vn_width, vn_height);
		}

		/// <summary>
		/// Applies the same guards as getImage, then delegates to createOverviewImage instead.
		/// </summary>
		internal Bitmap getOverviewImage(Byte[] vab_bytes, Int32 vn_width, Int32 vn_height) {
			if (vab_bytes == null) 
				throw new ArgumentException("Byte array is null");
			if (vab_bytes.Length < 1) 
				throw new ArgumentException("Byte array is empty");
			if (vn_width < 1) 
				throw new ArgumentException("Width dimension is less than 1");
			if (vn_height < 1) 
				throw new ArgumentException("Height dimension is less than 1");
			return createOverviewImage(vab_bytes, vn_width, vn_height);
		}
	}
}
