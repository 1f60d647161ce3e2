/*
 * Hosts an image element over a background element and lets callers size both, apply a bitmap as
 * an opacity mask, toggle a drop shadow and change the background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;

namespace ShapeX
{
    /// <summary>
    /// Interaktionslogik für ImageArea.xaml
    /// </summary>
    public partial class ImageArea : UserControl
    {
        /// <summary>
        /// Created and frozen once in the constructor, then reused each time the shadow is switched
        /// on.
        /// </summary>
        DropShadowEffect shadow;
        public ImageArea()
        {
            this.InitializeComponent();
            shadow = new DropShadowEffect();
            shadow.Color = Colors.Gray;
            shadow.RenderingBias = RenderingBias.Performance;
            shadow.Freeze();
        }

        public void Set_Size(double Area_width, double Area_height, double Image_width, double Image_height)
        {
            this.Width = Area_width;
            this.Height = Area_height;
            Background_Color_Area.Width = Area_width;
            Background_Color_Area.Height = Area_height;
            Image_Area.Width = Image_width;
            Image_Area.Height = Image_height;
            // Runs layout immediately so the new sizes take effect before the caller continues.
            this.UpdateLayout();
        }

        public void Update_Image_Size(double Image_width,double Image_height) {
            Image_Area.Width = Image_width;
            Image_Area.Height = Image_height;
            this.UpdateLayout();
        }
        /// <summary>
        /// The absolute Viewbox and Viewport, equal to the mask's size, with no stretch and
        /// top-left alignment, place the mask at its own size in the element's top-left corner. Any
        /// part of Image_Area outside that rectangle gets no mask coverage and is hidden.
        /// </summary>
        public void Set_Mask(BitmapImage mask) {
            ImageBrush brush = new ImageBrush(mask); 
            brush.Stretch = Stretch.None;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0, 0, mask.Width, mask.Height);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.Viewport = new Rect(0, 0, mask.Width, mask.Height);
            brush.AlignmentX = AlignmentX.Left;
            brush.AlignmentY = AlignmentY.Top;
            brush.Freeze();
            Image_Area.OpacityMask = brush;
        }

        public void Remove_Mask() {
            Image_Area.OpacityMask = null;
        }

        public void Show_Shadow(bool show) {
            if (show) {
                Image_Area.Effect = shadow;
            } else {
                Image_Area.Effect = null;
            }
        }

        public void Set_Background(Brush color) {
            Background_Color_Area.Background = color;
        }

      
    }
}
