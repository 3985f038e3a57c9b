/*
 * Starts an IPC remoting server that exposes ProfilerService as a singleton, then runs the
 * profiler form. If registration throws, the error is shown and the app exits without a UI. On
 * Windows the pipe gets an ACL for the current user; on Mono the pipe file's permissions are
 * restricted with chmod instead.
 */
using FishSQLProfilerLibrary; 
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;

namespace FishSQLProfiler {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try {
                // Registration runs before the form opens.
                RegisterService();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "FishSQLProfiler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Application.Run(new SQLProfilerForm());
        }

        static void RegisterService() {
            Hashtable ht = new Hashtable();
            ht["name"] = "ipc";
            ht["priority"] = "20";
            ht["portName"] = MyConst.ChannelPortName;//服务端管道名称
            // Checking for this type is how the code tells Mono from the .NET Framework.
            bool mono = Type.GetType("Mono.Runtime") != null;
            //设置通道安全参数
            System.Security.AccessControl.CommonSecurityDescriptor sd =
                new System.Security.AccessControl.CommonSecurityDescriptor
                (false, false, string.Empty);
            if (!mono) {
                // The ACE grants every right (mask -1) to the current user's SID only.
                System.Security.Principal.SecurityIdentifier sid =
                    System.Security.Principal.WindowsIdentity.GetCurrent().User;
                sd.DiscretionaryAcl.AddAccess(
                    System.Security.AccessControl.AccessControlType.Allow,
                    sid, -1,
                    System.Security.AccessControl.InheritanceFlags.None,
                    System.Security.AccessControl.PropagationFlags.None);
            }
            //注册信道
            IpcServerChannel channel = mono ? new IpcServerChannel(ht, null) : NewChannel(ht, sd);
            // 384 decimal equals octal 0600, giving the owner read and write access.
            if (mono) chmod(System.IO.Path.GetTempPath() + MyConst.ChannelPortName, 384);//0600
            // The second argument turns on channel security only on Windows.
            ChannelServices.RegisterChannel(channel, !mono);
            //注册服务ProfilerService
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ProfilerService), MyConst.ObjectURI, WellKnownObjectMode.Singleton);
        }

        //Mono 没有这个构造函数
        static IpcServerChannel NewChannel(Hashtable ht, System.Security.AccessControl.CommonSecurityDescriptor sd) {
            // Keeping this call in its own method means it is only JIT-compiled when called, which
            // happens only off Mono.
            return new IpcServerChannel(ht, null, sd);
        }

        [System.Runtime.InteropServices.DllImport("libc")]
        static extern int chmod(string path, int mode);
    }
}
