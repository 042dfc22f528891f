/*
 * Describes an import schedule with optional category, domain, business entity and store filters,
 * each nullable so any can be left unset, plus an OccurrenceDto whose subclass gives the timing:
 * either one repeating interval or a set of start times with durations.
 */
using System;
using System.Collections.Generic;

namespace TaltaLor.Dto.Models.Importing
{
    using TaltaLor.Enumerations;


    public class ImportScheduleDto
    {
        public Nullable<PosCategory> Category { get; set; }
        public Nullable<int> DomainId { get; set; }
        public Nullable<int> BusinessEntityId { get; set; }
        public Nullable<int> StoreId { get; set; }
        public OccurrenceDto Occurrence { get; set; }
    }

    public class OccurrenceDto
    {
        public OccurrenceDto()
        {
        }
    }

    public class IntervalDto : OccurrenceDto
    {
        public TimeSpan IntervalDuration { get; set; }
    }

    public class TimeOfDayDto : OccurrenceDto
    {
        public TimeOfDayDto()
        {
            IntervalStartAndDuration = new Dictionary<TimeSpan, TimeSpan>();
        }

        /// <summary>
        /// Keyed by start time, so no two entries can share a start, and each value is that
        /// interval's duration; the constructor sets it to an empty dictionary.
        /// </summary>
        public Dictionary<TimeSpan, TimeSpan> IntervalStartAndDuration { get; set; }
    }
}
