/*
 * Loading screen that, on start, switches any found music player off radio, then loads either the
 * level whose index is saved in PlayerPrefs or the Menu scene asynchronously. A level load shows
 * that scene's background and a saved screenshot; a menu load shows a random background. The
 * progress bar updates each frame until loading finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadScreen : MonoBehaviour
{
    public GameObject background;
    public GameObject backBackground;
    public Sprite[] backgrounds;
    public Sprite[] toMenuBackgrounds;

    public int sceneIndex;
    public Image levelProgressBar;
    public Texture2D tex;

    public bool loadMenu;

    private MusicPlayer musicPlayer;
    
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; each yield resumes next frame.
    /// </summary>
    IEnumerator Start()
    {
        musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;

        if (musicPlayer != null)
        {
            musicPlayer.SwitchFromRadio();
        }

        if (!loadMenu)
        {
            tex = ES2.Load<Texture2D>("screenshot");
            sceneIndex = PlayerPrefs.GetInt("SELECTEDSCENE");
            // Scene index 3 maps to element 0, so the index must be at least 3 and fit the array.
            backBackground.GetComponent<Image>().sprite = backgrounds[sceneIndex - 3];

            if (tex != null)
            {
                // The sprite rectangle uses the current screen size, so the texture must be at
                // least that large.
                background.GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0, 0), 1.0f);
            }

            AsyncOperation async = Application.LoadLevelAsync(sceneIndex);
            levelProgressBar.fillAmount = async.progress;
            async.allowSceneActivation = true;

            while (!async.isDone)
            {
                // Load progress pauses at 0.9 before activation, so dividing scales it to fill the
                // bar: 0.45 gives 0.5.
                levelProgressBar.fillAmount = async.progress / 0.9f;
                yield return null;
            }
        }
        else
        {
            background.GetComponent<Image>().sprite = toMenuBackgrounds[Random.Range(0, toMenuBackgrounds.Length)];
            AsyncOperation async = Application.LoadLevelAsync("Menu");
            levelProgressBar.fillAmount = async.progress;
            async.allowSceneActivation = true;

            while (!async.isDone)
            {
                levelProgressBar.fillAmount = async.progress / 0.9f;
                yield return null;
            }
        }
    }
}
