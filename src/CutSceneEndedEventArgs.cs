/*
 * Event data carrying the cut scene that ended, fixed at construction and exposed read-only.
 */
using System;

public class CutSceneEndedEventArgs : EventArgs {
    private CutSceneBehaviour cutScene;

    public CutSceneEndedEventArgs(CutSceneBehaviour cutScene){
        this.cutScene = cutScene;
    }

    public CutSceneBehaviour CutScene {
        get {
            return cutScene;
        }
    }
}
