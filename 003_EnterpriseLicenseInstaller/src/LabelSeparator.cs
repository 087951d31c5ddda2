namespace EnterpriseLicenseInstaller
{
	using System.Drawing;
	using System.Windows.Forms;
	
	/// <summary>
	/// Paints only a separator line, so its Text value is never drawn.
	/// </summary>
	internal class LabelSeparator : System.Windows.Forms.Label
	{
		protected override void OnPaint(PaintEventArgs e) 
		{ 
			Graphics graphicDevice = e.Graphics;
			Rectangle lableRect = this.ClientRectangle;

			// emboss effect
			int heightBy2 = lableRect.Height/2;
			graphicDevice.DrawLine( SystemPens.ControlDark, lableRect.X, heightBy2, lableRect.Width, heightBy2);

			// The light line sits one pixel below the dark one. With height 8, they fall at y 4
			// and 5.
			heightBy2++;
			graphicDevice.DrawLine( SystemPens.ControlLightLight, lableRect.X, heightBy2, lableRect.Width, heightBy2);
		} 
	}
}
