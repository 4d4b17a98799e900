/*
 * Loads thirteen custom mouse cursors once, when an instance is built, and exposes each through a
 * read-only property for the block designer to assign while moving, resizing, rotating or
 * connecting blocks. All loading happens in the constructor, so every getter just returns the
 * cursor made there, and repeated reads hand back the same object.
 */
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// Each instance loads its own set of cursors, so building one per use repeats every resource
    /// read, while sharing one instance keeps a single set.
    /// </summary>
    public class KnowledgeBlockCursors
    {
        #region Properties
        private Cursor _moveBlock;
        public Cursor MoveBlock
        {
            get
            {
                return this._moveBlock;
            }
        }

        private Cursor _moveBlockStart;
        public Cursor MoveBlockStart
        {
            get
            {
                return this._moveBlockStart;
            }
        }

        private Cursor _moveBlockCenter;
        public Cursor MoveBlockCenter
        {
            get
            {
                return this._moveBlockCenter;
            }
        }

        private Cursor _moveBlockEnd;
        public Cursor MoveBlockEnd
        {
            get
            {
                return this._moveBlockEnd;
            }
        }

        private Cursor _moveBlockText;
        public Cursor MoveBlockText
        {
            get
            {
                return this._moveBlockText;
            }
        }

        private Cursor _rotateBlockText;
        public Cursor RotateBlockText
        {
            get
            {
                return this._rotateBlockText;
            }
        }

        private Cursor _resizeBlock;
        public Cursor ResizeBlock
        {
            get
            {
                return this._resizeBlock;
            }
        }

        private Cursor _connectBlock;
        public Cursor ConnectBlock
        {
            get
            {
                return this._connectBlock;
            }
        }

        private Cursor _disconnectBlock;
        public Cursor DisconnectBlock
        {
            get
            {
                return this._disconnectBlock;
            }
        }

        /// <summary>
        /// The four ResizeBlockText cursors differ only by the axis suffix in their names and
        /// resource names (NS, EW, NESW, NWSE), so adding a direction needs a field, a property and
        /// a matching line in the constructor.
        /// </summary>
        private Cursor _resizeBlockTextNS;
        public Cursor ResizeBlockTextNS
        {
            get
            {
                return this._resizeBlockTextNS;
            }
        }

        private Cursor _resizeBlockTextEW;
        public Cursor ResizeBlockTextEW
        {
            get
            {
                return this._resizeBlockTextEW;
            }
        }

        private Cursor _resizeBlockTextNESW;
        public Cursor ResizeBlockTextNESW
        {
            get
            {
                return this._resizeBlockTextNESW;
            }
        }

        private Cursor _resizeBlockTextNWSE;
        public Cursor ResizeBlockTextNWSE
        {
            get
            {
                return this._resizeBlockTextNWSE;
            }
        }
        #endregion

        /// <summary>
        /// Cursor(Type, string) looks the name up as a manifest resource in the assembly of the
        /// given type, qualified by that type's namespace, so "moveblock.cur" must be embedded as
        /// Cymeto.KnowledgeBlocks.moveblock.cur. Because GetType() returns the runtime type, a
        /// subclass in another namespace or assembly would look somewhere else. If any one resource
        /// is missing, the constructor throws and no instance is produced.
        /// </summary>
        public KnowledgeBlockCursors()
        {
            // Loads the block cursors from the embedded resources
            this._moveBlock = new Cursor(this.GetType(), "moveblock.cur");
            this._moveBlockStart = new Cursor(this.GetType(), "moveblockstart.cur");
            this._moveBlockCenter = new Cursor(this.GetType(), "moveblockcenter.cur");
            this._moveBlockEnd = new Cursor(this.GetType(), "moveblockend.cur");
            this._moveBlockText = new Cursor(this.GetType(), "moveblocktext.cur");
            this._rotateBlockText = new Cursor(this.GetType(), "rotateblocktext.cur");
            this._resizeBlock = new Cursor(this.GetType(), "resizeblock.cur");
            this._connectBlock = new Cursor(this.GetType(), "connectblock.cur");
            this._disconnectBlock = new Cursor(this.GetType(), "disconnectblock.cur");
            this._resizeBlockTextNS = new Cursor(this.GetType(), "resizeblocktextNS.cur");
            this._resizeBlockTextEW = new Cursor(this.GetType(), "resizeblocktextEW.cur");
            this._resizeBlockTextNESW = new Cursor(this.GetType(), "resizeblocktextNESW.cur");
            this._resizeBlockTextNWSE = new Cursor(this.GetType(), "resizeblocktextNWSE.cur");
        }
    }
}
