/*
 * Launches a decorative planet from just outside one screen edge on a straight, linear path to the
 * mirrored point, spinning it as it goes, and hands it back to PlanetManager when the move
 * finishes. InitPlanet is the only entry point and may be called again on an object that has
 * already been used.
 */
using UnityEngine;

using DG.Tweening;

public class PlanetScript : MonoBehaviour {
    private SpriteRenderer _sprRenderer;
    /// <summary>
    /// Caches the SpriteRenderer on first read so later reads skip GetComponent.
    /// </summary>
    public SpriteRenderer spriteRenderer {
        get {
            if (_sprRenderer == null) {
                _sprRenderer = GetComponent<SpriteRenderer>();
            }

            return _sprRenderer;
        }
    }

    // ***** PUBLIC ******
    public void InitPlanet() {
        // Completes tweens left from a previous use before new ones start, so a reused planet does
        // not run two moves or spins at once.
        transform.DOComplete(true);
        transform.localEulerAngles = Vector3.zero;
        gameObject.SetActive(true);

        // Randomize Position
        float sign = Random.value;
        Vector2 randomPosition = Vector2.zero;
        // Picks an edge in viewport space: an x of 2 or -1 puts the point one viewport width past
        // the right or left edge with y anywhere along it; otherwise y does the same for top or
        // bottom.
        if (Random.value > 0.5f) {
            randomPosition.x = Random.value > 0.5f ? 2f : -1f;
            randomPosition.y = Random.Range(0f, 1f);
        } else {
            randomPosition.y = Random.value > 0.5f ? 2f : -1f;
            randomPosition.x = Random.Range(0f, 1f);
        }

        Vector3 pos = CameraManager.instance.GetWorldPosFromViewport(randomPosition.x, randomPosition.y);
        // Integer Random.Range excludes its upper bound, so depth is a whole number from 6 to 14.
        pos.z = Random.Range(6, 15);
        transform.localPosition = pos;

        float moveDuration = 10f;
        
        spriteRenderer.sprite = PlanetManager.instance.GetRandomAsteroidSprite();

        moveDuration = Random.Range(10f, 15f);
        float rotateAngle = Random.Range(5f, 10f);
        // Incremental loops add rotateAngle again on each loop, so the spin keeps going; e.g.
        // moveDuration 12.5 and rotateAngle 8 turns 8 more degrees every 2.5 seconds.
        transform.DORotate(Vector3.forward * rotateAngle, moveDuration / 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(int.MaxValue, LoopType.Incremental);

        Vector3 toPos = pos;
        // Negating x and y mirrors the start through the origin, e.g. (7, 3) goes to (-7, -3),
        // which carries the planet across to the opposite side.
        toPos.x = -pos.x;
        toPos.y = -pos.y;
        transform.DOLocalMove(toPos, moveDuration).SetEase(Ease.Linear).OnComplete(() => PlanetManager.instance.RemovePlanet(this));
    }
}
