using System.Drawing.Printing;
using System.IO;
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
	}
}
