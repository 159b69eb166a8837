/// <summary>
/// Hides the renderer at the first collision Unity reports for this object; nothing here re-enables
/// it.
/// </summary>
[System.Serializable]
public class plane : UnityEngine.MonoBehaviour {
    public plane() {
    }
    public virtual void OnCollisionEnter(UnityEngine.Collision collision) => this.GetComponent<UnityEngine.Renderer>().enabled = false;
    public virtual void Main() {
    }
}
