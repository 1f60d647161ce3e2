/*
 * Shows an information window whose only logic opens a web page from a hyperlink.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for INFO_Window.xaml
    /// </summary>
    public partial class INFO_Window : Window
    {
        public INFO_Window()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the address to the shell to open with its default handler; the window closes only
        /// if that start succeeds, and any failure is ignored.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                Process.Start(new ProcessStartInfo("http://www.vendor-site.example/"));
                Close();
            }
            catch(Exception){}

        }
    }
}
