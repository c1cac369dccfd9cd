using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A seat for the main character set up on its own object, for vehicles that do not name the
    /// mount and exit positions themselves.
    /// </summary>
    public class VehicleMountBehaviour : MonoBehaviour
    {
        [SerializeField] private Transform _mountPosition;
        [SerializeField] private Transform _exitPosition;

        public IVehicleMount GetVehicleMount(GameState gameState)
        {
            return new TransformVehicleMount(_mountPosition, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform,
                _exitPosition);
        }
    }
}
