// Stand-in for BBS.BAXI, the card terminal's .NET library, which no registry serves; the terminal
// is a device. It holds only the members that BaxiControl calls, plays one terminal with one test
// card in this process, and answers each request from what it is asked and what it has done.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;

namespace BBS.BAXI
{
    public class DisplayTextEventArgs : EventArgs
    {
        public int ID { get; internal set; }
        public string Text { get; internal set; }
        public int SourceID { get; internal set; }
    }

    public class TerminalErrorEventArgs : EventArgs
    {
        public int ErrorCode { get; internal set; }
        public string ErrorText { get; internal set; }
    }

    public class JsonReceivedEventArgs : EventArgs
    {
        public string Json { get; internal set; }
    }

    public class PrintTextEventArgs : EventArgs
    {
        public string PrintText { get; internal set; }
    }

    public class TLDReceivedEventArgs : EventArgs
    {
        public byte[] TldData { get; internal set; }
        public string TldType { get; internal set; }
    }

    public class StdRspReceivedEventArgs : EventArgs
    {
        public string Response { get; internal set; }
    }

    /// <summary>
    /// The result of a card transaction, online (financial) or offline (local mode).
    /// </summary>
    public class ResultEventArgs : EventArgs
    {
        public string AccType { get; internal set; }
        public int AccumulatorUpdate { get; internal set; }
        public string AcquirerMerchant { get; internal set; }
        public string AED { get; internal set; }
        public string AID { get; internal set; }
        public string BankAgent { get; internal set; }
        public string CardIssuer { get; internal set; }
        public string EncryptedPan { get; internal set; }
        public string IAC { get; internal set; }
        public int IssuerID { get; internal set; }
        /// <summary>The document number of the request.</summary>
        public string OptionalData { get; internal set; }
        public string OrganisationNumber { get; internal set; }
        public string RejectionReason { get; internal set; }
        public int RejectionSource { get; internal set; }
        public string ResponseCode { get; internal set; }
        public int Result { get; internal set; }
        public string ResultData { get; internal set; }
        public string SequenceNumber { get; internal set; }
        public string SessionNumber { get; internal set; }
        public string StanAuth { get; internal set; }
        public int SurchargeAmount { get; internal set; }
        public string TCC { get; internal set; }
        public string TerminalID { get; internal set; }
        public string TimeStamp { get; internal set; }
        public int TipAmount { get; internal set; }
        public int TotalAmount { get; internal set; }
        public string TruncatedPAN { get; internal set; }
        public string TSI { get; internal set; }
        public string TVR { get; internal set; }
        public int VerificationMethod { get; internal set; }
        public string ATC { get; internal set; }
    }

    public class BaxiCtrl : IDisposable
    {
        public const int ResultAccepted = 1;
        public const int VerificationPin = 1;
        public const int VerificationSignature = 2;
        public const int StartBalance = 1000000;
        private const string CardPan = "4571990000000017";

        private class Transaction
        {
            public string Kind;
            public int Sign;
            public ResultEventArgs Result;
            public string Receipt;
        }

        // There is one terminal: its holder, its card's balance, its sequence numbers and its batch
        // belong to the device, not to a BaxiCtrl.
        private static BaxiCtrl _holder;
        private static int _balance = StartBalance;
        private static int _sequence;
        private static int _displayId;
        private static readonly List<Transaction> _batch = new List<Transaction>();
        private static Transaction _previous;

        public event EventHandler OnTerminalReady = delegate { };
        public event EventHandler OnBTCompanionActivated = delegate { };
        public event EventHandler<DisplayTextEventArgs> OnDisplayText = delegate { };
        public event EventHandler<TerminalErrorEventArgs> OnError = delegate { };
        public event EventHandler<JsonReceivedEventArgs> OnJsonReceived = delegate { };
        public event EventHandler<ResultEventArgs> OnLastFinancialResult = delegate { };
        public event EventHandler<ResultEventArgs> OnLocalMode = delegate { };
        public event EventHandler<PrintTextEventArgs> OnPrintText = delegate { };
        public event EventHandler<TLDReceivedEventArgs> OnTLDReceived = delegate { };
        public event EventHandler<StdRspReceivedEventArgs> OnStdRspReceived = delegate { };

