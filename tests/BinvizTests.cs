/*
 * Tests the binviz program through its Controller and MainForm, with the section size set to 40 by
 * 30 so that files of a few hundred bytes span several sections. Controller tests start from load.
 * Window tests start from loadWindow, which uses Helpers reflection to reach the form's private
 * controller and its updateImage. They then drive menus and modal dialogs with chooseFileFromMenu
 * and answerDialogs. Each test writes its bytes to a new temporary file, and the window tests
 * dispose their form when they finish.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using binviz;
using binviz.util;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    /// <summary>
    /// The older program. Sections are 40 + 30 = 70 bytes, drawn 40 pixels wide.
    /// </summary>
    public class BinvizTests
    {
        private static Controller load(byte[] vab_bytes)
        {
            Controller.getImageProcessorNames();
            Controller o_controller = new Controller();
            // The size is set before the file, and the tests expect the first section of every
            // loaded file to cover bytes 0 to 70.
            o_controller.setImageSize(new Size(40, 30));
            // setInputFilename reports success as a bool, so a file that fails to load stops the
            // test here.
            Assert.True(o_controller.setInputFilename(write(vab_bytes)));
            return o_controller;
        }

        /// <summary>
        /// A main window with a file loaded as File > Load File... does, but in small sections.
        /// </summary>
        private static MainForm loadWindow(byte[] vab_bytes)
        {
            MainForm o_form = new MainForm();
            // The form builds its own Controller and the tests reach it by the private field name
            // o_controller, so renaming that field breaks every window test.
            Controller o_controller = field<Controller>(o_form, "o_controller");
            o_controller.setImageSize(new Size(40, 30));
            Assert.True(o_controller.setInputFilename(write(vab_bytes)));
            // CENTER draws the current section, here section 0 of the new file, so the window has
            // a picture, hex text and magic results to inspect.
            call(o_form, "updateImage", DirectionalEnum.CENTER);
            return o_form;
        }

        /// <summary>
        /// Section 0 repeats a letter, a space, a line feed and a zero; section 1 holds 70 different
        /// bytes.
        /// </summary>
        private static byte[] pictures()
        {
            // 630 bytes make nine sections of 70. Only the first two are filled and the rest stay
            // zero.
            byte[] ab_bytes = new byte[630];
            for (int i = 0; i < 70; i++)
            {
                // Byte i takes the (i % 4)th of the four values. For example, i = 6 gives the line
                // feed and i = 7 gives the zero.
                ab_bytes[i] = new byte[] { (byte)'A', (byte)' ', (byte)'\n', 0 }[i % 4];
                // Section 1 holds bytes 100 to 169, all different from each other and from section
                // 0.
                ab_bytes[70 + i] = (byte)(100 + i);
            }
            return ab_bytes;
        }

        [Fact]
        public void LoadShowsTheFirstSectionOffsets()
        {
            // 560 bytes make eight sections, and a fresh load shows the first.
            Assert.Equal("Bytes: 0 to 70", load(counting(560)).getOffsetDisplayString());
        }

        [Fact]
        public void DefaultPictureKeepsTheColoursOfItsBytesInTheUsedRows()
        {
            Controller o_controller = load(pictures());
            Bitmap o_image = (Bitmap)o_controller.getImage(o_controller.getImageProcessor("Default Image Processor"), DirectionalEnum.CENTER);
            // 70 bytes from the first pixel on fill two rows of 40.
            Assert.Equal(new Size(40, 2), o_image.Size);
            Color[] ao_colours = { Color.Gray, Color.Red, Color.Yellow, Color.Gainsboro };
            for (int i = 0; i < 70; i++)
            {
                // Byte i sits at column i % 40 and row i / 40. For example, byte 45 is a space and
                // is drawn Red at (5, 1).
                Assert.Equal(ao_colours[i % 4].ToArgb(), o_image.GetPixel(i % 40, i / 40).ToArgb());
            }
            // Bytes that fill the area exactly end on its last pixel.
            Assert.Equal(255, o_controller.getImageProcessor("Default Image Processor").getImage(pictures(), 63, 10).GetPixel(62, 9).A);
        }

        [Fact]
        public void EntropyPictureKeepsItsRowsOfCodes()
        {
            Controller o_controller = load(pictures());
            // RIGHT moves to section 1 before drawing, so the picture shows bytes 100 to 169.
            Bitmap o_image = (Bitmap)o_controller.getImage(o_controller.getImageProcessor("Entropy"), DirectionalEnum.RIGHT);
            // 70 single-byte codes: 40 on the first row, 30 on the second, each row 4 pixels high.
            Assert.Equal(new Size(40, 8), o_image.Size);
            // All 70 codes of section 1 are expected to draw in this one colour.
            int n_colour = Color.FromArgb(128, 0, 127).ToArgb();
            // These four checks test the corners: (0,0) and (39,3) bound the first row of codes,
            // and (0,4) and (29,7) bound the second row, which holds 30 codes.
            Assert.Equal(n_colour, o_image.GetPixel(0, 0).ToArgb());
            Assert.Equal(n_colour, o_image.GetPixel(39, 3).ToArgb());
            Assert.Equal(n_colour, o_image.GetPixel(0, 4).ToArgb());
            Assert.Equal(n_colour, o_image.GetPixel(29, 7).ToArgb());
            // The first row's codes stay within their own row.
            Assert.Equal(0, o_image.GetPixel(30, 4).A);
            // A single row of codes keeps its full height.
            Assert.Equal(new Size(10, 4), load(counting(10)).getImage(o_controller.getImageProcessor("Entropy"), DirectionalEnum.CENTER).Size);
        }

        [Fact]
        public void HexColumnsHoldTheHexAndTheCharactersOfTheSection()
        {
            // getHex returns the hex column first and the character column second.
            string[] as_hex = load(pictures()).getHex(DirectionalEnum.CENTER);
            Assert.StartsWith("41 20 0a 00 41 ", as_hex[0]);
            // Each byte takes three characters in the character column. The space, line feed and
            // zero all show as dots.
            Assert.StartsWith(" A  .  .  .  A ", as_hex[1]);
            // 70 bytes at three characters each give 210.
            Assert.Equal(70 * 3, as_hex[1].Length);
        }

        /// <summary>
        /// Moves through a file and returns the sections seen, each of which must have a picture and
        /// a hex text.
        /// </summary>
        private static ISet<string> walk(int vn_length, params DirectionalEnum[] vae_moves)
        {
            // Only the length matters to the walk, so the bytes stay zero.
            Controller o_controller = load(new byte[vn_length]);
            AbstractImageProcessor o_proc = o_controller.getImageProcessor("Default Image Processor");
            // The starting section counts as seen before any move is made.
            ISet<string> o_seen = new HashSet<string> { o_controller.getOffsetDisplayString() };
            foreach (DirectionalEnum e_move in vae_moves)
            {
                // The move itself is made by getImage. getHex with CENTER then reads the section
                // it landed on.
                Assert.NotNull(o_controller.getImage(o_proc, e_move));
                Assert.NotNull(o_controller.getHex(DirectionalEnum.CENTER));
                // A move that stays put adds the same label again, which leaves the set unchanged.
                o_seen.Add(o_controller.getOffsetDisplayString());
            }
            return o_seen;
        }

        private static ISet<string> sections(int vn_length)
        {
            // Rounding up gives the section count. For example, 330 bytes give (330 + 69) / 70 = 5
            // sections, the last labelled "Bytes: 280 to 330".
            return new HashSet<string>(Enumerable.Range(0, (vn_length + 69) / 70)
                .Select(i => "Bytes: " + i * 70 + " to " + Math.Min(i * 70 + 70, vn_length)));
        }

        /// <summary>
        /// Each walk compares against every expected label. Equality shows that no section was
        /// missed and no move reached a label outside the file.
        /// </summary>
        [Fact]
        public void EverySectionIsReachedAndNoMoveLeavesTheSections()
        {
            // 2 by 2 sections and a row of one below: DOWN from the second column stays put.
            Assert.Equal(sections(330), walk(330, DirectionalEnum.RIGHT, DirectionalEnum.DOWN, DirectionalEnum.DOWN,
                DirectionalEnum.LEFT, DirectionalEnum.DOWN));
            // 2 by 2 sections and a row of four below: UP from its last two columns stays put.
            Assert.Equal(sections(560), walk(560, DirectionalEnum.RIGHT, DirectionalEnum.RIGHT, DirectionalEnum.DOWN,
                DirectionalEnum.DOWN, DirectionalEnum.RIGHT, DirectionalEnum.RIGHT, DirectionalEnum.UP, DirectionalEnum.LEFT,
                DirectionalEnum.LEFT, DirectionalEnum.LEFT, DirectionalEnum.UP, DirectionalEnum.UP));
            // 2 by 2 sections, the last one short: it ends with the file.
            Assert.Equal(sections(270), walk(270, DirectionalEnum.RIGHT, DirectionalEnum.DOWN, DirectionalEnum.LEFT));
        }

        [Fact]
        public void MagicRecordsKeepTheirComparisonAndValue()
        {
            // The timer closes any modal dialog that opens while the records are built, so a parse
            // that shows a message cannot block the test.
            using (answerDialogs())
            {
                // The ">" before the value gives a greater-than comparison.
                Assert.Equal(MagicFileRecord.CompareType.GT, MagicFileRecord.createRecord("0 byte >f0 high byte").ComparitorType);
                Assert.Equal("xar!", MagicFileRecord.createRecord("0 string xar! XAR archive").SearchString);
                Assert.Equal(MagicFileRecord.CompareType.ANY, MagicFileRecord.createRecord("0 byte x any byte").ComparitorType);
                Assert.Equal(10, MagicFileRecord.createRecord("0 byte 10 ten").SearchByte);
                // A negative value must keep its sign as a long.
                Assert.Equal(-5L, MagicFileRecord.createRecord("0 long -5 minus five").SearchLong);
            }
        }

        [Fact]
        public void MagicResultsOfTheSectionReplaceThePreviousOnes()
        {
            byte[] ab_bytes = new byte[630];
            // Both signatures fall in section 0, at offsets 0 and 10.
            Encoding.ASCII.GetBytes("%PDF-").CopyTo(ab_bytes, 0);
            Encoding.ASCII.GetBytes("GIF89a").CopyTo(ab_bytes, 10);
            MainForm o_form = loadWindow(ab_bytes);
            // The results appear as a single control in the second panel of detailPanel.
            Control.ControlCollection o_results = control<SplitContainer>(o_form, "detailPanel").Panel2.Controls;
            // Each match is listed with its byte offset, in offset order.
            Assert.Equal("Magic Search Results:\n\n PDF document at: 0\n GIF image data at: 10", Assert.Single(o_results.Cast<Control>()).Text);
            // Section 1 is all zeros, so only the heading should remain. This shows the earlier
            // results were replaced rather than added to.
            call(o_form, "updateImage", DirectionalEnum.RIGHT);
            Assert.Equal("Magic Search Results:\n", Assert.Single(o_results.Cast<Control>()).Text);
            o_form.Dispose();
        }

        [Fact]
        public void HexViewShowsTheDrawnSection()
        {
            // Here byte i equals i, so section 1 starts with 70, which is 0x46.
            MainForm o_form = loadWindow(counting(630));
            call(o_form, "updateImage", DirectionalEnum.RIGHT);
            Assert.Equal("Bytes: 70 to 140", control<Label>(o_form, "io_chunk_lbl").Text);
            // The hex window's first control holds the hex text, so it must follow the section the
            // main window moved to.
            Assert.StartsWith("46 47 48 ", field<HexForm>(o_form, "o_hexform").Controls[0].Text);
            o_form.Dispose();
        }

        [Fact]
        public void ASmallerFileLoadedAfterAMoveOpensAtItsFirstSection()
        {
            MainForm o_form = loadWindow(counting(630));
            call(o_form, "updateImage", DirectionalEnum.RIGHT);
            // RIGHT then DOWN lands on the section at row 1, column 1, which the smaller file
            // lacks.
            call(o_form, "updateImage", DirectionalEnum.DOWN);
            // 140 bytes make one section and a row of one below: no section at row 1, column 1.
            chooseFileFromMenu(o_form, "Load File...", "Open", write(counting(140).Select(b => (byte)(b + 16)).ToArray()));
            // The label returns to the first section rather than keeping the old position.
            Assert.Equal("Bytes: 0 to 70", control<Label>(o_form, "io_chunk_lbl").Text);
            // The new file's bytes are shifted by 16 and so start at 0x10, which shows that the
            // hex view reads the new file.
            Assert.StartsWith("10 11 12 ", field<HexForm>(o_form, "o_hexform").Controls[0].Text);
            o_form.Dispose();
        }

        /// <summary>
        /// Saves through File > Save Image..., answering the file dialog with the path.
        /// </summary>
        private static void save(MainForm vo_form, string vs_format, string vs_path, params Action<Form>[] vao_more)
        {
            // The format is read from this combo box, so it must be set before the menu item is
            // clicked.
            control<ComboBox>(vo_form, "xo_format_select").SelectedItem = vs_format;
            chooseFileFromMenu(vo_form, "Save Image...", "Save", vs_path, vao_more);
        }

        private static void assertSameImage(Image vo_expected, string vs_path, ImageFormat vo_format)
        {
            // Disposing the bitmap releases the file so that a later save can overwrite it.
            using (Bitmap o_saved = new Bitmap(vs_path))
            {
                // RawFormat checks the encoding actually written, not just the file extension.
                Assert.Equal(vo_format, o_saved.RawFormat);
                Bitmap o_shown = (Bitmap)vo_expected;
                Assert.Equal(o_shown.Size, o_saved.Size);
                // TIFF and PNG are compared pixel by pixel in full ARGB, so any colour change in
                // saving fails the test.
                for (int x = 0; x < o_shown.Width; x++)
                    for (int y = 0; y < o_shown.Height; y++)
                        Assert.Equal(o_shown.GetPixel(x, y).ToArgb(), o_saved.GetPixel(x, y).ToArgb());
            }
        }

        [Fact]
        public void SaveImageWritesTheShownSectionInTheChosenFormat()
        {
            MainForm o_form = loadWindow(pictures());
            // The shown image is taken before saving, and both formats must reproduce it.
            Image o_shown = control<PictureBox>(o_form, "imgBox").Image;
            // A new directory for each run keeps these names from colliding with earlier files.
            string s_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(s_dir);
            save(o_form, "TIFF", Path.Combine(s_dir, "section.tif"));
            assertSameImage(o_shown, Path.Combine(s_dir, "section.tif"), ImageFormat.Tiff);
            save(o_form, "PNG", Path.Combine(s_dir, "section.png"));
            assertSameImage(o_shown, Path.Combine(s_dir, "section.png"), ImageFormat.Png);
            o_form.Dispose();
        }

        [Fact]
        public void RefusingTheOverwriteLeavesTheFileAsItWas()
        {
            MainForm o_form = loadWindow(pictures());
            // The path does not exist yet, so the first save is not asked to overwrite.
            string s_path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            save(o_form, "PNG", s_path);
            byte[] ab_before = File.ReadAllBytes(s_path);
            // Moving to section 1 changes the picture, so a save that went ahead would change the
            // file's bytes.
            call(o_form, "updateImage", DirectionalEnum.RIGHT);
            // The file dialog asks first, then the program: yes to the one, no to the other.
            save(o_form, "PNG", s_path, d => clickButton(d, "OK"), d => clickButton(d, "Cancel"));
            // The bytes must equal the first save's exactly.
            Assert.Equal(ab_before, File.ReadAllBytes(s_path));
            o_form.Dispose();
        }
    }
}
