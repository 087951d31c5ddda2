using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

// Windows are shown for real (under Xvfb), one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BuilderEditor.Tests
{
    /// <summary>
    /// Drives a program's windows the way a user does: a timer on the program's own thread keeps
    /// ticking inside every modal loop, hands each newly opened window to the test once, and the
    /// test answers it (reads it, types, presses a button).
    /// </summary>
    internal static class Ui
    {
        /// <summary>Runs <paramref name="start"/>; <paramref name="answer"/> gets every new window.</summary>
        public static void Run(Action start, Action<Form> answer)
        {
            var seen = new HashSet<Form>();
            Exception failure = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Snapshot())
                {
                    if (!form.Visible || !seen.Add(form)) continue;
                    Form current = form;
                    // Deferred so that a window the answer opens runs its own modal loop freely.
                    current.BeginInvoke((MethodInvoker)delegate
                    {
                        try { answer(current); }
                        catch (Exception e) { failure = failure ?? e; current.Close(); }
                    });
                }
            };
            timer.Start();
            try { start(); }
            finally { timer.Stop(); timer.Dispose(); }
            if (failure != null) throw new Exception("Answering a window failed", failure);
        }

        private static List<Form> Snapshot()
        {
            var forms = new List<Form>();
            foreach (Form f in Application.OpenForms) forms.Add(f);
            return forms;
        }

        /// <summary>Calls a program's private static Main.</summary>
        public static void Main(Type program)
        {
            MethodInfo main = program.GetMethod("Main", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try { main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { new string[0] }); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>
        /// Runs <c>mono</c> with <paramref name="arguments"/> and the environment variables given
        /// (name, value, name, value …); returns its exit code and its output. A run that does not
        /// end within <paramref name="seconds"/> fails the test with <paramref name="hung"/>.
        /// </summary>
        public static int RunMono(string arguments, int seconds, string hung, out string output, params string[] environment)
        {
            var start = new ProcessStartInfo("mono", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            for (int i = 0; i < environment.Length; i += 2)
                start.EnvironmentVariables[environment[i]] = environment[i + 1];
            using (Process process = Process.Start(start))
            {
                Task<string> stdout = process.StandardOutput.ReadToEndAsync();
                Task<string> stderr = process.StandardError.ReadToEndAsync();
                if (!process.WaitForExit(seconds * 1000))
                {
                    process.Kill();
                    Assert.Fail(hung);
                }
                output = stdout.Result + stderr.Result;
                return process.ExitCode;
            }
        }

        /// <summary>True for a message box; its text is read from Mono's message box form.</summary>
        public static bool IsMessageBox(Form form)
        {
            return form.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm";
        }

        public static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        /// <summary>Answers a message box or dialog as if the button for <paramref name="result"/> were pressed.</summary>
        public static void Press(Form form, DialogResult result)
        {
            form.DialogResult = result;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            Assert.True(found.Length == 1, "No control named " + name);
            return (T)found[0];
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }
    }
}
