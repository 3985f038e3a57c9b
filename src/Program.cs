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
            //设置通道安全参数
            System.Security.AccessControl.CommonSecurityDescriptor sd =
                new System.Security.AccessControl.CommonSecurityDescriptor
                (false, false, string.Empty);
            System.Security.Principal.SecurityIdentifier sid =
                new System.Security.Principal.SecurityIdentifier(
                System.Security.Principal.WellKnownSidType.WorldSid, null);
            sd.DiscretionaryAcl.AddAccess(
                System.Security.AccessControl.AccessControlType.Allow,
                sid, -1,
                System.Security.AccessControl.InheritanceFlags.None,
                System.Security.AccessControl.PropagationFlags.None);
            //注册信道
            IpcServerChannel channel = Type.GetType("Mono.Runtime") != null ? new IpcServerChannel(ht, null) : NewChannel(ht, sd);
            ChannelServices.RegisterChannel(channel, false);
            //注册服务ProfilerService
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ProfilerService), MyConst.ObjectURI, WellKnownObjectMode.Singleton);
        }

        //Mono 没有这个构造函数
        static IpcServerChannel NewChannel(Hashtable ht, System.Security.AccessControl.CommonSecurityDescriptor sd) {
            return new IpcServerChannel(ht, null, sd);
        }
    }
}
