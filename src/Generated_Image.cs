/*
 * Holds four bitmap images as settable properties, grouped into one object with no behaviour.
 */
using System.Windows.Media.Imaging;

namespace ShapeX
{
    public class Generated_Image
    {
        public BitmapImage AktiveImage { get; set; }
        public BitmapImage HexagonImage { get; set; }
        public BitmapImage SnippetImage { get; set; }
        public BitmapImage PuzzleImage { get; set; }
    }
}
