/*
 * A user control that shows at 0.9 opacity, becomes fully opaque while the mouse moves over it,
 * and goes back to 0.9 on leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for DesignButton.xaml
    /// </summary>
    public partial class DesignButton : UserControl
    {
        public DesignButton()
        {
            InitializeComponent();

            Opacity = 0.9;
            MouseMove += new MouseEventHandler(DesignButton_MouseMove);
            MouseLeave += new MouseEventHandler(DesignButton_MouseLeave);
        }

        private void DesignButton_MouseLeave(object sender, MouseEventArgs e)
        {
            Opacity = 0.9;
        }

        private void DesignButton_MouseMove(object sender, MouseEventArgs e)
        {
            Opacity = 1;
        }

        /// <summary>
        /// Sets the background of the inner BG_GRID, not the control's own Background property.
        /// </summary>
        public void Set_Background(Brush bg)
        {
            BG_GRID.Background = bg;
        }
    }
}
