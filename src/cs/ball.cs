/// <summary>
/// Colors the material green while the pointer is over the object and yellow after it leaves, and
/// hides the renderer once Gunpowder.Input reports Fire1.
/// </summary>
[System.Serializable]
public class ball : UnityEngine.MonoBehaviour {
    public ball() {
    }
    public virtual void Update() {
        if (Gunpowder.Input.GetButton("Fire1")) this.GetComponent<UnityEngine.Renderer>().enabled = false;
    }
    public virtual void OnMouseEnter() => this.GetComponent<UnityEngine.Renderer>().material.color = UnityEngine.Color.green;
    public virtual void OnMouseExit() => this.GetComponent<UnityEngine.Renderer>().material.color = UnityEngine.Color.yellow;
    public virtual void Main() {
    }
}
