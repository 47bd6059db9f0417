/*
 * Shares one static BaxiCtrl among every BaxiControl in the process. The first control to load
 * creates it and opens it, later ones only subscribe, and Listen moves a control's ten handlers
 * whenever the shared instance changes for it. Requests fetch the instance through Baxi, which
 * throws when none is set; payment, balance and open requests first write a status text. Terminal
 * events update the label and are re-raised as the add-in's own event-arg types, result events
 * through CopyResult. The last offline result is kept for OfflinetransactionToHost.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Torlato.BaxiControlAddin
{
    /// <summary>
    /// The user control that drives the card terminal through BBS.BAXI.BaxiCtrl: it shows the
    /// terminal's state in a label, sends it the application's requests and hands its events on in
    /// the add-in's event-arg classes.
    /// </summary>
    public class BaxiControl : UserControl
    {
        /// <summary>
        /// The terminal connection that every BaxiControl of the client shares.
        /// </summary>
        private static BBS.BAXI.BaxiCtrl _globalBaxi;

        /// <summary>
        /// The BaxiCtrl whose events this control listens to, and the last offline result it
        /// received, which OfflinetransactionToHost sends to the host.
        /// </summary>
        private BBS.BAXI.BaxiCtrl _listened;
        /// <summary>
        /// Replaced by each later OnLocalMode; until the first one arrives,
        /// OfflinetransactionToHost throws.
        /// </summary>
        private BBS.BAXI.ResultEventArgs _lastLocalMode;

        /// <summary>
        /// These are defaults for the status label. UpdateTerminaltext replaces all seven, and the
        /// label picks up a new text only at its next ShowText.
        /// </summary>
        private string _balanceInquiryReceivedtxt = "Balance inquiry sent to the terminal";
        private string _amountReceivedtxt = "Amount sent to the terminal";
        private string _initTerminaltxt = "Initialising the terminal";
        private string _terminalReadyForInputTxt = "Terminal ready";
        private string _openingTerminalTxt = "Opening the terminal";
        private string _openingFailedtxt = "Opening the terminal failed";
        private string _terminalClosedtxt = "Terminal closed";

        private readonly Label _statusLabel;
        private readonly FlowLayoutPanel _adminPanel;

        /// <summary>
        /// Each event starts with an empty handler, so the Baxi_ handlers can raise it with no null
        /// check even when nothing is subscribed.
        /// </summary>
        public event EventHandler<TextEventArgs> OnNotifyTerminalReady = delegate { };
        public event EventHandler<TextEventArgs> OnNotifyOnDisplayText = delegate { };
        public event EventHandler<ErrorEventArgs> OnNotifyOnErrorobject = delegate { };
        public event EventHandler<JsonEventString> OnNotifyOnJsonReceived = delegate { };
        public event EventHandler<LastFinancialEventArgs> OnNotifyOnLastFinancialResult = delegate { };
        public event EventHandler<LastLocalModeEventArgs> OnNotifyOnLocalMode = delegate { };
        public event EventHandler<PrinttextEventArgs> OnNotifyOnPrintData = delegate { };
        public event EventHandler<TLDReceivedArgs> OnTlDReceived = delegate { };
        public event EventHandler<EventArgs> OnActivateBTCompanion = delegate { };
        public event EventHandler<StdRspReceivedArgs> OnStdResponse = delegate { };

        public BaxiControl()
        {
            // The label fills whatever the right-docked panel leaves; the panel stays hidden until
            // SetShowAdminPanel(true).
            _statusLabel = new Label { Name = "statusLabel", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            _adminPanel = new FlowLayoutPanel { Name = "adminPanel", Dock = DockStyle.Right, Width = 310, Visible = false };
            // Buttons are laid out in this order. Each action reads Baxi at click time, so it uses
            // whichever terminal is global then.
            AddAdminButton("openButton", Properties.Resources.open_size_110_110, OpenTerminal);
            AddAdminButton("closeButton", Properties.Resources.close_size_110_110, CloseTerminal);
            AddAdminButton("cancelButton", Properties.Resources.cancel_size_110_110, () => Baxi.Cancel());
            AddAdminButton("reconcileButton", Properties.Resources.reconcile_size_110_110, () => Baxi.Reconciliation());
            AddAdminButton("sendButton", Properties.Resources.send_size_110_110, OfflinetransactionToHost);
            AddAdminButton("paperButton", Properties.Resources.paper, PrintPreviousTransaction);
            // The label is added before the panel. Because WinForms docks the last-added control
            // first, the panel takes its right strip and the Fill label takes the rest.
            Controls.Add(_statusLabel);
            Controls.Add(_adminPanel);
        }

        /// <summary>
        /// The global terminal; a request without one throws.
        /// </summary>
        private BBS.BAXI.BaxiCtrl Baxi => _globalBaxi ?? throw new InvalidOperationException("There is no terminal: open or set one first.");

        /// <summary>
        /// Takes the global terminal, or creates, opens and shares one when there is none.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A control loaded after another reuses the shared terminal as it is, open or not, and
            // only subscribes to it.
            if (_globalBaxi != null)
            {
                Listen(_globalBaxi);
                return;
            }
            // Shown while the new BaxiCtrl is created and opened; OpenTerminal's text then
            // replaces it.
            ShowText(_initTerminaltxt);
            SetGlobalBaxiControl(new BBS.BAXI.BaxiCtrl());
        }

        /// <summary>
        /// Replaces the terminal for every BaxiControl but moves only this control's handlers onto
        /// it. Other loaded controls go on listening to the previous BaxiCtrl, which is neither
        /// closed nor disposed. An instance that is already open is not opened again.
        /// </summary>
        public void SetGlobalBaxiControl(BBS.BAXI.BaxiCtrl newGlobalBaxi)
        {
            _globalBaxi = newGlobalBaxi;
            Listen(newGlobalBaxi);
            if (!newGlobalBaxi.IsOpen)
                OpenTerminal();
        }

        public BBS.BAXI.BaxiCtrl GetGlobalBaxiControl() => _globalBaxi;

        /// <summary>
        /// Lets go of the global terminal without closing it.
        /// </summary>
        public void ClearGlobalBaxiControl()
        {
            // The handlers come off before the field clears, so the released terminal no longer
            // reaches this control. Baxi throws until a new terminal is set.
            Listen(null);
            _globalBaxi = null;
        }

        /// <summary>
        /// Only closes: the BaxiCtrl stays global, so later requests reach it instead of throwing.
        /// </summary>
        public void CloseTerminal()
        {
            Baxi.Close();
            ShowText(_terminalClosedtxt);
        }

        public void DisposeBaxi()
        {
            // Disposes before clearing; with no terminal set, only the clearing runs.
            _globalBaxi?.Dispose();
            ClearGlobalBaxiControl();
        }

        /// <summary>
        /// Each request shows its status text and then returns the BaxiCtrl's result as it is;
        /// Request throws before touching the label when no terminal is set.
        /// </summary>
        public int CreatePurchase(int amount, string documentNo) => Request(_amountReceivedtxt).Purchase(amount, documentNo);

        public int CreateReturnGoods(int amount, string documentNo) => Request(_amountReceivedtxt).ReturnGoods(amount, documentNo);

        public int CreateReversePurchase(int amount, string documentNo) => Request(_amountReceivedtxt).Reversal(amount, documentNo);

        public int CreateOfflinePurchase(int amount, string documentNo, string authCode) => Request(_amountReceivedtxt).OfflinePurchase(amount, documentNo, authCode);

        public void CallBalanceInquiry() => Request(_balanceInquiryReceivedtxt).BalanceInquiry();

        /// <summary>
        /// Unlike the requests above, this shows no status text.
        /// </summary>
        public void BAXIReverseLastTransaction() => Baxi.ReverseLastTransaction();

        /// <summary>
        /// Sends the last offline transaction received from the terminal to the host.
        /// </summary>
        public void OfflinetransactionToHost()
        {
            if (_lastLocalMode == null)
                throw new InvalidOperationException("No offline transaction has been received from the terminal.");
            // Passes the stored event args back exactly as they were received.
            Baxi.OfflineToHost(_lastLocalMode);
        }

        public void getPreviousTransaction() => Baxi.PreviousTransaction();

        public void PrintPreviousTransaction() => Baxi.PrintPreviousTransaction();

        /// <summary>
        /// 1 bypasses the PIN, so the card holder signs; 0 asks for the PIN.
        /// </summary>
        public void SetPINBypas(int pinBypass) => Baxi.PinBypass = pinBypass;

        public string GetBaxiVersion() => Baxi.Version;

        public string GetTerminalSWVersion() => Baxi.TerminalSoftwareVersion;

        /// <summary>
        /// Hiding the panel leaves the label to fill the whole control.
        /// </summary>
        public void SetShowAdminPanel(bool showAdminPanel) => _adminPanel.Visible = showAdminPanel;

        /// <summary>
        /// The seven texts are taken by position, in the field order above; for example, the
        /// seventh is what CloseTerminal shows.
        /// </summary>
        public void UpdateTerminaltext(string balanceInquiryReceivedtxt, string amountReceivedtxt, string initTerminaltxt, string terminalReadyForInputTxt, string openingTerminalTxt, string openingFailedtxt, string terminalClosedtxt)
        {
            _balanceInquiryReceivedtxt = balanceInquiryReceivedtxt;
            _amountReceivedtxt = amountReceivedtxt;
            _initTerminaltxt = initTerminaltxt;
            _terminalReadyForInputTxt = terminalReadyForInputTxt;
            _openingTerminalTxt = openingTerminalTxt;
            _openingFailedtxt = openingFailedtxt;
            _terminalClosedtxt = terminalClosedtxt;
        }

        private void OpenTerminal()
        {
            // Request shows the opening text first. Open returning 1 shows the ready text, and any
            // other value shows the failure text.
            BBS.BAXI.BaxiCtrl baxi = Request(_openingTerminalTxt);
            ShowText(baxi.Open() == 1 ? _terminalReadyForInputTxt : _openingFailedtxt);
        }

        private BBS.BAXI.BaxiCtrl Request(string text)
        {
            // Read before ShowText, so a missing terminal throws without changing the label.
            BBS.BAXI.BaxiCtrl baxi = Baxi;
            ShowText(text);
            return baxi;
        }

        private void ShowText(string text) => _statusLabel.Text = text;

        private void AddAdminButton(string name, Image image, Action action)
        {
            Button button = new Button { Name = name, Image = image, Size = new Size(45, 45) };
            // A failed click shows its message where the terminal's texts show.
            button.Click += delegate
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    ShowText(ex.Message);
                }
            };
            _adminPanel.Controls.Add(button);
        }

        /// <summary>
        /// Moves this control's subscriptions from the BaxiCtrl it listened to onto baxi.
        /// </summary>
        private void Listen(BBS.BAXI.BaxiCtrl baxi)
        {
            // Unsubscribing first keeps each handler attached at most once. Calling Listen again
            // with the same BaxiCtrl removes and re-adds the handlers, and a different BaxiCtrl
            // stops the old one's events from reaching this control.
            if (_listened != null)
            {
                _listened.OnTerminalReady -= Baxi_OnTerminalReady;
                _listened.OnDisplayText -= Baxi_OnDisplayText;
                _listened.OnError -= Baxi_OnError;
                _listened.OnJsonReceived -= Baxi_OnJsonReceived;
                _listened.OnLastFinancialResult -= Baxi_OnLastFinancialResult;
                _listened.OnLocalMode -= Baxi_OnLocalMode;
                _listened.OnPrintText -= Baxi_OnPrintText;
                _listened.OnTLDReceived -= Baxi_OnTLDReceived;
                _listened.OnBTCompanionActivated -= Baxi_OnBTCompanionActivated;
                _listened.OnStdRspReceived -= Baxi_OnStdRspReceived;
            }
            // Null leaves this control listening to nothing.
            _listened = baxi;
            if (baxi != null)
            {
                baxi.OnTerminalReady += Baxi_OnTerminalReady;
                baxi.OnDisplayText += Baxi_OnDisplayText;
                baxi.OnError += Baxi_OnError;
                baxi.OnJsonReceived += Baxi_OnJsonReceived;
                baxi.OnLastFinancialResult += Baxi_OnLastFinancialResult;
                baxi.OnLocalMode += Baxi_OnLocalMode;
                baxi.OnPrintText += Baxi_OnPrintText;
                baxi.OnTLDReceived += Baxi_OnTLDReceived;
                baxi.OnBTCompanionActivated += Baxi_OnBTCompanionActivated;
                baxi.OnStdRspReceived += Baxi_OnStdRspReceived;
            }
        }

        /// <summary>
        /// The ready text is both shown and sent on, with 0 for the ID and source ID, which this
        /// event does not carry.
        /// </summary>
        private void Baxi_OnTerminalReady(object sender, EventArgs e)
        {
            ShowText(_terminalReadyForInputTxt);
            OnNotifyTerminalReady(this, new TextEventArgs(new TextEventProperties(0, _terminalReadyForInputTxt, 0)));
        }

        /// <summary>
        /// The terminal's own display text replaces whatever status a request wrote.
        /// </summary>
        private void Baxi_OnDisplayText(object sender, BBS.BAXI.DisplayTextEventArgs e)
        {
            ShowText(e.Text);
            OnNotifyOnDisplayText(this, new TextEventArgs(new TextEventProperties(e.ID, e.Text, e.SourceID)));
        }

        private void Baxi_OnError(object sender, BBS.BAXI.TerminalErrorEventArgs e) => OnNotifyOnErrorobject(this, new ErrorEventArgs(new ErrorEventProperties(e.ErrorCode, e.ErrorText)));

        private void Baxi_OnJsonReceived(object sender, BBS.BAXI.JsonReceivedEventArgs e) => OnNotifyOnJsonReceived(this, new JsonEventString(new JsonEventProperties(e.Json)));

        private void Baxi_OnLastFinancialResult(object sender, BBS.BAXI.ResultEventArgs e) => OnNotifyOnLastFinancialResult(this, new LastFinancialEventArgs(CopyResult<LastFinancialProperties>(e)));

        /// <summary>
        /// Stored before the event is raised, so a subscriber may already call
        /// OfflinetransactionToHost from its handler.
        /// </summary>
        private void Baxi_OnLocalMode(object sender, BBS.BAXI.ResultEventArgs e)
        {
            _lastLocalMode = e;
            OnNotifyOnLocalMode(this, new LastLocalModeEventArgs(CopyResult<LastLocalModePropertiess>(e)));
        }

        private void Baxi_OnPrintText(object sender, BBS.BAXI.PrintTextEventArgs e) => OnNotifyOnPrintData(this, new PrinttextEventArgs(new PrintTextProperties(e.PrintText)));

        private void Baxi_OnTLDReceived(object sender, BBS.BAXI.TLDReceivedEventArgs e) => OnTlDReceived(this, new TLDReceivedArgs(new TLDReceivedProperties(e.TldData, e.TldType)));

        /// <summary>
        /// The terminal's EventArgs is passed on unchanged, with this control as sender.
        /// </summary>
        private void Baxi_OnBTCompanionActivated(object sender, EventArgs e) => OnActivateBTCompanion(this, e);

        private void Baxi_OnStdRspReceived(object sender, BBS.BAXI.StdRspReceivedEventArgs e) => OnStdResponse(this, new StdRspReceivedArgs(new StdRspReceivedProperties(e.Response)));

        /// <summary>
        /// Copies the terminal's result into T by name: each parameter of T's constructor takes the
        /// result's property of the same name, so no two of the 31 fields can change places.
        /// </summary>
        private static T CopyResult<T>(BBS.BAXI.ResultEventArgs result)
        {
            // Reads the first of T's public constructors. A parameter named totalAmount takes
            // TotalAmount, since case is ignored; a parameter with no such public instance
            // property makes GetValue fail on a null PropertyInfo.
            ConstructorInfo constructor = typeof(T).GetConstructors()[0];
            object[] values = constructor.GetParameters()
                .Select(p => typeof(BBS.BAXI.ResultEventArgs).GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).GetValue(result))
                .ToArray();
            // Values go in parameter order, so a property whose type does not fit its parameter
            // makes Invoke throw.
            return (T)constructor.Invoke(values);
        }
    }
}
