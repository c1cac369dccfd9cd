/*
 * Shows a block's state by material: ChangeMat switches between the normal and selected materials
 * and sets IsConnected to match, while SetLastSelectedMat changes only the material.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
  public class WindmillBlockBehaviour : MonoBehaviour {
    [SerializeField] Material normalMat;
    [SerializeField] Material selectedMat;
    [SerializeField] Material lastSelectedMat;

    /// <summary>
    /// WindmillConnectorView reads this to pick the first unconnected block.
    /// </summary>
    public bool IsConnected;

    Renderer rendererRef;

    void Awake() {
      rendererRef = GetComponent<Renderer>();
    }

    public void ChangeMat(bool selected) {
      if(selected) {
        rendererRef.material = selectedMat;
        IsConnected = true;
      } else {
        IsConnected = false;
        rendererRef.material = normalMat;
      }
    }
    public void SetLastSelectedMat() {
      rendererRef.material = lastSelectedMat;
    }
  }
}
