/*
 * Splits a text stream into values separated by blanks, tabs, NUL, ',', ';' or ':'. Each read
 * skips separators, then ReadUntil gathers characters up to a read-specific end. Numeric reads go
 * through ReadNumber and invariant-culture parsing, and skipToArg decides whether a label before a
 * number, and separators before a line, are skipped. The array readers repeat numeric reads until
 * count or the end of the stream.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Skm
{
    /// <summary>
    /// Lecteur des fichiers texte "Ivan" (CSagaFile en mode texte): valeurs séparées par des blancs,
    /// tabulations, ',', ';' ou ':'. Avec SkipToArg (par défaut), une lecture numérique saute
    /// le libellé qui précède sa valeur ("Frames: 250").
    /// </summary>
    public class IvanStreamReader : StreamReader
    {
        private bool skipToArg = true;

        public IvanStreamReader(FileStream stream)
            : base(stream)
        {
        }

        public IvanStreamReader(FileStream stream, Encoding encoding)
            : base(stream, encoding)
        {
        }

        public void SetSkipToArg(bool skip)
        {
            skipToArg = skip;
        }

        private static bool IsBlank(int c)
        {
            return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == 0;
        }

        private static bool IsSeparator(int c)
        {
            // ',' separates, so "3,5" reads as 3 and 5, not as a decimal comma.
            return IsBlank(c) || c == ',' || c == ';' || c == ':';
        }

        private void SkipSeparators()
        {
            // Peek returns -1 at the end of the stream, which stops this loop and the one in
            // ReadUntil.
            while (Peek() >= 0 && IsSeparator(Peek()))
                Read();
        }

        private string ReadUntil(Func<int, bool> isEnd)
        {
            StringBuilder sb = new StringBuilder();
            while (Peek() >= 0 && !isEnd(Peek()))
                sb.Append((char)Read());
            return sb.ToString();
        }

        private string ReadNumber()
        {
            SkipSeparators();
            if (skipToArg)
            {
                // With "Frames: 250" the read starts at '2'; a sign or '.' also stops the skip, so
                // "-0.5" stays whole.
                while (Peek() >= 0 && !char.IsDigit((char)Peek()) && Peek() != '-' && Peek() != '+' && Peek() != '.')
                    Read();
            }
            return ReadUntil(IsSeparator);
        }

        /// <summary>Le reste de la ligne courante.</summary>
        public string ReadString()
        {
            // Without skipToArg, leading separators stay, so the rest of the current line is
            // returned, possibly empty.
            if (skipToArg)
                SkipSeparators();
            string s = ReadUntil(c => c == '\r' || c == '\n');
            // Consumes a "\r\n", "\n" or lone "\r" ending, so the next read starts on the
            // following line.
            if (Peek() == '\r')
                Read();
            if (Peek() == '\n')
                Read();
            return s.Trim();
        }

        /// <summary>Le mot suivant.</summary>
        public string ReadWord()
        {
            SkipSeparators();
            return ReadUntil(IsSeparator);
        }

        /// <summary>La partie de phrase suivante (jusqu'à une tabulation, ',', ';', ':' ou la fin de ligne).</summary>
        public string ReadPhrasePart()
        {
            SkipSeparators();
            // Spaces do not end a part, so "Left foot; 12" gives "Left foot".
            return ReadUntil(c => c != ' ' && IsSeparator(c)).Trim();
        }

        public char ReadChar()
        {
            return (char)Read();
        }

        public short ReadShort()
        {
            // An empty token, as at the end of the stream, makes Parse throw FormatException.
            return short.Parse(ReadNumber(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public int ReadInt()
        {
            return int.Parse(ReadNumber(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public float ReadFloat()
        {
            return float.Parse(ReadNumber(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public double ReadDouble()
        {
            return double.Parse(ReadNumber(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private bool AtEnd()
        {
            // This also consumes blanks after the last value, so a file ending in a newline counts
            // as ended.
            SkipSeparators();
            return Peek() < 0;
        }

        // Lecture d'un tableau jusqu'à count valeurs ou la fin du fichier; retourne le nombre lu.

        public int ReadEndTabShort(short[] tab, int count)
        {
            // tab must hold count items; with count 10 and four values left, this returns 4 and
            // leaves tab[4] onward unchanged.
            int n = 0;
            while (n < count && !AtEnd())
                tab[n++] = ReadShort();
            return n;
        }

        public int ReadEndTabInt(int[] tab, int count)
        {
            int n = 0;
            while (n < count && !AtEnd())
                tab[n++] = ReadInt();
            return n;
        }

        public int ReadEndTabFloat(float[] tab, int count)
        {
            int n = 0;
            while (n < count && !AtEnd())
                tab[n++] = ReadFloat();
            return n;
        }

        public int ReadEndTabDouble(double[] tab, int count)
        {
            int n = 0;
            while (n < count && !AtEnd())
                tab[n++] = ReadDouble();
            return n;
        }
    }
}
