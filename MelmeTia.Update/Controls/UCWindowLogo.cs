/*
 * Renders a bar that paints an optional logo image, an optional close image and the control's Text
 * in white, each at a position held in a field and exposed through a property. Every property
 * setter stores the value and calls Invalidate, so OnPaint redraws the whole surface from the
 * current fields. A left click inside closeLocation raises CloseClick only when a close image is
 * set, so a bar without one ignores clicks there. On each resize, OnSizeChanged recomputes the
 * close icon's X from the width, so an X assigned through CloseLocation lasts only until the next
 * size change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelmeTia.Update.Controls
{
    /// <summary>
    /// 带logo的拖动栏
    /// </summary>
    public class UCWindowLogo : UCPanelMove
    {
        #region 字段

        /// <summary>
        /// LogoLocation
        /// </summary>
        Rectangle logoLocation;
        /// <summary>
        /// Image drawn scaled into logoLocation; when it is null no logo is painted.
        /// </summary>
        Image logo;

        /// <summary>
        /// 关闭图标位置
        /// </summary>
        Rectangle closeLocation;

        /// <summary>
        /// 标题位置
        /// </summary>
        Point titleLocation;

        /// <summary>
        /// 关闭事件
        /// </summary>
        EventHandler closeClick;
        /// <summary>
        /// 关闭图片
        /// </summary>
        Image close;

        /// <summary>
        /// 组件容器
        /// </summary>
        private IContainer components;
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public UCWindowLogo()
        {
            InitializeComponent();
            // Defaults are a 22 by 22 logo at (10,10), with the title starting at X 32, just right
            // of it.
            logoLocation = new Rectangle(10, 10, 22, 22);
            titleLocation = new Point(32, 10);
            // Starts as the same rectangle as the logo; its width and height are what persist,
            // since OnSizeChanged replaces X on each later resize.
            closeLocation = new Rectangle(10, 10, 22, 22);
        }

        #region 属性

        /// <summary>
        /// logo坐标
        /// </summary>
        [Description("标题图标的范围"), Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Rectangle LogoLocation
        {
            get { return logoLocation; }
            set
            {
                logoLocation = value;
                // Repaint is needed because OnPaint reads logoLocation directly.
                Invalidate();
            }
        }

        /// <summary>
        /// logo图片
        /// </summary>
        [Browsable(true)]
        public Image Logo
        {
            get { return logo; }
            set
            {
                logo = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 关闭的范围
        /// </summary>
        [Description("关闭图标的范围"), Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Rectangle CloseLocation
        {
            get { return closeLocation; }
            set
            {
                closeLocation = value;
                Invalidate();
            }
        }

        /// <summary>
        /// title区域
        /// </summary>
        [Description("标题的范围"), Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Point TitleLocation
        {
            get { return titleLocation; }
            set
            {
                titleLocation = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 关闭图标点击
        /// </summary>
        public event EventHandler CloseClick
        {
            add
            {
                // Handlers are kept in the private closeClick delegate so OnMouseDown can check it
                // for null and invoke it directly.
                closeClick += value;
            }
            remove
            {
                closeClick -= value;
            }
        }

        /// <summary>
        /// 关闭图片
        /// </summary>
        [Browsable(true)]
        public Image Close
        {
            get { return close; }
            set
            {
                close = value;
                Invalidate();
            }
        }
        #endregion

        #region 事件重写

        /// <summary>
        /// MouseDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // All four conditions must hold: the left button, a point inside the close rectangle
            // in client coordinates, at least one subscriber, and a close image set.
            if (e.Button == MouseButtons.Left && closeLocation.Contains(e.Location) && closeClick != null && close != null)
            {
                closeClick(this, e);
            }
        }

        /// <summary>
        /// 绘制方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            //清除控件范围内的所有绘制
            g.Clear(this.BackColor);

            //绘制图标
            if (Logo != null)
            {
                // A copy of the image is made for each paint and disposed straight after;
                // DrawImage stretches it to fill logoLocation.
                using (Bitmap bmp = new Bitmap(Logo))
                {
                    g.DrawImage(bmp, logoLocation);
                }
            }

            //绘制关闭图标          
            if (Close != null)
            {
                using (Bitmap bmp = new Bitmap(Close))
                {
                    g.DrawImage(bmp, closeLocation);
                }
            }

            //绘制文字
            string text = this.Text;
            // Null, empty or whitespace-only text draws nothing.
            if (!string.IsNullOrWhiteSpace(text))
            {
                var size = g.MeasureString(text, Font);
                // The layout box is the measured text size truncated to int, with 10 extra pixels
                // of width; DrawString wraps and clips to this box.
                Rectangle rect = new Rectangle(titleLocation.X, titleLocation.Y, (int)size.Width + 10, (int)size.Height);
                // The title is always white, and ForeColor is not used.
                using (Brush b = new SolidBrush(Color.White))
                {
                    g.DrawString(text, Font, b, rect);
                }
            }
        }

        /// <summary>
        ///  Size Change
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the icon half its width away from the right edge: with the designer width 464
            // and a 22-pixel icon, X = 464 - 22 - 11 = 431. Y is left unchanged.
            closeLocation.X = this.Width - closeLocation.Width - closeLocation.Width / 2;
            Invalidate();
        }

        /// <summary>
        /// title
        /// </summary>
        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                // Title text is painted in OnPaint, so a new value needs a repaint.
                Invalidate();
            }
        }

        /// <summary>
        /// 重载
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal runs last, whether or not components was disposed.
            base.Dispose(disposing);
        }

        #endregion

        #region 设计代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "UCWindowLogo";
            this.Size = new System.Drawing.Size(464, 40);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
