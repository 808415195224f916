using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen white flash between levels.
/// </summary>
public class Flash : MonoBehaviour
{
    public static Flash Instance;
    [SerializeField] Image image;

    void Awake()
    {
        Instance = this;
    }

    public void Active()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        // Alpha falls from 1 to 0 over 10 frames, then the image is hidden.
        image.gameObject.SetActive(true);
        Color c = image.color;
        for (float a = 1f; a > 0f; a -= 0.1f)
        {
            c.a = a;
            image.color = c;
            yield return null;
        }
        image.gameObject.SetActive(false);
    }
}
