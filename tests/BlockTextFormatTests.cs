using System.Drawing;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks;
using Xunit;

namespace Cymeto.Tests
{
	public class BlockTextFormatTests
	{
		/// <summary>
		/// Under Mono, StringFormat.GenericTypographic is one shared native format that text boxes draw with too
		/// (the filter's value box sat above its row): painting the appearance picker's centred "abc" must leave it alone.
		/// </summary>
		[Fact]
		public void AppearancePickerLeavesTheSharedTypographicFormatAlone()
		{
			KnowledgeBlockAppearancePicker picker = new KnowledgeBlockAppearancePicker();
			new Panel().Controls.Add(picker);
			using (Bitmap bitmap = new Bitmap(picker.Width, picker.Height))
				picker.DrawToBitmap(bitmap, picker.ClientRectangle);
			Assert.Equal(StringAlignment.Near, StringFormat.GenericTypographic.Alignment);
			Assert.Equal(StringAlignment.Near, StringFormat.GenericTypographic.LineAlignment);
		}
	}
}
