// Stand-in for the OxyPlot.Xamarin.Forms package's PlotView, which NuGet does not serve here.
// It is a Xamarin.Forms view that holds its OxyPlot.Core model and draws nothing.
namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : global::Xamarin.Forms.View
    {
        public PlotModel Model { get; set; }
    }
}
