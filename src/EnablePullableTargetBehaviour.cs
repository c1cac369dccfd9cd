/*
 * A MonoBehaviour whose Start and Update methods contain no statements.
 */
using UnityEngine;

public class EnablePullableTargetBehaviour : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
