using UnityEngine;
using System.Collections;

public class OBBDownloader : MonoBehaviour
{
	private string expPath;
	private string logtxt;
	private bool downloadStarted;
	
	public GUISkin mySkin;
	public Texture TitleTexture;
	private int headerTextNW, headerTextNH, headerPosX;	
	private int menuBackgroundOW=1280, menuBackgroundOH=800;		
	private int headerTextOW = 750, headerTextOH = 258;		
	public Texture DownLoadButtonTexture;
	private float DownLoadButtonOW = 400, DownLoadButtonOH = 200, DownLoadButtonNW, DownLoadButtonNH;
	private Rect DownloadButtonRect;
	private float targetAspect;
	private Rect labelDownloadInfoRect;
	private Rect labelDownloadWaitingRect;
	private bool _downloadButtonClicked;
	private bool _downloadBegin;	
	public string DownloadRequiredString=string.Empty;
	public string DownloadWaitingString=string.Empty;
	private int touchFingerID =-1;
	private Vector2 mousePos;
	private bool expansionAlreadyChecked;
	private string nextScene = "menu_main";
	private bool isWWWDownloadStarted;
	private bool blockUI;
	private bool isDebug;
	
	void Awake()
	{
		InitGuiDimensions();
		
		// There is no return after this call, so the rest of Awake still runs off Android.
		if (!GooglePlayDownloader.RunningOnAndroid())
		{			
			Application.LoadLevel(nextScene);
		}
		
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		
		// With blockUI set, Update and OnGUI return at once and the screen stays empty until
		// LoadSimple fails.
		if (mainPath != null && !isDebug)
		{						
			blockUI = true;
			StartCoroutine(LoadSimple(mainPath));			
		}
	}
	
	void Update ()
	{	
		if(blockUI) return;
		
		// Once the button is pressed, Update reads no more input, Escape included.
		if (_downloadButtonClicked)
			return;
		
		if (Input.GetMouseButtonDown (0))
        {
			mousePos = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
        	if(DownloadButtonRect.Contains(mousePos))
				_downloadButtonClicked = true;
        }
		
		if (Input.touchCount > 0)
        {
            foreach(Touch touch in Input.touches)
            {
	            if (touch.phase == TouchPhase.Began)
	            {
	               // A tap counts only if it ends with the finger that last began; see the flip of
	               // y for GUI coordinates below.
	               touchFingerID = touch.fingerId;
	            }
				else if (touch.phase == TouchPhase.Ended)
	            {
					if(touchFingerID == touch.fingerId )
					{
						mousePos = new Vector2(touch.position.x, Screen.height - touch.position.y);
						if(DownloadButtonRect.Contains(mousePos))
						{
							_downloadButtonClicked = true;
							return;
						}
						else
							touchFingerID = -1;
					}
	            }
			}
		}	
		
		if (Input.GetKeyDown (KeyCode.Escape))
			Application.Quit();
	}
	
	void OnGUI()
	{
		if(blockUI) return;		
		
		GUI.skin = mySkin;	
		GUI.DrawTexture(new Rect(headerPosX, 5,headerTextNW,headerTextNH),TitleTexture);
		GUI.DrawTexture(DownloadButtonRect, DownLoadButtonTexture);	
		GUI.Label(labelDownloadInfoRect,DownloadRequiredString);
		if(_downloadBegin)GUI.Label(labelDownloadWaitingRect,DownloadWaitingString);
			
		if (!GooglePlayDownloader.RunningOnAndroid())
		{			
			return;
		}
	
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

		// This first check runs on the first OnGUI pass past blockUI. When Awake set blockUI, that
		// pass comes only after LoadSimple failed, so the load is retried through
		// CoroutineLoadLevel.
		if (!expansionAlreadyChecked)
		{
			expansionAlreadyChecked = true;
			if (mainPath != null)
			{
				StartCoroutine(CoroutineLoadLevel());
			}
		}

		// _downloadBegin lets FetchOBB run once, although OnGUI runs several times per frame; it
		// also shows the waiting label.
		if (_downloadButtonClicked && !_downloadBegin && mainPath == null )
		{
			_downloadBegin = true;
			Debug.LogWarning("OnGUI: Main exp. NOT found, calling fetch OBB and load level");
			GooglePlayDownloader.FetchOBB();
			StartCoroutine(CoroutineLoadLevel());
		}

		if(Input.GetKeyDown( KeyCode.Escape ))
			Application.Quit();
	}
	
	protected IEnumerator LoadSimple(string mainPath)
	{		
		string uri = "file://" + mainPath;
		Debug.LogWarning("downloading " + uri);
				
		WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
		yield return www;		
		
		// On error the download screen is shown again instead of the next scene.
		if (www.error != null)
		{
			Debug.LogError("wwww error " + www.error);
			blockUI = false;
		}
		else Application.LoadLevel(nextScene);				
	}
		
	/// <summary>
	/// Polls every 0.5 s with no timeout until the main OBB exists. Two instances can be running;
	/// downloadStarted, which is separate from the button flag _downloadButtonClicked, lets only
	/// the first one load.
	/// </summary>
	protected IEnumerator CoroutineLoadLevel()
	{		
		string mainPath;
		do
		{
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			Debug.LogWarning("waiting mainPath " + mainPath);
		}
		while(mainPath == null );
		
		// downloadStarted stays true after a failed load, so a second running instance does not
		// try again.
		if (!downloadStarted)
		{
			downloadStarted = true;
			string uri = "file://" + mainPath;
			Debug.LogWarning("downloading " + uri);
			
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			yield return www;
			
			if (www.error != null)
			{
				Debug.LogError("wwww error " + www.error);
			}else Application.LoadLevel(nextScene);
		}
	}
	
	private void InitGuiDimensions()
	{		
		// This uses the same cover scaling as ModalWindow; e.g. 800x480 gives 0.625 against 0.6,
		// so the header is floored to 468x161.
		if(((float)Screen.width/(float)menuBackgroundOW)>((float)Screen.height/(float)menuBackgroundOH))
			targetAspect = ((float)Screen.width/(float)menuBackgroundOW);
		else 
			targetAspect = ((float)Screen.height/(float)menuBackgroundOH);
		
		headerTextNW = Mathf.FloorToInt(headerTextOW*targetAspect);
		headerTextNH = Mathf.FloorToInt(headerTextOH*targetAspect);	
		headerPosX = Screen.width/2 - headerTextNW/2;
		
		DownLoadButtonNW = DownLoadButtonOW*targetAspect;
		DownLoadButtonNH = DownLoadButtonOH*targetAspect;
		
		// The button sits 80 scaled units below the header. Both labels span the middle two thirds
		// of the width, one just under the header and the other 20 scaled units below the button.
		DownloadButtonRect = new Rect(Screen.width/2 - DownLoadButtonNW/2, headerTextNH + 80.0f * targetAspect, DownLoadButtonNW, DownLoadButtonNH);
		labelDownloadInfoRect = new Rect(Screen.width/2 - (Screen.width*2/3)/2, headerTextNH, Screen.width*2/3, 50);
		labelDownloadWaitingRect = new Rect(Screen.width/2 - (Screen.width*2/3)/2, DownloadButtonRect.y + DownloadButtonRect.height + 20.0f*targetAspect , Screen.width*2/3, 50);
	}

}
