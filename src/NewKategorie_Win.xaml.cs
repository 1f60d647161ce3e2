/*
 * Embedded panel that acts as either a create-category or a delete-category prompt for subfolders
 * of the ShapeX_Mask folder under EditImage.Root_Folder. Create_Kat and Remove_Kat reset it and
 * show it in one mode. While creating, each text change checks the name against the folders
 * scanned when the prompt opened and sets Create_New. CreateDirectory and RemoveDirectory do the
 * file work and report success through is_Okey, which the no button clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;

namespace ShapeX
{
    /// <summary>
    /// Interaktionslogik für NewKategorie_Win.xaml
    /// </summary>
    public partial class NewKategorie_Win : UserControl
    {
        public bool Create_New           { get; private set; }
        public string Kategorie_Path     { get; private set; }
        public bool is_Okey              { get; set; }
        public bool Create_Dialog        { get; private set; }
        public bool Delete_Dialog        { get; private set; }

        /// <summary>
        /// Upper-cased full paths of existing categories; null until Create_Kat first runs, which
        /// keeps TextChanged from validating before then.
        /// </summary>
        private List<string> Vorh_Kategorien;

        public NewKategorie_Win()
        {
            InitializeComponent();
        }

        private void Check_Kategorie()
        {
            Vorh_Kategorien = new List<string>();

            string Root_Folder = Path.Combine(EditImage.Root_Folder, "ShapeX_Mask");
            // Without the mask folder the list stays empty and every valid name is accepted.
            if (!Directory.Exists(Root_Folder))
                return;

            // GetDirectories returns full paths built from Root_Folder, so they match
            // Kategorie_Path, which is combined the same way; upper-casing makes the later lookup
            // case-insensitive.
            string[] Kategorien = Directory.GetDirectories(Root_Folder);

            foreach (string item in Kategorien)
            {
                Vorh_Kategorien.Add(item.ToUpper());
            }
        }

        private void lbl_TEXT_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Vorh_Kategorien == null)
                return;

            // Any character outside ASCII letters and digits, spaces included, marks the name red
            // and blocks creation; for example "Flags 2" fails on the space.
            if (Regex.IsMatch(lbl_TEXT.Text, "[^0-9a-zA-Z]"))
            {
                lbl_TEXT.Foreground = Brushes.Red;
                Create_New = false;
                return;
            }

            string text = lbl_TEXT.Text;

            // Empty text blocks creation without changing the colour.
            if (text.Trim() == string.Empty)
            {
                Create_New = false;
                return;
            }
            Create_New = true;

            Kategorie_Path = Path.Combine(EditImage.Root_Folder, "ShapeX_Mask", text);

            string pfad = Kategorie_Path.ToUpper();

            // Compares upper-cased full paths, so "flags" collides with an existing "Flags"
            // folder.
            if (Vorh_Kategorien.Contains(pfad))
            {
                lbl_TEXT.Foreground = Brushes.Red;
                Create_New = false;
                return;
            }

            lbl_TEXT.Foreground = Brushes.White;
            Create_New = true;
        }

        public void Remove_Kat(string text)
        {
            Zurücksetzen();
            Delete_Dialog = true;
            Create_Dialog = false;
            this.lbl_ueberschrift.Content = "Remove Category ?";
            this.lbl_TEXT.Text = text;
            lbl_TEXT.Foreground = Brushes.White;
            lbl_TEXT.IsReadOnly = true;
            this.Visibility = Visibility.Visible;
            this.Width = 350;
        }

        public void Zurücksetzen()
        {
            this.Visibility = Visibility.Hidden;
            this.lbl_ueberschrift.Content = "---";
            this.lbl_TEXT.Text = string.Empty;
            lbl_TEXT.Foreground = Brushes.White;
            lbl_TEXT.IsReadOnly = false;
            lbl_TEXT.Background = Brushes.DarkGray;
            this.Width = 250;
        }
        public void Create_Kat()
        {
            Zurücksetzen();
            Create_Dialog = true;
            Delete_Dialog = false;
            this.Visibility = Visibility.Visible;
            lbl_ueberschrift.Content = "Add new Category ?";
            lbl_TEXT.Focus();
            // Rescans on each opening so the duplicate check reflects folders created or deleted
            // since the last prompt.
            Check_Kategorie();
        }
       
        /// <summary>
        /// Löscht einen Ordner mit der Uebergebenen Pfad
        /// </summary>
        /// <param name="path">Kategorie Pfad</param>
        public void RemoveDirectory(string path)
        {
            // Deletes recursively, including every file in the category; on failure the message is
            // shown and is_Okey keeps its previous value.
            try
            {
                Directory.Delete(path, true);
                is_Okey = true;
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void CreateDirectory()
        {
            try
            {
                // If Kategorie_Path was never set it is null, the call throws and the catch
                // reports failure; the folder is created regardless of Create_New.
                if (Kategorie_Path != string.Empty)
                {
                    Directory.CreateDirectory(Kategorie_Path);
                    is_Okey = true;

                }
            }
            catch (Exception)
            {
                is_Okey = false;
            }
        }

        private void BTN_NO_MouseDown(object sender, MouseButtonEventArgs e)
        {
            is_Okey = false;
            Zurücksetzen();
        }
    }
}
