/*
 * HResultException overrides Message so that it formats a localized template with the exception's
 * HResult and the base message text, keeping both visible in one string.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO.Compression;
using Microsoft.Win32;
using System.Resources;
using System.Text;
using System.Diagnostics.Contracts;
using Microsoft.WindowsAPICodePack.Shell;
using Ralralin.Pref;

namespace Ralralin
{
    namespace Exceptions
    {
        internal class HResultException : Exception
        {
            public override string Message
            {
                get
                {
                    // The resource template receives HResult as argument 0 and the underlying
                    // message as argument 1.
                    return string.Format(Utilities.GetString("Exception.Messages.message13"),
                        HResult, base.Message);
                }
            }
        }
    }
}
