using UnityEngine;

/// <summary>
/// Timed auto-disable for pooled effects; the object is deactivated, not destroyed.
/// </summary>
public class DestroyParticle : MonoBehaviour {
    public float duration;

    float _deathTimer;

    // Use this for initialization
    void OnEnable () {
        // Timer restarts on each enable so pooled reuse gets the full duration.
        _deathTimer = duration;
    }
	
	// Update is called once per frame
	void Update () {
        _deathTimer -= Time.deltaTime;
        if(_deathTimer <= 0)
        {
            gameObject.SetActive(false);
        }
	}
}
