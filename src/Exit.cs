using UnityEngine;

/// <summary>
/// The exit prompt the menu's back key opens once the player has rated.
/// </summary>
public class Exit : MonoBehaviour, OnBack {
    public void Deactive() {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active() {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose);
    }

    public void Close() {
        Back();
        BackButton.Instance.Back(false);
    }

    public void OnBack() {
        Back();
    }

    public void Quit() {
        Application.Quit();
    }
}
