/*
 * Switches a vehicle onto a new spline once both of two things have happened: this command has
 * been executed, and the VehicleSystem has reported a vehicle reaching the end of the configured
 * old spline. The VehicleSystem is obtained when gameplay starts. The end-of-spline handler
 * records the vehicle and sets a flag. Update checks the flags each frame and calls SetSpline at
 * the given fraction once, after which _splineSet stops it from repeating.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class SetVehicleSplineOnSplineEndCommandBehaviour : CommandBehaviour {

        [SerializeField]
        private ISplineBehaviour _oldSpline = null;
        [SerializeField]
        private ISplineBehaviour _newSpline = null;
        [SerializeField]
        private float _splineFraction = 0f;

        private ISplineVehicleController _vehicle;
        private VehicleSystem _vehicleSystem;

        private bool _executed;
        private bool _splineEndReached;
        private bool _splineSet = false;

        void Awake() {

        }
        protected override void Start() {
            base.Start();
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) => { 
                _vehicleSystem = gameState.VehicleSystem;
                _vehicleSystem.OnEndOfSplineReachedEvent += HandleEndOfSplineReachedEvent;
            });
        }
        protected override void OnDestroy() {
            base.OnDestroy();
            if (_vehicleSystem != null) {
                _vehicleSystem.OnEndOfSplineReachedEvent -= HandleEndOfSplineReachedEvent;
            }
        }

        protected override void DoExecute() {
            _executed = true;
        }

        // Update is called once per frame
        void Update() {
            if(_splineSet == false && _executed && _splineEndReached) {
                _vehicle.SetSpline( _newSpline.ISpline, _splineFraction );
                _splineSet = true;
            }
        }

        private void HandleEndOfSplineReachedEvent(object sender, VehicleSplineEventArgs e) {
            // Events that arrive while the behaviour is inactive or disabled, or that concern
            // other splines, are ignored.
            if(this.isActiveAndEnabled && e.Spline == _oldSpline.ISpline) {
                _vehicle = e.Vehicle;
                _splineEndReached = true;
            }
        }
    }
}
