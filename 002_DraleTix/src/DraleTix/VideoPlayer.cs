/*
 * Wraps a media graph that plays one or more video sources through a mixing renderer, keeping a
 * normalized output rectangle per stream in videoRect. Construction builds the graph, renderer and
 * interfaces in order, stopping at the first failing result, which stays in buildError. Layout
 * methods (PlaceAutomatically, AutoScale, mirroring, flipping) first edit videoRect and then push
 * each rectangle to the mixing filter through SetOuputRect, which keeps the cache only when the
 * filter accepts it. GDI drawing helpers paint into an offscreen device context made by
 * GetOverlayDC, which the second PrepareToBlend hands to the filter for blending over the video.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing.Text;

namespace DraleTix
{
	public partial class VideoPlayer : DSGraph
	{
		private unsafe int* nativeBuffer;

		public static uint mWM_PAINT = 15u;

		public static uint mWM_GRAPHNOTIFY = 1037u;

		public static uint mEC_REPAINT = 5u;

		public static uint mEC_COMPLETE = 1u;

		private bool audioRendererEnabled;

		protected unsafe IVideoFrameStep* pVideoFrameStep;

		protected unsafe IMediaSeeking* pMediaSeeking;

		protected unsafe IMediaSeeking*[] pMediaSeekingTab;

		protected unsafe IMediaEventEx* pMediaEvent;

		protected unsafe IBaseFilter* pDeinterlaceFilter;

		protected unsafe IBaseFilter*[] pDirectSoundRendererTab;

		protected unsafe IBasicAudio*[] pBasicAudioTab;

		protected int srcCount;

		protected int timeFormat;

		/// <summary>
		/// One normalized rectangle per stream, where 0 to 1 spans the composition area; values
		/// outside that range are allowed, and left greater than right (or top greater than bottom)
		/// marks a mirrored stream.
		/// </summary>
		protected NormRect[] videoRect;

		protected double[] startTimes;

		protected double[] stopTimes;

		/// <summary>
		/// Offscreen device context and bitmap made by GetOverlayDC; every drawing method writes
		/// into memDC, so GetOverlayDC must run before any of them.
		/// </summary>
		protected unsafe HDC__* memDC;

		protected unsafe HBITMAP__* memBM;

		protected IntPtr szFile;

		protected double startTime;

		protected double stopTime;

		protected SyncCounter syncPlayersCounter;

		[return: MarshalAs(UnmanagedType.U1)]
		private bool IsSupportedFourCC(uint fourCC)
		{
			// Accepts exactly four codes and rejects every other value.
			switch (fourCC)
			{
			case 842094158u:
			case 875967048u:
			case 1395937357u:
			case 877088845u:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Each stage stores its HRESULT in buildError and returns at the first negative one, so a
		/// failed build is reported through buildError rather than an exception, and later stages
		/// never run on a half-built graph.
		/// </summary>
		private unsafe void Initialize(Control container, IntPtr hwndApp, RendererTypes rendererType, int nbStreams, int id)
		{
			InitializeMembers();
			itsContainer = container;
			int num3 = InitGraphBuilder();
			buildError = num3;
			if (num3 < 0)
			{
				return;
			}
			IntPtr windowId = container.Handle;
			// The renderer is bound to the container's window handle, not to hwndApp.
			int num4 = (buildError = CreateRenderer(windowId, rendererType, nbStreams));
			if (num4 < 0)
			{
				return;
			}
			itsContainer = container;
			// A zero hwndApp leaves theHWND null instead of pointing at address zero.
			if (hwndApp.ToPointer() != null)
			{
				theHWND = (HWND__*)hwndApp.ToPointer();
			}
			else
			{
				theHWND = null;
			}
			buildError = CreateInterfaces();
		}

		public unsafe VideoPlayer(Control container, IntPtr hwndApp, RendererTypes rendererType, int nbStreams, int id)
			: base(id)
		{
			nativeBuffer = (int*)Module1.@new(20u);
			audioRendererEnabled = true;
			bool built = false;
			// The built flag lets the finally block tell a normal exit from an exception; only an
			// exception thrown from Initialize releases the base resources here, while HRESULT
			// failures leave a live object with buildError set.
			try
			{
				Initialize(container, hwndApp, rendererType, nbStreams, id);
				built = true;
			}
			finally
			{
				if (!built)
				{
					base.Dispose(true);
				}
			}
		}

		public unsafe VideoPlayer(Control container, IntPtr hwndApp, RendererTypes rendererType, int id)
			: base(id)
		{
			nativeBuffer = (int*)Module1.@new(20u);
			audioRendererEnabled = true;
			bool built = false;
			try
			{
				Initialize(container, hwndApp, rendererType, 1, id);
				built = true;
			}
			finally
			{
				if (!built)
				{
					base.Dispose(true);
				}
			}
		}

		public unsafe VideoPlayer(Control container, RendererTypes rendererType, int id)
			: base(id)
		{
			nativeBuffer = (int*)Module1.@new(20u);
			audioRendererEnabled = true;
			bool built = false;
			try
			{
				// Reuses the container's own handle as the application window.
				IntPtr hwndApp = container.Handle;
				Initialize(container, hwndApp, rendererType, 1, id);
				built = true;
			}
			finally
			{
				if (!built)
				{
					base.Dispose(true);
				}
			}
		}

		private void ReleasePlayer()
		{
			ReleaseUnmanaged();
		}

		public SyncCounter SyncPlayersCounter
		{
			set
			{
				syncPlayersCounter = value;
			}
		}

		public int CountOfSources => srcCount;

		/// <summary>
		/// Adds each name in order and then gives every source the same alpha; the return value is
		/// -1 whatever happens in between.
		/// </summary>
		public virtual int AddSrcFileNames(StringCollection srcFileNames)
		{
			int num = 0;
			if (0 < srcFileNames.Count)
			{
				do
				{
					AddSrcFileName(srcFileNames[num]);
					num++;
				}
				while (num < srcFileNames.Count);
			}
			EgaliseAlpha();
			return -1;
		}

		public int EgaliseAlpha()
		{
			// Starts at E_FAIL so that with zero sources the loop is skipped and E_FAIL comes
			// back; otherwise the result of the last SetAlpha call is returned.
			int num = E_FAIL;
			if (pVMRFilter == null)
			{
				return E_FAIL;
			}
			int num2 = srcCount;
			// Dividing by at least 1 prevents division by zero; with 4 sources each stream gets
			// alpha 1/4 = 0.25.
			float num3 = ((num2 <= 0) ? 1 : num2);
			float num4 = 1f / num3;
			int num5 = 0;
			if (0 < num2)
			{
				do
				{
					num = pVMRFilter.SetAlpha(num5, num4);
					num5++;
				}
				while (num5 < srcCount);
			}
			return num;
		}

		public int SetAlpha(int streamNum, float alpha)
		{
			return pVMRFilter?.SetAlpha(streamNum, alpha) ?? E_FAIL;
		}

		public int GetZOrder(int streamNum, out int order)
		{
			DSFilter filter = pVMRFilter;
			if (filter == null)
			{
				// The out parameter still gets a value when there is no filter, as C# requires.
				order = 0;
				return E_FAIL;
			}
			return filter.GetZOrder(streamNum, out order);
		}

		public int SetZOrder(int streamNum, int order)
		{
			return pVMRFilter?.SetZOrder(streamNum, order) ?? E_FAIL;
		}

		public int GetOuputRect(int streamNum, [Out] NormRect aNormRect)
		{
			return pVMRFilter?.GetOuputRect(streamNum, aNormRect) ?? E_FAIL;
		}

		public int SetOuputRect(int streamNum, NormRect aNormRect)
		{
			if (pVMRFilter == null)
			{
				return E_FAIL;
			}
			// The cache is updated only on success, so videoRect keeps matching what the filter
			// last accepted.
			int num = pVMRFilter.SetOuputRect(streamNum, aNormRect);
			if (num >= 0)
			{
				videoRect[streamNum] = aNormRect;
			}
			return num;
		}

		public override int MoveOuputRect(int streamNum, float dx, float dy)
		{
			DSFilter filter = pVMRFilter;
			// Unlike the sibling methods, a missing filter yields E_POINTER here.
			if (filter == null)
			{
				return E_POINTER;
			}
			int a = filter.MoveOuputRect(streamNum, dx, dy);
			// Shifts the cached rectangle by the same offsets the filter applied; for example left
			// 0.2 and right 0.6 with dx 0.1 become 0.3 and 0.7.
			if (a >= 0)
			{
				videoRect[streamNum].left += dx;
				videoRect[streamNum].right += dx;
				videoRect[streamNum].top += dy;
				videoRect[streamNum].bottom += dy;
			}
			return a;
		}

		public int PlaceAutomatically(uint mode, uint param)
		{
			int num = 0;
			int num2 = 0;
			// Divide mode tiles 2, 3 or 4 streams using rectangles of size 1 centred on half or
			// quarter positions, so parts lie outside 0 to 1; other counts leave videoRect as it
			// is.
			if ((MIXER_MODE.Divide & mode) != 0)
			{
				int num3 = srcCount;
				if (num3 == 2)
				{
					if ((MIXER_MODE.Vertical & param) != 0)
					{
						// Vertical split with two streams: stream 0 spans left -0.5 to 0.5, stream
						// 1 spans 0.5 to 1.5; after clamping these become the left and right
						// halves.
						videoRect[0].top = 0f;
						videoRect[0].left = -0.5f;
						videoRect[0].bottom = 1f;
						videoRect[0].right = 0.5f;
						videoRect[1].top = 0f;
						videoRect[1].left = 0.5f;
						videoRect[1].bottom = 1f;
						videoRect[1].right = 1.5f;
					}
					else
					{
						videoRect[0].top = -0.5f;
						videoRect[0].left = 0f;
						videoRect[0].bottom = 0.5f;
						videoRect[0].right = 1f;
						videoRect[1].top = 0.5f;
						videoRect[1].left = 0f;
						videoRect[1].bottom = 1.5f;
						videoRect[1].right = 1f;
					}
				}
				else if (num3 == 3)
				{
					if ((MIXER_MODE.Vertical & param) != 0)
					{
						videoRect[0].top = 0f;
						videoRect[0].left = -0.5f;
						videoRect[0].bottom = 1f;
						videoRect[0].right = 0.5f;
						videoRect[1].top = 0.5f;
						videoRect[1].left = 0.5f;
						videoRect[1].bottom = 1.5f;
						videoRect[1].right = 1.5f;
						videoRect[2].top = -0.5f;
						videoRect[2].left = 0.5f;
						videoRect[2].bottom = 0.5f;
						videoRect[2].right = 1.5f;
					}
					else
					{
						videoRect[0].top = -0.5f;
						videoRect[0].left = 0f;
						videoRect[0].bottom = 0.5f;
						videoRect[0].right = 1f;
						videoRect[1].top = 0.5f;
						videoRect[1].left = -0.5f;
						videoRect[1].bottom = 1.5f;
						videoRect[1].right = 0.5f;
						videoRect[2].top = 0.5f;
						videoRect[2].left = 0.5f;
						videoRect[2].bottom = 1.5f;
						videoRect[2].right = 1.5f;
					}
				}
				else if (num3 == 4)
				{
					videoRect[0].top = -0.5f;
					videoRect[0].left = -0.5f;
					videoRect[0].bottom = 0.5f;
					videoRect[0].right = 0.5f;
					videoRect[1].top = 0.5f;
					videoRect[1].left = -0.5f;
					videoRect[1].bottom = 1.5f;
					videoRect[1].right = 0.5f;
					videoRect[2].top = -0.5f;
					videoRect[2].left = 0.5f;
					videoRect[2].bottom = 0.5f;
					videoRect[2].right = 1.5f;
					videoRect[3].top = 0.5f;
					videoRect[3].left = 0.5f;
					videoRect[3].bottom = 1.5f;
					videoRect[3].right = 1.5f;
				}
				// Scale clamps every edge into 0 to 1, trimming the overhanging tiles to exact
				// halves or quarters; without it the tiles are passed on unclamped.
				if ((MIXER_MODE.Scale & mode) != 0)
				{
					FitIntoCompositionArea();
				}
			}
			else if ((MIXER_MODE.PIP & mode) != 0)
			{
				// PIP mode makes the stream indexed by param fill the whole area and puts each
				// other stream in a 0.3-wide corner box.
				videoRect[(int)param].top = 0f;
				videoRect[(int)param].left = 0f;
				videoRect[(int)param].bottom = 1f;
				videoRect[(int)param].right = 1f;
				for (num = 0; num < srcCount; num++)
				{
					if (num == (int)param)
					{
						continue;
					}
					// Even indices go to the lower band (0.65 to 0.95) and odd ones to the upper
					// (0.05 to 0.35); indices below 2 go left (0.05 to 0.35), the rest right.
					// Stream 1 lands top-left, 2 bottom-right, 3 top-right, 0 bottom-left.
					float result = ((num % 2 == 0) ? 0.65f : 0.05f);
					float result2 = ((num % 2 == 0) ? 0.95f : 0.35f);
					float result3 = ((num < 2) ? 0.05f : 0.65f);
					float result4 = ((num < 2) ? 0.35f : 0.95f);
					videoRect[num].top = result;
					videoRect[num].left = result3;
					videoRect[num].bottom = result2;
					videoRect[num].right = result4;
				}
				// Mix puts the main stream opaque on Z-order 1 and the others at alpha 0.75 on
				// Z-order 0; the loop stops at the first SetZOrder result that is not zero.
				if ((MIXER_MODE.Mix & mode) != 0)
				{
					for (num = 0; num < srcCount && num2 == 0; num++)
					{
						if (num == (int)param)
						{
							pVMRFilter?.SetAlpha(num, 1f);
							num2 = ((pVMRFilter != null) ? pVMRFilter.SetZOrder(num, 1) : E_FAIL);
						}
						else
						{
							pVMRFilter?.SetAlpha(num, 0.75f);
							num2 = ((pVMRFilter != null) ? pVMRFilter.SetZOrder(num, 0) : E_FAIL);
						}
					}
				}
			}
			// The mixer mode is sent before the rectangles, and num2 is reset so the push loop
			// ignores any Z-order result.
			pVMRFilter?.SetMixerMode((int)mode, (int)param);
			int num4 = 0;
			num2 = 0;
			if (0 < srcCount)
			{
				// Pushes each rectangle in turn and stops at the first nonzero result, which is
				// returned; with no sources the result is 0.
				do
				{
					num2 = SetOuputRect(num4, videoRect[num4]);
					num4++;
				}
				while (num2 == 0 && num4 < srcCount);
			}
			return num2;
		}

		/// <summary>
		/// Same layouts as PlaceAutomatically but shifted by one index: stream 0 is kept apart, and
		/// streams 1 to n-1 are tiled for source counts 3, 4 and 5.
		/// </summary>
		public int PlaceAutomatically2(uint mode, uint param)
		{
			int num = 0;
			int num2 = 0;
			if ((MIXER_MODE.Divide & mode) != 0)
			{
				int num3 = srcCount;
				if (num3 == 3)
				{
					if ((MIXER_MODE.Vertical & param) != 0)
					{
						videoRect[1].top = 0f;
						videoRect[1].left = -0.5f;
						videoRect[1].bottom = 1f;
						videoRect[1].right = 0.5f;
						videoRect[2].top = 0f;
						videoRect[2].left = 0.5f;
						videoRect[2].bottom = 1f;
						videoRect[2].right = 1.5f;
					}
					else
					{
						videoRect[1].top = -0.5f;
						videoRect[1].left = 0f;
						videoRect[1].bottom = 0.5f;
						videoRect[1].right = 1f;
						videoRect[2].top = 0.5f;
						videoRect[2].left = 0f;
						videoRect[2].bottom = 1.5f;
						videoRect[2].right = 1f;
					}
				}
				else if (num3 == 4)
				{
					if ((MIXER_MODE.Vertical & param) != 0)
					{
						videoRect[1].top = 0f;
						videoRect[1].left = -0.5f;
						videoRect[1].bottom = 1f;
						videoRect[1].right = 0.5f;
						videoRect[2].top = 0.5f;
						videoRect[2].left = 0.5f;
						videoRect[2].bottom = 1.5f;
						videoRect[2].right = 1.5f;
						videoRect[3].top = -0.5f;
						videoRect[3].left = 0.5f;
						videoRect[3].bottom = 0.5f;
						videoRect[3].right = 1.5f;
					}
					else
					{
						videoRect[1].top = -0.5f;
						videoRect[1].left = 0f;
						videoRect[1].bottom = 0.5f;
						videoRect[1].right = 1f;
						videoRect[2].top = 0.5f;
						videoRect[2].left = -0.5f;
						videoRect[2].bottom = 1.5f;
						videoRect[2].right = 0.5f;
						videoRect[3].top = 0.5f;
						videoRect[3].left = 0.5f;
						videoRect[3].bottom = 1.5f;
						videoRect[3].right = 1.5f;
					}
				}
				else if (num3 == 5)
				{
					videoRect[1].top = -0.5f;
					videoRect[1].left = -0.5f;
					videoRect[1].bottom = 0.5f;
					videoRect[1].right = 0.5f;
					videoRect[2].top = 0.5f;
					videoRect[2].left = -0.5f;
					videoRect[2].bottom = 1.5f;
					videoRect[2].right = 0.5f;
					videoRect[3].top = -0.5f;
					videoRect[3].left = 0.5f;
					videoRect[3].bottom = 0.5f;
					videoRect[3].right = 1.5f;
					videoRect[4].top = 0.5f;
					videoRect[4].left = 0.5f;
					videoRect[4].bottom = 1.5f;
					videoRect[4].right = 1.5f;
				}
				if ((MIXER_MODE.Scale & mode) != 0)
				{
					FitIntoCompositionArea();
				}
			}
			else if ((MIXER_MODE.PIP & mode) != 0)
			{
				videoRect[(int)param].top = 0f;
				videoRect[(int)param].left = 0f;
				videoRect[(int)param].bottom = 1f;
				videoRect[(int)param].right = 1f;
				// The PIP loop starts at 1, so only index 1 gets the upper-left box from the num <
				// 2 test.
				for (num = 1; num < srcCount; num++)
				{
					if (num == (int)param)
					{
						continue;
					}
					float result = ((num % 2 == 0) ? 0.65f : 0.05f);
					float result2 = ((num % 2 == 0) ? 0.95f : 0.35f);
					float result3 = ((num < 2) ? 0.05f : 0.65f);
					float result4 = ((num < 2) ? 0.35f : 0.95f);
					videoRect[num].top = result;
					videoRect[num].left = result3;
					videoRect[num].bottom = result2;
					videoRect[num].right = result4;
				}
				if ((MIXER_MODE.Mix & mode) != 0)
				{
					for (num = 1; num < srcCount && num2 == 0; num++)
					{
						if (num == (int)param)
						{
							pVMRFilter?.SetAlpha(num, 1f);
							num2 = ((pVMRFilter != null) ? pVMRFilter.SetZOrder(num, 1) : E_FAIL);
						}
						else
						{
							pVMRFilter?.SetAlpha(num, 0.75f);
							num2 = ((pVMRFilter != null) ? pVMRFilter.SetZOrder(num, 0) : E_FAIL);
						}
					}
				}
			}
			// Stream 0 is set to left -0.5 to 0.5 after any scaling step, so its entry stays
			// unclamped, and the push loop below starts at index 1 and never sends it to the
			// filter.
			videoRect[0].top = 0f;
			videoRect[0].left = -0.5f;
			videoRect[0].bottom = 1f;
			videoRect[0].right = 0.5f;
			int num4 = 1;
			num2 = 0;
			if (1 < srcCount)
			{
				do
				{
					num2 = SetOuputRect(num4, videoRect[num4]);
					num4++;
				}
				while (num2 == 0 && num4 < srcCount);
			}
			return num2;
		}

		/// <summary>
		/// Clamps each edge of every cached rectangle into 0 to 1 one at a time, without sending
		/// anything to the filter; the callers push the result themselves.
		/// </summary>
		public void FitIntoCompositionArea()
		{
			int num = 0;
			if (0 < srcCount)
			{
				do
				{
					if (videoRect[num].top < 0f)
					{
						videoRect[num].top = 0f;
					}
					else if (videoRect[num].top > 1f)
					{
						videoRect[num].top = 1f;
					}
					if (videoRect[num].left < 0f)
					{
						videoRect[num].left = 0f;
					}
					else if (videoRect[num].left > 1f)
					{
						videoRect[num].left = 1f;
					}
					if (videoRect[num].bottom < 0f)
					{
						videoRect[num].bottom = 0f;
					}
					else if (videoRect[num].bottom > 1f)
					{
						videoRect[num].bottom = 1f;
					}
					if (videoRect[num].right < 0f)
					{
						videoRect[num].right = 0f;
					}
					else if (videoRect[num].right > 1f)
					{
						videoRect[num].right = 1f;
					}
					num++;
				}
				while (num < srcCount);
			}
		}

		/// <summary>
		/// Clamps each edge on its own, so a mirrored rectangle stays mirrored; for example left
		/// 1.2 and right -0.3 become 1 and 0. The result is then pushed to the filter.
		/// </summary>
		public int AutoScale(int streamNum)
		{
			if (videoRect[streamNum].top < 0f)
			{
				videoRect[streamNum].top = 0f;
			}
			else if (videoRect[streamNum].top > 1f)
			{
				videoRect[streamNum].top = 1f;
			}
			if (videoRect[streamNum].left < 0f)
			{
				videoRect[streamNum].left = 0f;
			}
			else if (videoRect[streamNum].left > 1f)
			{
				videoRect[streamNum].left = 1f;
			}
			if (videoRect[streamNum].bottom < 0f)
			{
				videoRect[streamNum].bottom = 0f;
			}
			else if (videoRect[streamNum].bottom > 1f)
			{
				videoRect[streamNum].bottom = 1f;
			}
			if (videoRect[streamNum].right < 0f)
			{
				videoRect[streamNum].right = 0f;
			}
			else if (videoRect[streamNum].right > 1f)
			{
				videoRect[streamNum].right = 1f;
			}
			return SetOuputRect(streamNum, videoRect[streamNum]);
		}

		/// <summary>
		/// Scales streams in order and stops at the first nonzero result, which is returned; with
		/// no sources it returns 0.
		/// </summary>
		public int AutoScale()
		{
			int num = 0;
			int num2 = 0;
			if (0 < srcCount)
			{
				while (num2 == 0)
				{
					num2 = AutoScale(num);
					num++;
					if (num >= srcCount)
					{
						break;
					}
				}
			}
			return num2;
		}

		public int ScaleMax(int streamNum)
		{
			videoRect[streamNum].top = 0f;
			videoRect[streamNum].left = 0f;
			videoRect[streamNum].bottom = 1f;
			videoRect[streamNum].right = 1f;
			return SetOuputRect(streamNum, videoRect[streamNum]);
		}

		/// <summary>
		/// Swapping left and right mirrors the stream; the swapped rectangle goes through
		/// SetOuputRect, which caches it only when the filter accepts it.
		/// </summary>
		public int MirrorH(int streamNum)
		{
			NormRect normRect = videoRect[streamNum];
			float left = normRect.left;
			normRect.left = normRect.right;
			normRect.right = left;
			int num = SetOuputRect(streamNum, normRect);
			if (num >= 0)
			{
				videoRect[streamNum] = normRect;
			}
			return num;
		}

		/// <summary>
		/// Mirrors vertically by swapping top and bottom, with the same caching rule as MirrorH.
		/// </summary>
		public int MirrorV(int streamNum)
		{
			NormRect normRect = videoRect[streamNum];
			float bottom = normRect.bottom;
			normRect.bottom = normRect.top;
			normRect.top = bottom;
			int num = SetOuputRect(streamNum, normRect);
			if (num >= 0)
			{
				videoRect[streamNum] = normRect;
			}
			return num;
		}

		public bool SupportFlipHorizontal
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// True only when the filter's runtime type is exactly VMR9, not a subclass; false
				// when there is no filter.
				return pVMRFilter?.GetType() == typeof(VMR9);
			}
		}

		/// <summary>
		/// Acts only on stream 0, and the state is read from the cached rectangle rather than asked
		/// of the filter.
		/// </summary>
		public bool FlipHorizontal
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return videoRect[0].right < videoRect[0].left;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// Mirrors only when the current state differs from the requested one, so setting
				// the same value twice is harmless; a zero-width rectangle with left equal to
				// right is never mirrored.
				if (value ? videoRect[0].right > videoRect[0].left : videoRect[0].right < videoRect[0].left)
				{
					MirrorH(0);
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsFlipHorizontally(int streamNum)
		{
			return videoRect[streamNum].right < videoRect[streamNum].left;
		}

		public void FlipHorizontally(int streamNum)
		{
			MirrorH(streamNum);
		}

		public bool SupportFlipVertical
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return pVMRFilter?.GetType() == typeof(VMR9);
			}
		}

		public bool FlipVertical
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return videoRect[0].bottom < videoRect[0].top;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// Same rule as the horizontal setter, but using top and bottom of stream 0.
				if (value ? videoRect[0].bottom > videoRect[0].top : videoRect[0].bottom < videoRect[0].top)
				{
					MirrorV(0);
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsFlipVertically(int streamNum)
		{
			return videoRect[streamNum].bottom < videoRect[streamNum].top;
		}

		public void FlipVertically(int streamNum)
		{
			MirrorV(streamNum);
		}

		public bool AudioRendererEnabled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return audioRendererEnabled;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				audioRendererEnabled = value;
			}
		}

		/// <summary>
		/// The setter keeps the flag and then applies it to every entry of pBasicAudioTab by index.
		/// </summary>
		public unsafe bool Mute
		{
			get { return muted; }
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				muted = value;
				int num = 0;
				if (0 < pBasicAudioTab.Length)
				{
					do
					{
						SetMute(num, value);
						num++;
					}
					while (num < pBasicAudioTab.Length);
				}
			}
		}

		public unsafe void DrawLine(Color color, Point pt1, Point pt2)
		{
			// The Color is packed into a GDI colour value with red in the low byte, green next and
			// blue above; pure red (255, 0, 0) gives 0x0000FF.
			HPEN__* ptr = global::Module1.CreatePen(0, 2, (uint)((((color.B << 8) | color.G) << 8) | color.R));
			global::Module1.SelectObject(memDC, ptr);
			global::Module1.MoveToEx(memDC, pt1.X, pt1.Y, null);
			HDC__* ptr2 = memDC;
			int x = pt2.X;
			Point point = pt2;
			global::Module1.LineTo(ptr2, x, point.Y);
			// The pen is deleted after drawing, so each call creates and frees its own pen.
			global::Module1.DeleteObject(ptr);
		}

		public unsafe void DrawArc(Color color, int x, int y, int width, int height, float startAngle, float sweepAnle)
		{
			HPEN__* ptr = global::Module1.CreatePen(0, 2, (uint)((((color.B << 8) | color.G) << 8) | color.R));
			global::Module1.SelectObject(memDC, ptr);
			// The sign of the sweep picks the arc direction, so a negative sweep draws the other
			// way round.
			if (sweepAnle < 0f)
			{
				global::Module1.SetArcDirection(memDC, 2);
			}
			else
			{
				global::Module1.SetArcDirection(memDC, 1);
			}
			double num = (double)startAngle + (double)sweepAnle;
			double num2 = height;
			double num3 = width;
			// Angles go straight into Math.Cos and Math.Sin, so they are radians. The radial
			// points are centre x + w/2·cos(a), centre y - h/2·sin(a), with y pointing up; for
			// x=10, y=20, w=100, h=50 and angle 0 the point is (110, 45), the right middle of the
			// box.
			global::Module1.Arc(memDC, x, y, x + width, y + height, x - (int)((Math.Cos(startAngle) + 1.0) * num3 * -0.5), y - (int)((1.0 - Math.Sin(startAngle)) * num2 * -0.5), x - (int)((Math.Cos(num) + 1.0) * num3 * -0.5), y - (int)((1.0 - Math.Sin(num)) * num2 * -0.5));
			global::Module1.DeleteObject(ptr);
		}

		public unsafe void FillPie(Color color, int x, int y, int width, int height, float startAngle, float sweepAnle)
		{
			HBRUSH__* ptr = global::Module1.CreateSolidBrush((uint)((((color.B << 8) | color.G) << 8) | color.R));
			global::Module1.SelectObject(memDC, ptr);
			if (sweepAnle < 0f)
			{
				global::Module1.SetArcDirection(memDC, 2);
			}
			else
			{
				global::Module1.SetArcDirection(memDC, 1);
			}
			double num = (double)startAngle + (double)sweepAnle;
			double num2 = height;
			double num3 = width;
			// Pie uses the same radial-point maths as DrawArc and fills the wedge with the solid
			// brush.
			global::Module1.Pie(memDC, x, y, x + width, y + height, x - (int)((Math.Cos(startAngle) + 1.0) * num3 * -0.5), y - (int)((1.0 - Math.Sin(startAngle)) * num2 * -0.5), x - (int)((Math.Cos(num) + 1.0) * num3 * -0.5), y - (int)((1.0 - Math.Sin(num)) * num2 * -0.5));
			global::Module1.DeleteObject(ptr);
		}

		public unsafe void DrawString(string text, Font font, Color color, float x, float y)
		{
			HFONT__* font2 = CreateThisFont(font);
			global::Module1.SelectObject(memDC, font2);
			// The background colour is set to black; the text colour is packed the same way as the
			// pen colours.
			global::Module1.SetBkColor(memDC, 0u);
			uint textColor = (uint)((((color.B << 8) | color.G) << 8) | color.R);
			global::Module1.SetTextColor(memDC, textColor);
			// TextOutW needs a UTF-16 buffer; text.Length gives the count of UTF-16 code units,
			// and the buffer is freed right after drawing.
			IntPtr intPtr = Marshal.StringToHGlobalUni(text);
			global::Module1.TextOutW(memDC, (int)x, (int)y, (char*)intPtr.ToPointer(), text.Length);
			Marshal.FreeHGlobal(intPtr);
			// This overload owns the font it made and deletes it; the IntPtr overload below leaves
			// the caller's font alone.
			global::Module1.DeleteObject(font2);
		}

		public unsafe void DrawString(string text, IntPtr font, Color color, float x, float y)
		{
			HFONT__* font2 = (HFONT__*)font.ToPointer();
			global::Module1.SelectObject(memDC, font2);
			global::Module1.SetBkColor(memDC, 0u);
			uint textColor = (uint)((((color.B << 8) | color.G) << 8) | color.R);
			global::Module1.SetTextColor(memDC, textColor);
			IntPtr intPtr = Marshal.StringToHGlobalUni(text);
			global::Module1.TextOutW(memDC, (int)x, (int)y, (char*)intPtr.ToPointer(), text.Length);
			Marshal.FreeHGlobal(intPtr);
		}

		/// <summary>
		/// Builds a GDI font from the managed Font's face name, Height and italic, underline and
		/// strikeout flags; the caller owns the returned handle and must delete it.
		/// </summary>
		public unsafe HFONT__* CreateThisFont(Font font)
		{
			IntPtr intPtr = Marshal.StringToHGlobalUni(font.Name);
			HFONT__* result = global::Module1.CreateFontW(font.Height, 0, 0, 0, 1000, font.Italic ? 1u : 0u, font.Underline ? 1u : 0u, font.Strikeout ? 1u : 0u, 1u, 8u, 1u, 5u, 0u, (char*)intPtr.ToPointer());
			Marshal.FreeHGlobal(intPtr);
			return result;
		}

		public unsafe IntPtr GetOverlayDC(IntPtr hWnd, int width, int height)
		{
			// The window DC is borrowed only to make a compatible memory DC and bitmap of the
			// given size, then released at once; the bitmap is selected into memDC so drawing
			// lands in it.
			HDC__* ptr = global::Module1.GetDC((HWND__*)hWnd.ToPointer());
			memDC = global::Module1.CreateCompatibleDC(ptr);
			memBM = global::Module1.CreateCompatibleBitmap(ptr, width, height);
			global::Module1.ReleaseDC((HWND__*)hWnd.ToPointer(), ptr);
			global::Module1.SelectObject(memDC, memBM);
			return (IntPtr)memDC;
		}

		public int PrepareToBlend(IntPtr hdc, IntPtr hBitmap, [MarshalAs(UnmanagedType.U1)] bool blend, float alpha, int width, int height)
		{
			return pVMRFilter?.PrepareToBlend(hdc, hBitmap, blend, alpha, width, height) ?? E_FAIL;
		}

		public unsafe int PrepareToBlend(IntPtr hdc, [MarshalAs(UnmanagedType.U1)] bool blend, float alpha, int width, int height)
		{
			DSFilter filter = pVMRFilter;
			if (filter == null)
			{
				return E_FAIL;
			}
			// Passes the offscreen DC and bitmap from GetOverlayDC so the filter can blend the
			// drawn overlay.
			return filter.PrepareToBlend(hdc, blend, alpha, width, height, memDC, memBM);
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// On the disposing path, the return inside try still runs the finally, so
			// base.Dispose(true) follows ReleasePlayer and the ReleaseUnmanaged block below is
			// skipped.
			if (disposing)
			{
				try
				{
					ReleasePlayer();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			// The finalizer path releases only the unmanaged state, then lets the base class do
			// the same with false.
			try
			{
				ReleaseUnmanaged();
			}
			finally
			{
				base.Dispose(false);
			}
		}

		public unsafe int GetTimeFormatW()
		{
			return Utilities.GetTimeFormatW(pMediaSeeking);
		}

		public unsafe int SetTimeFormat(TimeFormat format)
		{
			return Utilities.SetTimeFormat(format, pMediaSeeking);
		}

		/// <summary>
		/// Each of these convenience overloads forwards to its fuller overload with true as the
		/// extra final argument.
		/// </summary>
		public int SetPosition(double position)
		{
			return SetPosition(position, true);
		}

		public int SetPositions(double[] positions, double[] stopTimes)
		{
			return SetPositions(positions, stopTimes, true);
		}

		public int SetPositions(double position, double stopTime)
		{
			return SetPositions(position, stopTime, true);
		}

		public int SetPositions(double[] positions)
		{
			return SetPositions(positions, true);
		}

		public double StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}

		/// <summary>
		/// The array is stored and returned as the same instance, not copied, so a caller's later
		/// edits show up here.
		/// </summary>
		public double[] StartTimes
		{
			get
			{
				return startTimes;
			}
			set
			{
				startTimes = value;
			}
		}

		public double[] StopTimes
		{
			get
			{
				return stopTimes;
			}
			set
			{
				stopTimes = value;
			}
		}

		public double StopTime { get => stopTime; set => stopTime = value; }
	}
}
