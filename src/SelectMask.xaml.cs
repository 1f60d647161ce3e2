/*
 * Shows a mask picker made of two strips: category folders under the ShapeX_Mask folder of
 * EditImage.Root_Folder fill STP_KATEGORIE as Kategorie_Item entries, and the files of the active
 * folder fill STP_Mask as MaskItem entries. Exist_Directory checks for the folders and the default
 * mask file, and Create_Direktory builds them and writes the default mask from an embedded image.
 * Activating a category reloads the mask strip and selects the entry named Mask_X, if there is
 * one. The mouse wheel and the arrow buttons scroll both strips as carousels by rotating their
 * children. Creating and removing categories runs through New_Kat_Item, and
 * Create_and_Remove_Kategorie applies the result afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for SelectMask.xaml
    /// </summary>
    public partial class SelectMask : UserControl
    {
        /// <summary>
        /// Folder name of the protected category. It holds the default mask, is activated after
        /// loading and after deletes empty a category, and cannot be removed.
        /// </summary>
        private const String AKTIVE_KATEGORIE_NAME = "MyMask";

        /// <summary>
        /// Mask highlighted in STP_Mask, and null until a mask is added or clicked.
        /// is_Standart_Mask and Delete_Aktive_Mask use it without a null check.
        /// </summary>
        public MaskItem AktiveMask;
        /// <summary>
        /// Category whose folder fills STP_Mask. The click and remove handlers read it, so
        /// Load_Kategorie must run before they fire.
        /// </summary>
        public Kategorie_Item AktiveKategorie;
        private DirectoryInfo Base_Direktory;

        /// <summary>
        /// Backing field for Save_Image_name, the default mask file name that Create_Direktory
        /// writes and is_Standart_Mask compares against.
        /// </summary>
        private String _Save_Image_name;
        /// <summary>
        /// Pack URI of the embedded image that Create_Direktory copies out as the default mask.
        /// </summary>
        private String Load_Image_source;
        public String Save_Image_name
        {
            get { return _Save_Image_name; }
            private set{ _Save_Image_name = value; }
        }


        public SelectMask()
        {
            this.InitializeComponent();
            // A preview event reaches this control before its children, so the wheel scrolls the
            // mask strip wherever the pointer is inside the control.
            this.PreviewMouseWheel += SelectMask_PreviewMouseWheel;
           



            // This only resolves the path and creates nothing, so Load_Kategorie fails on
            // enumeration unless the folder has been created first.
            String base_Path = System.IO.Path.Combine(EditImage.Root_Folder, "ShapeX_Mask");
            Base_Direktory = new DirectoryInfo(base_Path);

           Load_Image_source = "pack://application:,,,/ShapeX;component/images/StandartMask/Standart_Mask.png";

            Save_Image_name = "Mask_X.png";
          
            
        }

        /// <summary>
        /// Only the file name is compared, so a file named like Save_Image_name in any category
        /// counts as the standard mask.
        /// </summary>
        public Boolean is_Standart_Mask()
        {
            if (System.IO.Path.GetFileName(AktiveMask.ImageSource) == Save_Image_name)
                return true;

            return false;
        }


        /// <summary>
        /// Returns true only when the MyMask folder, the ShapeX_Example_Images folder and the
        /// default mask file inside MyMask all exist. If any one is missing it returns false, so
        /// the caller can offer Create_Direktory.
        /// </summary>
        public Boolean Exist_Directory()
        {
            String MyMask = System.IO.Path.Combine(Base_Direktory.FullName, AKTIVE_KATEGORIE_NAME);
            String Example_Mask = System.IO.Path.Combine(EditImage.Root_Folder, "ShapeX_Example_Images");

            if (!System.IO.Directory.Exists(MyMask) || !System.IO.Directory.Exists(Example_Mask))
                return false;


            String Save_Image_Path = System.IO.Path.Combine(MyMask, Save_Image_name);
            if (!System.IO.File.Exists(Save_Image_Path))
                return false;


          

            return true;
        }

        /// <summary>
        /// Shows NEW_Window modally over the main window and returns its NewImage flag once the
        /// dialog closes.
        /// </summary>
        public Boolean Message_Create_Direktory()
        {
            NEW_Window send = new NEW_Window(Save_Image_name +" - Not Found !! Generate ?");

            send.Owner = Application.Current.MainWindow;
            send.ShowDialog();

            if (!send.NewImage)
                return false;

            return true;
        }

        /// <summary>
        /// Creates whichever of the mask root, example image and MyMask folders are missing. It
        /// then always writes the default mask file.
        /// </summary>
        public void Create_Direktory()
        {
            String Root_Mask_Folder = System.IO.Path.Combine(EditImage.Root_Folder, "ShapeX_Mask");
            String Root_Example_Folder = System.IO.Path.Combine(EditImage.Root_Folder, "ShapeX_Example_Images");

            if (!System.IO.Directory.Exists(Root_Mask_Folder))
                System.IO.Directory.CreateDirectory(Root_Mask_Folder);

            if (!System.IO.Directory.Exists(Root_Example_Folder))
                System.IO.Directory.CreateDirectory(Root_Example_Folder);


            String MyMask = System.IO.Path.Combine(Root_Mask_Folder, AKTIVE_KATEGORIE_NAME);

            if (!System.IO.Directory.Exists(MyMask))
                System.IO.Directory.CreateDirectory(MyMask);

            //------------ ADD-PICTURE

            BitmapImage img = new BitmapImage();
            // OnLoad caching together with Freeze decodes the whole image inside EndInit, so the
            // frame is complete when it is encoded below.
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.UriSource = new Uri(Load_Image_source, UriKind.RelativeOrAbsolute);
            img.EndInit();
            img.Freeze();

            

             // FileMode.Create truncates an existing file, so an earlier default mask is
             // overwritten. The image is always re-encoded as PNG, whatever the format of the
             // resource.
             String SAVE_Path = System.IO.Path.Combine(MyMask, Save_Image_name);
             FileStream stream = new FileStream(SAVE_Path, FileMode.Create);
             PngBitmapEncoder encoder = new PngBitmapEncoder();
             encoder.Frames.Add(BitmapFrame.Create(img));
             encoder.Save(stream);
             stream.Close();

        }


        /// <summary>
        /// Rebuilds the category strip from the subfolders of Base_Direktory in name order and then
        /// activates the MyMask entry, which loads its masks.
        /// </summary>
        public void Load_Kategorie()
        {
            STP_KATEGORIE.Children.Clear();
            
            DirectoryInfo[] directories = Base_Direktory.GetDirectories().OrderBy(directory => directory.Name).ToArray();


            // Fallback passed to Set_Aktive_Kategorie when no folder is named
            // AKTIVE_KATEGORIE_NAME. This item is never added to STP_KATEGORIE.
            Kategorie_Item Aktive_Kategorie_Item= new Kategorie_Item();

            foreach (DirectoryInfo dir in directories)
            {
                Kategorie_Item item = new Kategorie_Item();
                item.Text = dir.Name;
                item.Margin = new Thickness (0, 0 ,5 , 0);
                
                item.MouseDown += btn_MouseDown;
                item.Kategorie = dir.FullName;
                STP_KATEGORIE.Children.Add(item);

                if (dir.Name == AKTIVE_KATEGORIE_NAME)
                    Aktive_Kategorie_Item = item;
                    
               

            }

            Set_Aktive_Kategorie(Aktive_Kategorie_Item);
          
        }

        /// <summary>
        /// Clicking the category that is already active returns early, so the mask strip is not
        /// rebuilt and the current mask selection is kept.
        /// </summary>
        private void btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Kategorie_Item SENDER = sender as Kategorie_Item;

            if (AktiveKategorie.Kategorie == SENDER.Kategorie)
                return;
           

            Set_Aktive_Kategorie(SENDER);
          
          
        }


        /// <summary>
        /// Loads the masks first and then highlights the entry. The other entries are matched by
        /// folder path, so any entry sharing the active path is left untouched. A visible
        /// New_Kat_Item is reset, which abandons a pending create or remove.
        /// </summary>
        public void Set_Aktive_Kategorie(Kategorie_Item aktive)
        {
            AktiveKategorie = aktive;
            Load_Mask(AktiveKategorie);
            AktiveKategorie.Set_Aktive(true);

            foreach(Kategorie_Item item in STP_KATEGORIE.Children)
            {
                if (item.Kategorie != AktiveKategorie.Kategorie)
                    item.Set_Aktive(false);

            }

            if (New_Kat_Item.Visibility==System.Windows.Visibility.Visible)
                New_Kat_Item.Zurücksetzen();
        }

        /// <summary>
        /// Adds one MaskItem per file in the folder, of any extension, and leaves subfolders out.
        /// Each add selects its item, so the last file ends up active unless a Mask_X file exists.
        /// </summary>
        public  void Load_Mask(Kategorie_Item AktiveKategorie)
        {
            STP_Mask.Children.Clear();


            String File_path = AktiveKategorie.Kategorie;

            string[] files = Directory.GetFiles(File_path);

            for (int i = 0; i < files.Length; i++)
            {
               Add_New_Mask(files[i]);
            }

            // Example: adding A, Mask_X and B in that order gives the order Mask_X, A, B, with
            // Mask_X moved to the front and active.
            foreach (MaskItem item in STP_Mask.Children)
            {
                if (System.IO.Path.GetFileNameWithoutExtension(item.ImageSource) == "Mask_X")
                {
                    STP_Mask.Children.Remove(item);
                    STP_Mask.Children.Insert(0, item);
                    Set_Aktive_Mask(item);
                    // The break is required because the Remove and Insert above change Children
                    // while the foreach is still enumerating it.
                    break;
                
                }
             
            }
               
        }

        /// <summary>
        /// Appends the item at the end and selects it at once. Load_Mask calls this for each file.
        /// </summary>
        public void Add_New_Mask(String path)
        {
            MaskItem item = new MaskItem(path);
            item.MouseDown += item_MouseDown;
            STP_Mask.Children.Add(item);
            Set_Aktive_Mask(item);

        }


        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
             MaskItem send = sender as MaskItem;
             Set_Aktive_Mask(send);
           
        }

        /// <summary>
        /// Highlights exactly the given item and clears every other item in STP_Mask. If the item
        /// is not in the strip, nothing is highlighted.
        /// </summary>
        private void Set_Aktive_Mask(MaskItem aktive)
        {
            AktiveMask = aktive;
            foreach (MaskItem item in STP_Mask.Children)
            {
                if (item == AktiveMask)
                    item.Is_Aktive_Mask(true);
                else
                    item.Is_Aktive_Mask(false);
            }


            if (New_Kat_Item.Visibility == System.Windows.Visibility.Visible)
                New_Kat_Item.Zurücksetzen();

            
            
        }

       
     


        private void SelectMask_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A positive delta, the wheel turned away from the user, brings the last item to the
            // front. A zero or negative delta sends the first item to the back.
            if (e.Delta > 0)
                Move_RIGHT();
            else
                Move_LEFT();
        }

        


        private void BTN_LEFT_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Move_RIGHT();
           
        }

        private void BTN_RIGHT_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Move_LEFT();
        }

        /// <summary>
        /// Rotates the strip by one, sending the first child to the end. Example: A,B,C becomes
        /// B,C,A. Inserting at Count after the removal appends the item.
        /// </summary>
        private void Move_LEFT()
        {
            if (STP_Mask.Children.Count == 0)
                return;

            MaskItem item = STP_Mask.Children[0] as MaskItem;
            STP_Mask.Children.Remove(item);
            STP_Mask.Children.Insert(STP_Mask.Children.Count, item);
        }
        /// <summary>
        /// Rotates the other way, bringing the last child to the front. Example: A,B,C becomes
        /// C,A,B.
        /// </summary>
        private void Move_RIGHT()
        {
            if (STP_Mask.Children.Count == 0)
                return;

            MaskItem item = STP_Mask.Children[STP_Mask.Children.Count-1] as MaskItem;
            STP_Mask.Children.Remove(item);
            STP_Mask.Children.Insert(0, item);
        }




        /// <summary>
        /// Deletes the mask file, removes its item and selects the new first item. If the strip is
        /// now empty, it activates MyMask again, which reloads that category. Any exception returns
        /// false; if the delete itself throws, the item stays in the strip.
        /// </summary>
        public Boolean Delete_Aktive_Mask()
        {
            try
            {
                System.IO.File.Delete(AktiveMask.ImageSource);
                STP_Mask.Children.Remove(AktiveMask);

                if (STP_Mask.Children.Count > 0)
                    Set_Aktive_Mask(STP_Mask.Children[0] as MaskItem);
                else
                {
                    foreach (Kategorie_Item item in STP_KATEGORIE.Children)
                    {
                        if (item.Text == AKTIVE_KATEGORIE_NAME)
                            Set_Aktive_Kategorie(item);

                    }
                }
          

            }
            catch (Exception) { return false; }
            return true;
        }

        private void BTN_ARROW_MOVE(object sender, MouseEventArgs e)
        {
            Grid SENDER=sender as Grid;

            // Enlarges the arrow grid by 1.3 around its centre while the pointer is over it. A
            // render transform leaves the layout unchanged, so neighbouring elements do not move.
            SENDER.RenderTransform = new ScaleTransform(1.3, 1.3, SENDER.RenderSize.Width / 2, SENDER.RenderSize.Height / 2);
        }

        private void BTN_ARROW_LEAVE(object sender, MouseEventArgs e)
        {
            Grid SENDER = sender as Grid;

            SENDER.RenderTransform = new ScaleTransform(1, 1, SENDER.RenderSize.Width / 2, SENDER.RenderSize.Height / 2);
        }

        /// <summary>
        /// Same rotation as Move_LEFT, applied to the category strip.
        /// </summary>
        private void BTN_LEFT_Kategorie_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (STP_KATEGORIE.Children.Count == 0)
                return;

            Kategorie_Item item = STP_KATEGORIE.Children[0] as Kategorie_Item;
            STP_KATEGORIE.Children.Remove(item);
            STP_KATEGORIE.Children.Insert(STP_KATEGORIE.Children.Count, item);
        }

        private void BTN_RIGHT_Kategorie_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (STP_KATEGORIE.Children.Count == 0)
                return;

            Kategorie_Item item = STP_KATEGORIE.Children[STP_KATEGORIE.Children.Count - 1] as Kategorie_Item;
            STP_KATEGORIE.Children.Remove(item);
            STP_KATEGORIE.Children.Insert(0, item);
        }

        private void BTN_NEW_KATEGORIE_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only opens the create prompt. The folder is created later, in
            // Create_and_Remove_Kategorie.
            New_Kat_Item.Create_Kat();
        }

        private void BTN_REMOVE_KATEGORIE_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // The MyMask category cannot be removed, so no prompt appears for it.
            if (AktiveKategorie.Text == AKTIVE_KATEGORIE_NAME)
                return;

            String name=AktiveKategorie.Text;

            // Only top-level files are counted. Example: a category with three masks gives a
            // prompt like "Flowers - (3 x Mask ) Remove ?".
            Int32 count=Directory.GetFiles(AktiveKategorie.Kategorie.ToString()).Count();
            String text=name+" - (" +count+" x Mask ) Remove ?";
            New_Kat_Item.Remove_Kat(text);
        }

        public void Add_New_Kategorie(DirectoryInfo dir)
        {


            Kategorie_Item item = new Kategorie_Item();
            item.Text = dir.Name;
            item.Margin = new Thickness(0, 0, 5, 0);

            item.MouseDown += btn_MouseDown;
            item.Kategorie = dir.FullName;
            // The new entry goes to the front instead of its sorted place, and the strip is only
            // sorted again on the next Load_Kategorie.
            STP_KATEGORIE.Children.Insert(0,item);
           


            Set_Aktive_Kategorie(item);
        }


        /// <summary>
        /// Applies whatever New_Kat_Item recorded. A confirmed create adds and activates the new
        /// folder. A confirmed remove deletes the active category's folder, reloads all categories
        /// and activates MyMask. is_Okey is cleared after each use so the same result is not
        /// applied twice.
        /// </summary>
        public void Create_and_Remove_Kategorie()
        {
            

            ////////---- CREATE
            if (New_Kat_Item.Create_Dialog)
            {

                // Returning here also skips the removal block below.
                if (!New_Kat_Item.Create_New)
                    return;

                New_Kat_Item.CreateDirectory();

                if (New_Kat_Item.is_Okey)
                {
                  
                    Add_New_Kategorie(new DirectoryInfo(New_Kat_Item.Kategorie_Path));
                    New_Kat_Item.is_Okey = false;
                }
            }



            /////////------REMOVE
            if (New_Kat_Item.Delete_Dialog)
            {
                if (AktiveKategorie.Text == AKTIVE_KATEGORIE_NAME)
                    return;


                String Path = AktiveKategorie.Kategorie;

                // is_Okey reports whether RemoveDirectory succeeded, and only then is the strip
                // rebuilt from disk.
                New_Kat_Item.RemoveDirectory(Path);

                if (New_Kat_Item.is_Okey)
                {
                    Load_Kategorie();
                    foreach(Kategorie_Item item in STP_KATEGORIE.Children)
                    {
                        if (item.Text == AKTIVE_KATEGORIE_NAME)
                            Set_Aktive_Kategorie(item);

                    }

                    New_Kat_Item.is_Okey = false;
                }
            }

        }
    }
}
