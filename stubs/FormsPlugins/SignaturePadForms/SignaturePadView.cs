// Stand-in for SignaturePad.Forms (not served by any package registry): the view a person signs on.
// Written from its callers in 012/014: the colours and texts they bind, IsBlank, and the export of the
// signature as a PNG stream. The strokes come in through AddStroke (what the platform's touch handling would
// hand on), and the clear label's tap (or Clear) removes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public class SignaturePadView : ContentView
    {
        private const int StrokeWidth = 3;
        private const int CropPadding = 5;

        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);
        public static readonly BindableProperty SignatureLineColorProperty =
            BindableProperty.Create(nameof(SignatureLineColor), typeof(Color), typeof(SignaturePadView), Color.Gray,
                propertyChanged: (b, o, n) => ((SignaturePadView)b)._line.Color = (Color)n);
        public static readonly BindableProperty CaptionTextProperty =
            BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView), string.Empty,
                propertyChanged: (b, o, n) => ((SignaturePadView)b)._caption.Text = (string)n);
        public static readonly BindableProperty CaptionTextColorProperty =
            BindableProperty.Create(nameof(CaptionTextColor), typeof(Color), typeof(SignaturePadView), Color.Gray,
                propertyChanged: (b, o, n) => ((SignaturePadView)b)._caption.TextColor = (Color)n);
        public static readonly BindableProperty ClearTextProperty =
            BindableProperty.Create(nameof(ClearText), typeof(string), typeof(SignaturePadView), "Clear",
                propertyChanged: (b, o, n) => ((SignaturePadView)b)._clear.Text = (string)n);
        public static readonly BindableProperty ClearTextColorProperty =
            BindableProperty.Create(nameof(ClearTextColor), typeof(Color), typeof(SignaturePadView), Color.Gray,
                propertyChanged: (b, o, n) => ((SignaturePadView)b)._clear.TextColor = (Color)n);
        public static readonly BindableProperty PromptTextColorProperty =
            BindableProperty.Create(nameof(PromptTextColor), typeof(Color), typeof(SignaturePadView), Color.Gray,
                propertyChanged: (b, o, n) => ((SignaturePadView)b)._prompt.TextColor = (Color)n);

        /// <summary>
        /// The strokes are only stored: unlike the real view, which draws ink on screen as the
        /// person signs, this stub never renders them, so StrokeColor has no visible effect and
        /// only GetImageStreamAsync turns them into pixels.
        /// </summary>
        private readonly List<Point[]> _strokes = new List<Point[]>();
        private readonly Label _caption = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label _clear = new Label { HorizontalOptions = LayoutOptions.End, IsVisible = false };
        private readonly Label _prompt = new Label { Text = "X", VerticalOptions = LayoutOptions.End };
        private readonly BoxView _line = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.End };

        public SignaturePadView()
        {
            _clear.Text = ClearText;
            _caption.TextColor = CaptionTextColor;
            _clear.TextColor = ClearTextColor;
            _prompt.TextColor = PromptTextColor;
            _line.Color = SignatureLineColor;

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Clear();
            _clear.GestureRecognizers.Add(tap);

            var grid = new Grid { MinimumHeightRequest = 150 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(_clear, 0, 0);
            grid.Children.Add(_prompt, 0, 1);
            grid.Children.Add(_line, 0, 1);
            grid.Children.Add(_caption, 0, 2);
            Content = grid;
        }

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        public Color SignatureLineColor
        {
            get => (Color)GetValue(SignatureLineColorProperty);
            set => SetValue(SignatureLineColorProperty, value);
        }

        public string CaptionText
        {
            get => (string)GetValue(CaptionTextProperty);
            set => SetValue(CaptionTextProperty, value);
        }

        public Color CaptionTextColor
        {
            get => (Color)GetValue(CaptionTextColorProperty);
            set => SetValue(CaptionTextColorProperty, value);
        }

        public string ClearText
        {
            get => (string)GetValue(ClearTextProperty);
            set => SetValue(ClearTextProperty, value);
        }

        public Color ClearTextColor
        {
            get => (Color)GetValue(ClearTextColorProperty);
            set => SetValue(ClearTextColorProperty, value);
        }

        public Color PromptTextColor
        {
            get => (Color)GetValue(PromptTextColorProperty);
            set => SetValue(PromptTextColorProperty, value);
        }

        /// <summary>True while nothing has been drawn.</summary>
        public bool IsBlank => _strokes.Count == 0;

        /// <summary>The strokes drawn, each a line through its points (view coordinates).</summary>
        public IReadOnlyList<Point[]> Strokes => _strokes;

        /// <summary>Adds one stroke, as the platform's touch handling hands it on.</summary>
        public void AddStroke(IEnumerable<Point> points)
        {
            var stroke = points?.ToArray() ?? throw new ArgumentNullException(nameof(points));
            if (stroke.Length == 0)
                return;
            _strokes.Add(stroke);
            _clear.IsVisible = true;
            _prompt.IsVisible = false;
            OnPropertyChanged(nameof(IsBlank));
        }

        public void Clear()
        {
            _strokes.Clear();
            _clear.IsVisible = false;
            _prompt.IsVisible = true;
            OnPropertyChanged(nameof(IsBlank));
        }

        /// <summary>
        /// The signature as an image: the strokes in strokeColor on fillColor. shouldCrop cuts the image to the
        /// strokes (with a small margin), else it covers the whole view; keepAspectRatio widens a cropped image
        /// to the view's proportions. Null when nothing has been drawn.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat imageFormat, Color strokeColor, Color fillColor, bool shouldCrop, bool keepAspectRatio)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);

            var strokes = _strokes.ToArray();
            var viewWidth = Width;
            var viewHeight = Height;
            return Task.Run<Stream>(() =>
            {
                var all = strokes.SelectMany(s => s).ToArray();
                double left, top, right, bottom;
                if (shouldCrop || viewWidth <= 0 || viewHeight <= 0)
                {
                    left = all.Min(p => p.X) - CropPadding;
                    top = all.Min(p => p.Y) - CropPadding;
                    right = all.Max(p => p.X) + CropPadding;
                    bottom = all.Max(p => p.Y) + CropPadding;
                    if (keepAspectRatio && viewWidth > 0 && viewHeight > 0)
                    {
                        var ratio = viewWidth / viewHeight;
                        var w = right - left;
                        var h = bottom - top;
                        if (w / h < ratio)
                        {
                            var grow = (h * ratio - w) / 2;
                            left -= grow;
                            right += grow;
                        }
                        else
                        {
                            var grow = (w / ratio - h) / 2;
                            top -= grow;
                            bottom += grow;
                        }
                    }
                }
                else
                {
                    left = 0;
                    top = 0;
                    right = viewWidth;
                    bottom = viewHeight;
                }

                var width = Math.Max(1, (int)Math.Ceiling(right - left));
                var height = Math.Max(1, (int)Math.Ceiling(bottom - top));
                var pixels = new byte[width * height * 4];
                var fill = ToRgba(fillColor, new byte[] { 0, 0, 0, 0 });
                var ink = ToRgba(strokeColor, new byte[] { 0, 0, 0, 255 });
                for (var i = 0; i < pixels.Length; i += 4)
                    Buffer.BlockCopy(fill, 0, pixels, i, 4);

                foreach (var stroke in strokes)
                {
                    for (var i = 0; i < stroke.Length; i++)
                    {
                        var from = stroke[Math.Max(0, i - 1)];
                        var to = stroke[i];
                        DrawLine(pixels, width, height, ink,
                            (int)Math.Round(from.X - left), (int)Math.Round(from.Y - top),
                            (int)Math.Round(to.X - left), (int)Math.Round(to.Y - top));
                    }
                }

                var output = new MemoryStream();
                // imageFormat is never read here, so the stream is always PNG from the local
                // writer, whereas the real view can also export JPEG through the platform's image
                // APIs.
                PngImageWriter.Write(output, pixels, width, height);
                output.Position = 0;
                return output;
            });
        }

        private static byte[] ToRgba(Color color, byte[] fallback)
        {
            if (color.IsDefault)
                return fallback;
            return new[] { ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A) };
        }

        private static byte ToByte(double channel) => (byte)Math.Round(Math.Max(0, Math.Min(1, channel)) * 255);

        private static void DrawLine(byte[] pixels, int width, int height, byte[] ink, int x0, int y0, int x1, int y1)
        {
            int dx = Math.Abs(x1 - x0), sx = x0 < x1 ? 1 : -1;
            int dy = -Math.Abs(y1 - y0), sy = y0 < y1 ? 1 : -1;
            var err = dx + dy;
            while (true)
            {
                DrawDot(pixels, width, height, ink, x0, y0);
                if (x0 == x1 && y0 == y1)
                    break;
                var e2 = 2 * err;
                if (e2 >= dy) { err += dy; x0 += sx; }
                if (e2 <= dx) { err += dx; y0 += sy; }
            }
        }

        private static void DrawDot(byte[] pixels, int width, int height, byte[] ink, int cx, int cy)
        {
            // The ink width is a fixed 3 pixels (r = 1 gives a 3 by 3 square per point), unlike
            // the real view, where StrokeWidth is a bindable property that callers can set.
            var r = StrokeWidth / 2;
            for (var y = cy - r; y <= cy + r; y++)
            for (var x = cx - r; x <= cx + r; x++)
            {
                if (x < 0 || y < 0 || x >= width || y >= height)
                    continue;
                Buffer.BlockCopy(ink, 0, pixels, (y * width + x) * 4, 4);
            }
        }
    }
}
