/*
 * Shared Label styles are built into a resource dictionary, and a status is mapped to a pair of
 * colours. SetResources builds three styles through LabelStyle, keyed by OverrideStyle names.
 * GetSeverityColors fills both out colours and reports whether the status has colours of its own.
 */
namespace BrabeTra.Portable.Styles
{
    using TaltaLor.Dto.Models.Mobile;

    using Xamarin.Forms;

    /// <summary>
    /// Application wide styles.
    /// </summary>
    public static class AppStyles
    {
        /// <summary>
        /// Builds the application resources with the label styles the pages look up.
        /// </summary>
        public static ResourceDictionary SetResources()
        {
            return new ResourceDictionary
            {
                { OverrideStyle.LOGIN_LABEL, LabelStyle(Color.FromHex("002454"), 14) },
                { OverrideStyle.COPYRIGHT_LABEL, LabelStyle(Color.FromHex("7E8083"), 11) },
                { OverrideStyle.LAST_REFRESH_LABEL, LabelStyle(Color.Black, 11) }
            };
        }

        /// <summary>
        /// Gives the text colour (background) and the fill colour (foreground) of a status; Info
        /// has none.
        /// </summary>
        public static bool GetSeverityColors(ValueData.StatusIndicator status, out Color backgroundColor, out Color foregroundColor)
        {
            // Both out parameters must be assigned on every path, so each status starts at
            // Color.Default and keeps it unless a case below changes it.
            backgroundColor = Color.Default;
            foregroundColor = Color.Default;
            switch (status)
            {
                case ValueData.StatusIndicator.Warning:
                    backgroundColor = Color.Black;
                    foregroundColor = Color.FromHex("FDBE57");
                    return true;

                case ValueData.StatusIndicator.Critical:
                    backgroundColor = Color.White;
                    foregroundColor = Color.FromHex("E31B23");
                    return true;
            }

            // Any status other than Warning and Critical, Info included, returns false with both
            // colours left at Color.Default.
            return false;
        }

        private static Style LabelStyle(Color textColor, double fontSize)
        {
            // Each call builds a new Style whose setters fix only text colour and font size, so
            // other Label properties keep their defaults.
            return new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = textColor },
                    new Setter { Property = Label.FontSizeProperty, Value = fontSize }
                }
            };
        }
    }
}
