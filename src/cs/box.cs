/// <summary>
/// Hides the renderer on a frame where Gunpowder.Input reports key h; nothing here re-enables it.
/// </summary>
[System.Serializable]
public class box : UnityEngine.MonoBehaviour {
    public box() {
    }
    public virtual void Update() {
        if (Gunpowder.Input.GetKey("h")) this.GetComponent<UnityEngine.Renderer>().enabled = false;
    }
    public virtual void Main() {
    }
}
