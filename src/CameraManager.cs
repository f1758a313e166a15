/*
 * Holds the scene's main camera and turns viewport positions into world points, used to place
 * things at the screen edges or at random spots. It also plays a short shake effect. InitManager
 * must run first, because it sets the static instance and fixes the orthographic size that these
 * conversions depend on.
 */
using DG.Tweening;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;

    public Camera mainCam;

    public void InitManager()
    {
        instance = this;
        mainCam.orthographicSize = 6.83f;
    }

    public void ShakeCamera()
    {
        // Finishing any running shake first snaps the camera to that tween's end state, so a new
        // shake does not start from an offset position.
        mainCam.DOComplete();
        mainCam.DOShakePosition(0.15f, 0.2f, 20, 90, true).SetEase(Ease.Linear);
    }

    public Vector3 GetLeftPos()
    {
        Vector3 left = mainCam.ViewportToWorldPoint(new Vector2(0, 0.5f));
        left.z = 0;
        return left;
    }

    public Vector3 GetRightPos()
    {
        Vector3 right = mainCam.ViewportToWorldPoint(new Vector2(1, 0.5f));
        right.z = 0;
        return right;
    }

    public Vector3 GetCielingPos()
    {
        Vector3 ciel = mainCam.ViewportToWorldPoint(new Vector2(0.5f, 1));
        ciel.z = 0;
        return ciel;
    }

    public Vector3 GetFloorPos()
    {
        Vector3 floor = mainCam.ViewportToWorldPoint(new Vector2(0.5f, 0));
        floor.z = 0;
        return floor;
    }

    public Vector3 GetRandomPosInScreen()
    {
        // The 0.1 to 0.9 range keeps the point at least a tenth of the screen away from each edge.
        return mainCam.ViewportToWorldPoint(new Vector3(Random.Range(0.1f, 0.9f), Random.Range(0.1f, 0.9f), 0));
    }
    
    public Vector3 GetWorldPosFromViewport(float xIndex, float yIndex)
    {
        return mainCam.ViewportToWorldPoint(new Vector3(xIndex, yIndex, 0));
    }
}
