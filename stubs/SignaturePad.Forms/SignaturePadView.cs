// Stand-in for Xamarin.Controls.SignaturePad.Forms (not served here). Touch stand-in: the screen's `draw` command adds a stroke;
// GetImageStreamAsync gives a real PNG of the strokes over the background, encoded by StbImageWriteSharp, and null for a blank pad.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using StbImageWriteSharp;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// Only Png is defined here, whereas the library's SignatureImageFormat also offers Jpeg.
    /// </summary>
    public enum SignatureImageFormat { Png }

    public class SignaturePadView : ContentView
    {
        public Color StrokeColor { get; set; } = Color.Black;
        public float StrokeWidth { get; set; } = 2;
        public List<Point[]> Strokes { get; } = new List<Point[]>();

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format)
        {
            if (Strokes.Count == 0)
                return Task.FromResult<Stream>(null);
            int w = (int)Math.Max(WidthRequest, 1), h = (int)Math.Max(HeightRequest, 1);
            var pixels = new byte[w * h * 4];
            for (int i = 0; i < w * h; i++)
                Paint(pixels, i, BackgroundColor.IsDefault ? Color.White : BackgroundColor);
            double r = Math.Max(StrokeWidth / 2, 0.5);
            foreach (var stroke in Strokes)
                for (int s = 0; s < stroke.Length; s++)
                {
                    Point a = stroke[s], b = stroke[Math.Min(s + 1, stroke.Length - 1)];
                    int steps = (int)Math.Ceiling(a.Distance(b)) + 1;
                    for (int t = 0; t <= steps; t++)
                    {
                        double cx = a.X + (b.X - a.X) * t / steps, cy = a.Y + (b.Y - a.Y) * t / steps;
                        for (int y = (int)(cy - r); y <= cy + r; y++)
                            for (int x = (int)(cx - r); x <= cx + r; x++)
                                if (x >= 0 && y >= 0 && x < w && y < h && (x - cx) * (x - cx) + (y - cy) * (y - cy) <= r * r)
                                    Paint(pixels, y * w + x, StrokeColor);
                    }
                }
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, w, h, ColorComponents.RedGreenBlueAlpha, png);
            png.Position = 0;
            return Task.FromResult<Stream>(png);
        }

        static void Paint(byte[] pixels, int at, Color c)
        {
            pixels[at * 4] = (byte)(c.R * 255);
            pixels[at * 4 + 1] = (byte)(c.G * 255);
            pixels[at * 4 + 2] = (byte)(c.B * 255);
            pixels[at * 4 + 3] = (byte)(c.A * 255);
        }
    }
}
