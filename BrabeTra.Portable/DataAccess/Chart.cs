namespace BrabeTra.Portable.DataAccess
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BrabeTra.Portable.Helpers;

    using TaltaLor.Dto.Models.Mobile;

    /// <summary>
    ///     Data store for a multi purpose chart.
    /// </summary>
    public class Chart
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Chart"/> class.
        /// </summary>
        public Chart()
        {
            // DateTime.MinValue marks data as never loaded or expired.
            this.LastRefresh = DateTime.MinValue;
        }

        /// <summary>
        ///     Gets the chart data for a given chart type.
        /// </summary>
        /// <value>
        /// The chart data.
        /// </value>
        public ChartData ChartData { get; private set; }

        /// <summary>
        ///     Gets the last refresh.
        /// </summary>
        /// <value>
        ///     The last refresh.
        /// </value>
        public DateTime LastRefresh { get; private set; }

        /// <summary>
        /// Expires the data.
        /// </summary>
        public void ExpireData() => this.LastRefresh = DateTime.MinValue;

        /// <summary>
        ///     Gets the data from the server.
        /// </summary>
        /// <param name="cancel">The cancel.</param>
        /// <param name="storeNumber">The store number.</param>
        /// <param name="chart">The chart.</param>
        /// <returns>
        /// True
        /// </returns>
        /// <exception cref="BrabeTra.Portable.Exceptions.NetworkInterruptionException">Could not retrieve data.</exception>
        public async Task<bool> GetData(CancellationToken cancel, string storeNumber, ChartType chart)
        {
            // Uses the versioned base address and the current security credentials.
            var web = new Web();
            this.ChartData = await web.CallChartEndpoint(cancel, storeNumber, chart, App.BusinessDate);
            // Set only after the call succeeds, so a failed fetch keeps the previous LastRefresh
            // value.
            this.LastRefresh = DateTime.Now;
            return true;
        }
    }
}
