namespace BrabeTra.Portable.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using BrabeTra.Portable.Helpers;

    using TaltaLor.Dto.Models.Mobile;

    /// <summary>
    ///     Data store for RTI datagrid.
    /// </summary>
    public class Store
    {
        /// <summary>
        ///     The internal store
        /// </summary>
        private List<StoreBinding> _data;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Store"/> class.
        /// </summary>
        public Store()
        {
            // MinValue marks the store data as never loaded; _data stays null until the first
            // fetch.
            this.LastRefresh = DateTime.MinValue;
        }

        /// <summary>
        ///     Gets the last refresh.
        /// </summary>
        /// <value>The last refresh.</value>
        public DateTime LastRefresh { get; private set; }

        /// <summary>
        /// Expires the data.
        /// </summary>
        public void ExpireData() => this.LastRefresh = DateTime.MinValue;

        /// <summary>
        ///     Gets the summary column labels.
        /// </summary>
        /// <returns><see cref="List{string}" /> of distinct summary column labels.</returns>
        public List<string> GetSummaryHeaderLabels()
        {
            // Throws if _data is null, that is before the first successful fetch.
            return this._data.SelectMany(r => r.Detail)
                .SelectMany(d => d.Value).Where(v => v.Summary).Select(s => s.Label).Distinct().ToList();
        }

        /// <summary>
        /// Gets detail for store.
        /// </summary>
        /// <param name="storeNumber">The store number.</param>
        /// <returns>Detail for the store if exists.</returns>
        public StoreBinding GetStoreDetail(string storeNumber)
            => this._data.SingleOrDefault(w => w.StoreInfo.Number.Equals(storeNumber)
                                             && w.StoreInfo.BusinessDate == App.BusinessDate);

        /// <summary>
        ///     Gets the row count of stores.
        /// </summary>
        /// <returns>The count of stores.</returns>
        public int GetStoreCount()
        {
            // Unlike the other members, this is safe to call before any data has loaded.
            if (this._data == null)
            {
                return 0;
            }

            return this._data.Count;
        }

        /// <summary>
        ///     Trims the row end.
        /// </summary>
        /// <param name="maxRows">The maximum rows.</param>
        public void TrimRows(int maxRows)
        {
            // Example: 12 rows with maxRows 10 removes rows 10 and 11; a larger maxRows leaves the
            // list unchanged.
            var rows = this._data.Count - maxRows;
            if (rows <= 0)
            {
                return;
            }

            this._data.RemoveRange(maxRows, rows);
        }

        /// <summary>
        ///     Gets the summary data for the current business date.
        /// </summary>
        /// <returns>List of store summary items for binding.</returns>
        public List<SummaryBinding> GetSummaryData() 
            => this._data.Where(d => d.StoreInfo.BusinessDate == App.BusinessDate)
                .Select(
                    a => new SummaryBinding
                    {
                        StoreNumber = a.StoreInfo.Number,
                        StoreName = a.StoreInfo.Name,
                        StoreSummaryItems =
                            a.Detail.SelectMany(b => b.Value)
                                .Where(c => c.Summary)
                                .ToList()
                    })
                .ToList();

        /// <summary>
        ///     Gets the store data from the server.
        /// </summary>
        /// <param name="cancel">The cancel.</param>
        /// <param name="getAll">if set to <c>true</c> [get all].</param>
        /// <returns>An awaitable task.</returns>
        /// <exception cref="BrabeTra.Portable.Exceptions.NetworkInterruptionException">Could not refresh data.</exception>
        public async Task GetStoreData(CancellationToken cancel, bool getAll = true)
        {
            // Marked expired first so a failed fetch leaves the data flagged as stale.
            this.LastRefresh = DateTime.MinValue;
            List<StoreData> stores = null;
            // A partial refresh needs _data already loaded, otherwise the Select throws.
            if (!getAll)
            {
                // update existing select specific stores
                stores = this._data.Select(x => x.StoreInfo).ToList();
            }

            var web = new Web();
            var data = await web.CallStoreEndpoint(cancel, App.BusinessDate, stores);
            if (getAll)
            {
                this._data = data;
            }
            else
            {
                // Replaces stores with a matching Id and appends new ones; stores missing from the
                // reply are kept.
                this.MergeData(data);
            }

            this.LastRefresh = DateTime.Now;
        }

        /// <summary>
        ///     Merges the data with existing data store.
        /// </summary>
        /// <param name="stores">The stores to merge.</param>
        private void MergeData(List<StoreBinding> stores)
        {
            // An empty reply leaves existing data untouched instead of clearing it.
            if (stores.Count < 1)
            {
                return;
            }

            if (this._data == null || this._data.Count < 1)
            {
                this._data = stores;
                return;
            }

            for (var i = 0; i < stores.Count; i++)
            {
                var storeReport = stores[i];
                var currentStoreId = storeReport.StoreInfo.Id;
                // Matching is by Id only, so a reply for another business date replaces the
                // existing row.
                var index = this._data.FindIndex(st => st.StoreInfo.Id == currentStoreId);
                if (index == -1)
                {
                    this._data.Add(storeReport);
                }
                else
                {
                    this._data[index] = storeReport;
                }
            }
        }
    }
}
