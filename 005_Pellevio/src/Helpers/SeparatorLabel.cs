/*
 * Paints a label as its text at the top-left corner followed by an etched horizontal rule through
 * the vertical middle. The rule starts 6 pixels after the measured text, or at the left edge when
 * the text is blank.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Helpers
{
	/// <summary>
	/// Summary description for BreakLabel.
	/// </summary>
	internal sealed class SeparatorLabel : Label
	{
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            Rectangle bounds = base.ClientRectangle;      
            Brush brush = new SolidBrush(base.ForeColor);

            g.DrawString(base.Text, base.Font, brush, 0, 0);
            
            brush.Dispose();

            int startX = bounds.X;
            if (!StringHelper.IsNullOrBlank(base.Text))
            {
                Size size = Size.Ceiling(g.MeasureString(base.Text, base.Font));
                // A text measuring 40.3 pixels rounds up to 41, so the rule starts at x = 47.
                startX += size.Width + 6;
            }

            int startY = bounds.Height / 2;

            g.DrawLine(SystemPens.ControlDark, startX, startY, bounds.Width, startY);

            // The light line drawn one pixel below the dark one gives the engraved look.
            startY += 1;

            g.DrawLine(SystemPens.ControlLightLight, startX, startY, bounds.Width, startY);
        }
	}
}
