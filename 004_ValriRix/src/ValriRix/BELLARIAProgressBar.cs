/*
 * Draws a progress bar in the application theme's colours. The constructor turns on user painting,
 * so the native bar is not drawn and OnPaint does the drawing instead. Off Mono and outside
 * Marquee style, OnPaint draws the themed track and a vertical gradient fill sized by
 * Value/Maximum into a bitmap, then copies the bitmap to the screen. In the other cases
 * OnPaintBackground lets the base class paint the background.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ValriRix
{
    /// <summary>
    /// ProgressBar using custom theming
    /// </summary>
    public class BELLARIAProgressBar : ProgressBar
    {
        /// <summary>
        /// Build
        /// </summary>
        public BELLARIAProgressBar()
            : base()
        {
            if (!BELLARIATools.isMonoRuntime)
            {
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }
            // With UserPaint set, the control does not draw the native bar itself, so what appears
            // comes from OnPaint.
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Fix the flicker
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //Empty to fix the flicker, where OnPaint covers the whole area: on Mono and in Marquee style it draws nothing
            if (BELLARIATools.isMonoRuntime || this.Style == ProgressBarStyle.Marquee) base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// Define render
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Image offscreenImage = null;
            if (!BELLARIATools.isMonoRuntime)
            {
                if (this.Style != ProgressBarStyle.Marquee)
                {
                    // The bitmap is the size of the control, so the whole bar is built off screen
                    // before anything is shown.
                    offscreenImage = new System.Drawing.Bitmap(this.Width, this.Height);
                }
            }

            // Double buffer
            try
            {
                if (offscreenImage != null)
                {
                    using (Graphics offscreen = Graphics.FromImage(offscreenImage))
                    {
                        Rectangle barRectangle = new Rectangle(0, 0, this.Width, this.Height);
                        // When visual styles are not available, no track is drawn and only the
                        // gradient fill appears.
                        if (ProgressBarRenderer.IsSupported)
                        {
                            ProgressBarRenderer.DrawHorizontalBar(offscreen, barRectangle);
                        }
                        barRectangle.Inflate(new Size(0, 0));
                        // The fill width follows the share of Maximum reached. For example, Width
                        // 200, Value 30 and Maximum 100 give a width of 60.
                        barRectangle.Width = (int)(barRectangle.Width * ((double)this.Value / (double)this.Maximum));
                        // A zero Value gives a zero width, and LinearGradientBrush rejects a
                        // rectangle with no width.
                        if (barRectangle.Width == 0) barRectangle.Width = 1; // Must be at least 1

                        // Fill with the theme colours
                        LinearGradientBrush brushProgress = new LinearGradientBrush(barRectangle, FormBase.themeManager.DataGridViewSelectedCellBackColor, FormBase.themeManager.DataGridViewHeaderMainBackColor, LinearGradientMode.Vertical);

                        offscreen.FillRectangle(brushProgress, 0, 0, barRectangle.Width, barRectangle.Height);
                        // The finished image is copied to the screen in one call.
                        e.Graphics.DrawImage(offscreenImage, 0, 0);
                        offscreenImage.Dispose();
                    }
                }
            }
            finally {
                // The bitmap is disposed even if drawing throws.
                if (offscreenImage != null)
                {
                    offscreenImage.Dispose();
                }
            }
        }
    }
}
