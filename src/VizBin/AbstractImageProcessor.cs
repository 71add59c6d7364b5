/*
 * Base for image processors that turn a byte array into a Bitmap. Subclasses supply the name and
 * the two drawing methods. Callers use getImage and getOverviewImage, which check the arguments
 * before handing them on. getScalingFactor works out how many pixels each byte gets for a given
 * image size.
 */
using System.Drawing;
namespace VizBin {
  abstract class AbstractImageProcessor : ImageProcessor {
    public abstract string getName();

    //Abstract.
    public abstract Bitmap createImage(byte[] vab_bytes, int vn_width, int vn_height);

    //Abstract.
    public abstract Bitmap createOverviewImage(byte[] vab_bytes, int vn_width, int vn_height);

    /// <summary>
    /// Throws ArgumentException for a null or empty array, or for a width or height below 1, before
    /// calling createImage. Implementations can therefore count on at least one byte and a 1x1
    /// image.
    /// </summary>
    internal Bitmap getImage(byte[] vab_bytes, int vn_width, int vn_height) {
      if (vab_bytes == null) throw new System.ArgumentException("Byte array is null");
      if (vab_bytes.Length < 1) throw new System.ArgumentException("Byte array is empty");
      if (vn_width < 1) throw new System.ArgumentException("Width dimension is less than 1");
      if (vn_height < 1) throw new System.ArgumentException("Height dimension is less than 1");
      return createImage(vab_bytes, vn_width, vn_height);
    }


    /// <summary>
    /// Runs the same four checks as getImage, then hands off to createOverviewImage.
    /// </summary>
    internal Bitmap getOverviewImage(byte[] vab_bytes, int vn_width, int vn_height) {
      if (vab_bytes == null) throw new System.ArgumentException("Byte array is null");
      if (vab_bytes.Length < 1) throw new System.ArgumentException("Byte array is empty");
      if (vn_width < 1) throw new System.ArgumentException("Width dimension is less than 1");
      if (vn_height < 1) throw new System.ArgumentException("Height dimension is less than 1");
      return createOverviewImage(vab_bytes, vn_width, vn_height);
    }

    /// <summary>
    /// Negative inputs or sizes above 65534 throw, while zero is accepted. The result is pixels per
    /// byte and is at least 1.
    /// </summary>
    internal static int getScalingFactor(int vn_width, int vn_height, int vn_bytes) {
      if (vn_bytes < 0) throw new System.ArgumentException("Bytes must be greater than 0");
      if (vn_height < 0 || vn_height > 65534) throw new System.ArgumentException("Height must be between 1 and 65534");
      if (vn_width < 0 || vn_width > 65534) throw new System.ArgumentException("Width must be between 1 and 65534");
      int n_factor = 1;
      // are there enough bytes to
      // have more than one pixel per byte (i.e., scalefactor > 1)
      int n_product = vn_height * vn_width;
      // Integer division truncates. For example, 100x100 = 10000 pixels over 3000 bytes gives 3.
      // With 10000 or more bytes, or with 0 bytes, the factor stays 1.
      if (n_product > vn_bytes && vn_bytes > 0) n_factor = (n_product) / (vn_bytes);
      return n_factor;
    }

  }
}
