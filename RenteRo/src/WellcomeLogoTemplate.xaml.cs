/*
 * A logo header view that switches between a logo label and a running activity indicator. It also
 * swaps its description label for a short welcome or error message, using fade and scale
 * animations. Text feeds the description label. While a message sequence runs, a flag blocks the
 * DescriptionTaped event. ShowError puts the description back at the end, while SayHello leaves
 * the welcome message showing.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenteRo.Helpers;
using RenteRo.Resx;

namespace RenteRo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WelcomeLogoTemplate : StackLayout
	{
		/// <summary>
		/// Setting Text, by binding or in code, copies the new value straight into lblDescription
		/// through the change callback.
		/// </summary>
		public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WelcomeLogoTemplate), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
		{
			((WelcomeLogoTemplate)bindable).lblDescription.Text = (string)newValue;
		});
		bool isDescriptionHiden;
		public WelcomeLogoTemplate()
		{
			InitializeComponent();
		}
		public void StartIndicator()
		{
			labelLogo.IsVisible = false;
			aIndicator.IsVisible = aIndicator.IsRunning = true;
		}

		public void StopIndicator()
		{
			aIndicator.IsVisible = aIndicator.IsRunning = false;
			labelLogo.IsVisible = true;
		}
		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Taps that arrive while a message sequence is running are dropped.
			if (isDescriptionHiden) return;
			DescriptionTaped?.Invoke(this, new EventArgs());
		}
		public event EventHandler DescriptionTaped;

		public async Task SayHello()
		{
			try
			{
				isDescriptionHiden = true;

				lblWelcome.Text = AppResources._LoginWelcome;
				await AnimateItemOut(lblDescription, 500);
				await AnimateItem(lblWelcome, 500);

				await Task.Delay(1000);
				// Nothing is reset here, so the welcome message stays visible and the description
				// stays hidden.
				isDescriptionHiden = false;
			}
			catch
			{

			}
		}
		public async Task ShowError(string strError)
		{
			try
			{
				isDescriptionHiden = true;
				lblWelcome.Text = strError;
				await AnimateItemOut(lblDescription, 500);
				await AnimateItem(lblWelcome, 500);

				await Task.Delay(3000);

				await AnimateItemOut(lblWelcome, 500);
				lblWelcome.Text = string.Empty;

				ResetAnimation();
				isDescriptionHiden = false;
			}
			catch
			{

			}
		}
		async Task AnimateItem(View uiElement, uint duration)
		{
			// With duration 500, the item scales to 1.25 and fades in over 250 each, then scales
			// back to 1 over 250 on the main thread. The await ends once that scale-back is
			// queued.
			await Task.WhenAll(
				AnimationHelper.ScaleToExtended(uiElement, 1.25, duration / 2, Easing.CubicIn),
				AnimationHelper.FadeToExtended(uiElement, 1, duration / 2, Easing.CubicInOut).ContinueWith(_ => Device.BeginInvokeOnMainThread(() => AnimationHelper.ScaleToExtended(uiElement, 1, duration / 2, Easing.CubicOut)))
				);
		}
		async Task AnimateItemOut(View uiElement, uint duration)
		{
			await AnimationHelper.FadeToExtended(uiElement, 0, duration, Easing.CubicInOut);
		}
		/// <summary>
		/// Makes the welcome label transparent and the description fully opaque.
		/// </summary>
		public void ResetAnimation()
		{
			lblWelcome.Opacity = 0;
			lblDescription.Opacity = 1;
		}

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}
	}
}
