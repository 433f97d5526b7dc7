/*
 * Owner-drawn flat button. Every visual property setter calls Redraw, which sets a flag and
 * invalidates. OnPaint renders into an offscreen bitmap only when that flag is set or the size
 * changed, then copies the bitmap to the screen. Layouts are an image with text beside or below
 * it, a caption with smaller text under it, or plain centred text. Each Reset/ShouldSerialize pair
 * gives the designer its default from ObtenexStyle and decides whether a value is stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiriTo.UI
{
    [DesignTimeVisible(false)]
    public class ObtenexFlatButton : Control
    {
        /// <summary>
        /// Set by Redraw and when the bitmap is recreated; cleared at the start of each repaint.
        /// </summary>
        bool redraw;
        Bitmap bmpOffscreen;

        /// <summary>
        /// Protected so subclasses can read it. Assign through Pushed so the look is redrawn.
        /// </summary>
        protected bool pushed;

        Image image;
        /// <summary>
        /// A one-colour copy of image in DisabledColor, made when Image is set and shown while the
        /// button is disabled.
        /// </summary>
        private Image imageDisabled;
        private Align imageAlign;

        private Font smallFont;
        private string smallText;

        private bool showBorder;
        private Color pushedBackColor;
        private Color pushedForeColor;

        /// <summary>
        /// The designer default used by ResetSize and ShouldSerializeSize.
        /// </summary>
        private readonly Size SizeDefaultValue = new Size(150, 50);

        /// <summary>
        /// Each reset assigns through its property, so fields get their defaults and Redraw is
        /// called. Font and the two colours come from ObtenexStyle.
        /// </summary>
        public ObtenexFlatButton() 
        {
            this.SuspendLayout();
            this.ResetPushed();
            this.ResetShowBorder();
            this.ResetImage();
            this.ResetImageAlign();
            this.ResetFont();
            this.ResetSmallFont();
            this.ResetSmallText();
            this.ResetBackColor();
            this.ResetForeColor();
            this.ResetPushedBackColor();
            this.ResetPushedForeColor();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Images given to the button are disposed with it, along with their disabled copies.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeImage();
                if (bmpOffscreen != null)
                {
                    bmpOffscreen.Dispose();
                    bmpOffscreen = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Pushed

        /// <summary>
        /// When true, painting uses PushedBackColor and PushedForeColor and a thick border pen.
        /// </summary>
        public virtual bool Pushed
        {
            get { return this.pushed; }
            set
            {
                this.pushed = value;
                Redraw();
            }
        }

        private void ResetPushed()
        {
            this.Pushed = false;
        }

        /// <summary>
        /// The designer stores Pushed only when it is true.
        /// </summary>
        private bool ShouldSerializePushed()
        {
            return this.pushed;
        }

        #endregion

        #region Image

        private void DisposeImage()
        {
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
            if (imageDisabled != null)
            {
                imageDisabled.Dispose();
                imageDisabled = null;
            }
        }

        public virtual Image Image
        {
            get
            {
                // Disabled buttons draw the grey copy; it and image are both null or both set.
                if (!Enabled)
                {
                    return imageDisabled;
                }
                return image;
            }
            set
            {
                // The previous image and its copy are disposed before the new one is stored.
                DisposeImage();
                image = value;
                imageDisabled = (value == null) ? null : GraphicsHelper.ToOneColor(image, ObtenexStyle.DisabledColor);
                Redraw();
            }
        }

        private void ResetImage()
        {
            this.Image = null;
        }

        private bool ShouldSerializeImage()
        {
            return (this.Image != null);
        }


        public enum Align
        {
            Left = 0,
            Right = 1,
            Center = 2,
            // The image alone, centred as with Center.
            Image = 3
        }

        public Align ImageAlign
        {
            get { return this.imageAlign; }
            set
            {
                imageAlign = value;
                Redraw();
            }
        }

        private void ResetImageAlign()
        {
            this.ImageAlign = Align.Left;
        }

        private bool ShouldSerializeImageAlign()
        {
            return (this.ImageAlign != Align.Left);
        }

        #endregion

        #region SmallFont

        public Font SmallFont
        {
            get 
            { 
                return this.smallFont; 
            }
            set
            {
                smallFont = value;
                Redraw();
            }
        }

        private void ResetSmallFont()
        {
            this.SmallFont = ObtenexStyle.SmallFont;
        }

        private bool ShouldSerializeSmallFont()
        {
            // Stored only when it differs from the style's small font.
            return !SmallFont.Equals(ObtenexStyle.SmallFont);
        }

        private void ResetFont()
        {
            this.Font = ObtenexStyle.Font;
        }

        #endregion

        #region SmallText

        public virtual string SmallText
        {
            get { return this.smallText; }
            set 
            { 
                smallText = value;
                Redraw();
            }
        }

        private void ResetSmallText()
        {
            this.SmallText = string.Empty;
        }

        private bool ShouldSerializeSmallText()
        {
            return !string.IsNullOrEmpty(this.SmallText);
        }

        #endregion

        #region ShowBorder

        public Boolean ShowBorder
        {
            get { return this.showBorder; }
            set
            {
                showBorder = value;
                Redraw();
            }
        }

        private void ResetShowBorder()
        {
            this.ShowBorder = true;
        }

        /// <summary>
        /// Default is true, so only false is stored.
        /// </summary>
        private bool ShouldSerializeShowBorder()
        {
            return (!this.ShowBorder);
        }

        private void ResetBackColor()
        {
            this.BackColor = ObtenexStyle.ButtonBackColor;
        }

        private bool ShouldSerializeBackColor()
        {
            return (this.BackColor != ObtenexStyle.ButtonBackColor);
        }


        private void ResetForeColor()
        {
            this.ForeColor = ObtenexStyle.ButtonForeColor;
        }

        private bool ShouldSerializeForeColor()
        {
            return (this.ForeColor != ObtenexStyle.ButtonForeColor);
        }

        #endregion

        #region PushedBackColor

        public virtual Color PushedBackColor
        {
            get
            {
                return this.pushedBackColor;
            }
            set
            {
                this.pushedBackColor = value;
                Redraw();
            }
        }

        private void ResetPushedBackColor()
        {
            this.PushedBackColor = ObtenexStyle.ButtonPushedBackColor;
        }

        private bool ShouldSerializePushedBackColor()
        {
            return (this.PushedBackColor != ObtenexStyle.ButtonPushedBackColor);
        }

        #endregion

        #region PushedForeColor

        public virtual Color PushedForeColor
        {
            get
            {
                return this.pushedForeColor;
            }
            set
            {
                this.pushedForeColor = value;
                Redraw();
            }
        }

        private void ResetPushedForeColor()
        {
            this.PushedForeColor = ObtenexStyle.ButtonPushedForeColor;
        }

        private bool ShouldSerializePushedForeColor()
        {
            return (this.PushedForeColor != ObtenexStyle.ButtonPushedForeColor);
        }
      
        #endregion

        private void ResetSize()
        {
            this.Size = this.SizeDefaultValue;
        }

        private bool ShouldSerializeSize()
        {
            return !this.Size.Equals(this.SizeDefaultValue);
        }

        #region Painting

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            // At least 1 by 1, because a Bitmap cannot have zero width or height, such as when the
            // control is collapsed.
            int bmpWidth = Math.Max(1, ClientSize.Width);
            int bmpHeight = Math.Max(1, ClientSize.Height);
            if (bmpOffscreen == null || bmpOffscreen.Width != bmpWidth || bmpOffscreen.Height != bmpHeight)
            {
                // Created at the current client size, and created again whenever the client
                // size changes.
                if (bmpOffscreen != null)
                {
                    bmpOffscreen.Dispose();
                }
                bmpOffscreen = new Bitmap(bmpWidth, bmpHeight);
                // A new bitmap is blank, so a full repaint is forced.
                redraw = true;
            }
            if (redraw)
            {
                redraw = false;
                using (Graphics g = Graphics.FromImage(bmpOffscreen))
                {
                    g.Clear(BackColor);

                    // Disabled wins over pushed for the border and text colours. The background
                    // follows Pushed even when disabled.
                    Pen pen = Enabled ? (Pushed ? ObtenexStyle.ThickPen(ForeColor) : ObtenexStyle.Pen(ForeColor)) : ObtenexStyle.Pen(ObtenexStyle.DisabledColor);
                    Brush fore_brush = Enabled ? (Pushed ? ObtenexStyle.Brush(PushedForeColor) : ObtenexStyle.Brush(ForeColor)) : ObtenexStyle.Brush(ObtenexStyle.DisabledColor);
                    Brush back_brush = Pushed ? ObtenexStyle.Brush(PushedBackColor) : ObtenexStyle.Brush(BackColor);
                    Brush font_brush = Enabled ? (Pushed ? ObtenexStyle.Brush(PushedForeColor) : ObtenexStyle.Brush(ObtenexStyle.ButtonSmallForeColor)) : ObtenexStyle.Brush(ObtenexStyle.DisabledColor);

                    g.FillRectangle(back_brush, ClientRectangle);
                    // One pixel smaller so the border's right and bottom edges fall inside the
                    // bitmap.
                    var rect = new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                    if (ShowBorder)
                    {
                        g.DrawRectangle(pen, rect);
                    }

                    // The one-line size of the text decides whether one or two text lines are
                    // reserved.
                    SizeF size = g.MeasureString(Text, Font);

                    if (Image != null)
                    {
                        Rectangle rectText = new Rectangle();
                        Rectangle rectSource = new Rectangle(0, 0, Image.Width, Image.Height);
                        Rectangle rectTarget = rectSource;

                        // Example: a 150x50 button gives rect 149x49. A 32x32 image is placed at
                        // (58, 8), and the text strip is 137 wide at the bottom. It is one line
                        // high when the text fits, two otherwise.
                        if (ImageAlign == Align.Center || ImageAlign == Align.Image)
                        {
                            rectTarget.X = (rect.Width - Image.Width) / 2;
                            rectTarget.Y = (rect.Height - Image.Height) / 2;

                            rectText.Width = rect.Width - 12;
                            rectText.Height = (size.Width < rectText.Width) ? (int)size.Height : 2 * (int)size.Height;
                            rectText.X = 6;
                            rectText.Y = rect.Height - 6 - rectText.Height;
                        }
                        else
                        {
                            // Example: with rect 149 wide and a 32-pixel image, Left puts the
                            // image at X 6 and text at X 44. Right puts the image at X 111 and
                            // text at X 6. Either way the text is 99 wide.
                            rectTarget.X = (ImageAlign == Align.Left) ? 6 : rect.Width - 6 - Image.Width;
                            rectTarget.Y = (rect.Height - Image.Height) / 2;

                            rectText.X = (ImageAlign == Align.Left) ? 12 + Image.Width : 6;
                            rectText.Y = 6;
                            rectText.Width = rect.Width - 18 - Image.Width;
                            rectText.Height = rect.Height - 12;
                        }

                        // The image is copied into a Bitmap for the helper, and the copy is
                        // disposed after drawing.
                        using (Bitmap bmp = new Bitmap(Image))
                        {
                            GraphicsHelper.DrawImageTransparent(g, bmp, rectTarget);
                        }

                        if (!string.IsNullOrEmpty(Text))
                        {
                            using (StringFormat stringFormat = new StringFormat())
                            {
                                stringFormat.Alignment = StringAlignment.Center;
                                // Text is centred vertically when it fits on one line, otherwise
                                // it starts at the top of its box.
                                stringFormat.LineAlignment = (size.Width < Width) ? StringAlignment.Center : StringAlignment.Near;

                                g.DrawString(Text, Font, fore_brush, rectText, stringFormat);
                            }
                        }
                    }
                    else
                    {
                        float x, y;

                        if (string.IsNullOrEmpty(SmallText))
                        {
                            // Text that fits is centred; otherwise it starts 6 pixels in. Example:
                            // 90 pixels of text on a 150-wide button gives x 30.
                            x = (size.Width < Width) ? (Width - size.Width) / 2 : 6;
                            y = (size.Height < Height) ? (Height - size.Height) / 2 : 6;

                            g.DrawString(Text, Font, fore_brush, x, y);
                            
                        }
                        else
                        {
                            float rect_x = 6;
                            float rect_y = 6;
                            float rect_width = rect.Width;
                            // The caption box is one or two lines high. Example: on a 50-high
                            // button with a 20-high caption, the small text starts at y 26 with
                            // height 18.
                            float rect_height = (size.Width < Width) ? size.Height : 2 * size.Height;

                            var rect_text = new RectangleF(rect_x, rect_y, rect_width, rect_height); 
                           
                            // Draw caption
                            g.DrawString(Text, Font, fore_brush, rect_text);

                            // Draw text
                            x = 6;
                            y = 6 + rect_text.Height;
                            float width = Width - 12;
                            float height = Height - 12 - rect_text.Height;

                            var rect_small = new RectangleF(x, y, width, height);

                            g.DrawString(SmallText, SmallFont, font_brush, rect_small);
                        }
                    }
                }
            }
            e.Graphics.DrawImage(bmpOffscreen, 0, 0);
            // Paint handlers run after the bitmap is copied, so they draw on top of it.
            base.OnPaint(e);
        }

        #endregion

        #region overrides

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // OnPaint's size check would also catch a resize; this also invalidates, so the
            // repaint happens.
            Redraw();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Redraw();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Enabled changes the image returned by Image and all drawing colours.
            Redraw();
        }

        #endregion  overrides

        /// <summary>
        /// Only marks and invalidates, so several property changes share one repaint.
        /// </summary>
        protected void Redraw()
        {
            redraw = true;
            Invalidate();
        }
    }
}
