// Stands in for DirectShow's quartz.dll AMGetErrorTextW: the texts of the HRESULTs that the
// DraleTix stand-in graphs return.
using System;

namespace DraleTix
{
    public static class NativeMethods
    {
        public static unsafe uint AMGetErrorTextW(int hr, char* buffer, uint maxLength)
        {
            string text;
            // Only these ten codes have texts of their own here; quartz.dll has messages for the
            // whole set of DirectShow error codes and for system errors.
            switch (hr)
            {
                case 0: text = "No error."; break;
                case -2147467259: text = "Unspecified error."; break;
                case -2147467261: text = "Invalid pointer."; break;
                case -2147467263: text = "Not implemented."; break;
                case -2147024809: text = "The parameter is incorrect."; break;
                case -2147024894: text = "The system cannot find the file specified."; break;
                case -2147220970: text = "An object or name was not found."; break;
                case -2147220953: text = "The operation could not be performed because the filter is in the wrong state."; break;
                case -2147220927: text = "The file format is invalid."; break;
                case -2147220891: text = "Cannot play back the file. The format is not supported."; break;
                default: text = "Unknown error 0x" + hr.ToString("X8") + "."; break;
            }
            if (buffer == null || maxLength == 0)
            {
                return 0;
            }
            uint length = Math.Min((uint)text.Length, maxLength - 1);
            for (int i = 0; i < length; i++)
            {
                buffer[i] = text[i];
            }
            buffer[length] = '\0';
            return length;
        }
    }
}
