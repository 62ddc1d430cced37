/*
 * Keeps a playback slider in step with the attachments view model and turns user moves of the
 * slider into seeks. Model events set the slider's range and position, with isManualPosition
 * cleared while code writes the value so the slider's change handler ignores it.
 */
using System;
using Xamarin.Forms;

namespace RenteRo
{
    public partial class AttachmentAudioView: ContentView
    {
        private AttachmentsViewModel viewModel;
        private bool isManualPosition = true;
        public AttachmentAudioView(AttachmentsViewModel model)
        {
            InitializeComponent();
            BindingContext = viewModel = model;
            // Events are subscribed only when the model has audio, so otherwise the slider never
            // gets updates from the model.
            if (viewModel.HasAudio)
            {
                viewModel.PlaybackStarted += ViewModel_PlaybackStarted;
                viewModel.PlaybackPosChanged += ViewModel_PlaybackPosChanged;
            }
        }

        private void ViewModel_PlaybackStarted(object sender, double e)
        {
            try
            {
                playPosition.Maximum = e;
            }
            catch (Exception)
            {
            }
        }
        private void ViewModel_PlaybackPosChanged(object sender, double e)
        {
            try
            {
                isManualPosition = false;
                playPosition.Value = e;
            }
            catch (Exception)
            {
            }
            finally
            {
                isManualPosition = true;
            }
        }
        private void playPosition_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // A move of 5 or less from the current position is ignored; at 100, a new value of 104
            // does nothing but 106 seeks.
            if (viewModel == null || !viewModel.IsPlaying || !isManualPosition || Math.Abs(e.NewValue - viewModel.PlaybackCurrent) <= 5) return;
            if (!viewModel.PlaybackSeekPosition(e.NewValue))
            {
                isManualPosition = false;
                // A failed seek puts the slider back, with the flag cleared so this reset is not
                // taken as another seek.
                playPosition.Value = e.OldValue;
            }
        }
    }
}
