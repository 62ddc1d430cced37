/*
 * Runs a two-pass PIN entry: the first entry of at least four characters is stored in the shared
 * installation state, the field is cleared, and a second entry must match it. On a match, Next is
 * enabled and the install settings page is pushed at once with the same state. Cancel clears the
 * stored PIN and returns to the first pass.
 */
using System;

using Xamarin.Forms;

namespace RenteRo
{
public partial class PINSetupPage : ContentPage
{
    InstallationState instState;
    public PINSetupPage(InstallationState inst_state){
        instState = inst_state;
        
        InitializeComponent();
        isFirstInput = true;
    }

    async void OnCloseButtonClicked(object sender, EventArgs args)
    {
        await Navigation.PopModalAsync();
    }

    bool isFirstInput = true;
    void Entry_TextChanged(object sender, TextChangedEventArgs e){
      // A valid text enables only OK. A short text, or a second-pass text that differs from the
      // stored PIN, disables both buttons.
      if (IsInputCorrect(e.NewTextValue))
           btnOK.IsEnabled = true;
      else btnNext.IsEnabled = btnOK.IsEnabled = false;                       
    }


    void pin_Completed(object sender, EventArgs e){
      if (IsInputCorrect(pin.Text))
          btnOK_Clicked(btnOK, new EventArgs());
    }


    bool IsInputCorrect(string inputText){
      if (string.IsNullOrEmpty(inputText) ||  inputText.Length < 4)
          return false;
      // This check applies only on the second pass. CompareTo returns 0 for equal strings, so a
      // stored "1234" with input "1235" is rejected.
      if ( !isFirstInput && instState.PIN.CompareTo(inputText) != 0)
          return false; 
      return true;
    }
     
    

    protected override void OnAppearing(){
        base.OnAppearing();
        if(isFirstInput) pin.Focus();
    }

    async void btnNext_Clicked(object sender, EventArgs e)
    {
        try{
            await Navigation.PushModalAsync( new InstallSettingsPage(instState));
        }
        catch { }
    }


    void pin_Focused(object sender, FocusEventArgs e)
    {
    }

    void pin_Unfocused(object sender, FocusEventArgs e)
    {
    }

    void btnOK_Clicked(object sender, EventArgs e)
    {
        try{
            // The second pass is reached only after IsInputCorrect has matched the text against
            // the PIN stored here.
            if (isFirstInput) {
                instState.PIN = pin.Text;
                lblHint.Text = RenteRo.Resx.AppResources._StringPINConfirm;
                pin.Text = string.Empty;
                isFirstInput = false;
                pin.Focus();
            }
            else { 
              lblHint.Text = RenteRo.Resx.AppResources._StringPINDone;
              btnNext.IsEnabled = true;   
            }
            btnOK.IsEnabled = false;
            // Next is enabled only after confirmation, so this advances without a further tap.
            if(btnNext.IsEnabled) btnNext_Clicked(btnNext, new EventArgs());
        }
        catch { }
    }

    void btnCancel_Clicked(object sender, EventArgs e)
    {
        lblHint.Text = RenteRo.Resx.AppResources._StringSetupPINHint;
        // Clearing the stored PIN together with the flag makes the next entry count as a new first
        // pass.
        isFirstInput = true;
        instState.PIN = string.Empty;
        pin.Text = string.Empty;
        btnOK.IsEnabled = false;
        btnNext.IsEnabled = false;
        pin.Focus();
    }
}
}
