using System;

namespace Torlato.BaxiControlAddin
{
    /// <summary>
    /// Class BaxiEventArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class BaxiEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaxiEventArgs"/> class.
        /// </summary>
        /// <param name="baxiProperties">The baxi properties.</param>
        public BaxiEventArgs(BaxiProperties baxiProperties)
        {
            // Event argument classes in this file only hold the reference they are given, and a
            // null value is stored as is.
            BaxiProperties = baxiProperties;
        }

        /// <summary>
        /// Gets the baxi properties.
        /// </summary>
        /// <value>The baxi properties.</value>
        public BaxiProperties BaxiProperties { get; }
    }

    /// <summary>
    /// Class BaxiProperties.
    /// </summary>
    [Serializable]
    public class BaxiProperties
    {
        /// <summary>
        /// Every field is readonly, so an instance never changes after construction.
        /// </summary>
        private readonly bool _isOpen;
        private readonly string _lastResult;

        /// <summary>
        /// The document number and amount the instance was created for.
        /// </summary>
        private readonly string _currentDocumentNo;
        private readonly int _currentdecimalAmount;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaxiProperties" /> class.
        /// </summary>
        /// <param name="isOpen">if set to <c>true</c> [is open].</param>
        /// <param name="lastresult">The lastresult.</param>
        /// <param name="currentDocumentNo">The current document no.</param>
        /// <param name="currentdecimalAmount">The currentdecimal amount.</param>
        public BaxiProperties(bool isOpen, string lastresult, string currentDocumentNo, int currentdecimalAmount)
        {
            _isOpen = isOpen;
            _lastResult = lastresult;
            _currentdecimalAmount = currentdecimalAmount;
            _currentDocumentNo = currentDocumentNo;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public bool IsOpen => _isOpen;

        /// <summary>
        /// Gets the last result.
        /// /// </summary>
        /// <value>The last result.</value>
        public string LastResult => _lastResult;

        /// <summary>
        /// Gets the current document no.
        /// </summary>
        /// <value>The current document no.</value>
        public string CurrentDocumentNo => _currentDocumentNo;

        /// <summary>
        /// Gets the current decimal amount.
        /// </summary>
        /// <value>The current decimal amount.</value>
        public int CurrentDecimalAmount => _currentdecimalAmount;
    }

    /// <summary>
    /// Class LastLocalModeEventArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class LastLocalModeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LastLocalModeEventArgs"/> class.
        /// </summary>
        /// <param name="lastLocalModeProperties">The last local mode properties.</param>
        public LastLocalModeEventArgs(LastLocalModePropertiess lastLocalModeProperties)
        {
            LastLocalModePropertiess = lastLocalModeProperties;
        }
        /// <summary>
        /// Gets the last local mode propertiess.
        /// </summary>
        /// <value>The last local mode propertiess.</value>
        public LastLocalModePropertiess LastLocalModePropertiess { get; }
    }

    /// <summary>
    /// Class LastLocalModePropertiess.
    /// </summary>
    [Serializable]
    public class LastLocalModePropertiess
    {
        /// <summary>
        /// This has the same 31 fields, in the same order, as LastFinancialProperties. Keep the two
        /// in step when either one changes.
        /// </summary>
        private readonly string _acctype;
        private readonly int _accumulatorupdate;
        private readonly string _acquirermerchant;
        private readonly string _aed;
        private readonly string _aid;
        private readonly string _bankagent;
        private readonly string _cardissuer;
        private readonly string _encryptedpan;
        private readonly string _iac;
        private readonly int _issuerid;
        private readonly string _optionaldata;
        private readonly string _organisationnumber;
        private readonly string _rejectionreason;
        private readonly int _rejectionsource;
        private readonly string _responsecode;
        private readonly int _result;
        private readonly string _resultdata;
        private readonly string _sequencenumber;
        private readonly string _sessionnumber;
        private readonly string _stanauth;
        private readonly int _surchargeamount;
        private readonly string _tcc;
        private readonly string _terminalid;
        private readonly string _timestamp;
        private readonly int _tipamount;
        private readonly int _totalamount;
        private readonly string _truncatedpan;
        private readonly string _tsi;
        private readonly string _tvr;
        private readonly int _verificationmethod;
        private readonly string _atc;

        /// <summary>
        /// Initializes a new instance of the <see cref="LastLocalModePropertiess"/> class.
        /// </summary>
        /// <param name="acctype">The acctype.</param>
        /// <param name="accumulatorupdate">The accumulatorupdate.</param>
        /// <param name="acquirermerchant">The acquirermerchant.</param>
        /// <param name="aed">The aed.</param>
        /// <param name="aid">The aid.</param>
        /// <param name="bankagent">The bankagent.</param>
        /// <param name="cardissuer">The cardissuer.</param>
        /// <param name="encryptedpan">The encryptedpan.</param>
        /// <param name="iac">The iac.</param>
        /// <param name="issuerid">The issuerid.</param>
        /// <param name="optionaldata">The optionaldata.</param>
        /// <param name="organisationnumber">The organisationnumber.</param>
        /// <param name="rejectionreason">The rejectionreason.</param>
        /// <param name="rejectionsource">The rejectionsource.</param>
        /// <param name="responsecode">The responsecode.</param>
        /// <param name="result">The result.</param>
        /// <param name="resultdata">The resultdata.</param>
        /// <param name="sequencenumber">The sequencenumber.</param>
        /// <param name="sessionnumber">The sessionnumber.</param>
        /// <param name="stanauth">The stanauth.</param>
        /// <param name="surchargeamount">The surchargeamount.</param>
        /// <param name="tcc">The tcc.</param>
        /// <param name="terminalid">The terminalid.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="tipamount">The tipamount.</param>
        /// <param name="totalamount">The totalamount.</param>
        /// <param name="truncatedpan">The truncatedpan.</param>
        /// <param name="tsi">The tsi.</param>
        /// <param name="tvr">The tvr.</param>
        /// <param name="verificationmethod">The verificationmethod.</param>
        /// <param name="atc">The atc.</param>
        public LastLocalModePropertiess(string acctype, int accumulatorupdate, string acquirermerchant, string aed, string aid, string bankagent, string cardissuer, string encryptedpan, string iac, int issuerid, string optionaldata, string organisationnumber, string rejectionreason, int rejectionsource, string responsecode, int result, string resultdata, string sequencenumber, string sessionnumber, string stanauth, int surchargeamount, string tcc, string terminalid, string timestamp, int tipamount, int totalamount, string truncatedpan, string tsi, string tvr, int verificationmethod, string atc)
        {
            // The constructor arguments are positional, and many neighbouring parameters share a
            // type. Swapping two strings or two ints still compiles but puts values in the wrong
            // properties.
            _acctype = acctype;
            _accumulatorupdate = accumulatorupdate;
            _acquirermerchant = acquirermerchant;
            _aed = aed;
            _aid = aid;
            _bankagent = bankagent;
            _cardissuer = cardissuer;
            _encryptedpan = encryptedpan;
            _iac = iac;
            _issuerid = issuerid;
            _optionaldata = optionaldata;
            _organisationnumber = organisationnumber;
            _rejectionreason = rejectionreason;
            _rejectionsource = rejectionsource;
            _responsecode = responsecode;
            // Result is kept as a raw int from the terminal; this class gives it no meaning.
            _result = result;
            _resultdata = resultdata;
            _sequencenumber = sequencenumber;
            _sessionnumber = sessionnumber;
            _stanauth = stanauth;
            _surchargeamount = surchargeamount;
            _tcc = tcc;
            _terminalid = terminalid;
            _timestamp = timestamp;
            _tipamount = tipamount;
            _totalamount = totalamount;
            _truncatedpan = truncatedpan;
            _tsi = tsi;
            _tvr = tvr;
            _verificationmethod = verificationmethod;
            _atc = atc;
        }
        /// <summary>
        /// Gets the type of the acc.
        /// </summary>
        /// <value>The type of the acc.</value>
        public string AccType => _acctype;

        /// <summary>
        /// Gets the accumulator update.
        /// </summary>
        /// <value>The accumulator update.</value>
        public int AccumulatorUpdate => _accumulatorupdate;

        /// <summary>
        /// Gets the acquirer merchant.
        /// </summary>
        /// <value>The acquirer merchant.</value>
        public string AcquirerMerchant => _acquirermerchant;

        /// <summary>
        /// Gets the aed.
        /// </summary>
        /// <value>The aed.</value>
        public string AED => _aed;

        /// <summary>
        /// Gets the aid.
        /// </summary>
        /// <value>The aid.</value>
        public string AID => _aid;

        /// <summary>
        /// Gets the bank agent.
        /// </summary>
        /// <value>The bank agent.</value>
        public string BankAgent => _bankagent;

        /// <summary>
        /// Gets the card issuer.
        /// </summary>
        /// <value>The card issuer.</value>
        public string CardIssuer => _cardissuer;

        /// <summary>
        /// Gets the encrypted pan.
        /// </summary>
        /// <value>The encrypted pan.</value>
        public string EncryptedPan => _encryptedpan;

        /// <summary>
        /// Gets the iac.
        /// </summary>
        /// <value>The iac.</value>
        public string IAC => _iac;

        /// <summary>
        /// Gets the issuer identifier.
        /// </summary>
        /// <value>The issuer identifier.</value>
        public int IssuerID => _issuerid;

        /// <summary>
        /// Gets the optional data.
        /// </summary>
        /// <value>The optional data.</value>
        public string OptionalData => _optionaldata;

        /// <summary>
        /// Gets the organisation number.
        /// </summary>
        /// <value>The organisation number.</value>
        public string OrganisationNumber => _organisationnumber;

        /// <summary>
        /// Gets the rejection reason.
        /// </summary>
        /// <value>The rejection reason.</value>
        public string RejectionReason => _rejectionreason;

        /// <summary>
        /// Gets the rejection source.
        /// </summary>
        /// <value>The rejection source.</value>
        public int RejectionSource => _rejectionsource;

        /// <summary>
        /// Gets the response code.
        /// </summary>
        /// <value>The response code.</value>
        public string ResponseCode => _responsecode;

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public int Result => _result;

        /// <summary>
        /// Gets the result data.
        /// </summary>
        /// <value>The result data.</value>
        public string ResultData => _resultdata;

        /// <summary>
        /// Gets the sequence number.
        /// </summary>
        /// <value>The sequence number.</value>
        public string SequenceNumber => _sequencenumber;

        /// <summary>
        /// Gets the session number.
        /// </summary>
        /// <value>The session number.</value>
        public string SessionNumber => _sessionnumber;

        /// <summary>
        /// Gets the stan authentication.
        /// </summary>
        /// <value>The stan authentication.</value>
        public string StanAuth => _stanauth;

        /// <summary>
        /// Gets the surcharge amount.
        /// </summary>
        /// <value>The surcharge amount.</value>
        public int SurchargeAmount => _surchargeamount;

        /// <summary>
        /// Gets the TCC.
        /// </summary>
        /// <value>The TCC.</value>
        public string TCC => _tcc;

        /// <summary>
        /// Gets the terminal identifier.
        /// </summary>
        /// <value>The terminal identifier.</value>
        public string TerminalID => _terminalid;

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <value>The time stamp.</value>
        public string TimeStamp => _timestamp;

        /// <summary>
        /// Gets the tip amount.
        /// </summary>
        /// <value>The tip amount.</value>
        public int TipAmount => _tipamount;

        /// <summary>
        /// Gets the total amount.
        /// </summary>
        /// <value>The total amount.</value>
        public int TotalAmount => _totalamount;

        /// <summary>
        /// Gets the truncated pan.
        /// </summary>
        /// <value>The truncated pan.</value>
        public string TruncatedPAN => _truncatedpan;

        /// <summary>
        /// Gets the tsi.
        /// </summary>
        /// <value>The tsi.</value>
        public string TSI => _tsi;

        /// <summary>
        /// Gets the TVR.
        /// </summary>
        /// <value>The TVR.</value>
        public string TVR => _tvr;

        /// <summary>
        /// Gets the verification method.
        /// </summary>
        /// <value>The verification method.</value>
        public int VerificationMethod => _verificationmethod;

        /// <summary>
        /// Gets the ATC.
        /// </summary>
        /// <value>The ATC.</value>
        public string ATC => _atc;
    }

    /// <summary>
    /// Class ErrorEventProperties.
    /// </summary>
    [Serializable]
    public class ErrorEventProperties
    {
        /// <summary>
        /// The error code is stored as received, and the text may be null if the caller passes
        /// null.
        /// </summary>
        private readonly int _errorcode;
        private readonly string _errortext;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEventProperties" /> class.
        /// </summary>
        /// <param name="errorcode">The errorcode.</param>
        /// <param name="errortext">The errortext.</param>
        public ErrorEventProperties(int errorcode, string errortext)
        {
            _errorcode = errorcode;
            _errortext = errortext;
        }
        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode => _errorcode;

        /// <summary>
        /// Gets the error text.
        /// </summary>
        /// <value>The error text.</value>
        public string ErrorText => _errortext;
    }

    /// <summary>
    /// Class ErrorEventArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEventArgs"/> class.
        /// </summary>
        /// <param name="errorEventProperties">The error event properties.</param>
        public ErrorEventArgs(ErrorEventProperties errorEventProperties)
        {
            ErrorEventProperties = errorEventProperties;
        }

        /// <summary>
        /// Gets the error event properties.
        /// </summary>
        /// <value>The error event properties.</value>
        public ErrorEventProperties ErrorEventProperties { get; }
    }

    /// <summary>
    /// Class JsonEventProperties.
    /// </summary>
    [Serializable]
    public class JsonEventProperties
    {
        private readonly string _jsonstring;

        /// <summary>
        /// Initializes a new instance of the <see cref="JsonEventProperties" /> class.
        /// </summary>
        /// <param name="jsonstring">The jsonstring.</param>
        public JsonEventProperties(string jsonstring)
        {
            // The JSON is carried as an unparsed string; this class does not validate it.
            _jsonstring = jsonstring;
        }

        /// <summary>
        /// Gets the json string.
        /// </summary>
        /// <value>The json string.</value>
        public string JsonString => _jsonstring;
    }

    /// <summary>
    /// Class JsonEventString.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class JsonEventString : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonEventString"/> class.
        /// </summary>
        /// <param name="jsoneventproperties">The jsoneventproperties.</param>
        public JsonEventString(JsonEventProperties jsoneventproperties)
        {
            JsonEventProperties = jsoneventproperties;
        }

        /// <summary>
        /// Gets the json event properties.
        /// </summary>
        /// <value>The json event properties.</value>
        public JsonEventProperties JsonEventProperties { get; }
    }

    /// <summary>
    /// Class LastFinancialEventArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class LastFinancialEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LastFinancialEventArgs"/> class.
        /// </summary>
        /// <param name="lastFinancialProperties">The last financial properties.</param>
        public LastFinancialEventArgs(LastFinancialProperties lastFinancialProperties)
        {
            LastFinancialProperties = lastFinancialProperties;
        }

        /// <summary>
        /// Gets the last financial properties.
        /// </summary>
        /// <value>The last financial properties.</value>
        public LastFinancialProperties LastFinancialProperties { get; }
    }

    /// <summary>
    /// Class LastFinancialProperties.
    /// </summary>
    [Serializable]
    public class LastFinancialProperties
    {
        /// <summary>
        /// All fields are readonly and set once in the constructor, so the result a subscriber
        /// reads cannot change after the event is raised.
        /// </summary>
        private readonly string _acctype;
        private readonly int _accumulatorupdate;
        private readonly string _acquirermerchant;
        private readonly string _aed;
        private readonly string _aid;
        private readonly string _bankagent;
        private readonly string _cardissuer;
        private readonly string _encryptedpan;
        private readonly string _iac;
        private readonly int _issuerid;
        private readonly string _optionaldata;
        private readonly string _organisationnumber;
        private readonly string _rejectionreason;
        private readonly int _rejectionsource;
        private readonly string _responsecode;
        private readonly int _result;
        private readonly string _resultdata;
        private readonly string _sequencenumber;
        private readonly string _sessionnumber;
        private readonly string _stanauth;
        private readonly int _surchargeamount;
        private readonly string _tcc;
        private readonly string _terminalid;
        private readonly string _timestamp;
        private readonly int _tipamount;
        private readonly int _totalamount;
        private readonly string _truncatedpan;
        private readonly string _tsi;
        private readonly string _tvr;
        private readonly int _verificationmethod;
        private readonly string _atc;

        /// <summary>
        /// Initializes a new instance of the <see cref="LastFinancialProperties"/> class.
        /// </summary>
        /// <param name="acctype">The acctype.</param>
        /// <param name="accumulatorupdate">The accumulatorupdate.</param>
        /// <param name="acquirermerchant">The acquirermerchant.</param>
        /// <param name="aed">The aed.</param>
        /// <param name="aid">The aid.</param>
        /// <param name="bankagent">The bankagent.</param>
        /// <param name="cardissuer">The cardissuer.</param>
        /// <param name="encryptedpan">The encryptedpan.</param>
        /// <param name="iac">The iac.</param>
        /// <param name="issuerid">The issuerid.</param>
        /// <param name="optionaldata">The optionaldata.</param>
        /// <param name="organisationnumber">The organisationnumber.</param>
        /// <param name="rejectionreason">The rejectionreason.</param>
        /// <param name="rejectionsource">The rejectionsource.</param>
        /// <param name="responsecode">The responsecode.</param>
        /// <param name="result">The result.</param>
        /// <param name="resultdata">The resultdata.</param>
        /// <param name="sequencenumber">The sequencenumber.</param>
        /// <param name="sessionnumber">The sessionnumber.</param>
        /// <param name="stanauth">The stanauth.</param>
        /// <param name="surchargeamount">The surchargeamount.</param>
        /// <param name="tcc">The tcc.</param>
        /// <param name="terminalid">The terminalid.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="tipamount">The tipamount.</param>
        /// <param name="totalamount">The totalamount.</param>
        /// <param name="truncatedpan">The truncatedpan.</param>
        /// <param name="tsi">The tsi.</param>
        /// <param name="tvr">The tvr.</param>
        /// <param name="verificationmethod">The verificationmethod.</param>
        /// <param name="atc">The atc.</param>
        public LastFinancialProperties(string acctype, int accumulatorupdate, string acquirermerchant, string aed, string aid, string bankagent, string cardissuer, string encryptedpan, string iac, int issuerid, string optionaldata, string organisationnumber, string rejectionreason, int rejectionsource, string responsecode, int result, string resultdata, string sequencenumber, string sessionnumber, string stanauth, int surchargeamount, string tcc, string terminalid, string timestamp, int tipamount, int totalamount, string truncatedpan, string tsi, string tvr, int verificationmethod, string atc)
        {
            // These assignments follow the parameter order. Adding a field means changing the
            // constructor signature and every call site together.
            _acctype = acctype;
            _accumulatorupdate = accumulatorupdate;
            _acquirermerchant = acquirermerchant;
            _aed = aed;
            _aid = aid;
            _bankagent = bankagent;
            _cardissuer = cardissuer;
            _encryptedpan = encryptedpan;
            _iac = iac;
            _issuerid = issuerid;
            _optionaldata = optionaldata;
            _organisationnumber = organisationnumber;
            _rejectionreason = rejectionreason;
            _rejectionsource = rejectionsource;
            _responsecode = responsecode;
            _result = result;
            _resultdata = resultdata;
            _sequencenumber = sequencenumber;
            _sessionnumber = sessionnumber;
            _stanauth = stanauth;
            _surchargeamount = surchargeamount;
            _tcc = tcc;
            _terminalid = terminalid;
            _timestamp = timestamp;
            _tipamount = tipamount;
            _totalamount = totalamount;
            _truncatedpan = truncatedpan;
            _tsi = tsi;
            _tvr = tvr;
            _verificationmethod = verificationmethod;
            _atc = atc;
        }
        /// <summary>
        /// Gets the type of the acc.
        /// </summary>
        /// <value>The type of the acc.</value>
        public string AccType => _acctype;

        /// <summary>
        /// Gets the accumulator update.
        /// </summary>
        /// <value>The accumulator update.</value>
        public int AccumulatorUpdate => _accumulatorupdate;

        /// <summary>
        /// Gets the acquirer merchant.
        /// </summary>
        /// <value>The acquirer merchant.</value>
        public string AcquirerMerchant => _acquirermerchant;

        /// <summary>
        /// Gets the aed.
        /// </summary>
        /// <value>The aed.</value>
        public string AED => _aed;

        /// <summary>
        /// Gets the aid.
        /// </summary>
        /// <value>The aid.</value>
        public string AID => _aid;

        /// <summary>
        /// Gets the bank agent.
        /// </summary>
        /// <value>The bank agent.</value>
        public string BankAgent => _bankagent;

        /// <summary>
        /// Gets the card issuer.
        /// </summary>
        /// <value>The card issuer.</value>
        public string CardIssuer => _cardissuer;

        /// <summary>
        /// Gets the encrypted pan.
        /// </summary>
        /// <value>The encrypted pan.</value>
        public string EncryptedPan => _encryptedpan;

        /// <summary>
        /// Gets the iac.
        /// </summary>
        /// <value>The iac.</value>
        public string IAC => _iac;

        /// <summary>
        /// Gets the issuer identifier.
        /// </summary>
        /// <value>The issuer identifier.</value>
        public int IssuerID => _issuerid;

        /// <summary>
        /// Gets the optional data.
        /// </summary>
        /// <value>The optional data.</value>
        public string OptionalData => _optionaldata;

        /// <summary>
        /// Gets the organisation number.
        /// </summary>
        /// <value>The organisation number.</value>
        public string OrganisationNumber => _organisationnumber;

        /// <summary>
        /// Gets the rejection reason.
        /// </summary>
        /// <value>The rejection reason.</value>
        public string RejectionReason => _rejectionreason;

        /// <summary>
        /// Gets the rejection source.
        /// </summary>
        /// <value>The rejection source.</value>
        public int RejectionSource => _rejectionsource;

        /// <summary>
        /// Gets the response code.
        /// </summary>
        /// <value>The response code.</value>
        public string ResponseCode => _responsecode;

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public int Result => _result;

        /// <summary>
        /// Gets the result data.
        /// </summary>
        /// <value>The result data.</value>
        public string ResultData => _resultdata;

        /// <summary>
        /// Gets the sequence number.
        /// </summary>
        /// <value>The sequence number.</value>
        public string SequenceNumber => _sequencenumber;

        /// <summary>
        /// Gets the session number.
        /// </summary>
        /// <value>The session number.</value>
        public string SessionNumber => _sessionnumber;

        /// <summary>
        /// Gets the stan authentication.
        /// </summary>
        /// <value>The stan authentication.</value>
        public string StanAuth => _stanauth;

        /// <summary>
        /// Gets the surcharge amount.
        /// </summary>
        /// <value>The surcharge amount.</value>
        public int SurchargeAmount => _surchargeamount;

        /// <summary>
        /// Gets the TCC.
        /// </summary>
        /// <value>The TCC.</value>
        public string TCC => _tcc;

        /// <summary>
        /// Gets the terminal identifier.
        /// </summary>
        /// <value>The terminal identifier.</value>
        public string TerminalID => _terminalid;

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <value>The time stamp.</value>
        public string TimeStamp => _timestamp;

        /// <summary>
        /// Gets the tip amount.
        /// </summary>
        /// <value>The tip amount.</value>
        public int TipAmount => _tipamount;

        /// <summary>
        /// Gets the total amount.
        /// </summary>
        /// <value>The total amount.</value>
        public int TotalAmount => _totalamount;

        /// <summary>
        /// Gets the truncated pan.
        /// </summary>
        /// <value>The truncated pan.</value>
        public string TruncatedPAN => _truncatedpan;

        /// <summary>
        /// Gets the tsi.
        /// </summary>
        /// <value>The tsi.</value>
        public string TSI => _tsi;

        /// <summary>
        /// Gets the TVR.
        /// </summary>
        /// <value>The TVR.</value>
        public string TVR => _tvr;

        /// <summary>
        /// Gets the verification method.
        /// </summary>
        /// <value>The verification method.</value>
        public int VerificationMethod => _verificationmethod;

        /// <summary>
        /// Gets the ATC.
        /// </summary>
        /// <value>The ATC.</value>
        public string ATC => _atc;
    }

    /// <summary>
    /// Class PrintTextProperties.
    /// </summary>
    [Serializable]
    public class PrintTextProperties
    {
        private readonly string _printtext;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintTextProperties" /> class.
        /// </summary>
        /// <param name="printtext">The printtext.</param>
        public PrintTextProperties(string printtext)
        {
            // The receipt text is passed through untouched, with its line breaks and formatting as
            // received.
            _printtext = printtext;
        }
        /// <summary>
        /// Gets the print text.
        /// </summary>
        /// <value>The print text.</value>
        public string PrintText => _printtext;
    }

    /// <summary>
    /// Class PrinttextEventArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class PrinttextEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrinttextEventArgs"/> class.
        /// </summary>
        /// <param name="printTextProperties">The print text properties.</param>
        public PrinttextEventArgs(PrintTextProperties printTextProperties)
        {
            PrintTextProperties = printTextProperties;
        }
        /// <summary>
        /// Gets the print text properties.
        /// </summary>
        /// <value>The print text properties.</value>
        public PrintTextProperties PrintTextProperties { get; }
    }

    /// <summary>
    /// Class StdRspReceivedProperties.
    /// </summary>
    [Serializable]
    public class StdRspReceivedProperties
    {
        private readonly string _response;

        /// <summary>
        /// Initializes a new instance of the <see cref="StdRspReceivedProperties" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        public StdRspReceivedProperties(string response)
        {
            // The raw response string is forwarded for messages that no other event handles.
            _response = response;
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <value>The response.</value>
        public string Response => _response;
    }
    /// <summary>
    /// Class StdRspReceivedArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class StdRspReceivedArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StdRspReceivedArgs"/> class.
        /// </summary>
        /// <param name="stdRspReceivedProperties">The standard response received properties.</param>
        public StdRspReceivedArgs(StdRspReceivedProperties stdRspReceivedProperties)
        {
            StdRspReceivedProperties = stdRspReceivedProperties;
        }

        /// <summary>
        /// Gets the standard response received properties.
        /// </summary>
        /// <value>The standard response received properties.</value>
        public StdRspReceivedProperties StdRspReceivedProperties { get; }
    }

    /// <summary>
    /// Class TextEventProperties.
    /// </summary>
    [Serializable]
    public class TextEventProperties
    {
        private readonly int _id;
        private readonly string _text;
        private readonly int _sourceid;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextEventProperties" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="text">The text.</param>
        /// <param name="sourceid">The sourceid.</param>
        public TextEventProperties(int id, string text, int sourceid)
        {
            // ID and SourceID are kept as raw numbers; their meaning is not interpreted here.
            _id = id;
            _text = text;
            _sourceid = sourceid;
        }
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int ID => _id;

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text => _text;

        /// <summary>
        /// Gets the source identifier.
        /// </summary>
        /// <value>The source identifier.</value>
        public int SourceID => _sourceid;
    }

    /// <summary>
    /// Class TextEventArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class TextEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextEventArgs"/> class.
        /// </summary>
        /// <param name="textEventProperties">The text event properties.</param>
        public TextEventArgs(TextEventProperties textEventProperties)
        {
            TextEventProperties = textEventProperties;
        }

        /// <summary>
        /// Gets the text event properties.
        /// </summary>
        /// <value>The text event properties.</value>
        public TextEventProperties TextEventProperties { get; }
    }

    /// <summary>
    /// Class TLDReceivedProperties.
    /// </summary>
    [Serializable]
    public class TLDReceivedProperties
    {
        private readonly byte[] _tldData;
        private readonly string _tldType;

        /// <summary>
        /// Initializes a new instance of the <see cref="TLDReceivedProperties" /> class.
        /// </summary>
        /// <param name="tldData">The TLD data.</param>
        /// <param name="tldType">Type of the TLD.</param>
        public TLDReceivedProperties(byte[] tldData, string tldType)
        {
            // The array reference is stored and returned as the same instance, so a handler that
            // changes its contents changes what later handlers see.
            _tldData = tldData;
            _tldType = tldType;
        }

        /// <summary>
        /// Gets the TLD data.
        /// </summary>
        /// <value>The TLD data.</value>
        public byte[] TldData => _tldData;

        /// <summary>
        /// Gets the type of the TLD.
        /// </summary>
        /// <value>The type of the TLD.</value>
        public string TldType => _tldType;
    }

    /// <summary>
    /// Class TLDReceivedArgs.
    /// Implements the <see cref="System.EventArgs" />
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [Serializable]
    public class TLDReceivedArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TLDReceivedArgs"/> class.
        /// </summary>
        /// <param name="tLDReceivedProperties">The TLD received properties.</param>
        public TLDReceivedArgs(TLDReceivedProperties tLDReceivedProperties)
        {
            TLDReceivedProperties = tLDReceivedProperties;
        }

        /// <summary>
        /// Gets the TLD received properties.
        /// </summary>
        /// <value>The TLD received properties.</value>
        public TLDReceivedProperties TLDReceivedProperties { get; }
    }
}
