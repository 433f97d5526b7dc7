/*
 * Base control for views shown by ObtenexModalForm. It applies the ObtenexStyle font and colours
 * and gives subclasses helpers to paint a frame, bars and centred text. It reports a close result
 * through ModalViewEvent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiriTo.UI
{
  [System.ComponentModel.DesignTimeVisible(false)]
  public partial class ObtenexViewModal : UserControl
  {
    public event ModalViewEventHandler ModalViewEvent;

    public ObtenexViewModal()
    {
      InitializeComponent();
      this.SuspendLayout();
      this.AutoScaleMode = AutoScaleMode.None;
      this.Font = ObtenexStyle.Font;
      this.BackColor = ObtenexStyle.BackColor;
      this.ForeColor = ObtenexStyle.ForeColor;
      this.ResumeLayout(false);

      // The empty handler keeps the event non-null, so FireEvent works even when no host has
      // subscribed.
      ModalViewEvent += delegate { };
    }

    private int TopY { get { return 35; } }
    private int BottomY { get { return Height - 80; } }

    protected void DrawFrame(Graphics g, Pen p)
    {
      // The frame is inset by the pen width. A 2-pixel pen on 640 by 480 draws at 2,2 with size
      // 636 by 476.
      var p2 = 2 * p.Width;
      var w = Width - p2;
      var h = Height - p2;
      g.DrawRectangle(p, (int)p.Width, (int)p.Width, (int)w, (int)h);
    }

    protected void DrawBarTop(Graphics g, Pen p)
    {
      var w = Width - p.Width;
      g.DrawLine(p, (int)p.Width, TopY, (int)w, TopY);
    }

    protected void DrawBarBottom(Graphics g, Pen p)
    {
      var w = Width - p.Width;
      g.DrawLine(p, (int)p.Width, BottomY, (int)w, BottomY);
    }

    protected void DrawText(Graphics g, string message, bool topBar, bool bottomBar)
    {
      const int margin = 10;
      var y = topBar ? TopY : 0;
      var height = bottomBar 
        ? BottomY - y 
        : Height - y;
      // Text area between the chosen bars, inset by 10 on every side. With both bars on 640 by 480
      // it is at 10,45 with size 620 by 345.
      var r = new Rectangle(margin, y + margin, Width - 2 * margin, height - 2 * margin);
      var size = g.MeasureString(message, Font);
      var textH = size.Height;
      var textW = size.Width;
      // Wrapping is estimated by line count. A 1250-pixel string in a 620-pixel area gives
      // ceil(2.02) = 3, which adds three line heights to the one-line height before vertical
      // centring.
      if (textW > r.Width)
      {
        var measureH = g.MeasureString("measure", Font).Height;
        var lines = (int)Math.Ceiling(textW / r.Width);
        textH += lines * measureH;
      }

      var textRect = new Rectangle(r.X, r.Y + (int)((r.Height - textH) / 2), r.Width, (int)textH);
      // NoClip lets text draw past the rectangle when the height estimate is too small.
      var format = new StringFormat {Alignment=StringAlignment.Center, 
              FormatFlags=StringFormatFlags.NoClip};
      g.DrawString(message, Font, ObtenexStyle.Brush(ForeColor), textRect, format);
    }

    /// <summary>
    /// Raising this with a result makes the hosting ObtenexModalForm set DialogResult and close.
    /// </summary>
    public void FireEvent(DialogResult dr)
    {
      ModalViewEvent(this, new ViewModalEventArgs(dr));
    }
  }
}
