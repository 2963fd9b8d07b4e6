// Stands in for DirectShow: the DraleTix wrappers of the video mixing renderer (VMR7/VMR9 mixer
// control). No video mixing happens here: the renderer keeps the per-stream settings it is given.
using System;

namespace DraleTix
{
    public class DSFilter
    {
        protected const int E_INVALIDARG = -2147024809;

        protected NormRect[] outputRects;
        protected float[] alphas;
        protected int[] zOrders;
        protected bool[] enabled;
        protected int mixerMode;
        protected int mixerParam;

        public DSFilter(int nbStreams)
        {
            SetNumberOfStreams(nbStreams < 1 ? 1 : nbStreams);
        }

        /// <summary>
        /// Only resizes these arrays: every earlier per-stream setting is dropped and reset, and no
        /// renderer is reconfigured.
        /// </summary>
        public int SetNumberOfStreams(int count)
        {
            if (count < 1)
            {
                return E_INVALIDARG;
            }
            outputRects = new NormRect[count];
            alphas = new float[count];
            zOrders = new int[count];
            enabled = new bool[count];
            for (int i = 0; i < count; i++)
            {
                outputRects[i] = new NormRect();
                outputRects[i].Set(0f, 0f, 1f, 1f);
                alphas[i] = 1f;
                enabled[i] = i == 0;
            }
            return 0;
        }

        public int EnableStream(int streamNum, bool enable)
        {
            if (!ValidStream(streamNum))
            {
                return E_INVALIDARG;
            }
            enabled[streamNum] = enable;
            return 0;
        }

        public int SetAlpha(int streamNum, float alpha)
        {
            if (!ValidStream(streamNum) || alpha < 0f || alpha > 1f)
            {
                return E_INVALIDARG;
            }
            alphas[streamNum] = alpha;
            return 0;
        }

        public int GetZOrder(int streamNum, out int order)
        {
            order = ValidStream(streamNum) ? zOrders[streamNum] : 0;
            return ValidStream(streamNum) ? 0 : E_INVALIDARG;
        }

        public int SetZOrder(int streamNum, int order)
        {
            if (!ValidStream(streamNum))
            {
                return E_INVALIDARG;
            }
            zOrders[streamNum] = order;
            return 0;
        }

        public int GetOuputRect(int streamNum, NormRect aNormRect)
        {
            if (!ValidStream(streamNum) || aNormRect == null)
            {
                return E_INVALIDARG;
            }
            NormRect r = outputRects[streamNum];
            aNormRect.Set(r.top, r.left, r.bottom, r.right);
            return 0;
        }

        public int SetOuputRect(int streamNum, NormRect aNormRect)
        {
            if (!ValidStream(streamNum) || aNormRect == null)
            {
                return E_INVALIDARG;
            }
            outputRects[streamNum].Set(aNormRect.top, aNormRect.left, aNormRect.bottom, aNormRect.right);
            return 0;
        }

        public int MoveOuputRect(int streamNum, float dx, float dy)
        {
            if (!ValidStream(streamNum))
            {
                return E_INVALIDARG;
            }
            NormRect r = outputRects[streamNum];
            r.Set(r.top + dy, r.left + dx, r.bottom + dy, r.right + dx);
            return 0;
        }

        /// <summary>
        /// Mode and param are only stored here: no value is checked, and any mode gives 0 without
        /// configuring a mixer.
        /// </summary>
        public int SetMixerMode(int mode, int param)
        {
            mixerMode = mode;
            mixerParam = param;
            return 0;
        }

        public int PrepareToBlend(IntPtr hdc, IntPtr hBitmap, bool blend, float alpha, int width, int height)
        {
            // overlay bitmaps are not blended by the stand-in renderer
            return 0;
        }

        /// <summary>
        /// Like the overload above, this one draws and blends nothing and returns 0 whatever
        /// handles it is given.
        /// </summary>
        public unsafe int PrepareToBlend(IntPtr hdc, bool blend, float alpha, int width, int height, HDC__* memDC, HBITMAP__* memBM)
        {
            return 0;
        }

        private bool ValidStream(int streamNum)
        {
            return streamNum >= 0 && streamNum < outputRects.Length;
        }
    }

    public class VMR9 : DSFilter
    {
        public VMR9(int nbStreams)
            : base(nbStreams)
        {
        }
    }
}
