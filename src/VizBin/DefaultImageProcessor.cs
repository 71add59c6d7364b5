using System;
using System.Drawing;

namespace VizBin
{
    /// <summary>
    /// <c>DefaultImageProcessor</c>
    /// This is a class implementing the <c>AbstractImageProcessor</c>
    /// which is meant to help user's find various like source and/or
    /// compiled programs inside a potentially very large file.<br />
    /// 
    ///<i>Make no mistake, when it comes to finding executable code this will
    ///    not exclusively take the credit. Like other visualization techniques
    ///    in BinViz it is better at some things than others like, for example,
    ///    it is much easier to find source code in a document using this method
    ///    than it is to find compiled/assembled code. However that said it can
    ///    often be used to find compiled code and I have found some code in a Microsoft
    ///    Access database (MDB) which was demonstrable, however so hard to find I
    ///    probably wouldn't have been able to if it wasn't for exploratory visualization</i>
	/// </summary>
    /// 
    class DefaultImageProcessor : AbstractImageProcessor
    {
        /// <summary>
        /// Display name returned by getName.
        /// </summary>
        private const string XS_NAME = "ASCII Plot";
        /// <summary>
		/// <c>createImage</c>, constructs and generates a bitmap based on the data in the parameter byte array.
		/// This specific implementation uses this "system" of colors.<br />
		/// 
		/// <i>Red       - If the byte is a space or tab<br />
		///    Yellow    - If the byte is a new line or carriage return<br />
		///    Gray      - If the byte is a printable ASCII character<br />
		///    Gainsboro - Otherwise</i>
		/// </summary>
		/// <param name="vab_bytes">A byte array of raw binary data to create an image of</param>
		/// <param name="vn_width">The width of the image</param>
		/// <param name="vn_height">The height of the image</param>
		/// <returns>A generated bitmap with the parameter length / width / height</returns>
        public override Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height)
        {
			// First we are going to pass this off
			// To the createImage function which takes a flag for overview or not.
			return createImage(vab_bytes, vn_width, vn_height, false);
        }

		/// <summary>
		/// <c>createOverviewImage</c>, constructs and generates a bitmap based on the data in the parameter byte array,
		/// the difference between this and <c>createImage</c> is that this is meant to provide a quick overview as to what
		/// types of files are in the byte array. Currently there is no distinction between the two images.
		/// </summary>
		/// <param name="vab_bytes">A byte array of raw binary data to create an overview image of</param>
		/// <param name="vn_width">The width of the image</param>
		/// <param name="vn_height">The height of the image</param>
		/// <returns>A generated bitmap with the parameter length / width / height</returns>
        public override Bitmap createOverviewImage(byte[] vab_bytes, int vn_width, int vn_height)
        {
			// Same rendering path as createImage, with the overview flag set to true.
			return createImage(vab_bytes, vn_width, vn_height, true);
        }

		/// <summary>
		/// <c>createImage</c> this one is a bit larger but its doing the majority of the dirty work here.
		/// This actual experimental image processor is pretty slow when compared to plotting a JPEG because
		/// the overall quality of the picture produced depends upon testing each byte individually to see if
		/// it is a common file byte.
		/// </summary>
		/// <param name="vab_bytes">The byte array to create an image of.</param>
		/// <param name="vn_width">The desired width.</param>
		/// <param name="vn_height">The desired height.</param>
		/// <param name="vb_is_overview">True if this is an overview image</param>
		/// <returns>A bitmap representation of the byte array</returns>
        private static Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height, bool vb_is_overview)
        {
			// Validate the inputs
			if (!(vn_width <= ushort.MaxValue && vn_width >= 1))
				throw new ArgumentException("Width cannot be greater than 65534 and less than 1");

			// Both dimensions are accepted from 1 to 65535 inclusive. Anything outside throws
			// before a Bitmap is allocated.
			if (!(vn_height <= ushort.MaxValue && vn_height >= 1))
				throw new ArgumentException("Height cannot be greater than 65534 and less than 1");

			// Null or empty input is rejected before any Bitmap is allocated.
			if (vab_bytes == null || vab_bytes.Length < 1)
				throw new ArgumentException("byte array cannot be null or have a length of 0");


			// A new Bitmap starts fully transparent, so any pixel not plotted below stays
			// transparent.
			Bitmap XoResultImage = new Bitmap(vn_width, vn_height);

			// Used to keep track of where we are plottin
			int XnRowIndex = 0;
			// One before the first column, so the first byte lands on pixel (0, 0).
			int XnColumnIndex = -1;

			// Current Color.
			Color XoCurrentColor = Color.White;

			/// Look mom! A pre-computed scale factor!
			int XnScale = AbstractImageProcessor.getScalingFactor(vn_width, vn_height, vab_bytes.Length);

			// Every byte falls into exactly one class. Space (32) and tab (9) plot red, LF (10)
			// and CR (13) plot yellow, and 33 to 126 plot gray. That leaves 0 to 8, 11, 12, 14 to
			// 31 and 127 to 255 as gainsboro.
			foreach(byte XchByte in vab_bytes)
			{
				// The char literals compare as their integer codes, so no conversion of the byte
				// is needed.
				if (XchByte == ' ' || XchByte == '\t')
					XoCurrentColor = Color.Red;
				else if (XchByte == '\n' || XchByte == '\r')
					XoCurrentColor = Color.Yellow;
				else if (XchByte >= 33 && XchByte <= 126)
					XoCurrentColor = Color.Gray;
				else
					XoCurrentColor = Color.Gainsboro;


				XnScale = 1;
				// With XnScale at 1, each byte sets exactly one pixel.
				for (int XnCurrentScaleIndex = 0; XnCurrentScaleIndex < XnScale; XnCurrentScaleIndex++)
				{
					
					// Wraps to column 0 of the next row when the next column would reach the
					// width. With width 4 the columns go 0, 1, 2, 3, then 0 on the next row. checked
					// makes an overflow throw instead of going negative.
					if (checked(XnColumnIndex + 1) >= vn_width)
					{
						XnColumnIndex = 0;
						XnRowIndex = checked(XnRowIndex + 1);
					}
					else
						XnColumnIndex = checked(XnColumnIndex + 1);

					// SetPixel throws if XnRowIndex reaches vn_height, so the input must fit
					// within the image area.
					XoResultImage.SetPixel(XnColumnIndex, XnRowIndex, XoCurrentColor);
				}
			}

			// The caller owns the returned Bitmap and is responsible for disposing it.
			return XoResultImage;
        }

		public override string getName()
		{
			return XS_NAME;
		}
    }
}
