[System.Serializable]
public class player : UnityEngine.MonoBehaviour {
    public player() {
    }
    public virtual void Update() {
        float vertical = Gunpowder.Input.GetAxis("Vertical");
        float horizontal = Gunpowder.Input.GetAxis("Horizontal");
        UnityEngine.Vector3 position = this.transform.position;
        position.x += vertical;
        this.transform.position = position;
        position = this.transform.position;
        position.z += horizontal;
        this.transform.position = position;
    }
    public virtual void Main() {
    }
}
