/*
 * Holds a channel's interrupt definitions read from the local database and looks them up by
 * interrupt name or by asset id. Load must run before Find or FindAsset can return anything; until
 * then InterruptTable is null, Count is 0 and both lookups return null.
 */
namespace com.torrino.player
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;

    using torrino.common;
    using torrino.database;

    public class PlayerInterrupts
    {
        public bool ReadInterupt;

        public PlayerInterrupts(int channelIndex, String rootPath)
        {
            this.RootPath = rootPath;
            this.ChannelIndex = channelIndex;
        }

        public String RootPath { get; set; }
        public int ChannelIndex { get; set; }
        public bool InterruptPlaying { get; set; }

        public int Count
        {
            get { return this.InterruptTable == null ? 0 : this.InterruptTable.Count; }
        }

        public List<InterruptItem> InterruptTable { get; set; }
        public PlayItem PlayingInterupt { get; set; }

        /// <summary>
        /// Returns the first entry whose Interrupt matches ignoring case, or null when none
        /// matches.
        /// </summary>
        public InterruptItem Find(String interrupt)
        {
            if (this.InterruptTable == null)
            {
                return null;
            }

            foreach (var item in this.InterruptTable)
            {
                if (item.Interrupt.ToLower() == interrupt.ToLower())
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the same first-match, case-insensitive search, but over AssetId.
        /// </summary>
        public InterruptItem FindAsset(string filename)
        {
            if (this.InterruptTable == null)
            {
                return null;
            }

            foreach (var item in this.InterruptTable)
            {
                if (item.AssetId.ToLower() == filename.ToLower())
                {
                    return item;
                }
            }

            return null;
        }

        public void Load(LocalDataBase database)
        {
            try
            {
                using (var reader = database.LoadRecords(LocalDataBase.SqlSelectInterrupts))
                {
                    // A null reader leaves any previously loaded table in place; otherwise the
                    // table is rebuilt from scratch.
                    if (reader != null)
                    {
                        this.InterruptTable = new List<InterruptItem>();

                        while (reader.Read())
                        {
                            try
                            {
                                // A row that cannot be converted, such as one whose COMMAND_ID is
                                // not a PlayerCommands name (matched ignoring case), is logged and
                                // skipped, and the remaining rows still load.
                                var item = new InterruptItem
                                {
                                    DirectionId = Convert.ToInt32(reader["DIRECTION"]),
                                    InterruptType = Convert.ToInt32(reader["INTERRUPT_TYPE"]),
                                    CommandId = (PlayerCommands) Enum.Parse(typeof(PlayerCommands), (string) reader["COMMAND_ID"], true),
                                    CommandArgs = Convert.ToString(reader["ARGS"]),
                                    AssetId = Convert.ToString(reader["ASSET_ID"]),
                                    Interrupt = Convert.ToString(reader["INTERRUPT"])
                                };

                                this.InterruptTable.Add(item);
                            }
                            catch (Exception ex1)
                            {
                                LogWriter.WriteLine(this.ChannelIndex, "Interrupt " + ex1.Message, LogMode.Error, SourceThread.Player);
                            }
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                LogWriter.WriteLine(this.ChannelIndex, "Load() " + ex2.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                // Disconnect runs after every Load, including failed ones.
                database.Disconnect();
            }
        }
    }
}
