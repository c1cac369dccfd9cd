/*
 * Builds a RandomDistribution from the spawnDistributions list once in Awake and exposes it.
 * GetNewRandomDistribution builds another one from the list as it stands at call time.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravotec;

public class RandomDistributionBehaviour : MonoBehaviour
    {

        public List<int> spawnDistributions;
        private RandomDistribution randomDistribution;

        public RandomDistribution RandomDistribution
        {
            get { return this.randomDistribution; }
        }

        void Awake()
        {
            this.randomDistribution = GetNewRandomDistribution();
        }

        public RandomDistribution GetNewRandomDistribution()
        {
        return new RandomDistribution(this.spawnDistributions);
        }
    }
