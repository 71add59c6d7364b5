using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace binviz {
	internal class LZM : AbstractImageProcessor {

		const String XS_NAME = "Entropy";

		public override String getName() {
			return XS_NAME;
		}

		public override Bitmap createImage(Byte[] vab_bytes, Int32 vn_width, Int32 vn_height) {
			return createImage(vab_bytes, vn_width, vn_height, false);
		}

		public override Bitmap createOverviewImage(Byte[] vab_bytes, Int32 vn_width, 
				Int32 vn_height) {
			return createImage(vab_bytes, vn_width, vn_height, true);
		}

	

private Bitmap createImage(byte[] bytes, int width, int height, bool vb_is_overview)
{
    Bitmap vo_bmp = new Bitmap(width, height);
    // Maps each pattern, written as concatenated two-digit lowercase hex, to a code. It is seeded
    // with every distinct single byte; for example 0x0A becomes "0a".
    Dictionary<string, int> index = new Dictionary<string, int>();
    ICollection<int> compressed = new LinkedList<int>();

    for (int i = 0; i < bytes.Length; i++)
    {
        byte vb_byte = bytes[i];
        string vs_str = Convert.ToString(vb_byte, 16).PadLeft(2, '0');
        if (!index.ContainsKey(vs_str))
        {
            index[vs_str] = index.Count + 1;
        }
    }

    int pos = 0;
    int n_longest = 0;
    while (pos < bytes.Length)
    {
        byte vb_byte = bytes[pos];
        string vs_str = Convert.ToString(vb_byte, 16).PadLeft(2, '0');
        bool contains = true;
        // Grows the current pattern one byte at a time while the longer string is already known.
        // The first unknown extension is added to the index and the known prefix is emitted.
        while (contains)
        {
            if ((pos + 1) >= bytes.Length) break;
            byte vb_next = bytes[pos + 1];
            string vs_next = vs_str + Convert.ToString(vb_next, 16).PadLeft(2, '0');
            contains = index.ContainsKey(vs_next);
            if (!contains)
            {
                // The seeds start at 1, so the next free code is one more than the count.
                index[vs_next] = index.Keys.Count + 1;
            }
            else
            {
                vs_str = vs_next;
                pos++;
            }
        }

        compressed.Add(index[vs_str]);
        pos++;

        if (n_longest < vs_str.Length) n_longest = vs_str.Length;
    }

    ICollection<Color> colors = new LinkedList<Color>();
    // n_longest is at least 2 whenever the input has two or more bytes, so the division is safe.
    // For example, a longest pattern of 5 gives a step of 51 and colours from red (255,0,0) to
    // (51,0,204).
    int n_step = 255 / n_longest;
    for (int i = 0; i < n_longest; ++i)
    {
        colors.Add(Color.FromArgb(255 - n_step * i, 0, n_step * i));
    }

    // One before the first column, so the first code lands in column 0.
    int x_pixels = -1;
    int y_pixels = 0;
    foreach (int pattern in compressed)
    {
        var item = index.GetEnumerator();
        Color vo_color = Color.Green;
        while (item.MoveNext())
        {
            if (item.Current.Value == pattern)
            {
                vo_color = colors.ElementAt(item.Current.Key.Length - 1);
                break;
            }
        }
        // Each code becomes one column; on wrap the row advances by 4 and every code paints a
        // 4-pixel-tall stripe, so rows never overlap. SetPixel therefore needs height to be at
        // least the final y_pixels plus 4.
        if (x_pixels + 1 >= width)
        {
            x_pixels = 0;
            y_pixels += 4;
        }
        else
        {
            x_pixels++;
        }
        for (int i = y_pixels; i < y_pixels + 4; i++)
        {
            vo_bmp.SetPixel(x_pixels, i, vo_color);
        }
    }

    // Crops the bitmap to the rows actually used, 4 pixels for each row of codes, and releases
    // the full-size one. Clamping to 1 keeps the Bitmap width positive.
    if (y_pixels < height)
    {
        Bitmap vo_full = vo_bmp;
        y_pixels += 4;
        if (y_pixels == 4 && x_pixels < width)
        {
            x_pixels = x_pixels < 1 ? 1 : x_pixels + 1;
            vo_bmp = vo_bmp.Clone(new Rectangle(0, 0, x_pixels, y_pixels), vo_bmp.PixelFormat);
        }
        else
        {
            vo_bmp = vo_bmp.Clone(new Rectangle(0, 0, width, y_pixels), vo_bmp.PixelFormat);
        }
        vo_full.Dispose();
    }

    return vo_bmp;
}

	}
}
