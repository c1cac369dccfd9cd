using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Dynamically generates a ladder prefab at editor time.
    /// Requires the MonoBehaviour to actually be a type of ILadder.
    /// </summary>
    [RequireComponent(typeof(ILadder))]
    public class DynamicLadderMesh : MonoBehaviour
    {
        private const string LADDER_ROOT_NAME = "LadderMeshes";

        [SerializeField]
        private GameObject _topLadderPart; // top mesh grate that is taller than the normal ladder

        [SerializeField]
        private GameObject _ladderPart; // mesh of a single ladder piece

        /// <summary>
        /// Retrieves or creates the root ladder mesh viewing object.
        /// </summary>
        /// <value>The ladder parts root.</value>
        private GameObject LadderPartsRoot
        {
            get {
                // Looked up by name on each access, so renaming or duplicating the child breaks
                // clearing and parenting.
                Transform root = transform.FindChild(LADDER_ROOT_NAME);
                if(root == null) {
                    root = transform.AddChild(LADDER_ROOT_NAME).transform;
                }
                return root.gameObject;
            }
        }

        /// <summary>
        /// Updates the ladder mesh.
        /// </summary>
        public void UpdateLadderMesh()
        {
            ClearLadderMeshes();
            var ladder = GetComponent<ILadder>();
            // Steps are split across both sides, so 10 steps give 5 normal parts and a top part at
            // height 5. An odd count rounds down.
            GenerateLadder(ladder.Steps / 2); // on both sides
        }

        /// <summary>
        /// Clears the previous ladder meshes.
        /// </summary>
        private void ClearLadderMeshes()
        {
            Transform root = LadderPartsRoot.transform;
            // Iterates backwards because DestroyImmediate removes children at once and would shift
            // forward indices.
            for(int i = root.childCount - 1; i >= 0; i--) {
                DestroyImmediate(root.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Generates the new ladder.
        /// </summary>
        /// <param name="steps">Steps (half of ILadder.Steps)</param>
        private void GenerateLadder(int steps)
        {
            for(int i = 0; i < steps; i++)
            {
                InstantiatePart(_ladderPart, i);
            }
            InstantiatePart(_topLadderPart, steps);
        }

        /// <summary>
        /// Instantiates a mesh in the correct position with identity rotation.
        /// </summary>
        /// <param name="mesh">Mesh</param>
        /// <param name="step">Step</param>
        private void InstantiatePart(GameObject mesh, int step)
        {
            // Each part is one unit above the last, so parts assume a mesh height of one unit.
            var newMesh = (GameObject)Instantiate(mesh);
            newMesh.transform.SetParent(LadderPartsRoot.transform);
            newMesh.transform.localPosition = new Vector3(0, step, 0);
            newMesh.transform.localRotation = Quaternion.identity;
            newMesh.transform.localScale = Vector3.one;
        }
    }
}
