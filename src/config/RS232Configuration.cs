using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace com.torrino.config
{
    /// <summary>
    /// </summary>
    public class Rs232Configuration
    {
        /// <summary>
        /// </summary>
        public string Port
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public int BaudRate
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public int DataBits
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public Parity Parity
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public Handshake FlowControl
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public StopBits StopBits
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the command type.
        /// </summary>
        public CommandType CmdType
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public string CmdPowerOn
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public string CmdPowerOff
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the CEC on.
        /// </summary>
        /// <value>The CEC on.</value>
        public string CmdCecOn
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the CEC off.
        /// </summary>
        /// <value>The CEC off.</value>
        public string CmdCecOff
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the CMD status update.
        /// </summary>
        /// <value>The CMD status update.</value>
        public string CmdStatus
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public string CmdDelimeter
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public string RspTerminator
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public string RspStatus
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public string RspOk
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public string RspHeader
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the CMD terminator.
        /// </summary>
        /// <value>The CMD terminator.</value>
        public string CmdTerminator
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public int CmdMaxLength
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public int LastInputSelected
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public List<string> OnConnect
        {
            get;
            set;
        }

        /// <summary>
        /// </summary>
        public List<string> OnDisconnect
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the input.
        /// </summary>
        /// <value>The input.</value>
        public List<string> CmdInputSelect
        {
            get;
            set;
        }

        /// <summary>
        /// channelIndex is not used.
        /// </summary>
        public string ToString(int channelIndex)
        {
            try
            {
                // The two command lists print as their type name, not their contents. Null strings
                // print as nothing, so the fields can shift position.
                var cmds = Port + " " + BaudRate + " " + DataBits + " " + Parity + " " + FlowControl + " " + StopBits + " "
                    + CmdPowerOn + " " + CmdPowerOff + " " + CmdCecOn + " " + CmdCecOff + " " + CmdStatus + " " + RspStatus + " "
                    + RspTerminator + " " + CmdTerminator + " " + CmdMaxLength + " " + OnConnect + " " + OnDisconnect + " " + CmdDelimeter;

                // A null CmdInputSelect throws here, and the catch returns an "Error:" string
                // instead.
                foreach (string s in CmdInputSelect)
                {
                    cmds += " " + s;
                }

                return cmds;
            }
            catch (Exception e)
            {
                return "Error: " + e.Message;
            }
        }
    }
}
