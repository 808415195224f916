using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Device back key. Screens and pop-ups register on a stack; the top one gets OnBack, and
/// canPress stays false until Done releases it and removes the entry that Back was called for.
/// </summary>
public class BackButton : MonoBehaviour
{
    public static BackButton Instance;
    public bool canPress = true;
    private List<OnBack> handlers = new List<OnBack>();
    private OnBack closing;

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
        handlers.Add(onBack);
    }

    public void Done()
    {
        // A pop-up opened while another screen was closing stays; the top goes if the entry is gone.
        if (!handlers.Remove(closing) && handlers.Count > 0)
        {
            handlers.RemoveAt(handlers.Count - 1);
        }
        canPress = true;
    }

    /// <summary>
    /// callOnBack false only blocks the key, for a caller that closes its screen itself. The top
    /// entry is remembered for Done, also while blocked.
    /// </summary>
    public void Back(bool callOnBack = true)
    {
        if (handlers.Count == 0)
        {
            return;
        }
        closing = handlers[handlers.Count - 1];
        if (!canPress)
        {
            return;
        }
        canPress = false;
        if (callOnBack)
        {
            closing.OnBack();
        }
    }
}
