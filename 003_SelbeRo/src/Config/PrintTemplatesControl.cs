/*
 * Shows the print templates kept in program settings in a details list and lets the user add, edit
 * or remove them, or open one in the FastReport designer, from a context menu. Each change loads a
 * fresh ProgramSettings, alters its PrintTemplates list, saves it, rebuilds the list from settings
 * and raises OnTemplateChanged. Every list item carries its PrintTemplate in Tag.
 * GetSelectedTemplate reads that back and gives null unless exactly one item is selected, so the
 * edit, remove, design and item-activate handlers do nothing otherwise.
 */
using DrateVex.LPS.Common;
using DrateVex.LPS.Common.Config;
using SelbeRo.Forms;
using RenveTo;
using FastReport;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SelbeRo.Config
{
    public class PrintTemplatesControl : UserControl
    {
        #region Fields (13) 

        private ColumnHeader colDataQueryTag;
        private ColumnHeader colGrouping;
        private ColumnHeader colFileName;
        private ColumnHeader colName;
        private ColumnHeader colTemplateName;
        private ContextMenuStrip contextMenuStrip1;
        private IContainer components;
        private ListView listView1;
        private ToolStripMenuItem menuAddTemplate;
        private ToolStripMenuItem menuDesignTemplate;
        private ToolStripMenuItem menuEditTemplate;
        private ToolStripMenuItem menuRemoveTemplate;
        private ToolStripSeparator toolStripMenuItem4;

        #endregion Fields 

        #region Constructors (1) 

        public PrintTemplatesControl()
        {
            this.InitializeComponent();

            // Fills the list as soon as the control is built, from whatever settings are saved at
            // that point.
            this.PopulatePrintTemplates();
        }

        #endregion Constructors 

        #region Delegates and Events (1) 

        // Events (1) 

        public event EventHandler OnTemplateChanged;

        #endregion Delegates and Events 

        #region Methods (15) 

        // Private Methods (12) 

        private void PopulatePrintTemplates()
        {
            // Clearing first keeps the rebuild after each save from duplicating rows.
            listView1.Items.Clear();
            // Settings are read anew here, so the rows show the saved state rather than any copy
            // held by the control.
            foreach (PrintTemplate pt in new ProgramSettings().PrintTemplates)
            {
                ListViewItem item = listView1.Items.Add(pt.Description);
                // Subitems are added in the same order as the five columns set up in
                // InitializeComponent; the type column shows LabelTemplateTypes' name for pt.Name.
                item.SubItems.Add(LabelTemplateTypes.GetName(pt.Name));
                item.SubItems.Add(pt.Grouping);
                item.SubItems.Add(pt.DataQueryTag);
                item.SubItems.Add(pt.FileName);
                // GetSelectedTemplate reads the template back from Tag.
                item.Tag = pt;
            }
        }

        private void OnEditTemplate(PrintTemplate pt)
        {
            frmAddEditTemplate form = new frmAddEditTemplate();
            // The form gets pt itself, and on a true result pt replaces the settings entry with
            // the same Id.
            if (form.Execute("Edit Template", pt))
            {
                ProgramSettings s = new ProgramSettings();
                int index = s.PrintTemplates.FindIndex(t => t.Id == pt.Id);
                // When no entry has that Id, nothing is replaced, but settings are still saved,
                // the list is rebuilt and the event is raised.
                if (index >= 0)
                    s.PrintTemplates[index] = pt;
                s.Save();
                this.PopulatePrintTemplates();
                if (this.OnTemplateChanged != null)
                    this.OnTemplateChanged(this, EventArgs.Empty);
            }
        }

        private void OnAddTemplate()
        {
            frmAddEditTemplate form = new frmAddEditTemplate();
            PrintTemplate p = new PrintTemplate();
            // The template type is asked for first. An empty or null result ends the add before
            // the edit form opens.
            p.Name = new FormTemplateType().Execute();
            if (string.IsNullOrEmpty(p.Name))
                return;
            if (form.Execute("Add Template", p))
            {
                ProgramSettings s = new ProgramSettings();
                s.PrintTemplates.Add(p);
                s.Save();
                this.PopulatePrintTemplates();
                if (this.OnTemplateChanged != null)
                    this.OnTemplateChanged(this, EventArgs.Empty);
            }
        }

        private void OnDeleteTemplate(PrintTemplate pt)
        {
            if (MessageBox.Show("Delete selected template?", "Delete Template", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ProgramSettings s = new ProgramSettings();
                // Looks up the stored entry by Id rather than by reference, because settings are
                // reloaded here and hold different objects from the ones in the list.
                s.PrintTemplates.Remove(s.PrintTemplates.Where(t => t.Id == pt.Id).FirstOrDefault());
                s.Save();
                this.PopulatePrintTemplates();
                if (this.OnTemplateChanged != null)
                    this.OnTemplateChanged(this, EventArgs.Empty);
            }
        }

        private void OnDesignTemplate(PrintTemplate pt)
        {
            // The designer work is wrapped in a Task that is run synchronously, so this method
            // returns only once that work is done.
            var task = new Task(() =>
                {
                    using (Report r = new Report())
                    using (System.Data.DataSet dataset = new System.Data.DataSet())
                    {
                        // Sample data comes from the settings folder, in a file named by the
                        // template Id plus ".xml", read with its schema. Without that file, the
                        // designer gets an empty dataset.
                        if (File.Exists(AppSettings.SettingsFolder + pt.Id + ".xml"))
                            dataset.ReadXml(AppSettings.SettingsFolder + pt.Id + ".xml", System.Data.XmlReadMode.ReadSchema);
                        r.Load(pt.FileName);
                        // Registered under the name "DRATEVEX", so data sources in the template refer
                        // to that name.
                        r.RegisterData(dataset, "DRATEVEX");
                        // Makes the report file store the chosen printer when it is saved from the
                        // designer.
                        r.PrintSettings.SavePrinterWithReport = true;
                        r.Design(true);
                    }
                });
            task.RunSynchronously();
        }

        private PrintTemplate GetSelectedTemplate()
        {
            // With no selection or with more than one item selected, the result is null.
            if (listView1.SelectedItems.Count != 1)
                return null;
            return listView1.SelectedItems[0].Tag as PrintTemplate;
        }

        /// <summary>
        /// Runs when an item is activated in the list and opens it for editing, like the Edit menu
        /// item.
        /// </summary>
        private void OnTemplateSelected(object sender, EventArgs e)
        {
            PrintTemplate t = this.GetSelectedTemplate();
            if (t == null) return;
            this.OnEditTemplate(t);
        }

        private void OnAddTemplate(object sender, EventArgs e)
        {
            this.OnAddTemplate();
        }

        private void OnEditTemplate(object sender, EventArgs e)
        {
            PrintTemplate t = this.GetSelectedTemplate();

            if (t == null) return;

            OnEditTemplate(t);
        }

        private void OnRemoveTemplate(object sender, EventArgs e)
        {
            PrintTemplate t = this.GetSelectedTemplate();
            if (t == null) return;
            this.OnDeleteTemplate(t);
        }

        private void OnDesignTemplate(object sender, EventArgs e)
        {
            PrintTemplate t = this.GetSelectedTemplate();
            if (t == null) return;
            OnDesignTemplate(t);
        }

        private void OnMenuOpening(object sender, CancelEventArgs e)
        {
            // Add needs no selection and stays enabled. Design, edit and remove follow the same
            // single-selection rule as GetSelectedTemplate.
            bool canAccess = this.listView1.SelectedItems.Count == 1;
            this.menuAddTemplate.Enabled = true;
            this.menuDesignTemplate.Enabled = canAccess;
            this.menuEditTemplate.Enabled = canAccess;
            this.menuRemoveTemplate.Enabled = canAccess;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the context menu.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        // Windows Form Designer generated code (1) 

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listView1 = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colTemplateName = new System.Windows.Forms.ColumnHeader();
            this.colGrouping = new System.Windows.Forms.ColumnHeader();
            this.colDataQueryTag = new System.Windows.Forms.ColumnHeader();
            this.colFileName = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuAddTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRemoveTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDesignTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colTemplateName,
            this.colGrouping,
            this.colDataQueryTag,
            this.colFileName});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(837, 281);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemActivate += new System.EventHandler(this.OnTemplateSelected);
            // 
            // colName
            // 
            this.colName.Text = "Title";
            this.colName.Width = 108;
            // 
            // colTemplateName
            // 
            this.colTemplateName.Text = "Type";
            this.colTemplateName.Width = 161;
            // 
            // colGrouping
            // 
            this.colGrouping.Text = "Grouping";
            this.colGrouping.Width = 156;
            // 
            // colDataQueryTag
            // 
            this.colDataQueryTag.Text = "Data Tag Query";
            this.colDataQueryTag.Width = 208;
            // 
            // colFileName
            // 
            this.colFileName.Text = "File Name";
            this.colFileName.Width = 476;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAddTemplate,
            this.menuEditTemplate,
            this.menuRemoveTemplate,
            this.toolStripMenuItem4,
            this.menuDesignTemplate});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(127, 98);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.OnMenuOpening);
            // 
            // menuAddTemplate
            // 
            this.menuAddTemplate.Name = "menuAddTemplate";
            this.menuAddTemplate.Size = new System.Drawing.Size(126, 22);
            this.menuAddTemplate.Text = "Add...";
            this.menuAddTemplate.Click += new System.EventHandler(this.OnAddTemplate);
            // 
            // menuEditTemplate
            // 
            this.menuEditTemplate.Name = "menuEditTemplate";
            this.menuEditTemplate.Size = new System.Drawing.Size(126, 22);
            this.menuEditTemplate.Text = "Edit...";
            this.menuEditTemplate.Click += new System.EventHandler(this.OnEditTemplate);
            // 
            // menuRemoveTemplate
            // 
            this.menuRemoveTemplate.Name = "menuRemoveTemplate";
            this.menuRemoveTemplate.Size = new System.Drawing.Size(126, 22);
            this.menuRemoveTemplate.Text = "Remove...";
            this.menuRemoveTemplate.Click += new System.EventHandler(this.OnRemoveTemplate);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(123, 6);
            // 
            // menuDesignTemplate
            // 
            this.menuDesignTemplate.Name = "menuDesignTemplate";
            this.menuDesignTemplate.Size = new System.Drawing.Size(126, 22);
            this.menuDesignTemplate.Text = "Design...";
            this.menuDesignTemplate.Click += new System.EventHandler(this.OnDesignTemplate);
            // 
            // PrintTemplatesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Name = "PrintTemplatesControl";
            this.Size = new System.Drawing.Size(837, 281);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Methods 
    }
}
