/*
 * Draws and drives a pair of paging bars along the bottom and right edges of a CymetoPanel, each
 * split into sectors that stand for one screen of the panel's content less a fixed overlap.
 * Assigning Parent hooks the panel's mouse, resize, bounds and view-region events. SetBar then
 * measures the controls' real bounds, works out sector counts, scroll range and hit regions, and
 * SetSliders places the sliders from the current translation. Clicking a sector starts a
 * timer-driven animation toward that screen, clicking a slider track or turning the wheel steps
 * the view, and dragging a slider sets it directly. Each path writes Parent.TranslateX/TranslateY
 * and keeps _currentX/_currentY equal to their negation, and DrawBars paints the result.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// Works in two coordinate spaces: control pixels (mouse event args, Width, Height,
    /// _barHalfWidth, _sliderMinSize) and view units, which are pixels divided by
    /// Parent.ScaleFactor and shifted by the negated translation; pixel sizes are divided by
    /// ScaleFactor before they are placed in the view.
    /// </summary>
    public class JumpBar
    {
        
        /// <summary>
        /// Which axis a slider drag or jump animation acts on; none means neither is active, and a
        /// timer tick that sees none just stops the timer.
        /// </summary>
        enum JumpBarOrientation
        {
            Horizontal,
            Vertical,
            none
        }

        /// <summary>
        /// Amount, in view units, by which consecutive screens overlap; one sector spans the
        /// visible extent minus this, so a jump keeps a strip of the previous screen in view.
        /// </summary>
        private float _overLapWidth=20f;
        private Color _borderColor= Color.Blue;
        private Color _backColor= Color.LightSkyBlue;
        /// <summary>
        /// Thickness in pixels of each of a bar's two strips, the sector row and the slider track
        /// beside it, so a whole bar is twice this (see BarWidth).
        /// </summary>
        private float _barHalfWidth=10;
        /// <summary>
        /// Hit areas covering both strips of the bottom and right bars, in view units; rebuilt
        /// whenever the visible screen changes.
        /// </summary>
        private Region _regionX=new Region();
        private Region _regionY=new Region();
        /// <summary>
        /// Slider shapes in view units, rebuilt by SetSliders; hit-tested to start a drag and drawn
        /// by DrawBars.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath _sliderX = new System.Drawing.Drawing2D.GraphicsPath();
        private System.Drawing.Drawing2D.GraphicsPath _sliderY = new System.Drawing.Drawing2D.GraphicsPath();
        private CymetoPanel _parent;
        /// <summary>
        /// Smallest slider length in pixels; a sector shorter than this gets a slider of this
        /// length centred on it.
        /// </summary>
        private float _sliderMinSize=50f;
        /// <summary>
        /// An animated jump normally moves one visible extent in five ticks, which at the 50 ms
        /// timer interval is 250 ms per screen.
        /// </summary>
        private int _numberJumpsPerScreen=5;
        /// <summary>
        /// Caps an animation at ten ticks; longer distances get a larger step instead of more
        /// ticks.
        /// </summary>
        private int _maxNumberJumpsPerAnim = 10;
        /// <summary>
        /// True from a press on a slider until the next release, click or wheel event; while set,
        /// mouse moves drag the view and clicks and wheel turns do not step it.
        /// </summary>
        private bool _movingSlider=false;
        /// <summary>
        /// Pixel distance from the slider's leading edge to where it was pressed, so the slider
        /// keeps its grip point while dragged.
        /// </summary>
        private float _sliderOffSetX=0;
        private float _sliderOffSetY = 0;
        /// <summary>
        /// Step sizes for a wheel event and for a click on either slider track; SetBar sets the
        /// track steps to a tenth of the scroll range and the wheel step to half the vertical one.
        /// </summary>
        private float _animDeltaWheelStepInPixel;
        private float _animDeltaXStepInPixel;
        private float _animDeltaYStepInPixel;
        /// <summary>
        /// Per-tick step and target translation of the running jump animation.
        /// </summary>
        private float _animStepInPixel;
        private float _animDestination;
        private JumpBarOrientation _animBar = JumpBarOrientation.none;
        private System.Timers.Timer _animTimer;

        /// <summary>
        /// Each assignment subscribes the bar to the new panel's events and builds the bars at
        /// once, so the panel's size, scale, controls and translation must already be readable.
        /// </summary>
        public CymetoPanel Parent
        {
            get { return _parent; }
            set
            {
                _parent = value; 
                InitParent();
            }
        }

        public JumpBar()
        {
            // A new Region is infinite, so both are emptied; otherwise every point would hit the
            // bars before SetBar builds them.
            _regionX.MakeEmpty();
            _regionY.MakeEmpty();
            // Elapsed is raised on the panel's thread once InitParent sets SynchronizingObject,
            // which lets the tick handler write the panel's translation.
            _animTimer = new System.Timers.Timer();
            _animTimer.Interval = 50;
            _animTimer.Elapsed+=new ElapsedEventHandler(animTimer_Tick);
        }

        /// <summary>
        /// True while the mouse is over either bar and the panel is not manipulating one of its
        /// controls.
        /// </summary>
        public bool JumpBarVisible
        {
            get {
                if (_regionX.IsVisible(Parent.MouseLocation) || _regionY.IsVisible(Parent.MouseLocation)) 
                {
                    if (!Parent.IsManipulatingCymetoControl) 
                    {
                        return true;
                    }
                }
                return false; 
            }
        }

        /// <summary>
        /// The panel's client area in view units: client size divided by ScaleFactor, moved by the
        /// negated translation (see GetVisibleScreen).
        /// </summary>
        private RectangleF _visibleScreen;
        /// <summary>
        /// _currentX and _currentY are the left and top of the visible screen in view units, kept
        /// equal to the negated TranslateX and TranslateY.
        /// </summary>
        private float _currentX;
        /// <summary>
        /// Number of sectors on the horizontal bar; at least one once SetBar has run, and DrawBars
        /// draws the bar only when there are more than one.
        /// </summary>
        private int _sectorCountX=0;
        /// <summary>
        /// Horizontal scroll range; every handler holds _currentX within [_minX, _maxX - visible
        /// width + overlap].
        /// </summary>
        private float _minX=0;
        private float _maxX=0;
        /// <summary>
        /// Length of one sector along its bar in view units.
        /// </summary>
        private float _sectorXWidth=100f;
        private float _sectorYHeight=100f;
        private float _currentY;
        private int _sectorCountY=0;
        private float _minY=0;
        private float _maxY=0;

        private void InitParent() 
        {
            _parent.MouseDown+=new MouseEventHandler(ParentMouseDown);
            _parent.MouseMove+= new MouseEventHandler(ParentMouseMove);
            _parent.MouseUp+=new MouseEventHandler(ParentMouseUp);
            _parent.Resize+=new EventHandler(ParentResize);
            _parent.MouseClick+=new MouseEventHandler(ParentMouseClick);
            // Double-clicks go to the same handler as clicks, so a double-click runs the jump or
            // step logic a second time.
            _parent.MouseDoubleClick+=new MouseEventHandler(ParentMouseClick);
            // Any change in the controls' bounds, the view region or the panel size rebuilds the
            // bars.
            _parent.CymetoControlsRealBoundsChanged+=new EventHandler(ParentRealBlocksBoundsChanged);
            _parent.ViewRegionChanged += new EventHandler(ParentViewRegionChanged);
            _parent.MouseWheel+= new MouseEventHandler(ParentMouseWheel);
            // Makes the timer's Elapsed run on the panel's UI thread instead of a thread-pool
            // thread.
            _animTimer.SynchronizingObject = _parent;

            SetBar();
        }

        /// <summary>
        /// Full thickness of one bar in pixels, both strips together.
        /// </summary>
        public float BarWidth 
        {
            get{return _barHalfWidth*2;}
        }

        private void ParentResize(object sender, EventArgs e)
        {
            SetBar();
        }

        private void ParentViewRegionChanged(object sender, EventArgs e)
        {
            SetBar();
        }

        private void ParentRealBlocksBoundsChanged(object sender, EventArgs e)
        {
            SetBar();
        }

        /// <summary>
        /// Starts a slider drag when the press lands on either slider and records which axis it
        /// moves; presses elsewhere leave the state for ParentMouseClick to handle.
        /// </summary>
        private void ParentMouseDown(object sender, MouseEventArgs e)
        {
            if (!Parent.IsManipulatingCymetoControl) 
            {
                SetCursor(_parent.MouseLocation);

                if (_sliderX.IsVisible(_parent.MouseLocation))
                {
                    _movingSlider = true;
                    // MouseLocation and the slider bounds are in view units, so the difference is
                    // multiplied by ScaleFactor to get pixels that match e.X in ParentMouseMove.
                    _sliderOffSetX = (_parent.MouseLocation.X - _sliderX.GetBounds().X) * _parent.ScaleFactor;
                    _animBar = JumpBarOrientation.Horizontal;   
                }
                else if (_sliderY.IsVisible(_parent.MouseLocation))
                {
                    _movingSlider = true;
                    _sliderOffSetY = (_parent.MouseLocation.Y - _sliderY.GetBounds().Y) * _parent.ScaleFactor;
                    _animBar = JumpBarOrientation.Vertical;   
                }
            }
        }

        /// <summary>
        /// While dragging, maps the slider's pixel position to a translation; otherwise repaints
        /// only when the mouse crosses the edge of a bar or slider, so hover highlights change
        /// without redrawing on every move.
        /// </summary>
        private void ParentMouseMove(object sender, MouseEventArgs e)
        {
            if (!Parent.IsManipulatingCymetoControl) 
            {
                SetCursor(_parent.MouseLocation);

                if (_movingSlider)
                {
                    if (_animBar == JumpBarOrientation.Horizontal)
                    {
                        // Ratio of the slider's leading edge to the panel width less the overlap,
                        // applied to the whole range. Example: _minX -780, _maxX 2340, width 800
                        // and an edge at 390 px give ratX 0.5 and _currentX 780.
                        var effectiveX = (e.X - _sliderOffSetX);
                        var ratX = effectiveX / (Parent.Width - _overLapWidth);
                        _currentX = _minX + ((_maxX - _minX) * ratX);
                        // Clamps so the view never starts before _minX nor ends more than the
                        // overlap past _maxX.
                        if (_currentX < _minX)
                        {
                            _currentX = _minX;
                        }
                        else if (_currentX + _visibleScreen.Width - _overLapWidth > _maxX)
                        {
                            _currentX = _maxX - _visibleScreen.Width + _overLapWidth;
                        }
                        Parent.TranslateX = -_currentX;
                    }
                    else if (_animBar == JumpBarOrientation.Vertical)
                    {
                        // Same mapping as the horizontal drag, using the panel height and the
                        // vertical range.
                        var effectiveY = e.Y - _sliderOffSetY;
                        var ratY = effectiveY / (Parent.Height - _overLapWidth);
                        _currentY = _minY + ((_maxY - _minY) * ratY);
                        if (_currentY < _minY)
                        {
                            _currentY = _minY;
                        }
                        else if (_currentY + _visibleScreen.Height - _overLapWidth > _maxY)
                        {
                            _currentY = _maxY - _visibleScreen.Height + _overLapWidth;
                        }
                        Parent.TranslateY = -_currentY;
                    }
                }
                else if (_regionX.IsVisible(_parent.MouseLocation) != _regionX.IsVisible(Parent.MouseLocationOld) || 
                    _regionY.IsVisible(_parent.MouseLocation) != _regionY.IsVisible(Parent.MouseLocationOld) ||
                    _sliderX.IsVisible(_parent.MouseLocation) != _sliderX.IsVisible(Parent.MouseLocationOld) ||
                    _sliderY.IsVisible(_parent.MouseLocation) != _sliderY.IsVisible(Parent.MouseLocationOld))
                {
                    Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// Ends a drag; if a jump animation is running, _animBar is kept so the timer goes on
        /// moving the view after the button is released.
        /// </summary>
        private void ParentMouseUp(object sender, MouseEventArgs e)
        {
            if (!Parent.IsManipulatingCymetoControl) 
            {
                if (!_animTimer.Enabled)
                    _animBar = JumpBarOrientation.none;
                _movingSlider = false;
            }
        }

        /// <summary>
        /// Handles a click on either bar: the sector row starts an animated jump to that screen,
        /// the slider track steps a tenth of the range away from the side of the slider that was
        /// clicked, and then the visible screen, regions and sliders are rebuilt from the new
        /// translation.
        /// </summary>
        private void ParentMouseClick(object sender, MouseEventArgs e)
        {
            if (!Parent.IsManipulatingCymetoControl) 
            {
                // Converts the view-unit mouse position back into client pixels: add the
                // translation to get coordinates relative to the visible screen, then multiply by
                // ScaleFactor. Example: MouseLocation (100, 580), translation (-50, 0), scale 1
                // gives (50, 580).
                var mousePosition = Parent.MouseLocation;
                mousePosition.X += Parent.TranslateX;
                mousePosition.Y += Parent.TranslateY;
                mousePosition.X *= Parent.ScaleFactor;
                mousePosition.Y *= Parent.ScaleFactor;
                // Skipped while the panel is setting its view region or a slider drag is active,
                // so releasing a dragged slider neither jumps nor steps; the drag flag is cleared
                // at the end either way.
                if (!Parent.IsSettingViewRegion && !_movingSlider) 
                {
                    if (_regionX.IsVisible(Parent.MouseLocation))
                    {
                        //pick bar
                        if (mousePosition.Y < Parent.Height - _barHalfWidth)
                        {
                            _animBar = JumpBarOrientation.Horizontal;
                            AnimateScreenJump(mousePosition);
                        }
                        else
                        {
                            //move same display sreen
                            if (Parent.MouseLocation.X < _sliderX.GetBounds().Left)
                            {
                                Parent.TranslateX += _animDeltaXStepInPixel;
                            }
                            else if (Parent.MouseLocation.X > _sliderX.GetBounds().Right)
                            {
                                Parent.TranslateX -= _animDeltaXStepInPixel;
                            }

                            // Re-derives _currentX from the stepped translation, then clamps both
                            // to the scroll range.
                            _currentX = -Parent.TranslateX;
                            if (_currentX < _minX)
                            {
                                Parent.TranslateX = -_minX;
                                _currentX = -Parent.TranslateX;
                            }
                            else if (_currentX + _visibleScreen.Width - _overLapWidth > _maxX)
                            {
                                Parent.TranslateX = -(_maxX - _visibleScreen.Width + _overLapWidth);
                                _currentX = -Parent.TranslateX;
                            }
                        }
                    }

                    if (_regionY.IsVisible(Parent.MouseLocation))
                    {
                        // On the right bar the sector column is the left strip, left of
                        // Parent.Width - _barHalfWidth in pixels; the slider track is the right
                        // strip.
                        if (mousePosition.X < Parent.Width - _barHalfWidth)
                        {
                            _animBar = JumpBarOrientation.Vertical;
                            AnimateScreenJump(mousePosition);
                        }
                        else
                        {
                            if (Parent.MouseLocation.Y < _sliderY.GetBounds().Top)
                            {
                                Parent.TranslateY += _animDeltaYStepInPixel;
                            }
                            else if (Parent.MouseLocation.Y > _sliderY.GetBounds().Bottom)
                            {
                                Parent.TranslateY -= _animDeltaYStepInPixel;
                            }
                            _currentY = -Parent.TranslateY;
                            if (_currentY < _minY)
                            {
                                Parent.TranslateY = -_minY;
                                _currentY = -Parent.TranslateY;
                            }
                            else if (_currentY + _visibleScreen.Height - _overLapWidth > _maxY)
                            {
                                Parent.TranslateY = -(_maxY - _visibleScreen.Height + _overLapWidth);
                                _currentY = -Parent.TranslateY;
                            }
                        }
                    }
                    // The translation has just changed, so the visible screen, both hit regions
                    // and the sliders are rebuilt; sector counts, range and step sizes stay as
                    // SetBar set them.
                    GetVisibleScreen();
                    var barWidth = _barHalfWidth / Parent.ScaleFactor;
                    _regionX.MakeEmpty();
                    _regionX.Union(new RectangleF(_visibleScreen.X, _visibleScreen.Bottom - barWidth * 2, _visibleScreen.Width - barWidth * 2, barWidth * 2));
                    _regionY.MakeEmpty();
                    _regionY.Union(new RectangleF(_visibleScreen.Right - barWidth * 2, _visibleScreen.Y, barWidth * 2, _visibleScreen.Height - barWidth * 2));
                    SetSliders();
                }
                _movingSlider = false;
            }
        }

        /// <summary>
        /// Scrolls vertically by a fixed wheel step per event whatever the size of e.Delta: a
        /// positive delta raises TranslateY, lowering _currentY and showing content higher up.
        /// Example: a vertical range of 3120 gives a click step of 312 and a wheel step of 156.
        /// </summary>
        private void ParentMouseWheel(object sender, MouseEventArgs e)
        {
            if (!Parent.IsManipulatingCymetoControl) 
            {
                if (!Parent.IsSettingViewRegion && !_movingSlider) 
                {
                    if (e.Delta > 0)
                    {
                        Parent.TranslateY += _animDeltaWheelStepInPixel;
                    }
                    else
                    {
                        Parent.TranslateY -= _animDeltaWheelStepInPixel;
                    }
                    _currentY = -Parent.TranslateY;
                    if (_currentY < _minY)
                    {
                        Parent.TranslateY = -_minY;
                        _currentY = -Parent.TranslateY;
                    }
                    else if (_currentY + _visibleScreen.Height - _overLapWidth > _maxY)
                    {
                        Parent.TranslateY = -(_maxY - _visibleScreen.Height + _overLapWidth);
                        _currentY = -Parent.TranslateY;
                    }
                    GetVisibleScreen();
                    var barWidth = _barHalfWidth / Parent.ScaleFactor;
                    _regionX.MakeEmpty();
                    _regionX.Union(new RectangleF(_visibleScreen.X, _visibleScreen.Bottom - barWidth * 2, _visibleScreen.Width - barWidth * 2, barWidth * 2));
                    _regionY.MakeEmpty();
                    _regionY.Union(new RectangleF(_visibleScreen.Right - barWidth * 2, _visibleScreen.Y, barWidth * 2, _visibleScreen.Height - barWidth * 2));
                    SetSliders();
                }
                _movingSlider = false;
            }
        }

        private void SetCursor(PointF mouseLocation)
        {
        }

        /// <summary>
        /// Picks the sector under the click from its pixel position along the track, sets the
        /// target translation to the start of that screen and the step size, and starts the timer;
        /// animTimer_Tick does the moving. Example: width 820 px and 4 sectors give 200 px per
        /// sector; a click at x 450 picks sector 2, and with _minX -780 and a 780-unit screen step
        /// the target TranslateX is -(-780 + 2*780) = -780.
        /// </summary>
        private void AnimateScreenJump(PointF newMouseLocation)
        {
            if (_animBar == JumpBarOrientation.Horizontal)
            {
                var ftttt = Parent.Width - _barHalfWidth * 2;
                var fttt = ftttt / _sectorCountX;
                var jumpedSector = (int)(newMouseLocation.X / fttt);
                _animDestination = -(_minX + (jumpedSector * (_visibleScreen.Width - _overLapWidth)));
                // Aims for five ticks per screen; if that needs more than _maxNumberJumpsPerAnim
                // ticks, the step grows so the move ends in ten. Example: distance 3000 with
                // visible width 800 gives 160 per tick, 18.75 ticks, so the step becomes 300.
                _animStepInPixel = _visibleScreen.Width / _numberJumpsPerScreen;
                var dist = Math.Abs(_animDestination - Parent.TranslateX);
                var iterations = dist / _animStepInPixel;
                if (iterations > _maxNumberJumpsPerAnim)
                {
                    _animStepInPixel = Math.Abs(_animDestination - Parent.TranslateX) / _maxNumberJumpsPerAnim;
                }
                _animTimer.Enabled = true;
                _animTimer.Start();
            }

            if (_animBar == JumpBarOrientation.Vertical)
            {
                var ftttt = Parent.Height - _barHalfWidth * 2;
                var fttt = ftttt / _sectorCountY;
                var jumpedSector = (int)(newMouseLocation.Y / fttt);
                _animDestination = -(_minY + (jumpedSector * (_visibleScreen.Height - _overLapWidth)));
                _animStepInPixel = _visibleScreen.Height / _numberJumpsPerScreen;
                var dist = Math.Abs(_animDestination - Parent.TranslateY);
                var iterations = dist / _animStepInPixel;
                if (iterations > _maxNumberJumpsPerAnim)
                {
                    _animStepInPixel = Math.Abs(_animDestination - Parent.TranslateY) / _maxNumberJumpsPerAnim;
                }
                _animTimer.Enabled = true;
                _animTimer.Start();
            }
        }

        /// <summary>
        /// Moves the translation one step toward _animDestination per tick; within one step it
        /// snaps to the destination, stops the timer and clears _animBar, and _currentX/_currentY
        /// follow the translation after each tick.
        /// </summary>
        private void animTimer_Tick(object sender, ElapsedEventArgs e)
        {
            if (_animBar == JumpBarOrientation.Horizontal)
            {
                // Destination lies below the current translation, so step down without passing it.
                if (_animDestination < Parent.TranslateX)
                {
                    if (_animDestination < Parent.TranslateX - _animStepInPixel)
                    {
                        Parent.TranslateX = Parent.TranslateX - _animStepInPixel;
                    }
                    else
                    {
                        Parent.TranslateX = _animDestination;
                        _animTimer.Enabled = false;
                        _animTimer.Stop();
                        _animBar = JumpBarOrientation.none;
                    }
                    _currentX = -Parent.TranslateX;
                }
                else
                {
                    if (_animDestination > Parent.TranslateX + _animStepInPixel)
                    {
                        Parent.TranslateX = Parent.TranslateX + _animStepInPixel;
                    }
                    else
                    {
                        Parent.TranslateX = _animDestination;
                        _animTimer.Enabled = false;
                        _animTimer.Stop();
                        _animBar = JumpBarOrientation.none;
                    }

                    _currentX = -Parent.TranslateX;
                }
            }
            else if (_animBar == JumpBarOrientation.Vertical)
            {
                // Same stepping as the horizontal case, applied to TranslateY.
                if (_animDestination < Parent.TranslateY)
                {
                    if (_animDestination < Parent.TranslateY - _animStepInPixel)
                    {
                        Parent.TranslateY = Parent.TranslateY - _animStepInPixel;
                    }
                    else
                    {
                        Parent.TranslateY = _animDestination;
                        _animTimer.Enabled = false;
                        _animTimer.Stop();
                        _animBar = JumpBarOrientation.none;
                    }
                    _currentY = -Parent.TranslateY;
                }
                else
                {
                    if (_animDestination > Parent.TranslateY + _animStepInPixel)
                    {
                        Parent.TranslateY = Parent.TranslateY + _animStepInPixel;
                    }
                    else
                    {
                        Parent.TranslateY = _animDestination;
                        _animTimer.Enabled = false;
                        _animTimer.Stop();
                        _animBar = JumpBarOrientation.none;
                    }

                    _currentY = -Parent.TranslateY;
                }
            }
            else
            {
                _animTimer.Enabled = false;
                _animTimer.Stop();
            }
        }

        
        /// <summary>
        /// Recomputes both bars from the controls' real bounds and the visible screen: how many
        /// screens lie before and after the view origin, the scroll range, step sizes, hit regions
        /// and sector sizes, then places the sliders and repaints.
        /// </summary>
        private void SetBar()
        {
            var extent = Parent.CymetoControlsRealBounds;

            GetVisibleScreen();
            var barWidth = _barHalfWidth / Parent.ScaleFactor;

            _currentX = -Parent.TranslateX;
            int count1 = 0;
            int count2 = 0;
            // With no controls both counts stay zero, giving one sector, _minX 0 and _maxX one
            // screen step, so DrawBars skips the bar.
            if (Parent.CymetoControls.Count > 0)
            {
                // count1 counts screens needed to reach the controls' right edge, count2 screens
                // from the visible width back to their left edge; Math.Round rounds halves to
                // even. Example: width 800, step 780, bounds from X -500 to Right 2000 give count1
                // round(2.56) = 3, count2 round(1.67) = 2, so 6 sectors, _minX -1560 and _maxX
                // 3120.
                count1 = (int)Math.Round(extent.Right / (_visibleScreen.Width - _overLapWidth));
                count2 = (int)Math.Round((_visibleScreen.Width - extent.X) / (_visibleScreen.Width - _overLapWidth));
            }
            // Negative counts, from bounds that end before zero or start far beyond the visible
            // width, become zero.
            if (count2 < 0)
            {
                count2 = 0;
            }
            if (count1 < 0)
            {
                count1 = 0;
            }
            _sectorCountX = count2 + count1 + 1;

            _minX = -count2 * (_visibleScreen.Width - _overLapWidth);
            _maxX = (count1 + 1) * (_visibleScreen.Width - _overLapWidth);

            // A click on the track moves a tenth of the whole range.
            _animDeltaXStepInPixel = (_maxX - _minX) / 10;

            _regionX.MakeEmpty();
            _regionX.Union(new RectangleF(_visibleScreen.X, _visibleScreen.Bottom - barWidth * 2, _visibleScreen.Width - barWidth * 2, barWidth * 2));
            // Sectors share the track length less the corner square of side barWidth*2 where the
            // two bars meet.
            _sectorXWidth = (_visibleScreen.Width - barWidth * 2) / _sectorCountX;

            _currentY = -Parent.TranslateY;

            count1 = 0;
            count2 = 0;
            // The names swap on this axis: count2 counts screens down to the bottom of the bounds
            // and count1 screens up to their top.
            if (Parent.CymetoControls.Count > 0)
            {
                count2 = (int)Math.Round(extent.Bottom / (_visibleScreen.Height - _overLapWidth));
                count1 = (int)Math.Round((_visibleScreen.Height - extent.Y) / (_visibleScreen.Height - _overLapWidth));
            }
            if (count1 < 0)
            {
                count1 = 0;
            }
            if (count2 < 0)
            {
                count2 = 0;
            }
            _sectorCountY = count1 + count2 + 1;

            _minY = -count1 * (_visibleScreen.Height - _overLapWidth);
            _maxY = (count2 + 1) * (_visibleScreen.Height - _overLapWidth);

            _animDeltaYStepInPixel = (_maxY - _minY) / 10;
            // A wheel event moves half as far as a click on the vertical track.
            _animDeltaWheelStepInPixel = _animDeltaYStepInPixel / 2;

            _regionY.MakeEmpty();
            _regionY.Union(new RectangleF(_visibleScreen.Right - barWidth * 2, _visibleScreen.Y, barWidth * 2, _visibleScreen.Height - barWidth * 2));
            _sectorYHeight = (_visibleScreen.Height - barWidth * 2) / _sectorCountY;

            SetSliders();

            Parent.Invalidate();
        }

        /// <summary>
        /// Places each slider at the fractional sector index of the view, (_current - _min) /
        /// screen step, times the sector length. Example: _currentX 390, _minX -780 and step 780
        /// give offset 1.5; with 130-unit sectors the slider starts 195 units along the track.
        /// </summary>
        private void SetSliders()
        {
            var offsetX = (_currentX - _minX) / (_visibleScreen.Width - _overLapWidth);
            var offsetY = (_currentY - _minY) / (_visibleScreen.Height - _overLapWidth);
            var barWidth = _barHalfWidth / Parent.ScaleFactor;
            // Minimum slider length converted from pixels into view units.
            var sliderSize = _sliderMinSize / Parent.ScaleFactor;
            _sliderX.Reset();
            // Sectors at least as long as the minimum get a slider exactly one sector long.
            if (_sectorXWidth >= sliderSize)
            {
                var x = _visibleScreen.X + offsetX * _sectorXWidth; 
                if(x<_visibleScreen.X)
                {
                    x=_visibleScreen.X;
                }
                // Keeps the slider inside the track, stopping short of the corner square.
                if (x+ _sectorXWidth > _visibleScreen.Right - barWidth * 2)
                {
                    x = _visibleScreen.Right - _sectorXWidth - barWidth * 2;
                }

                // The slider sits in the track strip beneath the sector row.
                _sliderX.AddRectangle(new RectangleF(x, _visibleScreen.Bottom - barWidth, _sectorXWidth, barWidth));
            }
            else
            {
                // A short sector gets a minimum-length slider centred on the sector's position,
                // shifted back by half the length difference.
                var x = _visibleScreen.X + offsetX * _sectorXWidth - (sliderSize - _sectorXWidth) / 2;
                if (x < _visibleScreen.X)
                {
                    x = _visibleScreen.X;
                }
                if (x + sliderSize > _visibleScreen.Right - barWidth * 2)
                {
                    x = _visibleScreen.Right - sliderSize - barWidth * 2;
                }
                _sliderX.AddRectangle(new RectangleF(x, _visibleScreen.Bottom - barWidth, sliderSize, barWidth));
            }
            _sliderY.Reset();
            if (_sectorYHeight >= sliderSize)
            {
                var y = _visibleScreen.Y + offsetY * _sectorYHeight;
                if(y<_visibleScreen.Y)
                {
                    y=_visibleScreen.Y;
                }
                if (y+ _sectorYHeight > _visibleScreen.Bottom - barWidth * 2)
                {
                    y = _visibleScreen.Bottom - _sectorYHeight - barWidth * 2;
                }
                // The vertical slider sits in the right strip, beside the sector column.
                _sliderY.AddRectangle(new RectangleF(_visibleScreen.Right - barWidth, y, barWidth, _sectorYHeight));
            }
            else
            {
                var y = _visibleScreen.Y + offsetY * _sectorYHeight - (sliderSize - _sectorYHeight) / 2;
                if (y < _visibleScreen.Y)
                {
                    y = _visibleScreen.Y;
                }
                if (y + sliderSize > _visibleScreen.Bottom - barWidth * 2)
                {
                    y = _visibleScreen.Bottom - sliderSize - barWidth * 2;
                }
                _sliderY.AddRectangle(new RectangleF(_visibleScreen.Right - barWidth, y, barWidth, sliderSize));
            }
        }

        /// <summary>
        /// Converts the client rectangle into view units: its size is divided by ScaleFactor and it
        /// is offset by the negated translation, so it starts at (_currentX, _currentY).
        /// </summary>
        private void GetVisibleScreen()
        {
            _visibleScreen = Parent.ClientRectangle;
            _visibleScreen.Width /= Parent.ScaleFactor;
            _visibleScreen.Height /= Parent.ScaleFactor;
            _visibleScreen.Offset(-Parent.TranslateX, -Parent.TranslateY);
        }


        /// <summary>
        /// Paints each bar only when it has more than one sector. Under the mouse, with no control
        /// being manipulated, a bar uses the solid border colour and brighter fills; otherwise
        /// borders are nearly transparent and fills paler. Pen width and bar thickness are pixel
        /// values divided by ScaleFactor, like the rest of the view-unit geometry.
        /// </summary>
        internal void DrawBars(Graphics g)
        {
            var pen=new Pen(_borderColor);
            pen.Width = 1 / Parent.ScaleFactor;
            var barWidth = _barHalfWidth / Parent.ScaleFactor;
            if (_sectorCountX > 1)
            {
                if (_regionX.IsVisible(Parent.MouseLocation) && !Parent.IsManipulatingCymetoControl) 
                {
                    
                    pen.Color = _borderColor;
                    var sliderBrush = new SolidBrush(Color.FromArgb(255, _backColor));
                    var rectBrush=new SolidBrush(Color.FromArgb(100,_backColor));
                    for (int i = 0; i < _sectorCountX; i++)
                    {
                        g.DrawRectangle(pen, _visibleScreen.X + i * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                        g.FillRectangle(rectBrush, _visibleScreen.X + i * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                    }

                    // When the view sits exactly on a sector boundary (a whole offset), that
                    // sector in the row is highlighted and the slider is drawn only while hovered;
                    // between boundaries the slider is always drawn.
                    var offsetX = (_currentX - _minX) / (_visibleScreen.Width - _overLapWidth);
                    if ((int)offsetX == offsetX)
                    {
                        g.DrawRectangle(pen, _visibleScreen.X + offsetX * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                        path.AddRectangle(new RectangleF(_visibleScreen.X + offsetX * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth));
                        path.Dispose();
                        g.FillRectangle(sliderBrush, _visibleScreen.X + offsetX * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                        if (_sliderX.IsVisible(Parent.MouseLocation))
                        {
                            g.DrawPath(pen, _sliderX);
                            g.FillPath(sliderBrush, _sliderX);
                        }
                    }
                    else
                    {
                        g.DrawPath(pen, _sliderX);
                        g.FillPath(sliderBrush, _sliderX);
                    }

                    // Track strip, drawn after the slider so its translucent fill lies over it.
                    g.DrawRectangle(pen, _visibleScreen.X, _visibleScreen.Bottom - barWidth, _visibleScreen.Width - barWidth * 2, barWidth);
                    g.FillRectangle(rectBrush, _visibleScreen.X, _visibleScreen.Bottom - barWidth, _visibleScreen.Width - barWidth * 2, barWidth);
                    sliderBrush.Dispose();
                    rectBrush.Dispose();
                }
                else
                {
                    // Idle look: the sector row and track take the 50-alpha brush, the highlighted
                    // sector and slider the 100-alpha one, and borders are drawn at alpha 10.
                    var rectBrush = new SolidBrush(Color.FromArgb(100, _backColor));
                    var sliderBrush = new SolidBrush(Color.FromArgb(50, _backColor));
                    pen.Color = Color.FromArgb(10,_borderColor);
                    for (int i = 0; i < _sectorCountX; i++)
                    {
                        g.DrawRectangle(pen, _visibleScreen.X + i * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                        g.FillRectangle(sliderBrush, _visibleScreen.X + i * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                    }

                    var offsetX = (_currentX - _minX) / (_visibleScreen.Width - _overLapWidth);
                    if ((int)offsetX == offsetX)
                    {
                        g.DrawRectangle(pen, _visibleScreen.X + offsetX * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                        path.AddRectangle(new RectangleF(_visibleScreen.X + offsetX * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth));
                        path.Dispose();
                        g.FillRectangle(rectBrush, _visibleScreen.X + offsetX * _sectorXWidth, _visibleScreen.Bottom - barWidth * 2, _sectorXWidth, barWidth);
                        if (_sliderX.IsVisible(Parent.MouseLocation))
                        {
                            g.DrawPath(pen, _sliderX);
                            g.FillPath(rectBrush, _sliderX);
                        }
                    }
                    else
                    {

                        g.DrawPath(pen, _sliderX);
                        g.FillPath(rectBrush, _sliderX);
                    }

                    g.DrawRectangle(pen, _visibleScreen.X, _visibleScreen.Bottom - barWidth, _visibleScreen.Width - barWidth * 2, barWidth);
                    g.FillRectangle(sliderBrush, _visibleScreen.X, _visibleScreen.Bottom - barWidth, _visibleScreen.Width - barWidth * 2, barWidth);

                    sliderBrush.Dispose();
                    rectBrush.Dispose();

                }
            }

            // Same scheme along the right edge, with sectors stacked top to bottom in the left
            // strip and the slider track in the right strip.
            if (_sectorCountY > 1)
            {
                System.Drawing.SolidBrush rectBrush;
                System.Drawing.SolidBrush sliderBrush;
                if (_regionY.IsVisible(Parent.MouseLocation) && !Parent.IsManipulatingCymetoControl)
                {
                    pen.Color = _borderColor;
                    sliderBrush = new SolidBrush(Color.FromArgb(255, _backColor));
                    rectBrush = new SolidBrush(Color.FromArgb(100, _backColor));
                    for (int i = 0; i < _sectorCountY; i++)
                    {
                        g.DrawRectangle(pen, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + i * _sectorYHeight, barWidth, _sectorYHeight);
                        g.FillRectangle(rectBrush, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + i * _sectorYHeight, barWidth, _sectorYHeight);
                    }

                    // Whole offsets highlight the current sector in the column; fractional ones
                    // show the slider instead.
                    var offsetY = (_currentY - _minY) / (_visibleScreen.Height - _overLapWidth);
                    if ((int)offsetY == offsetY)
                    {
                        g.DrawRectangle(pen, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + offsetY * _sectorYHeight, barWidth, _sectorYHeight);
                        g.FillRectangle(sliderBrush, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + offsetY * _sectorYHeight, barWidth, _sectorYHeight);
                        if (_sliderY.IsVisible(Parent.MouseLocation))
                        {
                            g.DrawPath(pen, _sliderY);
                            g.FillPath(sliderBrush, _sliderY);
                        }
                    }
                    else
                    {
                        g.DrawPath(pen, _sliderY);
                        g.FillPath(sliderBrush, _sliderY);
                    }
                    g.DrawRectangle(pen, _visibleScreen.Right - barWidth, _visibleScreen.Y, barWidth, _visibleScreen.Height - barWidth * 2);
                    g.FillRectangle(rectBrush, _visibleScreen.Right - barWidth, _visibleScreen.Y, barWidth, _visibleScreen.Height - barWidth * 2);
                    
                    sliderBrush.Dispose();
                    rectBrush.Dispose();
                }
                else
                {
                    rectBrush = new SolidBrush(Color.FromArgb(100, _backColor));
                    sliderBrush = new SolidBrush(Color.FromArgb(50, _backColor));
                    pen.Color =Color.FromArgb(10, _borderColor);
                    for (int i = 0; i < _sectorCountY; i++)
                    {
                        g.DrawRectangle(pen, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + i * _sectorYHeight, barWidth, _sectorYHeight);
                        g.FillRectangle(sliderBrush, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + i * _sectorYHeight, barWidth, _sectorYHeight);
                    }

                    var offsetY = (_currentY - _minY) / (_visibleScreen.Height - _overLapWidth);
                    if ((int)offsetY == offsetY)
                    {
                        g.DrawRectangle(pen, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + offsetY * _sectorYHeight, barWidth, _sectorYHeight);
                        g.FillRectangle(rectBrush, _visibleScreen.Right - barWidth * 2, _visibleScreen.Y + offsetY * _sectorYHeight, barWidth, _sectorYHeight);
                        if (_sliderY.IsVisible(Parent.MouseLocation))
                        {
                            g.DrawPath(pen, _sliderY);
                            g.FillPath(rectBrush, _sliderY);
                        }
                    }
                    else
                    {
                        g.DrawPath(pen, _sliderY);
                        g.FillPath(rectBrush, _sliderY);
                    }   
                    g.DrawRectangle(pen, _visibleScreen.Right - barWidth, _visibleScreen.Y, barWidth, _visibleScreen.Height - barWidth * 2);
                    g.FillRectangle(sliderBrush, _visibleScreen.Right - barWidth, _visibleScreen.Y, barWidth, _visibleScreen.Height - barWidth * 2);
                
                    rectBrush.Dispose();
                    sliderBrush.Dispose();
                }
            }
            pen.Dispose();
        }


    }
}
