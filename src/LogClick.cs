using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.

public class LogClick : MonoBehaviour {

    void Start () {
        // Needs a GameObject named LogButton with a Button component in the scene, or Start
        // throws.
        Button logButton = GameObject.Find ("LogButton").GetComponent<Button>();
        logButton.onClick.AddListener (OnLogClick);
    }

    void OnLogClick(){
        Global.Log ("Log Click!");
    }

    // Update is called once per frame
    void Update () {
    
    }
}
