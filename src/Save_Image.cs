/*
 * Saves a list of images to one file and reads them back. Each image is encoded as PNG bytes, and
 * the byte arrays are collected in a Save_Image_File list that BinaryFormatter writes to disk.
 * Loading reverses this: a binder limits which types the stream may name, then each array is
 * decoded into a frozen BitmapImage. Images come back in the order they were saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ShapeX
{
    [Serializable]
    public static class Save_Image
    {

        // convert images to byte array-list
        private static byte[] ImageTobyte(BitmapImage img)
        {
            MemoryStream tmpStream = new MemoryStream();

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // Each saved entry holds exactly one PNG frame built from the image.
            encoder.Frames.Add(BitmapFrame.Create(img));
            encoder.Save(tmpStream);

            return tmpStream.ToArray();
        }

        // convert byte-list to image

        private static BitmapImage byteToBitmapImage(byte[] buffer)
        {

            MemoryStream ms = new MemoryStream(buffer);

            // code to load image
            BitmapImage bmi = new BitmapImage();
            bmi.BeginInit();
            // OnLoad makes EndInit read all the pixel data at once, which is why the stream can be
            // closed below without the image losing its data.
            bmi.CacheOption = BitmapCacheOption.OnLoad;
            bmi.StreamSource = ms;
            bmi.EndInit();

            // Freezing makes the image read-only, so it can be used from threads other than the
            // one that loaded it.
            bmi.Freeze();
            ms.Close();
            return bmi;
        }
        

        public static void Save_Images(List<Generated_Image> AktiveImages, string path)
        {                        

            // convert all image to a byte-array and add the arrays to the list
            Save_Image_File ImageFile = new Save_Image_File();

            for (int i = 0; i < AktiveImages.Count; i++)
            {
                ImageFile.Add(ImageTobyte(AktiveImages[i].AktiveImage));
            }

            // FileMode.Create overwrites any existing file at path; an empty image list still
            // writes a file holding an empty list.
            FileStream saveFile = new FileStream(path, FileMode.Create);
            BinaryFormatter binaryFormatter = new BinaryFormatter();

            try
            {
                binaryFormatter.Serialize(saveFile, ImageFile);
            }
            finally
            {
                // Runs even when serialization throws, so the file is always released.
                saveFile.Close();
            }
            ImageFile = null;            
        }

        public static List<BitmapImage> Load_Images(string path)
        {
            // create the empty file
            Save_Image_File ImageFile = new Save_Image_File();

            // load the file
            FileStream readfile = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // The binder must be set before Deserialize so that every type name in the stream goes
            // through it.
            binaryFormatter.Binder = new ImageFileBinder();

            try
            {
                ImageFile = (Save_Image_File)binaryFormatter.Deserialize(readfile);
            }
            finally
            {
                readfile.Close();
            }

            // convert the byte-array-list back to a image-list
            List<BitmapImage> backlist = new List<BitmapImage>();

            // Index i matches the position the image had when saved.
            for (int i = 0; i < ImageFile.Count; i++)
            {
                backlist.Add(byteToBitmapImage(ImageFile[i]));
            }

            ImageFile = null;
            return backlist;
        }

        // only allow the types an image file is made of
        private sealed class ImageFileBinder : SerializationBinder
        {
            private static readonly Type[] AllowedTypes = new Type[]
            {
                typeof(Save_Image_File),
                typeof(List<byte[]>),
                typeof(byte[]),
                typeof(byte[][])
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes an unknown name return null instead of throwing, so unknown
                // and unlisted types both end in the exception below.
                Type found = Type.GetType(typeName + ", " + assemblyName, false);

                if (found != null && AllowedTypes.Contains(found))
                {
                    return found;
                }

                throw new SerializationException("Unexpected type in image file: " + typeName);
            }
        }

    }
    
    /// <summary>
    /// The class adds no fields of its own, so its serialized content is just the list of byte
    /// arrays.
    /// </summary>
    [Serializable]
    public class Save_Image_File : List<byte[]>
    {
        public void Save_image_file()
        {
        }


    }
}
