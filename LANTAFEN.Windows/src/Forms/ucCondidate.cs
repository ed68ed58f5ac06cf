/*
 * Shows an on-screen candidate bar for an input method and turns typed characters into committed
 * text. Characters arrive through the TempChar setter. Letters go to the native context that all
 * instances share through the static _imeContext. Other keys commit text through the
 * OnCandidateClick event. After each letter, RefreshCandidate reads the candidate strings and
 * GetCandidates lays them out in rows of fixed-width cells, replacing the Frame bitmap. OnPaint
 * redraws that bitmap through OnDrawFrame and draws it at frameLocation, under an input strip.
 * Mouse down, move and up handle the close button, the expand toggle, drag-scrolling of the
 * expanded list and picking a candidate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms.Keyboard;

namespace LANTAFEN.Windows.Forms
{
    public class ucCondidate : ucBaseControl
    {
        /// <summary>
        /// Layout constants in pixels. The input strip is INPUT_HEIGHT tall and each candidate row
        /// is CANDIDATE_HEIGHT tall, so one collapsed row gives a 160-pixel control. Cell widths
        /// are rounded up to multiples of each_candidate_width.
        /// </summary>
        private const int CANDIDATE_WIDTH = 1140;
        private const int INPUT_HEIGHT = 40;
        private const int CANDIDATE_HEIGHT = 120;
        private const int each_candidate_width = 100;
        private const int btnWidth = 40;
        private const int margin = 5;
        /// <summary>
        /// The maximum length of the input, in characters; letters typed beyond it are dropped.
        /// </summary>
        private const int input_limit = 25;

        private Image candidate_close = ImagesManager.Candidate_Close;
        private Image candidate_collapse = ImagesManager.Candidate_Collapse;
        private Image candidate_expand = ImagesManager.Candidate_Expand;
        private Color borderClr = ThemesManager.Theme.KeyPadBackColor;
        private Color inputClr = ThemesManager.Theme.HighlightTextClr;
        /// <summary>
        /// selectClr paints a pressed button or candidate, and inputClr paints normal text and
        /// undoes that highlight.
        /// </summary>
        private Color selectClr = ThemesManager.Theme.ActiveButtonColor;
        private Font candidateFont = new Font("Lucida Sans Unicode", 18, FontStyle.Regular);
        private Font inputFont = new Font("Bitstream Vera Sans Mono", 18, FontStyle.Regular);

        private static IntPtr _imeContext = IntPtr.Zero;
        private int _candidateCount = 0;
        private List<string> candidateStrs = new List<string>();
        private List<Candidate> candidates = new List<Candidate>();
        /// <summary>
        /// The candidate under the last press in the list area. OnMouseUp commits it only if the
        /// release falls inside the same rectangle.
        /// </summary>
        private Candidate activeCandidate;

        private bool _isCloseBtnDown;

        private bool _isExpand;

        private bool _isExpandBtnDown;

        /// <summary>
        /// The control position where the top-left of Frame is drawn. Its Y runs from INPUT_HEIGHT
        /// (top of the list) down to Height - Frame.Height while scrolled.
        /// </summary>
        private Point frameLocation = new Point(0, INPUT_HEIGHT);

        /// <summary>
        /// The backing delegate for OnCandidateClick. Every commit path calls it with the text to
        /// emit, after checking it for null.
        /// </summary>
        private OnCandidateClickEventHandler ba;

        public event OnCandidateClickEventHandler OnCandidateClick
        {
            add
            {
                ba += value;
            }
            remove
            {
                ba -= value;
            }
        }

        private bool isMouseDown;
        /// <summary>
        /// The last pointer position used as the drag origin. OnMouseMove moves it after each
        /// scroll step, so each step scrolls only by the movement since the previous one.
        /// </summary>
        private Point startPoint = new Point(0, INPUT_HEIGHT);


        /// <summary>
        /// Hides the base Size so that setting it through this property keeps the height but forces
        /// the width to CANDIDATE_WIDTH.
        /// </summary>
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = new Size(CANDIDATE_WIDTH, value.Height);
            }
        }

        private bool ShouldSerializeWidth()
        {
            return true;
        }

        /// <summary>
        /// Read fresh from the shared context on every access, as the UTF-16 string at the pointer
        /// IMECore.ImeGetComposeString returns.
        /// </summary>
        public string InputText
        {
            get
            {
                IntPtr compose = IMECore.ImeGetComposeString(_imeContext);
                return Marshal.PtrToStringUni(compose);
            }
        }

        private Bitmap frame;
        public Bitmap Frame
        {
            get
            {
                return frame;
            }
            // Disposes the previous bitmap before storing the new one, so each rebuild in
            // GetCandidates doesn't hold the old frame. Exceptions from Dispose are swallowed.
            protected set
            {
                if (frame != null)
                {
                    try
                    {
                        frame.Dispose();
                        frame = null;
                    }
                    catch { }
                }
                frame = value;
            }
        }

        private char _tempChar;
        /// <summary>
        /// Handles one key at a time by code: 8 deletes, 13 commits the raw input, 32 commits the
        /// first candidate, and a-z or 7 extend the input. Any other character commits the first
        /// candidate followed by that character. Every branch ends with Refresh so the strip and
        /// list repaint.
        /// </summary>
        public char TempChar
        {
            set
            {
                _tempChar = value;
                if (_tempChar == 8)
                {
                    // Backspace with pending input is passed to the context and the list is
                    // rebuilt; once the input length reaches 0 the context is reset and the bar
                    // hides. With no input, the bar hides and the backspace itself is raised as a
                    // one-character string, so the receiver can delete from its own text.
                    if (!string.IsNullOrEmpty(InputText) && InputText.Length > 0)
                    {
                        IMECore.ImeProcessKeyEx(_imeContext, 0, 0, _tempChar);//Back Key
                        RefreshCandidate();
                        if (IMECore.ImeGetInputStringLength(_imeContext) == 0)
                        {
                            ImeResetContext();
                        }
                    }
                    else
                    {
                        Visible = false;
                        if (ba != null)
                            ba(_tempChar.ToString());
                    }
                }
                else if (_tempChar == 13)
                {
                    // Enter commits the typed input as shown, with every apostrophe removed, and
                    // then resets the context whether or not anything was raised.
                    if (ba != null && !string.IsNullOrEmpty(InputText) && InputText.Length > 0)
                        ba(InputText.Replace("'", string.Empty));
                    ImeResetContext();
                }
                else if (_tempChar == 32)
                {
                    // Space with pending input and at least one candidate commits candidates[0],
                    // the first in the list. Otherwise a plain space is passed through and the
                    // context is left alone.
                    if (!string.IsNullOrEmpty(InputText) && candidates.Count > 0)
                    {
                        if (ba != null)
                            ba(candidates[0].CandidateText);
                        ImeResetContext();
                    }
                    else
                    {
                        if (ba != null)
                            ba(" ");
                    }
                }
                else if ((_tempChar >= 'a' && _tempChar <= 'z') || _tempChar == 7)
                {
                    // Extra letters are ignored once InputText reaches input_limit. Code 7 is
                    // rewritten to an apostrophe before it reaches the context.
                    if (string.IsNullOrEmpty(InputText) || InputText.Length < input_limit)
                    {
                        if (_tempChar == 7)
                        {
                            _tempChar = '\'';
                        }
                        IMECore.ImeProcessKeyEx(_imeContext, 0, 0, _tempChar);
                        RefreshCandidate();
                    }
                }
                else
                {
                    // Punctuation and other keys flush the input. For example, with candidates
                    // ready, ',' raises candidates[0].CandidateText + "," in one event; otherwise
                    // it raises "," alone.
                    string temp = "";
                    if (!string.IsNullOrEmpty(InputText) && candidates.Count > 0)
                        temp = candidates[0].CandidateText + _tempChar.ToString();
                    else
                        temp = _tempChar.ToString();

                    if (ba != null)
                        ba(temp);
                    ImeResetContext();
                }
                Refresh();
            }
        }
        static ucCondidate()
        {
            // The context is created before the type is used, so input never sees IntPtr.Zero.
            // (A thread joined here would deadlock: it must wait for this type initializer.)
            CreateContext();
        }

        private static void CreateContext()
        {
            _imeContext = IMECore.ImeCreateContext();
        }

        public ucCondidate()
        {
            BackColor = ThemesManager.Theme.BackColor;
        }

        public void Clear()
        {
            ImeResetContext();
        }

        /// <summary>
        /// Shared by every commit and cancel path: it clears the native state, restores the
        /// collapsed height (160 = INPUT_HEIGHT + CANDIDATE_HEIGHT), clears the expand flag and
        /// hides the bar.
        /// </summary>
        private void ImeResetContext()
        {
            IMECore.ImeResetContext(_imeContext);
            Height = 160;
            _isExpand = false;
            Visible = false;
        }

        /// <summary>
        /// Rebuilds both candidate lists from the context and shows the bar. The text of each
        /// candidate is cut at its first '\0' in the buffer.
        /// </summary>
        private void RefreshCandidate()
        {
            candidateStrs.Clear();
            // One slot more than the 32 characters requested from ImeGetCandidateString.
            char[] buffer = new char[32 + 1];

            _candidateCount = IMECore.ImeGetCandidateCount(_imeContext);

            for (int j = 0; j < each_candidate_width && j < _candidateCount; j++)
            {
                IMECore.ImeGetCandidateString(_imeContext, j, buffer, 32);

                string stPage = new string(buffer);
                candidateStrs.Add(stPage.Substring(0, stPage.IndexOf('\0')));
            }

            Visible = true;
            candidates.Clear();
            candidates.AddRange(GetCandidates(candidateStrs));
        }

        /// <summary>
        /// Lays the texts out left to right in cells rounded up to whole multiples of
        /// each_candidate_width. It starts a new row when a row's running width would pass 500,
        /// then allocates a Frame tall enough for every row. The list is scrolled back to the top.
        /// </summary>
        private List<Candidate> GetCandidates(List<string> texts)
        {
            Graphics g = CreateGraphics();

            List<Candidate> res = new List<Candidate>();

            int total_width = 0;

            int x_hori = 0;
            int x_vert = 0;
            int y = 0;

            for (int i = 0; i < texts.Count; i++)
            {
                int w = (int)g.MeasureString(texts[i], candidateFont).Width;

                // Rounds up to the next multiple of 100: a measured width of 130 gives 130/100 = 1
                // plus 1 for the remainder 30, so the cell is 200 wide. A width of exactly 100
                // stays 100.
                int width = (w / each_candidate_width + (w % each_candidate_width > 0 ? 1 : 0)) * each_candidate_width;
                total_width += width;

                // For example, widths 200, 100 and 200 sum to 500 and stay on row 0. A fourth
                // width of 100 would make 600, so it starts row 1 at x 0 and the running width
                // restarts at 100.
                if (total_width > 500)
                {
                    x_vert += 1;
                    total_width = width;
                    x_hori = 0;
                }

                Candidate Cand = new Candidate(i,
                                               texts[i],
                                               new Rectangle(x_hori,
                                                             y + CANDIDATE_HEIGHT * x_vert,
                                                             width,
                                                             CANDIDATE_HEIGHT)
                                               );

                x_hori += width;

                res.Add(Cand);
            }

            g.Dispose();
            // One row per x_vert step under the input strip: with rows 0 and 1 the bitmap is 40 +
            // 120 * 2 = 280 tall and 1140 wide.
            Frame = new Bitmap(CANDIDATE_WIDTH, INPUT_HEIGHT + CANDIDATE_HEIGHT * (x_vert + 1));
            frameLocation = new Point(0, INPUT_HEIGHT);

            return res;
        }

        /// <summary>
        /// Draws press feedback straight onto the control and records which target was pressed;
        /// OnMouseUp acts only when the release lands on that same target.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Graphics graphics = CreateGraphics();
            SolidBrush brush = new SolidBrush(selectClr);

            if (e.X >= Width - btnWidth && e.X <= Width && e.Y >= 0 && e.Y <= INPUT_HEIGHT)
            {
                _isCloseBtnDown = true;

                graphics.FillRectangle(brush, new Rectangle(Width - btnWidth, 0, btnWidth, INPUT_HEIGHT));
                GraphicsHelper.DrawImageWithDefaultColorKey(graphics, candidate_close, new Rectangle(Width - btnWidth, 0, btnWidth, INPUT_HEIGHT), Alignment.MiddleCenter);
            }
            else if (e.X >= Width - btnWidth && e.X <= Width
                && e.Y - frameLocation.Y >= 0 && e.Y - frameLocation.Y <= CANDIDATE_HEIGHT && candidates.Count > 5)
            {
                _isExpandBtnDown = true;

                graphics.FillRectangle(brush, new Rectangle(Width - btnWidth, INPUT_HEIGHT, btnWidth, CANDIDATE_HEIGHT));
                if (_isExpand)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(graphics, candidate_expand, new Rectangle(Width - btnWidth, INPUT_HEIGHT, btnWidth, CANDIDATE_HEIGHT), Alignment.MiddleCenter);
                }
                else
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(graphics, candidate_collapse, new Rectangle(Width - btnWidth, INPUT_HEIGHT, btnWidth, CANDIDATE_HEIGHT), Alignment.MiddleCenter);
                }
            }
            else if (e.Y > INPUT_HEIGHT)
            {
                // A press anywhere in the list arms drag-scrolling from this point and highlights
                // the first candidate whose rectangle holds the point. The offset -frameLocation.Y
                // moves the frame-space rectangle into control space.
                isMouseDown = true;
                startPoint = new Point(e.X, e.Y);

                for (int i = 0; i < candidates.Count; i++)
                {
                    if (e.X >= candidates[i].CandidateRec.Left && e.X <= candidates[i].CandidateRec.Left + candidates[i].CandidateRec.Width
                        && e.Y - frameLocation.Y >= candidates[i].CandidateRec.Top && e.Y - frameLocation.Y <= candidates[i].CandidateRec.Top + candidates[i].CandidateRec.Height)
                    {
                        activeCandidate = candidates[i];
                        activeCandidate.DrawClick(graphics, candidateFont, brush, -frameLocation.Y);
                        break;
                    }
                }
            }
            brush.Dispose();
            graphics.Dispose();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Scrolls only while expanded, with a drag in progress, when the frame is taller than
            // the visible list area and after the pointer has moved more than 10 pixels. Any
            // scroll step cancels the pending candidate choice.
            if (isMouseDown && _isExpand && Frame.Height > Height - INPUT_HEIGHT
                && Math.Abs(e.Y - startPoint.Y) > 10)
            {
                int v = e.Y - startPoint.Y;

                if (v > 0)//down
                {
                    activeCandidate = null;
                    // Dragging down is clamped at INPUT_HEIGHT, the top of the list. Past that
                    // point the frame snaps to the top and the drag ends until the next press.
                    if (frameLocation.Y + v <= INPUT_HEIGHT)
                    {
                        frameLocation.Y += v;
                        startPoint = new Point(e.X, e.Y);
                    }
                    else
                    {
                        frameLocation.Y = INPUT_HEIGHT;
                        startPoint = new Point(0, INPUT_HEIGHT);
                        isMouseDown = false;
                    }
                }
                else//up
                {
                    activeCandidate = null;
                    // Dragging up is clamped where the frame's bottom meets the control's bottom.
                    // For example, with Height 440 and a 520-tall Frame the lowest Y is -80; going
                    // further snaps there and ends the drag.
                    if (frameLocation.Y + v >= Height - Frame.Height)
                    {
                        frameLocation.Y += v;
                        startPoint = new Point(e.X, e.Y);
                    }
                    else
                    {
                        frameLocation.Y = Height - Frame.Height;
                        startPoint = new Point(0, Height - Frame.Height);
                        isMouseDown = false;
                    }
                }
                Refresh();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Each action fires only if the matching press flag is set and the release is still
            // inside that target, so sliding off a button cancels it.
            if (_isCloseBtnDown && e.X >= Width - btnWidth && e.X <= Width && e.Y >= 0 && e.Y <= INPUT_HEIGHT)
            {
                Utils.TouchingSound();
                ImeResetContext();
            }
            else if (_isExpandBtnDown && e.X >= Width - btnWidth && e.X <= Width
                && e.Y - frameLocation.Y >= 0 && e.Y - frameLocation.Y <= CANDIDATE_HEIGHT)
            {
                Utils.TouchingSound();
                _isExpand = !_isExpand;
                if (_isExpand)
                {
                    // Expanding grows the control until its bottom edge sits 480 pixels below its
                    // parent's origin. Collapsing restores one row. Both reset the scroll to the
                    // top.
                    Height = 480 - Location.Y;
                }
                else
                {
                    Height = INPUT_HEIGHT + CANDIDATE_HEIGHT;
                }
                frameLocation.Y = INPUT_HEIGHT;
            }
            else if (e.Y > INPUT_HEIGHT && activeCandidate != null)
            {
                Utils.TouchingSound();
                if (e.X >= activeCandidate.CandidateRec.Left && e.X <= activeCandidate.CandidateRec.Left + activeCandidate.CandidateRec.Width
                    && e.Y - frameLocation.Y >= activeCandidate.CandidateRec.Top && e.Y - frameLocation.Y <= activeCandidate.CandidateRec.Top + activeCandidate.CandidateRec.Height)
                {
                    // When ImeSelectCandidate returns true, the string from ImeGetResultString is
                    // raised and the bar resets. On false the list is rebuilt from the context
                    // instead.
                    if (IMECore.ImeSelectCandidate(_imeContext, activeCandidate.CandidateIndex, each_candidate_width))
                    {
                        string text = Marshal.PtrToStringUni(IMECore.ImeGetResultString(_imeContext));
                        if (ba != null)
                            ba(text);
                        ImeResetContext();
                    }
                    else
                    {
                        RefreshCandidate();
                    }
                }
                else
                {
                    // A release outside the pressed candidate redraws its text in the normal
                    // colour, erasing the selection highlight.
                    SolidBrush brush = new SolidBrush(inputClr);
                    Graphics graphics = CreateGraphics();
                    activeCandidate.DrawClick(graphics, candidateFont, brush, -frameLocation.Y);
                    brush.Dispose();
                    graphics.Dispose();
                }
            }

            // Clears the drag and selection state after every release, whichever branch ran.
            isMouseDown = false;
            activeCandidate = null;
            
            Refresh();
        }

        /// <summary>
        /// Redraws the whole Frame bitmap in frame coordinates. When there are more than 5
        /// candidates and the list is collapsed, only the first five are drawn. The toggle icon
        /// shows which state the list is in.
        /// </summary>
        private void OnDrawFrame()
        {
            if (Frame != null)
            {
                Graphics Fg = Graphics.FromImage(Frame);

                SolidBrush brush = new SolidBrush(inputClr);
                Fg.Clear(BackColor);

                if (candidates.Count > 0)
                {
                    if (candidates.Count > 5)
                    {
                        if (_isExpand)
                        {
                            GraphicsHelper.DrawImageWithDefaultColorKey(Fg, candidate_expand, new Rectangle(Width - btnWidth, 0, btnWidth, CANDIDATE_HEIGHT), Alignment.MiddleCenter);
                            for (int i = 0; i < candidates.Count; i++)
                            {
                                candidates[i].DrawFrame(Fg, candidateFont, brush);
                            }
                        }
                        else
                        {
                            GraphicsHelper.DrawImageWithDefaultColorKey(Fg, candidate_collapse, new Rectangle(Width - btnWidth, 0, btnWidth, CANDIDATE_HEIGHT), Alignment.MiddleCenter);
                            for (int i = 0; i < 5; i++)
                            {
                                candidates[i].DrawFrame(Fg, candidateFont, brush);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < candidates.Count; i++)
                        {
                            candidates[i].DrawFrame(Fg, candidateFont, brush);
                        }
                    }
                }
                brush.Dispose();
                Fg.Dispose();
            }
        }

        /// <summary>
        /// Composes each frame off-screen in a bitmap the size of the control, then copies it to
        /// the screen in one call. The list is drawn first so the opaque input strip, divider and
        /// close icon painted after it hide any rows scrolled above the strip.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics bg = Graphics.FromImage(bitmap);

            bg.Clear(BackColor);

            if (Visible && !IsDesignMode)
            {
                SolidBrush brush = new SolidBrush(inputClr);
                Pen pen = new Pen(borderClr);

                OnDrawFrame();
                if (Frame != null)
                    bg.DrawImage(Frame, frameLocation.X, frameLocation.Y, new Rectangle(0, 0, Frame.Width, Frame.Height), GraphicsUnit.Pixel);
                bg.FillRectangle(new SolidBrush(BackColor), new Rectangle(0, 0, Width, INPUT_HEIGHT));
                bg.DrawLine(pen, 0, INPUT_HEIGHT, Width, INPUT_HEIGHT);

                if (!string.IsNullOrEmpty(InputText))
                {
                    bg.DrawString(InputText, inputFont, brush, new Rectangle(margin, margin, Width - margin - btnWidth, Height));
                }

                GraphicsHelper.DrawImageWithDefaultColorKey(bg, candidate_close, new Rectangle(Width - btnWidth, 0, btnWidth, INPUT_HEIGHT), Alignment.MiddleCenter);
            }
            g.DrawImage(bitmap, 0, 0);
            bg.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Left empty so that no separate background erase happens; OnPaint covers every pixel from
        /// its buffer bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }

    /// <summary>
    /// Holds one candidate's position in the context's list, its text and its cell in frame
    /// coordinates, and draws itself centred in that cell.
    /// </summary>
    public class Candidate
    {
        private int _candidateIndex;

        public int CandidateIndex
        {
            get { return _candidateIndex; }
            set { _candidateIndex = value; }
        }

        private Rectangle _candidateRec;

        public Rectangle CandidateRec
        {
            get { return _candidateRec; }
            set { _candidateRec = value; }
        }

        private string _candidateText;

        public string CandidateText
        {
            get { return _candidateText; }
            set { _candidateText = value; }
        }

        public Candidate(int index, string text, Rectangle rec)
        {
            CandidateIndex = index;
            CandidateRec = rec;
            CandidateText = text;
        }

        public void DrawFrame(Graphics g, Font font, Brush brush)
        {
            SizeF sf = g.MeasureString(CandidateText, font);
            int x = CandidateRec.X + ((CandidateRec.Width - (int)sf.Width) / 2);
            int y = CandidateRec.Y + ((CandidateRec.Height - (int)sf.Height) / 2);

            g.DrawString(CandidateText, font, brush, new Rectangle(x, y, CandidateRec.Width, CandidateRec.Height));
        }

        /// <summary>
        /// Same centring as DrawFrame, but subtracts offset from Y so a frame-space cell can be
        /// drawn directly onto the control. Callers pass -frameLocation.Y, which shifts the text
        /// down by the current scroll position.
        /// </summary>
        public void DrawClick(Graphics g, Font font, Brush brush, int offset)
        {
            SizeF sf = g.MeasureString(CandidateText, font);
            int x = CandidateRec.X + ((CandidateRec.Width - (int)sf.Width) / 2);
            int y = CandidateRec.Y + ((CandidateRec.Height - (int)sf.Height) / 2) - offset;

            g.DrawString(CandidateText, font, brush, new Rectangle(x, y, CandidateRec.Width, CandidateRec.Height));
        }
    }
}
