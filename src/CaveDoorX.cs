/*
 * Line marker that slides 0.035 local units forward over 0.3 seconds while isCorrect is true, and
 * slides back when it turns false; the puzzle sets isCorrect on each check.
 */
using UnityEngine;

public class CaveDoorX : MonoBehaviour {

    public bool isCorrect = false;
    Vector3 startPos;
    Vector3 targetPos;

    float currentProgress = 1f;
    float currentProgressBack = 1f;

	// Use this for initialization
	void Start () {
        isCorrect = false;
        startPos = transform.localPosition;
        targetPos = startPos + Vector3.forward * 0.035f;
        currentProgress = 0f;
	}
	
	// Update is called once per frame
	void Update () {
        if (isCorrect && currentProgress < 1f)
        {  
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 0.3f);
            transform.localPosition = Vector3.Lerp(startPos, targetPos, currentProgress);
            if (currentProgress >= 1f)
            {
                // Arms the return slide once the marker is fully out.
                currentProgressBack = 0f;
            }
        }
        else if (!isCorrect)
        {
            if (transform.localPosition != startPos)
            {
                currentProgressBack = Mathf.Min(currentProgressBack + Time.deltaTime / 0.3f);
                transform.localPosition = Vector3.Lerp(targetPos, startPos, currentProgressBack);
                // Reset so the next forward slide starts from its beginning.
                currentProgress = 0f;
            }
        }
    }
}
