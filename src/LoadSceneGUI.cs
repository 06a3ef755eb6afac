/*
 * Paints a loading screen: a full-screen still image, a title at the top right, a loading banner
 * at the bottom right, and a square image centred over a spinning copy of another image. Start
 * works out a scale factor against a 1280x800 design and the size of the centred square. It also
 * picks a background at random from Resources and starts a coroutine that keeps raising the spin
 * angle. OnGUI reads those values on every pass and draws from back to front.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadSceneGUI : MonoBehaviour {

    //Textures
    public Texture LoadingTexture;
    public Texture JackTexture;
    public Texture JackLoadingTexture;
    public Texture JackTitleTexture;
    Texture BackgroundTexture;

    //Constants
    private float LoadingTextureOW = 480;
    private float LoadingTextureOH = 80;

    private float JackTitleTextureOW = 625;
    private float JackTitleTextureOH = 215;
    //resize factors

    private float LoadingTextureNW;
    private float LoadingTextureNH;

    private float JackTitleTextureNW;
    private float JackTitleTextureNH;
    
  

    public float OriginalDesignedWidth = 1280;
    public float OrigianlDesignedHeight = 800;

    float targetAspect;

    private float JackTextureOW = 900;
    private float JackTextureOH = 900;

    private Rect JackRect;
    private Rect JackLoadingRect;

    private int NumberOfAvailableBackgrounds = 6;

    //Animation varibles
    private float currentAngle = 1f;

    void Start () 
    {
        // The larger of the two ratios is used: on 1920x1080 the ratios are 1.5 and 1.35, giving
        // 1.5.
        float wRatio = Screen.width / OriginalDesignedWidth;
        float hRatio = Screen.height / OrigianlDesignedHeight;

        if (wRatio > hRatio)
        {
            targetAspect = wRatio;
        }
        else
        {
            targetAspect = hRatio;
        }

        // The square's side is 60% of the smaller screen dimension: on 1920x1080 that is min(1152,
        // 648) = 648, placed at (636, 216).
        float widthGap = ((Screen.width * 40f) / 100f);
        float heightGap = ((Screen.height * 40f) / 100f);

        float proposedWidth = Screen.width - widthGap;
        float proposedHeight = Screen.height - heightGap;

        float radius = 0;
        if (proposedWidth >= proposedHeight)
        {
            radius = proposedHeight;
        }
        else if(proposedHeight > proposedWidth)
        {
            radius = proposedWidth;
        }

        JackRect = new Rect((Screen.width - radius) / 2, (Screen.height - radius) / 2, radius, radius);
        JackLoadingRect = new Rect((Screen.width - radius) / 2, (Screen.height - radius) / 2, radius, radius);
        // WaitForSeconds runs on scaled time, so the angle coroutine would stall if the time scale
        // had been left at 0.
        Time.timeScale = 1;
        StartCoroutine(ChangeCurrentAngle());

        String ChosenTexture = String.Empty;

        if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.XMAS) {
            // The int overload of Random.Range excludes its upper bound, so this always picks
            // image 1, and the line below picks 1 to 5.
            ChosenTexture = "StillImages/Arena_Still_Image_Snow_0" + UnityEngine.Random.Range(1, 2).ToString();
        }else{
            ChosenTexture = "StillImages/Arena_Still_Image_0" + UnityEngine.Random.Range(1, NumberOfAvailableBackgrounds).ToString();
        }

        // Stays null if no resource has that name; OnGUI then skips the background.
        BackgroundTexture = (Texture)Resources.Load(ChosenTexture);
       

        LoadingTextureNW = LoadingTextureOW * targetAspect;
        LoadingTextureNH = LoadingTextureOH * targetAspect;

        JackTitleTextureNW = JackTitleTextureOW * targetAspect;
        JackTitleTextureNH = JackTitleTextureOH * targetAspect;

    }

    /// <summary>
    /// Raises the angle by one degree per wait; a wait cannot end more than once per frame, so the
    /// spin speed also depends on the frame rate.
    /// </summary>
    IEnumerator ChangeCurrentAngle()
    {
        while (true)
        {
            currentAngle += 1;
            yield return new WaitForSeconds(0.01f);
        }
    }


    void OnGUI()
    {
      
        if (BackgroundTexture != null)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), BackgroundTexture);
        }
        if (JackTitleTexture != null)
		{
			// The title is shifted right by 60 design pixels, so that much of it runs past the
			// right edge.
			GUI.DrawTexture(new Rect(Screen.width - JackTitleTextureNW + (60f * targetAspect) , 0, JackTitleTextureNW, JackTitleTextureNH), JackTitleTexture);
		}

        //Rotate the transform
        GUI.DrawTexture(new Rect(Screen.width - LoadingTextureNW, Screen.height - LoadingTextureNH, LoadingTextureNW, LoadingTextureNH), LoadingTexture);
        // The rotation changes the whole GUI matrix, so the matrix is saved and restored to
        // confine the rotation to the spinning image.
        Matrix4x4 matrixBackup = GUI.matrix;
        GUIUtility.RotateAroundPivot(currentAngle, new Vector2(JackLoadingRect.x + (JackLoadingRect.width / 2), JackLoadingRect.y + (JackLoadingRect.height / 2)));
        GUI.DrawTexture(JackLoadingRect, JackLoadingTexture);
        GUI.matrix = matrixBackup;


       // Drawn after the matrix is restored, so this square stays upright on top of the spinning
       // one; both use the same rectangle.
       GUI.DrawTexture(JackRect, JackTexture);

       
       
    }
}
