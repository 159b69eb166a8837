/// <summary>
/// Moves the object every frame, adding the Vertical axis to world x and Horizontal to z, unscaled
/// by frame time.
/// </summary>
[System.Serializable]
public class player : UnityEngine.MonoBehaviour {
    public player() {
    }
    public virtual void Update() {
        UnityEngine.Vector3 position = this.transform.position;
        position.x += Gunpowder.Input.GetAxis("Vertical");
        position.z += Gunpowder.Input.GetAxis("Horizontal");
        this.transform.position = position;
    }
    public virtual void Main() {
    }
}
