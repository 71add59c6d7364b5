/*
 * Renders a byte array as a bitmap, one colour per byte class, filling pixels left to right and
 * wrapping to the next row at the given width. Both public entry points call the private worker
 * and differ only in a flag: the overview paints each byte as eight identical pixels in a row.
 * After drawing, the bitmap is cut down to the rows actually used.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace binviz
{
    class DefaultImageProcessor : AbstractImageProcessor
    {
        //Constants
        private const String XS_NAME = "Default Image Processor";

        public override Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height)
        {
            return createImage(vab_bytes,vn_width,vn_height,false);
        }

        public override Bitmap createOverviewImage(byte[] vab_bytes, int vn_width, int vn_height) 
        {
            return createImage(vab_bytes,vn_width,vn_height,true);
        }
        
        /// <summary>
        /// Width and height must lie in 1..65535 and the bytes must be non-null and non-empty, or
        /// ArgumentException is thrown; the rows must also hold every pixel drawn, that is Length
        /// pixels, or eight times that in overview mode.
        /// </summary>
        private Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height, bool vb_is_overview)
        {
            Bitmap xo_image = null;

            if (vn_width > ushort.MaxValue || vn_width < 1)
                throw new ArgumentException("Width cannot be greater than " + (ushort.MaxValue - 1) + " and less than 1");

            if (vn_height > ushort.MaxValue || vn_height < 1)
                throw new ArgumentException("Height cannot be greater than " + (ushort.MaxValue - 1) + " and less than 1");
              
            if(vab_bytes == null || vab_bytes.Length < 1)
                throw new ArgumentException("byte array cannot be null or have a length of 0");

            xo_image = new Bitmap(vn_width, vn_height);
                // n_x starts one before the first column, so the first pixel set is (0, 0).
                int n_x = -1, n_y = 0;

                Color x_color = Color.White;

                foreach (byte b in vab_bytes)
                {
                    // Only ASCII codes are classed: space is red, letters A-Z and a-z grey, CR and
                    // LF yellow, and every other byte value, digits included, Gainsboro.
                    if (b == ' ')
                        x_color = Color.Red;
                    else if ((b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z'))
                        x_color = Color.Gray;
                    else if (b == '\n' || b == '\r')
                        x_color = Color.Yellow;
                    else
                        x_color = Color.Gainsboro;

                    if (!vb_is_overview)
                    {
                        // The column advances before the pixel is set, from one before the first
                        // column, so the first byte lands at x = 0.
                        if ((n_x + 1) >= vn_width)
                        {
                            n_x = 0;
                            n_y++;
                        }
                        else
                        {
                            n_x++;
                        }

                        xo_image.SetPixel(n_x, n_y, x_color);
                    }
                    else
                    {
                        // The wrap-and-set step runs eight times per byte, so with width 16 two
                        // bytes fill one row.
                        for (int n_counter = 7; n_counter >= 0; n_counter--)
                        {
                            if ((n_x + 1) >= vn_width)
                            {
                                n_x = 0;
                                n_y++;
                            }
                            else
                                n_x++;

                            xo_image.SetPixel(n_x, n_y, x_color);
                        }

                    }


                }

            //Adjust the size of the file. (just in case it's smaller than vn_height.)
            // The full-size bitmap is released once the crop is cloned from it.
            if (n_y + 1 < vn_height)
                using (Bitmap xo_full = xo_image)
                    xo_image = xo_image.Clone(new Rectangle(0, 0, vn_width, n_y + 1), xo_image.PixelFormat);
            // Trace: width 4 and ten bytes in normal mode fill rows 0 and 1 and two pixels of row
            // 2, so n_y ends at 2 and a taller bitmap is cut to 3 rows; the unset end of the last
            // row keeps the bitmap's initial value.
            return xo_image;
        }


        public override String getName()
        {
            return XS_NAME;
        }
    }
}
