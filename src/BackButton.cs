using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Device back key. Screens and pop-ups register on a stack; the top one gets OnBack, and
/// canPress stays false until Done releases it.
/// </summary>
public class BackButton : MonoBehaviour
{
    public static BackButton Instance;
    public bool canPress = true;
    private Stack<OnBack> handlers = new Stack<OnBack>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    public void SetUp(OnBack onBack)
    {
        handlers.Push(onBack);
    }

    public void Done()
    {
        if (handlers.Count > 0)
        {
            handlers.Pop();
        }
        canPress = true;
    }

    /// <summary>
    /// callOnBack false only blocks the key, for a caller that closes its screen itself.
    /// </summary>
    public void Back(bool callOnBack = true)
    {
        if (!canPress || handlers.Count == 0)
        {
            return;
        }
        canPress = false;
        if (callOnBack)
        {
            handlers.Peek().OnBack();
        }
    }
}
