/*
 * Starts the service through a private method and opens the form. It then checks the mode of the
 * /tmp file, sends two statements over IPC and checks that they appear in order.
 */
using FishSQLProfilerLibrary;
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;
using Xunit;

namespace FishSQLProfiler.Tests {
    public class SQLProfilerFormTests {
        [Fact]
        public void ListsSentSQLInOrder() {
            // RegisterService is non-public, so reflection invokes it as a static method with no
            // arguments.
            Type.GetType("FishSQLProfiler.Program, FishSQLProfiler").GetMethod("RegisterService", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            SQLProfilerForm form = new SQLProfilerForm();
            form.Show();
            // stat prints the octal mode, and 600 means only the owner may read and write.
            Assert.Equal("600\n", Process.Start(new ProcessStartInfo("stat", "-c %a /tmp/FishSQLProfiler") { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd());
            ChannelServices.RegisterChannel(new IpcClientChannel(new Hashtable { ["name"] = "client" }, null), false);
            ProfilerService service = (ProfilerService)Activator.GetObject(typeof(ProfilerService), "ipc://" + MyConst.ChannelPortName + "/" + MyConst.ObjectURI);
            service.AddSQL("select 1");
            service.AddSQL("update t\r\nset a = 2");
            // Each AddSQL returns after its handler queued an append, and DoEvents runs those
            // appends before the check.
            Application.DoEvents();
            Assert.Equal("select 1\r\nupdate t\r\nset a = 2\r\n", form.Controls[0].Text);
        }
    }
}
