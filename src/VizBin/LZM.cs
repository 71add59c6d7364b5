/*
 * Draws a byte buffer as a bitmap with one pixel per byte, filled row by row from the top-left,
 * and colours each pixel by the length of the phrase its byte falls in. Both public image methods
 * share one private routine. That routine seeds a dictionary with every distinct byte, then splits
 * the buffer greedily into known phrases, adding each phrase plus its next byte to the dictionary.
 * Finally it maps phrase lengths onto a red-to-blue scale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace VizBin
{
    internal class LZM : AbstractImageProcessor
    {
        private const string XS_NAME = "Entropy";

        // The name of this image processor
        public override string getName()
        {
            return XS_NAME;
        }

        public override Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height)
        {
            return createImage(vab_bytes, vn_width, vn_height, false);
        }

        public override Bitmap createOverviewImage(byte[] vab_bytes, int vn_width, int vn_height)
        {
            return createImage(vab_bytes, vn_width, vn_height, true);
        }

        private static Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height, bool vb_is_overview)
        {
            var iox_bitmap = new Bitmap(vn_width, vn_height);
            // Build the tree of bytes.
            IDictionary<String, int> iom_bytes = new Dictionary<String, int>();
            ICollection<String> ico_tokens = new LinkedList<String>();
            foreach (byte ib_byte in vab_bytes)
            {
                var ss_val = Convert.ToString(ib_byte, 16).PadLeft(2, '0');
                if (!iom_bytes.ContainsKey(ss_val)) iom_bytes[ss_val] = iom_bytes.Count + 1;
            }

            // do the LZ Part now.
            int n_max = 0;
            for (int i = 0; i < vab_bytes.Length; )
            {
                byte ib_start = vab_bytes[i];
                var ss_val = Convert.ToString(ib_start, 16).PadLeft(2, '0');
                var isb_val = ss_val;
                bool b_found = true;
                // The first unknown extension is added to the dictionary and ends the phrase
                // without consuming the next byte, which then starts the following phrase.
                // Example: 41 41 41 41 splits into 41, 4141, 41.
                while (b_found && i + 1 < vab_bytes.Length)
                {
                    var ib_next = vab_bytes[i + 1];
                    String ss_next = isb_val + Convert.ToString(ib_next, 16).PadLeft(2, '0');
                    b_found = iom_bytes.ContainsKey(ss_next);
                    if (!b_found)
                    {
                        iom_bytes[ss_next] = iom_bytes.Keys.Count;
                    }
                    else
                    {
                        isb_val = ss_next;
                        i++;
                    }
                }
                ico_tokens.Add(isb_val);
                i++;
                if (n_max < isb_val.Length) n_max = isb_val.Length;
            }

            ICollection<Color> ico_colors = new LinkedList<Color>();
            // One colour per phrase length in bytes, from pure red towards blue. Example: a
            // longest phrase of 3 bytes gives n_max 6, step 85 and colours (255,0,0), (170,0,85),
            // (85,0,170).
            var n_step = 255 / (n_max / 2);
            for (int n = 0; n < n_max / 2; n++)
            {
                ico_colors.Add(Color.FromArgb(255 - (n_step * n), 0, (n_step * n)));
            }
            // Draw the image...
            int n_x = -1;
            int n_y = 0;
            foreach (String tokenVal in ico_tokens)
            {
                // Index length/2 - 1 picks the colour for the phrase's byte count, and every byte
                // of the phrase is then drawn in that colour.
                var io_color = ico_colors.ElementAt(tokenVal.Length / 2 - 1);
                for (int i = 0; i < tokenVal.Length / 2; i++)
                {

                    // The position moves before each pixel is set, from one before the first
                    // column, so the first pixel drawn is (0,0); each wrap starts the next row at x 0.
                    if (n_x + 1 >= vn_width)
                    {
                        n_x = 0;
                        n_y += 1;
                    }
                    else n_x += 1;
                    iox_bitmap.SetPixel(n_x, n_y, io_color);
                }

            }
            return iox_bitmap;
        }
    }
}
