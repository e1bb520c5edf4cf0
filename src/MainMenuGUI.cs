/*
 * Draws the main menu: a logo centred near the top, a textless battle button whose height is a
 * quarter of its width, and a black fade layer drawn last. The first click starts LoadLevel, which
 * raises fadeAlpha from 0 to 1 over gameLoadDelay seconds and then loads "GameMap"; bLoading
 * ignores later clicks.
 */
using UnityEngine;
using System.Collections;

public class MainMenuGUI : MonoBehaviour
{
    public Texture logo;
    public float logoOffset = 0.05f;
    public float logoSize = .8f;
    public float battleButtonSize = .2f;
    public float battleButtonYOffset;
    public GUISkin guiSkin;
    public float gameLoadDelay;
    public Texture blackTex;

    float fadeAlpha;
    bool bLoading;

    void Start()
    {

    }

    void Update()
    {
    }

    void OnGUI()
    {
        GUI.skin = guiSkin;

        //draw logo
        GUI.DrawTexture(new Rect((Screen.width * 0.5f) - (logo.width * 0.5f), logoOffset * Screen.height, logo.width, logo.height), logo);

        //draw button (blank)
        if (GUI.Button(new Rect((Screen.width * 0.5f) - (battleButtonSize * Screen.width * 0.5f), battleButtonYOffset * Screen.height, battleButtonSize * Screen.width, battleButtonSize * 0.25f * Screen.width), string.Empty) && !bLoading)
        {
            // Only the first click starts the fade, which loads the level when it finishes.
            bLoading = true;
            StartCoroutine(LoadLevel());
        }

        GUI.color = new Color(1.0f, 1.0f, 1.0f, fadeAlpha);
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), blackTex, ScaleMode.StretchToFill, true, 0.0f);
    }

    /// <summary>
    /// E.g. with gameLoadDelay 2, fadeAlpha is 0.5 after one second; with 0 or less the loop is
    /// skipped and the level loads at once.
    /// </summary>
    IEnumerator LoadLevel()
    {
        float time = 0.0f;
        while (time < gameLoadDelay)
        {
            time += Time.deltaTime;
            fadeAlpha = Mathf.InverseLerp(0.0f, gameLoadDelay, time);
            yield return 0;
        }
        Application.LoadLevel("GameMap");
        yield return 0;
    }
}
