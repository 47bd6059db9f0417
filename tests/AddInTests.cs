/*
 * Every event the add-in raises is recorded into lists so that tests can read them afterwards,
 * next to the status label and the admin buttons, which are found by their control names. xUnit
 * builds a new instance for each test, so the constructor makes a fresh add-in and shows the form,
 * which loads the control and opens a new terminal. Because that terminal is static and shared,
 * Dispose closes and clears it; otherwise the next test's control would take the previous test's
 * terminal instead of creating its own.
 */
using BBS.BAXI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Torlato.BaxiControlAddin;
using Xunit;

namespace BaxiControlAddin.Tests
{
    /// <summary>
    /// Each test joins the add-in as the client does: the add-in's control, taken through the
    /// framework, shown in a form, its application-visible members called and its events read.
    /// </summary>
    public sealed class AddInTests : IDisposable
    {
        private readonly Torlato.BaxiControlAddin.BaxiControlAddin _addIn = new Torlato.BaxiControlAddin.BaxiControlAddin();
        private readonly Form _form = new Form { Text = "Add-in test" };
        /// <summary>
        /// Only AddInReady, terminal-ready and Bluetooth-companion events go here, so that tests
        /// can check their relative order.
        /// </summary>
        private readonly List<string> _order = new List<string>();
        private readonly List<string> _ready = new List<string>();
        private readonly List<string> _displayed = new List<string>();
        private readonly List<int> _errors = new List<int>();
        private readonly List<string> _json = new List<string>();
        private readonly List<LastFinancialProperties> _financial = new List<LastFinancialProperties>();
        private readonly List<LastLocalModePropertiess> _localMode = new List<LastLocalModePropertiess>();
        private readonly List<string> _printed = new List<string>();
        private readonly List<TLDReceivedProperties> _tld = new List<TLDReceivedProperties>();
        private readonly List<string> _stdResponses = new List<string>();

        public AddInTests()
        {
            _addIn.AddInReady += () => _order.Add("AddInReady");
            _addIn.OnNotifyTerminalReady += (s, e) => { _order.Add("Ready"); _ready.Add(e.TextEventProperties.Text); };
            _addIn.OnActivateBTCompanion += (s, e) => _order.Add("BTCompanion");
            _addIn.OnNotifyOnDisplayText += (s, e) => _displayed.Add(e.TextEventProperties.Text);
            _addIn.OnNotifyOnErrorobject += (s, e) => _errors.Add(e.ErrorEventProperties.ErrorCode);
            _addIn.OnNotifyOnJsonReceived += (s, e) => _json.Add(e.JsonEventProperties.JsonString);
            _addIn.OnNotifyOnLastFinancialResult += (s, e) => _financial.Add(e.LastFinancialProperties);
            _addIn.OnNotifyOnLocalMode += (s, e) => _localMode.Add(e.LastLocalModePropertiess);
            _addIn.OnNotifyOnPrintData += (s, e) => _printed.Add(e.PrintTextProperties.PrintText);
            _addIn.OnTlDReceived += (s, e) => _tld.Add(((TLDReceivedArgs)e).TLDReceivedProperties);
            _addIn.OnStdResponse += (s, e) => _stdResponses.Add(e.StdRspReceivedProperties.Response);
            // Reading Control creates the control and Show loads it, so the constructor returns
            // with the terminal already opened.
            _form.Controls.Add(_addIn.Control);
            _form.Show();
        }

        public void Dispose()
        {
            // Close comes first because clearing does not close; the null check covers tests that
            // already cleared the terminal.
            _addIn.GetGlobalBaxiControl()?.Close();
            _addIn.ClearGlobalBaxiControl();
            _form.Dispose();
        }

        /// <summary>
        /// Find searches nested controls by the names BaxiControl gives them.
        /// </summary>
        private string Status => _addIn.Control.Controls.Find("statusLabel", true)[0].Text;

        /// <summary>
        /// PerformClick runs the button's handler at once, including its catch, which writes a
        /// failure to the status label.
        /// </summary>
        private void Click(string button) => ((Button)_addIn.Control.Controls.Find(button, true)[0]).PerformClick();

