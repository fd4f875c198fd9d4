/*
 * Types a mission title and briefing onto pairs of GUIText labels, one character per two fixed
 * steps, with a typewriter sound for each briefing character. The briefing is word-wrapped to 80%
 * of the screen width. setValuesForLevel picks both texts by index from t_src and d_src and
 * restarts the reveal.
 */
using UnityEngine;

public class BriefReader : MonoBehaviour {
	public string[] t_src;
	
	public 	string[] d_src;

	public string titleString = "example title";
	public string contentString = "example content";
	
	public GUIText titleFont, titleFontb;
	public GUIText contentFont, contentFontb;
	
	[HideInInspector]
	private string titleWorking = string.Empty;
	[HideInInspector]
	private string contentWorking = string.Empty;
	
	private int titleCount;
	private int contentCount;
	
	private int frameCount;
	
	private int ignoreEscapeCount = -1;
	
	public static BriefReader self;
	
	bool escWasDown;
	
	public static void reset() {
		self.frameCount = 0;
		self.contentCount = 0;
		self.titleCount = 0;
	}

	public static void setValuesForLevel(int i) {
		reset();
		self.titleString = "Mission: " + self.t_src[i];
		self.contentString = string.Empty + self.d_src[i];
	}

	void FixedUpdate() {
		// The reveal pauses while Persistent's second camera is enabled, but frameCount keeps
		// advancing.
		if(frameCount%2 == 0 && !Persistent.self.secondCamera.enabled) {
			if(titleCount < titleString.Length) {
				titleCount ++;
				titleWorking = string.Empty;
				// Rebuilds the shown prefix from the start each step, so after n steps the labels
				// hold the first n characters.
				for(int i = 0; i < titleCount; i++) {
					titleWorking += titleString[i];
				}
				titleFont.text = titleWorking;
				titleFontb.text = titleWorking;
			}
			if(contentCount < contentString.Length) {
				contentCount ++;
				contentWorking = string.Empty;
				for(int i = 0; i < contentCount; i++) {
					contentWorking += contentString[i];
				}
				FormatString(contentWorking, contentFont, contentFontb);
				SoundHandler.playClip(SoundHandler.self.clip_typewriter);
			}
			
			if(ignoreEscapeCount > -1) {
				ignoreEscapeCount--;
			}
		}
		
		frameCount ++;
	}
	
	void Awake() {
		self = this;
	}

	void Start () {
		self = this;
	}
	
	void Update () {
		Persistent.checkEscapeKeyForExitScreen();
		
	}

		/// <summary>
		/// Adds one word at a time and measures the rendered block; when it grows past 0.8 of
		/// Screen.width, the latest word moves onto a new line and the space before it stays on the
		/// previous line.
		/// </summary>
		private void FormatString(string text, GUIText block, GUIText block2) {

		string[] words = text.Split(new [] {
			' '
		});
		string sentance = string.Empty;
		float padding = Screen.width * 0.8f;
		
		for (int i = 0; i < words.Length; i++) {
			string word = words [i].Trim();

			if ( i == 0 ) {
				sentance = words[0];
				block.text = sentance;
			}           
			
			if ( i > 0) {
				sentance = sentance + " " + word;
				block.text = sentance;
			}
			
			if (block.GetScreenRect().width > padding) {
				sentance = sentance.Substring(0, sentance.Length -word.Length);
				sentance = sentance + "\n" + word;
				block.text = sentance;
				
				
			}
		}

		// The second label receives the finished wrapped text.
		block2.text= block.text;
	}
}
