/*
 * Lays out a fixed dialog with a read-only type label, four text rows and a browse button for the
 * report file. Execute loads a PrintTemplate into the controls and shows the dialog modally. On OK
 * it copies the four texts back. The Title box edits Description, and Name and Id stay unchanged.
 */
using System.Drawing;
using System.Windows.Forms;
using DrateVex.LPS.Common;

namespace SelbeRo.Forms
{
    /// <summary>
    /// Edits a template's title, grouping, data tag query and report file.
    /// </summary>
    public class frmAddEditTemplate : Form
    {
        /// <summary>
        /// Shows the description of the template's type as LabelTemplateTypes.GetName gives it; an
        /// unknown name is shown as it stands.
        /// </summary>
        private readonly Label lblType = new Label { Left = 110, Top = 15, Width = 380 };
        private readonly TextBox txtTitle;
        private readonly TextBox txtGrouping;
        private readonly TextBox txtDataQueryTag;
        private readonly TextBox txtFileName;

        public frmAddEditTemplate()
        {
            Controls.Add(new Label { Text = "Type:", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(lblType);
            txtTitle = AddField("Title:", 1);
            txtGrouping = AddField("Grouping:", 2);
            txtDataQueryTag = AddField("Data Tag Query:", 3);
            txtFileName = AddField("File Name:", 4);
            // The box starts at left 110 and is 380 wide, so narrowing it by 36 ends it at 454.
            // That leaves room for the 30-wide browse button from 460 to 490.
            txtFileName.Width -= 36;
            var browse = new Button { Text = "...", Left = 460, Top = txtFileName.Top - 1, Width = 30 };
            browse.Click += (s, e) =>
            {
                // The dialog opens on the current file name and lists .frx files first. Only OK
                // replaces the text.
                using (var dialog = new OpenFileDialog { Filter = "Report files (*.frx)|*.frx|All files (*.*)|*.*", FileName = txtFileName.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        txtFileName.Text = dialog.FileName;
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 334, Top = 160 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 415, Top = 160 };
            Controls.AddRange(new Control[] { browse, ok, cancel });

            ClientSize = new Size(502, 195);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Shows the template; OK writes the fields into it and returns true, Cancel leaves it.
        /// </summary>
        public bool Execute(string caption, PrintTemplate template)
        {
            Text = caption;
            lblType.Text = LabelTemplateTypes.GetName(template.Name);
            txtTitle.Text = template.Description;
            txtGrouping.Text = template.Grouping;
            txtDataQueryTag.Text = template.DataQueryTag;
            txtFileName.Text = template.FileName;
            if (ShowDialog() != DialogResult.OK)
                return false;
            template.Description = txtTitle.Text;
            template.Grouping = txtGrouping.Text;
            template.DataQueryTag = txtDataQueryTag.Text;
            template.FileName = txtFileName.Text;
            return true;
        }

        /// <summary>
        /// Row r puts the box at top 12 + 28r, so rows 1 to 4 sit at 40, 68, 96 and 124, below the
        /// type line at 15. Each label goes 3 lower to line up with its box's text.
        /// </summary>
        private TextBox AddField(string caption, int row)
        {
            var box = new TextBox { Left = 110, Top = 12 + row * 28, Width = 380 };
            Controls.Add(new Label { Text = caption, Left = 12, Top = box.Top + 3, AutoSize = true });
            Controls.Add(box);
            return box;
        }
    }
}
