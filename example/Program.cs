// The start: the Unity player's part, printing what each script did. Its argument is the voice server.
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections.Generic;
using static System.Console;

public class Program{

	/// <summary>
	/// Handles to the scene's objects, replaced by each LoadScene; Main and the tests reach the
	/// scripts through them.
	/// </summary>
	public static Init init;
	public static Button logButton;
	public static ModalPanel modal;
	public static ModalWaitting waitting;
	public static RectTransform panel;
	public static AudioSource audio;

	/// <summary>
	/// The object is made active, so a script added here wakes at once, unlike Init, whose object
	/// stays inactive until its fields are set.
	/// </summary>
	static T New<T>(string name) where T : Component, new(){
		return new GameObject(name).AddComponent<T>();
	}

	// The scene. Init's fields are set before it is active, so before its Awake.
	public static void LoadScene(bool isEditor){
		GameObject.all.Clear();
		Application.isEditor=isEditor;
		// The current resolution is the second entry, 1920x1080, which the player-mode test
		// expects Init to pass to SetResolution.
		Screen.resolutions=new Resolution[]{new Resolution{width=1280,height=720},new Resolution{width=1920,height=1080}};
		Screen.currentResolution=Screen.resolutions[1];
		GameObject g=new GameObject("Init");
		g.SetActive(false);
		init=g.AddComponent<Init>();
		// With the 1920x1080 size, this corner gives the window rectangle the test expects:
		// 100+1920=2020 and 50+1080=1130.
		init.screenPosition=new Rect{x=100,y=50};
		g.SetActive(true);

		logButton=New<Button>("LogButton");
		New<LogClick>("Log");
		modal=New<ModalPanel>("ModalPanel");
		modal.modalPanelObject=new GameObject("Panel");
		modal.Message=New<Text>("Message");
		modal.yesButtonText=New<Text>("YesText");
		modal.yesButton=New<Button>("Yes");
		modal.noButton=New<Button>("No");
		modal.cancelButton=New<Button>("Cancel");
		waitting=New<ModalWaitting>("ModalWaitting");
		waitting.modalPanelObject=new GameObject("WaittingPanel");
		waitting.tMsg=New<Text>("WaittingText");
		panel=New<RectTransform>("DragPanel");
		panel.gameObject.AddComponent<MouseClickMove>();
		audio=New<AudioSource>("Audio");
		// One frame runs each script's Start before Main or a test drives the scene.
		MonoBehaviour.RunFrame();
	}

	// A click on the panel at the first point, a frame at each point, then the button up.
	public static void Drag(params Vector3[] path){
		// The press is at the first point. Per the tests, the panel then moves by the mouse's
		// travel since the press: from 100,100, a press at 110,120 and a move to 150,100 give
		// 140,80.
		Input.mousePosition=path[0];
		Input.mouseButtons[0]=true;
		panel.gameObject.SendMessage("OnMouseDown");
		foreach(Vector3 p in path){
			Input.mousePosition=p;
			MonoBehaviour.RunFrame();
		}
		// The release gets its own frame so the script sees the button up; later mouse moves leave
		// the panel where it is.
		Input.mouseButtons[0]=false;
		MonoBehaviour.RunFrame();
	}

	// Three words of the voice paul and their sentences, queued.
	public static void LoadWords(){
		// The lists are replaced rather than cleared, so each call leaves exactly these three
		// words, and paul is the first voice.
		Global.User=new Global.UserInfo{VoiceEngine="paul"};
		Global.VoiceList=new List<Global.VoiceInfo>{new Global.VoiceInfo{VoiceName="paul"},new Global.VoiceInfo{VoiceName="kate"}};
		AppData.WordIdList=new List<AppData.WordIdInfo>();
		AppData.WordList=new List<AppData.WordInfo>();
		Sound.WordIdQueue=new List<int>();
		AddWord("apple",7,15,16,17);
		AddWord("book",1234,2468);
		AddWord("cat",12345,13579);
	}

