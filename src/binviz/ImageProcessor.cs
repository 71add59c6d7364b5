using System;
using System.Drawing;

namespace binviz
{
    /// <summary>
    /// An implementation's createImage must reject byte arrays whose length is not width times
    /// height.
    /// </summary>
    interface ImageProcessor
    {
        /// <summary>
        /// Returns the name of the processor for the UI
        /// </summary>
        /// <returns>the image processor name</returns>
        string getName();

        /// <summary>
        /// Creates a bitmap image from the byte array given.
        /// </summary>
        /// <returns>The image that was created. </returns>
        /// <param name="vab_bytes">The bytes to translate into an image. </param>
        /// <param name="vn_width">The width of the image to create. </param>
        /// <param name="vn_height">The height of the image to create. </param>
        /// <exception cref="System.ArgumentException"> The length of the bytes does not match height*width or width and height are invalid dimensions (less than or equal to 0) </exception>
        Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height);

        /// <summary>
        /// Creates a user friendly overview image of the entire file in one image.
        /// </summary>
        /// <returns>The overview image object</returns>
        /// <param name="vab_bytes">Vab_bytes.</param>
        /// <param name="vn_width">Width.</param>
        /// <param name="vn_height">Height.</param>
        Bitmap createOverviewImage(byte[] vab_bytes, int vn_width, int vn_height);

    }
}
