/*
 * Collects PlayerMessage entries and renders them as text, one line per message from each
 * PlayerMessage's own ToString, optionally enclosed in <Message> or <Channel> tag lines. Add wraps
 * its arguments in new messages, with the array overload adding one message per value, and the
 * ToString overloads choose the enclosing tags. An empty list renders as an empty string with no
 * tags in every overload.
 */
using System.Collections.Generic;
using System.Text;
using com.torrino.player;

namespace com.torrino.server
{


    public class MessageBuilder
    {
        /// <summary>
        /// Chooses the wrapping used by ToString(StringType): NoHeaders gives bare lines, Message
        /// adds the &lt;Message&gt; pair.
        /// </summary>
        public enum StringType
        {
            NoHeaders = 0,
            Message = 1,
            Channel = 2
        }


        public const string MessageHeader = "<Message>";
        public const string MessageFooter = "</Message>";
        public const string ChannelHeader = "<Channel>";
        public const string ChannelFooter = "</Channel>";

        public List<PlayerMessage> Messages { get; set; }

        public MessageBuilder()
        {
            Messages = new List<PlayerMessage>();
        }

        /// <summary>
        /// Nulls the list, so any later Add, Clear, Remove or ToString throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            Messages = null;
        }

        public void Clear()
        {
            Messages.Clear();
        }

        public void Add(int channelNo, PlayerMessages messageCode, string messageValue)
        {
            Messages.Add(new PlayerMessage(messageCode, messageValue, channelNo));
        }

        /// <summary>
        /// Each string becomes its own message with the same code and channel, so ["a","b"] adds
        /// two messages. A null array throws.
        /// </summary>
        public void Add(int channelNo, PlayerMessages messageCode, string[] messageValue)
        {
            foreach (string value in messageValue)
            {
                Messages.Add(new PlayerMessage(messageCode, value, channelNo));
            }
        }

        /// <summary>
        /// The index is a list position, and one out of range throws ArgumentOutOfRangeException.
        /// </summary>
        public void Remove(int index)
        {
            Messages.RemoveAt(index);
        }

        /// <summary>
        /// Gives the same output as ToString(StringType.Message). AppendLine ends every line, the
        /// footer included, with Environment.NewLine.
        /// </summary>
        public override string ToString()
        {
            if (Messages.Count <= 0) return string.Empty;
 
            StringBuilder returnvalue = new StringBuilder();

            returnvalue.AppendLine(MessageHeader);
            foreach (PlayerMessage t in Messages)
            {
                returnvalue.AppendLine(t.ToString());
            }
            returnvalue.AppendLine(MessageFooter);

            return returnvalue.ToString();
        }

        public string ToString(StringType mode)
        {
            if (Messages.Count <= 0) return string.Empty;
            StringBuilder returnvalue = new StringBuilder();

            switch (mode)
            {
                case StringType.NoHeaders:
                    foreach (PlayerMessage t in Messages)
                    {
                        returnvalue.AppendLine(t.ToString());
                    }
                    break;

                case StringType.Message:
                    returnvalue.AppendLine(MessageHeader);
                    foreach (PlayerMessage t in Messages)
                    {
                        returnvalue.AppendLine(t.ToString());
                    }
                    returnvalue.AppendLine(MessageFooter);
                    break;
            }

            return returnvalue.ToString();
        }

        /// <summary>
        /// Every message is written between &lt;Channel&gt; tag lines, whatever channel numbers the
        /// messages carry.
        /// </summary>
        public string ToString(int channel)
        {
            if (Messages.Count <= 0) return string.Empty;
            StringBuilder returnvalue = new StringBuilder();

            returnvalue.AppendLine(ChannelHeader);
            foreach (PlayerMessage t in Messages)
            {
                returnvalue.AppendLine(t.ToString());
            }
            returnvalue.AppendLine(ChannelFooter);
            return returnvalue.ToString();
        }
    }
}
