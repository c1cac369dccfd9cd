/*
 * Checks whether one group of fuses matches a required set of states and lights a lamp to show the
 * result. IsSolved needs every answer state to appear on at least one fuse, and every fuse not at
 * Neutral to hold a state listed in Answers. The lamp is switched on only when both hold, and off
 * otherwise.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Dravotec.AV_Origin;

namespace Dravotec.AV_Origin
{

    [Serializable]
    public class AnswerList
    {
        public string Name;
        public List<FilmprojectorSelectable> Fuses;
        public List<FilmprojectorFuse.FUSE_STATE> Answers;
        public GameObject Lamp;

        public bool IsSolved()
        {

            // Duplicates are not counted: two answers with the same state are both met by a single
            // fuse in that state.
            for (int x = 0; x < Answers.Count; x++)
            {
                bool success = false;
                for (int k = 0; k < Fuses.Count; k++)
                {
                    if (Answers[x] == Fuses[k].FuseState)
                    {
                        success = true;
                        break;
                    }
                }
                if (!success)
                {
                    Lamp.SetActive(false);
                    return false;
                }
            }

            for (int x = 0; x < Fuses.Count; x++)
            {
                // Fuses still at Neutral are ignored, so a group may hold more fuses than answers.
                if (Fuses[x].FuseState != FilmprojectorFuse.FUSE_STATE.Neutral)
                {
                    if (!Answers.Contains(Fuses[x].FuseState))
                    {
                        Lamp.SetActive(false);
                        return false;
                    }

                }
            }

            Lamp.SetActive(true);
            return true;
        }
    }
}
