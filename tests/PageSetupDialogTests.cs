/*
 * Checks the print panel's page setup dialog and the filter picker's date pop-up. PageSetup starts
 * a timer before the modal ShowPageSetupDialog call, so the tick runs inside the dialog's message
 * loop, sets its controls and clicks a button. The settings kept from OK are then checked on a
 * previewed print. The second test gives the picker a calculated-date filter and checks that the
 * pop-up both shows the filter's values and writes changes back to it.
 */
using System;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks;
using Xunit;

namespace Cymeto.Tests
{
	public class PageSetupDialogTests
	{
		/// <summary>
		/// Opens PrintPanel's page setup as the program does; once it runs, chooses the
		/// orientation and the "adjust to" percentage and clicks the given button.
		/// </summary>
		static DialogResult PageSetup(PrintPanel panel, bool landscape, int percent, string button)
		{
			Form dialog = panel.CymetoPageSetupDialog;
			// A WinForms timer ticks on the UI thread, so its handler runs only once the modal
			// dialog's loop is pumping messages.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				// Stopped first, so the dialog is driven exactly once.
				timer.Stop();
				((RadioButton)dialog.Controls.Find(landscape ? "rbLandscape" : "rbPortrait", true)[0]).Checked = true;
				((RadioButton)dialog.Controls.Find("rbAdjust", true)[0]).Checked = true;
				((NumericUpDown)dialog.Controls.Find("nScale", true)[0]).Value = percent;
				((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
			};
			timer.Start();
			// Blocks until the button clicked by the tick closes the dialog, then returns which
			// button it was.
			return panel.ShowPageSetupDialog();
		}

		[Fact]
		public void PageSetupOkReachesThePrintedPageAndCancelLeavesIt()
		{
			PrintPanel panel = new KnowledgeControlPanel().PrintPanel;
			Assert.Equal(DialogResult.OK, PageSetup(panel, true, 50, "bOK"));
			// Cancel with portrait and 200% must leave OK's landscape and 50% in place.
			Assert.Equal(DialogResult.Cancel, PageSetup(panel, false, 200, "bCancel"));

			bool landscape = false;
			float scale = 0;
			// Pages are rendered through a preview controller, so no printer is needed.
			panel.PrintDocument.PrintController = new PreviewPrintController();
			// Elements[0] of the page's transform is its horizontal scale, so 50% is expected to
			// read 0.5.
			panel.PrintDocument.PrintPage += (s, e) => { landscape = e.PageSettings.Landscape; scale = e.Graphics.Transform.Elements[0]; };
			panel.PrintDocument.Print();
			Assert.True(landscape);
			Assert.Equal(0.5f, scale);
		}

		[Fact]
		public void DatePopUpShowsTheFilterAndItsChoicesReachTheFilter()
		{
			DBColumn column = (DBColumn)Activator.CreateInstance(typeof(DBColumn), true);
			column.ColumnType = ValueTypeEnum.Date;
			column.Table = new DBTable();
			DBFilter filter = new DBFilter { Column = column, CalculatedDate = true, VariableType = VariableTypeEnum.FirstDayOfQuarter, PlusMinusDay = 3 };
			FilterPicker picker = new FilterPicker();
			picker.SelectedFilter = filter;
			DatePickerMenu menu = (DatePickerMenu)typeof(FilterPicker).GetField("_datePicker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker);
			Assert.Equal("First day of quarter", menu.cbVariableType.Text);
			Assert.Equal(3, menu.nDay.Value);

			// Index 2 selects FirstDayOfMonth, as the next assert checks; a week offset of -2
			// moves 14 days back on top of the day offset of 3.
			menu.cbVariableType.SelectedIndex = 2;
			menu.nWeek.Value = -2;
			DateTime firstOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			Assert.Equal(VariableTypeEnum.FirstDayOfMonth, filter.VariableType);
			// For example, starting from the first of the month, 3 days forward and 14 back lands
			// 11 days before it.
			Assert.Equal(firstOfMonth.AddDays(3 - 14), filter.CalculateVariableDate());
			Assert.Equal((object)firstOfMonth.AddDays(3 - 14), filter.CompareValue);
		}
	}
}
