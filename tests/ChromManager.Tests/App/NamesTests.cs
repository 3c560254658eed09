/*
 * Each test builds the program's objects without running their constructors, sets only the fields
 * the method under test reads, and calls that one method to check a caption, an export line, a
 * lookup, a refusal or a failed connection. List items are put straight into the inner ArrayList
 * of CollectionBase rather than through the list's own Add. Calls that may show a message box run
 * inside CloseMessageBoxes, so a box is closed instead of blocking the test.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using ChromManager;
using Xunit;
using static ChromManager.Tests.Handlers;

namespace ChromManager.Tests
{
    // Names and calls from other versions: each test runs one naming or calling rule through the program's code.
    public class NamesTests
    {
        /// <summary>
        /// Every field holds its default (null, zero, false), so a field the tested method reads
        /// must be set by hand first.
        /// </summary>
        static T Bare<T>() { return (T)FormatterServices.GetUninitializedObject(typeof(T)); }

        /// <summary>
        /// The phrase list and the events log get real empty lists, so code that reaches them finds
        /// a list and not null.
        /// </summary>
        static MainForm BareMainForm()
        {
            MainForm mainForm = Bare<MainForm>();
            mainForm.phraseList = new PhraseList(null);
            mainForm.modiLogList = new ModiLogList(null);
            return mainForm;
        }

        [Fact]
        public void LcgcSequenceShowsSequenceWindowTitle()
        {
            Sequence_Form form = new Sequence_Form(true);
            form.mainForm = BareMainForm();
            form.sequence = Bare<Sequence>();
            form.sequence.standards = Bare<Standards>();
            form.sequence.standards.usage = Standards.enum_Usage.LCGC;

            // With usage LCGC and a modified mark, the caption must start with the sequence
            // window's name and end with "*".
            form.MemberModified(true);

            Assert.StartsWith("Sequence window: ", form.Text);
            Assert.EndsWith("*", form.Text);
            form.Dispose();
        }

        [Fact]
        public void AsciiRawDataExportWritesTimeAndResponseLines()
        {
            MainForm mainForm = BareMainForm();
            Sequence sequence = Bare<Sequence>(); sequence.parent = mainForm; sequence.name = "Seq";
            Sample sample = Bare<Sample>(); sample.parent = sequence; sample.name = "S1";
            SampleRunList sampleRunList = new SampleRunList(null); sampleRunList.parent = sample;
            SampleRun sampleRun = Bare<SampleRun>(); sampleRun.parent = sampleRunList;
            ((ArrayList)typeof(CollectionBase).GetProperty("InnerList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sampleRunList)).Add(sampleRun);
            DetectorDataList detectorDataList = new DetectorDataList(null); detectorDataList.parent = sampleRun;
            DetectorData detectorData = new DetectorData(null); detectorData.parent = detectorDataList;
            ((ArrayList)typeof(CollectionBase).GetProperty("InnerList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(detectorDataList)).Add(detectorData);
            // One conditioned point with time 1.5 and response 2.25; the export's last line must
            // read "1.5, 2.25", and its first line must hold the sequence name "Seq".
            detectorData.detectorPointList_Conditioned.Add(new DetectorPoint(null, 1.5f, 2.25f));

            string file = Path.GetTempFileName();
            detectorData.ExportRawData_Txt(file, GenericIOs.enum_FileFormats.ASCII);

            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Contains("Seq", lines[0]);
            Assert.Equal("1.5, 2.25", lines[lines.Length - 1]);
        }

        [Fact]
        public void GetStepCountsOnlyStepsOfTheAskedCalculationsUsage()
        {
            StepList stepList = new StepList(null);
            // Both steps exist and are samples, so only calculations_usage tells them apart.
            Step unknown = Bare<Step>(); unknown.exist = true; unknown.function = Step.enum_SupportedFunctions.Sample; unknown.calculations_usage = Calculations.enum_Usage.Unknown;
            Step standard = Bare<Step>(); standard.exist = true; standard.function = Step.enum_SupportedFunctions.Sample; standard.calculations_usage = Calculations.enum_Usage.Standard;
            ((IList)stepList).Add(unknown);
            ((IList)stepList).Add(standard);

            // Index 0 among Standard steps skips the Unknown step and gives the standard one.
            Assert.Same(standard, stepList.GetStep(Step.enum_SupportedFunctions.Sample, Calculations.enum_Usage.Standard, 0));
            // With Both_Standard_Unknown each step counts, so index 1 is the second step, the
            // standard one.
            Assert.Same(standard, stepList.GetStep(Step.enum_SupportedFunctions.Sample, Calculations.enum_Usage.Both_Standard_Unknown, 1));
        }

        [Fact]
        public void RemovingOwnAccountIsRefused()
        {
            MainForm mainForm = BareMainForm();
            UserAccount_Form form = new UserAccount_Form(null);
            form.mainForm = mainForm;
            form.userAccountList = new UserAccountList(null);
            UserAccount own = new UserAccount(form.userAccountList);
            // The account's ID is the current Windows user name without its domain part, so it is
            // the account of whoever runs the test.
            own.userID = Path.GetFileName(System.Security.Principal.WindowsIdentity.GetCurrent().Name);
            ((IList)form.userAccountList).Add(own);
            ((IList)form.userAccountList).Add(new UserAccount(form.userAccountList));
            BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            ((DevExpress.XtraGrid.GridControl)typeof(UserAccount_Form).GetField("gridControl_UserAccount", field).GetValue(form)).DataSource = form.userAccountList;
            ((DevExpress.XtraGrid.Views.Grid.GridView)typeof(UserAccount_Form).GetField("gridView_UserAccount", field).GetValue(form)).FocusedRowHandle = 0;

            // The handler runs on a thread of its own, so a message box it shows blocks only that
            // thread; any exception is swallowed, and the asserts below judge the outcome.
            Thread click = new Thread(() =>
            {
                try { typeof(UserAccount_Form).GetMethod("barButtonItem_Remove_ItemClick", field).Invoke(form, new object[] { null, null }); }
                catch (Exception) { }
            });
            click.IsBackground = true;
            // The watcher is disposed only after Join, so boxes keep being closed until the click
            // has returned.
            using (CloseMessageBoxes())
            {
                click.Start();
                click.Join();
            }

            // Both accounts remain, and no log entry was written.
            Assert.Equal(2, form.userAccountList.Count);
            Assert.Equal(0, mainForm.modiLogList.Count);
        }

        [Fact]
        public void ConnectionFailureReturnsFalseWithTheException()
        {
            InstrumentServer instrumentServer = null;
            Exception given = new Exception();
            Exception exception = given;
            // A loopback port where no instrument server listens.
            int port = Remotings.port;
            // Port 0 lets the system pick a free loopback port; the listener is stopped at once,
            // so nothing listens there while Remotings.port points at it.
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            Remotings.port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            bool connected;
            using (CloseMessageBoxes())
                connected = Remotings.CheckToConnectToInstrumentServer("Local Instrument", ref instrumentServer, ref exception);
            // The shared port is restored, so later connections in the run use the usual one.
            Remotings.port = port;

            Assert.False(connected);
            Assert.Null(instrumentServer);
            // On failure the ref exception must be replaced with the error that was met, not left
            // as the one passed in.
            Assert.NotSame(given, exception);

            // A host name that is not found.
            exception = given;
            // The .invalid top-level name never resolves, so this call fails at name lookup rather
            // than at connecting.
            using (CloseMessageBoxes())
                connected = Remotings.CheckToConnectToInstrumentServer("nosuchhost.invalid", ref instrumentServer, ref exception);

            Assert.False(connected);
            Assert.Null(instrumentServer);
            Assert.NotSame(given, exception);
        }
    }
}
