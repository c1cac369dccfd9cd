/*
 * Shows whether a windmill grid is solved. On the grid's completed event it turns on a light and
 * switches one bulb material slot and a connector material; on the reset event it switches them
 * back. SetGrid must be called to bind a grid.
 */
using UnityEngine;


namespace Dravotec.AV_Origin
{
    public class WindmillGridView : MonoBehaviour
    {
        [Header("Light")]
        [SerializeField]
        private Light _light;

        [SerializeField]
        private Renderer _bulbRenderer;
        [SerializeField]
        private Material _defaultMaterial;
        [SerializeField]
        private Material _completedMaterial;
        [SerializeField]
        private int _materialIndex;
        
        [Header("Connector")]
        [SerializeField]
        private Renderer _solvedConnectorRenderer;
        [SerializeField]
        private Material _defaultConnectorMaterial;
        [SerializeField]
        private Material _completedConnectorMaterial;

        private WindmillGrid _grid;

        private void Awake()
        {
            SetCompleted(false);
        }

        public void SetGrid(WindmillGrid grid)
        {
            _grid = grid;
            _grid.OnCompletedEvent += HandleCompletedEvent;
            _grid.OnResetEvent += HandleResetEvent;
        }

        private void OnDestroy()
        {
            if (_grid != null)
            {
                _grid.OnCompletedEvent -= HandleCompletedEvent;
                _grid.OnResetEvent -= HandleResetEvent;
            }
        }

        private void SetCompleted(bool completed)
        {
            // Clears the shared block-selection list on every state change, including the one made
            // in Awake.
            WindmillGrid.blockOrder.Clear();

            _light.enabled = completed;
            // Renderer.materials returns a copy of the array, so the slot is changed on that copy
            // and the whole array is assigned back.
            Material[] materials = _bulbRenderer.materials;
            materials[_materialIndex] = completed ? _completedMaterial : _defaultMaterial;
            _bulbRenderer.materials = materials;

            _solvedConnectorRenderer.material = completed ? _completedConnectorMaterial : _defaultConnectorMaterial;
        }

        private void HandleCompletedEvent(WindmillGrid grid)
        {
            SetCompleted(true);
        }

        private void HandleResetEvent(WindmillGrid grid)
        {
            SetCompleted(false);
        }
    }
}
