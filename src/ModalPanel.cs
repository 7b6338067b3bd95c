/*
 * Drives a one-button dialog that can be reached from anywhere through a lazily found scene
 * instance. ChoiceOne fills in the text, wires the yes button and hides the other two buttons. The
 * yes button runs the caller's action and then closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ModalPanel : MonoBehaviour {

    public Text Message;
    public Text yesButtonText;
    public Text noButtonText;
    public Text cancelButtonText;
    public Button yesButton;
    public Button noButton;
    public Button cancelButton;
    public GameObject modalPanelObject;					// The UI Panel

    private static ModalPanel modalPanel;

    public static ModalPanel Instance(){
        // A destroyed Unity object also tests false, so a stale reference triggers a new scene
        // search.
        if (!modalPanel) {
			modalPanel = FindObjectOfType (typeof(ModalPanel)) as ModalPanel;
			if (!modalPanel)
				Global.Error ("There needs to be one active ModalPanel script on a GameObject in your scene.");
		} 

        return modalPanel;
    }

	public void ChoiceOne(string msg,string yesText,UnityAction yesEvent){
		modalPanelObject.SetActive (true);
		
		Message.text=msg;
		yesButtonText.text = yesText;	
		// Clears handlers left over from earlier calls, so only this call's action fires.
		yesButton.onClick.RemoveAllListeners();
		yesButton.onClick.AddListener (yesEvent);
		// Added after yesEvent, so the caller's action runs before the panel hides.
		yesButton.onClick.AddListener (ClosePanel);
		yesButton.gameObject.SetActive(true);
		noButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
	}
    public void ClosePanel(){
        modalPanelObject.SetActive (false);
    }

}
