/*
 * Forwards text-field creation to a native function linked into the iOS player through
 * "__Internal". The call is made only when running as an iPhone player; on other platforms,
 * including the editor, nothing happens.
 */
using System.Runtime.InteropServices;
using UnityEngine;



public static class IPhoneTextBox {

    [DllImport ("__Internal")]
    private static extern void _talnevexCreateNameTextField(float xValue, float yValue, float width, float height, string placeholder, string returnKey, string autoCorr, string font, float fontSize);

    public static void CreateNameTextField(float xValue, float yValue, float width, float height, string placeholder, string returnKey, string autoCorr, string font, float fontSize) {
        
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            
            _talnevexCreateNameTextField(xValue, yValue, width, height, placeholder, returnKey, autoCorr, font, fontSize);
        }
    }
}