        /// <summary>
        /// When set, opening activates the terminal's Bluetooth companion.
        /// </summary>
        public bool BluetoothCompanion { get; set; }

        /// <summary>
        /// 1 bypasses the PIN, so the card holder signs; 0 asks for the PIN.
        /// </summary>
        public int PinBypass { get; set; }

        public bool IsOpen => _holder == this;

        public string Version => typeof(BaxiCtrl).Assembly.GetName().Version.ToString();

        /// <summary>
        /// In this stub, the version is a fixed prefix plus the assembly version. A real terminal
        /// reports its own software version.
        /// </summary>
        public string TerminalSoftwareVersion => "STAND-IN " + Version;

        /// <summary>
        /// Opens the terminal: 1 when this BaxiCtrl holds it, 0 when another one does.
        /// </summary>
        public int Open()
        {
            if (IsOpen)
                return 1;
            if (_holder != null)
                return Refuse(3, "The terminal is held open by another BaxiCtrl");
            _holder = this;
            if (BluetoothCompanion)
                OnBTCompanionActivated(this, EventArgs.Empty);
            OnTerminalReady(this, EventArgs.Empty);
            return 1;
        }

        public int Close()
        {
            if (IsOpen)
                _holder = null;
            return 1;
        }

        public void Dispose() => Close();

        public int Purchase(int amount, string documentNo) => Transact("PURCHASE", -1, amount, documentNo, null, false);

        public int ReturnGoods(int amount, string documentNo) => Transact("RETURN OF GOODS", 1, amount, documentNo, null, false);

        public int Reversal(int amount, string documentNo) => Transact("REVERSAL", 1, amount, documentNo, null, false);

        public int OfflinePurchase(int amount, string documentNo, string authCode) => Transact("OFFLINE PURCHASE", -1, amount, documentNo, authCode, true);

        /// <summary>
        /// Sends an offline transaction, as its local-mode result had it, to the host. Its amount
        /// was taken from the card offline already.
        /// </summary>
        public int OfflineToHost(ResultEventArgs offline) => Transact("OFFLINE TO HOST", 0, offline.TotalAmount, offline.OptionalData, offline.StanAuth, false);

        /// <summary>
        /// Reverses the last transaction of the batch, for its amount.
        /// </summary>
        public int ReverseLastTransaction()
        {
            if (!IsOpen)
                return Refuse(1, "The terminal is not open");
            Transaction last = _batch.LastOrDefault();
            if (last == null || last.Kind == "REVERSAL OF LAST")
                return Refuse(4, "There is no transaction to reverse");
            return Transact("REVERSAL OF LAST", -last.Sign, last.Result.TotalAmount, last.Result.OptionalData, null, false);
        }

        public int BalanceInquiry()
        {
            if (!IsOpen)
                return Refuse(1, "The terminal is not open");
            PresentCard();
            Display("BALANCE " + Money(_balance));
            return 1;
        }

        /// <summary>
        /// Answers with the previous transaction as JSON.
        /// </summary>
        public int PreviousTransaction()
        {
            if (!IsOpen)
                return Refuse(1, "The terminal is not open");
            if (_previous == null)
                return Refuse(5, "There is no previous transaction");
            ResultEventArgs r = _previous.Result;
            string json = new JavaScriptSerializer().Serialize(new
            {
                Transaction = _previous.Kind,
                r.TotalAmount,
                DocumentNo = r.OptionalData,
                r.SequenceNumber,
                r.TimeStamp,
                r.TruncatedPAN,
                r.StanAuth,
                r.VerificationMethod,
                r.Result
            });
            OnJsonReceived(this, new JsonReceivedEventArgs { Json = json });
            return 1;
        }

        public int PrintPreviousTransaction()
        {
            if (!IsOpen)
                return Refuse(1, "The terminal is not open");
            if (_previous == null)
                return Refuse(5, "There is no previous transaction");
            Print("COPY\n" + _previous.Receipt);
            return 1;
        }

        /// <summary>
        /// Ends the day: prints the count and net total of the batch and starts a new one.
        /// </summary>
        public int Reconciliation()
        {
            if (!IsOpen)
                return Refuse(1, "The terminal is not open");
            Print("RECONCILIATION\nTransactions: " + _batch.Count + "\nTotal: " + Money(-_batch.Sum(t => t.Sign * t.Result.TotalAmount)) + "\n");
            _batch.Clear();
            return 1;
        }

