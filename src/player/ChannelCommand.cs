/*
 * Pairs a PlayerCommands value with its argument list and a fresh per-instance lock object.
 */
using System;
using System.Collections.Generic;
 
namespace com.torrino.player
{
    public class ChannelCommand
    {
        public ChannelCommand(PlayerCommands command, params object[] value)
        {
            this.CommandLock = new Object();

            this.Params = new List<object>();

            // Copies the params array into a new list, so later changes to the caller's array do
            // not reach Params.
            foreach (object p in value)
            {
                Params.Add(p);
            }

            this.Command = command;
        }

        public object CommandLock
        {
            get;
            set;
        }

        public PlayerCommands Command
        {
            get;
            set;
        }

        public List<object> Params
        {
            get; private set;
        }

        public void Complete()
        {
            Command = PlayerCommands.None;
            // After Complete, Command is None and Params is null, so readers must check for null
            // before using Params.
            Params = null;
        }
    }
}
