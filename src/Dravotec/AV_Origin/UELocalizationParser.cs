/*
 * Converts pasted subtitle text into one localized string per requested key and logs the results.
 * Parse reads ueLocalizationData line by line, building parallel key and value lists from section
 * headers and their Subtitles lines. It then looks up each line of localizationCategories among
 * those keys, keeping one output entry per category line in category order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class UELocalizationParser : MonoBehaviour
    {
        [Multiline(20)]
        public string ueLocalizationData;

        [Multiline(20)]
        public string localizationCategories;

        public void Parse()
        {
            // Splitting on both "\r\n" and "\n" handles either line-ending style. Empty lines are
            // kept, so an empty category line yields an empty matched value.
            string[] ueLocalizationLines = ueLocalizationData.Split(new string[] { Environment.NewLine, "\r\n", "\n" }, StringSplitOptions.None);
            string[] locCategoryLines = localizationCategories.Split(new string[] { Environment.NewLine, "\r\n", "\n" }, StringSplitOptions.None);

            List<string> localizationKeys = new List<string>();
            List<string> localizationValues = new List<string>();

            string sectionKey = string.Empty;
            int localizationCount = 0;

            for (int i = 0; i<ueLocalizationLines.Length; i++)
            {
                // A bracketed header line takes as its section key whatever SubstringBetween('.',
                // ' ') returns and restarts the subtitle count. Subtitles lines that appear before
                // the first header are dropped because sectionKey is still empty.
                if (ueLocalizationLines[i].StartsWith("[") && ueLocalizationLines[i].EndsWith("]"))
                {
                    sectionKey = ueLocalizationLines[i].SubstringBetween('.', ' ');
                    localizationCount = 0;
                }
                else if (!string.IsNullOrEmpty(sectionKey) && ueLocalizationLines[i].StartsWith("Subtitles["))
                {
                    if (localizationCount == 1)
                    {
                        localizationKeys[localizationKeys.Count - 1] = string.Format("{0}_{1}", sectionKey, "01"); // Once a second item exists, the first item gets the _01 suffix so the second one is _02
                    }
                    // Numbering example for section key K: one subtitle yields K; two yield K_01
                    // and K_02, with the first renamed when the second arrives; a third adds K_03.
                    localizationKeys.Add(localizationCount == 0 ? sectionKey : string.Format("{0}_{1}", sectionKey, (localizationCount + 1).ToString("D2")));
                    // The value is the text that SubstringBetween finds between Text=" and the
                    // next quote.
                    localizationValues.Add(ueLocalizationLines[i].SubstringBetween("Text=\"", "\""));
                    localizationCount++;
                }
                else
                {
                    continue;
                }
            }

            string[] matchedLocalizations = new string[locCategoryLines.Length];

            for (int i = 0; i < locCategoryLines.Length; i++)
            {
                bool match = false;
                // Linear search where the first matching key wins, so a duplicated key keeps its
                // first value. Unmatched lines get an empty string, which keeps the output aligned
                // with the category lines.
                for (int j = 0; j < localizationKeys.Count; j++)
                {
                    if (locCategoryLines[i] == localizationKeys[j])
                    {
                        matchedLocalizations[i] = localizationValues[j];
                        match = true;
                        break;
                    }
                }
                if (!match)
                {
                    matchedLocalizations[i] = string.Empty;
                }
            }

            Debug.Log("Categories: \n\n" + string.Join("\n", localizationKeys.ToArray()));
            Debug.Log("All Localizations: \n\n" + string.Join("\n", localizationValues.ToArray()));
            Debug.Log("Matched Localizations: \n\n" + string.Join("\n", matchedLocalizations));
        }
    }
}
