/*
 * Connects the mask selector, image list, colour scheme and sliders to the shared static EditImage
 * state, which lays the loaded images out over the active mask inside Image_Grid. Most handlers
 * write a slider or button value into an EditImage field and then call the matching EditImage
 * update so the grid redraws. Whenever image positions can change (new mask, new images, a
 * different count or type), Get_Image_Points is called with the active mask's source before
 * Update_All, because the positions come from that mask. Set_Type switches between the free layout
 * and the collage layouts by resetting slider ranges, preset values and which option rows are
 * visible. LoadFileName carries the current example set's name from loading to saving.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace ShapeX
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Name of the current example set. Loading an example or saving sets it, New clears it,
        /// and it prefills the save dialog.
        /// </summary>
        private string LoadFileName { get; set; }

        #region Start

        /// <summary>
        /// Handlers for buttons inside the mask, image-list and colour user controls are attached
        /// here in code. The directory check, example loading and first layout wait for the Loaded
        /// event.
        /// </summary>
        public MainWindow()
        {
            EditImage.Check_Root();
            InitializeComponent();

            Select_Mask_Option.STP_Mask.MouseDown += STP_Mask_MouseDown;
            Select_Mask_Option.BTN_ADD_MASK.MouseDown += BTN_ADD_MASK_MouseDown;
            Select_Mask_Option.BTN_REMOVE_MASK.MouseDown += BTN_REMOVE_MASK_MouseDown;
            Select_Mask_Option.New_Kat_Item.BTN_YES.MouseDown += BTN_YES_MouseDown;

            Show_Image_Options.BTN_REMOVE_IMAGE.MouseDown += BTN_REMOVE_IMAGE_MouseDown;
            Show_Image_Options.BTN_SAVE_IMAGE.MouseDown += BTN_SAVE_IMAGE_MouseDown;

            Color_Control_Options.MouseDown += Color_Control_Options_MouseDown;
            this.Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Saves the active image set as a .shX file, starting in the ShapeX_Example_Images folder
        /// under EditImage.Root_Folder, and does nothing when there are no images. Any exception
        /// from the dialog or from Save_Images is shown in a message box instead of propagating.
        /// </summary>
        private void BTN_SAVE_IMAGE_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Show_Image_Options.AktiveImages.Count == 0) { return; }

            var save_Dialog = new System.Windows.Forms.SaveFileDialog();
            save_Dialog.RestoreDirectory = true;
            // With AutoUpgradeEnabled off, WinForms shows its older dialog style.
            save_Dialog.AutoUpgradeEnabled = false;
            save_Dialog.Filter = "ShapeX Examples|*.shX";
            save_Dialog.InitialDirectory = System.IO.Path.Combine(EditImage.Root_Folder, "ShapeX_Example_Images");
            // After New, LoadFileName is empty, so the name box starts blank.
            save_Dialog.FileName = LoadFileName;
            save_Dialog.AddExtension = true;
            save_Dialog.DefaultExt = "shX";

            try
            {
                if (save_Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Even after OK, an empty name ends the save without writing anything.
                    if (save_Dialog.FileName == String.Empty) { return; }

                    Save_Image.Save_Images(Show_Image_Options.AktiveImages, save_Dialog.FileName);

                    // Only the bare name, without folder or extension, is kept. For example,
                    // C:\x\Beach.shX becomes Beach, which the image list shows and later saves
                    // reuse.
                    var name = System.IO.Path.GetFileNameWithoutExtension(save_Dialog.FileName);

                    LoadFileName = name;

                    Show_Image_Options.Set_Filename(name);
                    // The example grid is rebuilt so the file just written appears in it.
                    Load_Example_Images();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// If the example directory is missing, the user is asked whether to create it, and
        /// refusing shuts the application down. After that, the examples and categories are loaded
        /// and Set_Type applies the current layout type. The active mask, if there is one, is then
        /// applied to the grid.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Select_Mask_Option.Exist_Directory())
            {
                if (Select_Mask_Option.Message_Create_Direktory())
                {
                    Select_Mask_Option.Create_Direktory();
                }
                else
                {
                    // Shutdown does not end this method, so the return keeps the loading below
                    // from running while the application closes.
                    System.Windows.Application.Current.Shutdown();
                    return;
                }
            }


            Load_Example_Images();
            Select_Mask_Option.Load_Kategorie();

            Set_Type();

            if (Select_Mask_Option.AktiveMask == null) { return; }

            Image_Grid.Set_Mask(Select_Mask_Option.AktiveMask.Get_Mask());
        }

        /// <summary>
        /// Applies the colour scheme picked in Color_Control_Options: the grid background gets
        /// AktiveBrush and the draw area gets NormalBrush. In collage mode, image borders stay
        /// transparent and the border button shows the transparent button's foreground. In free
        /// mode, borders take the scheme's Borderbrush. Update_Border_Color then pushes the colour
        /// to the images already placed.
        /// </summary>
        private void Color_Control_Options_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image_Grid.Set_Background(Color_Control_Options.AktiveBrush);
            DrawArea.Background = Color_Control_Options.NormalBrush;
            var brush = Color_Control_Options.Borderbrush;

            if (EditImage.TypeCollage)
            {
                brush = System.Windows.Media.Brushes.Transparent;
                EditImage.Border_Color = brush;
                BTN_BORDER_COLOR.Set_Background(BTN_BORDER_COLOR_TRANSPARENT.Foreground);
            }
            else
            {
                EditImage.Border_Color = brush;
                BTN_BORDER_COLOR.Set_Background(brush);
            }

            EditImage.Update_Border_Color();
        }
        #endregion


        #region static Masks

        /// <summary>
        /// Deletes the active mask after confirmation. It does nothing when there are no masks or
        /// when a standard mask is selected.
        /// </summary>
        private void BTN_REMOVE_MASK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Select_Mask_Option.STP_Mask.Children.Count == 0) { return; }
            if (Select_Mask_Option.is_Standart_Mask()) { return; }


            var newWindow = new NEW_Window("Delete Mask ?");
            newWindow.Set_Image(Select_Mask_Option.AktiveMask);
            newWindow.Owner = Application.Current.MainWindow;
            newWindow.ShowDialog();

            // NEW_Window sets NewImage only when the user confirms. Closing it any other way keeps
            // the mask.
            if (!newWindow.NewImage) { return; }

            // The layout is rebuilt only when Delete_Aktive_Mask reports success.
            if (Select_Mask_Option.Delete_Aktive_Mask())
            {
                Set_Aktive_Mask();
            }
        }

        /// <summary>
        /// Opens the mask generator on the current category. If it produces an image, the mask
        /// stored at Save_Path is added, the category whose text matches the generator's
        /// Aktive_Kategorie is selected, and the layout is rebuilt on the active mask.
        /// </summary>
        private void BTN_ADD_MASK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var genMaskWindow = new Generate_Mask_Window(Select_Mask_Option.AktiveKategorie.Text);
            genMaskWindow.Owner = Application.Current.MainWindow;
            genMaskWindow.ShowDialog();

            if (genMaskWindow.AktiveImage == null) { return; }

            Select_Mask_Option.Add_New_Mask(genMaskWindow.Save_Path);

            // Every item with matching text is selected in turn, so if several share that text,
            // the last one stays active.
            foreach (Kategorie_Item item in Select_Mask_Option.STP_KATEGORIE.Children)
            {
                if (item.Text == genMaskWindow.Aktive_Kategorie)
                {
                    Select_Mask_Option.Set_Aktive_Kategorie(item);
                }
            }

            Set_Aktive_Mask();
        }

        /// <summary>
        /// Confirming the category dialog creates or removes a category, which can change the
        /// active mask, so the layout is rebuilt.
        /// </summary>
        private void BTN_YES_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Select_Mask_Option.Create_and_Remove_Kategorie();
            Set_Aktive_Mask();
        }

        private void STP_Mask_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Set_Aktive_Mask();
        }

        /// <summary>
        /// Rebuilds the whole layout for the active mask: it clears the placed images, recomputes
        /// positions from the mask source, and redraws. The mask is then set as the grid's mask
        /// only in filled mode and removed otherwise. It returns at once when no mask is active.
        /// </summary>
        private void Set_Aktive_Mask()
        {
            if (Select_Mask_Option.AktiveMask == null) { return; }

            Image_Grid.Image_Area.Children.Clear();

            EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource.ToString(), Image_Grid);

            EditImage.Update_All(Image_Grid);

            if (EditImage.FilledImage)
            {
                Image_Grid.Set_Mask(Select_Mask_Option.AktiveMask.Get_Mask());
            }
            else
            {
                Image_Grid.Remove_Mask();
            }

            // UpdateLayout runs first so RenderSize is current and the zoom is centred on the real
            // middle. For example, an 800x600 grid at zoom 1.5 scales about (400, 300).
            Image_Grid.UpdateLayout();
            Image_Grid.RenderTransform = new ScaleTransform(Slider_Zoom.Value, Slider_Zoom.Value, Image_Grid.RenderSize.Width / 2f, Image_Grid.RenderSize.Height / 2f);
        }

        #endregion

        #region Size and Option

        /// <summary>
        /// Removes the selected image from both EditImage and the image list. If images remain, the
        /// layout is redrawn; otherwise the grid is cleared and Dark_Grid is hidden.
        /// </summary>
        private void BTN_REMOVE_IMAGE_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Show_Image_Options.AktiveItem == null) { return; }

            EditImage.Remove_Image(Show_Image_Options.AktiveItem.Tag as Generated_Image);
            Show_Image_Options.RemoveImage();

            if (Show_Image_Options.AktiveImages.Count != 0)
            {
                EditImage.Update_All(Image_Grid);
            }
            else
            {
                Image_Grid.Image_Area.Children.Clear();
                Dark_Grid.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// The meaning of this slider depends on the type. In free mode it sets Anzahl. In collage
        /// mode the same value becomes Count_X, Count_Y and ImageSize, and positions are recomputed
        /// because the grid density changes. Without an active mask, collage mode returns before
        /// any redraw.
        /// </summary>
        private void Slider_Anzahl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!EditImage.TypeCollage)
            {
                // The cast truncates toward zero: 137.9 becomes 137.
                EditImage.Anzahl = (int)Slider_Anzahl.Value;
            }
            else
            {
                EditImage.Count_X = (int)Slider_Anzahl.Value;
                EditImage.Count_Y = (int)Slider_Anzahl.Value;

                if (Select_Mask_Option.AktiveMask == null) { return; }
                EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource, Image_Grid);

                EditImage.ImageSize = (int)Slider_Anzahl.Value;
            }

            EditImage.Update_All(Image_Grid);
        }

        /// <summary>
        /// Rotation only needs Update_Rotation, not a full Update_All, so positions stay as they
        /// are.
        /// </summary>
        private void Slider_Rotation_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            EditImage.Rotation = (int)Slider_Rotation.Value;
            EditImage.Update_Rotation();
        }

        /// <summary>
        /// Size and size variation both feed Update_Size, so either slider refreshes the sizes with
        /// the current value of the other.
        /// </summary>
        private void Slider_ImageSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            EditImage.ImageSize = (int)Slider_ImageSize.Value;
            EditImage.Update_Size();
        }

        private void Slider_ImageSize_Variation_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            EditImage.ImageSize_Variation = (int)Slider_ImageSize_Variation.Value;
            EditImage.Update_Size();
        }

        /// <summary>
        /// Border width is truncated to int, while Radius below keeps the slider's double value.
        /// </summary>
        private void Slider_Border_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            EditImage.Border = (int)Slider_Border.Value;
            EditImage.Update_Border();
        }

        private void Slider_Radius_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            EditImage.Radius = Slider_Radius.Value;
            EditImage.Update_Radius();
        }

        /// <summary>
        /// Lets the user pick any border colour and applies it to EditImage and to the button
        /// swatch.
        /// </summary>
        private void BTN_BORDER_COLOR_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var color_picker = new System.Windows.Forms.ColorDialog();
            // A cancelled dialog leaves the border colour as it was.
            if (color_picker.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }

            var c_Color = color_picker.Color;
            // The WinForms colour is rebuilt as a WPF colour with alpha kept, written as text such
            // as #FF336699, and parsed back for the brush.
            var color = System.Windows.Media.Color.FromArgb(c_Color.A, color_picker.Color.R, color_picker.Color.G, color_picker.Color.B).ToString();
            var brush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color));
            EditImage.Border_Color = brush;
            EditImage.Update_Border_Color();

            BTN_BORDER_COLOR.Set_Background(brush);
        }

        /// <summary>
        /// Sets transparent borders. The border button shows the transparent button's foreground as
        /// its swatch, because a transparent brush would not be visible.
        /// </summary>
        private void BTN_BORDER_COLOR_TRANSPARENT_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            BTN_BORDER_COLOR.Set_Background(BTN_BORDER_COLOR_TRANSPARENT.Foreground);
            EditImage.Border_Color = System.Windows.Media.Brushes.Transparent;
            EditImage.Update_Border_Color();
        }
        #endregion

        #region Zoom
        /// <summary>
        /// Scales the grid about the centre of its rendered size. With a 1000x500 grid and value 2,
        /// the centre is (500, 250).
        /// </summary>
        private void Slider_Zoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Transform transform = new ScaleTransform(Slider_Zoom.Value, Slider_Zoom.Value, Image_Grid.RenderSize.Width / 2f, Image_Grid.RenderSize.Height / 2f);
            Image_Grid.RenderTransform = transform;
        }

        /// <summary>
        /// Each wheel notch changes the zoom by one TickFrequency: up for a positive Delta, down
        /// otherwise. The slider keeps the value within its own Minimum and Maximum.
        /// </summary>
        private void Area_ScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                Slider_Zoom.Value += Slider_Zoom.TickFrequency;
            }
            else
            {
                Slider_Zoom.Value -= Slider_Zoom.TickFrequency;
            }
        }

        /// <summary>
        /// Resets the zoom to 1; the zoom slider's handler then applies it.
        /// </summary>
        private void btn_ZOOM_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Slider_Zoom.Value = 1;
        }
        #endregion

        #region Adding and Loading Images
        private void btn_AddImages_ClipBoard_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Pasting needs a mask to compute the image positions.
            if (Select_Mask_Option.AktiveMask == null) { return; }

            // Clipboard.GetImage returns null when the clipboard holds no image, and then nothing
            // changes.
            var bitmap = Clipboard.GetImage();

            if (bitmap == null) { return; }

            // The pasted bitmap joins the image list. The full list is then handed to EditImage,
            // positions are recomputed on the active mask, and Dark_Grid is shown.
            Show_Image_Options.Load_Clipboard_Image(bitmap);
            Show_Image_Options.Update_ShowImages();
            EditImage.AddImages(Show_Image_Options.AktiveImages);

            EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource.ToString(), Image_Grid);
            EditImage.Update_All(Image_Grid);

            Dark_Grid.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Lets the user pick one or more PNG or JPG files and loads them under the current
        /// LoadFileName. Any exception is shown in a message box.
        /// </summary>
        private void btn_AddImages_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Select_Mask_Option.AktiveMask == null) { return; }

            var picker = new OpenFileDialog();
            picker.Filter = "Image Files|*.png;*.jpg";
            picker.Multiselect = true;

            try
            {
                // ShowDialog returns a nullable bool; Value is true only for OK.
                if (picker.ShowDialog().Value)
                {
                    // Returns only when neither FileNames nor FileName yields a selection.
                    if (picker.FileNames.Length == 0 && picker.FileName == String.Empty) { return; }

                    Load_New_Images(picker.FileNames, null, LoadFileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region ShapeX_Examples

        /// <summary>
        /// Rebuilds the example grid with one Example_Item per file in the example folder, each
        /// wired to Load_Item_MouseDown. Any exception, for example from reading the folder, is
        /// swallowed, leaving the grid empty or partly filled.
        /// </summary>
        private void Load_Example_Images()
        {
            try
            {
                Example_Load_Grid.Clear();
                var path = System.IO.Path.Combine(EditImage.Root_Folder, "ShapeX_Example_Images");
                string[] files = System.IO.Directory.GetFiles(path);

                if (System.IO.Directory.Exists(path))
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        var item = new Example_Item(files[i]);
                        item.MouseDown += Load_Item_MouseDown;

                        Example_Load_Grid.Add(item);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// One click handler serves both deleting and loading examples, using flags the item sets.
        /// A delete that was not cancelled reloads the list so the removed file disappears. A
        /// cancelled delete only resets its flag, so the next click loads normally. Otherwise, with
        /// a mask active, the item's images load under its file name.
        /// </summary>
        private void Load_Item_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var item = sender as Example_Item;

            if (item.Delete && !item.CancelDelete)
            {
                Load_Example_Images();
                return;
            }

            if (item.CancelDelete)
            {
                item.CancelDelete = false;
                return;
            }

            if (Select_Mask_Option.AktiveMask == null) { return; }

            Dark_Grid.Visibility = System.Windows.Visibility.Visible;
            Load_New_Images(null, item.Images, item.FileName);
        }

        /// <summary>
        /// Loads images either from file paths (files non-null) or from ready bitmaps. Only the
        /// bitmap path also sets the name shown in the image list. Loading runs on
        /// Show_Image_Options.worker, so the layout is built in its RunWorkerCompleted handler,
        /// once AktiveImages holds the finished list.
        /// </summary>
        private void Load_New_Images(string[] files, List<BitmapImage> images, string filename)
        {
            Image_Grid.Image_Area.Children.Clear();
            LoadFileName = filename;
            if (files != null)
            {
                Show_Image_Options.Load_Images_From_String(files.ToList());
            }
            else
            {
                Show_Image_Options.Load_Images_From_File(images);
                Show_Image_Options.Set_Filename(LoadFileName);
            }

            Show_Image_Options.worker.RunWorkerCompleted += (sender, e) =>
            {
                EditImage.AddImages(Show_Image_Options.AktiveImages);
                // The active mask is read when the worker completes, not when loading starts.
                EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource.ToString(), Image_Grid);
                EditImage.Update_All(Image_Grid);
                Dark_Grid.Visibility = System.Windows.Visibility.Visible;
            };

        }

        #endregion

        #endregion

        #region Update and Save
        /// <summary>
        /// Forces a full redraw with the current settings.
        /// </summary>
        private void btn_UPDATE_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditImage.Update_All(Image_Grid);
        }

        /// <summary>
        /// Opens the save window on the current grid and does nothing if no images are placed.
        /// Before Save_Window receives the grid, it is set to zoom 1, aligned top-left, forced
        /// through layout, and Dark_Grid is hidden. Once the modal window closes, the earlier zoom
        /// and centred alignment come back, and Dark_Grid is shown regardless of its state before.
        /// </summary>
        private void btn_Save_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Image_Grid.Image_Area.Children.Count == 0) { return; }
            var zoom = Slider_Zoom.Value;

            Slider_Zoom.Value = 1;

            Image_Grid.HorizontalAlignment = HorizontalAlignment.Left;
            Image_Grid.VerticalAlignment = VerticalAlignment.Top;
            Image_Grid.InvalidateVisual();
            Image_Grid.UpdateLayout();

            Dark_Grid.Visibility = System.Windows.Visibility.Hidden;

            var save_Window = new Save_Window(Image_Grid, DrawArea.Background);
            save_Window.Owner = this;
            save_Window.ShowDialog();

            Slider_Zoom.Value = zoom;

            Image_Grid.HorizontalAlignment = HorizontalAlignment.Center;
            Image_Grid.VerticalAlignment = VerticalAlignment.Center;

            Dark_Grid.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        #region Muster

        /// <summary>
        /// Applies the settings of the current layout type. Collage sets the count range to 20–100
        /// in steps of 5, mirrors that slider, and allows borders up to 10. Free mode sets 50–800
        /// in steps of 50 and allows borders up to 5. Each branch sets preset slider values, writes
        /// them into EditImage, sets which option rows are visible through their heights, and
        /// finally recomputes positions and redraws when a mask is active.
        /// </summary>
        private void Set_Type()
        {
            if (EditImage.TypeCollage)
            {
                EditImage.NormalImage = true;
                Slider_Anzahl.Minimum = 20;
                Slider_Anzahl.Maximum = 100;
                // A horizontal scale of -1 mirrors the count slider, so in collage mode it runs
                // right to left.
                Slider_Anzahl.RenderTransform = new ScaleTransform(-1, 1, Slider_Anzahl.RenderSize.Width / 2f, Slider_Anzahl.RenderSize.Height / 2f);
                Slider_Anzahl.TickFrequency = 5;
                Slider_Border.Maximum = 10;

                if (EditImage.FilledImage)
                {
                    Slider_Anzahl.Value = Slider_Anzahl.Maximum;
                    Slider_Border.Value = 1;
                }
                else
                {
                    Slider_Anzahl.Value = 20;
                    Slider_Border.Value = 1;
                }

                Slider_ImageSize.Value = Slider_ImageSize.Minimum;
                Slider_ImageSize_Variation.Value = Slider_ImageSize_Variation.Minimum;
                Slider_Rotation.Value = Slider_Rotation.Minimum;
                Slider_Radius.Value = Slider_Radius.Minimum;


                EditImage.Anzahl = (int)Slider_Anzahl.Value;
                EditImage.Border = (int)Slider_Border.Value;
                EditImage.ImageSize = (int)Slider_ImageSize.Minimum;
                EditImage.ImageSize_Variation = (int)Slider_ImageSize_Variation.Minimum;
                EditImage.Rotation = (int)Slider_Rotation.Minimum;
                EditImage.Radius = Slider_Radius.Minimum;
                EditImage.Border_Color = System.Windows.Media.Brushes.Transparent;
                BTN_BORDER_COLOR.Set_Background(BTN_BORDER_COLOR_TRANSPARENT.Foreground);

                // A height of 0 hides an option row. Collages keep only the border row and, for
                // rectangles, the radius row.
                ImageType.Height = 0;
                ImageBorder.Height = 70;
                ImageSize.Height = 0;
                ImageVariation.Height = 0;
                ImageRotation.Height = 0;

                if (!EditImage.HexagonImage && !EditImage.RoundImage)
                {
                    ImageRadius.Height = 70;
                }
                else
                {
                    ImageRadius.Height = 0;
                }

                EditImage.Count_X = EditImage.Anzahl;
                EditImage.Count_Y = EditImage.Anzahl;
                EditImage.ImageSize = EditImage.Count_X;

                if (Select_Mask_Option.AktiveMask == null) { return; }
                EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource, Image_Grid);

                EditImage.Update_All(Image_Grid);
            }
            else
            {
                EditImage.NormalImage = true;
                // Resets the image type to normal. That handler ignores its arguments, so null is
                // passed for both.
                BTN_NORMAL_IMAGE_MASK_MouseDown(null, null);

                Slider_Anzahl.Minimum = 50;
                Slider_Anzahl.Maximum = 800;
                Slider_Anzahl.TickFrequency = 50;
                Slider_Anzahl.RenderTransform = new ScaleTransform(1, 1, Slider_Anzahl.RenderSize.Width / 2f, Slider_Anzahl.RenderSize.Height / 2f);
                Slider_Border.Maximum = 5;

                if (EditImage.FilledImage)
                {
                    // Filled free layouts use 250 images at size 115 with full variation and
                    // rotation on a 50x50 grid. Unfilled ones use size 60, no variation and
                    // rotation 30 on a 10x10 grid.
                    Slider_Anzahl.Value = 250;
                    Slider_ImageSize.Value = 115;
                    Slider_ImageSize_Variation.Value = Slider_ImageSize_Variation.Maximum;
                    Slider_Rotation.Value = Slider_Rotation.Maximum;
                    EditImage.Count_X = 50;
                    EditImage.Count_Y = 50;
                }
                else
                {
                    Slider_Anzahl.Value = 250;
                    Slider_ImageSize.Value = 60;
                    Slider_ImageSize_Variation.Value = 0;
                    Slider_Rotation.Value = 30;
                    EditImage.Count_X = 10;
                    EditImage.Count_Y = 10;
                }

                EditImage.Anzahl = (int)Slider_Anzahl.Value;
                EditImage.ImageSize = (int)Slider_ImageSize.Value;
                EditImage.ImageSize_Variation = (int)Slider_ImageSize_Variation.Value;
                EditImage.Rotation = (int)Slider_Rotation.Value;
                EditImage.Border = (int)Slider_Border.Value;
                // In free mode all option rows are shown and borders take the colour scheme's
                // border brush.
                EditImage.Radius = (int)Slider_Radius.Value;
                ImageType.Height = 40;
                ImageSize.Height = 70;
                ImageVariation.Height = 70;
                ImageRotation.Height = 70;
                ImageBorder.Height = 70;
                ImageRadius.Height = 70;

                EditImage.Border_Color = Color_Control_Options.Borderbrush;
                BTN_BORDER_COLOR.Set_Background(Color_Control_Options.Borderbrush);

                if (Select_Mask_Option.AktiveMask == null) { return; }
                EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource, Image_Grid);

                EditImage.Update_All(Image_Grid);
            }
        }

        /// <summary>
        /// Each type button sets the shape flags and calls Set_Type. It then highlights itself with
        /// its OpacityMask brush and greys the other type buttons.
        /// </summary>
        private void btn_FREE_TYPE_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditImage.TypeCollage = false;
            EditImage.RoundImage = false;
            EditImage.HexagonImage = false;
            EditImage.SnippetImage = false;
            EditImage.PuzzleImage = false;
            Set_Type();
            btn_FREE_TYPE.Background = btn_FREE_TYPE.OpacityMask;
            btn_RECTANGLE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_ELLIPSE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_HEXAGON_TYPE.Background = System.Windows.Media.Brushes.Gray;

            // Set_Type reset the image type to normal in free mode, so the image-type buttons are
            // highlighted to match.
            BTN_NORMAL_IMAGE_MASK.Background = System.Windows.Media.Brushes.White;
            BTN_PUZZLE_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;
            BTN_SNIPPET_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;
        }

        private void btn_RECTANGLE_TYPE_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditImage.TypeCollage = true;
            EditImage.RoundImage = false;
            EditImage.HexagonImage = false;
            EditImage.SnippetImage = false;
            EditImage.PuzzleImage = false;
            Set_Type();
            btn_FREE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_RECTANGLE_TYPE.Background = btn_RECTANGLE_TYPE.OpacityMask;
            btn_ELLIPSE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_HEXAGON_TYPE.Background = System.Windows.Media.Brushes.Gray;
        }

        private void btn_ELLIPSE_TYPE_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditImage.TypeCollage = true;
            EditImage.RoundImage = true;
            EditImage.HexagonImage = false;
            EditImage.SnippetImage = false;
            EditImage.PuzzleImage = false;
            Set_Type();
            btn_FREE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_RECTANGLE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_ELLIPSE_TYPE.Background = btn_ELLIPSE_TYPE.OpacityMask;
            btn_HEXAGON_TYPE.Background = System.Windows.Media.Brushes.Gray;
        }

        private void btn_HEXAGON_TYPE_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditImage.TypeCollage = true;
            EditImage.RoundImage = false;
            EditImage.HexagonImage = true;
            EditImage.SnippetImage = false;
            EditImage.PuzzleImage = false;
            Set_Type();
            btn_FREE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_RECTANGLE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_ELLIPSE_TYPE.Background = System.Windows.Media.Brushes.Gray;
            btn_HEXAGON_TYPE.Background = btn_HEXAGON_TYPE.OpacityMask;
        }

        /// <summary>
        /// Switches to the UmdrehenImage arrangement and recomputes positions. It is ignored in
        /// filled mode, where these buttons are also disabled.
        /// </summary>
        private void btn_GEDREHT_MASK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (EditImage.FilledImage) { return; }


            EditImage.UmdrehenImage = true;

            EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource, Image_Grid);
            EditImage.Update_All(Image_Grid);


            btn_GEDREHT_MASK.Background = btn_GEDREHT_MASK.OpacityMask;
            btn_NORMAL_MASK.Background = System.Windows.Media.Brushes.Gray;
        }

        /// <summary>
        /// Returns to the normal arrangement and recomputes positions on the active mask.
        /// </summary>
        private void btn_NORMAL_MASK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditImage.UmdrehenImage = false;

            EditImage.Get_Image_Points(Select_Mask_Option.AktiveMask.ImageSource, Image_Grid);
            EditImage.Update_All(Image_Grid);

            btn_GEDREHT_MASK.Background = System.Windows.Media.Brushes.Gray;
            btn_NORMAL_MASK.Background = btn_NORMAL_MASK.OpacityMask;
        }

        /// <summary>
        /// Turns filled mode off: it re-enables the arrangement buttons, removes the mask from the
        /// grid, and lets Set_Type apply the unfilled presets.
        /// </summary>
        private void btn_IMAGE_BORDER_OFF_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btn_NORMAL_MASK.IsEnabled = true;
            btn_GEDREHT_MASK.IsEnabled = true;

            btn_NORMAL_MASK.Opacity = 1;
            btn_GEDREHT_MASK.Opacity = 1;

            EditImage.FilledImage = false;

            Image_Grid.Remove_Mask();
            Set_Type();

            btn_IMAGE_BORDER_ON.Background = System.Windows.Media.Brushes.Gray;
            btn_IMAGE_BORDER_OFF.Background = btn_IMAGE_BORDER_OFF.OpacityMask;
        }

        /// <summary>
        /// Turns filled mode on: it dims and disables the arrangement buttons, sets the active mask
        /// on the grid, and lets Set_Type apply the filled presets.
        /// </summary>
        private void btn_IMAGE_BORDER_ON_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btn_NORMAL_MASK.IsEnabled = false;
            btn_GEDREHT_MASK.IsEnabled = false;

            btn_NORMAL_MASK.Opacity = 0.2;
            btn_GEDREHT_MASK.Opacity = 0.2;

            EditImage.FilledImage = true;

            Image_Grid.Set_Mask(Select_Mask_Option.AktiveMask.Get_Mask());
            Set_Type();

            btn_IMAGE_BORDER_ON.Background = btn_IMAGE_BORDER_ON.OpacityMask;
            btn_IMAGE_BORDER_OFF.Background = System.Windows.Media.Brushes.Gray;
        }

        /// <summary>
        /// After confirmation, resets the image list and EditImage, clears the file name and the
        /// grid, and hides Dark_Grid.
        /// </summary>
        private void btn_NEW_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var newWindow = new NEW_Window("New ShapeX - Collage ?");
            newWindow.Owner = this;
            newWindow.ShowDialog();

            if (!newWindow.NewImage) { return; }

            Show_Image_Options.NEW();
            EditImage.NEW();
            LoadFileName = String.Empty;
            Image_Grid.Image_Area.Children.Clear();
            Dark_Grid.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Normal images show the border and radius rows and turn on ShadowImage. The puzzle and
        /// snippet handlers below hide those rows and turn it off. Each then sets the image type on
        /// EditImage and redraws.
        /// </summary>
        private void BTN_NORMAL_IMAGE_MASK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ImageBorder.Height = 70;
            ImageRadius.Height = 70;

            EditImage.PuzzleImage = false;
            EditImage.SnippetImage = false;
            EditImage.NormalImage = true;
            EditImage.ShadowImage = true;

            BTN_NORMAL_IMAGE_MASK.Background = System.Windows.Media.Brushes.White;
            BTN_PUZZLE_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;
            BTN_SNIPPET_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;

            EditImage.Update_Image_Type(CollageImage.Image_Type.Normal);

            EditImage.Update_All(Image_Grid);
        }

        private void BTN_PUZZLE_IMAGE_MASK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ImageBorder.Height = 0;
            ImageRadius.Height = 0;

            EditImage.PuzzleImage = true;
            EditImage.SnippetImage = false;
            EditImage.NormalImage = false;
            EditImage.ShadowImage = false;

            BTN_NORMAL_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;
            BTN_PUZZLE_IMAGE_MASK.Background = System.Windows.Media.Brushes.White;
            BTN_SNIPPET_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;

            EditImage.Update_Image_Type(CollageImage.Image_Type.Puzzle);

            EditImage.Update_All(Image_Grid);
        }

        private void BTN_SNIPPET_IMAGE_MASK_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ImageBorder.Height = 0;
            ImageRadius.Height = 0;

            EditImage.PuzzleImage = false;
            EditImage.SnippetImage = true;
            EditImage.NormalImage = false;
            EditImage.ShadowImage = false;

            BTN_NORMAL_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;
            BTN_PUZZLE_IMAGE_MASK.Background = System.Windows.Media.Brushes.Gray;
            BTN_SNIPPET_IMAGE_MASK.Background = System.Windows.Media.Brushes.White;

            EditImage.Update_Image_Type(CollageImage.Image_Type.Snippet);

            EditImage.Update_All(Image_Grid);
        }

        /// <summary>
        /// Shows the info window as a modal dialog owned by this window.
        /// </summary>
        private void Logo_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var info = new INFO_Window();

            info.Owner = this;
            info.ShowDialog();
        }

        /// <summary>
        /// Toggles the shadow around the image area and shows the new state on the button.
        /// </summary>
        private void btn_SHADOW_ON_OFF_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditImage.ImageArea_Shadow = !EditImage.ImageArea_Shadow;

            if (EditImage.ImageArea_Shadow)
            {
                btn_SHADOW_ON_OFF.Background = btn_SHADOW_ON_OFF.OpacityMask;
                Image_Grid.Show_Shadow(true);
            }
            else
            {
                btn_SHADOW_ON_OFF.Background = System.Windows.Media.Brushes.Gray;
                Image_Grid.Show_Shadow(false);
            }
        }
       #endregion
    }
}
