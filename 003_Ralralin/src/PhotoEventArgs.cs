/*
 * Carries one Bitmap as event data, set by the constructor and read-only afterwards.
 */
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

}
