using System;

namespace RenteRo.Helpers
{
    /// <summary>
    /// The device's media player for one audio file; positions and lengths are in seconds.
    /// </summary>
    public interface IAudioPlayer
    {
        /// <summary>
        /// Raised when the file has played to its end.
        /// </summary>
        event EventHandler Completion;

        bool IsPlaying { get; }

        double Duration { get; }

        double Position { get; }

        /// <summary>
        /// Opens the file, ready to play from its start; false when it can't be played.
        /// </summary>
        bool Open(string path);

        void Play();

        void Pause();

        /// <summary>
        /// Moves to the position; false when no file is open or the position is outside it.
        /// </summary>
        bool Seek(double position);

        /// <summary>
        /// Stops and lets the file go.
        /// </summary>
        void Close();
    }
}
