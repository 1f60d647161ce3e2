/*
 * Shows a horizontal strip of Example_Item entries that callers fill with Add and empty with
 * Clear. The arrow buttons scroll the strip as a carousel by moving one item from one end to the
 * other. The arrow grids grow while the pointer is over them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for show_image_load_example.xaml
    /// </summary>
    public partial class Show_Image_Load_Example : UserControl
    {
        public Show_Image_Load_Example()
        {
            this.InitializeComponent();
        }


        public void Add(Example_Item Load_Item)
        {
            STP_Load.Children.Add(Load_Item);
        }

        public void Clear()
        {
            STP_Load.Children.Clear();
        }

        /// <summary>
        /// Each arrow calls the move named after the direction the items travel, so the left arrow
        /// brings the last item to the front.
        /// </summary>
        private void BTN_LEFT_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Move_RIGHT();

        }

        private void BTN_RIGHT_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Move_LEFT();
        }

        /// <summary>
        /// Example: A,B,C becomes B,C,A. An empty strip is left as it is.
        /// </summary>
        private void Move_LEFT()
        {
            if (STP_Load.Children.Count == 0)
                return;

            Example_Item item = STP_Load.Children[0] as Example_Item;
            STP_Load.Children.Remove(item);
            STP_Load.Children.Insert(STP_Load.Children.Count, item);
        }
        /// <summary>
        /// Example: A,B,C becomes C,A,B.
        /// </summary>
        private void Move_RIGHT()
        {
            if (STP_Load.Children.Count == 0)
                return;

            Example_Item item = STP_Load.Children[STP_Load.Children.Count - 1] as Example_Item;
            STP_Load.Children.Remove(item);
            STP_Load.Children.Insert(0, item);
        }

        private void BTN_ARROW_MOVE(object sender, MouseEventArgs e)
        {
            Grid SENDER = sender as Grid;

            // Scales the arrow around its centre without affecting layout. BTN_ARROW_LEAVE
            // restores scale 1.
            SENDER.RenderTransform = new ScaleTransform(1.3, 1.3, SENDER.RenderSize.Width / 2, SENDER.RenderSize.Height / 2);
        }

        private void BTN_ARROW_LEAVE(object sender, MouseEventArgs e)
        {
            Grid SENDER = sender as Grid;

            SENDER.RenderTransform = new ScaleTransform(1, 1, SENDER.RenderSize.Width / 2, SENDER.RenderSize.Height / 2);
        }





    }
}
