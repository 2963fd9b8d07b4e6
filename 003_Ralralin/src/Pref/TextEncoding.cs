/*
 * Holds an integer encoding choice and maps it to a .NET text Encoding, with a matching list of
 * display names for choosing one.
 */
namespace Ralralin.Pref
{
    public class TextEncoding
    {
        /// <summary>
        /// The constant values double as positions in Names, so Names[UTF8] is the third entry.
        /// </summary>
        public const int Default = 0, ASCII = 1, UTF8 = 2, Unicode = 3;

        /// <summary>
        /// Returns a new array on each call, so a caller that changes it does not affect other
        /// callers.
        /// </summary>
        public static string[] Names
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return new string[] { OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57604), OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57622), OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57636), OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57648) }; }
        }

        int encodingId;  // encoding ID

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TextEncoding(int encodingId)
        {
            this.encodingId = encodingId;
        }

        public int EncodingId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return encodingId; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { encodingId = value; }
        }

        public System.Text.Encoding Encoding
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Default and any value outside 0 to 3 fall through to
                // System.Text.Encoding.Default, so an unknown stored ID still gives a usable
                // encoding instead of an error.
                switch (encodingId)
                {
                    case Default: break;
                    case ASCII: return System.Text.Encoding.ASCII;
                    case UTF8: return System.Text.Encoding.UTF8;
                    case Unicode: return System.Text.Encoding.Unicode;
                }
                return System.Text.Encoding.Default;
            }
        }

    }
}
