namespace BrabeTra.Portable.Controls
{
    using Xamarin.Forms;

    /// <summary>
    /// Extended Xamarin.Forms Switch.
    /// </summary>
    public class RtiSwitch : Switch
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RtiSwitch"/> class.
        /// </summary>
        public RtiSwitch()
        {
        }

        /// <summary>
        /// The fill color property
        /// </summary>
        public static readonly BindableProperty FillColorHexProperty = BindableProperty.Create(
            "FillColorHex",
            typeof(string),
            typeof(RtiSwitch),
            "FFFFFF");

        /// <summary>
        /// Gets or sets the color of the fill.
        /// </summary>
        /// <value>The color of the fill.</value>
        public string FillColorHex
        {
            // Defaults to "FFFFFF", hex without a leading "#", and is read back as a string.
            get { return GetValue(FillColorHexProperty).ToString(); }
            // No validation here; any string is accepted and interpretation is left to the
            // platform renderer.
            set { SetValue(FillColorHexProperty, value); }
        }

        /// <summary>
        /// The iosborder color hex property
        /// </summary>
        public static readonly BindableProperty IosBorderColorHexProperty = BindableProperty.Create(
            "IosBorderColorHex",
            typeof(string),
            typeof(RtiSwitch),
            "000000");

        /// <summary>
        /// Gets or sets the color of the ios border.
        /// </summary>
        /// <value>The color of the ios border.</value>
        public string IosBorderColorHex
        {
            // Defaults to "000000"; named for iOS, so other platforms may not use it.
            get { return GetValue(IosBorderColorHexProperty).ToString(); }
            // Stored as given; an invalid hex string is only noticed where it is parsed.
            set { SetValue(IosBorderColorHexProperty, value); }
        }
    }
}
