using System;
using System.Drawing;

namespace Ralralin
{
    public class PhotoEventArgs : EventArgs
    {
        public Bitmap Photo { get; }

        public PhotoEventArgs(Bitmap photo)
        {
            Photo = photo;
        }
    }


    public class AviFilesWritingEndedEventArgs : EventArgs
    {
        public string[] FileNames;

        public AviFilesWritingEndedEventArgs(string[] fileNames)
        {
            FileNames = fileNames;
        }
    }
}
