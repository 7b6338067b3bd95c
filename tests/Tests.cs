/*
 * Runs the scripts in a scene built by Program's helpers and checks their fields or captured
 * console output, one behaviour per test. Most tests reload the scene and reset the shared statics
 * they rely on. Output captures what an action prints, and Words prepares a fresh download with
 * its own temporary folder. The download test compares the written WAVs with the source MP3s
 * through NAudio. The window test calls user32 directly, so it runs only on Windows.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NAudio.Wave;
using Xunit;
using static Program;

// The scripts share static state.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

public class Tests{

	[DllImport("user32.dll")]
	static extern IntPtr GetWindowLong(IntPtr hwnd,int index);
	[DllImport("user32.dll")]
	static extern bool GetWindowRect(IntPtr hwnd,int[] rect);

	/// <summary>
	/// The voice folder is resolved four levels up from the test build folder and ends in a slash,
	/// as VoiceServer must.
	/// </summary>
	static string Voice=Path.GetFullPath(AppContext.BaseDirectory+"../../../../stubs/voice/");

	/// <summary>
	/// Captures everything act writes through Console, which the Debug log calls also go to, so
	/// logged messages can be asserted.
	/// </summary>
	static string Output(Action act){
		TextWriter console=Console.Out;
		StringWriter output=new StringWriter();
		Console.SetOut(output);
		act();
		Console.SetOut(console);
		return output.ToString();
	}

	/// <summary>
	/// Each call gets a new temporary persistent folder, so no WAV written by an earlier test is
	/// reused, and IsDownComplete is reset so the test sees this run's result.
	/// </summary>
	static List<AppData.WordInfo> Words(string voiceServer){
		LoadScene(true);
		Global.VoiceServer=voiceServer;
		Application.persistentDataPath=Directory.CreateTempSubdirectory().FullName;
		Sound.IsDownComplete=false;
		LoadWords();
		return AppData.WordList;
	}

	[Fact]
	public void InitInAPlayerStylesAndPlacesTheWindow(){
		Assert.Contains("SetResolution 1920x1080",Output(()=>LoadScene(false)));
		Assert.Equal("4.16.0 1 win",Global.MajorVer+"."+Global.MinorVer+"."+Global.RevisionVer+" "+Global.ClinetType+" "+Global.Platform);
		// Style 1 and the rectangle 100,50 to 2020,1130 mean the window sits at Init's screen
		// position with the 1920x1080 size.
		Assert.Equal(1,(int)GetWindowLong(IntPtr.Zero,-16));
		int[] rect=new int[4];
		GetWindowRect(IntPtr.Zero,rect);
		Assert.Equal(new int[]{100,50,2020,1130},rect);
	}

	[Theory]
	[InlineData("DEBUGMODE=1",1)]
	[InlineData(null,0)]
	public void InitInTheEditorWipesPlayerPrefsAndTakesDebugModeFromConfig(string config,int debugMode){
		// DebugMode is reset and a PlayerPrefs entry planted, so the editor load must both clear
		// the store and take DEBUGMODE=1 from the file; with no file the mode stays 0.
		Global.DebugMode=0;
		PlayerPrefs.store["word"]=1;
		// DebugFile is relative, so the file lives in the working directory and is removed before
		// and after so other tests are unaffected.
		File.Delete(Global.DebugFile);
		if(config!=null)
			File.WriteAllText(Global.DebugFile,config);
		Assert.Contains("PlayerPrefs  DeleteAll",Output(()=>LoadScene(true)));
		File.Delete(Global.DebugFile);
		Assert.Empty(PlayerPrefs.store);
		Assert.Equal(debugMode,Global.DebugMode);
	}

	[Fact]
	public void LogButtonLogsInDebugMode(){
		LoadScene(true);
		Global.DebugMode=1;
		Assert.Contains("Log Click!",Output(logButton.onClick.Invoke));
		Global.DebugMode=0;
	}

	[Fact]
	public void ChoiceOneRunsItsOwnCallbackThenCloses(){
		LoadScene(true);
		Assert.Same(modal,ModalPanel.Instance());
		string calls="";
		// The callback records whether the panel is open as it runs. The second dialog's callback
		// replaces the first, so each Yes click adds exactly one entry.
		modal.ChoiceOne("Save?","Yes",()=>calls+="first, open "+modal.modalPanelObject.activeSelf);
		// A one-choice dialog hides the No button.
		Assert.Equal(("Save?","Yes",false),(modal.Message.text,modal.yesButtonText.text,modal.noButton.gameObject.activeSelf));
		modal.yesButton.onClick.Invoke();
		Assert.False(modal.modalPanelObject.activeSelf);
		modal.ChoiceOne("Again?","OK",()=>calls+="; second");
		modal.yesButton.onClick.Invoke();
		Assert.Equal("first, open True; second",calls);
	}

	[Fact]
	public void ModalPanelInstanceWithoutOneInTheSceneIsNull(){
		GameObject.all.Clear();
		ModalPanel found=null;
		Assert.Contains("There needs to be one active ModalPanel",Output(()=>found=ModalPanel.Instance()));
		Assert.Null(found);
	}

	[Fact]
	public void WaittingShowsTheDefaultOrGivenTextAndCloses(){
		LoadScene(true);
		// An empty message falls back to the default loading text.
		ModalWaitting.Instance().Show("");
		Assert.Equal("正在加载数据，请稍候...",waitting.tMsg.text);
		ModalWaitting.Instance().Show("Saving");
		Assert.Equal(("Saving",true),(waitting.tMsg.text,waitting.modalPanelObject.activeSelf));
		ModalWaitting.Instance().ClosePanel();
		Assert.False(waitting.modalPanelObject.activeSelf);
	}

	[Fact]
	public void DraggedPanelFollowsTheMouseUntilTheButtonIsUp(){
		LoadScene(true);
		panel.anchoredPosition=new Vector2(100,100);
		// The panel gains the mouse's travel, 40 and -20, so 100,100 becomes 140,80. The extra
		// frame after release, with the mouse at 0,0, must leave it there.
		Drag(new Vector3{x=110,y=120},new Vector3{x=150,y=100});
		Input.mousePosition=new Vector3();
		MonoBehaviour.RunFrame();
		Assert.Equal((140f,80f),(panel.anchoredPosition.x,panel.anchoredPosition.y));
	}

	[Fact]
	public void PlayWarnsWithoutAClipAndPlaysAndStopsALocalClip(){
		LoadScene(true);
		Assert.Contains("play clip is null",Output(()=>Sound.Play(audio)));
		Sound.LoadLocalAudio(audio,"right");
		Assert.Equal("audio/right",audio.clip.name);
		Sound.Play(audio);
		Assert.True(audio.isPlaying);
		Sound.Stop(audio);
		Assert.False(audio.isPlaying);
	}

	/// <summary>
	/// Engines map to three letter sets: nancy uses kate's, emily and alice use bridget's, and an
	/// unknown engine loads no clip.
	/// </summary>
	[Theory]
	[InlineData("paul","paul")]
	[InlineData("kate","kate")]
	[InlineData("nancy","kate")]
	[InlineData("bridget","bridget")]
	[InlineData("emily","bridget")]
	[InlineData("alice","bridget")]
	[InlineData("zoe",null)]
	public void LoadCharTakesTheVoiceEnginesSet(string engine,string set){
		LoadScene(true);
		Global.User.VoiceEngine=engine;
		Sound.LoadChar(audio,"a");
		Assert.Equal(set==null ? null : "audio/"+set+"/char/a",audio.clip?.name);
	}

	[Fact]
	public void WordAndSentencePathsByFolderAndSpeed(){
		Words(Voice);
		// Lookup ignores case, so Apple finds apple. The folder is the id divided by 100 as three
		// digits: 7 gives 000 and 1234 gives 012. An unknown word gives an empty path, and
		// EnableVoiceSlow 1 switches the root to WordSoundSlow.
		Assert.Equal("WordSound/paul/word/000/7",Sound.GetWordPath("Apple"));
		Assert.Equal("WordSound/paul/word/012/1234",Sound.GetWordPath("book"));
		Assert.Equal("WordSound/paul/word/123/12345",Sound.GetWordPath("cat"));
		Assert.Equal("",Sound.GetWordPath("dog"));
		Assert.Equal("WordSound/paul/sen/024/2468",Sound.GetSenPath(2468));
		Global.User.EnableVoiceSlow=1;
		Assert.Equal("WordSoundSlow/paul/word/000/7",Sound.GetWordPath("apple"));
		Assert.Equal("WordSoundSlow/paul/sen/135/13579",Sound.GetSenPath(13579));
	}

	// A cached WAV needs no fetch; a failed fetch writes no WAV and the download goes on.
	[Fact]
	public void DownNetAudioPreloadsTwoWordsThenTheRestAsWavs(){
		List<AppData.WordInfo> words=Words("file:///"+Voice);
		Download(true);
		Assert.True(Sound.IsDownComplete);
		Assert.Equal(new bool[]{true,true,false},words.Select(w=>w.WordAudio!=null));
		Download(false);
		// Sentences 15, 16, 2468 and 13579 get clips; 17 is expected to stay without one.
		Assert.Equal(new bool[]{true,true,false,true,true},words.SelectMany(w=>w.SenList).Select(s=>s.SenAudio!=null));
		// The third word's audio is a WAV in the persistent folder: 16-bit PCM at the MP3's sample
		// rate, with the same length within 0.05 seconds.
		Assert.Equal(Application.persistentDataPath+"/WordSound/paul/word/123/12345.wav",words[2].WordMp3);
		WaveFileReader wav=new WaveFileReader(words[2].WordMp3);
		Mp3FileReader mp3=new Mp3FileReader(Voice+"WordSound/paul/word/123/12345.mp3");
		Assert.Equal((WaveFormatEncoding.Pcm,16,mp3.Mp3WaveFormat.SampleRate),(wav.WaveFormat.Encoding,wav.WaveFormat.BitsPerSample,wav.WaveFormat.SampleRate));
		Assert.Equal(mp3.TotalTime.TotalSeconds,wav.TotalTime.TotalSeconds,0.05);

		Global.VoiceServer="file:///nowhere/";
		// The first word's WAV is already on disk, so clearing its clip against a missing server
		// checks the reload; the fresh folder after it has nothing cached.
		words[0].WordAudio=null;
		Download(true);
		Assert.NotNull(words[0].WordAudio);
		Words("file:///nowhere/");
		Download(true);
		Assert.True(Sound.IsDownComplete);
	}

	[Fact]
	public void CreatFileWritesTheBytes(){
		// A temporary file, so the test does not depend on persistentDataPath.
		Sound.file=new FileInfo(Path.GetTempFileName());
		Sound.CreatFile(new byte[]{1,2,3});
		Assert.Equal(new byte[]{1,2,3},File.ReadAllBytes(Sound.file.FullName));
	}

	[Fact]
	public void LoadCorrectVoiceFallsBackToTheFirst(){
		// LoadWords sets the voice list to paul then kate; no scene is needed.
		LoadWords();
		Assert.Equal(("kate","paul"),(Sound.LoadCorrectVoice("kate"),Sound.LoadCorrectVoice("zoe")));
	}
}
