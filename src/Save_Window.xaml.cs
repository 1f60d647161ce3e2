/*
 * Exports the rendered ImageArea as a PNG or JPEG at a resolution picked from a list. Generate
 * renders the area into a bitmap at a given dpi and serves both the 150 dpi preview shown on
 * opening and the file written by Save, whose format follows the chosen extension. The
 * transparency checkbox swaps the live area's background, so the original brush is kept on opening
 * and restored when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ShapeX
{
    /// <summary>
    /// Interaktionslogik für Save_Window.xaml
    /// </summary>
    public partial class Save_Window : Window
    {
        private ImageArea   Image_Grid;
        private int         Finish_Image_Auflösung = 300;
        private bool        Background_Transparent;
        /// <summary>
        /// Background of the area at opening, restored by the unchecked handler and on close.
        /// </summary>
        private Brush       Save_Background;

        public Save_Window(ImageArea Image_Grid, System.Windows.Media.Brush Previewbackgrund)
        {
            InitializeComponent();
            this.Image_Grid                 = Image_Grid;
            this.BG_Grid.Background         = Previewbackgrund;
            this.Save_Background            = Image_Grid.Background_Color_Area.Background;

            // Rendered before the list is filled, at a fixed 150 dpi independent of the chosen
            // resolution.
            Update_Preview();

            // Each entry's Tag holds the dpi as a boxed int, which the selection handler unboxes;
            // the label shows the resulting pixel size.
            ListBoxItem item                = new ListBoxItem();
            item.Tag                        = 96;
            item.Content                    = Format(96);
            this.box_Auflösung.Items.Add(item);

            ListBoxItem item2               = new ListBoxItem();
            item2.Tag                       = 150;
            item2.Content                   = Format(150);
            this.box_Auflösung.Items.Add(item2);

            ListBoxItem item3               = new ListBoxItem();
            item3.Tag                       = 300;
            item3.Content                   = Format(300);
            this.box_Auflösung.Items.Add(item3);

            ListBoxItem item4               = new ListBoxItem();
            item4.Tag                       = 450;
            item4.Content                   = Format(450);
            this.box_Auflösung.Items.Add(item4);

            ListBoxItem item5               = new ListBoxItem();
            item5.Tag                       = 600;
            item5.Content                   = Format(600);
            this.box_Auflösung.Items.Add(item5);

            // Preselects 96 dpi, while Finish_Image_Auflösung starts at 300 until a selection
            // change updates it.
            this.box_Auflösung.SelectedItem = item;

            this.Closed += new EventHandler(Save_Window_Closed);
        }

        void Save_Window_Closed(object sender, EventArgs e)
        {
            Image_Grid.Set_Background(Save_Background);
        }

        private string Format(double dpi)
        {
            // Pixel size is the on-screen size scaled by dpi/96; for a 400 x 300 area at 300 dpi
            // the factor is 3.125 and the label reads 1250 x 937 px, the fraction being truncated.
            double Scalling             = dpi / 96.0;
            int Buchstaben_X = (int)(Image_Grid.RenderSize.Width * Scalling);
            int Buchstaben_Y = (int)(Image_Grid.RenderSize.Height * Scalling);
            string text = Buchstaben_X + " x " + Buchstaben_Y + " px";
            return text;
        }
        /// <summary>
        /// aktualisiert die Vorschau
        /// </summary>
        private void Update_Preview()
        {
            Image Flaggen_Image = new Image();
            Flaggen_Image.Source = Generate(150);
            this.Preview_Image.Source = Flaggen_Image.Source;
        }

        /// <summary>
        /// generatiert einen Image im dpi wert
        /// </summary>
        /// <param name="Auflösung">zoom wert</param>
        /// <returns>gezoomtes Bild</returns>
        public BitmapImage Generate(double Auflösung)
        {
            double dpi = Auflösung;
            double Scalling = dpi / 96.0;

            // The bitmap's pixel size grows with the scale while its declared dpi grows by the
            // same factor, so rendering fills it with the area at higher detail rather than at a
            // larger physical size.
            RenderTargetBitmap Image        = new RenderTargetBitmap((int)(Image_Grid.RenderSize.Width * Scalling), (int)(Image_Grid.RenderSize.Height * Scalling), dpi, dpi, PixelFormats.Default);
            Image.Render(Image_Grid);        
                        
            // Round-tripping through a PNG in memory yields a BitmapImage; the OnLoad cache
            // decodes it during EndInit, so the stream can be closed afterwards.
            System.IO.MemoryStream Stream   = new System.IO.MemoryStream();
            BitmapEncoder encoder           = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(Image));
            encoder.Save(Stream);
            Stream.Position                 = 0;

            BitmapImage result              = new BitmapImage();
            result.BeginInit();
            result.CacheOption              = BitmapCacheOption.OnLoad;
            result.StreamSource             = Stream;
            result.EndInit();

            // Freeze() macht den Bitmap für den andern Thread zugänglich.            
            result.Freeze();

            Stream.Close();
            return result;
        }

        /// <summary>
        /// Speichern
        /// </summary>
        private void Save(string path)
        {
            // The lower-cased extension picks the encoder; for any other extension the file is
            // created but nothing is written to it.
            string Endung                   = System.IO.Path.GetExtension(path).ToLower();
            System.IO.FileStream stream     = new System.IO.FileStream(path, System.IO.FileMode.Create);

            switch (Endung)
            {
                case ".png":
                    {
                        PngBitmapEncoder encoder    = new PngBitmapEncoder();
                        // Renders again at the chosen resolution, with whatever background the
                        // checkbox has set on the area.
                        encoder.Frames.Add(BitmapFrame.Create(Generate(Finish_Image_Auflösung)));
                        encoder.Save(stream);
                        break;
                    }
                case ".jpg":
                    {
                        JpegBitmapEncoder encoder   = new JpegBitmapEncoder();
                        // Quality is set to the top of the 1 to 100 range.
                        encoder.QualityLevel        = 100;
                        encoder.Frames.Add(BitmapFrame.Create(Generate(Finish_Image_Auflösung)));
                        encoder.Save(stream);
                        break;
                    }
            }
            stream.Close();
        }

        private void BTN_SAVE_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg  = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter                          = "PNG Image (.png)|*.png|JPG Image (.jpg)|*.jpg";
            dlg.CheckPathExists                 = true;
            // A name typed without an extension gets the chosen filter's one; the extension
            // decides the format chosen in Save.
            dlg.AddExtension                    = true;
            dlg.FilterIndex                     = 0;
            dlg.ShowDialog();

            // A cancelled dialog leaves FileName empty, so nothing is saved.
            if (dlg.FileName != string.Empty)
            {
                Save(dlg.FileName);
            }
        }

        private void box_Auflösung_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBoxItem item        = box_Auflösung.SelectedItem as ListBoxItem;
            // The cast relies on the Tag values being ints as set in the constructor.
            Finish_Image_Auflösung  = (int)item.Tag;
        }

        private void box_TransparentBG_Unchecked(object sender, RoutedEventArgs e)
        {
            Background_Transparent  = false;
            Image_Grid.Set_Background(Save_Background);
        }

        private void box_TransparentBG_Checked(object sender, RoutedEventArgs e)
        {
            Background_Transparent  = true;           
            // Changes the live area, which the next Generate call renders; the preview image stays
            // as rendered at opening.
            Image_Grid.Set_Background(System.Windows.Media.Brushes.Transparent);
        }
    }
}
