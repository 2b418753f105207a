/*
 * Draws a progress bar with rounded ends and a percentage label. Setting Value updates Text and
 * forces a repaint. OnPaint keeps the rightmost 60 pixels for that text, fills the rest in
 * proportion to Value, and outlines it with a light border. The user-paint and double-buffer
 * styles set in the constructor make OnPaint do all the drawing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelmeTia.Update.Controls
{
    public class UCProgressBar : ProgressBar
    {
        public UCProgressBar()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            // Goes through the hiding setter below, so with the default 0–100 range Text starts as
            // 15%.
            Value = 15;
        }

        /// <summary>
        /// These overrides only add Browsable(true) to the base Text and Font, so both appear in
        /// the property grid.
        /// </summary>
        [Browsable(true)]
        public override string Text
        {
            set { base.Text = value; }
            get { return base.Text; }
        }

        [Browsable(true)]
        public override Font Font
        {
            set { base.Font = value; }
            get { return base.Font; }
        }

        /// <summary>
        /// Declared with new, so code holding the control as a plain ProgressBar calls the base
        /// setter and the label is not updated.
        /// </summary>
        public new int Value
        {
            set
            {
                base.Value = value;
                // Divides Value by Maximum minus Minimum and truncates: 37 of 0–100 gives 37%, and
                // 2 of 0–3 gives 66%.
                Text = string.Format("{0}%", (int) (value / ((double) (Maximum - Minimum)) * 100));
                Invalidate();
            }
            get { return base.Value; }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // The bar and text widths come from Width, so a resize needs a full repaint.
            Invalidate();
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle rec = ClientRectangle;
            g.Clear(BackColor);


            int textWidth = 60;
            int width = Width - textWidth;

            rec.Width = width;


            const int roundSize = 16;
            const int penWidth = 1;

            Rectangle alreadyRec = rec;
            // With Width 360 the bar spans 300 pixels, and Value 50 of 0–100 fills 150 of them.
            alreadyRec.Width = (int) (width*(Value/((double) (Maximum - Minimum))));
            using (Brush aBrush = new SolidBrush(ForeColor))
            {
                var path = new System.Drawing.Drawing2D.GraphicsPath();
                path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;

                path.AddArc(alreadyRec.X, alreadyRec.Y, roundSize, roundSize, 180, 90);
                // Until Value reaches Maximum, the fill's right edge is a straight vertical line.
                // At Maximum it gets the two rounded right corners that match the border.
                if (Value != Maximum)
                {
                    path.AddLine(alreadyRec.Width, alreadyRec.Y, alreadyRec.Width, alreadyRec.Height);
                }
                else
                {
                    path.AddArc(alreadyRec.Right - roundSize - penWidth, alreadyRec.Y, roundSize, roundSize, 270, 90);
                    path.AddArc(alreadyRec.Right - roundSize - penWidth, alreadyRec.Bottom - roundSize - penWidth,
                                roundSize,
                                roundSize, 0, 90);
                }
                path.AddArc(alreadyRec.X, alreadyRec.Bottom - roundSize - penWidth, roundSize, roundSize, 90, 90);
                path.CloseAllFigures();

                g.FillPath(aBrush, path);
                path.Dispose();
            }

            var border = new System.Drawing.Drawing2D.GraphicsPath();
            border.AddArc(rec.X, rec.Y, roundSize, roundSize, 180, 90);
            border.AddArc(rec.Right - roundSize - penWidth, rec.Y, roundSize, roundSize, 270, 90);
            border.AddArc(rec.Right - roundSize - penWidth, rec.Bottom - roundSize - penWidth, roundSize,
                         roundSize, 0, 90);
            border.AddArc(rec.X, rec.Bottom - roundSize - penWidth, roundSize, roundSize, 90, 90);

            using (Pen aPen = new Pen(Color.FromArgb(232, 233, 238), penWidth))
            {
                g.DrawPath(aPen, border);
            }
            border.Dispose();


            var textRec = new Rectangle(Width - textWidth, 0, textWidth, Height);

            using (var aBrush = new SolidBrush(Color.FromArgb(107, 107, 107)))
            using (StringFormat stringFormat = new StringFormat())
            {
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                g.DrawString(Text, Font, aBrush, textRec, stringFormat);
            }
        }
    }
}
