using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using Cymeto.KnowledgeBlocks;
using Xunit;

namespace Cymeto.Tests
{
	public class PrintPanelTests
	{
		/// <summary>
		/// Print and preview share one document, and Mono's preview dialog leaves its preview
		/// controller on it: Print must still reach the printer (here a file).
		/// </summary>
		[Fact]
		public void PrintReachesThePrinterAfterThePreview()
		{
			PrintPanel panel = new LibraryDesignerPanel().PrintPanel;
			panel.PrintDocument.PrintController = new PreviewPrintController();
			string file = Path.Combine(Path.GetTempPath(), "cymeto-print-test.ps");
			File.Delete(file);
			panel.PrintDocument.PrinterSettings.PrintToFile = true;
			panel.PrintDocument.PrinterSettings.PrintFileName = file;
			panel.Print();
			Assert.True(File.Exists(file));
			File.Delete(file);
		}

		/// <summary>A drawing that starts right of and below the origin still gets its last page.</summary>
		[Fact]
		public void PrintCoversADrawingAwayFromTheOrigin()
		{
			LibraryDesignerPanel designer = new LibraryDesignerPanel();
			typeof(CymetoPanel).GetField("_cymetoControlsRealBounds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(designer, new RectangleF(3000, 3000, 1000, 10));
			PrintPanel panel = designer.PrintPanel;
			int pages = 0;
			panel.PrintDocument.PrintPage += (s, e) => pages++;
			panel.PrintDocument.PrintController = new PreviewPrintController();
			panel.PrintDocument.Print();
			Assert.Equal(2, pages);
		}
	}
}
