/*
 * Shows or hides a scene-wide loading overlay with a message. The instance is found lazily in the
 * scene, the same way ModalPanel finds its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ModalWaitting : MonoBehaviour {

    public GameObject modalPanelObject;					// The UI Panel
	public Text tMsg;
    private static ModalWaitting modalPanel;
    public static ModalWaitting Instance(){
        if (!modalPanel) {
			modalPanel = FindObjectOfType (typeof(ModalWaitting)) as ModalWaitting;
			if (!modalPanel)
				Global.Error ("There needs to be one active ModalPanel script on a GameObject in your scene.");
		} 

        return modalPanel;
    }
	public void Show(string msg=""){
		// Only an empty string gets the default loading text. A null message is assigned as is.
		if(msg==string.Empty)
			msg="正在加载数据，请稍候...";
		modalPanelObject.SetActive (true);
		tMsg.text=msg;
	}
    public void ClosePanel(){
        modalPanelObject.SetActive (false);
    }

}
