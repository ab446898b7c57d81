/// <summary>
/// A pop-up or screen that the back key closes. BackButton keeps them in a stack.
/// </summary>
public interface OnBack {
    void OnBack();
}
