using System.IO;

namespace RiffGT
{
    /// <summary>En-tête principal d'un fichier AVI ('avih').</summary>
    public class DecodeHeader
    {
        /// <summary>Durée d'une image en microsecondes.</summary>
        public int MicroSecPerFrame;
        public int TotalFrames;
        public int Width;
        public int Height;

        /// <summary>Images par seconde.</summary>
        public double VideoDataRate
        {
            get { return MicroSecPerFrame > 0 ? 1000000.0 / MicroSecPerFrame : 0.0; }
        }
    }

    /// <summary>Lecture des fichiers RIFF (AVI).</summary>
    public static class RiffParser
    {
        /// <summary>Code FOURCC (4 caractères ASCII, le premier dans l'octet de poids faible).</summary>
        public static int ToFourCC(string fourCC)
        {
            int code = 0;
            for (int i = 0; i < 4; i++)
                code |= (i < fourCC.Length ? (byte)fourCC[i] : (byte)' ') << (8 * i);
            return code;
        }

        /// <summary>L'en-tête 'avih' du fichier, ou null si ce n'est pas un AVI lisible.</summary>
        public static DecodeHeader GetAviHeader(string fileName)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
                {
                    if (reader.ReadInt32() != ToFourCC("RIFF"))
                        return null;
                    reader.ReadInt32();
                    if (reader.ReadInt32() != ToFourCC("AVI "))
                        return null;
                    long end = reader.BaseStream.Length;
                    while (reader.BaseStream.Position + 8 <= end)
                    {
                        int id = reader.ReadInt32();
                        int size = reader.ReadInt32();
                        if (id == ToFourCC("LIST"))
                        {
                            reader.ReadInt32();     // type de liste: on descend dedans ('hdrl')
                            continue;
                        }
                        if (id == ToFourCC("avih"))
                        {
                            DecodeHeader header = new DecodeHeader();
                            header.MicroSecPerFrame = reader.ReadInt32();
                            reader.ReadBytes(12);   // MaxBytesPerSec, PaddingGranularity, Flags
                            header.TotalFrames = reader.ReadInt32();
                            reader.ReadBytes(12);   // InitialFrames, Streams, SuggestedBufferSize
                            header.Width = reader.ReadInt32();
                            header.Height = reader.ReadInt32();
                            return header;
                        }
                        reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                    }
                }
            }
            catch (IOException)
            {
            }
            return null;
        }
    }
}
