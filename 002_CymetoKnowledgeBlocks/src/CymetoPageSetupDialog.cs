/*
 * Page setup dialog for PrintPanel. PopulateControls fills it from CymetoPrintDocument: paper size
 * and source (listed from the Document's printer), orientation, margins, and scaling, either
 * "adjust to N%" (ScalePages with ScalePagesFactor) or "fit to N pages across by M down"
 * (FitPagesAcross / FitPagesDown, where 0 leaves that direction free). OK writes the values back
 * to CymetoPrintDocument and the Document's DefaultPageSettings; Cancel leaves both as they were.
 */
using System;
using System.Collections;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class CymetoPageSetupDialog : Form
    {
        private CymetoPrintDocument _cymetoPrintDocument;
        private PrintDocument _document;

        public CymetoPrintDocument CymetoPrintDocument
        {
            get { return _cymetoPrintDocument; }
            set { _cymetoPrintDocument = value; }
        }

        public PrintDocument Document
        {
            get { return _document; }
            set { _document = value; }
        }

        public CymetoPageSetupDialog()
        {
            InitializeComponent();
        }

        public void PopulateControls()
        {
            PopulateList(cbPaperSize, _document.PrinterSettings.PaperSizes, _cymetoPrintDocument.PaperSize);
            PopulateList(cbPaperSource, _document.PrinterSettings.PaperSources, _cymetoPrintDocument.PaperSource);
            rbLandscape.Checked = _cymetoPrintDocument.Landscape;
            rbPortrait.Checked = !_cymetoPrintDocument.Landscape;
            // Margins are kept in hundredths of an inch and shown in inches.
            nLeft.Value = _cymetoPrintDocument.Margins.Left / 100m;
            nRight.Value = _cymetoPrintDocument.Margins.Right / 100m;
            nTop.Value = _cymetoPrintDocument.Margins.Top / 100m;
            nBottom.Value = _cymetoPrintDocument.Margins.Bottom / 100m;
            rbAdjust.Checked = _cymetoPrintDocument.ScalePages;
            rbFit.Checked = !_cymetoPrintDocument.ScalePages;
            // A factor that fitting computed for a large drawing may fall below 1%.
            nScale.Value = Math.Max(nScale.Minimum, Math.Round((decimal)_cymetoPrintDocument.ScalePagesFactor * 100));
            nFitAcross.Value = _cymetoPrintDocument.FitPagesAcross;
            nFitDown.Value = _cymetoPrintDocument.FitPagesDown;
        }

        /// <summary>
        /// Lists the printer's items, with the current one in place of the item of the same name
        /// (or added when the printer has none), so leaving it selected keeps it unchanged.
        /// </summary>
        private static void PopulateList(ComboBox list, IEnumerable items, object current)
        {
            list.Items.Clear();
            foreach (object item in items)
            {
                list.Items.Add(list.GetItemText(item) == list.GetItemText(current) ? current : item);
            }
            if (!list.Items.Contains(current))
            {
                list.Items.Add(current);
            }
            list.SelectedItem = current;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            _cymetoPrintDocument.PaperSize = (PaperSize)cbPaperSize.SelectedItem;
            _cymetoPrintDocument.PaperSource = (PaperSource)cbPaperSource.SelectedItem;
            _cymetoPrintDocument.Landscape = rbLandscape.Checked;
            _cymetoPrintDocument.Margins = new Margins((int)(nLeft.Value * 100), (int)(nRight.Value * 100),
                                                       (int)(nTop.Value * 100), (int)(nBottom.Value * 100));
            _cymetoPrintDocument.ScalePages = rbAdjust.Checked;
            if (rbAdjust.Checked)
            {
                _cymetoPrintDocument.ScalePagesFactor = (float)nScale.Value / 100;
            }
            _cymetoPrintDocument.FitPagesAcross = (int)nFitAcross.Value;
            _cymetoPrintDocument.FitPagesDown = (int)nFitDown.Value;

            _document.DefaultPageSettings.PaperSize = _cymetoPrintDocument.PaperSize;
            _document.DefaultPageSettings.PaperSource = _cymetoPrintDocument.PaperSource;
            _document.DefaultPageSettings.Landscape = _cymetoPrintDocument.Landscape;
            _document.DefaultPageSettings.Margins = _cymetoPrintDocument.Margins;
        }
    }
}
