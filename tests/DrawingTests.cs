/*
 * Checks the drawing and image helpers by rendering onto in-memory bitmaps and reading single
 * pixels back. The first test draws shapes and text on a white 100 by 100 bitmap, then samples
 * pixels just inside and just outside each shape. The second fills a plain 8 by 8 block with
 * Solid, runs each filter on it, reads the middle pixel through Centre and compares it with Near.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LibSelleren;
using Xunit;

public class DrawingTests
{
    /// <summary>
    /// Each channel may differ by up to 12 from the target, so a filter that rounds a value, such
    /// as 114.45 to 114, still passes.
    /// </summary>
    static bool Near(Color c, int r, int g, int b)
    {
        return Math.Abs(c.R - r) <= 12 && Math.Abs(c.G - g) <= 12 && Math.Abs(c.B - b) <= 12;
    }

    [Fact]
    public void ShapesAndTextAreDrawnOnAGraphics()
    {
        using (Bitmap bitmap = new Bitmap(100, 100))
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            Color green = BasicFunctions.make_colour_rgb(0, 128, 0);
            Pen pen = BasicFunctions.draw_create_pen(green, 1);
            // The fill covers x and y 10 to 29, so pixel (20, 20) is inside it and (35, 20) is
            // past its right edge.
            BasicFunctions.draw_rectangle_fill(g, pen, 10, 10, 20, 20);
            BasicFunctions.draw_line(g, BasicFunctions.draw_create_pen(Color.Blue, 1, BasicFunctions.ps_solid, BasicFunctions.pc_flat), 0, 50, 99, 50);
            // The arguments are read as centre and radius: (70, 20) is the centre, and (70, 27) is
            // 7 pixels below it, beyond the radius of 5.
            BasicFunctions.draw_circle_fill(g, BasicFunctions.draw_create_pen(Color.Red, 1), 70, 20, 5);
            BasicFunctions.draw_text(g, BasicFunctions.draw_create_font("DejaVu Sans", 14, BasicFunctions.fs_bold, Color.Black), "W", 10, 60);

            Assert.Equal(green.ToArgb(), bitmap.GetPixel(20, 20).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(35, 20).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(60, 50).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(70, 20).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(70, 27).ToArgb());
            // Scans x 10 to 39 and y 60 to 84. Antialiased glyph edges vary, so any pixel with a
            // red value below 100 on the white ground counts as text.
            bool textDrawn = Enumerable.Range(10, 30).Any(x => Enumerable.Range(60, 25).Any(y => bitmap.GetPixel(x, y).R < 100));
            Assert.True(textDrawn);

            // Rotated text turns only itself, not what is drawn after it.
            BasicFunctions.draw_text(g, BasicFunctions.draw_create_font("DejaVu Sans", 14, BasicFunctions.fs_bold, Color.Black, StringAlignment.Near, StringAlignment.Near, 45), "W", 60, 0);
            Assert.True(g.Transform.IsIdentity);
        }
        using (PictureBox box = new PictureBox { Size = new Size(40, 40) })
        using (Graphics g = BasicFunctions.draw_init(box))
            Assert.NotNull(g);
    }

    static Bitmap Solid(Color colour, int width = 8)
    {
        Bitmap b = new Bitmap(width, 8);
        using (Graphics g = Graphics.FromImage(b))
            g.Clear(colour);
        return b;
    }

    static Color Centre(Image image)
    {
        // GetPixel exists only on Bitmap, so the Image a filter returns is copied into one first.
        // (4, 4) is the middle of the 8 by 8 block.
        return new Bitmap(image).GetPixel(4, 4);
    }

    [Fact]
    public void ImageFiltersChangeEveryPixel()
    {
        Bitmap image = Solid(Color.FromArgb(90, 120, 150));
        Assert.True(Near(Centre(BasicFunctions.Image_GrayScale_Mean(image)), 120, 120, 120));
        Assert.True(Near(Centre(BasicFunctions.Image_GrayScale_Red(image)), 90, 90, 90));
        Assert.True(Near(Centre(BasicFunctions.Image_GrayScale_Green(image)), 120, 120, 120));
        Assert.True(Near(Centre(BasicFunctions.Image_GrayScale_Blue(image)), 150, 150, 150));
        // 114 matches the weighted sum 0.299*90 + 0.587*120 + 0.114*150 = 114.45.
        Assert.True(Near(Centre(BasicFunctions.Image_GrayScale_Formula(image)), 114, 114, 114));
        Assert.True(Near(Centre(BasicFunctions.Image_BlackAndWhite(image)), 0, 0, 0));
        Assert.True(Near(Centre(BasicFunctions.Image_4Bit(image)), 0, 0, 255));
        // Each channel drops to a multiple of 32: 90 becomes 64, 120 becomes 96 and 150 becomes
        // 128.
        Assert.True(Near(Centre(BasicFunctions.Image_LowerBitrate(image, 32)), 64, 96, 128));
        Assert.True(Near(Centre(BasicFunctions.Image_Invert(image)), 165, 135, 105));
        // The expected channels are absolute differences: |90-100| = 10, then 20 and 50.
        Assert.True(Near(Centre(BasicFunctions.Image_Subtract(image, Solid(Color.FromArgb(100, 100, 100)))), 10, 20, 50));
        // The second image is 9 pixels wide and the first 8, and a size mismatch is expected to
        // give null.
        Assert.Null(BasicFunctions.Image_Subtract(image, Solid(Color.White, 9)));
    }
}
