/*
 * Asks a yes/no question with caller-supplied text, stores the answer in NewImage and closes;
 * Set_Image can first show a mask as the icon.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ShapeX
{
    /// <summary>
    /// Interaktionslogik für NEW_Window.xaml
    /// </summary>
    public partial class NEW_Window : Window
    {
        public bool NewImage { get; private set; }



        public NEW_Window(string text)
        {
            InitializeComponent();
            // Stays false unless yes is pressed, so any other way of closing the window reads as
            // no.
            NewImage = false;
            lbl_TEXT.Content = text;
        }

        private void BTN_YES_MouseDown(object sender, MouseButtonEventArgs e)
        {
            New(true);
        }

        private void BTN_NO_MouseDown(object sender, MouseButtonEventArgs e)
        {
            New(false);
        }

        private void New(bool neu)
        {
            NewImage = neu;
            this.Close();
        }

        public void Set_Image(MaskItem mask)
        {
            // Only the mask image's alpha is used: the black background shows through it, drawing
            // the mask's shape in black at its preserved aspect ratio.
            ImageBrush Aktiv_Brush  = new ImageBrush(mask.AktiveMask);
            Aktiv_Brush.Stretch     = System.Windows.Media.Stretch.Uniform;
            this.Image_Icon.Background      = System.Windows.Media.Brushes.Black;
            this.Image_Icon.OpacityMask     = Aktiv_Brush;
        }
    }
}
