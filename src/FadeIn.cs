/*
 * Shows bg at full opacity, then after a 0.2-second delay lowers its alpha by frame time until
 * zero and destroys the Canvas, if set, and this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
	public Color tmpColor;
	public Image bg;

	public float black = 1.0f;
    public GameObject Canvas;
    public bool startFade;

	void Awake ()
	{
		tmpColor.a = black;
		bg.color = tmpColor;
	}

	void Start ()
	{
		Invoke ("StartFade", 0.2f);
	}

    void StartFade()
    {
        startFade = true;
    }

    void Fade()
    {
        if (black > 0)
        {
            // With the default black of 1, the fade lasts about one second.
            black -= Time.deltaTime;
            tmpColor.a = black;
        }
        else
        {
            if (Canvas != null)
            {
                Destroy(Canvas);
            }
            Destroy(this.gameObject);
        }
    }

	void Update ()
	{
        if (startFade)
        {
            Fade();
        }
		//All fade in from black... ^_^
		bg.color = tmpColor;
	}
}
