/*
 * Each frame copies whether the referenced puzzle is completed into an Animator bool, whose name
 * is hashed once in Awake.
 */
using UnityEngine;
namespace Dravotec.AV_Origin {
  public class WindmillAnimationView : MonoBehaviour {
    [SerializeField] PuzzleBehaviour _puzzle;
    [SerializeField] Animator _animator;
    [SerializeField] string _paramName;

    int _paramID;

    void Awake() {
      _paramID = Animator.StringToHash(_paramName);
    }

    void Update() {
      _animator.SetBool(_paramID, _puzzle.Puzzle.IsCompleted);
    }
  }
}
