/*
 * Carries four lists of string pairs (tempo, genre, era and track order) as a data contract. Each
 * list starts null, and the matching Add method creates it on first use, so callers can build the
 * options one entry at a time. Lists passed to the second constructor are kept by reference, so
 * later changes the caller makes to them show through.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.torrino.discover
{
    [DataContract(Name = "PlaylistSearchOptions")]
    public class PlaylistSearchOptions
    {
        #region Constructors

        /// <summary>
        /// All four lists stay null here, so readers must handle null as well as empty.
        /// DataContractSerializer does not run this constructor when deserializing, so a list
        /// missing from the payload also stays null.
        /// </summary>
        public PlaylistSearchOptions()
        {
            TempoFilters = null;
            GenreFilters = null;
            EraFilters = null;
            TrackOrderOptions = null;
        }

        public PlaylistSearchOptions(List<ValuePair> vpTempoFilters, List<ValuePair> vpGenreFilters, List<ValuePair> vpEraFilters, List<ValuePair> vpTrackOrderOptions)
        {
            TempoFilters = vpTempoFilters;
            GenreFilters = vpGenreFilters;
            EraFilters = vpEraFilters;
            TrackOrderOptions = vpTrackOrderOptions;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Order fixes the element sequence in serialized output: tempo, genre, era, then track
        /// order.
        /// </summary>
        [DataMember(Name = "TempoFilters", Order = 1)]
        public List<ValuePair> TempoFilters { get; set; }

        [DataMember(Name = "GenreFilters", Order = 2)]
        public List<ValuePair> GenreFilters { get; set; }

        [DataMember(Name = "EraFilters", Order = 3)]
        public List<ValuePair> EraFilters { get; set; }

        [DataMember(Name = "TrackOrderOptions", Order = 4)]
        public List<ValuePair> TrackOrderOptions { get; set; }

        #endregion

        #region Local Methods

        /// <summary>
        /// Creates the list if it is null, then appends; duplicate and null pairs are added as
        /// given. Any failure is rethrown as a plain Exception carrying only the original message,
        /// so the original type and stack trace do not reach the caller. The genre, era and track
        /// order Add methods follow the same pattern.
        /// </summary>
        public void AddTempoFilter(ValuePair vpTempoFilter)
        {
            try
            {
                if (TempoFilters == null)
                {
                    TempoFilters = new List<ValuePair>();
                }

                TempoFilters.Add(vpTempoFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void AddGenreFilter(ValuePair vpGenreFilter)
        {
            try
            {
                if (GenreFilters == null)
                {
                    GenreFilters = new List<ValuePair>();
                }

                GenreFilters.Add(vpGenreFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void AddEraFilter(ValuePair vpEraFilter)
        {
            try
            {
                if (EraFilters == null)
                {
                    EraFilters = new List<ValuePair>();
                }

                EraFilters.Add(vpEraFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void AddTrackOrderOption(ValuePair vpTrackOrderOption)
        {
            try
            {
                if (TrackOrderOptions == null)
                {
                    TrackOrderOptions = new List<ValuePair>();
                }

                TrackOrderOptions.Add(vpTrackOrderOption);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Child Classes

        /// <summary>
        /// A pair of strings whose meaning depends on the list that holds it; both values start
        /// null in the parameterless constructor.
        /// </summary>
        [DataContract(Name = "ValuePair")]
        public class ValuePair
        {
            public ValuePair()
            {
                Value1 = null;
                Value2 = null;
            }

            public ValuePair(string strValue1, string strValue2)
            {
                Value1 = strValue1;
                Value2 = strValue2;
            }


            [DataMember(Name = "Value1", Order = 1)]
            public string Value1 { get; set; }

            [DataMember(Name = "Value2", Order = 2)]
            public string Value2 { get; set; }
        }

        #endregion
    }
}
