/*
 * Picks spawn points for objects through a distribution supplied by the caller, excluding points
 * already used. Candidates are the listed points not yet used, optionally limited to active ones,
 * and a point is recorded as used after a spawn on it. In Awake, points under
 * autoAddSpawnPointBase are appended to the list first.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravotec;

public class SpawnController : MonoBehaviour
{

        public List<SpawnPoint> spawnPoints;
        public bool spawnPointEnabledCheck;
        public GameObject autoAddSpawnPointBase;
        private AutoSpawnPointAdder autoSpawnPointAdder;
        /// <summary>
        /// This list is never cleared, so used points stay excluded for this component's lifetime.
        /// </summary>
        private List<SpawnPoint> usedSpawnPoints = new List<SpawnPoint>();

        protected virtual List<SpawnPoint> CandidateSpawnPoints
        {
            get
            {
                List<SpawnPoint> result = new List<SpawnPoint>();

                // Points are compared with Unity's == on components. Once every point is used, the
                // distribution receives an empty list.
                foreach (SpawnPoint spawnPoint in this.spawnPoints)
                {
                    bool alreadyUsed = false;
                    foreach (SpawnPoint usedSpawnPoint in this.usedSpawnPoints)
                    {
                        if (spawnPoint == usedSpawnPoint)
                        {
                            alreadyUsed = true;
                        }
                    }
                    if (!alreadyUsed)
                    {
                        result.Add(spawnPoint);
                    }
                }
                // activeInHierarchy also excludes points whose parents are inactive.
                List<SpawnPoint> enableCheckedResult = spawnPointEnabledCheck ? result.FindAll(spawnPoint => spawnPoint.gameObject.activeInHierarchy) : result;
                return enableCheckedResult;
            }
        }

        void Awake()
        {
            if (this.autoAddSpawnPointBase != null)
            {
                this.autoSpawnPointAdder = new AutoSpawnPointAdder(this, this.autoAddSpawnPointBase);
                this.autoSpawnPointAdder.AutoAddSpawnPoints();
            }
        }

        public virtual void SpawnObject(ISpawnable objectToSpawn, ISpawnDistribution spawnDistribution)
        {
            SpawnPoint spawnPoint = GetSpawnPoint(spawnDistribution);
            // A null point means nothing is spawned and nothing is marked used.
            if (spawnPoint != null)
            {
                objectToSpawn.Spawn(spawnPoint);
                this.usedSpawnPoints.Add(spawnPoint);
            }
        }

        protected virtual SpawnPoint GetSpawnPoint(ISpawnDistribution distributionMethod)
        {
            var spawnPoint = distributionMethod.GetSpawnPoint(CandidateSpawnPoints);
            return spawnPoint;
        }
    }
