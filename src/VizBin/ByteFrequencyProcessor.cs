using System;
using System.Drawing;
using System.Collections.Generic;

namespace VizBin
{
	/// <summary>
	/// <c>ByteFrequencyProcessor</c>, this <c>AbstractImageProcessor</c> is great for viewing continuous streams of binary data.
	/// In my opinion this is by far the best display provided by BinViz.
	/// </summary>
	class ByteFrequencyProcessor : AbstractImageProcessor
	{
		/// <summary>
		/// Display name returned by getName.
		/// </summary>
		private const string XS_NAME = "Byte Frequency";

		/// <summary>
		/// <c>createImage</c>, constructs and generates a bitmap based on the data in the parameter byte array.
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
		/// <c>createOverviewImage</c>
		/// </summary>
		public override Bitmap createOverviewImage(byte[] vab_bytes, int vn_width, int vn_height)
		{
			// Same rendering path as createImage, with the overview flag set to true.
			return createImage(vab_bytes, vn_width, vn_height, true);
		}

		/// <summary>
		/// <c>createImage</c> this one is a bit larger but its doing the majority of the dirty work here.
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

			// Empty input is rejected, so the counting loop below always sees at least one byte.
			if (vab_bytes == null || vab_bytes.Length < 1)
				throw new ArgumentException("byte array cannot be null or have a length of 0");


			// A new Bitmap starts fully transparent, so any pixel not plotted below stays
			// transparent.
			Bitmap XoResultImage = new Bitmap(vn_width, vn_height);

			// Used to keep track of where we are plottin
			int XnRowIndex = 0;
			// One before the first column, so the first byte lands on pixel (0, 0).
			int XnColumnIndex = -1;

			/// Look mom! A pre-computed scale factor!
			int XnScale = AbstractImageProcessor.getScalingFactor(vn_width, vn_height, vab_bytes.Length);

			// First we need to find out how many different bytes
			// We are dealing with (well how many times the larget
			// byte occurred) and then scale our output accordingly
			IDictionary<byte, int> XoCounts = new Dictionary<byte, int>();
			// Ends as the highest count of any single byte value. It starts at 1 because a value
			// seen only once never reaches the increment branch. Example: bytes 41 41 42 give
			// counts {41:2, 42:1} and a maximum of 2.
			int XnMaxCount = 1;
			foreach (byte XchCurrentByte in vab_bytes)
			{
				if (XoCounts.ContainsKey(XchCurrentByte))
				{
					int TempCount = XoCounts[XchCurrentByte];
					TempCount++;
					// The running maximum is kept during counting, so no second pass over the
					// dictionary is needed.
					if (TempCount > XnMaxCount)
						XnMaxCount = TempCount;
					XoCounts[XchCurrentByte] = TempCount;
				}
				else
				{
					// A value's first sighting starts its count at 1.
					XoCounts.Add(XchCurrentByte, 1);
				}
			}

			// This is to make it easier to plot
			// and in some instances obtain a color
			IDictionary<int, Color> XoColorMap = new Dictionary<int, Color>(XnMaxCount);


			// We need to increase the intensity of the red
			// green and blue values in their respective
			// significance levels in order to represent
			// more data


			// R: Has the most significance [1, 255]
			// G: Has the second most  significance [0, 255]
			// B: Has the least significance [0, 255]
			// Red, green and blue form a base-256 counter with blue as the lowest digit. Count 1
			// gives (0,0,1), count 255 gives (0,0,255) and count 256 gives (0,1,0). Once all three
			// reach 255, every higher count stays white.
			int XnRed = 0, XnGreen = 0, XnBlue = 0;


			// Keys run from 1 to the maximum count. Every count that occurs therefore has a
			// colour, and the lookup in the plotting loop never misses.
			for (int XnI = 1; XnI <= XnMaxCount; XnI++)
			{
				// We are basically stepping the color by one for each count,
				// but we need to check for overflow and roll over the R, G, or B
				// As necessary

				if (XnBlue < 255)
				{
					XnBlue += 1;
				}
				else
				{
					if (XnGreen < 255)
					{
						XnBlue = 0;
						XnGreen += 1;
					}
					else
					{
						if (XnRed < 255)
						{
							XnBlue = 0;
							XnGreen = 0;
							XnRed += 1;
						}
					}
				}

				// Each XnI is added exactly once, so Add never meets a duplicate key.
				XoColorMap.Add(XnI, Color.FromArgb(XnRed, XnGreen, XnBlue));
			}

			// Let the actual plotting commence!
			foreach (byte XchCurrentByte in vab_bytes)
			{
				// Every byte in vab_bytes was counted above, so this indexer always finds its key.
				int XnCount = XoCounts[XchCurrentByte];
				// Rare byte values plot near black, and more frequent ones climb through blue,
				// then green, then red.
				Color XoCurrentColor = XoColorMap[XnCount];
				XnScale = 1;
				// With XnScale at 1, each byte sets exactly one pixel.
				for (int XnSetPixels = 0; XnSetPixels < XnScale; XnSetPixels++)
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
