using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace PSTConverterWizard.Tests
{
    /// <summary>
    /// Opens the program's own window on one shared UI thread, answers its message boxes the way a
    /// user would (a timer on the UI thread clicks a button of the open box) and reads its members.
    /// </summary>
    public sealed class WindowHarness : IDisposable
    {
        private static readonly Control Host = StartUiThread();
        // Only the newest window's harness answers message boxes: one left by a failed test
        // would otherwise answer the next test's questions with its own answer.
        private static WindowHarness current;
        private readonly System.Windows.Forms.Timer dismisser;
        public readonly MainWindow Window;
        public readonly List<string> Messages = new List<string>();
        // The threads of the message boxes answered, in the order the answers reached them.
        public readonly List<Thread> BoxThreads = new List<Thread>();
        public string Answer = "OK";
        public string OpenFiles;

        public WindowHarness()
        {
            current = this;
            Host.Invoke(new MethodInvoker(() => { }));
            Window = (MainWindow)Host.Invoke(new Func<MainWindow>(() => new MainWindow()));
            dismisser = Ui(() => new System.Windows.Forms.Timer { Interval = 200 });
            dismisser.Tick += (s, e) => DismissMessageBoxes();
            Ui(() => { dismisser.Start(); Window.Show(); });
            Wait(() => Get<string>("strTempDirectory") != null || Get<string>("strTempRoot") != null);
        }

        private static Control StartUiThread()
        {
            Control host = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                host = new Control();
                host.CreateControl();
                IntPtr handle = host.Handle;
                FieldInfo queues = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MessageQueues", BindingFlags.Static | BindingFlags.NonPublic);
                queues.SetValue(null, new QueueTable((IDictionary)queues.GetValue(null)));
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            // When the run ends (the test domain unloads, or the process exits), the UI thread's
            // forms are disposed and its loop ends before the unload's finalizer frees their fonts
            // under a thread that still runs.
            EventHandler end = (s, e) =>
            {
                if (!thread.IsAlive) return;
                host.Invoke(new MethodInvoker(() =>
                {
                    foreach (Form form in OpenForms().Where(f => !f.InvokeRequired)) form.Dispose();
                    Application.ExitThread();
                }));
                thread.Join();
            };
            AppDomain.CurrentDomain.DomainUnload += end;
            AppDomain.CurrentDomain.ProcessExit += end;
            return host;
        }

        // Mono's X11 driver keeps a list of started timers for each thread and walks it in that
        // thread's loop, but takes a stopped timer out of the list of the thread that last started
        // it, from whichever thread stops it. Its hover timer is shared by all threads: a job's
        // message box under the pointer starts and stops it on the job's thread, so the window's
        // loop, or the box's, found its list changed under its walk and ended. Here a list leaves
        // a removal from another thread to its own thread, which makes it before its next walk.
        private sealed class TimerList : ArrayList
        {
            private readonly Thread owner;
            private readonly ArrayList removed = new ArrayList();

            public TimerList(Thread owner, ICollection timers) : base(timers) { this.owner = owner; }

            public override void Remove(object timer)
            {
                if (Thread.CurrentThread == owner) base.Remove(timer);
                else lock (removed) removed.Add(timer);
            }

            public override int Count { get { TakeOutRemoved(); return base.Count; } }

            // A walk goes over a copy: the enumerator reads Count, which may take out removals.
            public override IEnumerator GetEnumerator() { TakeOutRemoved(); return ToArray().GetEnumerator(); }

            private void TakeOutRemoved()
            {
                if (Thread.CurrentThread != owner) return;
                lock (removed)
                {
                    foreach (object timer in removed) base.Remove(timer);
                    removed.Clear();
                }
            }
        }

        /// <summary>The driver's table of the threads' queues: each queue filed in it gets a TimerList.</summary>
        private sealed class QueueTable : Hashtable
        {
            public QueueTable(IDictionary queues) { foreach (DictionaryEntry queue in queues) this[queue.Key] = queue.Value; }

            public override object this[object thread]
            {
                // A timer stopped on two threads at once has no thread left when the second asks.
                get { return thread == null ? null : base[thread]; }
                set
                {
                    FieldInfo timers = value.GetType().GetField("timer_list", BindingFlags.Instance | BindingFlags.NonPublic);
                    timers.SetValue(value, new TimerList((Thread)thread, (ICollection)timers.GetValue(value)));
                    lock (SyncRoot) base[thread] = value;
                }
            }
        }

        public T Ui<T>(Func<T> func) { return (T)Host.Invoke(func); }

        public void Ui(Action action) { Host.Invoke(action); }

        public T Get<T>(string name)
        {
            Type type = typeof(MainWindow);
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null) return (T)field.GetValue(Window);
            return (T)type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Window);
        }

        public void Set(string name, object value)
        {
            Type type = typeof(MainWindow);
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null) field.SetValue(Window, value);
            else type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Window, value);
        }

        public object Call(string name, params object[] args)
        {
            return typeof(MainWindow).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(Window, args);
        }

        public T Control<T>(string name) where T : Control { return Get<T>(name); }

        /// <summary>Waits until the condition holds, for at most the given seconds.</summary>
        public static void Wait(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("The window did not get there in time.");
                Thread.Sleep(100);
            }
        }

        private void DismissMessageBoxes()
        {
            if (current != this) return;
            foreach (Form form in OpenForms())
            {
                Button open = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
                if (open != null && OpenFiles != null && form.Visible)
                {
                    AllControls(form).OfType<ComboBox>().First(c => c.Name == "fileNameComboBox" || c.DropDownStyle == ComboBoxStyle.DropDown).Text = OpenFiles;
                    OpenFiles = null;
                    form.BeginInvoke(new MethodInvoker(open.PerformClick));
                    continue;
                }
                if (form.GetType().Name != "MessageBoxForm" || form.Tag as string == "answered") continue;
                form.Tag = "answered";
                FieldInfo textField = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                lock (Messages) Messages.Add(textField != null ? (string)textField.GetValue(form) : form.Text);
                Button button = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == Answer)
                    ?? AllControls(form).OfType<Button>().First();
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    lock (BoxThreads) BoxThreads.Add(Thread.CurrentThread);
                    button.PerformClick();
                }));
            }
        }

        private static List<Form> OpenForms()
        {
            // Mono changes the list under this lock as another thread's box opens or closes.
            lock (Application.OpenForms) return Application.OpenForms.Cast<Form>().ToList();
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child)) yield return grandChild;
            }
        }

        public void Dispose()
        {
            Ui(() => { dismisser.Stop(); Window.Hide(); });
        }
    }
}
