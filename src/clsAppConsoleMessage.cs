/*
 * Records one console message with its type and the local time at construction; the one-argument
 * constructor sets the type to CMT_info.
 */
using System;

namespace LorviRa
{
    public partial class clsAppConsoleMessage
    {
        public eConsoleMessageType Type;
        public string Message;
        public DateTime Timestamp;

        /// <summary>
        /// Index is ignored, and the text joins type, message and timestamp with no separator.
        /// </summary>
        public string this[int Index]
        {
            get { return (Type.ToString() + Message + Timestamp.ToString()); }
        }

        public clsAppConsoleMessage(string sMessage) : this(sMessage, eConsoleMessageType.CMT_info)
        {
        }

        public clsAppConsoleMessage(string sMessage, LorviRa.eConsoleMessageType eCMType)
        {
            Timestamp = DateTime.Now;
            Type = eCMType;
            Message = sMessage;
        }

    }
}
