using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace Elreno.Spezi.Controls
{
    public class GalrozaRadioButtonGroup : GalrozaControlBase, IComposite, IOfflineDrawControl
    {
        private Rescaler rescaler;

        public GalrozaRadioButtonGroup()
        {
            SetStyle(ControlStyles.ContainerControl, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.rescaler = new Rescaler(this);
        }

        public event SelectionChangedEventHandler SelectionChanged;

        #region Properties
        
        public GalrozaRadioButton CheckedButton
        {
            get
            {
                // The loop casts every child, so the group must hold only GalrozaRadioButton
                // controls or this throws.
                foreach (GalrozaRadioButton rb in this.Controls)
                {
                    if (rb.Checked)
                    {
                        return rb;
                    }
                }
                return null;
            }
            set
            {
                foreach (GalrozaRadioButton rb in this.Controls)
                {
                    // Setting null or a button not in the group unchecks all buttons.
                    rb.Checked = (rb == value);
                }
            }
        }

        /// <summary>
        /// Изменяет размер всякого контрола до размеров родительского контрола.
        /// 
        /// Изменяет размер влево-вверх с самой верхнею точкою контрола. Но при этом координаты его кнопок
        /// не меняются, надо OnResize в разных наследниках переопределить.
        /// </summary>
        [Category("Elreno")]
        public bool RescaleMode
        {
            get { return rescaler.RescaleMode; }
            set { rescaler.RescaleMode = value; }
        }

        [Category("Elreno"), DefaultValue(false)]
        public bool SmoothResize
        {
            get { return rescaler.SmoothResize; }
            set { rescaler.SmoothResize = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Создает кнопку, которая может сразу юзаться, потмоу что координаты ей высчитываются
        /// относительно родительского контрола.
        /// </summary>
        public GalrozaRadioButton CreateButton(string aControlId)
        {
            GalrozaRadioButton rb = new GalrozaRadioButton();

            // Можно и не выставлять ему ControlID, это только в Designer пригодится,
            // чтобы сразу узнать, чья это кнопка.
            rb.ControlID = aControlId;
            
            AddButton(rb);
            return rb;
        }

        /// <summary>
        /// Добавляет переданный в метод аргумент в контрол. В нем устанавливает нужные установки
        /// и из него формирует события.
        /// 
        /// Координаты ему не пересчитывает, что достаточно сложно бы получилось.
        /// </summary>
        /// <param name="aRadioButton"></param>
        public void AddButton(GalrozaRadioButton aRadioButton)
        {
            // Не может быть добавлена два раза и не может быть NULL.
            if (this.Controls.IndexOf(aRadioButton) != -1 || aRadioButton == null)
            {
                return;
            }

            // Все остальные устанавки производятся здесь
            this.Controls.Add(aRadioButton);
            // Buttons are made non-selectable and ignore arrows so the group owns focus and
            // handles Left/Right itself.
            aRadioButton.Selectable = false;
            aRadioButton.IgnoreArrowKeys = true;
            aRadioButton.CheckedChanged += new GalrozaCheckable.CheckedChangedHandler(OnRadioButtonCheckedChanged);
            aRadioButton.Click += new EventHandler(OnRadioButtonClick);
            aRadioButton.MouseEnter += new EventHandler(this.OnRadioButtonMouseEnter);
            aRadioButton.MouseMove += new MouseEventHandler(this.OnRadioButtonMouseMove);
        }

        /// <summary>
        /// Все координаты кнопок этого коонтрола вычисляет
        /// уже не родительсткие, а свои, чтобы не получилось, что этот контрол
        /// там отображается не там, где определился.
        /// </summary>
        public void UseParentCoordinates()
        {
            // Subtracting the group's location turns the buttons' form-relative positions into
            // positions relative to the group, before the rescaler records the standard size.
            foreach (GalrozaRadioButton crb in this.Controls)
            {
                Point p = crb.Location;
                p.X -= this.Location.X;
                p.Y -= this.Location.Y;
                crb.Location = p;
            }

            rescaler.SetStandardSize();
        }

        #region Drawing

        public void Draw(Graphics destination)
        {
            this.DrawControl(destination);
        }

        #endregion

        #endregion

        #region Overriden methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached before each child is disposed so no events reach the
                // disposing group.
                foreach (GalrozaRadioButton rb in this.Controls)
                {
                    rb.CheckedChanged -= new GalrozaCheckable.CheckedChangedHandler(OnRadioButtonCheckedChanged);
                    rb.Click -= new EventHandler(OnRadioButtonClick);
                    rb.MouseEnter -= new EventHandler(this.OnRadioButtonMouseEnter);
                    rb.MouseMove -= new MouseEventHandler(this.OnRadioButtonMouseMove);
                    rb.Dispose();
                }
                if (this.rescaler != null)
                {
                    rescaler.Dispose();
                    this.rescaler = null;
                }
            }

            base.Dispose(disposing);
            if (disposing)
            {
                this.Events.Dispose();
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Left and Right are claimed as input keys so they reach OnKeyDown instead of moving
            // focus between controls.
            if (keyData == Keys.Left || keyData == Keys.Right)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With nothing checked the index is -1, so Right selects the first button and Left
            // wraps to the last.
            int buttonIndex = this.Controls.IndexOf(this.CheckedButton);

            if (e.KeyCode.Equals(Keys.Right))
            {
                buttonIndex++;
            }
            else if (e.KeyCode.Equals(Keys.Left))
            {
                buttonIndex--;
            }
            else
            {
                base.OnKeyDown(e);
                return;
            }

            // Index wraps around at both ends; e.g. with 3 buttons, Right from index 2 goes to 0.
            if (buttonIndex < 0)
            {
                buttonIndex = this.Controls.Count - 1;
            }
            else if (buttonIndex == this.Controls.Count)
            {
                buttonIndex = 0;
            }
            // This guard only fails for an empty group, where the index stays at -1 or 0.
            if ((buttonIndex >= 0) && (buttonIndex < this.Controls.Count))
            {
                this.CheckedButton = this.Controls[buttonIndex] as GalrozaRadioButton;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Base resize handling runs only when the rescaler did not handle the resize itself.
            if (!rescaler.Rescale())
            {
                base.OnResize(e);
            }
            this.Invalidate();
        }
        #endregion

        #region Events handlers

        private void OnRadioButtonCheckedChanged(bool newValue)
        {
            // Any check change pulls focus to the group so arrow keys keep working after a mouse
            // selection.
            DoFocus();

            if (this.SelectionChanged != null)
            {
                // Handlers receive the checked button, not the group, as their argument, and may
                // get null while a change is still in progress.
                this.SelectionChanged(this.CheckedButton);
            }
        }

        private void OnRadioButtonClick(object sender, EventArgs e)
        {
            DoFocus();
        }

        private void OnRadioButtonMouseEnter(object sender, EventArgs e)
        {
            // Child mouse events are re-raised as the group's own so hover handling on the group
            // sees them.
            base.OnMouseEnter(e);
        }

        private void OnRadioButtonMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        private void DoFocus()
        {
            if (!this.Focused)
            {
                this.Focus();
            }
        }
        #endregion
    }
}
