/*
 * Tests load counting bytes, or a zero-filled buffer with two signatures, from temporary files
 * into a Controller directly or into a MainForm whose private controller, fields and methods the
 * Helpers reach by reflection. The Controller is then moved chunk by chunk with getImage and read
 * back through its offset string, hex text, search results, magic results and images, while the
 * window tests read its labels and hex form after each updateImage call. Dialogs raised during a
 * load are answered by answerDialogs. One test adds records to the shared magic parser and removes
 * them in a finally block, so the other magic tests see only the records it started with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VizBin;
using VizBin.util;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    /// <summary>
    /// The newer program. Chunks are 10 x 10 = 100 bytes, so a file of 900 to 1000 bytes lays out
    /// as a 3 by 3 square of chunks with whatever is left on a fourth row.
    /// </summary>
    public class VizBinTests
    {
        private static Controller load(byte[] vab_bytes)
        {
            Controller.getImageProcessorNames();
            Controller o_controller = new Controller();
            o_controller.setImageSize(new Size(10, 10));
            // setInputFilename returns false when it refuses a file, as the empty-file test shows,
            // so this assertion stops a test at a refused load rather than at a later, less clear
            // failure.
            Assert.True(o_controller.setInputFilename(write(vab_bytes)));
            return o_controller;
        }

        /// <summary>
        /// A main window with a file loaded as File > Load File... does, but in small chunks.
        /// </summary>
        private static MainForm loadWindow(byte[] vab_bytes)
        {
            MainForm o_form = new MainForm();
            Controller o_controller = field<Controller>(o_form, "o_controller");
            o_controller.setImageSize(new Size(10, 10));
            Assert.True(o_controller.setInputFilename(write(vab_bytes)));
            // Drawing the centre chunk fills the chunk and magic labels, which the window tests
            // read straight after loading without a further call.
            call(o_form, "updateImage", DirectionalEnum.CENTER);
            return o_form;
        }

        [Fact]
        public void LoadShowsTheFirstChunkOffsets()
        {
            // 1000 counting bytes give ten 100-byte chunks, and the first covers offsets 0 up to,
            // but not including, 100.
            Assert.Equal("Bytes: 0 to 100 of 1000", load(counting(1000)).getOffsetDisplayString());
        }

        [Fact]
        public void AFileThatAnotherProgramHoldsOpenForReadingLoads()
        {
            string s_path = write(counting(1000));
            // With no steps, any dialog the load raises is closed; the open stream lets other
            // readers in, so the load must read while the file is held.
            using (answerDialogs())
            using (new FileStream(s_path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Controller o_controller = new Controller();
                Assert.True(o_controller.setInputFilename(s_path));
            }
        }

        [Fact]
        public void LoadingAnEmptyFileIsRefusedWithTheProgramsMessage()
        {
            Controller o_controller = new Controller();
            bool b_asked = false;
            // The step records that a dialog opened and presses its OK button, so the refusal
            // shows exactly one message before setInputFilename returns false.
            using (answerDialogs(d => { b_asked = true; clickButton(d, "OK"); }))
            {
                Assert.False(o_controller.setInputFilename(write(new byte[0])));
            }
            Assert.True(b_asked);
            Assert.False(o_controller.isInputFileSet());
        }

        [Fact]
        public void ARefusedEmptyFileLeavesThePreviousFileAndChunk()
        {
            // The window first moves to the second chunk, bytes 100 to 200, so the check after the
            // refused load can tell that position was kept.
            MainForm o_form = loadWindow(counting(900));
            call(o_form, "updateImage", DirectionalEnum.RIGHT);
            chooseFileFromMenu(o_form, "Load File...", "Open", write(new byte[0]), d => clickButton(d, "OK"));
            Label o_chunk = control<Label>(o_form, "io_chunk_lbl");
            // Changing the processor redraws with the current file and position, which must still
            // be the second chunk of the 900-byte file.
            control<ComboBox>(o_form, "xo_processors_select").SelectedItem = "Entropy";
            Assert.Equal("Bytes: 100 to 200 of 900", o_chunk.Text);
            call(o_form, "updateImage", DirectionalEnum.LEFT);
            Assert.Equal("Bytes: 0 to 100 of 900", o_chunk.Text);
            o_form.Dispose();
        }

        [Fact]
        public void EachProcessorDrawsTheChunkBytesFromTheFirstPixel()
        {
            Controller o_controller = load(counting(1000));
            // The names are sorted before comparing, so only the set of exactly three processors
            // is checked and not the order it comes back in.
            Assert.Equal(new[] { "ASCII Plot", "Byte Frequency", "Entropy" }, Controller.getImageProcessorNames().OrderBy(s => s));
            Bitmap o_ascii = (Bitmap)o_controller.getImage(o_controller.getImageProcessor("ASCII Plot"), DirectionalEnum.CENTER);
            // The ASCII Plot image comes back one row taller than the 10 x 10 size that was set.
            Assert.Equal(new Size(10, 11), o_ascii.Size);
            // Byte b is drawn at pixel b, row by row.
            Assert.Equal(Color.Gainsboro.ToArgb(), o_ascii.GetPixel(0, 0).ToArgb());
            // Byte b sits at column b % 10 and row b / 10, so pixel (0, 1) is byte 10, (2, 3) is
            // byte 32 and (5, 6) is byte 65.
            Assert.Equal(Color.Yellow.ToArgb(), o_ascii.GetPixel(0, 1).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), o_ascii.GetPixel(2, 3).ToArgb());
            Assert.Equal(Color.Gray.ToArgb(), o_ascii.GetPixel(5, 6).ToArgb());
            // Every byte of the chunk occurs once: the lowest count colour, and single-byte phrases.
            Bitmap o_frequency = (Bitmap)o_controller.getImage(o_controller.getImageProcessor("Byte Frequency"), DirectionalEnum.CENTER);
            Assert.Equal(Color.FromArgb(0, 0, 1).ToArgb(), o_frequency.GetPixel(0, 0).ToArgb());
            Bitmap o_entropy = (Bitmap)o_controller.getImage(o_controller.getImageProcessor("Entropy"), DirectionalEnum.CENTER);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), o_entropy.GetPixel(0, 0).ToArgb());
            // Bytes that fill the area exactly end on its last pixel.
            foreach (string s_name in Controller.getImageProcessorNames())
            {
                // 100 bytes fill 10 x 10 pixels exactly, so pixel (9, 9) is byte 99 and must be
                // drawn fully opaque by every processor.
                Assert.Equal(255, o_controller.getImageProcessor(s_name).getImage(counting(100), 10, 10).GetPixel(9, 9).A);
            }
        }

        [Fact]
        public void MovesFollowTheChunksAndStopAtTheEdges()
        {
            // 950 bytes are nine full chunks in a 3 by 3 square, chunks 0 to 8, plus chunk 9 of 50
            // bytes alone on row 3 under column 0.
            Controller o_controller = load(counting(950));
            AbstractImageProcessor o_proc = o_controller.getImageProcessor("ASCII Plot");
            Assert.False(o_controller.canMoveUp());
            Assert.False(o_controller.canMoveLeft());
            o_controller.getImage(o_proc, DirectionalEnum.RIGHT);
            o_controller.getImage(o_proc, DirectionalEnum.RIGHT);
            Assert.Equal("Bytes: 200 to 300 of 950", o_controller.getOffsetDisplayString());
            Assert.False(o_controller.canMoveRight());
            o_controller.getImage(o_proc, DirectionalEnum.DOWN);
            o_controller.getImage(o_proc, DirectionalEnum.DOWN);
            Assert.Equal("Bytes: 800 to 900 of 950", o_controller.getOffsetDisplayString());
            // The fourth row holds one chunk, under the first column only.
            Assert.False(o_controller.canMoveDown());
            // Two moves left from chunk 8 reach chunk 6, bytes 600 to 700, the only chunk with a
            // chunk below it on row 3.
            o_controller.getImage(o_proc, DirectionalEnum.LEFT);
            o_controller.getImage(o_proc, DirectionalEnum.LEFT);
            Assert.False(o_controller.canMoveLeft());
            Assert.True(o_controller.canMoveDown());
            o_controller.getImage(o_proc, DirectionalEnum.DOWN);
            Assert.Equal("Bytes: 900 to 950 of 950", o_controller.getOffsetDisplayString());
            Assert.False(o_controller.canMoveDown() || o_controller.canMoveRight());
            // 50 bytes on 10 x 10 pixels.
            Assert.Equal("Current Image Scaling Factor: 2 pixels per byte", o_controller.getScale());
            // Moving up from chunk 9 returns to chunk 6, directly above it in column 0.
            o_controller.getImage(o_proc, DirectionalEnum.UP);
            Assert.Equal("Bytes: 600 to 700 of 950", o_controller.getOffsetDisplayString());
            // Larger chunks give one chunk and a row of two below: no row 2 any more.
            o_controller.setImageSize(new Size(20, 20));
            o_controller.getImage(o_proc, DirectionalEnum.CENTER);
            Assert.Equal("Bytes: 0 to 400 of 950", o_controller.getOffsetDisplayString());
        }

        [Fact]
        public void TheLastChunkOfAFullSquareEndsWithTheFile()
        {
            // 390 bytes make three full chunks and one of 90 in a 2 by 2 square: right reaches
            // chunk 1 and down reaches chunk 3, which stops at byte 390 rather than 400.
            Controller o_controller = load(counting(390));
            o_controller.getImage(o_controller.getImageProcessor("ASCII Plot"), DirectionalEnum.RIGHT);
            o_controller.getImage(o_controller.getImageProcessor("ASCII Plot"), DirectionalEnum.DOWN);
            Assert.Equal("Bytes: 300 to 390 of 390", o_controller.getOffsetDisplayString());
        }

        [Fact]
        public void HexTextShowsOffsetsHexAndPrintableCharactersOfTheChunk()
        {
            Controller o_controller = load(counting(1000));
            o_controller.getImage(o_controller.getImageProcessor("ASCII Plot"), DirectionalEnum.RIGHT);
            // After moving right, the hex text covers chunk bytes 100 to 199, seven to a line;
            // each line shows its offsets counted from 1, so byte 100 appears as 101.
            string[] as_lines = o_controller.getHex(DirectionalEnum.CENTER).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("101 - 107     64 65 66 67 68 69 6a       d e f g h i j ", as_lines[0]);
            // 100 bytes make 14 lines of 7 and a last line of 2.
            Assert.Equal(15, as_lines.Length);
            // 100 = 14 x 7 + 2, so the last line holds bytes 198 and 199, shown as 199 - 200.
            Assert.StartsWith("199 - 200     ", as_lines[14]);
        }

        [Fact]
        public void FindTakesAHexByteThenADecimalByteThenText()
        {
            Controller o_controller = load(counting(1000));
            // The chunk of bytes 100 to 199; offsets count from its start.
            o_controller.getImage(o_controller.getImageProcessor("ASCII Plot"), DirectionalEnum.RIGHT);
            string s_nl = Environment.NewLine;
            // "7f" is byte 127, found at 127 - 100 = 27 within the chunk. "150" read as hex would
            // be 336, too big for a byte, so it is taken as decimal 150 at offset 50. "xyz" is
            // neither number, so it is searched as the text bytes 120 to 122, starting at offset
            // 20.
            Assert.Equal("Search Results:" + s_nl + "7f at: 27", o_controller.getSearchResults("7f"));
            Assert.Equal("Search Results:" + s_nl + "150 at: 50", o_controller.getSearchResults("150"));
            Assert.Equal("Search Results:" + s_nl + "xyz at: 20", o_controller.getSearchResults("xyz"));
        }

        /// <summary>
        /// The first chunk holds two signatures of the magic file, the second none.
        /// </summary>
        private static byte[] signatures()
        {
            // The rest of the 900 bytes stays zero, so chunks 1 to 8 hold no signature and both
            // signatures at 0 and 40 fall in chunk 0.
            byte[] ab_bytes = new byte[900];
            Encoding.ASCII.GetBytes("%PDF-").CopyTo(ab_bytes, 0);
            Encoding.ASCII.GetBytes("GIF89a").CopyTo(ab_bytes, 40);
            return ab_bytes;
        }

        [Fact]
        public void MagicPanelListsTheSignaturesOfTheDrawnChunk()
        {
            MainForm o_form = loadWindow(signatures());
            Label o_info = control<Label>(o_form, "io_info_lbl");
            // The magic panel separates its lines with "\n", unlike the search results, which use
            // Environment.NewLine.
            Assert.Equal("Magic Search Results:\n\nINFO: PDF document at: 0\nINFO: GIF image data at: 40", o_info.Text);
            call(o_form, "updateImage", DirectionalEnum.RIGHT);
            Assert.Equal("Magic Search Results:\nNo Results for Current byte chunk", o_info.Text);
            o_form.Dispose();
        }

        [Fact]
        public void ASignatureEndingOnTheLastByteOfTheChunkIsListed()
        {
            // The 26 bytes are one chunk, and "GIF8" starts at 22 and ends on byte 25, the chunk's
            // last.
            Controller o_controller = load(Encoding.ASCII.GetBytes("%PDF- then a picture: GIF8"));
            Assert.EndsWith("\nINFO: GIF image data at: 22", o_controller.getMagicSearchResults());
        }

        [Fact]
        public void MagicRecordsKeepTheirComparisonAndValue()
        {
            // Any dialog that creating a record raises is closed, so a record the parser objects
            // to cannot stall the test.
            using (answerDialogs())
            {
                Assert.Equal("xar!", MagicFileRecord.createRecord("0 string xar! XAR archive").SearchString);
                Assert.Equal(MagicFileRecord.CompareType.ANY, MagicFileRecord.createRecord("0 byte x any byte").ComparitorType);
                Assert.Equal(10, MagicFileRecord.createRecord("0 byte 10 ten").SearchByte);
                Assert.NotNull(MagicFileRecord.createRecord("0 ubeshort 0x1234 big-endian"));
            }
        }

        [Fact]
        public void GreaterAndLessThanRecordsMatchLargerAndSmallerBytes()
        {
            // The private record collection of the shared parser is changed in place, so the
            // finally block must remove the added records before the other magic tests run.
            ICollection<MagicFileRecord> o_records = field<ICollection<MagicFileRecord>>(MagicFileParser.getParser(), "IO_RECORDS");
            MagicFileRecord[] ao_added = { MagicFileRecord.createRecord("0 byte >f0 high byte"),
                MagicFileRecord.createRecord("0 string <AB low pair"), MagicFileRecord.createRecord("0 string x any text") };
            foreach (MagicFileRecord o_record in ao_added) o_records.Add(o_record);
            try
            {
                // ">f0" matches only 0xf8 at offset 3; "<AB" matches the pair 0x20 0x30 at offset
                // 1 but not offset 0, whose 0x41 equals "A", nor offset 2, whose 0xf8 is above
                // "B"; the "x" string record adds no line.
                Assert.Equal(new[] { "INFO: high byte at: 3", "INFO: low pair at: 1" },
                    MagicFileParser.getParser().parse(new byte[] { 0x41, 0x20, 0x30, 0xf8 }).Select(r => r.ToString()));
            }
            finally
            {
                foreach (MagicFileRecord o_record in ao_added) o_records.Remove(o_record);
            }
        }

        [Fact]
        public void HexViewFollowsTheDrawnChunkAndClosingItUnticksTheMenu()
        {
            MainForm o_form = loadWindow(counting(900));
            // The hex form shows the drawn chunk at once, starting at the first chunk's offsets
            // 001 to 007.
            o_form.setHexFormVisible(true);
            HexForm o_hex = field<HexForm>(o_form, "o_hexform");
            Assert.StartsWith("001 - 007 ", o_hex.Controls[0].Text);
            call(o_form, "updateImage", DirectionalEnum.RIGHT);
            Assert.StartsWith("101 - 107 ", o_hex.Controls[0].Text);
            Assert.Equal("Bytes: 100 to 200 of 900", control<Label>(o_form, "io_chunk_lbl").Text);
            // Closing the form only hides it, so the window can show it again, and the Hex menu
            // item loses its tick.
            o_hex.Close();
            Assert.False(o_hex.Visible);
            Assert.False(field<ToolStripMenuItem>(o_form, "io_hex_toggle").Checked);
            o_form.Dispose();
        }
    }
}
