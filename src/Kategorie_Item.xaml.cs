/*
 * A category entry control that shows its name in a label, brightens while the mouse is over it,
 * and can be drawn as active or inactive.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for Kategorie_Item.xaml
    /// </summary>
    public partial class Kategorie_Item : UserControl
    {
        public String Kategorie { get; set; }              //Ordner-Zielpfad
        private String _text;
        /// <summary>
        /// Setting Text also writes it into the label, so the shown name always follows the
        /// property.
        /// </summary>
        public String Text { get{return _text;} set{ _text = value; lbl_TEXT.Content = _text;}}

        private Brush AktivateBrush = Brushes.White;

        public Kategorie_Item()
        {
            InitializeComponent();
            // Starts dimmed; MouseMove raises it to full opacity and MouseLeave returns it to 0.7.
            Opacity = 0.7;

            MouseMove += new MouseEventHandler(Kategorie_Item_MouseMove);
            MouseLeave += new MouseEventHandler(Kategorie_Item_MouseLeave);
        }

        /// <summary>
        /// Active draws the open button's background and the label in white, inactive in gray;
        /// hover opacity is handled separately.
        /// </summary>
        public void Set_Aktive(Boolean aktiv)
        {
            if (aktiv)
            {
                BTN_OPEN.Set_Background(AktivateBrush);
                lbl_TEXT.Foreground = AktivateBrush;
            }
            else
            {
                BTN_OPEN.Set_Background(Brushes.Gray);
                lbl_TEXT.Foreground = Brushes.Gray;
            }
        }
        
        void Kategorie_Item_MouseLeave(object sender, MouseEventArgs e)
        {
            Opacity = 0.7;
        }

        void Kategorie_Item_MouseMove(object sender, MouseEventArgs e)
        {
            Opacity = 1;
        }
    }
}
