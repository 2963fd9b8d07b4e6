/*
 * Holds camera options beyond those of the CameraSettings base class and moves them between memory
 * and XML: a white balance method, two four-value balance ratio rectangles, focus, zoom, contrast,
 * sharpness and a set of capability flags. FromXml builds an instance and calls the inherited
 * ReadFrom, and ReadOtherElement is the override that recognizes this class's elements.
 * SaveOtherElements writes those elements under the same lookup keys, so each saved setting reads
 * back through its own branch. Copy and CopyTo duplicate every extended value on top of the base
 * copy. Focus, ZoomFactor, Contrast and Sharpness each pair a value with a private has-flag that
 * decides whether the value is saved.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PelneVex;

namespace CameraMix
{
    // This class extends CameraSettings with white balance and image options
    internal class ExtendedCameraSettings : CameraSettings
    {
        /// <summary>
        /// Both balance arrays start as four zeros, so IsBalanceRatioEmpty and
        /// IsBalanceRatioAbsEmpty return true. Every has-flag is false until a setter or
        /// ReadOtherElement changes it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ExtendedCameraSettings()
            : base()
        {
            // The four slots are read by index in x, y, cx, cy order. CopyTo and the Get and Is
            // methods index 0 through 3, so they need at least four entries.
            balanceRatio = new int[4];
            balanceRatioAbs = new int[4];
        }

        /// <summary>
        /// Creating an ExtendedCameraSettings here, rather than a plain CameraSettings, matters
        /// because CopyTo casts its target to this type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override CameraSettings Copy()
        {
            ExtendedCameraSettings v = new ExtendedCameraSettings();
            CopyTo(v);
            return v;
        }

        /// <summary>
        /// Base values are copied first, then the extended ones into v, which must be an
        /// ExtendedCameraSettings or the casts throw InvalidCastException. The white balance method
        /// is rebuilt field by field, so the copy gets its own object, and null stays null. Focus,
        /// ZoomFactor, Contrast and Sharpness are assigned through their setters, which marks each
        /// as set on the copy, so SaveOtherElements on the copy writes all four even when the
        /// source's own has-flags were false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void CopyTo(CameraSettings v)
        {
            base.CopyTo(v);

            ((ExtendedCameraSettings)v).hasWhiteBalance = hasWhiteBalance;

            ((ExtendedCameraSettings)v).whiteBalanceMethod = (whiteBalanceMethod == null) ? null : new Ralralin.WhiteBalanceMethod
            {
                Hardware = whiteBalanceMethod.Hardware,
                Algorithm = whiteBalanceMethod.Algorithm,
                AlgorithmName = whiteBalanceMethod.AlgorithmName,
                Model = whiteBalanceMethod.Model,
                ModelName = whiteBalanceMethod.ModelName
            };

            ((ExtendedCameraSettings)v).hasBalanceAutoMode = hasBalanceAutoMode;

            // Values are copied element by element into the arrays the target already owns instead
            // of sharing references. This way a later SetBalanceRatio on one instance leaves the
            // other unchanged. The target's arrays must hold at least four entries.
            for (int i = 0; i < 4; ++i)
            {
                ((ExtendedCameraSettings)v).balanceRatio[i] = balanceRatio[i];
                ((ExtendedCameraSettings)v).balanceRatioAbs[i] = balanceRatioAbs[i];
            }

            ((ExtendedCameraSettings)v).hasSequencerEnable = hasSequencerEnable;
            ((ExtendedCameraSettings)v).hasMultipleROIsEnable = hasMultipleROIsEnable;
            ((ExtendedCameraSettings)v).hasHorizontalMirrorEnable = hasHorizontalMirrorEnable;

            ((ExtendedCameraSettings)v).hasHostFPS = hasHostFPS;

            ((ExtendedCameraSettings)v).Focus = m_Focus;

            ((ExtendedCameraSettings)v).ZoomFactor = m_ZoomFactor;

            ((ExtendedCameraSettings)v).hasAutoMode = hasAutoMode;

            ((ExtendedCameraSettings)v).hasDPCorrectEnable = hasDPCorrectEnable;
            ((ExtendedCameraSettings)v).hasCrossHairMarker = hasCrossHairMarker;
            ((ExtendedCameraSettings)v).hasFlipHorizontal = hasFlipHorizontal;

            ((ExtendedCameraSettings)v).Contrast = m_Contrast;

            ((ExtendedCameraSettings)v).Sharpness = m_Sharpness;
        }

        /// <summary>
        /// Setting Focus also sets hasFocus, which is what makes SaveOtherElements write it.
        /// Reading the getter never changes the flag, and nothing in this class clears hasFocus
        /// once it is set.
        /// </summary>
        public int Focus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_Focus;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_Focus = value;
                hasFocus = true;
            }
        }
        /// <summary>
        /// Same pattern as Focus. Assigning ZoomFactor marks hasZoomFactor, so the zoom value is
        /// written on save.
        /// </summary>
        public double ZoomFactor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_ZoomFactor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_ZoomFactor = value;
                hasZoomFactor = true;
            }
        }

        /// <summary>
        /// Contrast follows the same pattern, but m_Contrast is public. Writing that field directly
        /// changes the value without setting hasContrast, and the value is then not saved unless
        /// the flag was already set.
        /// </summary>
        public double Contrast
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_Contrast;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_Contrast = value;
                hasContrast = true;
            }
        }
        /// <summary>
        /// Sharpness works the same way, and the same caution applies to writing the public
        /// m_Sharpness field directly.
        /// </summary>
        public int Sharpness
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_Sharpness;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_Sharpness = value;
                hasSharpness = true;
            }
        }

        /// <summary>
        /// An all-zero ratio counts as no rectangle stored. For example, a freshly constructed
        /// instance reports empty, and so does one loaded by FromXml while gain auto mode is not
        /// Off.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsBalanceRatioEmpty()
        {
            // Returns true if all balance ratio values are zero
            return ((balanceRatio[0] == 0) && (balanceRatio[1] == 0) && (balanceRatio[2] == 0) && (balanceRatio[3] == 0));
        }
        /// <summary>
        /// Returns the four slots in stored order without checking whether the ratio is empty. Use
        /// IsBalanceRatioEmpty to tell a stored rectangle from the all-zero default.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetBalanceRatio(out int x, out int y, out int cx, out int cy)
        {
            x = balanceRatio[0];
            y = balanceRatio[1];
            cx = balanceRatio[2];
            cy = balanceRatio[3];
        }
        /// <summary>
        /// Writes into the existing array rather than replacing it. FromXml clears the ratio by
        /// calling SetBalanceRatio(0, 0, 0, 0).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBalanceRatio(int x, int y, int cx, int cy)
        {
            balanceRatio[0] = x;
            balanceRatio[1] = y;
            balanceRatio[2] = cx;
            balanceRatio[3] = cy;
        }

        /// <summary>
        /// Same all-zero test as IsBalanceRatioEmpty, applied to the absolute ratio array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsBalanceRatioAbsEmpty()
        {
            // Returns true if all absolute balance ratio values are zero
            return ((balanceRatioAbs[0] == 0) && (balanceRatioAbs[1] == 0) && (balanceRatioAbs[2] == 0) && (balanceRatioAbs[3] == 0));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetBalanceRatioAbs(out int x, out int y, out int cx, out int cy)
        {
            x = balanceRatioAbs[0];
            y = balanceRatioAbs[1];
            cx = balanceRatioAbs[2];
            cy = balanceRatioAbs[3];
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBalanceRatioAbs(int x, int y, int cx, int cy)
        {
            balanceRatioAbs[0] = x;
            balanceRatioAbs[1] = y;
            balanceRatioAbs[2] = cx;
            balanceRatioAbs[3] = cy;
        }

        /// <summary>
        /// Returns an ExtendedCameraSettings typed as the base class even when reading fails. The
        /// empty catch swallows any exception, so the result holds whatever was read before the
        /// failure and defaults for everything else.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static CameraSettings FromXml(XmlReader r)
        {
            CameraSettings v = new ExtendedCameraSettings();
            try
            {
                v.ReadFrom(r);
                // When gain auto mode is anything but Off, both balance ratio rectangles read from
                // the file are zeroed and report empty afterwards. When it is Off, the file's
                // values are kept. This step runs only if ReadFrom finished without throwing.
                if (v.GainAutoMode != GainAutoModes.Off)
                {
                    ((ExtendedCameraSettings)v).SetBalanceRatio(0, 0, 0, 0);
                    ((ExtendedCameraSettings)v).SetBalanceRatioAbs(0, 0, 0, 0);
                }
            }
            catch { /* Ignore bad file errors */ }
            return v;
        }

        /// <summary>
        /// Compares the current element name against strings looked up by numeric key, one key per
        /// setting. On a match it reads the element's content into the matching field and returns
        /// true; otherwise it returns false without reading. SaveOtherElements uses the same keys,
        /// so adding a setting means adding a branch here and a write there with one shared key.
        /// Content that does not parse as the expected type throws from the XmlReader call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool ReadOtherElement(XmlReader r)
        {
            // Check for non-standard elements
            if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2256)))
            {
                // MoveToContent positions the reader on the element before
                // ReadElementContentAsBoolean reads its text and advances past the end tag.
                r.MoveToContent();
                hasWhiteBalance = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2298)))
            {	// The white balance method.
                // The white balance method object is created by whichever of its five elements
                // appears first. Those elements may therefore come in any order and any subset,
                // and fields whose elements are absent keep the WhiteBalanceMethod defaults.
                if (whiteBalanceMethod == null)
                {
                    whiteBalanceMethod = new Ralralin.WhiteBalanceMethod();
                }

                r.MoveToContent();
                whiteBalanceMethod.Hardware = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2326)))
            {	// The white balance method algorithm number.
                if (whiteBalanceMethod == null)
                {
                    whiteBalanceMethod = new Ralralin.WhiteBalanceMethod();
                }

                r.MoveToContent();
                whiteBalanceMethod.Algorithm = r.ReadElementContentAsInt();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2356)))
            {	// The white balance method algorithm name.
                if (whiteBalanceMethod == null)
                {
                    whiteBalanceMethod = new Ralralin.WhiteBalanceMethod();
                }

                r.MoveToContent();
                whiteBalanceMethod.AlgorithmName = r.ReadElementContentAsString();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2394)))
            {	// The white balance method model number.
                if (whiteBalanceMethod == null)
                {
                    whiteBalanceMethod = new Ralralin.WhiteBalanceMethod();
                }

                r.MoveToContent();
                whiteBalanceMethod.Model = r.ReadElementContentAsInt();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2416)))
            {	// The white balance method model name.
                if (whiteBalanceMethod == null)
                {
                    whiteBalanceMethod = new Ralralin.WhiteBalanceMethod();
                }

                r.MoveToContent();
                whiteBalanceMethod.ModelName = r.ReadElementContentAsString();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2446)))
            {
                r.MoveToContent();
                hasBalanceAutoMode = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2482)))
            {
                r.MoveToContent();
                // Replaces the array with whatever ReadElementIntTab returns, so its length
                // follows the file rather than the constructor's four. CopyTo and the four-index
                // helpers rely on the result having at least four entries.
                balanceRatio = Ralralin.XmlUtilities.ReadElementIntTab(r);
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2506)))
            {
                r.MoveToContent();
                // The absolute ratio is replaced the same way, with the same four-entry reliance.
                balanceRatioAbs = Ralralin.XmlUtilities.ReadElementIntTab(r);

                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2530)))
            {
                r.MoveToContent();
                hasSequencerEnable = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2564)))
            {
                r.MoveToContent();
                hasMultipleROIsEnable = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2592)))
            {
                r.MoveToContent();
                hasHorizontalMirrorEnable = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2630)))
            {
                r.MoveToContent();
                hasHostFPS = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2666)))
            {
                r.MoveToContent();
                // Goes through the property setter, so a Focus element marks hasFocus and is
                // written back on save. ZoomFactor, Contrast and Sharpness below do the same.
                Focus = r.ReadElementContentAsInt();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2680)))
            {
                r.MoveToContent();
                ZoomFactor = r.ReadElementContentAsDouble();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2704)))
            {
                r.MoveToContent();
                hasAutoMode = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2764)))
            {
                r.MoveToContent();
                hasDPCorrectEnable = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2814)))
            {
                r.MoveToContent();
                hasCrossHairMarker = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2860)))
            {
                r.MoveToContent();
                hasFlipHorizontal = r.ReadElementContentAsBoolean();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2900)))
            {
                r.MoveToContent();
                Contrast = r.ReadElementContentAsDouble();
                return true;
            }
            else if (r.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2920)))
            {
                r.MoveToContent();
                Sharpness = r.ReadElementContentAsInt();
                return true;
            }
            // Returning false here reports an element this class does not recognize.
            return false;
        }

        /// <summary>
        /// Writes the extended elements in a fixed order. The sequencer, multiple ROI and
        /// horizontal mirror flags are always written; the other boolean flags only when true.
        /// Since absent flags read back as false on a new instance, the round trip still holds. The
        /// four valued settings are written only when their has-flag is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SaveOtherElements(XmlWriter w)
        {
            // White balance method.
            if (whiteBalanceMethod != null)
            {
                // The white balance method is written only when it exists. Hardware, Algorithm and
                // Model are then always included, while either name is skipped when it is null.
                Utilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2298), whiteBalanceMethod.Hardware);

                Utilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2326), whiteBalanceMethod.Algorithm);

                if (whiteBalanceMethod.AlgorithmName != null)
                {
                    Utilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2356), whiteBalanceMethod.AlgorithmName);
                }

                Utilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2394), whiteBalanceMethod.Model);

                if (whiteBalanceMethod.ModelName != null)
                {
                    Utilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2416), whiteBalanceMethod.ModelName);
                }
            }

            if (hasWhiteBalance)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2256), hasWhiteBalance);
            }

            if (hasBalanceAutoMode)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2446), hasBalanceAutoMode);
            }

            // Both balance ratio arrays are written every time, including when all zeros, so a
            // reader always receives them.
            Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2482), balanceRatio);

            Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2506), balanceRatioAbs);

            Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2530), hasSequencerEnable);
            Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2564), hasMultipleROIsEnable);
            Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2592), hasHorizontalMirrorEnable);

            if (hasHostFPS)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2630), hasHostFPS);
            }

            // Saving is gated on hasFocus rather than on the value, so an explicitly set Focus of
            // zero is still written.
            if (hasFocus)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2666), Focus);
            }
            if (hasZoomFactor)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2680), ZoomFactor);
            }

            if (hasAutoMode)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2704), hasAutoMode);
            }

            if (hasDPCorrectEnable)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2764), hasDPCorrectEnable);
            }

            if (hasCrossHairMarker)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2814), hasCrossHairMarker);
            }

            if (hasFlipHorizontal)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2860), hasFlipHorizontal);
            }

            if (hasContrast)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2900), Contrast);
            }
            if (hasSharpness)
            {
                Ralralin.XmlUtilities.WriteElement(w, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2920), Sharpness);
            }
        }

        /// <summary>
        /// Null means no white balance method has been set or read. ReadOtherElement creates it
        /// lazily, CopyTo carries null across, and SaveOtherElements writes none of its elements.
        /// </summary>
        public Ralralin.WhiteBalanceMethod whiteBalanceMethod;

        public bool hasWhiteBalance;

        public bool hasBalanceAutoMode;

        /// <summary>
        /// Four integers in x, y, cx, cy order, where all zeros means empty. FromXml forces that
        /// empty state when gain auto mode is not Off.
        /// </summary>
        private int[] balanceRatio;

        private int[] balanceRatioAbs;

        public bool hasSequencerEnable;
        public bool hasMultipleROIsEnable;
        public bool hasHorizontalMirrorEnable;

        public bool hasHostFPS;
        /// <summary>
        /// Backing fields for Focus and ZoomFactor. Changing them only through the properties keeps
        /// hasFocus and hasZoomFactor in step.
        /// </summary>
        private int m_Focus;
        private double m_ZoomFactor;
        public bool hasAutoMode;
        public bool hasDPCorrectEnable;
        public bool hasCrossHairMarker;
        public bool hasFlipHorizontal;
        /// <summary>
        /// Public backing fields, so outside code can bypass the Contrast and Sharpness setters and
        /// leave the matching has-flags unchanged.
        /// </summary>
        public double m_Contrast;
        public int m_Sharpness;
        /// <summary>
        /// These flags are private and set only by the property setters. They decide which valued
        /// settings SaveOtherElements writes. They are never read from XML directly;
        /// ReadOtherElement sets them again by assigning through the properties.
        /// </summary>
        private bool hasFocus;
        private bool hasZoomFactor;
        private bool hasContrast;
        private bool hasSharpness;
    }
}
