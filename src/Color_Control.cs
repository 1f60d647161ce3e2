/*
 * A colour picker control that exposes its current choice as three brushes, AktiveBrush,
 * NormalBrush and Borderbrush, for other code to read. All three start white. Clicking an ellipse
 * copies that ellipse's fill into all three. The select button instead steps through five light
 * preset colours, making a radial gradient for the active brush, a solid brush for the normal one,
 * and a white border. The control sits at half opacity and becomes fully opaque while the mouse
 * moves over it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for Color_Control.xaml
    /// </summary>
    public partial class Color_Control : UserControl
    {
        List<Brush> Farben = new List<Brush>();

        /// <summary>
        /// Index into Farben for the select button. It starts at 0, so the first click shows
        /// LightBlue (index 1), and LightGray only comes back after wrapping.
        /// </summary>
        int col_Count;
        public Brush AktiveBrush { get; private set; }
        public Brush NormalBrush { get; private set; }
        public Brush Borderbrush { get; private set; }
        public Color_Control()
        {
            InitializeComponent();
            Opacity = 0.5;
            MouseMove += new MouseEventHandler(Color_Control_MouseMove);
            MouseLeave += new MouseEventHandler(Color_Control_MouseLeave);
            Cursor = Cursors.Hand;
            Farben.Add(Brushes.LightGray);
            Farben.Add(Brushes.LightBlue);
            Farben.Add(Brushes.LightSlateGray);
            Farben.Add(Brushes.LightSteelBlue);
            Farben.Add(Brushes.LightYellow);


            AktiveBrush = Brushes.White;
            Borderbrush = Brushes.White;
            NormalBrush = Brushes.White;

        }

        private void Color_Control_MouseLeave(object sender, MouseEventArgs e)
        {
            Opacity = 0.5;
        }

        private void Color_Control_MouseMove(object sender, MouseEventArgs e)
        {
            Opacity = 1;
        }



        private void Ellipse_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The border brush takes the same fill too, so the border matches the chosen colour
            // here, unlike the white border the select button sets.
            Ellipse sel_el = sender as Ellipse;

            AktiveBrush = sel_el.Fill;
            NormalBrush = sel_el.Fill;
            Borderbrush = sel_el.Fill;

        }

        private void BTN_SELECT_COLOR_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Wraps around the five presets: with Count 5, the index runs 1, 2, 3, 4, 0, 1 and so
            // on.
            if (col_Count < Farben.Count - 1)
                col_Count++;
            else
                col_Count = 0;

            // Turns the preset brush into its colour text and parses that back into a Color, so
            // new brushes can be built from it.
            AktiveBrush = Farbverlauf((Color)ColorConverter.ConvertFromString(Farben[col_Count].ToString()));
            NormalBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Farben[col_Count].ToString()));
            Borderbrush = Brushes.White;
        }


        /// <summary>
        /// Builds a frozen radial gradient that is white near the centre (offset 0.1) and shades to
        /// the given colour at the rim. Alpha is set to 240, so the colour is slightly see-through,
        /// and freezing makes the brush read-only.
        /// </summary>
        private Brush Farbverlauf(Color col)
        {
            col.A = 240;
            RadialGradientBrush ra = new RadialGradientBrush();
            ra.GradientOrigin = new Point(0.5, 0.5);
            ra.Center = new Point(0.5, 0.5);
            ra.RadiusX = 0.5;
            ra.RadiusY = 0.5;
            ra.GradientStops.Add(new GradientStop(col, 1));
            ra.GradientStops.Add(new GradientStop(Colors.White, 0.1));
            ra.Freeze();
            return ra;
        }


    }
}
