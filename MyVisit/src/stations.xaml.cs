/*
 * Xamarin.Forms page whose content is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyVisit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class stations : ContentPage
	{
		public stations ()
		{
			// Loads the XAML-defined content before anything else uses it.
			InitializeComponent ();
		}
	}
}
