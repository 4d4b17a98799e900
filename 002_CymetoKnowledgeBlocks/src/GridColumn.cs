/*
 * Describes one display column of a Grid. It adds its drawn width, a cell StringFormat, validity
 * and truncation flags, and a back-reference to the owning Grid to the aggregate item it derives
 * from. Grid sums and adjusts Width for layout and resizing. Paint uses ResultValid to choose
 * between real cell text and a placeholder. Cell reads ParentGrid through its column to pick a
 * format mode.
 */
using System;
using System.Drawing;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class GridColumn : DBAggregateItem
    {
        /// <summary>
        /// Width starts at 50. Interactive resizing never sets it below 0, and a width of 0 hides
        /// the column from drawing.
        /// </summary>
        private float _width = 50;
        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        /// <summary>
        /// The horizontal alignment has no initialiser, so it takes the enum's default, Near, which
        /// puts cell text at the left.
        /// </summary>
        private StringAlignment _columnCellFormatAlignment;
        private StringAlignment _columnCellFormatLineAlignment = StringAlignment.Center;
        private StringTrimming _columnCellFormatTrimming = StringTrimming.EllipsisCharacter;
        private StringFormatFlags _columnCellFormatFormatFlags = StringFormatFlags.NoWrap;

        /// <summary>
        /// Each read builds a fresh StringFormat, so changing a returned object never affects the
        /// column or other callers.
        /// </summary>
        public StringFormat ColumnCellFormat
        {
            get
            {
                StringFormat f = new StringFormat();
                f.Alignment = _columnCellFormatAlignment;
                f.LineAlignment = _columnCellFormatLineAlignment;
                f.Trimming = _columnCellFormatTrimming;
                f.FormatFlags = _columnCellFormatFormatFlags;


                return f;
            }
        }

        private System.DateTime _lastUpdate;
        public System.DateTime LastUpdate
        {
            get
            {
                return _lastUpdate;
            }
            set
            {
                _lastUpdate = value;
            }
        }

        /// <summary>
        /// False by default and reset by Grid.InvalidateFromColumns. While false, Paint shows
        /// "&lt;&lt;tag&gt;&gt;" instead of the cell text.
        /// </summary>
        private bool _resultValid;
        public bool ResultValid
        {
            get
            {
                return _resultValid;
            }
            set
            {
                _resultValid = value;
            }
        }

        private Grid _parentGrid;
        public Grid ParentGrid
        {
            get
            {
                return _parentGrid;
            }
        }

        private bool _gridColumnCaptionTruncated;
        public bool GridColumnCaptionTruncated
        {
            get
            {
                return _gridColumnCaptionTruncated;
            }
            set
            {
                _gridColumnCaptionTruncated = value;
            }
        }

        /// <summary>
        /// The parent grid is fixed at construction, and new columns start with the Group aggregate
        /// function.
        /// </summary>
        public GridColumn(Grid parentGrid)
        {
            _parentGrid = parentGrid;
            AggregateFunction = AggregationTypeEnum.Group;
        }
    }
}
