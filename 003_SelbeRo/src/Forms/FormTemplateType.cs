/*
 * Lists every PrintLabelTypes member as a row of its name and description in a single-select list,
 * and Execute returns the chosen name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ABM_RTP_Common.Common.Extension;
using DrateVex.Interface.LabelPrinting;

namespace SelbeRo.Forms
{
    /// <summary>
    /// Asks which label type a new template is for.
    /// </summary>
    public class FormTemplateType : Form
    {
        /// <summary>
        /// With HideSelection off, the chosen row stays highlighted while the buttons have focus.
        /// </summary>
        private readonly ListView listTypes = new ListView
        {
            View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false,
            Left = 12, Top = 12, Width = 560, Height = 300
        };

        public FormTemplateType()
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 416, Top = 322 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 497, Top = 322 };
            listTypes.Columns.Add("Type", 230);
            listTypes.Columns.Add("Description", 310);
            // The row text is the member name, which Execute returns; the description goes in the
            // second column.
            foreach (PrintLabelTypes type in Enum.GetValues(typeof(PrintLabelTypes)))
                listTypes.Items.Add(type.ToString()).SubItems.Add(type.GetDescription());
            // Activating a row, by double-click or Enter, closes the dialog with OK, just as the
            // OK button does.
            listTypes.ItemActivate += (s, e) => { DialogResult = DialogResult.OK; };

            Text = "Template Type";
            ClientSize = new Size(584, 357);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { listTypes, ok, cancel });
        }

        /// <summary>
        /// The chosen PrintLabelTypes member's name, or "" when cancelled or nothing is chosen.
        /// </summary>
        public string Execute()
        {
            // Pressing OK with no row selected also returns "". With MultiSelect off, the selected
            // count is at most one.
            if (ShowDialog() != DialogResult.OK || listTypes.SelectedItems.Count != 1)
                return "";
            return listTypes.SelectedItems[0].Text;
        }
    }
}
