/*
 * Abstract base for windmill connector visuals: subclasses receive the grid through SetGrid and
 * call SetConnected to swap the Renderer's material between two serialized materials.
 */
using UnityEngine;
namespace Dravotec.AV_Origin {
  [RequireComponent(typeof(Renderer))]
  public abstract class BaseWindmillConnectorView : MonoBehaviour {
    [SerializeField] Material _defaultMaterial;
    [SerializeField] Material _connectedMaterial;

    Renderer _renderer;

    public abstract void SetGrid(WindmillGrid grid);

    void Awake() {
      _renderer = GetComponent<Renderer>();
    }

    protected void SetConnected(bool connected) {
      _renderer.material = (connected) ? _connectedMaterial : _defaultMaterial;
    }
  }
}
