/*
 * Once gameplay starts, collects the dialogue localization keys, builds the expected .wav path for
 * each, and logs in a single Debug.Log message every key whose file does not exist. The keys come
 * only from the first entry of the "dialogues" localization data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Dravotec.AV_Origin
{
    public class AudioLocalizationChecker : MonoBehaviour 
    {
        public string language = "INT";
        public string audioPath = "/Audio/VoiceActing/Resources/";

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                List<string> keyStrings = new List<string>();

                Dictionary<string, Dictionary<string, string>> dialogueData = LocalizationManager.GetLocalizationData("dialogues").StringCollection;

                foreach (KeyValuePair<string, Dictionary<string, string>> csv in dialogueData)
                {
                    // Get all the second keys
                    foreach (KeyValuePair<string, string> str in csv.Value)
                    {
                        keyStrings.Add(str.Key);
                    }
                    // Leaves the loop after the first outer entry, so only that entry's inner keys
                    // are checked. Keys that appear only under other entries are never checked.
                    break;
                }

                // Find out which keyStrings do not have audio files
                List<string> missingAudioUrls = new List<string>();
                for (int i = 0; i < keyStrings.Count; i++)
                {
                    // Builds language/folder/key.wav, where folder is whatever
                    // SubstringBefore('_') returns for the key.
                    string audioUrl = string.Format("{0}/{1}/{2}.wav", language, keyStrings[i].SubstringBefore('_'), keyStrings[i]);
                    // The pieces are joined without adding separators, so audioPath must start and
                    // end with a slash, as the default does.
                    string fullPath = string.Concat(Application.dataPath, audioPath, audioUrl);
                    if (!File.Exists(fullPath))
                    {
                        missingAudioUrls.Add(keyStrings[i]);
                    }
                }

                Debug.Log("Missing audio files:\n"+string.Join("\n",missingAudioUrls.ToArray()));
            });
        }
    }
}
