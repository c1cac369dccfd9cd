/*
 * Picks an index with the weights read as percentages. A random value in 0..100 is compared with
 * running sums, so weights 50, 30, 20 and a roll of 65 give index 1. A roll beyond the total
 * returns 0.
 */
using UnityEngine;


using System.Collections.Generic;






public class RandomDistribution{
	
	private List<int> distribution;
	
	public RandomDistribution(List<int> distribution){
		this.distribution = distribution;
		int total = 0;
		for(int i = 0; i < distribution.Count; i += 1){
			total += distribution[i];
		}
	}
	
	public int GetRandomValue(){
		float random = Random.value * 100f;
		int amOfItems = 0;
		for(int i = 0; i < distribution.Count; i += 1){
			amOfItems += distribution[i];
			if(amOfItems >= random){
				return i;
			}
		}
		return 0;
	}
}
