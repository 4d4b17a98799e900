/*
 * Prints the designer's drawn controls as a grid of pages. It can also shrink them so the drawing
 * fits a chosen number of pages across and down. CymetoPrintDocument holds the page and scaling
 * settings that the page-setup dialog edits. PrintPanel copies those settings onto a single
 * PrintDocument shared by print, preview and dialog. BeginPrint picks the scale factor and resets
 * the page cursor to the top-left of the drawing. Each PrintPage call then paints the slice under
 * that cursor and moves it right, then down, until the drawing's extent is covered.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class PrintPanel
    {
        /// <summary>
        /// The panel whose CymetoControls are painted and whose CymetoControlsRealBounds set both
        /// the scale and the page grid.
        /// </summary>
        private CymetoPanel _parent;
        [NonSerialized]
        private CymetoPageSetupDialog _cymetoPageSetupDialog;
        /// <summary>
        /// Holds the user's page and scaling choices; unlike the dialogs and the PrintDocument it
        /// is not marked NonSerialized.
        /// </summary>
        private CymetoPrintDocument _cymetoPrintDocument;
        private KnowledgeBlocksDocument _doc;
        [NonSerialized]
        public PrintPreviewDialog printPreviewDialog;
        [NonSerialized]
        public PrintDialog printDialog;
        [NonSerialized]
        private PrintDocument _printDocument;
        /// <summary>
        /// Top-left corner, in drawing coordinates, of the slice the next PrintPage call prints;
        /// advanced by each page and reset in BeginPrint.
        /// </summary>
        private int printStartX;
        private int printStartY;

        public CymetoPrintDocument CymetoPrintDocument
        {
            get { return _cymetoPrintDocument; }
            set { _cymetoPrintDocument = value; }
        }

        public CymetoPageSetupDialog CymetoPageSetupDialog
        {
            get { return _cymetoPageSetupDialog; }
            set { _cymetoPageSetupDialog = value; }
        }

        public KnowledgeBlocksDocument Doc
        {
            get { return _doc; }
            set { _doc = value; }
        }

        public PrintDocument PrintDocument
        {
            get { return _printDocument; }
            set { _printDocument = value; }
        }

        /// <summary>
        /// Seeds CymetoPrintDocument from the printer's default page settings, then sets
        /// ChangesSaved back to true because each setter above clears it. The preview, print and
        /// page-setup dialogs all point at the same PrintDocument, so each job runs through the
        /// same two handlers.
        /// </summary>
        public PrintPanel(CymetoPanel parent)
        {
            _parent = parent;
            _printDocument = new PrintDocument();
            // With OriginAtMargins the page graphics start at the top-left margin corner, so
            // translating by the negative print start puts the current slice right inside the
            // margins.
            _printDocument.OriginAtMargins = true;

            _cymetoPrintDocument = new CymetoPrintDocument();
            _cymetoPrintDocument.PaperSize = _printDocument.DefaultPageSettings.PaperSize;
            _cymetoPrintDocument.PaperSource = _printDocument.DefaultPageSettings.PaperSource;
            _cymetoPrintDocument.Margins = _printDocument.DefaultPageSettings.Margins;
            _cymetoPrintDocument.Landscape = _printDocument.DefaultPageSettings.Landscape;
            _cymetoPrintDocument.ChangesSaved = true;

            _cymetoPageSetupDialog = new CymetoPageSetupDialog();
            _cymetoPageSetupDialog.CymetoPrintDocument = _cymetoPrintDocument;
            _cymetoPageSetupDialog.Document = _printDocument;

            printPreviewDialog = new PrintPreviewDialog();
            printPreviewDialog.UseAntiAlias = true;
            printPreviewDialog.Document = PrintDocument;

            printDialog = new PrintDialog();
            printDialog.Document = PrintDocument;

            PrintDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
            PrintDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
        }

        public DialogResult ShowPageSetupDialog()
        {
            // Fills the dialog's controls from the current settings before it opens.
            _cymetoPageSetupDialog.PopulateControls();
            DialogResult result = _cymetoPageSetupDialog.ShowDialog();
            return result;
        }

        public void Print()
        {
            // Mono's preview dialog keeps its preview controller on the shared document.
            PrintDocument.PrintController = new StandardPrintController();
            PrintDocument.Print();
        }

        /// <summary>
        /// Runs once per job, before the first page, for both print and preview. It applies the
        /// stored settings now, so edits made since the last job take effect.
        /// </summary>
        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            PrintDocument.DefaultPageSettings.PaperSize = _cymetoPrintDocument.PaperSize;
            PrintDocument.DefaultPageSettings.PaperSource = _cymetoPrintDocument.PaperSource;
            PrintDocument.DefaultPageSettings.Landscape = _cymetoPrintDocument.Landscape;
            PrintDocument.DefaultPageSettings.Margins = _cymetoPrintDocument.Margins;

            // When ScalePages is true, the stored ScalePagesFactor is used as it stands. Otherwise
            // a fit factor is computed from how many printable areas across and down the drawing
            // must fit into.
            if (!_cymetoPrintDocument.ScalePages)
            {
                // Both counts set: the smaller factor wins so both directions fit. Example:
                // 850-wide paper with 100 margins gives 650, times 2 pages is 1300; a 2600-wide
                // drawing gives 0.5. If the height factor is 0.75, the result is 0.5.
                if (_cymetoPrintDocument.FitPagesAcross > 0 && _cymetoPrintDocument.FitPagesDown > 0)
                {
                    float widthPerPage = (PrintDocument.DefaultPageSettings.Bounds.Width - PrintDocument.DefaultPageSettings.Margins.Left - PrintDocument.DefaultPageSettings.Margins.Right) * _cymetoPrintDocument.FitPagesAcross;
                    float heightPerPage = (PrintDocument.DefaultPageSettings.Bounds.Height - PrintDocument.DefaultPageSettings.Margins.Top - PrintDocument.DefaultPageSettings.Margins.Bottom) * _cymetoPrintDocument.FitPagesDown;
                    float widthScaleFactor = widthPerPage / _parent.CymetoControlsRealBounds.Width;
                    float heightScaleFactor = heightPerPage / _parent.CymetoControlsRealBounds.Height;
                    _cymetoPrintDocument.ScalePagesFactor = Math.Min(widthScaleFactor, heightScaleFactor);
                }
                else if (_cymetoPrintDocument.FitPagesAcross > 0 && _cymetoPrintDocument.FitPagesDown == 0)
                {
                    float widthPerPage = (PrintDocument.DefaultPageSettings.Bounds.Width - PrintDocument.DefaultPageSettings.Margins.Left - PrintDocument.DefaultPageSettings.Margins.Right) * _cymetoPrintDocument.FitPagesAcross;
                    float widthScaleFactor = widthPerPage / _parent.CymetoControlsRealBounds.Width;
                    _cymetoPrintDocument.ScalePagesFactor = widthScaleFactor;
                }
                else if (_cymetoPrintDocument.FitPagesAcross == 0 && _cymetoPrintDocument.FitPagesDown > 0)
                {
                    float heightPerPage = (PrintDocument.DefaultPageSettings.Bounds.Height - PrintDocument.DefaultPageSettings.Margins.Top - PrintDocument.DefaultPageSettings.Margins.Bottom) * _cymetoPrintDocument.FitPagesDown;
                    float heightScaleFactor = heightPerPage / _parent.CymetoControlsRealBounds.Height;
                    _cymetoPrintDocument.ScalePagesFactor = heightScaleFactor;
                }
                // Capped at 1, so fitting only ever shrinks the drawing and never enlarges it.
                if (_cymetoPrintDocument.ScalePagesFactor > 1)
                {
                    _cymetoPrintDocument.ScalePagesFactor = 1;
                }
            }

            // Starting at the drawing's real top-left means empty space to the left of or above
            // the controls is not printed.
            printStartX = (int)_parent.CymetoControlsRealBounds.X;
            printStartY = (int)_parent.CymetoControlsRealBounds.Y;
        }

        /// <summary>
        /// Prints one page-sized slice of the drawing. The slice measures MarginBounds divided by
        /// the scale, e.g. 650 / 0.5 = 1300 drawing units wide.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle currentClipBounds = new Rectangle(printStartX,
                                                        printStartY,
                                                        (int)(e.MarginBounds.Width / _cymetoPrintDocument.ScalePagesFactor),
                                                        (int)(e.MarginBounds.Height / _cymetoPrintDocument.ScalePagesFactor));

            Region currentRegion = new Region(currentClipBounds);
            // With the default prepend order, points are first shifted by the negative print start
            // and then scaled. The slice's corner therefore lands at the margin origin, and the
            // clip rectangle stays in drawing units.
            e.Graphics.ScaleTransform(_cymetoPrintDocument.ScalePagesFactor,
                                      _cymetoPrintDocument.ScalePagesFactor);
            e.Graphics.TranslateTransform(-printStartX, -printStartY);
            e.Graphics.Clip = currentRegion;
            currentRegion.Dispose();
            // Every control is painted on every page; the clip keeps only the part inside the
            // current slice.
            for (int i = 0; i < _parent.CymetoControls.Count; i++)
            {
                    _parent.CymetoControls[i].Paint(e.Graphics);
            }
            // Moves across to the next column while this slice's right edge is short of the
            // CymetoControlsRealBounds right edge.
            if (printStartX + e.MarginBounds.Width / _cymetoPrintDocument.ScalePagesFactor < _parent.CymetoControlsRealBounds.X + _parent.CymetoControlsRealBounds.Width)
            {
                printStartX += (int)(e.MarginBounds.Width / _cymetoPrintDocument.ScalePagesFactor);
                e.HasMorePages = true;
                return;
            }
            else if (printStartY + e.MarginBounds.Height / _cymetoPrintDocument.ScalePagesFactor < _parent.CymetoControlsRealBounds.Y + _parent.CymetoControlsRealBounds.Height)
            {
                printStartX = (int)_parent.CymetoControlsRealBounds.X;
                printStartY += (int)(e.MarginBounds.Height / _cymetoPrintDocument.ScalePagesFactor);
                e.HasMorePages = true;
                return;
            }
            else
            {
                e.HasMorePages = false;
                return;
            }
        }
    }

    /// <summary>
    /// Page settings and fit-to-pages options for the print job. Every setter clears ChangesSaved,
    /// so any edit marks the settings unsaved until a caller sets ChangesSaved back to true.
    /// </summary>
    [Serializable]
    public class CymetoPrintDocument
    {
        /// <summary>
        /// Defaults: scaling on, factor 1, one page across and one down.
        /// </summary>
        private bool _scalePages = true;
        private float _scalePagesFactor = 1;
        private int _fitPagesAcross = 1;
        private int _fitPagesDown = 1;

        private PaperSize _paperSize;
        private PaperSource _paperSource;
        private Margins _margins;
        private bool _landscape;

        private bool _changesSaved = true;

        public PaperSize PaperSize
        {
            get
            {
                return _paperSize;
            }
            set
            {
                _paperSize = value;
                ChangesSaved = false;
            }
        }

        public PaperSource PaperSource
        {
            get
            {
                return _paperSource;
            }
            set
            {
                _paperSource = value;
                ChangesSaved = false;
            }
        }

        public Margins Margins
        {
            get
            {
                return _margins;
            }
            set
            {
                _margins = value;
                ChangesSaved = false;
            }
        }

        public bool Landscape
        {
            get
            {
                return _landscape;
            }
            set
            {
                _landscape = value;
                ChangesSaved = false;
            }
        }

        public bool ScalePages
        {
            get
            {
                return _scalePages;
            }
            set
            {
                _scalePages = value;
                ChangesSaved = false;
            }
        }

        public int FitPagesAcross
        {
            get
            {
                return _fitPagesAcross;
            }
            set
            {
                _fitPagesAcross = value;
                ChangesSaved = false;
            }
        }

        public int FitPagesDown
        {
            get
            {
                return _fitPagesDown;
            }
            set
            {
                _fitPagesDown = value;
                ChangesSaved = false;
            }
        }

        /// <summary>
        /// BeginPrint writes this during each fit calculation, and that also clears ChangesSaved.
        /// </summary>
        public float ScalePagesFactor
        {
            get
            {
                return _scalePagesFactor;
            }
            set
            {
                _scalePagesFactor = value;
                ChangesSaved = false;
            }
        }

        public bool ChangesSaved
        {
            get { return _changesSaved; }
            set { _changesSaved = value; }
        }
    }
}
