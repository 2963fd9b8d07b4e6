/*
 * Provides mixer-mode flag constants and NormRect, a float rectangle whose Copy overloads move its
 * edges to and from the DirectShow normalized rectangle structures by raw float offsets.
 */
namespace DraleTix
{
	public class MIXER_MODE
	{
		public static uint Divide = 1u;

		public static uint PIP = 2u;

		public static uint Mix = 4u;

		public static uint Scale = 8u;

		/// <summary>
		/// Vertical and Horizontal reuse the values 1 and 2, the same bits as Divide and PIP, so
		/// they cannot share one mask with those flags.
		/// </summary>
		public static uint Vertical = 1u;

		public static uint Horizontal = 2u;
	}

	public class NormRect // rectangle with floating point values
	{
		public float top;

		public float left;

		public float bottom;

		public float right;

		public void Set(float theTop, float theLeft, float theBottom, float theRight)
		{
			top = theTop;
			left = theLeft;
			bottom = theBottom;
			right = theRight;
		}

		/// <summary>
		/// The native structs lay out left, top, right and bottom at float offsets 0 to 3, which
		/// differs from NormRect's field order, so each edge is mapped by its offset. The pointer
		/// must be non-null and point at a full struct.
		/// </summary>
		public unsafe static void Copy(DirectShowLib.VMR9NormalizedRect* dstRECT, NormRect srcRect)
		{
			*((float*)dstRECT + 1) = srcRect.top;
			*(float*)dstRECT = srcRect.left;
			*((float*)dstRECT + 3) = srcRect.bottom;
			*((float*)dstRECT + 2) = srcRect.right;
		}

		public static void Copy(NormRect dstRect, float top, float left, float bottom, float right)
		{
			dstRect.top = top;
			dstRect.left = left;
			dstRect.bottom = bottom;
			dstRect.right = right;
		}

		public unsafe static void Copy(NormRect dstRect, DirectShowLib.VMR9NormalizedRect* srcRECT)
		{
			dstRect.top = *((float*)srcRECT + 1);
			dstRect.left = *(float*)srcRECT;
			dstRect.bottom = *((float*)srcRECT + 3);
			dstRect.right = *((float*)srcRECT + 2);
		}

		public unsafe static void Copy(DirectShowLib.NORMALIZEDRECT* dstRect, NormRect srcRECT)
		{
			*((float*)dstRect + 1) = srcRECT.top;
			*(float*)dstRect = srcRECT.left;
			*((float*)dstRect + 3) = srcRECT.bottom;
			*((float*)dstRect + 2) = srcRECT.right;
		}

		public unsafe static void Copy(NormRect dstRect, DirectShowLib.NORMALIZEDRECT* srcRECT)
		{
			dstRect.top = *((float*)srcRECT + 1);
			dstRect.left = *(float*)srcRECT;
			dstRect.bottom = *((float*)srcRECT + 3);
			dstRect.right = *((float*)srcRECT + 2);
		}

		public override string ToString()
		{
			return string.Concat(new string[]
			{
				"top: ",
				top.ToString(),
				" left: ",
				left.ToString(),
				" bottom: ",
				bottom.ToString(),
				" right: ",
				right.ToString()
			});
		}
	}
}
