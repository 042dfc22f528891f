/*
 * Groups store data for display. StoreBinding wraps a StoreData record, a string-keyed dictionary
 * of OperationalValueData lists, and a list of NotificationData. Its constructor creates both
 * collections, so they start empty rather than null. Both value types derive from ValueData, which
 * gives each entry a label, a string value and a StatusIndicator level. ChartData holds arrays of
 * actual and projected numbers. StoreInfoBinding separately carries domain, business entity and
 * store ids, two processing flags, a status string and a Version.
 */
using System;
using System.Collections.Generic;

namespace TaltaLor.Dto.Models.Mobile
{
    public class StoreData
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public DateTime BusinessDate { get; set; }
        public DateTime LastUpdated { get; set; }

    }

    public abstract class ValueData
    {
        /// <summary>
        /// Numbered from 1, so a default StatusIndicator of 0 matches none of the named levels.
        /// </summary>
        public enum StatusIndicator
        {
            Info = 1,
            Warning = 2,
            Critical = 3
        }

        public StatusIndicator Status { get; set; }

        public string Label { get; set; }
        public string Value { get; set; }

    }

    public class OperationalValueData : ValueData
    {
        public bool Summary { get; set; }
        
        /// <summary>
        /// Nullable, so null means no chart; otherwise it holds Labor (0) or Sales (1).
        /// </summary>
        public ChartType? Chart { get; set; }
    }

    public class NotificationData : ValueData
    {

    }


    public enum ChartType
    {

        Labor,

        Sales,


    }

    public class ChartData
    {
        /// <summary>
        /// Public fields that each start as a fresh 128-slot array of zeros, one per instance.
        /// </summary>
        public double[] Actual = new double[128];
        public double[] Projected = new double[128];
    }

    public class ClientContextModel
    {
        public string Name { get; set; }
        public string Ad { get; set; }
        public string Dns { get; set; }
    }

    public class StoreBinding
    {
        public StoreBinding()
        {
            this.Detail = new Dictionary<string, List<OperationalValueData>>();
            this.Notifications = new List<NotificationData>();
        }

        /// <summary>
        /// Gets or sets the store.
        /// </summary>
        public StoreData StoreInfo { get; set; }

        public Dictionary<string, List<OperationalValueData>> Detail { get; set; }

        public List<NotificationData>  Notifications { get; set; }

    }

    public class StoreInfoBinding
    {
        public int DomainId { get; set; }
        public string DomainName { get; set; }
        public int BusinessEntityId { get; set; }
        public int StoreId { get; set; }
        public bool AllowProcessing { get; set; }
        public string StoreStatus { get; set; }
        public bool SelleVioAllowImporting { get; set; }
        public Version Version { get; set; }


    }

}
