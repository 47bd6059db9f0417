using Microsoft.Dynamics.Framework.UI.Extensibility;
using Microsoft.Dynamics.Framework.UI.Extensibility.WinForms;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Torlato.BaxiControlAddin
{
    /// <summary>
    /// The export name is how the client locates this add-in, so it has to match the name the
    /// application registers.
    /// </summary>
    [ControlAddInExport("Torlato.Baxi.ControlAddIn")]
    [Serializable]
    public class BaxiControlAddin : WinFormsControlAddInBase
    {
        /// <summary>
        /// The standard Windows WM_CLOSE message, sent by CloseActiveWindow to ask a window to
        /// close itself.
        /// </summary>
        private const uint WM_CLOSE = 0x0010;
        private Panel _panel;
        private BaxiControl _baxiControl;

        /// <summary>
        /// This event happens once when the Controladdin is initialized for the client session and all properties are set.
        ///
        /// At this point the Controladdin must inform the Framework that the ControlAddin is finished loading and ready to be shown.
        /// This must be done by calling the method 'ControlAddInReady'
        /// </summary>
        [ApplicationVisible]
        public event MethodInvoker AddInReady = delegate { };

        /// <summary>
        ///  This event fires when the baxiControl is Ready
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<TextEventArgs> OnNotifyTerminalReady = delegate { };

        /// <summary>
        ///  This event fires when a std response is Received. This is an response that do not fit in other predefined responses.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<StdRspReceivedArgs> OnStdResponse = delegate { };

        /// <summary>
        ///  This event fires the texts that should be presented to the user in the terminal link integration.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<TextEventArgs> OnNotifyOnDisplayText = delegate { };

        /// <summary>
        ///  This event fires when an error is raised from the terminal. such as a specifik mesage is not supported by the cconfiguration the terminal is set to.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<ErrorEventArgs> OnNotifyOnErrorobject = delegate { };

        /// <summary>
        ///  This event fires when an message is received that are not allready supported in another events.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<JsonEventString> OnNotifyOnJsonReceived = delegate { };

        /// <summary>
        ///  This event fires when a sucessfull financial transaction is made.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<LastFinancialEventArgs> OnNotifyOnLastFinancialResult = delegate { };

        /// <summary>
        ///  This event fires when a sucessfull offline financial transaction is made.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<LastLocalModeEventArgs> OnNotifyOnLocalMode = delegate { };

        /// <summary>
        ///  This event fires when a text to be printed are received.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<PrinttextEventArgs> OnNotifyOnPrintData = delegate { };

        /// <summary>
        ///  This event fires when a payment card is tapped on the terminal.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<EventArgs> OnTlDReceived = delegate { };

        /// <summary>
        ///  This event fires when a bluetooth companion is Activated.
        /// </summary>
        [ApplicationVisible]
        public event EventHandler<EventArgs> OnActivateBTCompanion = delegate { };

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        private static extern int CloseWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Wraps the BaxiControl in a fixed-size panel and forwards each of its events to the
        /// application-visible events. _baxiControl stays null until this runs, so every public
        /// method below throws NullReferenceException if it is called before the control is
        /// created.
        /// </summary>
        protected override Control CreateControl()
        {
            _baxiControl = new BaxiControl()
            {
                Dock = DockStyle.Fill
            };
            _panel = new Panel()
            {
                Dock = DockStyle.Fill,
                Size = new Size(530, 110)
            };
            _panel.Controls.Add(_baxiControl);

            // When the control is loaded, the panel handle is created, or recreated => Raise the ControlAddInReady event
            _panel.HandleCreated += delegate (object sender, EventArgs e)
            {
                // The events are initialised with empty delegates, so raising them with no
                // subscriber never throws.
                AddInReady();
            };
            //Calling the events in the user control
            _baxiControl.OnNotifyTerminalReady += delegate (object sender, TextEventArgs e)
            {
                OnNotifyTerminalReady(sender, e);
            };
            _baxiControl.OnNotifyOnDisplayText += delegate (object sender, TextEventArgs e)
            {
                OnNotifyOnDisplayText(sender, e);
            };
            _baxiControl.OnNotifyOnErrorobject += delegate (object sender, ErrorEventArgs e)
            {
                OnNotifyOnErrorobject(sender, e);
            };
            _baxiControl.OnNotifyOnJsonReceived += delegate (object sender, JsonEventString e)
            {
                OnNotifyOnJsonReceived(sender, e);
            };
            _baxiControl.OnNotifyOnLastFinancialResult += delegate (object sender, LastFinancialEventArgs e)
            {
                OnNotifyOnLastFinancialResult(sender, e);
            };
            _baxiControl.OnNotifyOnLocalMode += delegate (object sender, LastLocalModeEventArgs e)
            {
                OnNotifyOnLocalMode(sender, e);
            };
            _baxiControl.OnNotifyOnPrintData += delegate (object sender, PrinttextEventArgs e)
            {
                OnNotifyOnPrintData(sender, e);
            };
            // The inner event carries TLDReceivedArgs, but the outer event is declared as
            // EventHandler<EventArgs>. The application receives the object typed only as EventArgs
            // and must cast it to reach the TLD data.
            _baxiControl.OnTlDReceived += delegate (object sender, TLDReceivedArgs e)
            {
                OnTlDReceived(sender, e);
            };
            _baxiControl.OnActivateBTCompanion += delegate (object sender, EventArgs e)
            {
                OnActivateBTCompanion(sender, e);
            };
            _baxiControl.OnStdResponse += delegate (object sender, StdRspReceivedArgs e)
            {
                OnStdResponse(sender, e);
            };
            return _panel;
        }

        /// <summary>
        /// Adds a new globalbaxicontrol to the Controladdin
        /// </summary>
        /// <param name="NewGlobalBaxi">The new Globalbaxicontrol.</param>
        [ApplicationVisible]
        public void SetGlobalBaxiControl(BBS.BAXI.BaxiCtrl NewGlobalBaxi)
        {
            _baxiControl.SetGlobalBaxiControl(NewGlobalBaxi);
        }

        /// <summary>
        /// Starts a Reverse of last transaction
        /// </summary>
        [ApplicationVisible]
        public void BAXIReverseLastTransaction() => _baxiControl.BAXIReverseLastTransaction();

        /// <summary>
        /// Gets the baxicontrol
        /// </summary>
        /// <returns>BBS.BAXI.BaxiCtrl.</returns>
        [ApplicationVisible]
        public BBS.BAXI.BaxiCtrl GetGlobalBaxiControl()
        {
            // Any failure is shown to the user and turned into a null return, so callers must
            // check for null.
            try
            {
                return _baxiControl.GetGlobalBaxiControl();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Clears the globabaxicontrol
        /// </summary>
        [ApplicationVisible]
        public void ClearGlobalBaxiControl() => _baxiControl.ClearGlobalBaxiControl();

        /// <summary>
        /// Closes the terminal.
        /// </summary>
        [ApplicationVisible]
        public void CloseTerminal() => _baxiControl.CloseTerminal();

        /// <summary>
        /// Gets the baxiControl version
        /// </summary>
        /// <returns>string.</returns>
        [ApplicationVisible]
        public string GetBaxiVersion() => _baxiControl.GetBaxiVersion();

        /// <summary>
        /// Gets the terminal version
        /// </summary>
        /// <returns>string.</returns>
        [ApplicationVisible]
        public string GetTerminalSWVersion() => _baxiControl.GetTerminalSWVersion();

        /// <summary>
        /// Forces the payment with a signature, is handled by the terminal.
        /// </summary>
        /// <param name="NewForceSignature">if set to <c>true</c> [new force signature].</param>
        [ApplicationVisible]
        public void ForceSignature(bool NewForceSignature)
        {
            if (NewForceSignature)
                _baxiControl.SetPINBypas(1);
            else
                _baxiControl.SetPINBypas(0);
        }

        /// <summary>
        /// Transfers the amount to the terminal for a given process.
        /// </summary>
        /// <param name="Type">The type of transaction</param>
        /// <param name="Amount">The transaction's amount.</param>
        /// <param name="DocumentNumber">The Microsoft Dynamics 365 Business Central document number</param>
        /// <param name="AuthCode">The authentication code.</param>
        /// <returns>System.Int32.</returns>
        [ApplicationVisible]
        public int TransferAmount(int Type, int Amount, string DocumentNumber, string AuthCode)
        {
            // Type codes are 30 purchase, 31 return, 32 void and 40 offline purchase. An unknown
            // code returns 0, and so does a failed call after its message box, so callers cannot
            // tell those cases apart from the return value alone.
            switch (Type)
            {
                //Purchase
                case 30:
                    try
                    {
                        return _baxiControl.CreatePurchase(Amount, DocumentNumber);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return 0;
                    }
                //Return
                case 31:
                    try
                    {
                        return _baxiControl.CreateReturnGoods(Amount, DocumentNumber);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return 0;
                    }
                //Void
                case 32:
                    try
                    {
                        return _baxiControl.CreateReversePurchase(Amount, DocumentNumber);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return 0;
                    }
                //Offline Purchase
                case 40:
                    try
                    {
                        // AuthCode is passed on only for offline purchases and is ignored by every
                        // other type.
                        return _baxiControl.CreateOfflinePurchase(Amount, DocumentNumber, AuthCode);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return 0;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Balances the inquiry.
        /// </summary>
        [ApplicationVisible]
        public void BalanceInquiry()
        {
            // Errors are shown in a message box and swallowed, so the application gets no failure
            // signal from this call.
            try
            {
                _baxiControl.CallBalanceInquiry();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Creates a Offline transaction to host for making a online transaction, of the transaction that was made in offine mode.
        /// This can be either a fully processed transaction i.e. the cardholders signature have been recived, or a partial transaction. for example the transaction was made offline, but the cardholders signature where not received.
        /// Prior to creating the offline to host, the offline transaction data have to be loaded.
        /// </summary>
        [ApplicationVisible]
        public void OfflinetransactionToHost()
        {
            try
            {
                _baxiControl.OfflinetransactionToHost();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Sets the show admin panel.
        /// </summary>
        /// <param name="newShowAdminPanel">When Set to True, the Adminpannel in the client is displayed</param>
        [ApplicationVisible]
        public void SetShowAdminPanel(bool newShowAdminPanel)
        {
            _baxiControl.SetShowAdminPanel(newShowAdminPanel);
        }

        /// <summary>
        /// Closes the active window.
        /// </summary>
        [ApplicationVisible]
        public void CloseActiveWindow()
        {
            // The terminal is closed and disposed first, then the foreground window is closed. The
            // window closed is whichever one is in front at that moment, not necessarily the
            // client.
            _baxiControl.CloseTerminal();
            _baxiControl.DisposeBaxi();
            IntPtr ptrWnd;
            StringBuilder windowTitle = new StringBuilder(256);
            ptrWnd = GetForegroundWindow();

            // WM_CLOSE is sent only when the foreground window has a non-empty title. A title
            // longer than the 256-character buffer is truncated, but only a non-zero length is
            // needed for the check.
            if (GetWindowText(ptrWnd, windowTitle, 256) > 0)
            {
                // SendMessage waits until the target window has processed WM_CLOSE before
                // returning.
                SendMessage(ptrWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The seven texts are passed on by position, so the argument order must match
        /// UpdateTerminaltext on BaxiControl exactly.
        /// </summary>
        [ApplicationVisible]
        public void UpdateTerminaltext(string balanceInquiryReceivedtxt, string amountReceivedtxt, string initTerminaltxt, string terminalReadyForInputTxt, string openingTerminalTxt, string openingFailedtxt, string terminalClosedtxt)
        {
            _baxiControl.UpdateTerminaltext(balanceInquiryReceivedtxt, amountReceivedtxt, initTerminaltxt, terminalReadyForInputTxt, openingTerminalTxt, openingFailedtxt, terminalClosedtxt);
        }

        [ApplicationVisible]
        public void getPreviousTransaction()
        {
            _baxiControl.getPreviousTransaction();
        }
        [ApplicationVisible]
        public void PrintPreviousTransaction()
        {
            _baxiControl.PrintPreviousTransaction();
        }
    }
}
