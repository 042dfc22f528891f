namespace BrabeTra.Portable.Helpers
{
    /// <summary>
    /// Layout sizes provided in a central place.
    /// </summary>
    public static class LayoutHelper
    {
        /// <summary>
        /// Data column labels/model and contents width on single page.
        /// </summary>
        public const int DATA_COLUMN_WIDTH = 80;

        /// <summary>
        /// Data column divider line minimum width
        /// </summary>
        public const int DATA_COLUMN_DIVIDER = 1;

        /// <summary>
        /// Data header label height on single page.
        /// </summary>
        public const int DATA_HEADER_HEIGHT = 24;

        /// <summary>
        /// Data column spacer width
        /// </summary>
        public const int DATA_COLUMN_SPACER = 5;

        /// <summary>
        /// Data row divider line minimum height.
        /// </summary>
        public const int DATA_ROW_DIVIDER = 2;

        /// <summary>
        /// Data header label bottom border height on single page.
        /// </summary>
        public const int DATA_HEADER_BOTTOM_BORDER_HEIGHT = 4;

        /// <summary>
        /// Store name column width on single page.
        /// </summary>
        public const int STORE_NAME_COLUMN_WIDTH = 135;

        /// <summary>
        /// Store name column dividers width
        /// </summary>
        public const int STORE_NAME_COLUMN_DIVIDER = 2;

        /// <summary>
        /// Activity indicator height!
        /// </summary>
        public const int ACTIVITY_INDICATOR_HEIGHT = 60;

        /// <summary>
        /// Status image width on page.
        /// </summary>
        public const int STATUS_IMAGE_WIDTH = 5;

        /// <summary>
        /// Data summary row height
        /// </summary>
        public const int SUMMARY_DATA_ROW_HEIGHT = 45;

        /// <summary>
        /// The height of the last refresh banner
        /// </summary>
        public const int LAST_REFRESH_HEIGHT = 20;

        /// <summary>
        /// The height of the infobar!
        /// </summary>
        public const int NOTIFICATION_HEIGHT = 50;

        /// <summary>
        /// The height of the detail outer stack border thickness.
        /// </summary>
        public const int DETAIL_BORDER_SIZE = 10;
    }
}
