/*
 * Displays each reported SQL string on its own line.
 */
using FishSQLProfilerLibrary;
using System.Windows.Forms;

namespace FishSQLProfiler {
    public class SQLProfilerForm : Form {
        TextBox sqlText = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public SQLProfilerForm() {
            Text = "FishSQLProfiler";
            Controls.Add(sqlText);
            // BeginInvoke queues the append on the UI thread, which needs the form's handle to
            // exist.
            ProfilerService.SQLAdded += sql => BeginInvoke((MethodInvoker)(() => sqlText.AppendText(sql + "\r\n")));
        }
    }
}
