/*
 * A square collage tile: a Grid that holds one framed Rectangle whose Fill is one of four brushes
 * built from a Generated_Image. The frame's skew, shadow and starting brush come from the static
 * EditImage flags when the tile is constructed. Callers place and style the tile through the Set_
 * methods. These methods also store the centre point and z-order in Position and Z_Index besides
 * applying them to the Canvas and Panel attached properties. Dragging one tile with the left
 * button and dropping it on another swaps their centres and z-orders, so the layout is rearranged
 * without creating or removing tiles.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace ShapeX
{
    public class CollageImage : Grid
    {
        /// <summary>
        /// Brushes for each look of the same picture; Set_Image_Type puts one of them into the
        /// frame's Fill.
        /// </summary>
        ImageBrush Hexa_Image;
        ImageBrush Snippet_Image;
        ImageBrush Puzzle_Image;
        /// <summary>
        /// Plain-picture brush; Set_Size switches its Stretch between fitting and filling.
        /// </summary>
        public ImageBrush Aktive_Image;
        /// <summary>
        /// The single child shape: its Fill shows the picture and its Stroke is the border, so the
        /// border, radius and type setters all act on it.
        /// </summary>
        Rectangle Rahmen;
        Rect AbmessungenBild;
        public enum Image_Type { Normal, Hexagon, Snippet, Puzzle};
        /// <summary>
        /// Last type given to Set_Image_Type; Set_Size fits the frame to the picture's aspect only
        /// while this is Normal.
        /// </summary>
        Image_Type AktiveType;
        /// <summary>
        /// Centre of the tile in canvas coordinates, not its top-left corner.
        /// </summary>
        public Point Position { get; set; }
        /// <summary>
        /// Copy of the Panel z-index, kept so Drop can swap it between two tiles.
        /// </summary>
        public int Z_Index { get; set; }
        
        

        public CollageImage(Generated_Image img, ImageArea bg)
        {
            RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.LowQuality);
            RenderOptions.SetEdgeMode(this, EdgeMode.Unspecified);

            Aktive_Image = new ImageBrush(img.AktiveImage);
            Aktive_Image.Stretch = Stretch.Uniform;
            Hexa_Image = new ImageBrush(img.HexagonImage);
            Snippet_Image = new ImageBrush(img.SnippetImage);
            Puzzle_Image = new ImageBrush(img.PuzzleImage);




            double AXAS = System.Math.Min(Width/
                Aktive_Image.ImageSource.Width, Height/Aktive_Image.ImageSource.Height);

            double XXX = Aktive_Image.ImageSource.Width * AXAS;
            double YYY = Aktive_Image.ImageSource.Height * AXAS;

            Rahmen = new Rectangle();
            Rahmen.Stroke = Brushes.White;
            Rahmen.StrokeThickness = 2;
            if (EditImage.SkrewImage)
            {
                // Shears the frame by 10 degrees along X; the else branch sets a zero skew
                // explicitly.
                Rahmen.RenderTransform = new SkewTransform(10, 0);
            }
            else
            {
                Rahmen.RenderTransform = new SkewTransform(0, 0);
            }
            if (EditImage.ShadowImage)
            {
                Rahmen.Effect = new DropShadowEffect();
            }

            // Flags are checked in this order, so Hexagon wins over Snippet and Puzzle when
            // several are set; with none set, the plain picture is used.
            if (EditImage.HexagonImage) { Set_Image_Type(Image_Type.Hexagon); }
            else if (EditImage.SnippetImage) { Set_Image_Type(Image_Type.Snippet); }
            else if (EditImage.PuzzleImage) { Set_Image_Type(Image_Type.Puzzle); }
            else { Set_Image_Type(Image_Type.Normal); }
            Children.Add(Rahmen);

            // Starting size only; Update_Size later replaces it through Set_Size.
            Width = 100;
            Height = 100;
            AbmessungenBild = new Rect(0,0, XXX, YYY);
            
            AllowDrop = true;
            // The tile is both a drag source (MouseMove) and a drop target (DragEnter, Drop).
            DragEnter += new System.Windows.DragEventHandler(CollageImage_DragEnter);
            Drop += new DragEventHandler(CollageImage_Drop);
            MouseMove += new MouseEventHandler(CollageImage_MouseMove);

        }

        void CollageImage_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if(e.LeftButton == MouseButtonState.Pressed)
            {
                if (this == null) { return; }
                DataObject dataObject = new DataObject();
                // The tile itself travels under its own type as the key, so files dragged in from
                // outside never reach the swap in Drop.
                dataObject.SetData(typeof(CollageImage), this);

                // This call blocks until the drag ends; the swap itself is done by the target
                // tile's Drop handler.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move);


            }

        }

        void CollageImage_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            

            if (e.Data.GetDataPresent(typeof(CollageImage)))
            {
                CollageImage NeuImage = (CollageImage)e.Data.GetData(typeof(CollageImage));

                // This tile's values are saved before they are overwritten, then handed to the
                // dragged tile so the two exchange places; dropping a tile on itself leaves both
                // values unchanged.
                Point StandortHeute = Position;
                int ZIndexHeute = Z_Index;

                Set_Position(NeuImage.Position.X, NeuImage.Position.Y);
                Set_ZIndex(NeuImage.Z_Index);

                NeuImage.Set_Position(StandortHeute.X, StandortHeute.Y);
                NeuImage.Set_ZIndex(ZIndexHeute);


                NeuImage = null;

                // Only the reported effect depends on Ctrl; the swap above happens either way.
                if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey)) { e.Effects = DragDropEffects.Copy; }
                else { e.Effects = DragDropEffects.Move; }
            }

        }

        void CollageImage_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(CollageImage)))    // Check whether the dragged object is of the correct type for dropping onto this control or not
                e.Effects = DragDropEffects.Move;
        }

        public void Set_ZIndex(int index)
        {
            Panel.SetZIndex(this, index);
            Z_Index = index;
        }

        public void Set_Position(double x, double y)
        {
            // Canvas offsets use the current Width and Height. For example, centre (200,150) at
            // size 100 gives left 150 and top 100, so a later size change needs these offsets
            // recomputed, as Update_Size does.
            Position = new Point(x, y);

            Canvas.SetLeft(this, x-Width/2);
            Canvas.SetTop(this, y-Height/2);

        }

        public void Set_Size(double ImageSize)
        {
            Width = ImageSize;
            Height = ImageSize;
            if (EditImage.TypeCollage == false && AktiveType == Image_Type.Normal)
            {
                Aktive_Image.Stretch = Stretch.Uniform;

                // Scale that fits the picture inside the square: a 400x200 picture at size 100
                // gives min(0.25, 0.5) = 0.25, so the frame becomes 100x50.
                double NeueGroesse = System.Math.Min(Width / Aktive_Image.ImageSource.Width, Height / Aktive_Image.ImageSource.Height);

                double XXXs = Aktive_Image.ImageSource.Width * NeueGroesse;
                double YYYs = Aktive_Image.ImageSource.Height * NeueGroesse;

                Rahmen.Width = XXXs;
                Rahmen.Height = YYYs;
            }
            else
            {
                // In collage mode or for shaped types the frame is not resized here and the
                // picture is cropped to fill it.
                Aktive_Image.Stretch = Stretch.UniformToFill;
            }
            



        }

        public void Set_Rotation(int rot)
        {
            // Rotates around the tile centre taken from the current Width and Height, so the size
            // has to be set first.
            RenderTransform = new RotateTransform(rot, Width/2, Height/2);
            
        }

        public void Set_Border(int border)
        {
            Rahmen.StrokeThickness = border;

        }

        public void Set_Border_Color(Brush color)
        {
            Rahmen.Stroke = color;
            // Shaped types get a transparent stroke, overriding the colour just given.
            if (EditImage.HexagonImage || EditImage.PuzzleImage || EditImage.SnippetImage)
            { Rahmen.Stroke = Brushes.Transparent; }
        }

        public void Set_Radius(double rad)
        {
            if (EditImage.RoundImage == true)
            {
                // Round mode ignores rad and uses half the tile size, which turns the square frame
                // into a circle.
                Rahmen.RadiusX = Width/2;
                Rahmen.RadiusY = Height/2;
            }
            else
            {
                Rahmen.RadiusX = rad;
                Rahmen.RadiusY = rad;
            }
        }

        /// <summary>
        /// Changes only the frame's Fill and AktiveType; Set_Size has to run again for the fitting
        /// rule tied to AktiveType to apply to the new type.
        /// </summary>
        public void Set_Image_Type(Image_Type type)
        {
            switch(type) 
            { 
                case Image_Type.Normal:
                    Rahmen.Fill = Aktive_Image;
                    AktiveType = Image_Type.Normal;
                    break;

                case Image_Type.Hexagon:
                    Rahmen.Fill = Hexa_Image;
                    AktiveType = Image_Type.Hexagon;
                    break;

                case Image_Type.Snippet:
                    Rahmen.Fill = Snippet_Image;
                    AktiveType = Image_Type.Snippet;
                    break;

                case Image_Type.Puzzle:
                    Rahmen.Fill = Puzzle_Image;
                    AktiveType = Image_Type.Puzzle;
                    break;
                default:
                    break;
            }
        }

    }
}
