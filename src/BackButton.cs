using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The back key goes to the top of a stack of open screens. canPress stays false from a press
/// until the closing screen calls Done, so one press closes one screen.
/// </summary>
public class BackButton : MonoBehaviour {
    public static BackButton Instance;

    public bool canPress = true;

    private Stack<OnBack> handlers = new Stack<OnBack>();

    private void Awake() {
        Instance = this;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Back(true);
        }
    }

    public void SetUp(OnBack handler) {
        handlers.Push(handler);
    }

    /// <param name="press">false when a screen closes itself, so only the lock is taken</param>
    public void Back(bool press) {
        if (!canPress) {
            return;
        }
        canPress = false;
        if (press) {
            handlers.Peek().OnBack();
        }
    }

    public void Done() {
        handlers.Pop();
        canPress = true;
    }
}
