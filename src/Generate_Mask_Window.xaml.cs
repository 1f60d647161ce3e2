/*
 * Lets the user build a mask image from a PNG file, the clipboard or typed text, and save it as a
 * PNG in a chosen category folder. The constructor fills the font list from the installed fonts
 * and the category list from the subfolders of the mask root folder. Each source button resets
 * shared state first and then fills AktiveImage. OK calls Save, marks the result as kept and
 * closes. A caller reads AktiveImage, Save_Path and Aktive_Kategorie after the window closes;
 * closing without OK clears the first two.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using System.Drawing.Text;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for Generate_Mask_Window.xaml
    /// </summary>
    public partial class Generate_Mask_Window : Window
    {
        /// <summary>
        /// True only in text mode, where Save renders the typed text instead of using an image
        /// loaded earlier.
        /// </summary>
        private Boolean Text_Image;
        /// <summary>
        /// Set by OK just before Close, so the Closing handler keeps the result instead of
        /// resetting it.
        /// </summary>
        private Boolean Save_Image;

        private ListBoxItem startFont;
        /// <summary>
        /// Font used to render the text mask, kept in step with the box_Font selection.
        /// </summary>
        private Typeface Aktive_Font;

        public BitmapImage AktiveImage { get; private set; }
        public String Save_Path { get; private set; }
        public String Aktive_Kategorie { get; private set; }

        public Generate_Mask_Window(String Kategorie)
        {
            InitializeComponent();
            Aktive_Kategorie = Kategorie;
            Closing += new System.ComponentModel.CancelEventHandler(Generate_Mask_Window_Closing);

            // Stays an empty item unless an installed family named Arial is found below.
            startFont = new ListBoxItem();

            InstalledFontCollection ifc = new InstalledFontCollection();

            ListBoxItem item;

            foreach (System.Drawing.FontFamily ff in ifc.Families)
            {
                item = new ListBoxItem();
                item.Content = ff.Name;
                item.FontFamily = new System.Windows.Media.FontFamily(ff.Name.ToString());
                box_Font.Items.Add(item);

                if(ff.Name == "Arial")
                {
                    startFont = item;
                }
            }

            // Selecting fires box_Font_SelectionChanged, but the next line sets the rendering font
            // to Arial regardless.
            box_Font.SelectedItem = startFont;

            Aktive_Font = new Typeface("Arial");

            #region Generate Categorien

            
            ListBoxItem Item;

            String path = System.IO.Path.Combine(EditImage.Root_Folder, "ShapeX_Mask");                                     //Root_Ordner für die Mask Bestimmen
            DirectoryInfo Root_Ordner = new DirectoryInfo(path);                                                            //Ordnerinformationen erstellen von Root Ordner

            // Each subfolder becomes a category; the save path is later built from its display
            // name, not from the Tag.
            DirectoryInfo[] Sub_Ordner = Root_Ordner.GetDirectories();
            foreach(DirectoryInfo info in Sub_Ordner)
            {
                Item = new ListBoxItem();
                Item.Content = info.Name;
                Item.Tag = info.FullName;                                                                                   //Item.Tag bekommt vollen Pfad
                box_Select_Kategorie.Items.Add(Item); 

                if(info.Name == Aktive_Kategorie)
                {
                    box_Select_Kategorie.SelectedItem = Item;                                                               //Manche Kategorie an Punkt wählen
                }
            }

            #endregion
        }

        /// <summary>
        /// Runs on every close, including the Close in BTN_OK_MouseDown; without OK it clears
        /// AktiveImage and Save_Path so the caller sees no result.
        /// </summary>
        void Generate_Mask_Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Save_Image)
            {
                Zurücksetzen();
            }
        }

        private void Save()
        {

            // Whitespace-only text gives no mask: AktiveImage then stays null from the reset done
            // on entering text mode, and the next check aborts.
            if (Text_Image && txt_Text.Text != String.Empty && txt_Text.Text.Trim().Length > 0)
            {
                AktiveImage = GenerateMask.Get_Text_Mask(txt_Text.Text, Aktive_Font);
            }


            // Nothing to save, so reset, which leaves Save_Path empty for the caller to test.
            if (AktiveImage == null)
            {
                Zurücksetzen();
                return;
            }


            // Joins the root folder and the category name, so the file lands in the subfolder
            // selected in box_Select_Kategorie.
            String directory = EditImage.Root_Folder + @"/ShapeX_Mask/" + Aktive_Kategorie;
            // The name is the upper-case hex of the hash of the current tick count; for example, a
            // hash of 6699 (0x1A2B) gives 1A2B.png.
            String filename = DateTime.Now.Ticks.GetHashCode().ToString("x").ToUpper() + ".png"; 
            String file = System.IO.Path.Combine(directory, filename);


            GenerateMask.Save_Mask(file, AktiveImage);
            Save_Path = file;

        }

        /// <summary>
        /// Returns the window to image mode with no result: preview shown, text box hidden and
        /// cleared, font list disabled and dimmed.
        /// </summary>
        private void Zurücksetzen()
        {
            
            Preview_Image.Visibility = Visibility.Visible;
            txt_Text.Visibility = Visibility.Hidden;

            AktiveImage = null;
            Save_Path = String.Empty;

            Text_Image = false;
            txt_Text.Text = String.Empty;
            box_Font.IsEnabled = false;
            box_Font.Opacity = 0.3;
            Preview_Image.Source = null;

        }

        #region Buttons EventHandler

        /// <summary>
        /// Every source button resets first, so a result from an earlier source can't carry over.
        /// </summary>
        private void btn_Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Zurücksetzen();

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Image Files|*.png";
            dlg.Multiselect = false;

            
            try
            {
                // HasValue is true for both OK and Cancel, so the next check is what skips a
                // dialog closed without a file.
                if (dlg.ShowDialog().HasValue)
                {

                    if (dlg.FileNames.Length == 0 && dlg.FileName == String.Empty)
                    {
                        return;
                    }
                    
                    // Any failure while loading or masking is swallowed, leaving the reset state
                    // with no image.
                    BitmapImage img = new BitmapImage(new Uri(dlg.FileName, UriKind.RelativeOrAbsolute));
                    img = GenerateMask.Get_Image_Mask(img);
                    
                    Preview_Image.Source = img;
                    AktiveImage = img;
                }
            }
            catch { }
           
            
        }

        private void btn_Clipboard_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Zurücksetzen();
            Text_Image = false;


            try{
                
                // With no image on the clipboard this is null, and creating the frame throws into
                // the empty catch.
                BitmapSource img = Clipboard.GetImage();

                // Re-encodes the clipboard bitmap as PNG in memory so it can be loaded as a
                // BitmapImage, the type Get_Image_Mask takes.
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(img));

                using (var memoryStream = new MemoryStream())
                {
                    encoder.Save(memoryStream);
                    memoryStream.Position = 0;

                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // OnLoad decodes the whole stream during EndInit, so closing the stream below
                    // doesn't break the image.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = memoryStream;
                    bitmapImage.EndInit();
                    memoryStream.Close();

                    bitmapImage = GenerateMask.Get_Image_Mask(bitmapImage);
                    
                    Preview_Image.Source = bitmapImage;
                    AktiveImage = bitmapImage;
                }
                
            }catch(Exception){}

          
  


        }

        /// <summary>
        /// Switches to text mode; the mask itself is only rendered later, in Save.
        /// </summary>
        private void btn_Text_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Zurücksetzen();

            Preview_Image.Visibility = Visibility.Hidden;
            txt_Text.Visibility = Visibility.Visible;

            Text_Image = true;
            box_Font.IsEnabled = true;

            box_Font.Opacity = 1;

            txt_Text.Focus();
        }

        /// <summary>
        /// Save runs before Save_Image is set, and Close then raises the Closing handler, which
        /// sees the flag and keeps the result.
        /// </summary>
        private void BTN_OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Save();

            Save_Image = true;
            Close();
        }


        #endregion

        private void txt_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        #region ComboBoxen Handling

        /// <summary>
        /// Applies the chosen family both to rendering and to the text box, so the input shows the
        /// font that will be used.
        /// </summary>
        private void box_Font_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {   
            ListBoxItem Item = box_Font.SelectedItem as ListBoxItem;
            Aktive_Font = new Typeface(Item.Content.ToString());
            txt_Text.FontFamily = new System.Windows.Media.FontFamily(Item.Content.ToString());
        }

        /// <summary>
        /// Stores the folder name shown in the list; Save joins it to the root path.
        /// </summary>
        private void box_Select_Kategorie_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBoxItem Item = box_Select_Kategorie.SelectedItem as ListBoxItem;
            Aktive_Kategorie = Item.Content.ToString();
        }

        #endregion

    }
}
