/*
 * Builds the details label of a contact view from the bound activity's contact JSON. On each
 * binding-context change, Meta2ContactFullInfoConverter turns ContactJSON into multi-line text.
 * Each line becomes a span in the label's formatted text, and lines ending in a "[[+]]" or "[[-]]"
 * marker get a bold coloured "+ " or "- " span first.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

using Xtension.Extensions;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactView : ContentView
    {
        public ContactView() => InitializeComponent();

        protected override void OnBindingContextChanged()
        {
            // Runs the base handling first, then rebuilds the label for the new context.
            base.OnBindingContextChanged();

            // The details label is filled and shown only when the context is an ActivityObject
            // whose ContactJSON gives text; any other context hides it.
            lblDetails.IsVisible = false;
            if (BindingContext is DataLayer.Models.ActivityObject obj)
            {
                if (obj.ContactJSON != null)
                {
                    var converter = new Meta2ContactFullInfoConverter();

                    // The "as string" cast yields null when the converter returns a non-string,
                    // and the empty check below then leaves the label hidden.
                    var text = converter.Convert(obj.ContactJSON, typeof(string), null, CultureInfo.CurrentCulture) as string;
                    if (!string.IsNullOrEmpty(text))
                    {
                        // RemoveEmptyEntries drops blank lines, so consecutive newlines collapse.
                        // Only Environment.NewLine separates lines.
                        var lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                        string line;
                        // The resource must be an OnPlatform<string> for this cast to succeed, and
                        // its resolved value becomes every text span's font family.
                        var family = (string)(OnPlatform<string>)Application.Current.Resources["MuliFontFamily"];

                        // A fresh FormattedString is made each time, so spans from an earlier
                        // binding context never accumulate.
                        lblDetails.FormattedText = new FormattedString();
                        foreach (var item in lines)
                        {
                            // For example, "Pool[[+]]" produces a light sea green "+ " span
                            // followed by a "Pool" span.
                            if (item.EndsWith("[[+]]"))
                            {
                                lblDetails.FormattedText.Spans.Add(
                                    new Span
                                    {
                                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                        ForegroundColor = Color.LightSeaGreen,
                                        FontAttributes = FontAttributes.Bold,
                                        Text = "+ "
                                    });

                                // Only the trailing marker is cut off, because the line is known
                                // to end with it.
                                line = item.Substring(0, item.LastIndexOf("[[+]]"));
                            }
                            else if (item.EndsWith("[[-]]"))
                            {
                                lblDetails.FormattedText.Spans.Add(
                                    new Span
                                    {
                                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                        ForegroundColor = Color.PaleVioletRed,
                                        FontAttributes = FontAttributes.Bold,
                                        Text = "- "
                                    });

                                line = item.Substring(0, item.LastIndexOf("[[-]]"));
                            }
                            else
                            {
                                line = item;
                            }
                            // The separator that Split removed is added back, so each source line
                            // still renders on its own line.
                            line += Environment.NewLine;

                            lblDetails.FormattedText.Spans.Add(
                                new Span
                                {
                                    FontFamily = family,
                                    Text = line
                                });
                        }

                        lblDetails.IsVisible = true;
                    }
                }
            }
        }
    }
}
