/*
 * Checks the ZPL text built from screen measurements. Pixel values are scaled to printer dots as
 * pixels × dpi / 96 and then written into commands for boxes, ellipses, lines, text, barcodes, QR
 * codes and downloaded graphics. Bitmaps and rendered TrueType text become hex graphic data, and
 * their byte counts go into the ~DG header. The last tests cover LabelPage presets, sizing, and
 * saving to and loading from XML.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using PrinterManager.Model;
using PrinterManager.ZPL;
using Tools;
using Xunit;

namespace LabelBackend.Tests
{
    /// <summary>
    /// ZPL commands and label pages. The screen under Xvfb has 96 dpi, so 96 pixels are one inch.
    /// </summary>
    public class PrinterManagerTests
    {
        [Fact]
        public void ShapesTextAndCodesAt203And300Dpi()
        {
            // Worked example at 203 dpi: x 96 becomes 203 and y 192 becomes 406; width 288 becomes
            // 609 and height 96 becomes 203; thickness 2 becomes 4, since 4.23 loses its fraction.
            // At 300 dpi the same inputs give 300, 600, 900, 300 and 6.
            Assert.Equal("^FO203,406^GB609,203,4^FS", ZPLPrinterHelper.ZPL_DrawRectangle(96, 192, 2, 288, 96, 203));
            Assert.Equal("^FO300,600^GB900,300,6^FS", ZPLPrinterHelper.ZPL_DrawRectangle(96, 192, 2, 288, 96, 300));
            Assert.Equal("^FO203,406^GB609,203,4,B,6^FS", ZPLPrinterHelper.ZPL_DrawRoundRectangle(96, 192, 2, 288, 96, 203));
            // The ellipse thickness of 3 reaches ^GE unchanged, while position and size are
            // scaled.
            Assert.Equal("^FO300,600^GE900,300,3^FS", ZPLPrinterHelper.ZPL_DrawEllipse(96, 192, 3, 288, 96, 300));
            // For ^GD the thickness 3 and the orientation letter L are passed through as given,
            // and only position and size are scaled.
            Assert.Equal("^FO203,406^GD609,203,3,B,L^FS", ZPLPrinterHelper.ZPL_DrawLine(96, 192, 288, 96, 3, "L", 203));
            Assert.Equal("^FO300,600^A0N,300,300^FDABC^FS", ZPLPrinterHelper.ZPL_DrawENText("ABC", "0", 96, 192, "N", 96, 288, 300));
            // The module width of 2 pixels becomes ^BY4, the ratio 3 stays as it is, and the bar
            // height of 96 becomes 203 dots.
            Assert.Equal("^FO203,406^BY4,3^BCN,203,N,N^FD123456^FS", ZPLPrinterHelper.ZPL_DrawBarcode(96, 192, 2, 3, 96, "123456", 203));
            Assert.Equal("^FO300,600^BQN,1,5^FDhi^FS", ZPLPrinterHelper.ZPL_DrawQrcode(96, 192, 2, 5, 50, "hi", 300));
        }

        [Fact]
        public void PixelsBecomeDotsAtTheScreensResolution()
        {
            // One inch of screen, 96 pixels, is exactly the printer's dpi in dots.
            Assert.Equal(203, MeasuringHelper.xPixel2pDot(96, 203));
            // 10 × 203 / 96 = 21.15, which comes out as 21; at 300 dpi, 31.25 comes out as 31.
            Assert.Equal(21, MeasuringHelper.xPixel2pDot(10, 203));
            Assert.Equal(31, MeasuringHelper.yPixel2pDot(10, 300));
            Assert.Equal(0, MeasuringHelper.yPixel2pDot(0, 300));
        }

        [Fact]
        public void StraightLinesAreBoxesAndOtherLinesAreGraphics()
        {
            // Equal x values make a vertical line, so it is drawn as a ^GB box with width 0 and
            // height 96 → 203 dots, and the hex data argument is not used.
            Assert.Equal("^FO203,406^GB0,203,4^FS", ZPLPrinterHelper.ZPL_DrawLine(96, 192, 96, 288, 2, "L1", "", 203));
            // A slanted line is downloaded as graphic data instead: 12 hex characters give 6
            // bytes, and 2 bytes per row, before it is recalled at the scaled origin.
            Assert.Equal("~DGL1.GRF,6,2,FF00FF00FF00^FO203,406^XGL1.GRF,1,1^FS", ZPLPrinterHelper.ZPL_DrawLine(96, 192, 98, 195, 2, "L1", "FF00FF00FF00", 203));
        }

        [Fact]
        public void ImagesFromHexDataFromABitmapAndAsGrf()
        {
            // The hex string is used as given; its 12 characters make the total of 6 bytes in the
            // ~DG header.
            Assert.Equal("~DGLOGO.GRF,6,2,FFFF00000000^FO203,406^XGLOGO.GRF,2,3^FS", ZPLPrinterHelper.ZPL_DrawImage(96, 192, 2, 3, "LOGO", 2, 3, "FFFF00000000", 203));

            // A transparent background prints as white does.
            foreach (Color background in new[] { Color.White, Color.Transparent })
                using (Bitmap bmp = new Bitmap(10, 2))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.Clear(background);
                    // Only the first 8 pixels of row 0 are coloured, so a transparent background
                    // must count as unset for both runs to give the same hex.
                    for (int x = 0; x < 8; x++)
                        bmp.SetPixel(x, 0, Color.Red);
                    // A 10-pixel row needs 2 bytes and there are 2 rows, so the header carries 4
                    // bytes in total and 2 per row, written zero-padded in this overload.
                    Assert.Equal("~DG:PIC.GRF,00004,002,\nFF000000^FO0,0^XGPIC.GRF,3,3^FS", ZPLPrinterHelper.ZPL_DrawImage(0, 0, 1, 1, bmp, "PIC", 10, 2, 203));
                }

            using (Bitmap mono = new Bitmap(10, 2, PixelFormat.Format1bppIndexed))
            {
                // Row 0 is white, row 1 black; the six padding bits come out set.
                BitmapData data = mono.LockBits(new Rectangle(0, 0, 10, 2), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
                Marshal.Copy(new byte[] { 0xFF, 0xC0 }, 0, data.Scan0, 2);
                Marshal.Copy(new byte[] { 0x00, 0x00 }, 0, data.Scan0 + data.Stride, 2);
                mono.UnlockBits(data);
                // CreateGRF returns only the ~DG download, with no ^FO or ^XG recall after it,
                // unlike the DrawImage overloads.
                Assert.Equal("~DGIMG.GRF,4,2,003FFFFF", ZPLPrinterHelper.CreateGRF(mono, "IMG"));
            }
        }

        [Fact]
        public void BitmapHexSetsDarkPixelsAndPadsRows()
        {
            using (Bitmap bmp = new Bitmap(10, 2))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.White);
                bmp.SetPixel(0, 0, Color.Black);
                bmp.SetPixel(9, 0, Color.Navy);
                bmp.SetPixel(8, 1, Color.LightGray);
                int totalBytes, hexLength;
                // Navy is dark enough to set its bit and LightGray is not; the 10-pixel rows are
                // padded to whole bytes.
                Assert.Equal("80400000", ZebraUnity.BitmapToHex(bmp, out totalBytes, out hexLength));
                Assert.Equal(4, totalBytes);
                // The hex length is always twice the byte count, because each byte takes two hex
                // digits.
                Assert.Equal(8, hexLength);
            }
        }

        [Fact]
        public void TrueTypeTextIsDownloadedAndRecalled()
        {
            string zpl = ZPLPrinterHelper.ZPL_DrawCHText("标签", "DejaVu Sans", 96, 192, 0, 24, 0, 1, 0, 203);
            // The graphic is named OUTSTR with six digits, and the same name is recalled with ^XG
            // at the scaled origin.
            Match m = Regex.Match(zpl, @"^~DG(OUTSTR\d{6})\.GRF,(\d+),(\d+),([0-9A-F]+)\^FO203,406\^XG\1,1,1\^FS");
            Assert.True(m.Success, zpl);
            // The declared total byte count must match the amount of hex data.
            Assert.Equal(int.Parse(m.Groups[2].Value) * 2, m.Groups[4].Value.Length);
            // At least one nonzero digit shows that the text actually put ink into the graphic.
            Assert.Matches("[1-9A-F]", m.Groups[4].Value);
            // 24 pixels are 51 dots high, so a Width of 102 draws the text twice as wide.
            Match wide = Regex.Match(ZPLPrinterHelper.ZPL_DrawCHText("标签", "DejaVu Sans", 96, 192, 0, 24, 102, 1, 0, 203), @"^~DGOUTSTR\d{6}\.GRF,\d+,(\d+),");
            // Doubling the width should about double the bytes per row; one byte either way allows
            // for rounding.
            Assert.InRange(int.Parse(wide.Groups[1].Value), 2 * int.Parse(m.Groups[3].Value) - 1, 2 * int.Parse(m.Groups[3].Value) + 1);
            // Empty text gives an empty command rather than an empty graphic.
            Assert.Equal("", ZPLPrinterHelper.ZPL_DrawCHText("", "DejaVu Sans", 0, 0, 0, 24, 0, 0, 0, 203));
        }

        [Fact]
        public void LabelAndPageSetUp()
        {
            // A 384 × 288 pixel label at 203 dpi is 812 dots wide and 609 long.
            Assert.Equal("^PW812^LL609", ZPLPrinterHelper.ZPL_SetLabel(384, 288, 203));
            Assert.Equal("^PW300^LL600", ZPLPrinterHelper.ZPL_SetPage(96, 192, 300));
        }

        [Fact]
        public void PresetSingleAndSizedLabelPages()
        {
            // The mode passed to the constructor indexes this list of preset names.
            string[] names = { "ZC5", "ZS3.5", "ZS5", "ZS6", "ZS8", "ZS10", "ZS12", "ZSF3.5", "ZSF5", "ZSF6", "ZSF8", "ZSF10", "ZSF12" };
            for (int mode = 0; mode < names.Length; mode++)
            {
                LabelPage preset = new LabelPage(mode);
                Assert.Equal(names[mode], preset.Name);
                Assert.Equal(preset.Rows * preset.Columns, preset.Sum);
            }
            LabelPage first = new LabelPage(0);
            Assert.Equal(120, first.Sum);
            // Preset 0 has 120 labels, and its printable area is fixed at 943 × 1936.
            Assert.Equal(new Size(943, 1936), first.AreaSize);

            // The string constructor builds one label of 4 × 3 in LabelWidth and LabelHeight.
            LabelPage single = new LabelPage("in");
            Assert.Equal(1, single.Rows * single.Columns);
            Assert.Equal(4m, single.LabelWidth);
            Assert.Equal(3m, single.LabelHeight);

            LabelPage sized = new LabelPage(new Size(120, 60));
            Assert.Equal(120m, sized.Width);
            // These are static members of XmlDocumentHelper, read after building a page from a
            // Size.
            Assert.Equal(10m, XmlDocumentHelper.boundary_right);
            Assert.Equal(5m, XmlDocumentHelper.boundary_lower);
        }

        [Fact]
        public void APageSavedToXmlLoadsBackTheSame()
        {
            LabelPage page = new LabelPage(7);
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Label"));
            page.SaveToXML(doc.DocumentElement);

            LabelPage loaded = new LabelPage();
            loaded.LoadFromXml(doc.DocumentElement);
            // Reflection compares every public property, so a property that SaveToXML skips, or
            // that LoadFromXml misreads, fails here.
            foreach (var property in typeof(LabelPage).GetProperties())
                Assert.Equal(property.GetValue(page), property.GetValue(loaded));
            Assert.Equal(page.ColumnSpacing, loaded.ColumnSpacing);
        }
    }
}
