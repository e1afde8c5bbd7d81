/*
 * Maps mouse releases on the shared image box to region edits on the segmentator, picking the edit
 * from the current tool state, and keeps the radio buttons, the instruction label and the
 * undo/redo buttons in step with that state. The host hands in the image control, the instruction
 * label and the segmentator through the three setters. SetInstructions must run before any tool
 * change, because SetState writes the label without a null check. Merging takes two clicks: the
 * first point is kept in merge and shown as selected, and later clicks merge into it. Every path
 * that leaves the selected-merge stage (tool change, undo, redo, new segmentator, hiding)
 * unselects the kept point first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Segmentation;

namespace Photo_to_Cartoon
{
    public partial class EditColorsControl : UserControl
    {
        /// <summary>
        /// Merging uses two states: MergeFirstNotSelected waits for the first area, and
        /// MergeFirstSelected holds it and merges the next left-clicked area into it.
        /// </summary>
        public enum State { Split, MergeFirstSelected, MergeFirstNotSelected, ReplaceColor, Despeckle };
        public State state;
        /// <summary>
        /// Image point of the first merge area; (-1, -1) means none, and only X is tested for that.
        /// </summary>
        Point merge = new Point(-1, -1);
        ImageControl ctrImage;
        Label lblInstructions;
        Segmentator segmentator;
        /// <summary>
        /// Region size handed to Despeckle on every despeckle click; nothing shown here changes it.
        /// </summary>
        int despeckleSize = 25;

        public EditColorsControl()
        {
            this.InitializeComponent();

            // Gives the color dialog sixteen custom color slots, each set to 0.
            crdReplaceColor.CustomColors = new int[16];
        }

        public void SetImageControl(ImageControl ctrImage)
        {
            this.ctrImage = ctrImage;
            // Routes every mouse release on the picture box to ImageMouseUp.
            this.ctrImage.pbxImage.MouseUp += new MouseEventHandler(ImageMouseUp);
        }
        public void SetInstructions(Label lblInstructions)
        {
            this.lblInstructions = lblInstructions;
        }
        public void SetSegmentator(Segmentator segmentator)
        {
            this.segmentator = segmentator;
            // A pending first merge pick is dropped and the tool goes back to waiting for a first
            // area. The undo/redo buttons then follow the new segmentator's history.
            if (state == State.MergeFirstSelected)
            {
                if (merge.X != -1)
                {
                    segmentator.UnSelect(merge.X, merge.Y);
                    merge = new Point(-1, -1);
                }
                SetState(State.MergeFirstNotSelected);
            }
            SetUndoRedo();
        }
        /// <summary>
        /// Runs undo through the button only when it is enabled, and returns whether it ran.
        /// </summary>
        public bool ClickUndo()
        {
            if (btnUndo.Enabled)
            {
                btnUndo.PerformClick();
                return true;
            }
            return false;
        }
        public bool ClickRedo()
        {
            if (btnRedo.Enabled)
            {
                btnRedo.PerformClick();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Setting Checked on a button that was unchecked raises its CheckedChanged handler, which
        /// calls SetState again. For the merge states this ends in MergeFirstNotSelected, which
        /// also clears merge.
        /// </summary>
        void SetState(State state)
        {
            this.state = state;
            switch (state)
            {
                case State.Split:
                    rdbSplit.Checked = true;
                    rdbMerge.Checked = false;
                    rdbReplace.Checked = false;
                    rdbDespeckle.Checked = false;
                    lblInstructions.Text = English.SPLIT;
                    break;
                case State.MergeFirstNotSelected:
                    rdbSplit.Checked = false;
                    rdbMerge.Checked = true;
                    rdbReplace.Checked = false;
                    rdbDespeckle.Checked = false;
                    // Clears the kept point without unselecting it, so callers unselect beforehand
                    // where a selection exists.
                    merge = new Point(-1, -1);
                    lblInstructions.Text = English.MERGE_FIRST_NOT_SELECTED;
                    break;
                case State.MergeFirstSelected:
                    rdbSplit.Checked = false;
                    rdbMerge.Checked = true;
                    rdbReplace.Checked = false;
                    rdbDespeckle.Checked = false;
                    lblInstructions.Text = English.MERGE_FIRST_SELECTED;
                    break;
                case State.ReplaceColor:
                    rdbSplit.Checked = false;
                    rdbMerge.Checked = false;
                    rdbReplace.Checked = true;
                    rdbDespeckle.Checked = false;
                    lblInstructions.Text = English.REPLACE_COLOR;
                    break;
                case State.Despeckle:
                    rdbSplit.Checked = false;
                    rdbMerge.Checked = false;
                    rdbReplace.Checked = false;
                    rdbDespeckle.Checked = true;
                    lblInstructions.Text = English.DESPECKLE;
                    break;
            }
        }
        public void ImageMouseUp(object sender, MouseEventArgs e)
        {
            // Ignores releases while the panel is hidden and releases outside the picture box, for
            // example after dragging out of it.
            if (!Visible || e.X < 0 || e.Y < 0 || e.X >= ctrImage.pbxImage.Width || e.Y >= ctrImage.pbxImage.Height) return;

            if (state == State.Split)
            {
                segmentator.Split(e.X, e.Y);
            }
            else if (state == State.MergeFirstNotSelected)
            {
                if (merge.X != -1)
                {
                    segmentator.UnSelect(merge.X, merge.Y);
                }
                // Keeps the first pick and highlights its area, then moves to the second stage.
                merge.X = e.X;
                merge.Y = e.Y;
                segmentator.Select(merge.X, merge.Y);
                SetState(State.MergeFirstSelected);
            }
            else if (state == State.MergeFirstSelected)
            {
                // A right click in the second stage moves the first pick to the clicked area
                // instead of merging.
                if (e.Button == MouseButtons.Right)
                {
                    if (merge.X != -1)
                    {
                        segmentator.UnSelect(merge.X, merge.Y);
                    }
                    merge.X = e.X;
                    merge.Y = e.Y;
                    segmentator.Select(merge.X, merge.Y);
                }
                else
                {
                    // The merged area is selected again at the kept point, and the state stays
                    // put. Each further left click therefore merges another area into the same
                    // one.
                    segmentator.Merge(merge.X, merge.Y, e.X, e.Y);
                    segmentator.Select(merge.X, merge.Y);
                }
            }
            else if (state == State.ReplaceColor)
            {
                // The dialog opens on the area's current color. SetColor runs only when the dialog
                // then holds a different color, so cancelling or keeping the color makes no edit.
                Color color = segmentator.GetColor(e.X, e.Y);
                crdReplaceColor.Color = color;
                crdReplaceColor.ShowDialog(this);
                if (crdReplaceColor.Color != color)
                {
                    segmentator.SetColor(crdReplaceColor.Color, e.X, e.Y);
                }
            }
            else if (state == State.Despeckle)
            {
                segmentator.Despeckle(e.X, e.Y, despeckleSize);
            }
            // Any edit can change the history, so the button states are refreshed after every
            // click.
            SetUndoRedo();
        }
        /// <summary>
        /// After the restore the kept merge point may lie in a different area, so the pick is
        /// dropped and merging starts over.
        /// </summary>
        void Undo()
        {
            segmentator.Undo();
            if (state == State.MergeFirstSelected)
            {
                if (merge.X != -1)
                {
                    segmentator.UnSelect(merge.X, merge.Y);
                    merge = new Point(-1, -1);
                }
                SetState(State.MergeFirstNotSelected);
            }
            SetUndoRedo();
        }
        void Redo()
        {
            segmentator.Redo();
            if (state == State.MergeFirstSelected)
            {
                if (merge.X != -1)
                {
                    segmentator.UnSelect(merge.X, merge.Y);
                    merge = new Point(-1, -1);
                }
                SetState(State.MergeFirstNotSelected);
            }
            SetUndoRedo();
        }
        /// <summary>
        /// Both buttons stay disabled until a segmentator is set.
        /// </summary>
        void SetUndoRedo()
        {
            if (segmentator != null && segmentator.Undoable())
            {
                btnUndo.Enabled = true;
            }
            else
            {
                btnUndo.Enabled = false;
            }
            if (segmentator != null && segmentator.Redoable())
            {
                btnRedo.Enabled = true;
            }
            else
            {
                btnRedo.Enabled = false;
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Hiding raises VisibleChanged, which does the cleanup.
            Visible = false;
        }

        private void rdbSplit_CheckedChanged(object sender, EventArgs e)
        {
            // The handler runs for both the old and the new button, so only the newly checked one
            // acts.
            if (rdbSplit.Checked)
            {
                if (state == State.MergeFirstSelected)
                {
                    if (merge.X != -1)
                    {
                        segmentator.UnSelect(merge.X, merge.Y);
                        merge = new Point(-1, -1);
                    }
                }
                SetState(State.Split);
            }
        }

        private void rdbMerge_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbMerge.Checked)
            {
                SetState(State.MergeFirstNotSelected);
            }
        }

        private void rdbReplace_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbReplace.Checked)
            {
                if (state == State.MergeFirstSelected)
                {
                    if (merge.X != -1)
                    {
                        segmentator.UnSelect(merge.X, merge.Y);
                        merge = new Point(-1, -1);
                    }
                }
                SetState(State.ReplaceColor);
            }
        }

        private void rdbDespeckle_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbDespeckle.Checked)
            {
                if (state == State.MergeFirstSelected)
                {
                    if (merge.X != -1)
                    {
                        segmentator.UnSelect(merge.X, merge.Y);
                        merge = new Point(-1, -1);
                    }
                }
                SetState(State.Despeckle);
            }

        }

        private void btnUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }

        private void btnRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private void EditColorsControl_VisibleChanged(object sender, EventArgs e)
        {
            // On hiding, a pending merge pick is cleared and the label falls back to the general
            // steps text.
            if (!Visible)
            {
                if (state == State.MergeFirstSelected)
                {
                    if (merge.X != -1)
                    {
                        segmentator.UnSelect(merge.X, merge.Y);
                        merge = new Point(-1, -1);
                    }
                    SetState(State.MergeFirstNotSelected);
                }
                if (lblInstructions != null && lblInstructions.Text != null)
                {
                    lblInstructions.Text = English.STEPS;
                }
            }
            else
            {
                // On showing, SetState is applied again to restore the current tool's
                // instructions. The null check matters because this event can fire before
                // SetInstructions has run.
                if (lblInstructions != null)
                {
                    SetState(state);
                }
            }
        }

    }
}
