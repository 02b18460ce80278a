/*
 * Holds a start time and an end time as a data contract, and the class does not check that the end
 * falls after the start.
 */
using System;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "RunTime")]
    public class RunTime
    {
        public RunTime()
        {
            // Both times default to the same fixed DateTime built here, not DateTime.MinValue or
            // MODEL.DefaultDateTime, so a default RunTime has zero length.
            StartTime = new DateTime(1900, 1, 1, 0, 0, 0);
            EndTime = new DateTime(1900, 1, 1, 0, 0, 0);
        }

        public RunTime(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        [DataMember(Name = "StartTime")]
        public DateTime StartTime
        {
            get;
            set;
        }

        [DataMember(Name = "EndTime")]
        public DateTime EndTime
        {
            get;
            set;
        }
    }
}
