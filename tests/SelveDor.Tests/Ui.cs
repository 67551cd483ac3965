using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelveDor.Tests
{
    /// <summary>
    /// Starts the stand-in engine on a free loopback port, points the Host and Port settings at
    /// it (in memory only), then starts the program as Program.Main does, on a thread of its own
    /// that runs the message loop, and runs test code on that thread.
    /// </summary>
    static class Ui
    {
        private static MainForm form;

        /// <summary>
        /// The stand-in engine the program connects to at start, with its default devices.
        /// </summary>
        public static readonly StandIn.Engine Engine = new StandIn.Engine(0, StandIn.Engine.DefaultDevices);

        /// <summary>
        /// The program's Properties.Settings.Default (internal to it). Never Save() it in tests.
        /// </summary>
        public static ApplicationSettingsBase Settings
        {
            get
            {
                return (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("SelveDor.Properties.Settings")
                    .GetProperty("Default").GetValue(null, null);
            }
        }

        public static MainForm Form
        {
            get
            {
                lock (typeof(Ui))
                {
                    if (form == null)
                    {
                        // The program saves its settings when it closes: keep them in a
                        // folder of this run's own, away from the user's.
                        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "SelveDor.Tests." + Guid.NewGuid()));
                        Engine.Start();
                        Settings["Host"] = "127.0.0.1";
                        Settings["Port"] = Engine.Port.ToString();
                        ManualResetEvent shown = new ManualResetEvent(false);
                        Thread thread = new Thread(() =>
                        {
                            MainForm f = MainForm.GetInstance();
                            f.Load += (s, e) => shown.Set();
                            Application.Run(f);
                        });
                        thread.IsBackground = true;
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                        shown.WaitOne();
                        form = MainForm.GetInstance();
                    }
                    return form;
                }
            }
        }

        /// <summary>
        /// The first control of type T found under parent, depth first.
        /// </summary>
        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A private instance field of owner, for a control or dialog no public member reaches.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static T Run<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public static void Run(Action a)
        {
            Form.Invoke(a);
        }
    }
}
