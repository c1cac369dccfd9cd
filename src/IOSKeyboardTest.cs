/*
 * At start, requests a native text field at (0,0), 512 by 56.
 */
using UnityEngine;

public class IOSKeyboardTest : MonoBehaviour {
    void Start() {
        IPhoneTextBox.CreateNameTextField(0, 0, 512, 56, "placeholder", "done", "no", "Arial", 12f);
    }
}
