/*
 * Shows a clickable grid of 37 keys (digits, A to Z and a space) inside the KeybSize rectangle at
 * KeybLocation, and raises KeyPressed with the character of the key that was clicked or picked
 * with the keyboard. Every appearance property forwards to letterFace, and that object supplies
 * the image size that sets the grid's cell size. The letters array holds each key's character and
 * rectangle; OnPaint, the click hit test and GetState all read it, so it must be filled and laid
 * out before the control paints. Keys are kept in row-major order, so an index is both a key's
 * place in the grid and the value of selected. GetState picks each key's image and text colour
 * from Enabled, isDown, the mouse position and selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Elreno.Spezi.Controls.Keyboard;

namespace Elreno.Spezi.Controls
{
	public class GalrozaVirtualKeyboard : GalrozaControlBase, ILetterFace, I4StateControl
    {

        /// <summary>
        /// The sizing checks need room for at least this many whole key images: 10 digits, 26
        /// letters and the space.
        /// </summary>
        private static readonly int NO_OF_KEYS = 37;

        #region KeyPressedEvent
        public delegate void KeyPressedHandler(System.Windows.Forms.KeyPressEventArgs args);

        /// <summary>
        /// Holds the KeyPressed handlers. OnKeyPressed invokes it only when at least one handler is
        /// attached.
        /// </summary>
        KeyPressedHandler ae;

        [Category("Contoso")]
        public event KeyPressedHandler KeyPressed
        {
            // Synchronized locks the instance during add and remove, so handlers attached from two
            // threads at once are not lost.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { ae += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { ae -= value; }
        }
        #endregion

        #region Properties

        private ILetterFace letterFace;
        [DefaultValue(1f), Category("Contoso")]
        public float ButtonTransparency
        {
            get { return letterFace.ButtonTransparency; }
            set
            {
                // OnPaint multiplies this value by 255 to get the key image alpha, so it should
                // stay between 0 and 1.
                letterFace.ButtonTransparency = value;
                Invalidate();
            }
        }
        [DefaultValue(1f), Category("Contoso")]
        public float CaptionTextTransparency
        {
            get { return letterFace.CaptionTextTransparency; }
            set
            {
                // OnPaint passes value * 255 to Color.FromArgb, which throws for any result above
                // 255. For example, 0.5 gives alpha 127.
                letterFace.CaptionTextTransparency = value;
                Invalidate();
            }
        }

        [Category("Contoso")]
        public Image ImageNormal
        {
            get { return letterFace.ImageNormal; }
            set
            {
               
                // Integer division counts the whole images that fit down and across. With KeybSize
                // 400x200 and a 40x40 image, 5 * 10 = 50 cells, which passes. A 50x50 image gives
                // 4 * 8 = 32 cells, which throws.
                Size keybSize = KeybSize;
                if (keybSize.Height / value.Height * (keybSize.Width / value.Width) < NO_OF_KEYS)
                    throw new ArgumentException("Key image size is too large");

                letterFace.ImageNormal = value;
            }
        }

        [Category("Contoso")]
        public Image ImageDown
        {
            get { return letterFace.ImageDown; }
            set { letterFace.ImageDown = value; }
        }

        [Category("Contoso")]
        public Image ImageMouseOver
        {
            get { return letterFace.ImageMouseOver; }
            set { letterFace.ImageMouseOver = value; }
        }

        [Category("Contoso")]
        public Image ImageDisabled
        {
            get { return letterFace.ImageDisabled; }
            set { letterFace.ImageDisabled = value; }
        }

        [Category("Contoso")]
        public Color ForeColorDisabled
        {
            get { return letterFace.ForeColorDisabled; }
            set { letterFace.ForeColorDisabled = value; }
        }

        [Category("Contoso")]
        public Color ForeColorDown
        {
            get { return letterFace.ForeColorDown; }
            set { letterFace.ForeColorDown = value; }
        }

        [Category("Contoso")]
        public Color ForeColorMouseOver
        {
            get { return letterFace.ForeColorMouseOver; }
            set { letterFace.ForeColorMouseOver = value; }
        }

        #region Unsupported properties
        /// <summary>
        /// The four Offset properties always return (0,0) and ignore any value set. GetState also
        /// uses a zero offset.
        /// </summary>
        public Point Offset
        {
            get { return new Point(); }
            set { ;}
        }

        public Point OffsetDown
        {
            get { return new Point(); }
            set { ;}
        }

        public Point OffsetDisabled
        {
            get { return new Point(); }
            set { ;}
        }

        public Point OffsetOver
        {
            get { return new Point(); }
            set { ;}
        }
        #endregion
        private Size keybSize;
        [DefaultValue(0), Category("Contoso")]
        public Size KeybSize
        {
            get { return keybSize; }
            set
            {
                // A rectangle with zero height or zero width is rejected before the grid-fit
                // check.
                if (value.Height == 0 || value.Width == 0) throw new ArgumentNullException("The size has to represent a rectangle");

                Image image = letterFace.ImageNormal;
                // This is the same fit test as in ImageNormal, run from the size side. For
                // example, a 300x120 area with 40x40 keys gives 3 * 7 = 21 cells, which throws.
                if (value.Height / image.Height * (value.Width / image.Width) < NO_OF_KEYS)
                    throw new ArgumentException("Keyboard image size is too small");

                // The key rectangles are not recomputed here; only the KeybLocation setter calls
                // ComputeLetterLocations. A new size therefore takes effect in the layout only
                // after KeybLocation is set again.
                keybSize = value;
                Invalidate();
            }
        }

        private Point keybLocation;
        [DefaultValue(0), Category("Contoso")]
        public Point KeybLocation
        {
            get
            { return keybLocation; }
            set
            {
                keybLocation = value;
                ComputeLetterLocations();
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Key i sits at column i % MaxPerRow and row i / MaxPerRow.
        /// </summary>
        private Letter[] letters;

        /// <summary>
        /// This is true from mouse down until mouse up, for any button. A key shows the Down image
        /// only while this is true and the cursor is over it.
        /// </summary>
        private bool isDown;
        /// <summary>
        /// A value of -1 means no key is selected. The field starts at 0, and nothing in this class
        /// assigns -1.
        /// </summary>
        private int selected;

        #region System eventHandling

        /// <summary>
        /// Resizing does not lay the keys out again; their rectangles depend only on KeybLocation,
        /// KeybSize and the image size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }

        protected virtual void OnKeyPressed(System.Windows.Forms.KeyPressEventArgs args)
        {
            if (ae != null)
                ae(args);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            // These dimensions form the source rectangle for every state image, so the Down,
            // MouseOver and Disabled images are cropped or scaled as if they had ImageNormal's
            // size.
            int height = letterFace.ImageNormal.Height;
            int width = letterFace.ImageNormal.Width;
            #region letter presenting

            for(int i = 0; i < letters.Length; i++)
            {
                Letter la = letters[i];
                Rectangle rect = la.Rect;
                StateContext stCnt = GetState(i);
                // A new ImageAttributes object and a new brush are made for each key and disposed
                // at the end of that key's pass.
                System.Drawing.Imaging.ImageAttributes imageAtrib = ControlsHelper.GetAttrForAlpha(letterFace.ButtonTransparency);
                SolidBrush sb = new SolidBrush(Color.FromArgb((int)(letterFace.CaptionTextTransparency * 255),
                       stCnt.TextColor));

                g.DrawImage(stCnt.Image, rect, 0, 0, width, height,
                    GraphicsUnit.Pixel, imageAtrib);
                // The caption is drawn at the key rectangle's top-left corner, without centring.
                g.DrawString(letters[i].KeyChar.ToString(), Font, sb, letters[i].Rect.X , letters[i].Rect.Y );

                sb.Dispose();
                imageAtrib.Dispose();
            }
            
            #endregion
        }

        protected override void OnClick(EventArgs e)
        {
            // The hit test reads the current mouse position, not the event arguments, and returns
            // -1 when the click falls between or outside the keys.
            int ind = DetermineClickedLetter();
            if (ind != -1)
            {
                // Taking focus lets the arrow keys and Space reach OnKeyDown straight after a
                // click.
                Focus();
                Letter l = letters[ind];
                System.Windows.Forms.KeyPressEventArgs newargs = new System.Windows.Forms.KeyPressEventArgs(l.KeyChar);
                // Keyboard navigation continues from the clicked key, because selected is updated
                // before the event is raised.
                selected = ind;
                OnKeyPressed(newargs);
                Invalidate();
            }

            base.OnClick(e);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            isDown = true;
            Invalidate();
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            isDown = false;
            Invalidate();
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Every move repaints all keys, so the hover highlight follows the cursor.
            Invalidate();
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            int maxPerRow = MaxPerRow;
            // The first key press only selects key 0 and does not act on the key itself.
            if (selected == -1)
            {
                selected = 0;
                Invalidate();
            }
            else
            {
                // KeyData includes modifier keys, so Shift+Left and similar combinations match no
                // case.
                switch (e.KeyData)
                {
                    case System.Windows.Forms.Keys.Left:
                        if (selected > 0)
                        {
                            selected--;
                            Invalidate();
                        }
                        break;
                    // Left and Right step through the flat index, so with 10 keys per row, Right
                    // from 9 moves to 10 at the start of the next row.
                    case System.Windows.Forms.Keys.Right:
                        if (selected + 1 < NO_OF_KEYS)
                        {
                            selected++;
                            Invalidate();
                        }
                        break;
                    case System.Windows.Forms.Keys.Up:
                        if (selected >= maxPerRow)
                        {
                            selected -= maxPerRow;
                            Invalidate();
                        }
                        break;
                    // With 10 keys per row, Down from 5 goes to 15. From 32 it would reach 42,
                    // which is 37 or more, so the selection stays where it is.
                    case System.Windows.Forms.Keys.Down:
                        if (selected + maxPerRow < NO_OF_KEYS)
                        {
                            selected += maxPerRow;
                            Invalidate();
                        }
                        break;
                    case System.Windows.Forms.Keys.Space:
                        // Space sends the highlighted key's character, just as a click would.
                        OnKeyPressed(new System.Windows.Forms.KeyPressEventArgs(letters[selected].KeyChar));
                        Invalidate();
                        break;
                }
            }
            base.OnKeyDown(e);
        }

        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            // Returning true for the arrow keys keeps them from moving focus, so they reach
            // OnKeyDown.
            switch (keyData)
            {
                case System.Windows.Forms.Keys.Left:
                case System.Windows.Forms.Keys.Right:
                case System.Windows.Forms.Keys.Down:
                case System.Windows.Forms.Keys.Up:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        #endregion

        #region Helper funcitons

        private void InitLetters()
        { 
            // The fill order is the on-screen order: digits in the first slots, then letters, with
            // the space last.
            letters = new Letter[NO_OF_KEYS];

            letters[0] = new Letter('1');
            letters[1] = new Letter('2');
            letters[2] = new Letter('3');
            letters[3] = new Letter('4');
            letters[4] = new Letter('5');
            letters[5] = new Letter('6');
            letters[6] = new Letter('7');
            letters[7] = new Letter('8');
            letters[8] = new Letter('9');
            letters[9] = new Letter('0');
            letters[10] = new Letter('A');
            letters[11] = new Letter('B');
            letters[12] = new Letter('C');
            letters[13] = new Letter('D');
            letters[14] = new Letter('E');
            letters[15] = new Letter('F');
            letters[16] = new Letter('G');
            letters[17] = new Letter('H');
            letters[18] = new Letter('I');
            letters[19] = new Letter('J');
            letters[20] = new Letter('K');
            letters[21] = new Letter('L');
            letters[22] = new Letter('M');
            letters[23] = new Letter('N');
            letters[24] = new Letter('O');
            letters[25] = new Letter('P');
            letters[26] = new Letter('Q');
            letters[27] = new Letter('R');
            letters[28] = new Letter('S');
            letters[29] = new Letter('T');
            letters[30] = new Letter('U');
            letters[31] = new Letter('V');
            letters[32] = new Letter('W');
            letters[33] = new Letter('X');
            letters[34] = new Letter('Y');
            letters[35] = new Letter('Z');
            letters[36] = new Letter(' ');
            
        }

        private void ComputeLetterLocations()
        {
            int i = 0;
            // MaxPerRow must be at least 1, which means KeybSize is at least one image wide;
            // otherwise i % maxPerRow divides by zero.
            int maxPerRow = MaxPerRow;
            while (i < letters.Length)
            {
                // calc letter('s') position
                Point letterLocation = new Point((i % maxPerRow) * letterFace.ImageNormal.Width, (i / maxPerRow) * letterFace.ImageNormal.Height);
                // Example with 40x40 images and 10 per row: key 13 lands in column 3, row 1, at
                // (120, 40) plus KeybLocation.
                letterLocation.Offset(keybLocation.X, keybLocation.Y);
                letters[i++].Rect = new Rectangle(letterLocation, letterFace.ImageNormal.Size);
            }
        }

        private int DetermineClickedLetter()
        {
            Point point = PointToClient(System.Windows.Forms.Control.MousePosition);
            // The key rectangles do not overlap, so at most one key matches the point.
            for (int i = 0; i < letters.Length; i++)
            {
                if (letters[i].Rect.Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region State
        /// <summary>
        /// The checks run in priority order: disabled beats pressed, pressed beats hover or
        /// selected, and those beat normal.
        /// </summary>
        private StateContext GetState(int i)
        {
            Letter l = letters[i];
            Point offset = new Point();

            if (!Enabled)
            {
                return new StateContext(letterFace.ImageDisabled,
                    letterFace.ForeColorDisabled,
                    offset);
            }

            // Hover is worked out from the live cursor position at paint time, which is why
            // OnMouseMove invalidates.
            bool isMouseOver = l.Rect.Contains(PointToClient(System.Windows.Forms.Control.MousePosition));

            if (isDown && isMouseOver)
                return new StateContext(letterFace.ImageDown,
                    letterFace.ForeColorDown,
                    offset);

            if (isMouseOver || selected == i)
                return new StateContext(letterFace.ImageMouseOver,
                    letterFace.ForeColorMouseOver,
                    offset);

            return new StateContext(letterFace.ImageNormal,
                this.ForeColor,
                offset);
        }
        #endregion

        #region Helper functions

        private int MaxPerRow
        {
            // This counts whole images per row: 400 / 40 = 10, and 390 / 40 = 9.
            get { return keybSize.Width / letterFace.ImageNormal.Width; }
        }
        #endregion
    }
}
