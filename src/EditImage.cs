/*
 * Holds the collage settings and working data in static fields and turns a mask bitmap into tiles
 * on an ImageArea. Get_Image_Points samples the bitmap on a grid to fill Points and Farben and
 * sizes the area. AddImages stores the pictures in Bilder, and Update_Images then builds one
 * CollageImage per chosen point into Aktive_Images. The other Update_ methods restyle the tiles
 * already in Aktive_Images from the current settings, so Update_Images has to run before them;
 * Update_All runs the whole chain in the order the tiles need. CollageImage also reads the flags
 * here when tiles are built or styled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using w = System.Windows;
using wm = System.Windows.Media;
using d = System.Drawing;
using dd = System.Drawing.Imaging;

namespace ShapeX
{
    class EditImage
    {
        
        #region Definiton

        public const int ANZAHL_FREE = 250;
        public const int SIZE_FREE = 60;
        public const int VARIATION_FREE = 0;
        public const int ROTATION_FREE = 30;
        public const int BORDER_FREE = 2;
        public const double RADIUS_FREE = 1;
        public const int ANZAHL_TYPE = 20;
        public const int BORDER_TYPE = 1;
        public const int LOAD_IMAGE_SIZE = 300;

        /// <summary>
        /// Sampling step of Get_Image_Points in bitmap pixels; in hexagon mode Count_Y is
        /// overwritten with three quarters of Count_X.
        /// </summary>
        public static double Count_X = 10;
        public static double Count_Y = 10;

        /// <summary>
        /// Alpha threshold (0 to 255) for the outline modes; a pixel whose alpha equals it is kept
        /// in neither mode.
        /// </summary>
        public static int Transparent_Toleranz = 250;

        /// <summary>
        /// Upper limit on the number of tiles placed outside collage mode.
        /// </summary>
        public static int Anzahl = 250;
        public static double ImageSize = 115;
        public static int ImageSize_Variation = 0;
        public static int Rotation = 30;
        public static int Border = 1;
        public static double Radius = 1;
        public static Brush Border_Color = Brushes.White;
        public static int AbstandArea = 40;


        /// <summary>
        /// When true, every sampled point gets a tile at its own position and aspect fitting is
        /// skipped; when false, at most Anzahl points are picked at random.
        /// </summary>
        public static bool TypeCollage = false;
        public static bool RoundImage = false;
        public static bool HexagonImage = false;
        public static bool SkrewImage = false;
        public static bool NormalImage = true;
        public static bool SnippetImage = false;
        public static bool PuzzleImage = false;
        public static bool ShadowImage = false;
        public static bool FilledImage = true;
        public static bool UmdrehenImage = false;
        public static bool ImageArea_Shadow = false;

        /// <summary>
        /// Points and Farben are filled in parallel, so the same index refers to one sample and its
        /// colour.
        /// </summary>
        public static List<Point> Points;
        public static List<d.Color> Farben;
        public static List<CollageImage> Aktive_Images;
        public static List<Generated_Image> Bilder;

        public static string Root_Folder;
        
        public static void Check_Root()
        {
            string ApplicationData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string AktiveFokus = System.AppDomain.CurrentDomain.BaseDirectory;

            // Application data is used only if both folders exist there; otherwise the program's
            // base directory is the root.
            if (System.IO.Directory.Exists(System.IO.Path.Combine(ApplicationData, "ShapeX_Example_Images")) &&
                System.IO.Directory.Exists(System.IO.Path.Combine(ApplicationData, "ShapeX_Mask")))
            {
                Root_Folder = ApplicationData;
            }
            else
            {
                Root_Folder = AktiveFokus;
            }
        }

        public static void Get_Image_Points(string imagesource, ImageArea bg)
        {
            d.Bitmap bmp = new d.Bitmap(imagesource);

            Points = new List<Point>();
            Farben = new List<d.Color>();

            d.Color farbe;
            bool shift = false;

            if (HexagonImage == true) { Count_Y = Count_X; Count_Y *= 0.75; }

            // Samples cell centres: with Count_X 10 and a bitmap 35 pixels wide, x runs 5, 15, 25
            // and the stored X1 is the cell's left edge 0, 10, 20.
            for (var x = Count_X / 2; x < bmp.Width; x += Count_X)
            {
                shift = false;
                for (var y = Count_Y / 2; y < bmp.Height; y += Count_Y)
                {

                    double X1 = x - Count_X / 2;
                    double Y1 = y - Count_Y / 2;


                    if (HexagonImage)
                    {
                        // Every second row in a column is moved right by half a step, giving the
                        // staggered hexagon layout; shift restarts with each column.
                        if (shift == true) { X1 = x; }
                        shift = !shift;
                    }



                    farbe = bmp.GetPixel((int)(X1), (int)(Y1));

                    // Without Filled, opaque pixels are kept, or with Umdrehen the transparent
                    // ones, so the tiles follow either the mask's shape or its gaps.
                    if (UmdrehenImage == false && FilledImage == false && farbe.A > Transparent_Toleranz)
                    {
                        Points.Add(new Point(X1, Y1)); 
                        Farben.Add(farbe);
                    }

                    if (UmdrehenImage == true && FilledImage == false && farbe.A < Transparent_Toleranz)
                    {
                        Points.Add(new Point(X1, Y1));
                        Farben.Add(farbe);
                    }

                    if (FilledImage == true)
                    {
                        Points.Add(new Point(X1, Y1));
                        Farben.Add(farbe);
                    }

                    
                }
                
                
            }

            double BildbreiteB = bmp.Width;
            double BildhoeheB = bmp.Height;

            // Outline modes add AbstandArea on each side, so a 500x400 mask with margin 40 makes
            // an area of 580x480; the mask size is passed separately.
            if(FilledImage == false)
            {
                BildbreiteB = bmp.Width + AbstandArea*2;
                BildhoeheB = bmp.Height + AbstandArea*2;
            }

            bg.Set_Size(BildbreiteB, BildhoeheB, bmp.Width, bmp.Height);
            bmp.Dispose();

        }

        /// <summary>
        /// Debug overlay that draws a small red mark at each sampled point, labelled with its index
        /// in Points.
        /// </summary>
        public static void Show_Raster(ImageArea bg)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                System.Windows.Controls.Label lbl = new System.Windows.Controls.Label();
                lbl.Width = 3;
                lbl.Height = 3;
                lbl.BorderBrush = wm.Brushes.Red;
                lbl.BorderThickness = new Thickness(3);
                lbl.Content = i.ToString();

                bg.Image_Area.Children.Add(lbl);

                Canvas.SetLeft(lbl, Points[i].X - lbl.Width/2);
                Canvas.SetTop(lbl, Points[i].Y - lbl.Height/2);
            }
        }
        
        private static System.Random rand = new System.Random();
        public static void AddImages(List<Generated_Image> images)
        {
            Bilder = new List<Generated_Image>();
            Bilder.AddRange(images);
        }

        public static void Update_Images(ImageArea bg)
        {
            // Without pictures nothing is cleared or rebuilt, and Aktive_Images keeps its previous
            // tiles.
            if (Bilder == null || Bilder.Count == 0) { return; }
            bg.Image_Area.Children.Clear();

            // Working copy from which used points are removed, so random placement never puts two
            // tiles on one point.
            List<Point> AnzahlPoints = new List<Point>();
            AnzahlPoints.AddRange(Points);

            Aktive_Images = new List<CollageImage>();

            for (int i = 0; i < Points.Count; i++)
            {
                

                // Stops after Anzahl tiles outside collage mode; with fewer points than Anzahl,
                // every point gets a tile.
                if (i == Anzahl && TypeCollage == false)
                {
                    return;
                }


                // Pictures are chosen at random, with repeats allowed.
                int WelchesBild = rand.Next(0, Bilder.Count);

                CollageImage neuIMG = new CollageImage(Bilder[WelchesBild], bg);
                bg.Image_Area.Children.Add(neuIMG);

                double X1 = 0;
                double Y1 = 0;

                if (TypeCollage == false)
                {
                    int welcherPoint = rand.Next(0, AnzahlPoints.Count);
                    X1 = AnzahlPoints[welcherPoint].X;
                    Y1 = AnzahlPoints[welcherPoint].Y;
                    AnzahlPoints.Remove(AnzahlPoints[welcherPoint]);
                }
                else
                {
                    X1 = Points[i].X;
                    Y1 = Points[i].Y;
                }

                neuIMG.Set_Position(X1, Y1);
                // The loop index is used as z-order, so later tiles draw above earlier ones.
                neuIMG.Set_ZIndex(i);

                Aktive_Images.Add(neuIMG);
            }

        }

        /// <summary>
        /// Bounding box of the sample points, with coordinates truncated to int; an empty Points
        /// list makes the [0] index throw.
        /// </summary>
        public static Rect getSize()
        {
            Rect RaumGroesse = new Rect();

            List<Point> NachX = Points.OrderBy(x => x.X).ToList();

            int X1 = (int)NachX[0].X;
            int X2 = (int)NachX[NachX.Count - 1].X;

            List<Point> NachY = Points.OrderBy(y => y.Y).ToList();

            int Y1 = (int)NachY[0].Y;
            int Y2 = (int)NachY[NachY.Count - 1].Y;

            RaumGroesse = new Rect(new Point(X1, Y1), new Point(X2, Y2));
            return RaumGroesse;
        }

        public static void Update_Rotation()
        {
            if (Bilder == null || Bilder.Count == 0) { return; }
            


            foreach (CollageImage i in Aktive_Images)
            {
                // The upper bound is exclusive, so with Rotation 30 the angle ranges from -30 to
                // 29 degrees; with Rotation 0 it is always 0.
                int rot = rand.Next(-Rotation, Rotation);
                i.Set_Rotation(rot);
            }



        }

        public static void Update_Size()
        {
            if (Bilder == null || Bilder.Count == 0) { return; }

            foreach (CollageImage i in Aktive_Images)
            {
                // With variation 0 both bounds are equal and every tile gets exactly ImageSize
                // (truncated to int); otherwise sizes range from ImageSize up to one less than
                // ImageSize plus the variation.
                double size = rand.Next((int)ImageSize, (int)ImageSize + ImageSize_Variation);
                i.Set_Size(size);
                // Re-centres the tile because Set_Size changed the Width and Height used for the
                // Canvas offsets.
                Canvas.SetLeft(i, i.Position.X - size / 2);
                Canvas.SetTop(i, i.Position.Y - size / 2);
            }
            
        }

        public static void Update_Border()
        {
            if (Bilder == null || Bilder.Count == 0) { return; }

            foreach (CollageImage i in Aktive_Images)
            {
                i.Set_Border(Border);
            }

        }

        public static void Update_Border_Color()
        {
            if (Bilder == null || Bilder.Count == 0) { return; }

            foreach (CollageImage i in Aktive_Images)
            {
                i.Set_Border_Color(Border_Color);
            }


        }

        public static void Update_Radius()
        {
            if (Bilder == null || Bilder.Count == 0) { return; }

            foreach (CollageImage i in Aktive_Images)
            {
                i.Set_Radius(Radius);
            }
        }

        public static void Update_Image_Type(CollageImage.Image_Type type)
        {
            if (Bilder == null || Bilder.Count == 0) { return; }

            foreach (CollageImage i in Aktive_Images)
            {
                i.Set_Image_Type(type);
            }
        }
        public static void Remove_Image(Generated_Image aktiveimage)
        {
            // Affects only the next Update_Images; tiles already built keep their picture.
            Bilder.Remove(aktiveimage);
        }

        public static void NEW()
        {
            Bilder = new List<Generated_Image>();
        }

        public static void Update_All(ImageArea Image_Grid)
        {
            // The rebuild comes first because the later steps act on Aktive_Images; size comes
            // before rotation and radius because both read the new Width.
            Update_Images(Image_Grid);
            Update_Size();
            Update_Rotation();
            Update_Border();
            Update_Border_Color();
            Update_Radius();
        }
                
        #endregion
    }
}
