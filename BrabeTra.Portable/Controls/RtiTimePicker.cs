namespace BrabeTra.Portable.Controls
{
    using Xamarin.Forms;

    /// <summary>
    ///     TimePicker extended with an Android text color.
    /// </summary>
    public class RtiTimePicker : TimePicker
    {
        /// <summary>
        ///     The Droid text color property
        /// </summary>
        public static readonly BindableProperty DroidTextColorProperty = BindableProperty.Create(
            "DroidTextColor",
            typeof(string),
            typeof(RtiTimePicker),
            "000000");

        /// <summary>
        ///     Gets or sets the droid color of the text.
        /// </summary>
        /// <value>The color of the droid text.</value>
        public string DroidTextColor
        {
            // ToString of the stored value; the default "000000" is a hex color without the "#"
            // prefix.
            get => GetValue(DroidTextColorProperty).ToString();
            // The value is stored unchecked; platform renderers must parse it.
            set => SetValue(DroidTextColorProperty, value);
        }
    }
}
