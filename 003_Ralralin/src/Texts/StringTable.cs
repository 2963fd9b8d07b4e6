using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Ralralin
{
    /// <summary>
    /// The literal strings of the program, looked up by the ids that the obfuscated build left in the code in place
    /// of its literals (element and column names, file extensions, formats, text codes, messages).
    /// The originals are lost: Texts/StringTable.txt holds one "id TAB text" a line, each text worked out from what
    /// its id is used for. A text in double quotes is written as a C# literal (spaces at its ends, tabs, line ends).
    /// All the decoders of the build (below) read this one table.
    /// </summary>
    public static class StringTable
    {
        private static readonly Dictionary<int, string> table = Load();

        public static string Get(int id)
        {
            return table[id];
        }

        public static class Decoder
        {
            public static string GetString(int id)
            {
                return Get(id);
            }
        }

        private static Dictionary<int, string> Load()
        {
            Dictionary<int, string> texts = new Dictionary<int, string>();
            using (Stream stream = typeof(StringTable).Assembly.GetManifestResourceStream("Ralralin.Texts.StringTable.txt"))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int tab = line.IndexOf('\t');
                    if (tab <= 0 || line[0] == '#')
                        continue;
                    string text = line.Substring(tab + 1);
                    if (text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"')
                        text = Unescape(text.Substring(1, text.Length - 2));
                    texts.Add(int.Parse(line.Substring(0, tab), CultureInfo.InvariantCulture), text);
                }
            }
            return texts;
        }

        private static string Unescape(string literal)
        {
            StringBuilder text = new StringBuilder(literal.Length);
            for (int i = 0; i < literal.Length; i++)
            {
                char c = literal[i];
                if (c == '\\' && i + 1 < literal.Length)
                {
                    c = literal[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                text.Append(c);
            }
            return text.ToString();
        }
    }

    public static class EncodedStrings
    {
        public static string Get(int id) => StringTable.Get(id);
    }

    public static class EncryptedStrings
    {
        public static string Get(int id) => StringTable.Get(id);
    }

    public static class StringDecryptor
    {
        public static string Decrypt(int id) => StringTable.Get(id);
    }

    public static class Cst1
    {
        public static string Get_string(int id) => StringTable.Get(id);
    }
}

namespace CameraMix.Runtime
{
    public static class StringTable
    {
        public static string Get(int id) => Ralralin.StringTable.Get(id);
    }
}

namespace OLHYB9L5Yp8bb8e1uqr
{
    public static class ShCkPTLxto2KbuDO31l
    {
        public static string MRfwC2f9ni(int id) => Ralralin.StringTable.Get(id);
    }
}

namespace EncodedStrings
{
    public static class StringDecoder
    {
        public static string Decode(int id) => Ralralin.StringTable.Get(id);
    }
}

namespace StringProtection
{
    public static class EncodedStrings
    {
        public static string Get(int id) => Ralralin.StringTable.Get(id);
    }
}
