/*
 * Builds one running copy of the program for all tests. It copies the smileys and style.css from
 * the build output into a fresh temp folder, makes that the working directory, writes Config.xml
 * through Settings and starts ExMain with its own message loop on an STA thread. Tests reach that
 * thread through OnUi, CallMain and Call, which use Invoke and reflection for private members, and
 * they poll with WaitFor and WaitForForm. Parallel runs are turned off because the working
 * directory and the singletons belong to the whole process.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Model;
using View;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Communication and UserDatabase are one per process, so every test shares one program: a
    /// working folder with a Config.xml made by Settings, and ExMain started on its own UI thread
    /// as Program starts it. Everything stays on 127.0.0.1 (interface "lo").
    /// </summary>
    public class AppFixture : IDisposable
    {
        public const int UdpPort = 19090;
        public const int TcpPort = 19091;

        public ExMain Main { get; private set; }
        public string WorkDir { get; private set; }
        public NameValueCollection Source { get; private set; }

        public AppFixture()
        {
            WorkDir = Path.Combine(Path.GetTempPath(), "lanim-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(WorkDir);
            string output = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(WorkDir, "smileys"));
            foreach (string file in Directory.GetFiles(Path.Combine(output, "smileys")))
                File.Copy(file, Path.Combine(WorkDir, "smileys", Path.GetFileName(file)));
            File.Copy(Path.Combine(output, "style.css"), Path.Combine(WorkDir, "style.css"));
            foreach (string dir in new[] { "temp", "history", "files" })
                Directory.CreateDirectory(Path.Combine(WorkDir, dir));
            // The program opens temp, history, files and style.css by relative paths, so the
            // working directory must be set before ExMain is built.
            Directory.SetCurrentDirectory(WorkDir);

            Source = new NameValueCollection
            {
                { "UserName", "Tester" }, { "UdpPort", UdpPort.ToString() }, { "TcpPort", TcpPort.ToString() },
                { "FilePort", "19092" }, { "CountdownTimer", "60" }, { "ConfirmTimer", "60" },
                { "EnableHistory", "True" }, { "HistoryPath", "history" }, { "EnableCssHistory", "True" },
                { "CssHistoryPath", "style.css" }, { "EnableCssMessageLog", "False" }, { "CssMessageLogPath", "style.css" },
                { "FilePath", "files" }, { "NetworkInterfaceID", "lo" }, { "SaveToXML", "True" }, { "SaveToRegistry", "False" },
            };
            NameValueCollection config = new Settings(Source).Configuration;
            config.Add("Guid", Guid.NewGuid().ToString());
            // Source gets the same Guid as the saved configuration, so it matches what Config.xml
            // holds.
            Source.Add("Guid", config["Guid"]);
            Configuration.SaveToXML(config);

            ManualResetEvent started = new ManualResetEvent(false);
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                // A culture that does not read dd.MM.yyyy by itself.
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
                try
                {
                    Main = new ExMain();
                    // started is set only once the form is first shown, so the constructor returns
                    // when Main can take Invoke calls. A failure in the constructor or in Run also
                    // sets it, and the exception is then thrown again on the test thread.
                    Main.Shown += (s, e) => started.Set();
                    Application.Run(Main);
                }
                catch (Exception e)
                {
                    failure = e;
                    started.Set();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            // As a background thread, the message loop does not keep the test process alive once
            // the tests end.
            ui.IsBackground = true;
            ui.Start();
            // After 60 seconds the wait returns without throwing, so if neither Shown nor a
            // failure came, Main may be unusable.
            started.WaitOne(TimeSpan.FromSeconds(60));
            if (failure != null)
                throw failure;
        }

        public T OnUi<T>(Func<T> func)
        {
            // Invoke runs the delegate on the UI thread and returns its result as object, hence
            // the cast; exceptions thrown there reach the caller.
            return (T)Main.Invoke(func);
        }

        public void OnUi(Action action)
        {
            Main.Invoke(action);
        }

        /// <summary>
        /// Calls a private member of ExMain on the UI thread.
        /// </summary>
        public object CallMain(string method, params object[] args)
        {
            return OnUi(() => Call(method, args));
        }

        /// <summary>
        /// Calls a private member of ExMain on the current thread, which must be the UI thread.
        /// </summary>
        public object Call(string method, params object[] args)
        {
            // Only non-public instance methods are searched; the arguments must match the method's
            // parameters in count and type.
            return typeof(ExMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Main, args);
        }

        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                // With the default 20 seconds and a 50 ms pause, the condition is checked roughly
                // 400 times before the TimeoutException.
                if (DateTime.Now > end)
                    throw new TimeoutException("Condition not met in time");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Waits for an open window that the program shows by itself, such as a modal dialog.
        /// </summary>
        public Form WaitForForm(Func<Form, bool> match)
        {
            Form found = null;
            // Application.OpenForms is read on the UI thread on each poll, and found keeps the
            // first visible form that matches.
            WaitFor(() => (found = OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f)))) != null);
            return found;
        }

        public static string MessageBoxText(Form box)
        {
            // The field is looked up by name, so this works only where the running Windows Forms
            // implementation has that private field.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        public void Dispose()
        {
            // Deletes the working folder together with everything the program wrote into it.
            Directory.Delete(WorkDir, true);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
