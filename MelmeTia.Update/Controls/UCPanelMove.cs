/*
 * Lets the user drag a form by holding the left button on this panel. The form is the parent when
 * that is a Form, otherwise whatever the MoveFormEvent handler returns. Mouse-down records an
 * offset, each move places the form from the screen cursor, and mouse-up refreshes the form only
 * if it was moved.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelmeTia.Update.Controls
{
    public class UCPanelMove : Panel
    {
        private Point mouseOffset = new Point();

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Adding this offset to the screen cursor gives the new form position. For
                // example, panel at (0,0), click at (10,5), cursor at (300,200) puts the form at
                // (290,195).
                mouseOffset.X = -Location.X - e.X;
                mouseOffset.Y = -Location.Y - e.Y;
                isRefresh = false;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && isRefresh)
            {
                Form form = null;
                if (Parent is Form)
                {
                    form = Parent as Form;
                }
                else if (MoveFormEvent != null)
                {
                    form = MoveFormEvent();
                }
                if (form != null) form.Refresh();
            }
        }

        [Browsable(true)]
        [Category("CatAction")]
        public event GetMoveFormEvent MoveFormEvent;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Form form = null;
                if (Parent is Form)
                {
                    form = Parent as Form;
                }
                else if (MoveFormEvent != null)
                {
                    form = MoveFormEvent();
                }
                if (form != null)
                {
                    Point formLocation = Control.MousePosition;
                    formLocation.Offset(mouseOffset.X, mouseOffset.Y);
                    form.DesktopLocation = formLocation;
                    isRefresh = true;
                }
            }
            base.OnMouseMove(e);
        }


        /// <summary>
        /// Cleared on press and set by each drag move; it decides whether mouse-up repaints the
        /// form.
        /// </summary>
        public bool isRefresh;
    }
}
