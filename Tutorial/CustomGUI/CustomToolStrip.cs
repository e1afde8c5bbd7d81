/*
 * A ToolStrip that can take the first click on an inactive window. Normally the window answers
 * that click's mouse-activate message with "activate and eat", so the click only activates the
 * window; with ClickThrough on, the answer becomes "activate" and the click also reaches the
 * clicked button.
 */
using System;
using System.Windows.Forms;

namespace CustomGUI
{
    public class CustomToolStrip : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        private bool clickThrough = false;

        /// <summary>
        /// When true, the click that activates the window also clicks the button under it.
        /// </summary>
        public bool ClickThrough
        {
            get { return this.clickThrough; }
            set { this.clickThrough = value; }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (this.clickThrough && m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr)MA_ACTIVATE;
            }
        }
    }
}
