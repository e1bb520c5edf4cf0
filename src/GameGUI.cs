/*
 * Draws the in-game HUD with Unity's immediate-mode GUI: a health bar over each active unit, both
 * players' respawn-point bars at the top centre, a full-screen overlay, the pre-game countdown,
 * the end-game button and a black fade layer on top. Update reads the game state and unit list
 * from GameController.instance each frame, and OnGUI draws from those fields. The Fade coroutine
 * alone drives fadeAlpha: Start fades in, and the end-game button fades out and then loads the
 * "BeginGame" level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGUI : MonoBehaviour {

    [System.Serializable]
    public class BasicTextures
    {
        public Texture2D whiteTex;
        public Texture2D blackTex;
        public Texture2D halfBlackTex;

        public Texture2D redTex;
        public Texture2D yellowTex;
        public Texture2D greenTex;
    }
    public BasicTextures basicTextures;

    [System.Serializable]
    public class HUDTextures
    {
        public Texture overlay;
        public Texture progressBarBG;
        public Texture progressBarTop;
        public Texture progressBarCentre;
        public Texture healthBarBG;
        public Texture healthBarTop;
        public Texture victoryButton;
        public Texture loseButton;
    }
    public HUDTextures hudTextures;

    [System.Serializable]
    public class ProgressBarProperties
    {
        public float width;
        public float height;
        public float padding;
        public float iconSize;
        public float numberOffset;
        public float fontSize;

    }
    public GUISkin guiSkin;

    [System.Serializable]
    public class GUIFade
    {
        public float inTime = 3.0f;
        public float outTime = 3.0f;
    }
    public GUIFade guiFade;

    /// <summary>
    /// Alpha of the black layer drawn last in OnGUI: 1 is fully black, 0 is clear.
    /// </summary>
    float fadeAlpha;

    public ProgressBarProperties progressBar;

    [System.Serializable]
    public class HealthBarProperties
    {
        public float healthBarWidth;
        public float healthBarHeight;
        public float healthBarYOffset;
    }
    public HealthBarProperties healthBarProperties;

    float sWidth;
    float sHeight;

    List<GameObject> allActiveUnits;

    void Start()
    {
        // The screen size is cached once at start and sizes the health bars.
        sWidth = Screen.width;
        sHeight = Screen.height;
        // Fading in takes fadeAlpha from 1 to 0 over guiFade.inTime seconds.
        StartCoroutine(Fade(true, guiFade.inTime));
    }

    bool bPreGameActive;
    bool bEndGameActive;
    bool bFadingOut;

    void Update()
    {
        // Refetched every frame so OnGUI walks the controller's current list.
        allActiveUnits = GameController.instance.AllActiveUnits;

        if (GameController.instance.gameState == GameController.GameStates.Start)
        {
            bPreGameActive = true;
        }
        else
        {
            bPreGameActive = false;
        }

        if (GameController.instance.gameState == GameController.GameStates.End)
        {
            bEndGameActive = true;
        }
        else
        {
            bEndGameActive = false;
        }
    }

    void OnGUI()
    {
        // The skin also supplies the "label" and "labelRight" styles that HUDShowProgressBar looks
        // up by name.
        GUI.skin = guiSkin;

        foreach (GameObject go in allActiveUnits)
        {
            Unit u = go.GetComponent("Unit") as Unit;

            // WorldToScreenPoint counts y up from the bottom, and HUDShowHealth flips it for GUI
            // space.
            Vector2 pos = Camera.main.WorldToScreenPoint(go.transform.position);
            HUDShowHealth(pos, go, u);
        }

        HUDShowProgressBar(true);
        HUDShowProgressBar(false);
        // Draw order sets stacking, so the overlay covers the health and respawn bars drawn before
        // it.
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), hudTextures.overlay);

        if (bPreGameActive)
        {
            string s = GameController.instance.preGameCountdown.ToString("F0");
            // This writes to the skin's shared label style, so the size stays set on that style
            // after this call.
            GUI.skin.label.fontSize = 100;
            GUI.Label(new Rect((Screen.width * 0.5f) - 50.0f, (Screen.height * 0.5f) - 50.0f, 100, 100), s);
        }

        if (bEndGameActive)
        {
            DrawEndGameButton(GameController.instance.bPlayer1isWinner);
        }

        GUI.color = new Color(1.0f, 1.0f, 1.0f, fadeAlpha); //this and one other line below implement a fade in/out
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), basicTextures.blackTex, ScaleMode.StretchToFill, true, 0.0f);
    }

    void DrawEndGameButton(bool winner)
    {
        // The argument is bPlayer1isWinner, so the victory texture shows when player 1 won; the
        // button is centred at the texture's own pixel size.
        Texture t = winner ? hudTextures.victoryButton : hudTextures.loseButton;
        Rect r = new Rect((Screen.width * 0.5f) - (t.width * 0.5f), (Screen.height * 0.5f) - (t.height * 0.5f), t.width, t.height);
        // GUI.Button is evaluated first, so the button is still drawn and clickable during the
        // fade.
        if (GUI.Button(r, t) && !bFadingOut)
        {
            // Only the first click starts the fade out, which loads the menu when it finishes.
            bFadingOut = true;
            StartCoroutine(Fade(false, guiFade.outTime));
        }
    }

    void DrawIcon()
    {
        // The icon is a square whose side is iconSize times the screen width, centred horizontally
        // on the top edge.
        Rect iconPos = new Rect((Screen.width / 2) - (Screen.width * progressBar.iconSize * 0.5f), 
            0.0f, (progressBar.iconSize * Screen.width), (progressBar.iconSize * Screen.width));

        GUI.DrawTexture(iconPos, hudTextures.progressBarCentre);
    }

    void HUDShowProgressBar(bool isPlayer1)
    {
        int maxRespawn = Globals.MAX_RESPAWN_POINTS;
        int currentRespawnPoints = isPlayer1 ? GameController.instance.Player1RespawnPoints : GameController.instance.Player2RespawnPoints;

        // The float cast avoids integer division; e.g. 30 points of a maximum 100 gives 0.3 rather
        // than 0.
        float fillAmount = (float)currentRespawnPoints / maxRespawn;

        float xPos = 0.0f;
        
        if (isPlayer1)
        {
            // Player 1's bar ends padding short of the centre and player 2's starts padding past
            // it. E.g. width 1000, padding 0.02, bar width 0.3: player 1 spans 180–480 and player
            // 2 spans 520–820.
            xPos = (Screen.width / 2) - (progressBar.padding * Screen.width) - (progressBar.width * Screen.width);
        }
        else
        {
            xPos = (Screen.width / 2) + (progressBar.padding * Screen.width);
        }
        Rect pos = new Rect(xPos, 0.0f, (progressBar.width * Screen.width), (progressBar.height * Screen.height));

        if (isPlayer1)
        {
            // Player 1's bar is anchored to the right, toward the centre. With fillAmount 0.3 its
            // fill starts 70% of the bar width in.
            xPos += Screen.width * progressBar.width * (1 - fillAmount);
        }

        Rect fillPos = new Rect(xPos, 0.0f, (progressBar.width * Screen.width) * fillAmount, (progressBar.height * Screen.height));

        // Texture coordinates run 0 to 1; the fill shows the part of the bar texture it covers.
        GUI.DrawTextureWithTexCoords(pos, hudTextures.progressBarBG, new Rect(0.0f, 0.0f, 1.0f, 1.0f));
        // With fillAmount 0.3, player 1 samples u 0.7–1.0 and player 2 u 0–0.3, so each fill shows
        // the texture part nearest the centre.
        GUI.DrawTextureWithTexCoords(fillPos, hudTextures.progressBarTop, new Rect(isPlayer1 ? 1 - fillAmount : 0.0f, 0.0f, fillAmount, 1.0f));
        string s = isPlayer1 ? GameController.instance.Player1RespawnPoints.ToString() : GameController.instance.Player2RespawnPoints.ToString();
        
        Rect r = fillPos; //left
        // Converting a string to GUIStyle looks the style up in the current GUI.skin by name.
        GUIStyle gs = "label";

        if (!isPlayer1) //right
        {
            // Player 2's right-aligned number uses a box of the fill's size, starting numberOffset
            // of the screen width before the fill's right end.
            r = new Rect(fillPos.xMax - (Screen.width * progressBar.numberOffset), fillPos.y, fillPos.width, fillPos.height);
            gs = "labelRight";
        }

        // Text size follows screen height; e.g. fontSize 0.05 on an 800-pixel screen gives 40.
        gs.fontSize = (int)(Screen.height * progressBar.fontSize);
        GUI.Label(r, s, gs);
    }

    void HUDShowHealth(Vector2 pos, GameObject otherGO, Unit uScript)
    {
        // GetHealth(true) is used as the maximum and GetHealth(false) as current health; a unit at
        // zero or below gets no bar.
        float max = uScript.GetHealth(true);
        float current = uScript.GetHealth(false);

        if (current > 0.0f)
        {
            // E.g. 20 of 100 health gives 0.2, which is red; 50 gives yellow; 75 or more gives
            // green.
            float percent = current / max;

            Texture2D t = basicTextures.greenTex;

            if (percent < 0.25f) //red
            {
                t = basicTextures.redTex;
            }
            else if (percent < 0.75f) //yellow
            {
                t = basicTextures.yellowTex;
            }
            else //green
            {
                t = basicTextures.greenTex;
            }

            // The fill shrinks toward the bar's centre: with width 0.1, percent 0.5 and sWidth
            // 1000, it is 50 px from pos.x−25, inside a 100 px background from pos.x−50. y is
            // flipped with the live Screen.height.
            Rect r = new Rect(pos.x - (healthBarProperties.healthBarWidth * percent * 0.5f * sWidth),
                (Screen.height) - (pos.y) + (healthBarProperties.healthBarYOffset * sHeight),
                healthBarProperties.healthBarWidth * percent * sWidth,
                healthBarProperties.healthBarHeight * sHeight);

            Rect background = new Rect(pos.x - (healthBarProperties.healthBarWidth * 0.5f * sWidth),
                (Screen.height) - (pos.y) + (healthBarProperties.healthBarYOffset * sHeight),
                healthBarProperties.healthBarWidth * sWidth,
                healthBarProperties.healthBarHeight * sHeight);

            // The background is drawn first so the coloured fill lands on top of it.
            GUI.DrawTexture(background, basicTextures.halfBlackTex);
            GUI.DrawTexture(r, t);
        }
    }

    /// <summary>
    /// Each frame adds deltaTime and maps it through InverseLerp, which clamps to 0–1: fading in
    /// runs 1→0, fading out 0→1; e.g. 1.5 s into a 3 s fade gives 0.5 either way. A fadeTime of 0
    /// or less skips the loop and leaves fadeAlpha unchanged.
    /// </summary>
    IEnumerator Fade(bool bIn, float fadeTime)
    {
        float time = 0.0f;
        while (time < fadeTime)
        {
            time += Time.deltaTime;

            if (!bIn)
            {
                fadeAlpha = Mathf.InverseLerp(0.0f, fadeTime, time);
            }
            else
            {
                fadeAlpha = Mathf.InverseLerp(fadeTime, 0.0f, time);
            }

            // Yielding suspends the coroutine until the next frame.
            yield return 0;
        }

        if (!bIn)
        {
            Application.LoadLevel("BeginGame");
        }
        yield return 0;
    }
}
