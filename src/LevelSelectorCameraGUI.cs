/*
 * Draws the level selector's title and a return button over the scene. It sends the player back to
 * the main menu scene when that button is clicked or tapped, or when Escape is pressed while the
 * attached modal window is hidden. Start computes both screen rectangles once from the screen
 * size, Update hit-tests input against the return rectangle, and OnGUI only draws. Every route to
 * the menu passes through loadMainMenu, whose flag keeps the scene load from being requested more
 * than once.
 */
using System;
using UnityEngine;
public class LevelSelectorCameraGUI : MonoBehaviour
{

    public Texture GameTitleTexture;
    public Texture ReturnButtonTexture;

    public int ReturnButtonPaddingRight = 15;
    public int ReturnButtonPaddingBottom = 15;

    private int t_TitleTexturePosX;
    private int t_TitleTexturePosY;

    private int t_TitleTextureHeight = 150;
    private int t_TitleTextureWidth = 436;

    private int t_ReturnButtonPosX;
    private int t_ReturnButtonPosY;

    private int t_ReturnBtnTextureHeight = 75;
    private int t_ReturnBtnTextureWidth = 75;

    private Rect titleContainerRect = new Rect(0, 0.0f, 0, 0);
    private Rect ReturnButtonContainerRect = new Rect(0, 0, 0, 0);
    private Vector2 mousePos;

    private bool loadLevelClicked;
    private ModalWindow currentModalWindow;

    void Start()
    {
        // Centres the title horizontally; its Y stays 0, so it sits at the top edge. On a
        // 1920-wide screen X is 960 - 218 = 742.
        t_TitleTexturePosX = Screen.width / 2 - t_TitleTextureWidth / 2;
        titleContainerRect = new Rect(t_TitleTexturePosX, t_TitleTexturePosY, t_TitleTextureWidth, t_TitleTextureHeight);

        // Places the button in the bottom-right corner, inset by the paddings: on 1920x1080 the
        // 75px button lands at (1830, 990).
        t_ReturnButtonPosX = Screen.width - t_ReturnBtnTextureWidth - ReturnButtonPaddingRight;
        t_ReturnButtonPosY = Screen.height - t_ReturnBtnTextureHeight - ReturnButtonPaddingBottom;
        ReturnButtonContainerRect = new Rect(t_ReturnButtonPosX, t_ReturnButtonPosY, t_ReturnBtnTextureWidth, t_ReturnBtnTextureHeight);

        // Null when no ModalWindow is on this object, in which case Escape does nothing here.
        currentModalWindow = GetComponent(typeof(ModalWindow)) as ModalWindow;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentModalWindow != null)
            {
                if (!currentModalWindow.IsWindowDisplayed)
                {
                    loadMainMenu();
                }
            }
       }

        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {

                if (touch.phase == TouchPhase.Ended)
                {
                    // Touch and mouse positions have their origin at the bottom left while GUI
                    // rectangles start at the top left, so Y is flipped before the test.
                    if (ReturnButtonContainerRect.Contains(new Vector2(touch.position.x,
                        Screen.height - touch.position.y)))
                    {
                        loadMainMenu();
                    }
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (ReturnButtonContainerRect.Contains(mousePos))
            {
                loadMainMenu();
            }
        }
    }

    void OnGUI()
    {
        GUI.DrawTexture(titleContainerRect, GameTitleTexture);
       
        // Lowers the alpha for the return button; the title above was drawn before this colour
        // change.
        GUI.color = new Color(1, 1, 1, 0.9f);
        GUI.DrawTexture(ReturnButtonContainerRect, ReturnButtonTexture);
    }

    void loadMainMenu()
    {
        // Lets only the first request through, for example when a touch and a mouse click both
        // land on the button.
        if (!loadLevelClicked)
        {
            loadLevelClicked = true;
            Application.LoadLevel("menu_main");
        }
    }
}