        /// <summary>
        /// Cancels what the terminal is doing; nothing is ever pending here.
        /// </summary>
        public int Cancel()
        {
            if (!IsOpen)
                return Refuse(1, "The terminal is not open");
            OnStdRspReceived(this, new StdRspReceivedEventArgs { Response = "CANCEL: no operation in progress" });
            return 1;
        }

        /// <summary>
        /// In this stub, every event of a request fires before the method returns, and the return
        /// value is the outcome: 0 with an OnError event, or 1 once the result is raised. The real
        /// library works with a physical terminal, so its results arrive as that terminal answers.
        /// </summary>
        private int Transact(string kind, int sign, int amount, string documentNo, string authCode, bool offline)
        {
            if (!IsOpen)
                return Refuse(1, "The terminal is not open");
            if (amount <= 0)
                return Refuse(2, "The amount must be greater than 0");
            // Here the same test card is always presented at once, with no wait for the card
            // holder. A real terminal waits for a card to be presented.
            PresentCard();
            // In this stub, the verification method follows PinBypass alone. A real terminal also
            // depends on the card that is presented.
            bool signature = PinBypass == 1;
            Display(signature ? "SIGNATURE REQUIRED" : "PIN OK");
            Display("APPROVED");
            // In this stub, every transaction is approved with Result set to ResultAccepted,
            // whatever the card's balance. A real terminal can decline a transaction, and its
            // approval comes from the card host, not from the terminal alone.
            ResultEventArgs result = new ResultEventArgs
            {
                OptionalData = documentNo,
                Result = ResultAccepted,
                SequenceNumber = (++_sequence).ToString("D6"),
                StanAuth = authCode,
                TimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss"),
                TotalAmount = amount,
                TruncatedPAN = new string('*', CardPan.Length - 4) + CardPan.Substring(CardPan.Length - 4),
                VerificationMethod = signature ? VerificationSignature : VerificationPin
            };
            // The balance only changes here; BalanceInquiry reports it, but nothing refuses a
            // purchase that would take it below zero.
            _balance += sign * amount;
            _previous = new Transaction
            {
                Kind = kind,
                Sign = sign,
                Result = result,
                Receipt = kind + "\nAmount: " + Money(amount) + "\nDocument: " + documentNo + "\nCard: " + result.TruncatedPAN
                    + "\nSequence: " + result.SequenceNumber + "\nVerification: " + (signature ? "SIGNATURE" : "PIN") + "\nAPPROVED\n"
            };
            _batch.Add(_previous);
            if (offline)
                OnLocalMode(this, result);
            else
                OnLastFinancialResult(this, result);
            Print(_previous.Receipt);
            return 1;
        }

        /// <summary>
        /// The test card is tapped: its PAN comes as TLD data, tag 0x5A and length before the
        /// digits packed two to a byte.
        /// </summary>
        private void PresentCard()
        {
            Display("PRESENT CARD");
            byte[] tld = new byte[2 + CardPan.Length / 2];
            tld[0] = 0x5A;
            tld[1] = (byte)(CardPan.Length / 2);
            for (int i = 0; i < CardPan.Length / 2; i++)
                tld[2 + i] = (byte)((CardPan[2 * i] - '0') << 4 | (CardPan[2 * i + 1] - '0'));
            OnTLDReceived(this, new TLDReceivedEventArgs { TldData = tld, TldType = "CONTACTLESS" });
        }

        private void Display(string text) => OnDisplayText(this, new DisplayTextEventArgs { ID = ++_displayId, Text = text, SourceID = 0 });

        private void Print(string text) => OnPrintText(this, new PrintTextEventArgs { PrintText = text });

        private int Refuse(int code, string text)
        {
            OnError(this, new TerminalErrorEventArgs { ErrorCode = code, ErrorText = text });
            return 0;
        }

        /// <summary>
        /// Example: 12345 minor units becomes 123.45. Negative totals keep their sign, so a batch
        /// of returns prints as a negative amount.
        /// </summary>
        private static string Money(int minorUnits) => (minorUnits / 100m).ToString("0.00", CultureInfo.InvariantCulture);
    }
}
