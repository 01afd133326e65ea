using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalvetec.Tests
{
    /// <summary>
    /// Starts the Home window as Program does, on a fresh temporary database and transfer folder.
    /// </summary>
    public class TestHome : IDisposable
    {
        public const string ConfigLines =
            "7,ALLOWADD,Allow add-on items,,FALSE\n" +
            "1971,REP,Repair,,,,,,,1\n" +
            "1971,RPLC,Replace part,RPL,TRUE,,,,,2\n" +
            "1972,PUMP,Pump,,,,,,,1\n" +
            "1972,VALVE,Valve,,,,,,,2\n" +
            "1973,OK,Working,,,,,,,1\n" +
            "1973,LEAK,Leaking,,,,,,,2\n" +
            "1974,A,Return to stock\n" +
            "1974,B,Scrap\n";
        public const string ItemLines = "ITEM001,SCAN001,,0,,,,,,,A\nITEM002,SCAN002,,0,,,,,,,B\n";

        internal string Folder;
        internal Main Home;
        internal Form Opened;

        public TestHome()
        {
            Folder = Path.Combine(Path.GetTempPath(), "dalvetec-" + Guid.NewGuid().ToString("N")) + "/";
            Definitions.defDatabaseFolder = Folder + "db/";
            Definitions.defXFERFolder = Folder + "xfer/";
            Home = new Main();
            Messages(Home.Show);
        }

        public void Dispose()
        {
            Home.Close();
            Home.Dispose();
            Directory.Delete(Folder, true);
        }

        internal static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        // Clicks the button; returns the captions of the message boxes it showed, closed.
        internal static string Click(Form form, string name)
        {
            return Messages(Find<Button>(form, name).PerformClick);
        }

        // Runs the action while tick is called every 50 ms.
        static void WithTimer(EventHandler tick, Action action)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += tick;
            timer.Start();
            try {
                action();
            }
            finally {
                timer.Stop();
                timer.Dispose();
            }
        }

        // Runs the action, closing the message boxes it shows; returns their captions.
        internal static string Messages(Action action)
        {
            string captions = "";
            WithTimer(delegate {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    if (form.GetType().Name == "MessageBoxForm") {
                        captions += form.Text + ";";
                        form.Close();
                    }
            }, action);
            return captions;
        }

        // Runs open, which shows a T as a modal dialog; acts on that dialog, closes it and keeps it
        // in Opened. A failure inside act is thrown again once open has returned.
        internal void Modal<T>(Action open, Action<T> act) where T : Form
        {
            Exception error = null;
            Opened = null;
            WithTimer(delegate(object timer, EventArgs e) {
                foreach (Form form in Application.OpenForms)
                    if (form is T)
                        Opened = form;
                if (Opened == null)
                    return;
                ((Timer)timer).Stop();
                try {
                    act((T)Opened);
                }
                catch (Exception exc) {
                    error = exc;
                }
                Opened.Close();
            }, delegate { Messages(open); });
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        // Writes the two load files and runs Load in the Load/Unload dialog that Home's menu opens.
        internal string Load(string configLines, string itemLines)
        {
            string result = "";
            Directory.CreateDirectory(Definitions.defXFERFolder);
            File.WriteAllText(Definitions.defXFERFolder + Definitions.defConfigLoadFileName, configLines);
            File.WriteAllText(Definitions.defXFERFolder + Definitions.defItemLoadFileName, itemLines);
            Modal<LoadUnload>(Home.Menu.MenuItems[0].PerformClick, delegate(LoadUnload dialog) {
                Click(dialog, "buttonLoad");
                result = Find<TextBox>(dialog, "textResult").Text;
            });
            return result;
        }

        internal static int Count(string s_CountType)
        {
            int i_Result = 0, i_Error = 0;
            string s_Error = "";
            Assert.True(GlobalVars.dbi.GetItemCount(s_CountType, ref i_Result, ref s_Error, ref i_Error), s_Error);
            return i_Result;
        }

        internal static string Column(string s_ID, string s_Column)
        {
            int i_Error = 0;
            string s_Result = "", s_Error = "";
            GlobalVars.dbi.SelectReturnStringCol("[Item]", "s_ID = '" + s_ID + "'", s_Column, ref s_Result, ref s_Error, ref i_Error);
            return s_Result;
        }
    }
}
