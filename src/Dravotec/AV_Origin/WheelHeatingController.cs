/*
 * Simulates wheel heat for a spline vehicle and shows it on the wheels. Construction caches each
 * wheel's material and places a stopped copy of the sparks and smoke particle systems beside each
 * wheel. UpdateHeat is called each frame with the vehicle speed; it raises heat in proportion to
 * speed, or lowers it quickly while cooling. Heat held at the 160 cap for over a second sets
 * IsOverHeated. The heat fraction of the cap, passed through the heat curve, drives emission
 * colour and particle rates.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class WheelHeatingController
    {
        private const float _maxVelocity = 20.0f;
        private const float _overheatGameoverTime = 1f;
        private const float _minOverheatTime = 80;
        private const float _coolingTime = 2;
        private const float _sparksTrespass = 35;
        private const float _smokeTrespass = 155;
        private const float _overheatTrespass = 160;

        public bool IsOverHeated { get; private set; }
        public bool IsCoolingDown { get; private set; }

        private Color _baseColor;
        private Material[] _materials;

        private Transform[] _wheels;

        private ParticleSystem[] _sparksParticleSystems;
        private ParticleSystem[] _smokeParticleSystems;

        private AnimationCurve _heatCurve;

        private float _currentHeat;
        private float _overheatTimer = 0f;

        public WheelHeatingController(Transform[] wheels, AnimationCurve heatCurve, ParticleSystem sparksParticleSystem, ParticleSystem smokeParticleSystem)
        {
            _wheels = wheels;
            _heatCurve = heatCurve;
            _materials = new Material[_wheels.Length];
            _sparksParticleSystems = new ParticleSystem[_wheels.Length];
            _smokeParticleSystems = new ParticleSystem[_wheels.Length];

            for (int i = 0; i < _wheels.Length; i++)
            {
                _materials[i] = _wheels[i].GetComponent<Renderer>().material;
                // _baseColor is overwritten on each pass, so the last wheel's emission colour is
                // used as the base for every wheel.
                _baseColor = _materials[i].GetColor("_EmissionColor");

                _sparksParticleSystems[i] = InitializeParticleSystem(wheels[i], sparksParticleSystem);
                _smokeParticleSystems[i] = InitializeParticleSystem(wheels[i], smokeParticleSystem);
            }
        }

        public void UpdateHeat(float velocity)
        {
            if (IsCoolingDown == true)
            {
                // Cooling removes 80 heat per second without clamping, so from the 160 cap it
                // falls below 1.6 in about two seconds.
                _currentHeat -= _minOverheatTime * Time.deltaTime;
            }
            else
            {
                float realProgression = velocity / _maxVelocity;
                // Heat rises at 2 per second at speed 20: from 0 the cap of 160 is reached after
                // 80 seconds, or after 160 seconds at speed 10.
                float heatIncrease = realProgression * 2f;
                _currentHeat += heatIncrease * Time.deltaTime;
                _currentHeat = Mathf.Clamp(_currentHeat, 0, _overheatTrespass);
            }

            // Cooling ends near zero heat and resets the overheat timer, so a later overheat again
            // needs a full second at maximum.
            if (IsCoolingDown == true && _currentHeat < 1.6f)
            {
                IsCoolingDown = false;
                _overheatTimer = 0;
                _currentHeat = 0;
            }
            else if (_currentHeat >= _overheatTrespass)
            {
                _overheatTimer += Time.deltaTime;

                // The timer adds up only frames spent at the cap and is reset only when cooling
                // ends. Nothing in this class clears IsOverHeated.
                if (_overheatTimer > _overheatGameoverTime)
                {
                    IsOverHeated = true;
                }
            }

            // At heat 80, the curve is evaluated at 0.5.
            float heatValue = _heatCurve.Evaluate(_currentHeat / _overheatTrespass);

            UpdateMaterials(heatValue);
            UpdateParticleSystems(_sparksParticleSystems, _sparksTrespass, heatValue);
            UpdateParticleSystems(_smokeParticleSystems, _smokeTrespass, heatValue);
        }

        public void EnableCoolingDown()
        {
            IsCoolingDown = true;
        }

        private void UpdateMaterials(float emission)
        {
            for (int i = 0; i < _materials.Length; i++)
            {
                // The curve value is scaled by the cap, so a curve value of 0.5 makes the emission
                // 80 times the base colour.
                _materials[i].SetColor("_EmissionColor", _baseColor * emission * _overheatTrespass);
            }
        }

        private void UpdateParticleSystems(ParticleSystem[] particleSystems, float tresspass, float emission)
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                // Sparks start above 35 heat and smoke above 155, and the rate is the curve value
                // times the system's maxParticles.
                if (_currentHeat > tresspass)
                {
                    if (particleSystems[i].isPlaying == false)
                        particleSystems[i].Play();

                    var emissionMod = particleSystems[i].emission;
                    emissionMod.rate = new ParticleSystem.MinMaxCurve(emission * particleSystems[i].maxParticles);
                }
                else
                {
                    // At exactly the threshold neither branch acts, so a playing system keeps
                    // playing until heat drops below it.
                    if (particleSystems[i].isPlaying == true && _currentHeat < tresspass)
                    {
                        particleSystems[i].Stop();
                    }
                }
            }
        }

        private ParticleSystem InitializeParticleSystem(Transform wheel, ParticleSystem particleSystem)
        {
            ParticleSystem ps = GameObject.Instantiate(particleSystem);
            // The copy becomes a sibling of the wheel at the wheel's local position, so it moves
            // with the vehicle but not with the wheel's own rotation.
            ps.transform.SetParent(wheel.parent, false);
            ps.transform.localPosition = wheel.localPosition;
            ps.transform.localEulerAngles = new Vector3(particleSystem.transform.localEulerAngles.x, -90, particleSystem.transform.localEulerAngles.z);

            // Stopped at creation so that particles appear only once heat passes the threshold in
            // UpdateParticleSystems.
            ps.Stop();

            return ps;
        }
    }
}
