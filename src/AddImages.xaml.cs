using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for AddImages.xaml
    /// </summary>
    public partial class AddImages : UserControl
    {
        #region Definition

        /// <summary>
        /// The shapes are drawn on a square of SHAPE_SIZE units, which Get_Shape_Image scales to
        /// LOAD_IMAGE_SIZE pixels.
        /// </summary>
        private const double SHAPE_SIZE = 20;

        /// <summary>
        /// Corners at (1/2,0), (1,1/4), (1,3/4), (1/2,1), (0,3/4) and (0,1/4) of the square, so the
        /// tiles close up on the hexagon grid of Get_Image_Points: rows 3/4 apart, every second row
        /// moved half a step.
        /// </summary>
        private const string HEXAGON = "M 10,0 L 20,5 20,15 10,20 0,15 0,5 Z";

        /// <summary>
        /// A jigsaw piece: a body from 4 to 16 with a round knob out at the top and right and a
        /// round notch in at the bottom and left.
        /// </summary>
        private const string PUZZLE = "M 4,4 L 8,4 A 2.5,2.5 0 1 1 12,4 L 16,4 16,8 A 2.5,2.5 0 1 1 16,12 L 16,16 " +
                                      "12,16 A 2.5,2.5 0 1 0 8,16 L 4,16 4,12 A 2.5,2.5 0 1 0 4,8 Z";

        /// <summary>
        /// A snippet cut with pinking shears: nine teeth on each side, one unit deep.
        /// </summary>
        private const string SNIPPET = "M 1,1 " +
                                       "l 1,-1 1,1 1,-1 1,1 1,-1 1,1 1,-1 1,1 1,-1 1,1 1,-1 1,1 1,-1 1,1 1,-1 1,1 1,-1 1,1 " +
                                       "l 1,1 -1,1 1,1 -1,1 1,1 -1,1 1,1 -1,1 1,1 -1,1 1,1 -1,1 1,1 -1,1 1,1 -1,1 1,1 -1,1 " +
                                       "l -1,1 -1,-1 -1,1 -1,-1 -1,1 -1,-1 -1,1 -1,-1 -1,1 -1,-1 -1,1 -1,-1 -1,1 -1,-1 -1,1 -1,-1 -1,1 -1,-1 " +
                                       "l -1,-1 1,-1 -1,-1 1,-1 -1,-1 1,-1 -1,-1 1,-1 -1,-1 1,-1 -1,-1 1,-1 -1,-1 1,-1 -1,-1 1,-1 -1,-1 1,-1 Z";

        /// <summary>
        /// The current set of photos, in the order of their thumbnails.
        /// </summary>
        public List<Generated_Image> AktiveImages { get; private set; }

        /// <summary>
        /// The selected thumbnail; its Tag is its Generated_Image. Null when none is selected.
        /// </summary>
        public Image AktiveItem { get; private set; }

        /// <summary>
        /// Each load makes a new worker, so a handler added to it runs once, for that load.
        /// </summary>
        public BackgroundWorker worker;

        #endregion

        public AddImages()
        {
            InitializeComponent();
            AktiveImages = new List<Generated_Image>();
        }

        #region Loading

        /// <summary>
        /// Decodes the files on the worker and adds them to the set.
        /// </summary>
        public void Load_Images_From_String(List<string> files)
        {
            worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync(files);
        }

        /// <summary>
        /// The example's pictures are already decoded, so the worker only hands them on. They
        /// replace the set.
        /// </summary>
        public void Load_Images_From_File(List<BitmapImage> images)
        {
            worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => { e.Result = images; };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                AktiveImages.Clear();
                worker_RunWorkerCompleted(sender, e);
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. Frozen, the pictures can be used on the UI thread. A file
        /// that can't be decoded is skipped.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<BitmapImage> images = new List<BitmapImage>();

            foreach (string file in (List<string>)e.Argument)
            {
                try
                {
                    // OnLoad decodes during EndInit, so the file is closed right after.
                    using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.DecodePixelWidth = EditImage.LOAD_IMAGE_SIZE;
                        image.StreamSource = stream;
                        image.EndInit();
                        image.Freeze();
                        images.Add(image);
                    }
                }
                catch (Exception) { }
            }

            e.Result = images;
        }

        /// <summary>
        /// Runs on the UI thread before the handler MainWindow adds, so AktiveImages is complete
        /// when that one reads it. e.Result throws when DoWork failed; the set then stays as it
        /// was.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) { return; }

            foreach (BitmapImage image in (List<BitmapImage>)e.Result)
            {
                Add_Image(image);
            }

            Update_ShowImages();
        }

        /// <summary>
        /// The pasted picture goes through PNG into a BitmapImage, scaled like the loaded files,
        /// and is added at once.
        /// </summary>
        public void Load_Clipboard_Image(BitmapSource bitmap)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));

            using (var memoryStream = new MemoryStream())
            {
                encoder.Save(memoryStream);
                memoryStream.Position = 0;

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.DecodePixelWidth = EditImage.LOAD_IMAGE_SIZE;
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();

                Add_Image(bitmapImage);
            }
        }

        /// <summary>
        /// Adds the photo with its hexagon, puzzle and snippet pictures, which are drawn on the
        /// UI thread.
        /// </summary>
        private void Add_Image(BitmapImage image)
        {
            Generated_Image item = new Generated_Image();
            item.AktiveImage = image;
            item.HexagonImage = Get_Shape_Image(image, HEXAGON);
            item.PuzzleImage = Get_Shape_Image(image, PUZZLE);
            item.SnippetImage = Get_Shape_Image(image, SNIPPET);
            AktiveImages.Add(item);
        }

        /// <summary>
        /// A square of LOAD_IMAGE_SIZE pixels: the photo cropped to fill it, transparent outside
        /// the shape.
        /// </summary>
        private BitmapImage Get_Shape_Image(BitmapImage image, string shape)
        {
            int size = EditImage.LOAD_IMAGE_SIZE;

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                ImageBrush brush = new ImageBrush(image);
                brush.Stretch = Stretch.UniformToFill;
                drawingContext.PushTransform(new ScaleTransform(size / SHAPE_SIZE, size / SHAPE_SIZE));
                drawingContext.PushClip(Geometry.Parse(shape));
                drawingContext.DrawRectangle(brush, null, new Rect(0, 0, SHAPE_SIZE, SHAPE_SIZE));
            }

            RenderTargetBitmap render = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Default);
            render.Render(drawingVisual);
            MemoryStream stream = new MemoryStream();
            PngBitmapEncoder pngBitmap = new PngBitmapEncoder();
            pngBitmap.Frames.Add(BitmapFrame.Create(render));
            pngBitmap.Save(stream);
            stream.Position = 0;
            BitmapImage shaped = new BitmapImage();
            shaped.BeginInit();
            shaped.CacheOption = BitmapCacheOption.OnLoad;
            shaped.StreamSource = stream;
            shaped.EndInit();
            shaped.Freeze();
            stream.Close();
            return shaped;
        }

        #endregion

        #region Show and Select

        public void Set_Filename(string name)
        {
            lbl_Filename.Content = name;
        }

        /// <summary>
        /// One thumbnail per photo, in the order of AktiveImages. Nothing is selected after.
        /// </summary>
        public void Update_ShowImages()
        {
            STP_Images.Children.Clear();
            AktiveItem = null;

            foreach (Generated_Image item in AktiveImages)
            {
                Image img = new Image();
                img.Width = 60;
                img.Height = 60;
                img.Margin = new Thickness(2);
                img.Stretch = Stretch.UniformToFill;
                img.Source = item.AktiveImage;
                img.Tag = item;
                img.Opacity = 0.5;
                img.Cursor = Cursors.Hand;
                img.MouseDown += Image_MouseDown;
                STP_Images.Children.Add(img);
            }
        }

        /// <summary>
        /// Exactly one thumbnail is marked, at full opacity, as SelectMask marks its active mask.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            AktiveItem = sender as Image;

            foreach (Image item in STP_Images.Children)
            {
                if (item == AktiveItem)
                    item.Opacity = 1;
                else
                    item.Opacity = 0.5;
            }
        }

        public void RemoveImage()
        {
            AktiveImages.Remove(AktiveItem.Tag as Generated_Image);
            STP_Images.Children.Remove(AktiveItem);
            AktiveItem = null;
        }

        public void NEW()
        {
            AktiveImages.Clear();
            Update_ShowImages();
            Set_Filename(String.Empty);
        }

        #endregion
    }
}
