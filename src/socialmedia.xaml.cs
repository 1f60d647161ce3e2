/*
 * Opens fixed external web pages when the logo images are clicked. Each handler passes its URL to
 * Process.Start and swallows any exception, so a failed launch does nothing visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ShapeX
{
    /// <summary>
    /// Interaction logic for socialmedia.xaml
    /// </summary>
    public partial class SocialMedia : UserControl
    {
        public SocialMedia()
        {
            this.InitializeComponent();
        }

        private void Start_Logo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A ProcessStartInfo holding only a URL depends on UseShellExecute being true.
                // That is the default on .NET Framework, but on .NET Core and later it defaults to
                // false and the start fails.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.maker.example/"));
            }
            catch (Exception) { }
            
        }

        private void FB_Logo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.facebook.com/ExamplePage/"));
            }
            catch (Exception) { }
        }

        private void PINT_Logo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.pinterest.at/examplepage/"));
            }
            catch (Exception) { }
        }





    }
}
