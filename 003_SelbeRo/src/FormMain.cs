/*
 * Builds the main window from a Service menu and the template list. It watches for a message from
 * a second running copy. The message filter is registered in the constructor and removed when the
 * form closes. PreFilterMessage swallows only WM_SHOW_RUNNING_COPY, which brings this window
 * forward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrateVex.LPS.Common.Config;
using SelbeRo.Config;

namespace SelbeRo
{
    /// <summary>
    /// The main window: the print templates, and a Service menu that runs the switches of
    /// DrateVex.LPS.Service.exe.
    /// </summary>
    public class FormMain : Form, IMessageFilter
    {
        /// <summary>
        /// The thread message that a second copy of SelbeRo posts to this one before it exits.
        /// </summary>
        internal const int WM_SHOW_RUNNING_COPY = 1824;

        public FormMain()
        {
            var service = new ToolStripMenuItem("&Service");
            service.DropDownItems.Add("&Install...", null, (s, e) => ServiceHelper.Execute("install"));
            service.DropDownItems.Add("&Uninstall", null, (s, e) => ServiceHelper.Execute("uninstall"));
            service.DropDownItems.Add(new ToolStripSeparator());
            service.DropDownItems.Add("S&tart", null, (s, e) => ServiceHelper.Execute("start"));
            service.DropDownItems.Add("St&op", null, (s, e) => ServiceHelper.Execute("stop"));
            service.DropDownItems.Add(new ToolStripSeparator());
            // Only the interactive switch goes through ExecuteNoWait; the other four use Execute.
            service.DropDownItems.Add("Run &Interactive", null, (s, e) => ServiceHelper.ExecuteNoWait("interactive"));
            var menu = new MenuStrip();
            menu.Items.Add(service);

            Text = AppInfo.Title;
            ClientSize = new Size(837, 305);
            // Added before the menu so that the menu is docked first and the Fill control takes
            // the space left below it.
            Controls.Add(new PrintTemplatesControl { Dock = DockStyle.Fill });
            Controls.Add(menu);
            MainMenuStrip = menu;
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_SHOW_RUNNING_COPY)
                return false;
            // The window is restored from minimized before it is activated. Returning true
            // consumes the message so that it goes no further.
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Activate();
            return true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Application.RemoveMessageFilter(this);
            base.OnFormClosed(e);
        }
    }
}
