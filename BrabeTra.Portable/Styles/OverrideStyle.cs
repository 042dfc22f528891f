namespace BrabeTra.Portable.Styles
{
    /// <summary>
    /// Stylesheet keys
    /// </summary>
    public static class OverrideStyle
    {
        /// <summary>
        /// Background and placeholder text color
        /// </summary>
        public const string GRID_LINES = "GRID_LINES";

        /// <summary>
        /// Background and placeholder text color
        /// </summary>
        public const string DATA_HEADER_GRID = "DATA_HEADER_GRID";

        /// <summary>
        /// Background and placeholder text color
        /// </summary>
        public const string GRID_LINES_TOP_BOTTOM_BORDER = "GRID_LINES_TOP_BOTTOM_BORDER";

        /// <summary>
        /// Background and placeholder text color
        /// </summary>
        public const string GRID_LINES_RIGHT_BORDER = "GRID_LINES_RIGHT_BORDER";

        /// <summary>
        /// Background and placeholder text color
        /// </summary>
        public const string GRID_LINES_BOTTOM_BORDER = "GRID_LINES_BOTTOM_BORDER";

        /// <summary>
        /// Background and placeholder text color
        /// </summary>
        public const string GRID_LINES_TOP_BOTTOM_RIGHT_BORDER = "GRID_LINES_TOP_BOTTOM_RIGHT_BORDER";

        /// <summary>
        /// Background color on detail pages.
        /// </summary>
        public const string STORE_DETAIL_OUTER_STACK = "STORE_DETAIL_OUTER_STACK";

        /// <summary>
        /// Login page username and password label format.
        /// </summary>
        /// <remarks>label only</remarks>
        /// <seealso cref="LOGIN_ENTRY" />
        public const string LOGIN_LABEL = "LOGIN_LABEL";

        /// <summary>
        /// Login page username and password entry format.
        /// </summary>
        /// <remarks>entry only</remarks>
        /// <seealso cref="LOGIN_LABEL" />
        public const string LOGIN_ENTRY = "LOGIN_ENTRY";

        /// <summary>
        /// Login page golden stack.
        /// </summary>
        /// <remarks>page only</remarks>
        public const string LOGIN_PAGE = "LOGIN_PAGE";

        /// <summary>
        /// Copyright label format
        /// </summary>
        public const string COPYRIGHT_LABEL = "COPYRIGHT_LABEL";

        /// <summary>
        /// Spacer label format
        /// </summary>
        public const string SPACER_LABEL_72 = "SPACER_LABEL_72";

        /// <summary>
        /// Spacer label 48 format
        /// </summary>
        public const string SPACER_LABEL_48 = "SPACER_LABEL_48";

        /// <summary>
        /// Last refresh label format
        /// </summary>
        public const string LAST_REFRESH_LABEL = "LAST_REFRESH_LABEL";

        /// <summary>
        /// All labels in the data header grid
        /// </summary>
        /// <remarks>For columns, row headers and summary headers.</remarks>
        public const string DATA_HEADER_LABEL = "DATA_HEADER_LABEL";

        /// <summary>
        /// All labels in the data field area.
        /// </summary>
        public const string DATA_VALUE_LABEL = "DATA_VALUE_LABEL";

        /// <summary>
        /// All labels in the data field area.
        /// </summary>
        public const string DATA_VALUE_LABEL_EVEN = "DATA_VALUE_LABEL_EVEN";

        /// <summary>
        /// Data column stack on every page.
        /// </summary>
        public const string DATA_VALUE_PAD_STACK = "DATA_VALUE_PAD_STACK";

        /// <summary>
        /// Data column stack on every page.
        /// </summary>
        public const string DATA_VALUE_PAD_STACK_EVEN = "DATA_VALUE_PAD_STACK_EVEN";

        /// <summary>
        /// The odd store name column data label on every page.
        /// </summary>
        public const string DATA_STORE_NAME_LABEL = "DATA_STORE_NAME_LABEL";

        /// <summary>
        /// The even store name column data label on every page.
        /// </summary>
        public const string DATA_STORE_NAME_LABEL_EVEN = "DATA_STORE_NAME_LABEL_EVEN";

        /// <summary>
        /// Data header label grid area on data page.
        /// </summary>
        public const string DATA_HEADER_SCROLL_GRID = "DATA_HEADER_SCROLL_GRID";

        /// <summary>
        /// Data header label area on detail page.
        /// </summary>
        public const string DATA_SUMMARY_GRID = "DATA_SUMMARY_GRID";

        /// <summary>
        /// Data header label area on detail page.
        /// </summary>
        public const string DATA_SUMMARY_SCROLL_GRID = "DATA_SUMMARY_SCROLL_GRID";

        /// <summary>
        /// Store name stack on each data page.
        /// </summary>
        public const string STORE_NAME_STACK = "STORE_NAME_STACK";

        /// <summary>
        /// Store name stack on each data page.
        /// </summary>
        public const string STORE_NAME_STACK_EVEN = "STORE_NAME_STACK_EVEN";
    }
}
