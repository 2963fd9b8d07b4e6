using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using Skm;
namespace Ralralin.Utility_classes
{

	/// <summary>
	/// Readers and writers must use the same field order and mode, because the stream marks field
	/// boundaries only by length prefixes or delimiters.
	/// </summary>
	public class CSagaFile
	{
		/// <summary>
		/// GetTestFileType maps entry 0 to Saga and entry 1 to Ivan.
		/// </summary>
		public static string[] TestExtensions;
		/// <summary>
		/// The table is indexed by the integer value of TreeFolderNames. The static constructor
		/// fills it with 35 entries, some of them empty.
		/// </summary>
		public static string[] gExtension;

		/// <summary>
		/// extension des fichiers de définition des marqueurs
		/// </summary>
		public static string fileExtensions_CMarkers
		{
			get { return gExtension[(int)TreeFolderNames.MarkersDefinitions]; }
		}
		private TreeFolderNames fileType;
		/// <summary>
		/// tvers sets this to the read version minus the current version. It is 0 for a current
		/// file and negative for an older file that was accepted.
		/// </summary>
		private int versionOffset;
		/// <summary>
		/// tvers or OpenPlanVarGraphFile fill this from the header. It stays 0 until one of them
		/// runs.
		/// </summary>
		private int fileVersion;
		/// <summary>
		/// This is true between a PreserveOld that redirected writing to a ".new" path and the
		/// PurgeOld that puts that file back under oldFilePath.
		/// </summary>
		private bool oldPreserved;
		private bool isBinary;
		/// <summary>
		/// Only binary mode uses this flag; text reading and writing ignore it.
		/// </summary>
		private bool isBigEndian;
		/// <summary>
		/// Initialize sets this to true, and nothing else in this class changes it.
		/// </summary>
		private bool overwriteAllowed;
		/// <summary>
		/// All readers and writers share this one stream. The open and create methods open the path
		/// only when it is null, and Close sets it back to null.
		/// </summary>
		private FileStream fileStream;
		private BinaryReader binaryReader;
		private IvanStreamReader textReader;
		private BinaryWriter binaryWriter;
		private StreamWriter textWriter;
		private string filePath;
		private string oldFilePath;
		/// <summary>
		/// Its FileName locates the "SAGA_" folder for default names. When it is null, default
		/// names become numbered untitled names.
		/// </summary>
		private CDocument document;
		/// <summary>
		/// This counter is shared by all instances. Each untitled name uses its current value and
		/// then increments it.
		/// </summary>
		private static int untitledCount;

		// Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CSagaFile(string path, TreeFolderNames theFileType)
		{
			// isBinary starts true. A constructor without a bigEndian argument leaves
			// little-endian order.
			this.isBinary = true;
			this.Initialize(path, theFileType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CSagaFile(string path, TreeFolderNames theFileType, bool bigEndian)
		{
			this.isBinary = true;
			this.Initialize(path, theFileType);
			this.isBigEndian = bigEndian;
		}

		/// <summary>
		/// document must be assigned after Initialize, because Initialize resets it to null and
		/// would otherwise drop aDoc.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CSagaFile(CDocument aDoc, string path, TreeFolderNames theFileType)
		{
			this.isBinary = true;
			this.Initialize(path, theFileType);
			this.document = aDoc;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CSagaFile(CDocument aDoc, string path, TreeFolderNames theFileType, bool bigEndian)
		{
			this.isBinary = true;
			this.Initialize(path, theFileType);
			this.isBigEndian = bigEndian;
			this.document = aDoc;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Initialize(string path, TreeFolderNames theFileType)
		{
			this.fileType = theFileType;
			if (path != null)
			{
				this.filePath = string.Copy(path);
			}
			else
			{
				this.filePath = null;
			}
			this.binaryReader = null;
			this.textReader = null;
			this.binaryWriter = null;
			this.textWriter = null;
			this.fileStream = null;
			this.overwriteAllowed = true;
			this.document = null;
		}

		/// <summary>
		/// Scans gExtension from index 2 to 34 (0x23 is the table's length) with an ordinal,
		/// case-sensitive comparison. Because index is incremented after the match, the result is
		/// index - 1. For example, ".090" matches at 3, the loop exits with index 4, and 3 is
		/// returned. An empty extension returns -1 early, so the empty table entries can never
		/// match.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetItsType()
		{
			int index;
			string extension = Path.GetExtension(this.filePath);
			if ((extension == null) || extension.Equals(string.Empty))
			{
				return -1;
			}
			index = 2;
			bool found = false;
			while ((index < 0x23) && !found)
			{
				if (extension.Equals(gExtension[index]))
				{
					found = true;
				}
				index += 1;
			}
			if (found)
			{
				return (index - 1);
			}
			return -1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPath()
		{
			return this.filePath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetFileName()
		{
			return Path.GetFileName(this.filePath);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Stream GetStream()
		{
			return this.fileStream;
		}

		public BinaryWriter BinaryWriterStream
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
            {
				return this.binaryWriter;
			}
		}

		public BinaryReader BinaryReaderStream
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.binaryReader;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsBinaryFile()
		{
			return this.isBinary;
		}

		public bool ASCII
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (!this.isBinary);
			}
		}

		public bool Binary
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isBinary;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetVersion()
		{
			return this.fileVersion;
		}

		public int Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.fileVersion;
			}
		}

		/// <summary>
		/// If the file does not exist, fileStream keeps its previous value. A BinaryReader built
		/// over a null stream throws, and the catch then closes everything and rethrows. No header
		/// is read here, so isBigEndian keeps the constructor's value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OpenRead(bool asTextFile)
		{
			try
			{
				if (File.Exists(this.filePath))
				{
					this.fileStream = File.Open(this.filePath, FileMode.Open);
				}
				if (asTextFile)
				{
					this.isBinary = false;
					this.textReader = new IvanStreamReader(this.fileStream);
				}
				else
				{
					this.isBinary = true;
					this.binaryReader = new BinaryReader(this.fileStream, Encoding.Default);
				}
			}
			catch (Exception)
			{
				this.Close();
				throw;
			}
		}

		/// <summary>
		/// Writers are closed first so their buffered bytes reach the stream before it closes.
		/// Closing a BinaryWriter also closes its stream, and closing that FileStream again has no
		/// further effect. Setting fileStream to null lets a later open method reopen the path, and
		/// PurgeOld tests it to choose its branch.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			if (this.binaryWriter != null)
			{
				this.binaryWriter.Close();
			}
			if (this.textWriter != null)
			{
				this.textWriter.Close();
				this.textWriter.Dispose();
			}
			if (this.binaryReader != null)
			{
				this.binaryReader.Close();
				this.binaryReader = null;
			}
			if (this.textReader != null)
			{
				this.textReader.Close();
				this.textReader.Dispose();
			}
			if (this.fileStream != null)
			{
				this.fileStream.Close();
				this.fileStream.Dispose();
				this.fileStream = null;
			}
		}

		/// <summary>
		/// Reads the header that WriteStrArray writes: a 2-byte field and four 4-byte fields,
		/// always byte-swapped. Only the second 4-byte field, the item count, is kept. Both flags
		/// are forced to true so that later ReadShort/ReadInt calls also swap. Any failure,
		/// including a short file, gives NotSagaFile without closing the stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public kError OpenMacArrayFile(out int numItems)
		{
			kError result = kError.NoError;
			numItems = 0;
			try
			{
				if (this.fileStream == null)
				{
					this.fileStream = File.Open(this.filePath, FileMode.Open);
					this.binaryReader = new BinaryReader(this.fileStream, Encoding.Default);
				}
				this.isBinary = true;
				this.isBigEndian = true;
				SwapEndian(this.binaryReader.ReadInt16());
				SwapEndian(this.binaryReader.ReadInt32());
				numItems = SwapEndian(this.binaryReader.ReadInt32());
				SwapEndian(this.binaryReader.ReadInt32());
				SwapEndian(this.binaryReader.ReadInt32());
			}
			catch (Exception)
			{
				result = kError.NotSagaFile;
			}
			return result;
		}

		/// <summary>
		/// A nonzero first int marks big-endian, version 0, with that value swapped as the count.
		/// Otherwise a 2-byte field follows. If it is 0, the file is big-endian and the next
		/// swapped 2 bytes give the version. If it is nonzero, the file is little-endian, that
		/// value is the version, and the next 2 bytes are skipped. The count then comes from
		/// ReadInt. For example, bytes 00 00 00 00 03 00 00 00 05 00 00 00 give version 3 and 5
		/// objects.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public kError OpenPlanVarGraphFile(out int nbObjects)
		{
			int count = 0;
			short header;
			kError result = kError.NoError;
			try
			{
				if (this.fileStream == null)
				{
					this.fileStream = File.Open(this.filePath, FileMode.Open);
					this.binaryReader = new BinaryReader(this.fileStream, Encoding.Default);
				}
				this.isBinary = true;
				count = this.binaryReader.ReadInt32();
				if (count != 0)
				{
					this.isBigEndian = true;
					this.fileVersion = 0;
					count = SwapEndian(count);
				}
				else
				{
					header = this.binaryReader.ReadInt16();
					if (header == 0)
					{
						this.isBigEndian = true;
						header = this.binaryReader.ReadInt16();
						this.fileVersion = SwapEndian(header);
					}
					else
					{
						this.isBigEndian = false;
						this.fileVersion = header;
						header = this.binaryReader.ReadInt16();
					}
					count = this.ReadInt();
				}
			}
			catch (Exception)
			{
				this.Close();
				result = kError.CantOpenFile;
			}
			nbObjects = count;
			return result;
		}

		/// <summary>
		/// FileMode.CreateNew fails when the path already exists, and that failure yields
		/// CantCreateFile. No header is written, and the byte order stays as the constructor set
		/// it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public kError CreatePlanVarGraphFile()
		{
			kError result = kError.NoError;
			try
			{
				this.isBinary = true;
				if (this.fileStream == null)
				{
					this.fileStream = File.Open(this.filePath, FileMode.CreateNew);
					this.binaryWriter = new BinaryWriter(this.fileStream, Encoding.Default);
				}
			}
			catch (Exception)
			{
				this.Close();
				result = kError.CantCreateFile;
			}
			return result;
		}

		/// <summary>
		/// Checks the header that putvers writes. Byte 0 is 'A' (text) or 'B' (binary), and byte 1
		/// is 'V' (big-endian) or 'v'. In text mode byte 2 is the version's first digit. In binary
		/// mode byte 2 is putvers's zero byte, and the version follows it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public kError tvers(int versactuelle, int versmini)
		{
			int readVersion = 0;
			kError result = kError.NoError;
			byte[] header = new byte[8];
			try
			{
				if (this.fileStream == null)
				{
					this.fileStream = File.Open(this.filePath, FileMode.Open);
				}
				this.fileStream.Read(header, 0, 3);
				if (header[1] == 0x56)
				{
					this.isBigEndian = true;
				}
				if (header[0] == 0x41)
				{
					this.textReader = new IvanStreamReader(this.fileStream, Encoding.Default);
					this.textReader.SetSkipToArg(false);
					this.isBinary = false;
					// The digit already consumed into header[2] is prepended to the rest of the
					// version text. Text that Convert.ToInt32 cannot parse lands in the catch as
					// CantOpenFile.
					readVersion = Convert.ToInt32((char)header[2] + this.textReader.ReadString());
				}
				else if (header[0] == 0x42)
				{
					this.binaryReader = new BinaryReader(this.fileStream, Encoding.Default);
					this.isBinary = true;
					readVersion = this.binaryReader.ReadByte();
				}
				else
				{
					result = kError.NotSagaFile;
				}
				this.fileVersion = readVersion;
				// With versactuelle 5 and versmini 3, a read version of 4 gives versionOffset -1,
				// while 6 or 2 gives BadVersion. A byte 1 that is neither 'V' nor 'v' skips this
				// check.
				if ((header[1] == 0x56) || (header[1] == 0x76))
				{
					if ((readVersion >= versmini) && (readVersion <= versactuelle))
					{
						this.versionOffset = readVersion - versactuelle;
					}
					else
					{
						result = kError.BadVersion;
					}
				}
				if (result != kError.NoError)
				{
					this.Close();
				}
			}
			catch (Exception)
			{
				this.Close();
				result = kError.CantOpenFile;
			}
			return result;
		}

		/// <summary>
		/// File.Create truncates an existing file. The binary header is 'B', 'V' or 'v' depending
		/// on isBigEndian, 0, and the version as one byte, so only 0 to 255 can be stored. The text
		/// header always uses uppercase 'V', so tvers marks text files big-endian. On failure,
		/// everything is closed and a new generic Exception replaces the caught one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void putvers(bool binary, int version)
		{
			this.isBinary = binary;
			try
			{
				if (this.fileStream == null)
				{
					this.fileStream = File.Create(this.filePath);
				}
				if (this.isBinary)
				{
					this.binaryWriter = new BinaryWriter(this.fileStream, Encoding.Default);
					this.binaryWriter.Write('B');
					if (this.isBigEndian)
					{
						this.binaryWriter.Write('V');
					}
					else
					{
						this.binaryWriter.Write('v');
					}
					this.binaryWriter.Write((byte)0);
					this.binaryWriter.Write((byte)version);
				}
				else
				{
					this.textWriter = new StreamWriter(this.fileStream, Encoding.Default);
					this.textWriter.Write("AV" + version.ToString() + "\r\n");
				}
			}
			catch (Exception)
			{
				this.Close();
				throw new Exception("Can't create output file (CSagaFile)");
			}
		}

		/// <summary>
		/// A null or too-short name, or a path whose root is shorter than 3 characters, is replaced
		/// by FormDefaultName. A relative path has an empty root, while "C:\" has 3 characters.
		/// When the file exists, oldFilePath keeps the target and writing goes to target + ".new"
		/// for PurgeOld. The method returns false only when overwriting is refused or an exception
		/// occurs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool PreserveOld()
		{
			try
			{
				string root;
				if (!this.IsNameCorrect() || (((root = Path.GetPathRoot(this.filePath)) != null) && (root.Length < 3)))
				{
					this.FormDefaultName();
				}
				this.oldPreserved = false;
				if (!File.Exists(this.filePath))
				{
					return true;
				}
				if (this.overwriteAllowed)
				{
					this.oldFilePath = string.Copy(this.filePath);
					this.filePath = this.filePath + ".new";
					this.oldPreserved = true;
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Takes the permission from OverWrite instead of the field. Bad names are fixed with
		/// FormDefaultName2, which keeps this file's own base name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool PreserveOld(bool OverWrite)
		{
			try
			{
				string root;
				if (!this.IsNameCorrect() || (((root = Path.GetPathRoot(this.filePath)) != null) && (root.Length < 3)))
				{
					this.FormDefaultName2();
				}
				this.oldPreserved = false;
				if (!File.Exists(this.filePath))
				{
					return true;
				}
				if (OverWrite)
				{
					this.oldFilePath = string.Copy(this.filePath);
					this.filePath = this.filePath + ".new";
					this.oldPreserved = true;
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// With a stream still open, PurgeOld closes it and swaps the ".new" file in through a ".p"
		/// rename. If the second move fails, the original survives as ".p". With no open stream, it
		/// copies ".new" over the old file and deletes ".new". That branch returns false even when
		/// it succeeds. Both branches restore filePath, and any exception returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool PurgeOld()
		{
			string tempPath;
			bool result = false;
			try
			{
				if (this.fileStream == null)
				{
					if (this.oldPreserved)
					{
						this.Close();
						if (File.Exists(this.filePath))
						{
							File.Copy(this.filePath, this.oldFilePath, true);
							File.Delete(this.filePath);
						}
						this.filePath = string.Copy(this.oldFilePath);
						this.oldPreserved = false;
					}
				}
				else
				{
					this.Close();
					if (this.oldPreserved)
					{
						// A leftover ".p" file is removed first, because File.Move fails when the
						// destination exists.
						tempPath = this.oldFilePath + ".p";
						if (File.Exists(tempPath))
						{
							File.Delete(tempPath);
						}
						File.Move(this.oldFilePath, tempPath);
						File.Move(this.filePath, this.oldFilePath);
						File.Delete(tempPath);
						this.filePath = string.Copy(this.oldFilePath);
					}
					result = true;
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// The extension must include its leading dot, as Path.GetExtension returns it. A null
		/// extension throws NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsTestExtension(string extension)
		{
			int count = TestExtensions.Length;
			int index = 0;
			while (index < count)
			{
				if (extension.Equals(TestExtensions[index]))
				{
					return true;
				}
				index++;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TestFileType GetTestFileType(string extension)
		{
			if (extension.Equals(TestExtensions[0]))
			{
				return TestFileType.Saga;
			}
			if (extension.Equals(TestExtensions[1]))
			{
				return TestFileType.Ivan;
			}
			return TestFileType.None;
		}

		/// <summary>
		/// Keeps only the base name and places it in the document's "SAGA_" folder with aFileType's
		/// extension, without creating the folder. A null path, or any exception, falls back to
		/// FormDefaultName, which uses the document's own name and creates the folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SpecifyFileInITreeDoc(CDocument aDoc, ref string filePath, TreeFolderNames aFileType)
		{
			try
			{
				if (filePath != null)
				{
					string baseName = Path.GetFileNameWithoutExtension(filePath);
					filePath = MakeCmxFileName(aDoc.FileName, baseName, aFileType, false);
				}
				else
				{
					filePath = FormDefaultName(aDoc, aFileType);
				}
			}
			catch (Exception)
			{
				filePath = FormDefaultName(aDoc, aFileType);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsNameCorrect()
		{
			return IsNameCorrect(this.filePath, this.fileType);
		}

		/// <summary>
		/// This checks only the length, not the suffix. With ".090", "a.090" and "abcde" both pass
		/// but ".090" does not. For a type whose entry is empty, any non-empty path passes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsNameCorrect(string aPath, TreeFolderNames aFileType)
		{
			bool correct = false;
			if ((aPath != null) && (aPath.Length > gExtension[(int)aFileType].Length))
			{
				correct = true;
			}
			return correct;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string MakeFileName(string fielName, TreeFolderNames fileType)
		{
			return (fielName + gExtension[(int)fileType]);
		}

		/// <summary>
		/// When a document exists, the document's name replaces this file's base name. Without a
		/// document, the result is an untitled name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FormDefaultName()
		{
			this.filePath = FormDefaultName(this.document, (this.document != null) ? this.document.FileName : this.filePath, this.fileType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FormDefaultName2()
		{
			this.filePath = FormDefaultName(this.document, this.filePath, this.fileType);
		}

		/// <summary>
		/// aDoc must not be null, because its FileName is read before the overload's null test.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string FormDefaultName(CDocument aDoc, TreeFolderNames aFileType)
		{
			return FormDefaultName(aDoc, aDoc.FileName, aFileType);
		}

		/// <summary>
		/// Without a document, fileName is ignored. The first call returns "Sans_Titre_0" plus the
		/// extension, the next "Sans_Titre_1", and these names are relative.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string FormDefaultName(CDocument aDoc, string fileName, TreeFolderNames aFileType)
		{
			string name;
			if (aDoc != null)
			{
				name = Path.GetFileNameWithoutExtension(fileName);
				name = MakeCmxFileName(aDoc.FileName, name, aFileType, true);
			}
			else
			{
				name = "Sans_Titre_" + untitledCount.ToString();
				untitledCount += 1;
				name += gExtension[(int)aFileType];
			}
			return name;
		}

		/// <summary>
		/// On Windows, "C:\work\s.ses" with "run" and ".090" gives "C:\work\SAGA_\run.090". The
		/// folder, and any missing parent folders, are created only when createDir is set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string MakeCmxFileName(string sessionPath, string baseName, TreeFolderNames fileType, bool createDir)
		{
			string directory = Path.GetDirectoryName(sessionPath);
			string result = directory + Path.DirectorySeparatorChar.ToString() + "SAGA_" + Path.DirectorySeparatorChar.ToString();
			if (createDir && !Directory.Exists(result))
			{
				Directory.CreateDirectory(result);
			}
			result += baseName;
			result += gExtension[(int)fileType];
			return result;
		}

		/// <summary>
		/// Gives the same path shape as MakeCmxFileName, using the document's own base name, and
		/// never creates the folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string FormCmxFileName(string docFileName, TreeFolderNames fileType)
		{
			string directory = Path.GetDirectoryName(docFileName);
			return directory + Path.DirectorySeparatorChar.ToString() + "SAGA_" + Path.DirectorySeparatorChar.ToString() + Path.GetFileNameWithoutExtension(docFileName) + gExtension[(int)fileType];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Rectangle ReadRectangle()
		{
			int x = this.ReadInt();
			int y = this.ReadInt();
			int width = this.ReadInt();
			int height = this.ReadInt();
			return new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// Each 16-bit channel becomes (v * 256) / 65536, that is v / 256 rounded down, so 0xABCD
		/// gives 0xAB. FromArgb with three arguments sets alpha to 255.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Color ReadMacColor()
		{
			ushort red16 = this.ReadUShort();
			int green = this.ReadUShort();
			int blue = this.ReadUShort();
			int red = (red16 * 0x100) / 0x10000;
			green = (green * 0x100) / 0x10000;
			blue = (blue * 0x100) / 0x10000;
			return Color.FromArgb(red, green, blue);
		}

		/// <summary>
		/// C# evaluates arguments left to right, so the bytes are read as alpha, red, green, blue,
		/// the order WriteColor writes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Color ReadColor()
		{
			return Color.FromArgb(this.ReadByte(), this.ReadByte(), this.ReadByte(), this.ReadByte());
		}

		/// <summary>
		/// The size field holds strSize + 1. Each record is a length byte, the characters, and
		/// padding, so it takes strSize + 1 bytes with single-byte characters. Whatever the total
		/// field exceeds count * (strSize + 1) is skipped at the end. For example, size 32, count 3
		/// and total 96 give three 32-byte records and nothing to skip.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string[] ReadMacStrArray()
		{
			int count;
			if (!this.isBinary)
			{
				return null;
			}
			this.ReadShort();
			int strSize = this.ReadInt() - 1;
			count = this.ReadInt();
			this.ReadInt();
			int remaining = this.ReadInt();
			string[] strings = new string[count];
			int index = 0;
			while (index < count)
			{
				int charIndex;
				int length;
				string text = "";
				length = this.binaryReader.ReadByte();
				charIndex = 0;
				while (charIndex < length)
				{
					char ch = this.binaryReader.ReadChar();
					text = text + ch.ToString();
					charIndex += 1;
				}
				this.binaryReader.ReadBytes(strSize - length);
				strings[index] = text;
				index += 1;
			}
			remaining -= count * (strSize + 1);
			this.binaryReader.ReadBytes(remaining);
			return strings;
		}

		/// <summary>
		/// At end of file, ReadBytes may return fewer than len bytes. In text mode the method
		/// returns null and leaves len unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ReadMacHandle(ref int len)
		{
			if (!this.isBinary)
			{
				return null;
			}
			len = this.ReadInt();
			return this.binaryReader.ReadBytes(len);
		}

		/// <summary>
		/// tabShort must hold at least count elements. Binary mode returns count, and text mode
		/// returns whatever the text reader reports.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReadTabShort(short[] tabShort, int count)
		{
			try
			{
				if (this.isBinary)
				{
					int index = 0;
					while (index < count)
					{
						tabShort[index] = this.binaryReader.ReadInt16();
						if (this.isBigEndian)
						{
							tabShort[index] = SwapEndian(tabShort[index]);
						}
						index += 1;
					}
					return index;
				}
				return this.textReader.ReadEndTabShort(tabShort, count);
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReadTabInt(int[] tabInt, int count)
		{
			try
			{
				if (this.isBinary)
				{
					int index = 0;
					while (index < count)
					{
						tabInt[index] = this.binaryReader.ReadInt32();
						if (this.isBigEndian)
						{
							tabInt[index] = SwapEndian(tabInt[index]);
						}
						index += 1;
					}
					return index;
				}
				return this.textReader.ReadEndTabInt(tabInt, count);
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReadTabFloat(float[] tabFloat, int count)
		{
			try
			{
				if (this.isBinary)
				{
					int index = 0;
					while (index < count)
					{
						tabFloat[index] = this.binaryReader.ReadSingle();
						if (this.isBigEndian)
						{
							tabFloat[index] = SwapEndian(tabFloat[index]);
						}
						index += 1;
					}
					return index;
				}
				return this.textReader.ReadEndTabFloat(tabFloat, count);
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReadTabDouble(double[] tabDouble, int count)
		{
			try
			{
				if (this.isBinary)
				{
					int index = 0;
					while (index < count)
					{
						tabDouble[index] = this.binaryReader.ReadDouble();
						if (this.isBigEndian)
						{
							tabDouble[index] = SwapEndian(tabDouble[index]);
						}
						index += 1;
					}
					return index;
				}
				return this.textReader.ReadEndTabDouble(tabDouble, count);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The '\r' is consumed and dropped, and a following '\n' stays in the stream. Reaching end
		/// of file first throws EndOfStreamException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadLine()
		{
			char ch;
			string text = "";
			try
			{
				if (this.isBinary)
				{
					while ((ch = this.binaryReader.ReadChar()) != '\r')
					{
						text = text + ch.ToString();
					}
					return text;
				}
				return this.textReader.ReadLine();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Binary strings are BinaryReader's length-prefixed form, which matches WriteString.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadString()
		{
			try
			{
				if (this.isBinary)
				{
					return this.binaryReader.ReadString();
				}
				return this.textReader.ReadString();
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadCString()
		{
			string text = "";
			try
			{
				if (this.isBinary)
				{
					char ch = this.binaryReader.ReadChar();
					while ((ch != '\0') && (ch != '\r'))
					{
						text = text + ch.ToString();
						ch = this.binaryReader.ReadChar();
					}
					return text;
				}
				return this.textReader.ReadString();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The delimiter is consumed and not returned, so a caller cannot tell which one ended the
		/// part. Spaces stay inside the part.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadPhrasePart()
		{
			string text = "";
			try
			{
				if (this.isBinary)
				{
					char ch = this.binaryReader.ReadChar();
					while (((((ch != '\0') && (ch != '\t')) && (ch != ',')) && (ch != ';')) && (ch != ':') && (ch != '\r'))
					{
						text = text + ch.ToString();
						ch = this.binaryReader.ReadChar();
					}
					return text;
				}
				return this.textReader.ReadPhrasePart();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Adds space to ReadPhrasePart's delimiters, so "a b,c" reads as "a", then "b", then "c".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadWord()
		{
			string text = "";
			try
			{
				if (this.isBinary)
				{
					char ch = this.binaryReader.ReadChar();
					while ((((((ch != '\0') && (ch != ' ')) && (ch != '\t')) && (ch != ',')) && (ch != ';')) && (ch != ':') && (ch != '\r'))
					{
						text = text + ch.ToString();
						ch = this.binaryReader.ReadChar();
					}
					return text;
				}
				return this.textReader.ReadWord();
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadPString()
		{
			string text = "";
			try
			{
				if (this.isBinary)
				{
					int length = this.binaryReader.ReadByte();
					int index = 0;
					while (index < length)
					{
						char ch = this.binaryReader.ReadChar();
						text = text + ch.ToString();
						index += 1;
					}
					return text;
				}
				return this.textReader.ReadString();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Reads a field of one length byte plus Strxx characters. With Strxx 31 and length 5, five
		/// characters are kept and 26 are discarded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadPString(int Strxx)
		{
			char ch;
			int length;
			string text = "";
			try
			{
				if (this.isBinary)
				{
					length = this.binaryReader.ReadByte();
					int index = 0;
					while (index < length)
					{
						ch = this.binaryReader.ReadChar();
						text = text + ch.ToString();
						index += 1;
					}
					while (index < Strxx)
					{
						ch = this.binaryReader.ReadChar();
						index += 1;
					}
					return text;
				}
				return this.textReader.ReadString();
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte ReadByte()
		{
			try
			{
				if (this.isBinary)
				{
					return this.binaryReader.ReadByte();
				}
				return (byte)this.textReader.ReadInt();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// In text mode nothing is read and the method returns 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sbyte ReadSByte()
		{
			try
			{
				if (this.isBinary)
				{
					return this.binaryReader.ReadSByte();
				}
				return 0;
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ReadBool()
		{
			try
			{
				if (this.isBinary)
				{
					return (this.binaryReader.ReadByte() != 0);
				}
				return (this.textReader.ReadInt() != 0);
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public char ReadChar()
		{
			try
			{
				if (this.isBinary)
				{
					return this.binaryReader.ReadChar();
				}
				return this.textReader.ReadChar();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The swap goes through the ushort overload and is cast back with the same bits. For
		/// example, bytes 12 34 read as 0x3412 and swap to 0x1234.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadShort()
		{
			try
			{
				short value;
				if (this.isBinary)
				{
					value = this.binaryReader.ReadInt16();
					if (this.isBigEndian)
					{
						return (short)SwapEndian((ushort)value);
					}
					return value;
				}
				return this.textReader.ReadShort();
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ushort ReadUShort()
		{
			try
			{
				ushort value;
				if (this.isBinary)
				{
					value = this.binaryReader.ReadUInt16();
					if (this.isBigEndian)
					{
						return SwapEndian(value);
					}
					return value;
				}
				return (ushort)this.textReader.ReadInt();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// A big-endian 5 is stored as bytes 00 00 00 05, which read as 0x05000000 and swap back to
		/// 5.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int ReadInt()
		{
			try
			{
				int value;
				if (this.isBinary)
				{
					value = this.binaryReader.ReadInt32();
					if (this.isBigEndian)
					{
						return SwapEndian(value);
					}
					return value;
				}
				return this.textReader.ReadInt();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Bytes are reversed before reinterpretation, so no numeric conversion happens.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public float ReadFloat()
		{
			try
			{
				float value;
				if (this.isBinary)
				{
					value = this.binaryReader.ReadSingle();
					if (this.isBigEndian)
					{
						return SwapEndian(value);
					}
					return value;
				}
				return this.textReader.ReadFloat();
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double ReadDouble()
		{
			try
			{
				double value;
				if (this.isBinary)
				{
					value = this.binaryReader.ReadDouble();
					if (this.isBigEndian)
					{
						return SwapEndian(value);
					}
					return value;
				}
				return this.textReader.ReadDouble();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// In text mode the four numbers are written with no separator between them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(Rectangle r)
		{
			this.WriteInt(r.X);
			this.WriteInt(r.Y);
			this.WriteInt(r.Width);
			this.WriteInt(r.Height);
		}

		/// <summary>
		/// Each byte is widened to c * 257, so 0xAB becomes 0xABAB. ReadMacColor's division by 256
		/// then returns 0xAB. The short cast keeps the bits of values above 0x7FFF.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteMacColor(Color aColor)
		{
			this.WriteShort((short)((aColor.R * 0x100) + aColor.R));
			this.WriteShort((short)((aColor.G * 0x100) + aColor.G));
			this.WriteShort((short)((aColor.B * 0x100) + aColor.B));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteColor(Color aColor)
		{
			this.WriteByte(aColor.A);
			this.WriteByte(aColor.R);
			this.WriteByte(aColor.G);
			this.WriteByte(aColor.B);
		}

		/// <summary>
		/// In text mode each value is followed by a tab, including the last one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteTabInt(int[] tabInt, int count)
		{
			try
			{
				int index;
				if (this.isBinary)
				{
					index = 0;
					while (index < count)
					{
						if (this.isBigEndian)
						{
							this.binaryWriter.Write(SwapEndian(tabInt[index]));
						}
						else
						{
							this.binaryWriter.Write(tabInt[index]);
						}
						index += 1;
					}
				}
				else
				{
					index = 0;
					while (index < count)
					{
						this.textWriter.Write(tabInt[index] + "\t");
						index += 1;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteFileName(string title, string aPath)
		{
			this.WriteLine(title + " : " + Path.GetFileName(aPath));
		}

		/// <summary>
		/// In binary mode the CRLF ends up inside one length-prefixed string, which pairs with
		/// ReadString.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteLine(string aString)
		{
			this.WriteString(aString + "\r\n");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteString(string aString)
		{
			try
			{
				if (this.isBinary)
				{
					this.binaryWriter.Write(aString);
				}
				else
				{
					this.textWriter.Write(aString);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(string valeur)
		{
			this.WriteString(valeur);
		}

		/// <summary>
		/// Binary mode writes each character's low 8 bits and then a zero byte, which is what
		/// ReadCString expects. Text mode writes no terminator.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteCString(string aString)
		{
			int index;
			int length;
			byte terminator = 0;
			try
			{
				if (this.isBinary)
				{
					length = aString.Length;
					index = 0;
					while (index < length)
					{
						this.binaryWriter.Write((byte)aString[index]);
						index += 1;
					}
					this.binaryWriter.Write(terminator);
				}
				else
				{
					this.textWriter.Write(aString);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The length is stored in a single byte, and each character is cut to its low 8 bits,
		/// which matches ReadPString.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WritePString(string aString)
		{
			int index;
			try
			{
				if (this.isBinary)
				{
					int length = aString.Length;
					this.binaryWriter.Write((byte)length);
					for (index = 0; index < length; index++)
					{
						this.binaryWriter.Write((byte)aString[index]);
					}
				}
				else
				{
					this.textWriter.Write(aString);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Writes the layout that OpenMacArrayFile and ReadMacStrArray read. With StrSize 31, every
		/// record is 32 bytes. Text mode writes nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteStrArray(StringCollection theStrings, int StrSize)
		{
			string text;
			int index;
			int charIndex;
			int length;
			byte padding = 0;
			if (this.isBinary)
			{
				this.WriteShort((short)1);
				this.WriteInt(StrSize + 1);
				this.WriteInt(theStrings.Count);
				this.WriteInt(theStrings.Count);
				this.WriteInt((StrSize + 1) * theStrings.Count);
				index = 0;
				while (index < theStrings.Count)
				{
					text = (string)theStrings[index];
					length = text.Length;
					this.binaryWriter.Write((byte)length);
					charIndex = 0;
					while (charIndex < length)
					{
						this.binaryWriter.Write((byte)text[charIndex]);
						charIndex += 1;
					}
					while (charIndex < StrSize)
					{
						this.binaryWriter.Write(padding);
						charIndex += 1;
					}
					index += 1;
				}
			}
		}

		/// <summary>
		/// In text mode the number is written with TextWriter's formatting and no delimiter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteDouble(double valeur)
		{
			try
			{
				if (this.isBinary)
				{
					if (this.isBigEndian)
					{
						this.binaryWriter.Write(SwapEndian(valeur));
					}
					else
					{
						this.binaryWriter.Write(valeur);
					}
				}
				else
				{
					this.textWriter.Write(valeur);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(double valeur)
		{
			this.WriteDouble(valeur);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteFloat(float valeur)
		{
			try
			{
				if (this.isBinary)
				{
					if (this.isBigEndian)
					{
						this.binaryWriter.Write(SwapEndian(valeur));
					}
					else
					{
						this.binaryWriter.Write(valeur);
					}
				}
				else
				{
					this.textWriter.Write(valeur);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(float valeur)
		{
			this.WriteFloat(valeur);
		}

		/// <summary>
		/// BinaryWriter always emits little-endian bytes, so a swapped 5 comes out as 00 00 00 05.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteInt(int valeur)
		{
			try
			{
				if (this.isBinary)
				{
					if (this.isBigEndian)
					{
						this.binaryWriter.Write(SwapEndian(valeur));
					}
					else
					{
						this.binaryWriter.Write(valeur);
					}
				}
				else
				{
					this.textWriter.Write(valeur);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(int valeur)
		{
			this.WriteInt(valeur);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteShort(short valeur)
		{
			try
			{
				if (this.isBinary)
				{
					if (this.isBigEndian)
					{
						this.binaryWriter.Write(SwapEndian(valeur));
					}
					else
					{
						this.binaryWriter.Write(valeur);
					}
				}
				else
				{
					this.textWriter.Write((int)valeur);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(short valeur)
		{
			this.WriteShort(valeur);
		}

		/// <summary>
		/// Both binary branches are the same, because a single byte has no byte order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteByte(byte valeur)
		{
			try
			{
				if (this.isBinary)
				{
					if (this.isBigEndian)
					{
						this.binaryWriter.Write(valeur);
					}
					else
					{
						this.binaryWriter.Write(valeur);
					}
				}
				else
				{
					this.textWriter.Write((int)valeur);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(byte valeur)
		{
			this.WriteByte(valeur);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteBool(bool valeur)
		{
			if (valeur)
			{
				this.WriteByte(1);
			}
			else
			{
				this.WriteByte(0);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Write(bool valeur)
		{
			this.WriteBool(valeur);
		}

		/// <summary>
		/// Reverses the two bytes of a local copy through pointers, so 0x1234 becomes 0x3412. The
		/// swap happens whatever the host's byte order is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static unsafe ushort SwapEndian(ushort a1)
		{
			ushort value = a1;
			byte* low = (byte*)&value;
			byte* high = (byte*)&value + 1;
			byte temp = *high;
			*high = *low;
			*low = temp;
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static unsafe short SwapEndian(short a1)
		{
			short value = a1;
			byte* low = (byte*)&value;
			byte* high = (byte*)&value + 1;
			byte temp = *high;
			*high = *low;
			*low = temp;
			return value;
		}

		/// <summary>
		/// Swaps bytes 0 and 3, then bytes 1 and 2, so 0x01020304 becomes 0x04030201.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static unsafe int SwapEndian(int a1)
		{
			int value = a1;
			byte* low = (byte*)&value;
			byte* high = (byte*)&value + 3;
			byte temp = *high;
			*high = *low;
			*low = temp;
			temp = *(high - 1);
			*(high - 1) = *(low + 1);
			*(low + 1) = temp;
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static unsafe float SwapEndian(float a1)
		{
			float value = a1;
			byte* low = (byte*)&value;
			byte* high = (byte*)&value + 3;
			byte temp = *high;
			*high = *low;
			*low = temp;
			temp = *(high - 1);
			*(high - 1) = *(low + 1);
			*(low + 1) = temp;
			return value;
		}

		/// <summary>
		/// Swaps the byte pairs 0-7, 1-6, 2-5 and 3-4 of the double's bits.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static unsafe double SwapEndian(double a1)
		{
			double value = a1;
			byte* low = (byte*)&value;
			byte* high = (byte*)&value + 7;
			byte temp = *high;
			*high = *low;
			*low = temp;
			temp = *(high - 1);
			*(high - 1) = *(low + 1);
			*(low + 1) = temp;
			temp = *(high - 2);
			*(high - 2) = *(low + 2);
			*(low + 2) = temp;
			temp = *(high - 3);
			*(high - 3) = *(low + 3);
			*(low + 3) = temp;
			return value;
		}

		static CSagaFile()
		{
			CSagaFile.TestExtensions = new string[] { ".110", ".100" };
			// Positions follow TreeFolderNames. GetItsType's upper bound of 35 assumes this
			// length.
			CSagaFile.gExtension = new string[] { "", "", ".100", ".090", ".003", ".020", ".030", ".040", ".050", ".060", ".070", ".024", "", ".025", ".027", ".026", ".028", ".096", "", ".009", ".011", ".010", "", ".012", "", ".023", "", ".013", ".014", ".022", ".018", ".017", ".035", ".015", ".029" };
			CSagaFile.untitledCount = 0;
		}
	}
}
