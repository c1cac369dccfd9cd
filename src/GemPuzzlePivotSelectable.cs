/*
 * The shared contract for gem puzzle pivots. It covers highlighting, a per-frame SelectedUpdate
 * that drives the animation Rotate starts, ReturnParents, an IsCorrect check, four ...Arr links to
 * other pivots and four gem slots that other pivots read and write.
 */
using UnityEngine;

public abstract class GemPuzzlePivotSelectable : MonoBehaviour {

    public abstract void Rotate();

    public abstract void SetSelected();

    public abstract void UnsetSelected();

    public abstract void SelectedUpdate();

    public abstract void ReturnParents();

    public abstract bool IsRotating { get; }
    public abstract bool IsCorrect { get; }

    public abstract GemPuzzlePivotSelectable LeftArr { get; }
    public abstract GemPuzzlePivotSelectable RightArr { get; }
    public abstract GemPuzzlePivotSelectable UpArr { get; }
    public abstract GemPuzzlePivotSelectable DownArr { get; }

    public abstract GemPuzzleGem NorthGem { get; set; }
    public abstract GemPuzzleGem EastGem { get; set; }
    public abstract GemPuzzleGem SouthGem { get; set; }
    public abstract GemPuzzleGem WestGem { get; set; }

}
