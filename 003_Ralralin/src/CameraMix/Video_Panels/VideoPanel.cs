/*
 * Builds and drives the camera context menu of the video panel from the capability flags of
 * videoCaptureGraph. CreateCameraContextMenu lays out the top-level items and calls
 * AddCameraSettingsItems to fill the settings submenu, storing each item and slider in a field; an
 * unsupported feature leaves its field null. Click and ValueChanged handlers write slider
 * positions and toggled states back to the graph. The Opening and DropDownOpening handlers read
 * the graph's current state back into check marks, slider positions and enabled flags each time a
 * menu is shown, so these fields must already exist before the menu is displayed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ralralin.Document_Forms.Markers;
using Ralralin.UserControls;
using DraleTix;
using EncodedStrings;
using EmbeddedImages;

namespace Ralralin
{
    public partial class VideoPanel : Panel, ICineContainer, IVideoPanel
    {
        /// <summary>
        /// Builds the menu from top to bottom: a disabled device-name header, exposure, gain mode,
        /// optional gain boost, white balance, optional flip items, optional command, copy, camera
        /// settings and two footer items. If any step throws, the partly built menu is disposed and
        /// null is returned, so callers must handle a null result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ContextMenuStrip CreateCameraContextMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            try
            {
                // The header shows the device name but is disabled, so it cannot be clicked.
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(videoCaptureGraph.DeviceName, (Image)MenuImages.CameraImage());
                toolStripMenuItem.Enabled = false;
                menu.Items.Add((ToolStripItem)toolStripMenuItem);
                menu.Items.Add((ToolStripItem)deviceNameSeparator);
                // This plain label is replaced in OnCameraContextMenuOpening, which appends the
                // current exposure state each time the menu opens.
                exposureMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3156)));
                // autoExposureMenuItem stays null when auto exposure is unsupported, and
                // OnExposureDropDownOpening checks for that null.
                if (videoCaptureGraph.SupportAutoExposure)
                {
                    autoExposureMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23806)));
                    autoExposureMenuItem.Click += new EventHandler(OnAutoExposureClick);
                    exposureMenuItem.DropDownItems.Add((ToolStripItem)autoExposureMenuItem);
                }
                // These locals start at zero and are filled through the ref parameters of
                // GetExposureRange.
                float exposureMin = 0f;
                float exposureMax = 0f;
                float exposureStep = 0f;
                videoCaptureGraph.GetExposureRange(ref exposureMin, ref exposureMax, ref exposureStep);
                float exposure = videoCaptureGraph.Exposure;
                // Only the upper bound is clamped, and the clamped value is written back to the
                // graph so the graph and the slider agree from the start. For example, with a
                // current exposure of 40000 and a maximum of 33000, both become 33000.
                if ((double)exposure > (double)exposureMax)
                    videoCaptureGraph.Exposure = exposure = exposureMax;
                // The slider works in graph values divided by 1000, and OnExposureValueChanged
                // multiplies by 1000 to convert back. For example, a min of 100, max of 33000 and
                // step of 100 give a slider running from 0.1 to 33 in steps of 0.1.
                exposureSlider = new SliderValueToolStrip(Orientation.Vertical, (double)(exposureMin / 1000f), (double)(exposureMax / 1000f), (double)(exposure / 1000f), (double)(exposureStep / 1000f), 5);
                exposureSlider.ValueFormat = StringDecoder.Decode(3210);
                exposureSlider.ValueChanged += new EventHandler<ValueEventArgs>(OnExposureValueChanged);
                exposureMenuItem.DropDownItems.Add((ToolStripItem)exposureSlider);
                // The drop-down width is the slider width plus 40, widened if needed so the auto
                // exposure item fits. For example, a 60-wide slider gives 100, but a 150-wide auto
                // item raises it to 114.
                int dropDownWidth = exposureSlider.Width + 40;
                if (autoExposureMenuItem != null && dropDownWidth < autoExposureMenuItem.Width - 36)
                    dropDownWidth = autoExposureMenuItem.Width - 36;
                exposureMenuItem.DropDown.MinimumSize = new Size(dropDownWidth, 0);
                // Setting the maximum size equal to the minimum size fixes the drop-down at
                // exactly that width.
                exposureMenuItem.DropDown.MaximumSize = exposureMenuItem.DropDown.MinimumSize;
                exposureMenuItem.Image = (Image)MenuImages.ExposureImage();
                exposureMenuItem.DropDownOpening += new EventHandler(OnExposureDropDownOpening);
                menu.Items.Add((ToolStripItem)exposureMenuItem);
                gainMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3236)));
                // The three gain mode items each receive the graph itself, for Off, Once and
                // Continous, so they can read and set the mode directly.
                // GainAutoModeMenu_DropDownOpening runs before the list is shown.
                ToolStripMenuItem menuItem = (ToolStripMenuItem)new GainModeMenuItemDS(GainAutoModes.Off, videoCaptureGraph);
                gainMenuItem.DropDownItems.Add((ToolStripItem)menuItem);
                menuItem = (ToolStripMenuItem)new GainModeMenuItemDS(GainAutoModes.Once, videoCaptureGraph);
                gainMenuItem.DropDownItems.Add((ToolStripItem)menuItem);
                menuItem = (ToolStripMenuItem)new GainModeMenuItemDS(GainAutoModes.Continous, videoCaptureGraph);
                gainMenuItem.DropDownItems.Add((ToolStripItem)menuItem);
                gainMenuItem.DropDownOpening += new EventHandler(GainAutoModeMenu_DropDownOpening);
                menu.Items.Add((ToolStripItem)gainMenuItem);
                // Gain boost is added only when supported. Otherwise gainBoostMenuItem stays null,
                // and the Opening handler checks for that.
                if (videoCaptureGraph.SupportGainBoost)
                {
                    gainBoostMenuItem = new VideoCaptureGraphMenuItem(videoCaptureGraph, StringDecoder.Decode(3264));
                    gainBoostMenuItem.Click += new EventHandler(GainBoostMenuItem_Click);
                    menu.Items.Add((ToolStripItem)gainBoostMenuItem);
                }
                whiteBalanceMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3288)));
                ToolStripMenuItem menuItem1 = (ToolStripMenuItem)new WhiteBalanceMenuItemDS(WhiteBalanceModes.Off, videoCaptureGraph);
                whiteBalanceMenuItem.DropDownItems.Add((ToolStripItem)menuItem1);
                menuItem1 = (ToolStripMenuItem)new WhiteBalanceMenuItemDS(WhiteBalanceModes.Once, videoCaptureGraph);
                whiteBalanceMenuItem.DropDownItems.Add((ToolStripItem)menuItem1);
                menuItem1 = (ToolStripMenuItem)new WhiteBalanceMenuItemDS(WhiteBalanceModes.Continous, videoCaptureGraph);
                whiteBalanceMenuItem.DropDownItems.Add((ToolStripItem)menuItem1);
                whiteBalanceMenuItem.DropDownOpening += new EventHandler(WhiteBalanceModeMenu_DropDownOpening);
                menu.Items.Add((ToolStripItem)whiteBalanceMenuItem);
                // The flag is kept in a local so the vertical block adds its own separator only
                // when the horizontal block did not. Either way, the flip group gets exactly one
                // separator in front of it.
                bool supportFlipHorizontal = videoCaptureGraph.SupportFlipHorizontal;
                if (supportFlipHorizontal)
                {
                    menu.Items.Add((ToolStripItem)new ToolStripSeparator());
                    flipHorizontalMenuItem = new VideoCaptureGraphMenuItem(videoCaptureGraph, GetLocalizedText(StringDecoder.Decode(3324)), (Image)MenuImages.FlipHorizontalImage());
                    flipHorizontalMenuItem.Click += new EventHandler(CameraFlipHorizontalMenuItem_Click);
                    menu.Items.Add((ToolStripItem)flipHorizontalMenuItem);
                }
                if (videoCaptureGraph.SupportFlipVertical)
                {
                    if (!supportFlipHorizontal)
                        menu.Items.Add((ToolStripItem)new ToolStripSeparator());
                    flipVerticalMenuItem = new VideoCaptureGraphMenuItem(videoCaptureGraph, GetLocalizedText(StringDecoder.Decode(3344)), (Image)MenuImages.FlipVerticalImage());
                    flipVerticalMenuItem.Click += new EventHandler(CameraFlipVerticalMenuItem_Click);
                    menu.Items.Add((ToolStripItem)flipVerticalMenuItem);
                }
                // The same optionalCommandVisible flag guards optionalCommandMenuItem in
                // OnCameraContextMenuOpening, because the item is created only here.
                if (optionalCommandVisible)
                {
                    menu.Items.Add((ToolStripItem)optionalCommandSeparator);
                    optionalCommandMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3364)), (Image)MenuImages.OptionalCommandImage());
                    optionalCommandMenuItem.Click += new EventHandler(CapturePhotoMenuItem_Click);
                    menu.Items.Add((ToolStripItem)optionalCommandMenuItem);
                }
                copyMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3386)), (Image)MenuImages.Copy);
                copyMenuItem.Click += new EventHandler(CopyImageMenuItem_Click);
                menu.Items.Add((ToolStripItem)copyMenuItem);
                menu.Items.Add((ToolStripItem)new ToolStripSeparator());
                // The settings submenu is filled by AddCameraSettingsItems and is added to the
                // menu only if at least one feature produced an item.
                cameraSettingsMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3398)));
                AddCameraSettingsItems((ToolStripDropDownItem)cameraSettingsMenuItem);
                if (cameraSettingsMenuItem.DropDownItems.Count > 0)
                    menu.Items.Add((ToolStripItem)cameraSettingsMenuItem);
                firstFooterMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23834)), (Image)MenuImages.FirstFooterImage());
                firstFooterMenuItem.Click += new EventHandler(EditCameraPropertiesMenuItem_Click);
                menu.Items.Add((ToolStripItem)firstFooterMenuItem);
                secondFooterMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23858)), (Image)MenuImages.SecondFooterImage());
                secondFooterMenuItem.Click += new EventHandler(EditPinCapturePropertiesMenuItem_Click);
                menu.Items.Add((ToolStripItem)secondFooterMenuItem);
                // Opening is hooked here so that enabled states, labels and check marks are
                // refreshed from the graph every time the menu is shown.
                menu.Opening += new CancelEventHandler(OnCameraContextMenuOpening);
                return menu;
            }
            catch
            {
                // Disposing the partial menu releases the items created so far before null is
                // returned.
                if (menu != null)
                    menu.Dispose();
                return (ContextMenuStrip)null;
            }
        }

        /// <summary>
        /// Adds one submenu entry per supported camera feature to parentItem and stores each entry
        /// and slider in its field; unsupported features leave their fields null. The shared range
        /// locals are overwritten by each Get*Range call before they are used. The parent's
        /// DropDownOpening is hooked at the end to refresh the toggle check marks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddCameraSettingsItems(ToolStripDropDownItem parentItem)
        {
            double min = 0.0;
            double max = 0.0;
            double scaledValue = 0.0;
            int minimum = 0;
            int maximum = 0;
            int step = 0;
            bool supportAutoFocus = videoCaptureGraph.SupportAutoFocus;
            bool supportManualFocus = videoCaptureGraph.SupportManualFocus;
            // The focus entry is created if either auto or manual focus is supported. Its slider
            // and its DropDownOpening refresh exist only in the manual branch.
            if (supportAutoFocus | supportManualFocus)
            {
                focusMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3546)));
                if (supportAutoFocus)
                {
                    autoFocusMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3184)));
                    autoFocusMenuItem.Image = (Image)MenuImages.AutoFocusImage();
                    autoFocusMenuItem.Click += new EventHandler(OnAutoFocusClick);
                    focusMenuItem.DropDownItems.Add((ToolStripItem)autoFocusMenuItem);
                }
                if (supportManualFocus)
                {
                    videoCaptureGraph.GetFocusRange(ref minimum, ref maximum, ref step);
                    // The slider takes its integer range and starting position from the graph; the
                    // last two arguments are step and step * 2, so a step of 5 gives 5 and 10.
                    focusSlider = new SliderToolStrip(Orientation.Horizontal, minimum, maximum, videoCaptureGraph.Focus, step, step * 2);
                    focusSlider.ValueChanged += new EventHandler<ValueEventArgs>(OnFocusValueChanged);
                    focusMenuItem.DropDownItems.Add((ToolStripItem)focusSlider);
                    focusMenuItem.Image = (Image)MenuImages.FocusImage();
                    focusMenuItem.DropDown.MinimumSize = new Size(focusSlider.Width + 36, 0);
                    focusMenuItem.DropDown.MaximumSize = focusMenuItem.DropDown.MinimumSize;
                    // OnFocusDropDownOpening is hooked only here, where focusSlider has just been
                    // created, so that handler never sees a null slider.
                    focusMenuItem.DropDownOpening += new EventHandler(OnFocusDropDownOpening);
                }
                parentItem.DropDownItems.Add((ToolStripItem)focusMenuItem);
            }
            if (videoCaptureGraph.SupportZoom)
            {
                zoomMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3574)));
                int zoomFactorCount = 0;
                // A negative result means no discrete zoom factor count is available. In that case
                // the code falls back to a continuous zoom range.
                int zoomResult = videoCaptureGraph.GetZoomFactorCount(ref zoomFactorCount);
                if (zoomResult >= 0)
                {
                    // Discrete zoom uses an integer index slider from 0 to count - 1, so a count
                    // of 5 gives positions 0 to 4, and OnZoomValueChanged writes the index to
                    // Zoom.
                    zoomSlider = new SliderToolStrip(Orientation.Horizontal, 0, zoomFactorCount - 1, videoCaptureGraph.Zoom, 1, 2);
                    zoomSlider.ValueChanged += new EventHandler<ValueEventArgs>(OnZoomValueChanged);
                }
                else
                {
                    // In the fallback, zoomResult is reassigned, so if this call also fails, the
                    // zoom entry is left out of the menu. The slider writes ZoomFactor through
                    // ScaledValue.
                    zoomResult = videoCaptureGraph.GetZoomRange(ref min, ref max, ref scaledValue);
                    zoomSlider = new SliderToolStrip(Orientation.Horizontal, min, max, videoCaptureGraph.ZoomFactor, scaledValue, 2);
                    zoomSlider.ValueChanged += new EventHandler<ValueEventArgs>(OnZoomFactorValueChanged);
                }
                // The zoom entry is added only when whichever range call ran last succeeded.
                if (zoomResult >= 0)
                {
                    zoomMenuItem.DropDownItems.Add((ToolStripItem)zoomSlider);
                    zoomMenuItem.DropDown.MinimumSize = new Size(zoomSlider.Width + 36, 0);
                    zoomMenuItem.DropDown.MaximumSize = zoomMenuItem.DropDown.MinimumSize;
                    zoomMenuItem.Image = (Image)MenuImages.ZoomImage();
                    parentItem.DropDownItems.Add((ToolStripItem)zoomMenuItem);
                }
            }
            if (videoCaptureGraph.SupportBrightness)
            {
                brightnessMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23888)));
                videoCaptureGraph.GetBrightnessRange(ref minimum, ref maximum, ref step);
                // Brightness uses an integer range. Its default item sets the slider position
                // rather than writing to the graph directly.
                brightnessSlider = new SliderToolStrip(Orientation.Horizontal, minimum, maximum, videoCaptureGraph.Brightness, step, 1);
                brightnessSlider.ValueChanged += new EventHandler<ValueEventArgs>(OnBrightnessValueChanged);
                brightnessMenuItem.DropDownItems.Add((ToolStripItem)brightnessSlider);
                defaultBrightnessMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23922)));
                defaultBrightnessMenuItem.Click += new EventHandler(OnDefaultBrightnessClick);
                brightnessMenuItem.DropDownItems.Add((ToolStripItem)defaultBrightnessMenuItem);
                brightnessMenuItem.DropDown.MinimumSize = new Size(brightnessSlider.Width + 36, 0);
                brightnessMenuItem.DropDown.MaximumSize = brightnessMenuItem.DropDown.MinimumSize;
                parentItem.DropDownItems.Add((ToolStripItem)brightnessMenuItem);
            }
            if (videoCaptureGraph.SupportContrast)
            {
                contrastMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3600)));
                // Contrast reuses the double locals left over from the zoom fallback, after they
                // are overwritten here. Its handlers use ScaledValue because the slider is built
                // on a double range.
                videoCaptureGraph.GetContrastRange(ref min, ref max, ref scaledValue);
                contrastSlider = new SliderToolStrip(Orientation.Horizontal, min, max, videoCaptureGraph.Contrast, scaledValue, 1);
                contrastSlider.ValueChanged += new EventHandler<ValueEventArgs>(OnContrastValueChanged);
                contrastMenuItem.DropDownItems.Add((ToolStripItem)contrastSlider);
                defaultContrastMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23962)));
                contrastMenuItem.DropDownItems.Add((ToolStripItem)defaultContrastMenuItem);
                defaultContrastMenuItem.Click += new EventHandler(OnDefaultContrastClick);
                contrastMenuItem.DropDown.MinimumSize = new Size(contrastSlider.Width + 36, 0);
                contrastMenuItem.DropDown.MaximumSize = contrastMenuItem.DropDown.MinimumSize;
                parentItem.DropDownItems.Add((ToolStripItem)contrastMenuItem);
            }
            // Backlight compensation, wide dynamic range, noise reduction and anti-flicker are
            // plain toggles without sliders. Their check marks are set in
            // OnCameraSettingsDropDownOpening, and each click writes the inverse of the current
            // check.
            if (videoCaptureGraph.SupportBacklightCompensation)
            {
                backlightCompensationMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3634)));
                backlightCompensationMenuItem.Image = (Image)MenuImages.BacklightCompensationImage();
                backlightCompensationMenuItem.Click += new EventHandler(OnBacklightCompensationClick);
                parentItem.DropDownItems.Add((ToolStripItem)backlightCompensationMenuItem);
            }
            if (videoCaptureGraph.SupportSharpness)
            {
                sharpnessMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3678)));
                videoCaptureGraph.GetSharpnessRange(ref minimum, ref maximum, ref step);
                // For sharpness, the step value is passed as both of the last two arguments.
                sharpnessSlider = new SliderToolStrip(Orientation.Horizontal, minimum, maximum, videoCaptureGraph.Sharpness, step, step);
                sharpnessSlider.ValueChanged += new EventHandler<ValueEventArgs>(OnSharpnessValueChanged);
                sharpnessMenuItem.DropDownItems.Add((ToolStripItem)sharpnessSlider);
                defaultSharpnessMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23998)));
                defaultSharpnessMenuItem.Click += new EventHandler(OnDefaultSharpnessClick);
                sharpnessMenuItem.DropDownItems.Add((ToolStripItem)defaultSharpnessMenuItem);
                sharpnessMenuItem.DropDown.MinimumSize = new Size(sharpnessSlider.Width + 36, 0);
                sharpnessMenuItem.DropDown.MaximumSize = sharpnessMenuItem.DropDown.MinimumSize;
                parentItem.DropDownItems.Add((ToolStripItem)sharpnessMenuItem);
            }
            if (videoCaptureGraph.SupportWideDynamicRange)
            {
                wideDynamicRangeMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3714)));
                wideDynamicRangeMenuItem.Click += new EventHandler(OnWideDynamicRangeClick);
                parentItem.DropDownItems.Add((ToolStripItem)wideDynamicRangeMenuItem);
            }
            if (videoCaptureGraph.SupportNoiseReduction)
            {
                noiseReductionMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3746)));
                noiseReductionMenuItem.Click += new EventHandler(OnNoiseReductionClick);
                parentItem.DropDownItems.Add((ToolStripItem)noiseReductionMenuItem);
            }
            if (videoCaptureGraph.SupportAntiFlicker)
            {
                antiFlickerMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3784)));
                antiFlickerMenuItem.Click += new EventHandler(OnAntiFlickerClick);
                parentItem.DropDownItems.Add((ToolStripItem)antiFlickerMenuItem);
            }
            // This is hooked even when no items were added; in that case CreateCameraContextMenu
            // does not add the parent to the menu.
            parentItem.DropDownOpening += new EventHandler(OnCameraSettingsDropDownOpening);
        }

        /// <summary>
        /// Copies the graph's toggle states into the check marks. Each item is null-checked because
        /// unsupported features never create their items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCameraSettingsDropDownOpening(object sender, EventArgs e)
        {
            if (antiFlickerMenuItem != null)
                antiFlickerMenuItem.Checked = videoCaptureGraph.AntiFlickerEnabled;
            if (backlightCompensationMenuItem != null)
                backlightCompensationMenuItem.Checked = videoCaptureGraph.BacklightCompensationEnabled;
            if (wideDynamicRangeMenuItem != null)
                wideDynamicRangeMenuItem.Checked = videoCaptureGraph.WideDynamicRangeEnabled;
            if (noiseReductionMenuItem == null)
                return;
            noiseReductionMenuItem.Checked = videoCaptureGraph.NoiseReductionEnabled;
        }

        /// <summary>
        /// Syncs the auto focus check from the graph, disables the slider while auto focus is on,
        /// and re-reads the slider position only in manual mode. Without an auto focus item, the
        /// slider stays enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFocusDropDownOpening(object sender, EventArgs e)
        {
            if (autoFocusMenuItem != null)
                autoFocusMenuItem.Checked = videoCaptureGraph.AutoFocus;
            bool autoFocus = autoFocusMenuItem != null && autoFocusMenuItem.Checked;
            focusSlider.Enabled = !autoFocus;
            if (autoFocus)
                return;
            focusSlider.Value = videoCaptureGraph.Focus;
        }

        /// <summary>
        /// Toggles the graph's own auto focus state; the check mark follows on the next drop-down
        /// opening.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutoFocusClick(object sender, EventArgs e)
        {
            VideoCaptureGraph graph = videoCaptureGraph;
            graph.AutoFocus = !graph.AutoFocus;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFocusValueChanged(object sender, ValueEventArgs e)
        {
            videoCaptureGraph.Focus = e.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnZoomValueChanged(object sender, ValueEventArgs e)
        {
            videoCaptureGraph.Zoom = e.Value;
        }

        /// <summary>
        /// Used only by the continuous zoom fallback, which writes the scaled double value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnZoomFactorValueChanged(object sender, ValueEventArgs e)
        {
            videoCaptureGraph.ZoomFactor = e.ScaledValue;
        }

        /// <summary>
        /// The check was set from the graph when the drop-down opened, so its inverse is the new
        /// state. The check itself is refreshed on the next opening.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBacklightCompensationClick(object sender, EventArgs e)
        {
            videoCaptureGraph.BacklightCompensationEnabled = !backlightCompensationMenuItem.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWideDynamicRangeClick(object sender, EventArgs e)
        {
            videoCaptureGraph.WideDynamicRangeEnabled = !wideDynamicRangeMenuItem.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNoiseReductionClick(object sender, EventArgs e)
        {
            videoCaptureGraph.NoiseReductionEnabled = !noiseReductionMenuItem.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAntiFlickerClick(object sender, EventArgs e)
        {
            videoCaptureGraph.AntiFlickerEnabled = !antiFlickerMenuItem.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSharpnessValueChanged(object sender, ValueEventArgs e)
        {
            videoCaptureGraph.Sharpness = e.Value;
        }

        /// <summary>
        /// Puts the graph's default sharpness into the slider instead of writing to the graph here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDefaultSharpnessClick(object sender, EventArgs e)
        {
            sharpnessSlider.Value = videoCaptureGraph.DefaultSharpness;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBrightnessValueChanged(object sender, ValueEventArgs e)
        {
            videoCaptureGraph.Brightness = e.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDefaultBrightnessClick(object sender, EventArgs e)
        {
            // Puts the graph's default brightness into the slider, like the sharpness default.
            brightnessSlider.Value = videoCaptureGraph.DefaultBrightness;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnContrastValueChanged(object sender, ValueEventArgs e)
        {
            videoCaptureGraph.Contrast = e.ScaledValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDefaultContrastClick(object sender, EventArgs e)
        {
            // Contrast resets through ScaledValue because its slider was built on a double range.
            contrastSlider.ScaledValue = videoCaptureGraph.DefaultContrast;
        }

        /// <summary>
        /// Refreshes the top-level items each time the menu opens: flag records whether a graph is
        /// present, and items are enabled according to that flag and the graph's capabilities.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCameraContextMenuOpening(object sender, CancelEventArgs e)
        {
            bool flag = videoCaptureGraph != null;
            if (optionalCommandVisible)
                optionalCommandMenuItem.Enabled = flag;
            // The assignment inside the condition both sets Enabled and tests it. When exposure is
            // enabled, the label gets a suffix built from decoded strings around either a decoded
            // text (auto mode not Off) or ExposureTostring of the current exposure.
            if ((exposureMenuItem.Enabled = flag && videoCaptureGraph.SupportExposure))
                exposureMenuItem.Text = GetLocalizedText(StringDecoder.Decode(3156)) + StringDecoder.Decode(3064) + (videoCaptureGraph.ExposureAuto != ExposureAutoModes.Off ? StringDecoder.Decode(3824) : ExposureTostring(videoCaptureGraph.Exposure)) + StringDecoder.Decode(3072);
            else
                exposureMenuItem.Text = GetLocalizedText(StringDecoder.Decode(3156));
            gainMenuItem.Enabled = flag && videoCaptureGraph.SupportGainAuto;
            // Gain boost takes its enabled state from the presence of the graph and its check mark
            // from the graph's boost state.
            if (gainBoostMenuItem != null)
            {
                gainBoostMenuItem.Enabled = flag;
                gainBoostMenuItem.Checked = videoCaptureGraph.GainBoostEnabled;
            }
            whiteBalanceMenuItem.Enabled = flag && videoCaptureGraph.SupportWhiteBalanceAuto;
            // The flip checks are guarded by null because those items exist only when the graph
            // supports flipping.
            if (flipVerticalMenuItem != null)
                flipVerticalMenuItem.Checked = videoCaptureGraph.FlipVertical;
            if (flipHorizontalMenuItem == null)
                return;
            flipHorizontalMenuItem.Checked = videoCaptureGraph.FlipHorizontal;
        }

        /// <summary>
        /// With a graph, the exposure slider is disabled while auto exposure is on and enabled
        /// otherwise, or always enabled when there is no auto item. Without a graph, every item in
        /// the exposure drop-down is disabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnExposureDropDownOpening(object sender, EventArgs e)
        {
            if (videoCaptureGraph != null)
            {
                if (autoExposureMenuItem != null)
                {
                    autoExposureMenuItem.Checked = videoCaptureGraph.ExposureAuto != ExposureAutoModes.Off;
                    exposureSlider.Enabled = !autoExposureMenuItem.Checked;
                }
                else
                    exposureSlider.Enabled = true;
            }
            else
            {
                for (int index = 0; index < exposureMenuItem.DropDownItems.Count; ++index)
                    exposureMenuItem.DropDownItems[index].Enabled = false;
            }
        }

        /// <summary>
        /// The check was refreshed when the drop-down opened. A checked item switches auto exposure
        /// Off, and an unchecked one requests the once mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutoExposureClick(object sender, EventArgs e)
        {
            if (videoCaptureGraph == null)
                return;
            if (autoExposureMenuItem.Checked)
                videoCaptureGraph.ExposureAuto = ExposureAutoModes.Off;
            else
                videoCaptureGraph.ExposureAuto = ExposureAutoModes.exposureAutoOnce;
        }

        /// <summary>
        /// Reverses the division by 1000 done when the slider was built: a slider value of 33
        /// becomes 33000 in the graph.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnExposureValueChanged(object sender, ValueEventArgs e)
        {
            if (videoCaptureGraph == null)
                return;
            videoCaptureGraph.Exposure = (float)e.ScaledValue * 1000f;
        }
    }
}
