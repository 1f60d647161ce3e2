/*
 * Shows a mask image file as a clickable 80 by 80 black silhouette tile, which enlarges on hover
 * and changes to the highlight colour when active. The path constructor loads a reduced preview
 * into AktiveMask, while Get_Mask reloads the file at full size from the stored path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.IO;
using Bitmap = System.Drawing.Bitmap;

namespace ShapeX
{
    /// <summary>
    /// Interaktionslogik für MaskItem.xaml
    /// </summary>
    public partial class MaskItem : UserControl
    {
        public string ImageSource { get; private set; }
        public BitmapImage AktiveMask { get; private set; }
        Brush AktivateBrush=new SolidColorBrush((Color) ColorConverter.ConvertFromString("#FF0092"));
        /// <summary>
        /// While this is true, MaskItem_MouseLeave leaves the opacity and scale unchanged.
        /// </summary>
        bool IsAktiveItem = false;


        /// <summary>
        /// This constructor leaves ImageSource null, so a later Get_Mask call fails when it opens
        /// the file.
        /// </summary>
        public MaskItem() {
            InitializeComponent();
        }


        public MaskItem(string source) {
            InitializeComponent();
            Width = 80;
            Height = 80;
            Cursor = Cursors.Hand;
            BitmapImage mask= Resized_Image(source);
            this.AktiveMask = mask;
            // The opacity mask takes the shape from the preview's alpha, while Fill supplies the
            // colour: black here, and the highlight brush when active.
            ImageShow.OpacityMask = new ImageBrush(mask){ Stretch = Stretch.Uniform };
            ImageShow.Fill = System.Windows.Media.Brushes.Black;
            ImageSource = source;
            Opacity = 0.5;
            MouseMove += new MouseEventHandler(MaskItem_MouseMove);
            MouseLeave += new MouseEventHandler(MaskItem_MouseLeave);

        }


        public void Is_Aktive_Mask(bool aktive) {
            if (aktive) {
                this.ImageShow.Fill = AktivateBrush;
                this.IsAktiveItem = true;
                Opacity = 1;
            } else {
                this.ImageShow.Fill = System.Windows.Media.Brushes.Black;
                this.IsAktiveItem = false;
                Opacity = 0.5;
            }
        }

        void MaskItem_MouseLeave(object sender, MouseEventArgs e) {
            if (IsAktiveItem) { return; }
            Opacity = 0.5;
            // Scaling about the centre of RenderSize keeps the tile centred as it grows to 1.2 on
            // hover and returns to 1.
            RenderTransform = new ScaleTransform(1, 1, RenderSize.Width / 2, RenderSize.Height / 2);
        }

        void MaskItem_MouseMove(object sender, MouseEventArgs e) {
            Opacity = 1;
            RenderTransform = new ScaleTransform(1.2, 1.2, RenderSize.Width / 2, RenderSize.Height / 2);
        }

        /// <summary>
        /// The width is always set to 300 and the height is scaled by the same factor, so 600 by
        /// 400 becomes 300 by 200. System.Drawing reads only the dimensions and is disposed at
        /// once, releasing the file before it is opened again.
        /// </summary>
        private BitmapImage Resized_Image(string imgSource) {
            Bitmap img = new Bitmap(imgSource);
            int width = img.Width;
            int hight = img.Height;
            img.Dispose();
            int Max_Size=300;
            double scal = Max_Size /(double) width;
            double newWidth = width * scal;
            double newHight = hight * scal;
            

            FileStream stream = new FileStream(imgSource, FileMode.Open, FileAccess.Read);
            BitmapImage post = new BitmapImage();
            post.BeginInit();
            post.CacheOption = BitmapCacheOption.OnLoad;
            post.DecodePixelWidth = (int)newWidth;
            post.DecodePixelHeight = (int)newHight;
            post.StreamSource = stream;
            post.EndInit();
            post.Freeze();
            stream.Close();

            return post;
        }

        /// <summary>
        /// Reads the file at its stored path again on each call, at full resolution; OnLoad lets
        /// the stream be closed right after EndInit.
        /// </summary>
        public BitmapImage Get_Mask() {
            FileStream stream = new FileStream(ImageSource, FileMode.Open, FileAccess.Read);
            BitmapImage mask = new BitmapImage();
            mask.BeginInit();
            mask.CacheOption = BitmapCacheOption.OnLoad;
            mask.StreamSource = stream;
            mask.EndInit();
            mask.Freeze();
            stream.Close();
            return mask;
        }

      
       
    }
}
