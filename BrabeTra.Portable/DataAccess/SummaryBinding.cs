namespace BrabeTra.Portable.DataAccess
{
    using System.Collections.Generic;

    using TaltaLor.Dto.Models.Mobile;

    /// <summary>
    ///     Binding of summary items for xaml.
    /// </summary>
    public class SummaryBinding
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SummaryBinding"/> class.
        /// </summary>
        public SummaryBinding()
        {
        }

        /// <summary>
        ///     Gets or sets the store number.
        /// </summary>
        /// <value>The store number.</value>
        public string StoreNumber { get; set; }

        /// <summary>
        ///     Gets or sets the name of the store.
        /// </summary>
        /// <value>The name of the store.</value>
        public string StoreName { get; set; }

        /// <summary>
        ///     Gets or sets the store summary items.
        /// </summary>
        /// <value>The store summary items.</value>
        public List<OperationalValueData> StoreSummaryItems { get; set; }

        /// <summary>
        ///     Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width { get; set; }
    }
}
