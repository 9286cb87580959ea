using UnityEngine;

/// <summary>
/// Bobs the object up and down around its starting height.
/// </summary>
public class NoticeTween : MonoBehaviour {

    [SerializeField] float deltaHeight;
    [SerializeField] float animSpeed;

    float defaultHeight;

	// Use this for initialization
	void Start () {
        // Stored once, so the bob stays centred on the start height even if other code moves y.
        defaultHeight = transform.position.y;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Math
        transform.position = new Vector3(transform.position.x,
            defaultHeight + deltaHeight * Mathf.Sin(Time.fixedTime * animSpeed),
            transform.position.z);
    }
}