        private decimal Balance()
        {
            _addIn.BalanceInquiry();
            // The last display text is expected as BALANCE followed by the amount; for example,
            // BALANCE 250.00 gives 250.00, parsed with the invariant culture.
            return decimal.Parse(_displayed.Last().Substring("BALANCE ".Length), System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void Loading_RaisesAddInReadyAndOpensTheTerminal()
        {
            // AddInReady must come before the terminal's first ready event.
            Assert.Equal(new[] { "AddInReady", "Ready" }, _order);
            Assert.Equal("Terminal ready", _ready.Single());
            Assert.True(_addIn.GetGlobalBaxiControl().IsOpen);
            Assert.Equal("Terminal ready", Status);
        }

        [Fact]
        public void Loading_TakesTheGlobalTerminalWhenThereIsOne()
        {
            Torlato.BaxiControlAddin.BaxiControlAddin second = new Torlato.BaxiControlAddin.BaxiControlAddin();
            using (Form form = new Form())
            {
                form.Controls.Add(second.Control);
                form.Show();
                // The second control takes the shared terminal on load. Since it is already open,
                // no second Ready is raised, and because both controls listen to one BaxiCtrl, a
                // purchase made through the second still reaches the first control's _financial.
                Assert.Same(_addIn.GetGlobalBaxiControl(), second.GetGlobalBaxiControl());
                Assert.Equal(1, second.TransferAmount(30, 100, "SO-12", ""));
            }
            Assert.Single(_ready);
            Assert.Equal(100, _financial.Single().TotalAmount);
        }

        [Theory]
        [InlineData(30, "PURCHASE")]
        [InlineData(31, "RETURN OF GOODS")]
        [InlineData(32, "REVERSAL")]
        public void TransferAmount_SendsTheRequestAndHandsOnItsResult(int type, string kind)
        {
            // Amounts are in hundredths: 12500 prints as Amount: 125.00 on the receipt.
            Assert.Equal(1, _addIn.TransferAmount(type, 12500, "SO-1001", ""));

            LastFinancialProperties result = _financial.Single();
            Assert.Equal(12500, result.TotalAmount);
            Assert.Equal(BaxiCtrl.ResultAccepted, result.Result);
            Assert.Equal("SO-1001", result.OptionalData);
            Assert.EndsWith("0017", result.TruncatedPAN);
            // StanAuth stays null, and no local-mode event is raised for an online request.
            Assert.Null(result.StanAuth);
            Assert.Empty(_localMode);
            Assert.Equal(new byte[] { 0x5A, 8, 0x45, 0x71, 0x99, 0, 0, 0, 0, 0x17 }, _tld.Single().TldData);
            Assert.Equal("APPROVED", _displayed.Last());
            Assert.StartsWith(kind + "\nAmount: 125.00\nDocument: SO-1001\n", _printed.Single());
            Assert.Contains("Sequence: " + result.SequenceNumber, _printed.Single());
        }

        [Fact]
        public void TransferAmount_RefusesAnAmountOfZeroAndAnUnknownType()
        {
            // Both calls return 0, yet only one error event, carrying 2, is expected between them,
            // and no financial result.
            Assert.Equal(0, _addIn.TransferAmount(30, 0, "SO-1", ""));
            Assert.Equal(0, _addIn.TransferAmount(99, 100, "SO-1", ""));
            Assert.Equal(new[] { 2 }, _errors);
            Assert.Empty(_financial);
        }

        [Fact]
        public void OfflinePurchase_IsSentToTheHostLater()
        {
            // Type 40 with an authorisation code ends in local mode. Its result comes through
            // OnNotifyOnLocalMode, and only OfflinetransactionToHost later turns it into a
            // financial result with the next sequence number.
            Assert.Equal(1, _addIn.TransferAmount(40, 5000, "SO-2", "AUTH77"));
            LastLocalModePropertiess offline = _localMode.Single();
            Assert.Equal(("AUTH77", 5000), (offline.StanAuth, offline.TotalAmount));
            Assert.Empty(_financial);

            _addIn.OfflinetransactionToHost();
            LastFinancialProperties online = _financial.Single();
            Assert.Equal(("AUTH77", 5000, "SO-2"), (online.StanAuth, online.TotalAmount, online.OptionalData));
            Assert.Equal(int.Parse(offline.SequenceNumber) + 1, int.Parse(online.SequenceNumber));
        }

        [Fact]
        public void BalanceInquiry_ShowsTheBalanceLessPurchasesPlusReturns()
        {
            // Worked through: a purchase of 12500 lowers the balance by 125, and a return of 2500
            // raises it by 25, leaving before minus 100.
            decimal before = Balance();
            _addIn.TransferAmount(30, 12500, "SO-3", "");
            Assert.Equal(before - 125m, Balance());
            _addIn.TransferAmount(31, 2500, "SO-3", "");
            Assert.Equal(before - 100m, Balance());
        }

        [Fact]
        public void ReverseLastTransaction_TakesTheLastAmountOnce()
        {
            // The reversal restores the balance. A second reversal raises error 4 and adds no
            // third financial result.
            decimal before = Balance();
            _addIn.TransferAmount(30, 700, "SO-4", "");
            _addIn.BAXIReverseLastTransaction();
            Assert.Equal(700, _financial.Last().TotalAmount);
            Assert.StartsWith("REVERSAL OF LAST\n", _printed.Last());
            Assert.Equal(before, Balance());

            _addIn.BAXIReverseLastTransaction();
            Assert.Equal(new[] { 4 }, _errors);
            Assert.Equal(2, _financial.Count);
        }

        [Fact]
        public void PreviousTransaction_IsAnsweredAsJsonAndPrintedAgain()
        {
            _addIn.TransferAmount(30, 900, "SO-5", "");
            _addIn.getPreviousTransaction();
            // The previous transaction comes back as JSON; printing it again gives the first
            // receipt prefixed by COPY and a newline.
            Assert.Contains("\"DocumentNo\":\"SO-5\"", _json.Single());
            Assert.Contains("\"TotalAmount\":900", _json.Single());

            _addIn.PrintPreviousTransaction();
            Assert.Equal("COPY\n" + _printed[0], _printed[1]);
        }

        [Fact]
        public void ForceSignature_SetsTheVerificationMethod()
        {
            // The setting lasts until it is changed, so the two purchases record signature and
            // then PIN, in that order.
            _addIn.ForceSignature(true);
            _addIn.TransferAmount(30, 100, "SO-10", "");
            _addIn.ForceSignature(false);
            _addIn.TransferAmount(30, 100, "SO-11", "");
            Assert.Equal(new[] { BaxiCtrl.VerificationSignature, BaxiCtrl.VerificationPin }, _financial.Select(f => f.VerificationMethod));
            Assert.Contains("Verification: SIGNATURE", _printed[0]);
        }

        [Fact]
        public void Versions_ComeFromTheLibraryAndTheTerminal()
        {
            Assert.Equal(typeof(BaxiCtrl).Assembly.GetName().Version.ToString(), _addIn.GetBaxiVersion());
            Assert.False(string.IsNullOrEmpty(_addIn.GetTerminalSWVersion()));
        }

        [Fact]
        public void GlobalBaxiControl_IsClearedWithoutClosingAndSetAndOpened()
        {
            // Clearing leaves the old terminal open, so the test closes it itself before the new
            // one opens; SetGlobalBaxiControl_FailsToOpenWhileAnotherHoldsTheTerminal shows what
            // happens otherwise.
            BaxiCtrl first = _addIn.GetGlobalBaxiControl();
            _addIn.ClearGlobalBaxiControl();
            Assert.Null(_addIn.GetGlobalBaxiControl());
            Assert.True(first.IsOpen);
            first.Close();

            BaxiCtrl second = new BaxiCtrl { BluetoothCompanion = true };
            _addIn.SetGlobalBaxiControl(second);
            Assert.Same(second, _addIn.GetGlobalBaxiControl());
            Assert.True(second.IsOpen);
            // A BaxiCtrl with BluetoothCompanion set raises its companion event before its ready
            // event when it is opened.
            Assert.Equal(new[] { "AddInReady", "Ready", "BTCompanion", "Ready" }, _order);
        }

        [Fact]
        public void SetGlobalBaxiControl_FailsToOpenWhileAnotherHoldsTheTerminal()
        {
            BaxiCtrl first = _addIn.GetGlobalBaxiControl();
            // The new terminal is set while the first is still open, so its Open fails: error 3,
            // the failure text in the label and IsOpen false.
            _addIn.SetGlobalBaxiControl(new BaxiCtrl());
            first.Close();

            Assert.False(_addIn.GetGlobalBaxiControl().IsOpen);
            Assert.Equal(new[] { 3 }, _errors);
            Assert.Equal("Opening the terminal failed", Status);
        }

        [Fact]
        public void CloseTerminal_RefusesLaterRequests()
        {
            _addIn.CloseTerminal();
            Assert.Equal("Terminal closed", Status);
            // A closed terminal stays global, so requests no longer throw; instead they return 0
            // and raise error 1.
            Assert.Equal(0, _addIn.TransferAmount(30, 100, "SO-6", ""));
            Assert.Equal(new[] { 1 }, _errors);
        }

        [Fact]
        public void Requests_ThrowWithNoTerminal()
        {
            _addIn.CloseTerminal();
            // A request throws only once no terminal is set at all.
            _addIn.ClearGlobalBaxiControl();
            Assert.Throws<InvalidOperationException>(() => _addIn.BAXIReverseLastTransaction());
        }

        [Fact]
        public void UpdateTerminaltext_ReplacesTheStatusTexts()
        {
            // The texts go by position: T7 is the closed text and T4 the ready text. After the
            // balance inquiry the label starts with BALANCE, not T1, because the terminal's
            // display text overwrote the request's text.
            _addIn.UpdateTerminaltext("T1", "T2", "T3", "T4", "T5", "T6", "T7");
            _addIn.CloseTerminal();
            Assert.Equal("T7", Status);
            _addIn.ClearGlobalBaxiControl();
            _addIn.SetGlobalBaxiControl(new BaxiCtrl());
            Assert.Equal("T4", _ready.Last());
            _addIn.BalanceInquiry();
            Assert.StartsWith("BALANCE", Status);
        }

        [Fact]
        public void CloseActiveWindow_DisposesTheTerminalAndClosesTheForm()
        {
            BaxiCtrl baxi = _addIn.GetGlobalBaxiControl();
            // The terminal and the global are gone at once, but the form closes later, so the loop
            // pumps messages for up to ten seconds until the form is disposed.
            _addIn.CloseActiveWindow();
            Assert.False(baxi.IsOpen);
            Assert.Null(_addIn.GetGlobalBaxiControl());

            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (!_form.IsDisposed && DateTime.Now < deadline)
                Application.DoEvents();
            Assert.True(_form.IsDisposed);
        }

        [Fact]
        public void AdminPanel_ButtonsDriveTheTerminal()
        {
            Control panel = _addIn.Control.Controls.Find("adminPanel", true)[0];
            Assert.False(panel.Visible);
            _addIn.SetShowAdminPanel(true);
            Assert.True(panel.Visible);

            // Failures from a button reach the status label instead of the test: sending before
            // any offline result shows the exception's message.
            Click("cancelButton");
            Assert.Equal("CANCEL: no operation in progress", _stdResponses.Single());
            Click("sendButton");
            Assert.Equal("No offline transaction has been received from the terminal.", Status);
            // The first reconcile leaves only the next two transactions in the total: 1000 less
            // the 400 return is 600 hundredths, printed as 6.00.
            Click("reconcileButton");
            _addIn.TransferAmount(30, 1000, "SO-7", "");
            _addIn.TransferAmount(31, 400, "SO-8", "");
            Click("reconcileButton");
            Assert.Equal("RECONCILIATION\nTransactions: 2\nTotal: 6.00\n", _printed.Last());
            // Printing the previous transaction copies the last receipt, which is the return of
            // goods.
            Click("paperButton");
            Assert.StartsWith("COPY\nRETURN OF GOODS\n", _printed.Last());
            _addIn.TransferAmount(40, 300, "SO-9", "A1");
            Click("sendButton");
            Assert.Equal("A1", _financial.Last().StanAuth);

            // Opening again raises a second terminal-ready event; the first came from load.
            Click("closeButton");
            Assert.False(_addIn.GetGlobalBaxiControl().IsOpen);
            Click("openButton");
            Assert.True(_addIn.GetGlobalBaxiControl().IsOpen);
            Assert.Equal(2, _ready.Count);
        }
    }
}
