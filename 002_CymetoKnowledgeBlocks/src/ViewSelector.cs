/*
 * Lets the user pick which part of a CymetoPanel will be shown, by dragging and resizing a
 * rectangle over a zoomed-out view of the panel's controls. Setting IsSettingViewRegion to true
 * saves the panel's current zoom and offset as the starting selection, then zooms the panel out so
 * the selection and all controls fit. The panel's mouse and resize events then move the selection,
 * resize it by a corner handle, or rescale it with the wheel; each change refits the panel and
 * rebuilds the handle paths. DrawSelectViewRegion paints the overlay, and the handlers only
 * invalidate the panel so that painting can happen. Setting the flag back to false writes the
 * selection's scale and origin into the panel's ScaleFactor and translation.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks {
    public class ViewSelector {
        #region Fields

        /// <summary>
        /// Bounds of all controls, padded by _borderAdd, captured when the mode starts;
        /// RefitToScreen keeps both these bounds and the selection in view.
        /// </summary>
        RectangleF _blockBounds;
        /// <summary>
        /// Area currently visible on the panel, in the same coordinates as the selection: origin at
        /// minus the panel translation, size equal to the panel size divided by ScaleFactor.
        /// MoveViewRectangleBy clamps the selection to it.
        /// </summary>
        RectangleF _outerSelectRectangle;
        /// <summary>
        /// Region that SetViewRegion will show, sized as panel size divided by
        /// _selectRectangleScale; for example, an 800x600 panel at scale 2 gives 400x300.
        /// </summary>
        RectangleF _selectRectangle;
        /// <summary>
        /// All mouse and resize handlers do nothing unless this is set; only the property setter
        /// writes it, after the mode change has run.
        /// </summary>
        bool _isSettingViewRegion;
        CymetoPanel _parent;
        /// <summary>
        /// Drag state: set on left mouse down over the selection or a handle, and cleared on any
        /// mouse up.
        /// </summary>
        bool _isMoving;
        bool _isResizing;
        enum ResizePartsEnum { none, TopLeft, TopRight, BottomLeft, BottomRight };
        /// <summary>
        /// Corner grabbed at mouse down; it decides which edges stay fixed in
        /// ResizeViewRectangle(PointF).
        /// </summary>
        ResizePartsEnum _resizePart;
        /// <summary>
        /// Zoom that will be applied to the panel; starts at 1, meaning the selection is exactly
        /// the panel's size.
        /// </summary>
        float _selectRectangleScale = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Subscribes to the parent's input and resize events at construction; the handlers stay
        /// inactive until the selection mode is switched on.
        /// </summary>
        public ViewSelector(CymetoPanel parent) {
            _parent = parent;
            parent.MouseDown += new MouseEventHandler(ParentMouseDown);
            parent.MouseMove += new MouseEventHandler(ParentMouseMove);
            parent.MouseUp += new MouseEventHandler(ParentMouseUp);
            parent.MouseWheel += new MouseEventHandler(ParentMouseWheel);
            parent.Resize += new EventHandler(ParentResize);
        }

        #endregion

        #region User interaction (Select Region)

        /// <summary>
        /// Tests the four corner handles before the rectangle's interior, so a click on a handle
        /// that overlaps the edge starts a resize, not a move. A click outside everything sets
        /// neither flag, and later mouse moves only update the cursor.
        /// </summary>
        private void ParentMouseDown(object sender, MouseEventArgs e) {
            if (_parent.IsManipulatingCymetoControl) return;
            if (_isSettingViewRegion && e.Button == MouseButtons.Left) {
                PointF mouseLocation = _parent.MouseLocation;
                if (_topLeft.IsVisible(mouseLocation)) {
                    _resizePart = ResizePartsEnum.TopLeft;
                    _isResizing = true;
                }
                else
                    if (_topRight.IsVisible(mouseLocation)) {
                        _resizePart = ResizePartsEnum.TopRight;
                        _isResizing = true;
                    }
                    else
                        if (_bottomLeft.IsVisible(mouseLocation)) {
                            _resizePart = ResizePartsEnum.BottomLeft;
                            _isResizing = true;
                        }
                        else
                            if (_bottomRight.IsVisible(mouseLocation)) {
                                _resizePart = ResizePartsEnum.BottomRight;
                                _isResizing = true;
                            }
                            else
                                if (_selectRectangle.Contains(mouseLocation)) {
                                    _isMoving = true;
                                }

                SetCursor();
            }
        }

        /// <summary>
        /// Moving uses the difference between the panel's current and previous mouse locations. For
        /// example, old (100,50) and new (104,47) move the selection by (4,-3). Resizing instead
        /// passes the absolute point, because the opposite corner stays fixed.
        /// </summary>
        private void ParentMouseMove(object sender, MouseEventArgs e) {
            if (_parent.IsManipulatingCymetoControl) return;
            if (_isSettingViewRegion) {
                PointF mouseLocation = _parent.MouseLocation;
                if (_isMoving) {
                    PointF MouseLocationOld = _parent.MouseLocationOld;
                    float deltaX = mouseLocation.X - MouseLocationOld.X;
                    float deltaY = mouseLocation.Y - MouseLocationOld.Y;

                    MoveViewRectangleBy(deltaX, deltaY);
                    _parent.Invalidate();
                }
                else
                    if (_isResizing) {
                        ResizeViewRectangle(mouseLocation);
                        _parent.Invalidate();
                    }

                SetCursor();
            }
        }

        /// <summary>
        /// While idle, gives hover feedback using the same hit order as mouse down. During a drag,
        /// the cursor stays tied to the action in progress even when the pointer leaves the handle.
        /// Top-left and bottom-right use the NW-SE arrow; the other two corners use NE-SW.
        /// </summary>
        private void SetCursor() {
            PointF mouseLocation = _parent.MouseLocation;
            if (!_isMoving && !_isResizing) {
                if (_topLeft.IsVisible(mouseLocation)) {
                    Cursor.Current = Cursors.SizeNWSE;
                }
                else
                    if (_topRight.IsVisible(mouseLocation)) {
                        Cursor.Current = Cursors.SizeNESW;
                    }
                    else
                        if (_bottomLeft.IsVisible(mouseLocation)) {
                            Cursor.Current = Cursors.SizeNESW;
                        }
                        else
                            if (_bottomRight.IsVisible(mouseLocation)) {
                                Cursor.Current = Cursors.SizeNWSE;
                            }
                            else
                                if (_selectRectangle.Contains(mouseLocation)) {
                                    Cursor.Current = Cursors.SizeAll;
                                }
                                else {
                                    Cursor.Current = Cursors.Default;
                                }
            }
            else {
                if (_isMoving) {
                    Cursor.Current = Cursors.SizeAll;
                }
                else
                    if (_isResizing) {
                        switch (_resizePart) {
                            case ResizePartsEnum.none:
                                Cursor.Current = Cursors.Default;
                                break;
                            case ResizePartsEnum.TopLeft:
                                Cursor.Current = Cursors.SizeNWSE;
                                break;
                            case ResizePartsEnum.TopRight:
                                Cursor.Current = Cursors.SizeNESW;
                                break;
                            case ResizePartsEnum.BottomLeft:
                                Cursor.Current = Cursors.SizeNESW;
                                break;
                            case ResizePartsEnum.BottomRight:
                                Cursor.Current = Cursors.SizeNWSE;
                                break;
                            default:
                                Cursor.Current = Cursors.Default;
                                break;
                        }
                    }
            }
        }

        /// <summary>
        /// Has no guards, so any button release ends a drag, even outside the selection mode.
        /// </summary>
        private void ParentMouseUp(object sender, MouseEventArgs e) {
            _isMoving = false;
            _isResizing = false;
        }

        /// <summary>
        /// Each 120 units of wheel delta is one notch. One notch forward lowers the scale by 0.1 in
        /// ResizeViewRectangle(float), which enlarges the selection: scale 1.0 becomes 0.9, and an
        /// 800-pixel-wide panel's selection grows to about 889.
        /// </summary>
        private void ParentMouseWheel(object sender, MouseEventArgs e) {
            if (_parent.IsManipulatingCymetoControl) return;
            if (_isSettingViewRegion) {
                float Delta = e.Delta / 120f;
                ResizeViewRectangle(Delta);
                _parent.Invalidate();
                SetCursor();
            }
        }

        /// <summary>
        /// Recomputes the visible area and the selection size from the new panel size while keeping
        /// both scales and the selection's position. It does not refit the panel zoom.
        /// </summary>
        private void ParentResize(object sender, EventArgs e) {
            if (_parent.IsManipulatingCymetoControl) return;
            if (_isSettingViewRegion) {
                _outerSelectRectangle.Width = _parent.Width / _parent.ScaleFactor;
                _outerSelectRectangle.Height = _parent.Height / _parent.ScaleFactor;
                _outerSelectRectangle.X = -_parent.TranslateX;
                _outerSelectRectangle.Y = -_parent.TranslateY;
                _selectRectangle.Width = _parent.Width / _selectRectangleScale;
                _selectRectangle.Height = _parent.Height / _selectRectangleScale;
                SetResizeHandles();
                _parent.Invalidate();
            }
        }

        /// <summary>
        /// The setter stores the rectangle without rebuilding the handles or changing
        /// _selectRectangleScale.
        /// </summary>
        public RectangleF SelectRectangle {
            get { return _selectRectangle; }
            set { _selectRectangle = value; }
        }
        public float SelectRectangleScale {
            get { return _selectRectangleScale; }
            set { _selectRectangleScale = value; }
        }

        #endregion

        #region User interface (Resize handles)

        Color _selectedColor = Color.FromArgb(125, Color.White);
        Color _unselectedColor = Color.Orange;
        /// <summary>
        /// Alpha, out of 255, for the orange shade drawn outside the selection.
        /// </summary>
        int _unselectedTransparancy = 50;
        Color _selectBorderColor = Color.Orange;

        /// <summary>
        /// Circles centred on the selection's corners; they are rebuilt by SetResizeHandles and
        /// used for both hit-testing and drawing.
        /// </summary>
        GraphicsPath _topLeft = new GraphicsPath();
        GraphicsPath _topRight = new GraphicsPath();
        GraphicsPath _bottomLeft = new GraphicsPath();
        GraphicsPath _bottomRight = new GraphicsPath();

        /// <summary>
        /// Given in screen pixels. Dividing by ScaleFactor keeps handles the same size on screen:
        /// at scale 0.5 a handle is 20 units across, which is drawn as 10 pixels.
        /// </summary>
        float _resizeHandleDiameter = 10;
        Color _resizeHandleColor = Color.Orange;
        Color _resizeHandleBorderColor = Color.Black;

        /// <summary>
        /// The setter runs the transition before storing the flag. Setting true again repeats the
        /// setup, and setting false always applies SetViewRegion, whatever the previous state.
        /// </summary>
        public bool IsSettingViewRegion {
            get { return _isSettingViewRegion; }
            set {
                if (value) {
                    ChangeToSetViewRegionMode();
                }
                else {
                    SetViewRegion();
                }
                _isSettingViewRegion = value;
            }
        }

        /// <summary>
        /// The path holds the visible area and the selection. Under GraphicsPath's default
        /// alternate fill mode, only the ring between them is shaded, and the selection itself gets
        /// a separate translucent white fill and an outline.
        /// </summary>
        public void DrawSelectViewRegion(Graphics g) {
            Pen pen = new Pen(_selectBorderColor);
            SolidBrush sb = new SolidBrush(Color.DarkGray);

            GraphicsPath p = new GraphicsPath();
            p.AddRectangle(_outerSelectRectangle);
            p.AddRectangle(_selectRectangle);

            SolidBrush unselectedBrush = new SolidBrush(Color.FromArgb(_unselectedTransparancy, _unselectedColor));
            g.FillPath(unselectedBrush, p);
            p.Dispose();
            SolidBrush selectedBrush = new SolidBrush(_selectedColor);
            g.FillRectangle(selectedBrush, _selectRectangle.X, _selectRectangle.Y, _selectRectangle.Width, _selectRectangle.Height);
            selectedBrush.Dispose();
            g.DrawRectangle(pen, _selectRectangle.X, _selectRectangle.Y, _selectRectangle.Width, _selectRectangle.Height);

            Pen resizeHandle = new Pen(_resizeHandleBorderColor);
            // Dividing by ScaleFactor keeps the handle outline one screen pixel wide.
            resizeHandle.Width = 1 / _parent.ScaleFactor;

            PathGradientBrush pgb = GetPathGradientBrush(_resizeHandleColor, _topLeft);
            g.FillPath(pgb, _topLeft);
            pgb.Dispose();
            pgb = GetPathGradientBrush(_resizeHandleColor, _topRight);
            g.FillPath(pgb, _topRight);
            pgb.Dispose();
            pgb = GetPathGradientBrush(_resizeHandleColor, _bottomLeft);
            g.FillPath(pgb, _bottomLeft);
            pgb.Dispose();
            pgb = GetPathGradientBrush(_resizeHandleColor, _bottomRight);
            g.FillPath(pgb, _bottomRight);
            g.DrawPath(resizeHandle, _topLeft);
            g.DrawPath(resizeHandle, _topRight);
            g.DrawPath(resizeHandle, _bottomLeft);
            g.DrawPath(resizeHandle, _bottomRight);

            // The font size is divided by the zoom so the label keeps a constant on-screen size.
            // The label shows the rounded percentage of _selectRectangleScale, so 1.5 reads
            // "150%", and it is centred in the visible area by shifting by minus the translation.
            Font font = new Font(_parent.Font.FontFamily, 20 / _parent.ScaleFactor, FontStyle.Bold);
            string text = Convert.ToString(Math.Round(_selectRectangleScale * 100)) + "%";
            SizeF size = g.MeasureString(text, font);
            PointF loc = new PointF((_parent.Width / _parent.ScaleFactor - size.Width) / 2, (_parent.Height / _parent.ScaleFactor - size.Height) / 2);
            loc.X -= _parent.TranslateX;
            loc.Y -= _parent.TranslateY;
            g.DrawString(text, font, sb, loc);

            unselectedBrush.Dispose();
            pen.Dispose();
            sb.Dispose();
            resizeHandle.Dispose();
            // Releases the last handle brush, the bottom-right one, which is still held in pgb.
            pgb.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// Pads the control bounds by 25 units on each side, then zooms the panel to fit them. With
        /// an 800x600 panel and padded bounds of 1550x1150, the fit is min(0.516, 0.522) = 0.516.
        /// </summary>
        public void ChangeToSetViewRegionMode() {
            _blockBounds = _parent.CymetoControlsBounds;
            _blockBounds.X -= _borderAdd / 2;
            _blockBounds.Y -= _borderAdd / 2;
            _blockBounds.Width += _borderAdd;
            _blockBounds.Height += _borderAdd;

            float blockWidth = _blockBounds.Width;
            float blockHeight = _blockBounds.Height;
            float parentWidth = (float)_parent.Width;
            float parentHeight = (float)_parent.Height;
            float nonDimensionalBlockWidth = parentWidth / blockWidth;
            float nonDimensionalBlockHeight = parentHeight / blockHeight;

            // The old scale and view origin must be read before ScaleFactor is overwritten below.
            // They become the starting selection, so the selection first shows exactly what the
            // user was looking at.
            float translateX = -_parent.TranslateX;
            float translateY = -_parent.TranslateY;

            _selectRectangleScale = _parent.ScaleFactor;

            _parent.ScaleFactor = Math.Min(nonDimensionalBlockWidth, nonDimensionalBlockHeight);
            // Shifts the translation only when the padded bounds start at a negative coordinate;
            // otherwise the panel keeps its translation until RefitToScreen.
            if (_blockBounds.X < 0) { _parent.TranslateX = -_blockBounds.X; }
            if (_blockBounds.Y < 0) { _parent.TranslateY = -_blockBounds.Y; }
            _outerSelectRectangle.Width = _parent.Width / _parent.ScaleFactor;
            _outerSelectRectangle.Height = _parent.Height / _parent.ScaleFactor;
            _outerSelectRectangle.X = -_parent.TranslateX;
            _outerSelectRectangle.Y = -_parent.TranslateY;
            _selectRectangle.Width = _parent.Width / _selectRectangleScale;
            _selectRectangle.Height = _parent.Height / _selectRectangleScale;
            _selectRectangle.X = translateX;
            _selectRectangle.Y = translateY;

            printSizes();

            // Refits to the union of the selection and the blocks, because the old view may lie
            // partly outside the controls' bounds.
            RefitToScreen();
            SetResizeHandles();
        }
        

        private void printSizes() {
        }
        
        /// <summary>
        /// Each circle is centred on a corner of the selection, with a diameter of
        /// _resizeHandleDiameter screen pixels.
        /// </summary>
        private void SetResizeHandles() {
            float size = _resizeHandleDiameter / _parent.ScaleFactor;
            float halfSize = size / 2;
            _topLeft.Reset();
            _topLeft.AddEllipse(_selectRectangle.X - halfSize, _selectRectangle.Y - halfSize, size, size);
            _topRight.Reset();
            _topRight.AddEllipse(_selectRectangle.Right - halfSize, _selectRectangle.Y - halfSize, size, size);
            _bottomLeft.Reset();
            _bottomLeft.AddEllipse(_selectRectangle.X - halfSize, _selectRectangle.Bottom - halfSize, size, size);
            _bottomRight.Reset();
            _bottomRight.AddEllipse(_selectRectangle.Right - halfSize, _selectRectangle.Bottom - halfSize, size, size);
        }

        /// <summary>
        /// Inverts the visible-area mapping used above: translation becomes minus the selection
        /// origin, so the selection's top-left lands at the panel's top-left, shown at the stored
        /// scale.
        /// </summary>
        public void SetViewRegion() {
            _parent.ScaleFactor = _selectRectangleScale;
            _parent.TranslateX = -_selectRectangle.X;
            _parent.TranslateY = -_selectRectangle.Y;
        }

        /// <summary>
        /// Works on the union of the selection and the padded block bounds. If the union reaches
        /// left of or above the visible area, the translation moves to its edge. Otherwise, when
        /// the selection lies left of or above the blocks, the translation moves to the selection's
        /// edge. In all other cases the translation is left unchanged.
        /// </summary>
        private void RefitToScreen() {
            float left = Math.Min(_selectRectangle.X, _blockBounds.X);
            float top = Math.Min(_selectRectangle.Y, _blockBounds.Y);
            float right = Math.Max(_selectRectangle.Right, _blockBounds.Right);
            float bottom = Math.Max(_selectRectangle.Bottom, _blockBounds.Bottom);
            if (left < -_parent.TranslateX) {
                _parent.TranslateX = (-left);
            }
            else
                if (_selectRectangle.X < _blockBounds.X) {
                    _parent.TranslateX = (-_selectRectangle.X);
                }

            if (top < -_parent.TranslateY) {
                _parent.TranslateY = (-top);
            }
            else
                if (_selectRectangle.Y < _blockBounds.Y) {
                    _parent.TranslateY = (-_selectRectangle.Y);
                }

            // Zooms so that the union's size fits inside the panel; a 2000x1000 union on an
            // 800x600 panel gives min(0.4, 0.6) = 0.4.
            float width = right - left;
            float height = bottom - top;
            float parentWidth = (float)_parent.Width;
            float parentHeight = (float)_parent.Height;
            float nonDimensionalBlockWidth = parentWidth / width;
            float nonDimensionalBlockHeight = parentHeight / height;
            _parent.ScaleFactor = Math.Min(nonDimensionalBlockWidth, nonDimensionalBlockHeight);
            // The visible area is recomputed from the new zoom and translation, so move clamping
            // uses the refitted view.
            _outerSelectRectangle.Width = _parent.Width / _parent.ScaleFactor;
            _outerSelectRectangle.Height = _parent.Height / _parent.ScaleFactor;
            _outerSelectRectangle.X = -_parent.TranslateX;
            _outerSelectRectangle.Y = -_parent.TranslateY;
        }

        /// <summary>
        /// Lowers the scale by delta/10, with a floor of 0.1, and re-centres the new size on the
        /// old centre. The floor limits an 800x600 panel's selection to 8000x6000. Changes are
        /// dropped when either side would fall below 10 units, which happens only at scales above
        /// 60 on a 600-pixel-high panel.
        /// </summary>
        public void ResizeViewRectangle(float delta) {
            float tmpScale = Math.Max(_selectRectangleScale - (delta / 10), 0.1f);
            PointF center = new PointF();
            center.X = _selectRectangle.X + _selectRectangle.Width / 2;
            center.Y = _selectRectangle.Y + _selectRectangle.Height / 2;
            float tmpWidth = _parent.Width / tmpScale;
            float tmpHeight = _parent.Height / tmpScale;

            if (tmpWidth >= 10 && tmpHeight >= 10) {
                _selectRectangleScale = tmpScale;
                _selectRectangle.Width = tmpWidth;
                _selectRectangle.Height = tmpHeight;
                _selectRectangle.X = center.X - _selectRectangle.Width / 2;
                _selectRectangle.Y = center.Y - _selectRectangle.Height / 2;
                RefitToScreen();
                printSizes();
                SetResizeHandles();
            }
        }

        /// <summary>
        /// Resizes from the grabbed corner while keeping the opposite corner fixed and the aspect
        /// ratio unchanged. The drag's width-to-height ratio picks the dominant axis, and the other
        /// side is derived from it. Example at top-left: rectangle (0,0,400,300) has aspect 1.333;
        /// dragging to (-100,-20) gives 500x320 and a ratio of 1.5625, so the width wins. The
        /// height becomes 375, Y becomes 300 - 375 = -75, and the bottom-right corner stays at
        /// (400,300).
        /// </summary>
        private void ResizeViewRectangle(PointF newMousePoint) {
            float aspect, tmpWidth, tmpHeight, tmpY;
            RectangleF tmpRect = _selectRectangle;
            switch (_resizePart) {
                case ResizePartsEnum.TopLeft:
                    aspect = _selectRectangle.Width / _selectRectangle.Height;
                    tmpWidth = _selectRectangle.Right - newMousePoint.X;
                    tmpHeight = _selectRectangle.Bottom - newMousePoint.Y;
                    if ((tmpWidth / tmpHeight) > aspect) {
                        tmpRect.X = newMousePoint.X;
                        tmpRect.Width = tmpWidth;
                        tmpY = tmpRect.Width / aspect;
                        tmpRect.Y = _selectRectangle.Bottom - tmpY;
                        tmpRect.Height = tmpY;
                    }
                    else {
                        tmpRect.Y = newMousePoint.Y;
                        tmpRect.Height = tmpHeight;
                        tmpWidth = tmpRect.Height * aspect;
                        tmpRect.X = _selectRectangle.Right - tmpWidth;
                        tmpRect.Width = tmpWidth;
                    }
                    break;
                case ResizePartsEnum.TopRight:
                    aspect = _selectRectangle.Width / _selectRectangle.Height;
                    tmpWidth = newMousePoint.X - _selectRectangle.Left;
                    tmpHeight = _selectRectangle.Bottom - newMousePoint.Y;
                    if ((tmpWidth / tmpHeight) > aspect) {
                        tmpRect.Width = tmpWidth;
                        tmpY = tmpRect.Width / aspect;
                        tmpRect.Y = _selectRectangle.Bottom - tmpY;
                        tmpRect.Height = tmpY;
                    }
                    else {
                        tmpRect.Y = newMousePoint.Y;
                        tmpRect.Height = tmpHeight;
                        tmpWidth = tmpRect.Height * aspect;
                        tmpRect.Width = tmpWidth;
                    }
                    break;
                case ResizePartsEnum.BottomLeft:
                    aspect = _selectRectangle.Width / _selectRectangle.Height;
                    tmpWidth = _selectRectangle.Right - newMousePoint.X;
                    tmpHeight = newMousePoint.Y - _selectRectangle.Top;
                    if ((tmpWidth / tmpHeight) > aspect) {
                        tmpRect.X = newMousePoint.X;
                        tmpRect.Width = tmpWidth;
                        tmpY = tmpRect.Width / aspect;
                        tmpRect.Height = tmpY;
                    }
                    else {
                        tmpRect.Height = tmpHeight;
                        tmpWidth = tmpRect.Height * aspect;
                        tmpRect.X = _selectRectangle.Right - tmpWidth;
                        tmpRect.Width = tmpWidth;
                    }
                    break;
                case ResizePartsEnum.BottomRight:
                    aspect = _selectRectangle.Width / _selectRectangle.Height;
                    tmpWidth = newMousePoint.X - _selectRectangle.X;
                    tmpHeight = newMousePoint.Y - _selectRectangle.Y;
                    if ((tmpWidth / tmpHeight) > aspect) {
                        tmpRect.Width = tmpWidth;
                        tmpY = tmpRect.Width / aspect;
                        tmpRect.Height = tmpY;
                    }
                    else {
                        tmpRect.Height = tmpHeight;
                        tmpWidth = tmpRect.Height * aspect;
                        tmpRect.Width = tmpWidth;
                    }
                    break;
                default:
                    break;
            }

            // Dragging across the opposite corner gives a negative size, which fails this check.
            // The new scale comes from the width alone, and it matches the height only while the
            // rectangle keeps the panel's aspect ratio; for example, 800 / 500 gives 1.6.
            if (tmpRect.Width >= 10 && tmpRect.Height >= 10) {
                _selectRectangle = tmpRect;
                _selectRectangleScale = Math.Max(_parent.Width / _selectRectangle.Width, 0.1f);
                RefitToScreen();
                SetResizeHandles();
            }
        }

        /// <summary>
        /// Clamps left and top first, then right and bottom. A selection larger than the visible
        /// area therefore ends aligned to the right and bottom edges, with its left or top outside.
        /// </summary>
        public void MoveViewRectangleBy(float deltaX, float deltaY) {
            _selectRectangle.X += deltaX;
            _selectRectangle.Y += deltaY;
            if (_selectRectangle.X < _outerSelectRectangle.X) { _selectRectangle.X = _outerSelectRectangle.X; }
            if (_selectRectangle.Y < _outerSelectRectangle.Y) { _selectRectangle.Y = _outerSelectRectangle.Y; }
            if (_selectRectangle.Right > _outerSelectRectangle.Right) { _selectRectangle.X = _outerSelectRectangle.Right - _selectRectangle.Width; }
            if (_selectRectangle.Bottom > _outerSelectRectangle.Bottom) { _selectRectangle.Y = _outerSelectRectangle.Bottom - _selectRectangle.Height; }
            SetResizeHandles();
        }

        /// <summary>
        /// Fills the handle with white at a point a quarter of the way into its bounds, from the
        /// top-left, fading to the given colour at the edge. The caller must dispose the brush.
        /// </summary>
        private PathGradientBrush GetPathGradientBrush(Color color, GraphicsPath path) {
            PathGradientBrush result = new PathGradientBrush(path);
            result.CenterColor = Color.White;
            result.CenterPoint = new PointF(path.GetBounds().X + path.GetBounds().Width / 4, path.GetBounds().Y + path.GetBounds().Height / 4);
            result.SurroundColors = new Color[] { color };
            return result;
        }

        /// <summary>
        /// Total padding added to each dimension of the control bounds, half of it on each side.
        /// </summary>
        int _borderAdd = 50;

        #endregion
    }
}
