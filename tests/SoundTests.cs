/*
 * Writes a short silent WAV file into a temporary folder and loads it through the sound helpers.
 * It plays the sound once, then in a loop, then stops it, and finally sounds each system sound;
 * most of these calls are checked only by not throwing.
 */
using System;
using System.IO;
using System.Media;
using LibSelleren;
using Xunit;

public class SoundTests
{
    /// <summary>Writes a WAV file of a quarter second of 8-bit mono silence.</summary>
    static void WriteWav(string name)
    {
        // 8000 samples a second for a quarter second gives 2000 samples.
        const int rate = 8000, samples = rate / 4;
        using (BinaryWriter w = new BinaryWriter(File.Create(name)))
        {
            // The RIFF size counts the 36 header bytes that follow it plus the data bytes: 36 +
            // 2000 = 2036.
            w.Write("RIFF".ToCharArray()); w.Write(36 + samples); w.Write("WAVE".ToCharArray());
            // A 16-byte fmt chunk, format 1 (PCM), one channel.
            w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
            // The byte rate equals the sample rate because each sample is one byte on one channel.
            // Block align is 1 and there are 8 bits per sample.
            w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(samples);
            for (int i = 0; i < samples; i++)
                w.Write((byte)128);
        }
    }

    [Fact]
    public void SoundsLoadPlayLoopAndStop()
    {
        using (TempFolder temp = new TempFolder())
        {
            WriteWav(temp.File("beep.wav"));
            SoundPlayer player = BasicFunctions.sound_load(temp.File("beep.wav"));
            Assert.Equal(temp.File("beep.wav"), player.SoundLocation);
            BasicFunctions.sound_play(player);
            System.Threading.Thread.Sleep(1000);
            BasicFunctions.sound_loop(player);
            System.Threading.Thread.Sleep(500);
            BasicFunctions.sound_stop(player);
            Assert.True(player.IsLoadCompleted);
            BasicFunctions.sound_dispose(player);
            BasicFunctions.sound_system_beep();
            BasicFunctions.sound_system_error();
            BasicFunctions.sound_system_question();
            BasicFunctions.sound_system_warning();
        }
    }
}
