/*
 * Writes one voice file and three dialogue keys, starts gameplay with the checker placed, and
 * searches the captured log for the missing keys.
 */
using System.Collections.Generic;
using System.IO;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Once gameplay starts, the voice-over check logs the dialogue keys that have no .wav file under Audio/VoiceActing/Resources.</summary>
public class VoiceOverCheckTests : GameStart
{
    [Fact]
    public void TheDialogueKeysWithoutAVoiceFileAreLogged()
    {
        // Redirects the data folder under the host's persistent path; the finally block resets it
        // to null even when an assertion fails.
        Application.DataFolder = Path.Combine(Host.PersistentDataPath, "Data");
        try
        {
            string folder = Path.Combine(Application.DataFolder, "Audio", "VoiceActing", "Resources", "INT", "A12");
            Directory.CreateDirectory(folder);
            // Only A12_01 gets a file, in the INT/A12 folder, so the assertion expects A12_02 and
            // B03_01, in that order, after the header line.
            File.WriteAllBytes(Path.Combine(folder, "A12_01.wav"), new byte[0]);
            LocalizationManager.GetLocalizationData("dialogues").SetLocalizationData(new Dictionary<string, Dictionary<string, string>>
            {
                { "english", new Dictionary<string, string> { { "A12_01", "Over here!" }, { "A12_02", "Hold the rope." }, { "B03_01", "Light the torch." } } }
            });
            List<string> log = new List<string>();
            Application.logMessageReceived += (text, stack, type) => log.Add(text);

            StartNewGame();
            Place<AudioLocalizationChecker>("VoiceOverCheck");
            Host.Step(2);
            Assert.Contains(log, line => line.StartsWith("Missing audio files:\nA12_02\nB03_01"));
        }
        finally { Application.DataFolder = null; }
    }
}
