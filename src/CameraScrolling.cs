/*
 * Registers the first instance as a static singleton and holds the state for horizontal drag
 * scrolling. LeftMouseDrag turns pointer movement in screen space into an opposite world-space x
 * offset from the camera's press-time position.
 */
using UnityEngine;

public class CameraScrolling : MonoBehaviour {

    public static CameraScrolling instance;
    public Camera mainCamera;
    public float speed = 20;

    private Vector3 hit_position = Vector3.zero;
    private Vector3 current_position = Vector3.zero;
    private Vector3 camera_position = Vector3.zero;

    float minX, maxX;
    float z;
    bool flag;

    Vector3 target_position;

    // Use this for initialization
    void Start () {
        if(instance == null)
        {
            instance = this;
        }
    }
	
	// Update is called once per frame
	void Update () {
    }

    private void LeftMouseDrag()
    {
        Vector3 p = mainCamera.ScreenToWorldPoint(current_position) - mainCamera.ScreenToWorldPoint(hit_position);
        p = new Vector3(p.x, 0, 0);
        p *= -1;
        target_position = camera_position + p;

        // y is pinned to 0 and z is taken from the camera, so only x can change.
        target_position = new Vector3(target_position.x, 0, mainCamera.transform.position.z);
    }

    private void ClampPos()
    {
    }
}
