/*
 * Holds the state of one knowledge-blocks document and ties it to the editor panels that display
 * it. That state is the knowledge and library control collections, the database library, its
 * data-access objects and two sets of print settings. Panel setters push the document's
 * collections into each panel and point the panel back to the document, while the print panel
 * setters pull page settings out of their panel. Saving packs the state into a SaveStruct and
 * writes it with BinaryFormatter. Opening reads one back through a restricting binder, lets the
 * user repair failing data sources, then replaces the collections and rewires every panel. Panels
 * and print panels must be assigned before opening, creating a new document or using ChangesSaved,
 * because those paths dereference them.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.IO;


namespace Cymeto.KnowledgeBlocks
{
    public class KnowledgeBlocksDocument
    {
        /// <summary>
        /// Single object graph written to and read from disk; every field's type must itself be
        /// serializable for the formatter to accept it. Opening casts the formatter result to this
        /// type, so a file whose root object is any other type fails with InvalidCastException.
        /// </summary>
        [Serializable]
        public class SaveStruct
        {
            public CymetoControlCollection knowledgeControls;
            public CymetoPrintDocument knowledgePageSettings;
            public CymetoControlCollection libraryControls;
            public CymetoPrintDocument libraryPageSettings;
            public DBLibrary library;
            public DALCollection dals;
        }

        /// <summary>
        /// Lets a document name only this program's own types and the framework types that a saved
        /// document holds, so that opening a file cannot make the formatter build any other object.
        /// </summary>
        private class DocumentBinder : SerializationBinder
        {
            /// <summary>
            /// Type.GetType can return null for holder types it cannot find by name, which is why
            /// the lookup below skips null entries. The holder types let the formatter rebuild
            /// type, delegate and member references recorded in the stream.
            /// </summary>
            private static readonly Type[] _frameworkTypes = new Type[] {
                typeof(System.Collections.ArrayList), typeof(Guid), typeof(DateTimeOffset),
                Type.GetType("System.UnitySerializationHolder"), Type.GetType("System.DelegateSerializationHolder"),
                Type.GetType("System.DelegateSerializationHolder+DelegateEntry"), Type.GetType("System.Reflection.MemberInfoSerializationHolder"),
                typeof(System.Drawing.Color), typeof(System.Drawing.Point), typeof(System.Drawing.PointF), typeof(System.Drawing.RectangleF),
                typeof(System.Drawing.Font), typeof(System.Drawing.FontStyle), typeof(System.Drawing.GraphicsUnit),
                typeof(System.Drawing.StringAlignment), typeof(System.Drawing.StringFormatFlags), typeof(System.Drawing.StringTrimming),
                typeof(Margins), typeof(PaperKind), typeof(PaperSize), typeof(PaperSource), typeof(PaperSourceKind),
                typeof(CheckState), typeof(Padding) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // The assembly name from the stream is ignored; the full type name is looked up
                // only in the assembly that defines this binder.
                Type type = typeof(DocumentBinder).Assembly.GetType(typeName);
                if (type == null)
                {
                    type = Array.Find(_frameworkTypes, t => t != null && t.FullName == typeName);
                }
                if (type == null)
                {
                    // The exception propagates out of Deserialize; Open's finally block still
                    // closes the stream, and no document field has been changed at that point.
                    throw new SerializationException("A document cannot hold " + typeName + ".");
                }
                return type;
            }
        }
        
        private string _version;
        
        /// <summary>
        /// Same text that NewKnowledgeControlDocument resets to.
        /// </summary>
        string _fileName = "New document";
        
        /// <summary>
        /// False until a save or open succeeds; a new document sets it back to false.
        /// </summary>
        bool _savedToDisk;
        
        private CymetoControlCollection _knowledgeControls;
        
        private CymetoPrintDocument _knowledgePageSettings;
        
        private CymetoControlCollection _libraryControls;
        
        private CymetoPrintDocument _libraryPageSettings;

        //items
        
        private DBLibrary _library;
        
        private DALCollection _dals;
        
        private KnowledgeControlPanel _knowledgePanel;
        
        private LibraryDesignerPanel _libraryPanel;
        
        private PrintPanel _knowledgePrintPanel;
        
        private PrintPanel _libraryPrintPanel;
        
        private LibraryControl _libraryControl;
        
        private DataSourcePicker _dataSourcePicker;
        
        private MessageForm _messageForm;

        public string Version
        {
            get
            {
                return _version;
            }
        }
        
        public string FileName
        {
            get
            {
                // Null or empty falls back to a fixed title, e.g. an empty _fileName returns
                // "Knowledge blocks".
                if ((this._fileName == null)
                            || (this._fileName.Length == 0))
                {
                    return "Knowledge blocks";
                }
                return this._fileName;
            }
        }
        
        public bool SavedToDisk
        {
            get
            {
                return _savedToDisk;
            }
            set
            {
                _savedToDisk = value;
            }
        }
        
        /// <summary>
        /// Any one of the five parts reporting unsaved makes the whole document unsaved; the setter
        /// pushes the same flag to all five. Both page settings come from the print panels, so
        /// those panels and the editor panels must be assigned first.
        /// </summary>
        public bool ChangesSaved
        {
            get
            {
                if (!_knowledgePageSettings.ChangesSaved
                            || !_libraryPageSettings.ChangesSaved
                            || !_knowledgePanel.ChangesSaved
                            || !_libraryPanel.ChangesSaved
                            || !_dals.ChangesSaved)
                {
                    return false;
                }
                return true;
            }
            set
            {
                _knowledgePageSettings.ChangesSaved = value;
                _libraryPageSettings.ChangesSaved = value;
                _knowledgePanel.ChangesSaved = value;
                _libraryPanel.ChangesSaved = value;
                _dals.ChangesSaved = value;
            }
        }
        
        public CymetoControlCollection KnowledgeControls
        {
            get
            {
                return _knowledgeControls;
            }
            set
            {
                _knowledgeControls = value;
            }
        }
        
        public CymetoPrintDocument KnowledgePageSettings
        {
            get
            {
                return _knowledgePageSettings;
            }
            set
            {
                _knowledgePageSettings = value;
            }
        }
        
        public CymetoControlCollection LibraryControls
        {
            get
            {
                return _libraryControls;
            }
            set
            {
                _libraryControls = value;
            }
        }
        
        public CymetoPrintDocument LibraryPageSettings
        {
            get
            {
                return _libraryPageSettings;
            }
            set
            {
                _libraryPageSettings = value;
            }
        }
        
        public DBLibrary Library
        {
            get
            {
                return _library;
            }
            set
            {
                _library = value;
            }
        }
        
        public DALCollection Dals
        {
            get
            {
                return _dals;
            }
            set
            {
                _dals = value;
            }
        }
        
        public KnowledgeControlPanel KnowledgePanel
        {
            get
            {
                return _knowledgePanel;
            }
            set
            {
                // The panel receives the collections and library held at the moment of assignment.
                // Later replacing them through the document's own setters does not reach the
                // panel, which is why Open rewires every panel at its end.
                _knowledgePanel = value;
                if (value != null)
                {
                    _knowledgePanel.CymetoControls = _knowledgeControls;
                    _knowledgePanel.Library = _library;
                    _knowledgePanel.Doc = this;
                }
            }
        }
        
        public LibraryDesignerPanel LibraryPanel
        {
            get
            {
                return _libraryPanel;
            }
            set
            {
                _libraryPanel = value;
                if (value != null)
                {
                    _libraryPanel.Library = _library;
                    _libraryPanel.CymetoControls = _libraryControls;
                    _libraryPanel.Doc = this;
                }
            }
        }
        
        public PrintPanel KnowledgePrintPanel
        {
            get
            {
                return _knowledgePrintPanel;
            }
            set
            {
                _knowledgePrintPanel = value;
                if (value != null)
                {
                    // Unlike the other panel setters, this one pulls data from the panel: the
                    // document's page settings become the panel's own print document object.
                    _knowledgePageSettings = _knowledgePrintPanel.CymetoPrintDocument;
                    _knowledgePrintPanel.Doc = this;
                }
            }
        }
        
        public PrintPanel LibraryPrintPanel
        {
            get
            {
                return _libraryPrintPanel;
            }
            set
            {
                _libraryPrintPanel = value;
                if (value != null)
                {
                    _libraryPageSettings = _libraryPrintPanel.CymetoPrintDocument;
                    _libraryPrintPanel.Doc = this;
                }
            }
        }
        
        public LibraryControl LibraryControl
        {
            get
            {
                return _libraryControl;
            }
            set
            {
                _libraryControl = value;
                if (value != null)
                {
                    _libraryControl.Library = _library;
                }
            }
        }
        
        public DataSourcePicker DataSourcePicker
        {
            get
            {
                return _dataSourcePicker;
            }
            set
            {
                _dataSourcePicker = value;
                if (value != null)
                {
                    _dataSourcePicker.Library = _library;
                    _dataSourcePicker.Dals = _dals;
                }
            }
        }
        
        public MessageForm MessageForm
        {
            get
            {
                return _messageForm;
            }
            set
            {
                _messageForm = value;
            }
        }
        
        /// <summary>
        /// Page settings are not created here; they stay null until the print panels are assigned.
        /// </summary>
        public KnowledgeBlocksDocument()
        {
            _version = Application.ProductVersion;
            _knowledgeControls = new CymetoControlCollection();
            _libraryControls = new CymetoControlCollection();
            _library = new DBLibrary();
            _dals = new DALCollection();
        }
        
        public void SaveKnowledgeControlDocument(string fileName)
        {
            // New containers are filled with the items of the live collections, so the saved graph
            // holds exactly the current controls, tables and data-access objects.
            SaveStruct saveStruct = new SaveStruct();
            saveStruct.knowledgeControls = new CymetoControlCollection();
            for (int i = 0; i < this.KnowledgeControls.Count; i++)
            {
                saveStruct.knowledgeControls.Add(this.KnowledgeControls[i]);
            }
            saveStruct.libraryControls = new CymetoControlCollection();
            for (int i = 0; i < this.LibraryControls.Count; i++)
            {
                saveStruct.libraryControls.Add(this.LibraryControls[i]);
            }
            saveStruct.library = new DBLibrary();
            for (int i = 0; i < this.Library.Tables.Count; i++)
            {
                saveStruct.library.Tables.Add(this.Library.Tables[i]);
            }
            saveStruct.dals = new DALCollection();
            for (int i = 0; i < this.Dals.Count; i++)
            {
                saveStruct.dals.Add(this.Dals[i]);
            }
            // Page settings are stored by reference, not rebuilt item by item.
            saveStruct.knowledgePageSettings = this.KnowledgePageSettings;
            saveStruct.libraryPageSettings = this.LibraryPageSettings;
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // FileMode.Create overwrites an existing file. If Serialize throws, the stream is
            // closed and the exception propagates before the name and saved flags are updated.
            Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write,
                        FileShare.None);
            try
            {
                formatter.Serialize(stream, saveStruct);
            }
            finally
            {
                stream.Close();
            }
            this._fileName = fileName;
            this._savedToDisk = true;
            this.ChangesSaved = true;
        }
        
        public void OpenKnowledgeControlDocument(string fileName)
        {
            // This instance is replaced by the deserialized one.
            SaveStruct saveStruct = new SaveStruct();
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // The binder is attached only on reading, so it limits which types a file can make the
            // formatter build.
            formatter.Binder = new DocumentBinder();
            Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read,
                        FileShare.Read);
            try
            {
                saveStruct = (SaveStruct)(formatter.Deserialize(stream));
            }
            finally
            {
                stream.Close();
            }
            
            // Data sources are tested, and repaired through dialogs where needed, before Dals is
            // assigned, so the document adopts the already-corrected objects.
            this.CheckAndCorrectDalSource(saveStruct.dals);
            this.Dals = saveStruct.dals;
            
            this.Library = saveStruct.library;
            
            this.KnowledgeControls = saveStruct.knowledgeControls;
            // Each item is cast to KnowledgeControl, so the saved collection must hold only that
            // type or the cast throws. Each control is reparented to the panel, and controls
            // stored as selected are re-added to the panel's selection.
            for (int i = 0; i < this.KnowledgeControls.Count; i++)
            {
                ((KnowledgeControl)(this.KnowledgeControls[i])).InitializeNonSerializedObjects();
                this.KnowledgeControls[i].Parent = this.KnowledgePanel;
                if (this.KnowledgeControls[i].IsSelected)
                {
                    this.KnowledgePanel.SelectedCymetoControls.Add(this.KnowledgeControls[i]);
                }
            }
            
            // Values are copied one by one into the print panel's existing document instead of
            // replacing it. _knowledgePageSettings refers to that same object since the print
            // panel setter ran, so the document and the panel stay in step.
            this.KnowledgePrintPanel.CymetoPrintDocument.PaperSize = saveStruct.knowledgePageSettings.PaperSize;
            this.KnowledgePrintPanel.CymetoPrintDocument.PaperSource = saveStruct.knowledgePageSettings.PaperSource;
            this.KnowledgePrintPanel.CymetoPrintDocument.Margins = saveStruct.knowledgePageSettings.Margins;
            this.KnowledgePrintPanel.CymetoPrintDocument.Landscape = saveStruct.knowledgePageSettings.Landscape;
            this.KnowledgePrintPanel.CymetoPrintDocument.ScalePages = saveStruct.knowledgePageSettings.ScalePages;
            this.KnowledgePrintPanel.CymetoPrintDocument.ScalePagesFactor = saveStruct.knowledgePageSettings.ScalePagesFactor;
            this.KnowledgePrintPanel.CymetoPrintDocument.FitPagesAcross = saveStruct.knowledgePageSettings.FitPagesAcross;
            this.KnowledgePrintPanel.CymetoPrintDocument.FitPagesDown = saveStruct.knowledgePageSettings.FitPagesDown;
            
            // Repaint so the panel shows the loaded controls.
            this.KnowledgePanel.Invalidate();
            
            this.LibraryControls = saveStruct.libraryControls;
            for (int i = 0; i < this.LibraryControls.Count; i++)
            {
                // Library controls are reparented and their selection restored the same way as
                // knowledge controls, but without the cast.
                this.LibraryControls[i].Parent = this.LibraryPanel;
                if (this.LibraryControls[i].IsSelected)
                {
                    this.LibraryPanel.SelectedCymetoControls.Add(this.LibraryControls[i]);
                }
            }
            
            // Same field-by-field copy as for the knowledge print settings, keeping
            // _libraryPageSettings and the library print panel on one object.
            this.LibraryPrintPanel.CymetoPrintDocument.PaperSize = saveStruct.libraryPageSettings.PaperSize;
            this.LibraryPrintPanel.CymetoPrintDocument.PaperSource = saveStruct.libraryPageSettings.PaperSource;
            this.LibraryPrintPanel.CymetoPrintDocument.Margins = saveStruct.libraryPageSettings.Margins;
            this.LibraryPrintPanel.CymetoPrintDocument.Landscape = saveStruct.libraryPageSettings.Landscape;
            this.LibraryPrintPanel.CymetoPrintDocument.ScalePages = saveStruct.libraryPageSettings.ScalePages;
            this.LibraryPrintPanel.CymetoPrintDocument.ScalePagesFactor = saveStruct.libraryPageSettings.ScalePagesFactor;
            this.LibraryPrintPanel.CymetoPrintDocument.FitPagesAcross = saveStruct.libraryPageSettings.FitPagesAcross;
            this.LibraryPrintPanel.CymetoPrintDocument.FitPagesDown = saveStruct.libraryPageSettings.FitPagesDown;
            
            this.LibraryPanel.Invalidate();
            
            // The property setters used above only stored fields. These lines hand the newly
            // loaded collections and library to every panel, which still hold the old ones
            // otherwise.
            this._knowledgePanel.CymetoControls = this._knowledgeControls;
            this._knowledgePanel.Library = this._library;
            
            this._libraryPanel.Library = this._library;
            this._libraryPanel.CymetoControls = this._libraryControls;
            
            this._libraryControl.Library = this._library;
            
            this._dataSourcePicker.Library = this._library;
            this._dataSourcePicker.Dals = this._dals;
            
            this._fileName = fileName;
            this._savedToDisk = true;
            // A freshly opened file counts as having no unsaved changes.
            this.ChangesSaved = true;
        }
        
        /// <summary>
        /// With usingCurrentLibrary true, only the knowledge side is reset and the library, its
        /// tables, data-access objects and open connections are kept. With false, connections are
        /// closed and everything is cleared. Collections are cleared in place, so panels holding
        /// references to them see the change without being rewired.
        /// </summary>
        public void NewKnowledgeControlDocument(bool usingCurrentLibrary)
        {
            if (!usingCurrentLibrary)
            {
                // Connections are closed before _dals is cleared, since after clearing the objects
                // are no longer reachable from here.
                for (int i = 0; i < this.Dals.Count; i++)
                {
                    this.Dals[i].CloseConnection();
                }
            }
            
            // The selection is cleared along with the controls so the panel keeps no selected
            // controls that are no longer in its collection.
            KnowledgePanel.SelectedCymetoControls.Clear();
            
            this._knowledgeControls.Clear();
            
            this.KnowledgePanel.Invalidate();
            
            if (!usingCurrentLibrary)
            {
                LibraryPanel.SelectedCymetoControls.Clear();
                
                this._libraryControls.Clear();
                this._library.Tables.Clear();
                this._dals.Clear();
                
                this.LibraryPanel.Invalidate();
            }
            
            // The name and saved flag go back to their constructor state.
            this._fileName = "New document";
            this._savedToDisk = false;
            // An empty document is marked as having no unsaved changes.
            this.ChangesSaved = true;
        }

        /// <summary>
        /// Tests each data-access object's connection; any exception from TestConnection counts as
        /// a failure and opens the matching source dialog bound to that object, which the user can
        /// use to correct it. The return value is true only if every failing source was confirmed
        /// with OK. Example: with three sources where the second fails and its dialog is cancelled,
        /// the loop still tests the third and the method returns false.
        /// </summary>
        public bool CheckAndCorrectDalSource(DALCollection dals)
        {
            bool allFixed = true;
            for (int i = 0; i < dals.Count; i++)
            {
                try
                {
                    dals[i].TestConnection();
                }
                catch
                {
                    // The exact runtime type is compared, so a subclass matches no branch. A
                    // failing source of an unlisted type gets no dialog and leaves allFixed
                    // unchanged.
                    if (dals[i].GetType() == typeof(DALOleDBACCESS))
                    {
                        DS_OLEDB ds = new DS_OLEDB();
                        ds.DAL = (DALOleDBACCESS)dals[i];
                        DialogResult dr = ds.ShowDialog();
                        // A form shown with ShowDialog is not disposed when it closes, so it is
                        // disposed here; the result was already read into dr.
                        ds.Dispose();
                        if (dr != DialogResult.OK)
                        {
                            allFixed = false;
                        }
                    }
                    else if (dals[i].GetType() == typeof(DALMSSqlDB))
                    {
                        DS_SQL ds = new DS_SQL();
                        ds.DAL = (DALMSSqlDB)dals[i];
                        DialogResult dr = ds.ShowDialog();
                        ds.Dispose();
                        if (dr != DialogResult.OK)
                        {
                            allFixed = false;
                        }
                    }
                    else if (dals[i].GetType() == typeof(DALOleDBEXCEL))
                    {
                        DS_OLEDBEXCEL ds = new DS_OLEDBEXCEL();
                        ds.DAL = (DALOleDBEXCEL)dals[i];
                        DialogResult dr = ds.ShowDialog();
                        ds.Dispose();
                        if (dr != DialogResult.OK)
                        {
                            allFixed = false;
                        }
                    }
                    else if (dals[i].GetType() == typeof(DALOleDBTXT))
                    {
                        DS_OLEDBTXT ds = new DS_OLEDBTXT();
                        ds.DAL = (DALOleDBTXT)dals[i];
                        DialogResult dr = ds.ShowDialog();
                        ds.Dispose();
                        if (dr != DialogResult.OK)
                        {
                            allFixed = false;
                        }
                    }
                }
            }
            return allFixed;
        }
    }
}
