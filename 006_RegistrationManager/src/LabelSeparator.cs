using System.Windows.Forms;
using System.Drawing;

namespace RegistrationManager
{
	/// <summary>
	/// Draws an etched two-pixel rule: a dark line at mid-height with a light line one pixel below
	/// it.
	/// </summary>
	internal class LabelSeparator : Label
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			Rectangle clientRectangle = base.ClientRectangle;
			int x = clientRectangle.X;
			int y = clientRectangle.Height / 2;

			graphics.DrawLine(SystemPens.ControlDark, x, y, clientRectangle.Width, y);
			y++;
			graphics.DrawLine(SystemPens.ControlLightLight, x, y, clientRectangle.Width, y);
		}
	}
}
