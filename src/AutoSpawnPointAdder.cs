/*
 * Collects the SpawnPoint components found under a base GameObject and appends them to a
 * SpawnController's spawnPoints list. The constructor rejects null arguments. AutoAddSpawnPoints
 * checks them again because both fields are public and can be reassigned after construction.
 */
using System;
using UnityEngine;

    public class AutoSpawnPointAdder
    {

        public SpawnController spawnController;
        public GameObject spawnPointBaseObject;

        public AutoSpawnPointAdder(SpawnController spawnController, GameObject spawnPointBaseObject)
        {

            if (spawnController == null)
            {
                throw new ArgumentNullException("spawnController");
            }

            if (spawnPointBaseObject == null)
            {
                throw new ArgumentNullException("spawnPointBaseObject");
            }

            this.spawnController = spawnController;
            this.spawnPointBaseObject = spawnPointBaseObject;
        }

        public void AutoAddSpawnPoints()
        {
            if (this.spawnController == null)
            {
                throw new ArgumentNullException("spawnController");
            }

            if (this.spawnPointBaseObject == null)
            {
                throw new ArgumentNullException("spawnPointBaseObject");
            }

            // GetComponentsInChildren also returns a SpawnPoint on the base object itself. With
            // its default arguments it skips inactive objects. Nothing checks for duplicates, so a
            // second call appends the same points again.
            SpawnPoint[] childPoints = this.spawnPointBaseObject.GetComponentsInChildren<SpawnPoint>();
            foreach (SpawnPoint spawnPoint in childPoints)
            {
                this.spawnController.spawnPoints.Add(spawnPoint);
            }
        }
    }
