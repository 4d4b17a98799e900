/*
 * Reproduces a drag of the panel's jump-bar slider that ends in a mouse up with no click, then
 * checks that the wheel still scrolls. It reads the private bar and its slider path by reflection.
 * It maps the slider's centre to client pixels, puts the cursor there, and feeds mouse events
 * straight into the panel's protected handlers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks;
using Xunit;

namespace Cymeto.Tests
{
	public class JumpBarTests
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// A slider let go outside the panel gets a mouse up but no click: the next turn of the wheel
		/// must still scroll the view.
		/// </summary>
		[Fact]
		public void TheWheelScrollsAfterASliderIsLetGoWithNoClick()
		{
			using (MainForm form = new MainForm())
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				for (int i = 0; i < 6; i++)
					KnowledgeBlocksClassesTests.Block(doc, null, "JoinControl", 200 + i * 600, 200 + i * 400, JoinTypeEnum.And);
				form.Show();
				Application.DoEvents();
				CymetoPanel panel = doc.KnowledgePanel;
				object bar = typeof(CymetoPanel).GetField("_jumpBar", Any).GetValue(panel);
				RectangleF slider = ((GraphicsPath)bar.GetType().GetField("_sliderX", Any).GetValue(bar)).GetBounds();
				// Slider bounds are in drawing units, so the translation is added and the sum is
				// scaled. For example, a centre x of 50 with TranslateX 10 and ScaleFactor 2 lands
				// at client x 120.
				Point on = Point.Round(new PointF((slider.X + slider.Width / 2 + panel.TranslateX) * panel.ScaleFactor,
					(slider.Y + slider.Height / 2 + panel.TranslateY) * panel.ScaleFactor));
				Cursor.Position = panel.PointToScreen(on);
				Action<string, int> mouse = (name, delta) => typeof(Control).GetMethod(name, Any).Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, on.X, on.Y, delta) });
				mouse("OnMouseMove", 0);
				mouse("OnMouseDown", 0);
				mouse("OnMouseUp", 0);
				float top = panel.TranslateY;
				// A delta of -120 is one wheel notch down; TranslateY must then differ from its
				// value before the wheel turned.
				mouse("OnMouseWheel", -120);

				Assert.NotEqual(top, panel.TranslateY);
			}
		}
	}
}
