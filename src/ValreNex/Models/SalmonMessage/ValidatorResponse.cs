/*
 * Holds five string fields of a validator reply, each behind a plain get/set property, and is
 * marked serializable so all of them can be persisted together.
 */
using System;

namespace ValreNex.Models.SalmonMessage
{
    /// <summary>
    /// Formatters that honor this attribute write the private backing fields, not the properties.
    /// </summary>
    [Serializable]
    public class ValidatorResponse
    {
        /// <summary>
        /// Every field starts as an empty string rather than null; setters do no checks, so null
        /// appears only if a caller assigns it.
        /// </summary>
        public ValidatorResponse()
        {
            _accountStatus = String.Empty;
            _accessCodes = String.Empty;
            _response = String.Empty;
            _machineId = String.Empty;
            _dsrvId = String.Empty;
        }

        string _response;
        public string Response
        {
            get { return _response; }
            set { _response = value; }
        }

        string _accountStatus;
        public string AccountStatus
        {
            get { return _accountStatus; }
            set { _accountStatus = value; }
        }

        string _accessCodes;
        public string AccessCodes
        {
            get { return _accessCodes; }
            set { _accessCodes = value; }
        }

        string _machineId;
        public string MachineId
        {
            get { return _machineId; }
            set { _machineId = value; }
        }

        string _dsrvId;
        public string DsrvId
        {
            get { return _dsrvId; }
            set { _dsrvId = value; }
        }
    }
}
