using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks;
using Xunit;

// Forms share one display and Mono's one WinForms thread: no two tests at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cymeto.Tests
{
	public class ProgramStartTests
	{
		internal static KnowledgeBlocksDocument Document(MainForm form)
		{
			return (KnowledgeBlocksDocument)typeof(MainForm).GetField("doc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Runs the form as Program.Main does and closes it as a user would, once it is shown.
		/// </summary>
		internal static void RunAndClose(MainForm form)
		{
			Exception error = null;
			ThreadExceptionEventHandler onError = (s, e) => error = e.Exception;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
			timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
			form.Shown += (s, e) => timer.Start();
			Application.ThreadException += onError;
			Application.Run(form);
			Application.ThreadException -= onError;
			Assert.Null(error);
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void MainFormStartsShowsAndCloses()
		{
			RunAndClose(new MainForm());
		}

		[Fact]
		public void StartWithOneArgumentOpensThatDocument()
		{
			string file = Path.Combine(Path.GetTempPath(), "start-test.kbd");
			MainForm first = new MainForm();
			Document(first).SaveKnowledgeControlDocument(file);
			first.Dispose();

			MainForm form = new MainForm(file);
			Assert.Equal(file, form.Text);
			Assert.True(Document(form).ChangesSaved);
			RunAndClose(form);
			File.Delete(file);
		}
	}
}
