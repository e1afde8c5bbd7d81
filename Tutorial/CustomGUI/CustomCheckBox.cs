/*
 * A ToolStrip item that hosts a CheckBox. CheckBoxControl is the hosted box, Checked reads and
 * sets its Checked, and the item's Click is raised once when the box is clicked: some hosts pass
 * the box's Click on to the item and some do not, so the box raises it itself when the host did not.
 */
using System;
using System.Windows.Forms;

namespace CustomGUI
{
    public class CustomCheckBox : ToolStripControlHost
    {
        /// <summary>
        /// Set when the item's Click has been raised during the current click on the box.
        /// </summary>
        private bool clicked;

        public CustomCheckBox()
            : base(new HostedCheckBox())
        {
            ((HostedCheckBox)this.Control).host = this;
            // Mono's host disposes the box from its finalizer as well, which throws when the box's
            // double buffer was finalized first (as at exit, when the player was only hidden).
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The hosted CheckBox.
        /// </summary>
        public CheckBox CheckBoxControl
        {
            get { return (CheckBox)this.Control; }
        }

        /// <summary>
        /// The hosted box's checked state.
        /// </summary>
        public bool Checked
        {
            get { return this.CheckBoxControl.Checked; }
            set { this.CheckBoxControl.Checked = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            this.clicked = true;
            base.OnClick(e);
        }

        private class HostedCheckBox : CheckBox
        {
            public CustomCheckBox host;

            protected override void OnClick(EventArgs e)
            {
                // The box toggles and raises its own Click first, so the item's handlers see the
                // new Checked value.
                host.clicked = false;
                base.OnClick(e);
                if (!host.clicked)
                {
                    host.OnClick(e);
                }
            }
        }
    }
}