	static void AddWord(string word,int id,params int[] senIds){
		AppData.WordIdList.Add(new AppData.WordIdInfo{Word=word,WordId=id});
		AppData.WordInfo w=new AppData.WordInfo{WordId=id,Word=word};
		foreach(int senId in senIds)
			w.SenList.Add(new AppData.SenInfo{SenId=senId});
		AppData.WordList.Add(w);
		Sound.WordIdQueue.Add(id);
	}

	/// <summary>
	/// Frames run until no coroutine at all is left, not only this one, so the call returns once
	/// the download has ended.
	/// </summary>
	public static void Download(bool isPreload){
		init.StartCoroutine(Sound.DownNetAudio(isPreload));
		while(MonoBehaviour.RunFrame());
	}

	public static int Main(string[] args){
		Application.persistentDataPath=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"wordapp");
		// The first argument is required and, per Global, ends in "/".
		Global.VoiceServer=args[0];
		LoadScene(false);
		WriteLine("Init: "+Global.MajorVer+"."+Global.MinorVer+"."+Global.RevisionVer+" "+Global.ClinetType+" "+Global.Platform+", DebugMode "+Global.DebugMode);
		logButton.onClick.Invoke();

		// The callback runs on the Yes click below, while the panel is still open.
		ModalPanel.Instance().ChoiceOne("Save?","Yes",delegate{
			WriteLine("Dialog callback; dialog open: "+modal.modalPanelObject.activeSelf);
		});
		WriteLine("Dialog: "+modal.Message.text+" ["+modal.yesButtonText.text+"]");
		modal.yesButton.onClick.Invoke();
		WriteLine("Dialog open: "+modal.modalPanelObject.activeSelf);

		ModalWaitting.Instance().Show();
		WriteLine("Waiting: "+waitting.tMsg.text);
		ModalWaitting.Instance().ClosePanel();
		WriteLine("Waiting open: "+waitting.modalPanelObject.activeSelf);

		// The drag moves the mouse from 110,120 to 190,160, so the panel ends at 180,140.
		panel.anchoredPosition=new Vector2(100,100);
		Drag(new Vector3{x=110,y=120},new Vector3{x=150,y=140},new Vector3{x=190,y=160});
		WriteLine("Panel dragged to "+panel.anchoredPosition.x+", "+panel.anchoredPosition.y);

		LoadWords();
		// The preload pass leaves the third word without a clip; the full pass then fetches the
		// rest.
		Download(true);
		Download(false);
		foreach(AppData.WordInfo w in AppData.WordList)
		{
			WriteLine(w.Word+": "+w.WordMp3+", clip: "+(w.WordAudio!=null));
			foreach(AppData.SenInfo s in w.SenList)
				WriteLine("  "+s.SenId+": "+s.Mp3+", clip: "+(s.SenAudio!=null));
		}
		WriteLine("IsDownComplete: "+Sound.IsDownComplete);

		Sound.LoadChar(audio,"a");
		Sound.Play(audio);
		WriteLine("Letter: "+audio.clip.name+", playing: "+audio.isPlaying);
		Sound.Stop(audio);
		Sound.LoadLocalAudio(audio,"right");
		WriteLine("Playing: "+audio.isPlaying+"; local clip: "+audio.clip.name);
		Sound.file=new FileInfo(Path.Combine(Application.persistentDataPath,"note.txt"));
		Sound.CreatFile(new byte[]{104,105});
		WriteLine("CreatFile wrote: "+File.ReadAllText(Sound.file.FullName));
		// kate is listed and comes back; zoe is not, so the first voice, paul, comes back.
		WriteLine("Voices: "+Sound.LoadCorrectVoice("kate")+", "+Sound.LoadCorrectVoice("zoe"));
		// Exits with 0 only if the download finished and cat, the word the preload skips, got its
		// clip.
		return Sound.IsDownComplete && AppData.WordList[2].WordAudio!=null ? 0 : 1;
	}
}
