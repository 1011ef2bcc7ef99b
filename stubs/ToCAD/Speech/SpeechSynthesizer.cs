// Stand-in for System.Speech.Synthesis.SpeechSynthesizer (System.Speech is Windows only and not in
// Mono). There is no voice here: each prompt that would be spoken is written to the console.
using System;

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer
    {
        public void SpeakAsync(string textToSpeak)
        {
            if (textToSpeak != "") Console.WriteLine("(speech) " + textToSpeak);
        }

        /// <summary>Nothing is queued: each prompt is written at once.</summary>
        public void SpeakAsyncCancelAll() { }
    }
}
