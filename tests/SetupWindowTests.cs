/*
 * Drives the OkruzenjeSetup window directly, calling WinForms handlers by reflection and comparing
 * control texts with strings from Base.GetMessage. Parallel runs are disabled because the tests
 * share process-wide state: Application.OpenForms and Application.Idle, environment variables, the
 * installer log file and the registry folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Altetro.Tests
{
    public class SetupWindowTests
    {
        /// <summary>
        /// Searches the whole control tree, including nested children, and takes the first match.
        /// If no control has the name, indexing the empty result throws, so a renamed control fails
        /// the test here.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Invokes a protected or private instance method by name, so the tests can raise mouse,
        /// key and click handling without real input.
        /// </summary>
        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// The field is looked up on MyButton, not on the runtime type, because a private field is
        /// only found on the class that declares it; this is why the same helper works for both
        /// ProcesBtn and ExitBtn.
        /// </summary>
        static int ImageCount(Control button)
        {
            return ((ImageList)typeof(MyButton).GetField("ButtonImg", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(button)).Images.Count;
        }

        [Fact]
        public void MainOpensTheSetupWindow()
        {
            Form shown = null;
            EventHandler idle = null;
            // Main runs a message loop that returns only once its form closes, so the checks run
            // from an Idle handler after the form opens. The handler unsubscribes itself first, so
            // it runs once.
            idle = (s, e) =>
            {
                if (Application.OpenForms.Count == 0)
                    return;
                Application.Idle -= idle;
                shown = Application.OpenForms[0];
                try
                {
                    Assert.IsType<OkruzenjeSetup>(shown);
                    Assert.Equal(Base.GetMessage("formTitle"), shown.Text);
                    Assert.Equal(Base.GetMessage("title"), Find<Label>(shown, "lblTitle").Text);
                    Assert.Equal(Base.GetMessage("hintIntro"), Find<Label>(shown, "label1").Text);
                    Assert.Equal(new[] { Base.GetMessage("lblStatus"), Base.GetMessage("lblVisual"), Base.GetMessage("lblSqlCe"), Base.GetMessage("lblWinrar") },
                        new[] { Find<Label>(shown, "lblStatus").Text, Find<Label>(shown, "lblVisual").Text, Find<Label>(shown, "lblSqlCe").Text, Find<Label>(shown, "lblWinrar").Text });
                    Assert.Equal(Base.GetMessage("chkWinRar"), Find<CheckBox>(shown, "chkWinRar").Text);
                    Assert.Equal(Base.GetMessage("btnInstall"), Find<ProcesBtn>(shown, "btnInstall").Text);
                    Assert.Equal(Base.GetMessage("exit"), Find<ExitBtn>(shown, "btnExit").Text);
                    Assert.Equal(2, ImageCount(Find<ProcesBtn>(shown, "btnInstall")));
                    Assert.Equal(2, ImageCount(Find<ExitBtn>(shown, "btnExit")));
                }
                finally
                {
                    // Closing the form here is what ends the message loop that Main started.
                    shown.Close();
                }
            };
            Application.Idle += idle;

            // Main is static, non-public and takes no parameters, so Invoke gets null for both the
            // target and the arguments.
            Assembly.Load("OkruzenjeSetup").GetType("OkruzenjeSetup.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

            // If no form ever opened, the handler never ran and shown is still null.
            Assert.NotNull(shown);
        }

        [Fact]
        public void HintFollowsTheMouse()
        {
            using (var form = new OkruzenjeSetup())
            {
                form.Show();
                var hint = Find<Label>(form, "label1");
                // rows and hints are paired by index: moving over each row label must show that
                // row's hint.
                string[] rows = { "lblStatus", "lblVisual", "lblSqlCe", "lblWinrar" };
                string[] hints = { "chrome", "visual", "sqlCe", "winRar" };
                for (int i = 0; i < rows.Length; i++)
                {
                    Call(Find<Label>(form, rows[i]), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
                    Assert.Equal(Base.GetMessage(hints[i]), hint.Text);
                }
                // Moving over the form itself, away from any row, restores the intro text.
                Call(form, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
                Assert.Equal(Base.GetMessage("hintIntro"), hint.Text);
            }
        }

        [Fact]
        public void EscapeClosesTheWindowWithCancel()
        {
            var form = new OkruzenjeSetup();
            form.Show();
            Call(form, "ProcessDialogKey", Keys.Escape);
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            // A form opened with Show is disposed when it closes, so this shows the window really
            // closed rather than only setting its result.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void MyButtonIgnoresRightClickAndTakesSpace()
        {
            using (var form = new Form())
            {
                var button = new ProcesBtn();
                int clicks = 0;
                button.Click += (s, e) => clicks++;
                form.Controls.Add(button);
                form.Show();
                // A right-click passed to OnClick must not raise Click.
                Call(button, "OnClick", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.Equal(0, clicks);
                // The button must hold focus before it can take the space key, which raises Click
                // exactly once.
                button.Focus();
                Call(button, "OnKeyPress", new KeyPressEventArgs(' '));
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void InstallRunsTheMissingInstallers()
        {
            // INSTALLER_LOG names the file that each started installer appends its name and
            // arguments to. Deleting it first means only this run's lines are read.
            string log = Environment.GetEnvironmentVariable("INSTALLER_LOG");
            File.Delete(log);
            // Mono keeps the registry under this local folder, so setting the framework release
            // value makes the .NET Framework installer count as not needed.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.GetFullPath("registry"));
            Registry.LocalMachine.CreateSubKey(Base.GetMessage("keyNetFramework")).SetValue(Base.GetMessage("release"), Base.GetMessage("WinVersion"));

            using (var form = new OkruzenjeSetup())
            {
                form.Show();
                Find<ProcesBtn>(form, "btnInstall").PerformClick();

                string ran = File.ReadAllText(log);
                // Each installer that ran appears as its file name followed by the silent switch.
                Assert.Contains(Base.GetMessage("chromeStandaloneEnterpriseInstaller") + " " + Base.GetMessage("silentCommand"), ran);
                Assert.Contains(Base.GetMessage("fileSqlCe64") + " " + Base.GetMessage("silentCommand"), ran);
                Assert.DoesNotContain(Base.GetMessage("fileNetFramework"), ran);
                Assert.DoesNotContain(Base.GetMessage("fileWinrar64"), ran);
                Assert.Equal(Base.GetMessage("nepotrebno"), Find<Label>(form, "lblVisual").Text);
                Assert.Equal(Base.GetMessage("done"), Find<Label>(form, "lblSqlCe").Text);
                Assert.True(Find<Label>(form, "lbChrome").Visible && Find<Label>(form, "lbVisual").Visible && Find<Label>(form, "lbSqlCe").Visible);
                Assert.False(Find<Label>(form, "lbWinrar").Visible);
                Assert.False(Directory.Exists(Base.GetMessage("targetFolder")));

                // A small assembly is saved at the SQL CE path with sqlVersion as its file
                // version, and DefineVersionInfoResource writes that version into the Win32
                // version resource. On the second click SQL CE then counts as already installed,
                // so its installer is skipped.
                string sqlCe = Base.GetMessage("fileSqlCeDirectory");
                var dll = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("sqlce"), System.Reflection.Emit.AssemblyBuilderAccess.Save, Directory.CreateDirectory(Path.GetDirectoryName(sqlCe)).FullName);
                dll.SetCustomAttribute(new System.Reflection.Emit.CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { Base.GetMessage("sqlVersion") }));
                dll.DefineVersionInfoResource();
                dll.Save(Path.GetFileName(sqlCe));
                File.Delete(log);
                Find<ProcesBtn>(form, "btnInstall").PerformClick();

                Assert.DoesNotContain(Base.GetMessage("fileSqlCe64"), File.ReadAllText(log));
                Assert.Equal(Base.GetMessage("nepotrebno"), Find<Label>(form, "lblSqlCe").Text);
                // Removing the file lets later runs start with SQL CE missing again.
                File.Delete(sqlCe);
            }
        }
    }
}
