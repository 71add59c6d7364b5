using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VizBin
{
    /// <summary>
    /// An image processor turns raw bytes into a chunk image or a whole-file overview. Each name
    /// must be unique, since names key the processor lookup.
    /// </summary>
    internal interface ImageProcessor
    {
        /// <summary>
        /// Gets the name of the image processor
        /// </summary>
        /// <returns>
        /// the name of the image processor
        /// </returns>
        String getName();

        /// <summary>
        /// Creates the main representation of the byte array
        /// </summary>
        /// <param name="vab_bytes">
        /// the byte representation to create an image of
        /// </param>
        /// <param name="vn_width">
        /// the width of the image to create
        /// </param>
        /// <param name="vn_height">
        /// the height of the image to create
        /// </param>
        /// <returns>
        /// a Bitmap (a type of image) representing the byte array
        /// </returns>
        Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height);

        /// <summary>
        /// Creates the entire overview of the image
        /// </summary>
        /// <param name="vab_bytes">
        /// the byte representation to display
        /// </param>
        /// <param name="vn_width">
        /// the display width of the overview image
        /// </param>
        /// <param name="vn_height">
        /// the display height of the overview image
        /// </param>
        /// <returns>
        /// a Bitmap (a type of image) representing the byte array
        /// </returns>
        Bitmap createOverviewImage(byte[] vab_bytes, int vn_width, int vn_height);
    }
}
