/*
 * Turns on visual styles and GDI text rendering by default, both before any form exists, then runs
 * MainForm, passing the single command-line argument when exactly one is given.
 */
using System;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks;

namespace Cymeto.KnowledgeBlocks
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // With no arguments or more than one, every argument is ignored.
            if (args.Length == 1)
            {
                Application.Run(new MainForm(args[0]));
            }
            else
            {
                Application.Run(new MainForm());
            }
        }
    }
}
