using System;
using System.Drawing;
using System.Windows.Forms;

namespace elriria.ecommerce.pos2009.ralvitro
{
    /// <summary>
    /// A button with a split part at its right edge. A click on the main part raises ButtonClick;
    /// a click on the split part drops the ContextMenuStrip down under the button.
    /// </summary>
    public class SplitButton : Button
    {
        private const int SplitWidth = 18;
        private bool pressedOnSplit;

        public event EventHandler ButtonClick;

        public string NormalImage { get; set; }
        public string HoverImage { get; set; }
        public string ClickedImage { get; set; }
        public string FocusedImage { get; set; }
        public string DisabledImage { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressedOnSplit = e.X >= Width - SplitWidth;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (pressedOnSplit && ContextMenuStrip != null)
                ContextMenuStrip.Show(this, new Point(0, Height));
            else if (ButtonClick != null)
                ButtonClick(this, e);
            pressedOnSplit = false;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - SplitWidth;
            pevent.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            int cx = x + SplitWidth / 2, cy = Height / 2;
            pevent.Graphics.FillPolygon(SystemBrushes.ControlText, new[]
            {
                new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2)
            });
        }
    }
}
