/*
 * A 140×140 tile for one saved image set on disk. It loads the images from the given path, shows
 * the file name without extension and the image count, and fills a preview grid with thumbnails.
 * Hovering makes the tile fully opaque and shows the info grid; leaving hides it again. The remove
 * button asks for confirmation in a dialog owned by the main window. On confirmation it deletes
 * the file and sets Delete; on refusal it sets CancelDelete, so the hosting code can read either
 * flag afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using CollApp;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for Example_Item.xaml
    /// </summary>
    public partial class Example_Item : UserControl
    {
        public List<BitmapImage> Images { get; private set; }
        public string FileName { get; private set; }
        /// <summary>
        /// The full path given to the constructor, kept so the remove button can delete that exact
        /// file.
        /// </summary>
        private string DeletePath;
        public bool Delete { get; private set; }
        public bool CancelDelete { get; set; }

        public Example_Item(string path)
        {
            InitializeComponent();

            Width = 140;
            Height = 140;
            Margin = new Thickness(5);

            Opacity = 0.5;
            Cursor = Cursors.Hand;
            MouseMove += new MouseEventHandler(Example_Item_MouseMove);
            MouseLeave += new MouseEventHandler(Example_Item_MouseLeave);

            DeletePath = path;

            Images = Save_Image.Load_Images(path);

            FileName = System.IO.Path.GetFileNameWithoutExtension(path);

            lbl_Name.Content = FileName.ToString();
            lbl_Anzahl.Content = Images.Count.ToString() + " - images";

            int row = 0;

            // Puts one image into each cell until the images run out. Cells left over stay empty,
            // and images beyond the cell count get no preview, though the label still counts them.
            for (int i = 0; i < Preview_Grid.ColumnDefinitions.Count; i++)
            {
                for (int a = 0; a < Preview_Grid.RowDefinitions.Count; a++)
                {
                    // This return leaves the whole constructor, so any setup added after the loop
                    // would be skipped whenever the images end early.
                    if (row == Images.Count)
                        return;

                    Image img = new Image();
                    img.Margin = new Thickness(1);
                    img.Stretch = Stretch.UniformToFill;
                    img.Source = Images[row];
                    Preview_Grid.Children.Add(img);

                    Grid.SetRow(img, i);
                    Grid.SetColumn(img, a);


                    row++;
                }
            }
        }

        private void Example_Item_MouseLeave(object sender, MouseEventArgs e)
        {
            Opacity = 0.5;
            Info_Grid.Opacity = 0;
        }

        private void Example_Item_MouseMove(object sender, MouseEventArgs e)
        {
            Opacity = 1;
            Info_Grid.Opacity = 1;
        }

        private void BTN_REMOVE_MouseDown(object sender, MouseButtonEventArgs e)
        {
            NEW_Window See = new NEW_Window(FileName + ": " + Images.Count.ToString() + " images - Remove ?");
            See.Owner = App.Current.MainWindow;
            See.ShowDialog();

            // The dialog's NewImage flag serves as the yes answer; anything else cancels, and the
            // file is kept.
            if (!See.NewImage)
            {
                CancelDelete = true;
                return;
            }

            // If the file is already gone, nothing is deleted and Delete stays false.
            if (File.Exists(DeletePath))
            {
                System.IO.File.Delete(DeletePath);
                Delete = true;
            }


        }
    }
}
