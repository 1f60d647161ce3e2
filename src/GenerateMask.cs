/*
 * Builds black-on-transparent mask bitmaps from a string of text or from an existing image's
 * shape, and resizes them to a common size. Get_Text_Mask and Get_Image_Mask each draw into a
 * DrawingVisual on a canvas enlarged by a fifth in each direction. They render that canvas and
 * pass it through an in-memory PNG into a frozen BitmapImage. Get_Scale_Image then resizes the
 * result so its longer side is Max_Size pixels. Save_Mask writes such a mask to disk as PNG.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing.Imaging;

namespace ShapeX
{
    public static class GenerateMask
    {
        public static int Abstand = 300;
        static int Max_Size = 1000;
        /// <summary>
        /// Text is laid out at a fixed size of 600, so the mask's resolution before scaling depends
        /// only on the text and typeface.
        /// </summary>
        public static BitmapImage Get_Text_Mask(string text, Typeface typeface) {
            FormattedText formattedText = new FormattedText(
                        text,
                        System.Globalization.CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        typeface,
                        600.0d,
                        System.Windows.Media.Brushes.Black);
            double width = formattedText.Width;
            double hight = formattedText.Height;
            // A fifth of each dimension is added as padding, and the DrawText offset splits it
            // evenly on both sides. For example, text 1000 wide and 700 high gives a 1200 by 840
            // canvas with the text starting at (100, 70).
            double hAbstand = width / 5;
            double wAbstand = hight / 5;

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
                // The transparent rectangle stretches the drawing over the whole padded area from
                // the origin, so the rendered bitmap keeps the margins.
                drawingContext.DrawRectangle(System.Windows.Media.Brushes.Transparent, null, new Rect(
                        0, 0, width + hAbstand, hight + wAbstand));
                drawingContext.DrawText(formattedText, new Point(hAbstand / 2, wAbstand / 2));


            }

            RenderTargetBitmap render = new RenderTargetBitmap((int)(width + hAbstand), (int)(hight + wAbstand), 96, 96, PixelFormats.Default);
            render.Render(drawingVisual);
            MemoryStream stream = new MemoryStream();
            PngBitmapEncoder pngBitmap = new PngBitmapEncoder();
            pngBitmap.Frames.Add(BitmapFrame.Create(render));
            pngBitmap.Save(stream);
            stream.Position = 0;
            // OnLoad decodes the whole stream during EndInit, which is why the stream can be
            // closed afterwards.
            BitmapImage mask = new BitmapImage();
            mask.BeginInit();
            mask.CacheOption = BitmapCacheOption.OnLoad;
            mask.StreamSource = stream;
            mask.EndInit();
            mask.Freeze();
            stream.Close();
            return Get_Scale_Image(mask);
        }

        /// <summary>
        /// A null mask is ignored and no file is created; otherwise an existing file at path is
        /// overwritten.
        /// </summary>
        public static void Save_Mask(string path, BitmapImage mask) {
            if (mask == null) {
                return;
            }
            FileStream outStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            PngBitmapEncoder pngBitmap = new PngBitmapEncoder();
            pngBitmap.Frames.Add(BitmapFrame.Create(mask));
            pngBitmap.Save(outStream);
            outStream.Close();
        }

        /// <summary>
        /// Scales so the longer side becomes Max_Size, enlarging small images as well as shrinking
        /// large ones. For example, 1200 by 840 gives scale 0.833 and a 1000 by 700 result,
        /// truncated to whole pixels. Re-encoding to PNG lets the image be decoded again at that
        /// size through DecodePixelWidth and DecodePixelHeight.
        /// </summary>
        public static BitmapImage Get_Scale_Image(BitmapImage mask) {
            double scale = 1;
            if (mask.Width > mask.Height) {
                scale = Max_Size / mask.Width;
            } else {
                scale = Max_Size / mask.Height;
            }
            double newW= mask.Width * scale;
            double newH = mask.Height * scale;

            MemoryStream stream = new MemoryStream();
            PngBitmapEncoder pngBitmap = new PngBitmapEncoder();
            pngBitmap.Frames.Add(BitmapFrame.Create(mask));
            pngBitmap.Save(stream);
            stream.Position = 0;
            BitmapImage Scale = new BitmapImage();

            Scale.BeginInit();
            Scale.CacheOption=BitmapCacheOption.OnLoad;
            Scale.DecodePixelWidth = (int)newW;
            Scale.DecodePixelHeight = (int)newH;
            Scale.StreamSource = stream;
            Scale.EndInit();
            Scale.Freeze();
            stream.Close();
            return Scale;
        }

        /// <summary>
        /// Produces a solid black silhouette of the image's opaque parts. The unstretched image,
        /// centred by the brush's default alignment, serves as the opacity mask for a black
        /// rectangle over the padded canvas, so only alpha survives.
        /// </summary>
        public static BitmapImage Get_Image_Mask(BitmapImage mask) {
            double width = mask.Width;
            double hight = mask.Height;
            double hAbstand = width / 5;
            double wAbstand = hight / 5;

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
                ImageBrush image = new ImageBrush(mask);
                image.Stretch = Stretch.None;
                drawingContext.PushOpacityMask(image);

                drawingContext.DrawRectangle(System.Windows.Media.Brushes.Transparent, null, new Rect(
                        0, 0, width + hAbstand, hight + wAbstand));
                drawingContext.DrawRectangle(System.Windows.Media.Brushes.Black, null, new Rect(
                        0, 0, width + hAbstand, hight + wAbstand));
                drawingContext.Close();
            }

            RenderTargetBitmap render = new RenderTargetBitmap((int)width + (int)hAbstand, (int)hight + (int)wAbstand, 96, 96, PixelFormats.Default);
            render.Render(drawingVisual);
            MemoryStream stream = new MemoryStream();
            PngBitmapEncoder pngBitmap = new PngBitmapEncoder();
            pngBitmap.Frames.Add(BitmapFrame.Create(render));
            pngBitmap.Save(stream);
            stream.Position = 0;
            BitmapImage SourceMask = new BitmapImage();
            SourceMask.BeginInit();
            SourceMask.CacheOption = BitmapCacheOption.OnLoad;
            SourceMask.StreamSource = stream;
            SourceMask.EndInit();
            SourceMask.Freeze();
            stream.Close();
           
            return Get_Scale_Image(SourceMask);
        }

    }
}
