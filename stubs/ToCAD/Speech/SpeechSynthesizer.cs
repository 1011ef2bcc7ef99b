// Stand-in for System.Speech.Synthesis.SpeechSynthesizer (System.Speech is Windows only and not in
// Mono). There is no voice here: each prompt that would be spoken is written to the console.
using System;

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer
    {
        /// <summary>Returns the prompt, as System.Speech's does (callers built against it, e.g. 015, bind to that signature).</summary>
        public Prompt SpeakAsync(string textToSpeak)
        {
            if (textToSpeak != "") Console.WriteLine("(speech) " + textToSpeak);
            return new Prompt();
        }

        /// <summary>Nothing is queued: each prompt is written at once.</summary>
        public void SpeakAsyncCancelAll() { }
    }

    /// <summary>A prompt handed to the synthesizer (written at once here).</summary>
    public class Prompt { }
}
