using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyteRex
{
    // Custom Draggable Button
    public class DraggableButtonControl : UserControl
    {
        private bool isDragging = false;
        private TrackBarSliders parentTrackBar;

        public DraggableButtonControl(TrackBarSliders parent)
        {
            this.parentTrackBar = parent;
            this.Size = new Size(20, 20); // Button size

            this.Cursor = Cursors.Hand;

            // Attach mouse events
            this.MouseDown += new MouseEventHandler(DraggableButtonControl_MouseDown);
            this.MouseMove += new MouseEventHandler(DraggableButtonControl_MouseMove);
            this.MouseUp += new MouseEventHandler(DraggableButtonControl_MouseUp);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draw full circle (ellipse)
            using (Brush brush = new SolidBrush(Color.Blue))
            {
                e.Graphics.FillEllipse(brush, 0, 0, this.Width, this.Height); // Draw a filled ellipse
            }

            // Draw the border
            using (Pen pen = new Pen(Color.DarkBlue, 2))
            {
                e.Graphics.DrawEllipse(pen, 0, 0, this.Width - 1, this.Height - 1); // Border with ellipse
            }


        }

        /// <summary>
        /// Dragging starts only on the left button; the flag stays set until MouseUp, so moves with
        /// the button held keep dragging.
        /// </summary>
        private void DraggableButtonControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDragging = true;
            }
        }

        private void DraggableButtonControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                // Get current mouse position relative to the parent
                int newLeft = this.Left + e.X;

                // Horizontal movement limits
                newLeft = Math.Max(10, Math.Min(this.Parent.Width - this.Width - 10, newLeft));

                if (parentTrackBar != null)
                {
                    // Check if this is Button1 (left button), prevent moving beyond Button2
                    if (parentTrackBar.Button1 == this)
                    {
                        // Button1's right edge may touch Button2's left edge but never pass it, so
                        // the left handle stays left of the right one.
                        if (newLeft >= parentTrackBar.Button2.Left - this.Width)
                        {
                            newLeft = parentTrackBar.Button2.Left - this.Width;
                        }
                    }
                    // Check if this is Button2 (right button), prevent moving beyond Button1
                    else if (parentTrackBar.Button2 == this)
                    {
                        // Button2's left edge is held at or right of Button1's right edge, which
                        // mirrors the Button1 rule.
                        if (newLeft <= parentTrackBar.Button1.Left + parentTrackBar.Button1.Width)
                        {
                            newLeft = parentTrackBar.Button1.Left + parentTrackBar.Button1.Width;
                        }
                    }
                }

                // Set the new location, restricting movement to the x-axis only
                this.Location = new Point(newLeft, this.Parent.Height / 2 - this.Height / 2); // Maintain original y position (center vertically)

                UpdateButtonValue(); // Update value based on button position

                // Called after the value is set, so the parent sees both the new location and the
                // new value.
                parentTrackBar.NotifyButtonMoved(); // Notify TrackBarSliders


            }
        }
        private void DraggableButtonControl_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
        }

        private void UpdateButtonValue()
        {
            int range = this.Parent.Width - this.Width;
            int offset = 10; // Adjust to match your boundary settings

            int buttonPosition = this.Left;
            int parentRange = parentTrackBar.GetRange();

            // Maps the pixel position between both margins to 0..GetRange(). Example: parent width
            // 220, button width 20, so range is 200; Left 10 gives 0, Left 100 with a range of 100
            // gives (90/180)*100 = 50, and the right limit 190 gives the full range value.
            int newValue = (int)(((float)(buttonPosition - offset) / (range - 2 * offset)) * parentRange);

            // Any control that is not Button1 is treated as the right handle.
            if (parentTrackBar.Button1 == this)
            {
                parentTrackBar.SetLeftValue(newValue);
            }
            else
            {
                parentTrackBar.SetRightValue(newValue);
            }
        }


    }


}
