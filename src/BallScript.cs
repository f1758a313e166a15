/*
 * Drives the player ball: each tap sets a fixed upward speed and a fixed sideways speed, and wall
 * bounces keep that sideways speed while flipping its direction. In one-tap mode the side comes
 * from the last wall bounce; in the other mode it comes from the half of the screen tapped. Until
 * the tutorial is done, taps go to HandleTutorialInputs instead. Pause and resume store and
 * restore the rigidbody's motion, and gravity is zero whenever the ball is idle, paused or dead. A
 * physics-step overlap check asks TimeManager for slow motion whenever an active enemy is close.
 */
using UnityEngine;
using DG.Tweening;

public class BallScript : MonoBehaviour
{
    public Rigidbody2D ballRigidBody;
    [Header("Setting")]
    public LayerMask enemyLayer;
    public float horizontalForce = 4;
    public float upwardForce;
    public float circleRadius = 1;
    public float ingameScale;
    public float previewScale;
    public float gravityScale = 1.2f;

    bool _goingRight = true;
    /// <summary>
    /// Set by UpdatePlayerControl; true bounces in the current facing direction, false picks the
    /// direction from the tapped screen side.
    /// </summary>
    bool _oneTap = true;

    /// <summary>
    /// Written only by PausePlayer and read back by ResumePlayer.
    /// </summary>
    Vector2 _storedVelocity = Vector2.zero;
    float _storedAngularVelocity;
    /// <summary>
    /// Replaced by SetPodParticle whenever the character changes; the screen-side and tutorial taps
    /// emit two particles from it.
    /// </summary>
    ParticleSystem _podParticle;

    private void Update()
    {
        if(LevelManager.instance.gameState != GameState.PLAYING)
        {
            return;
        }
        if (_oneTap)
        {
            // One tap mode
            if (Input.GetMouseButtonDown(0))
            {
                SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_BOUNCE);
                Vector3 temp = ballRigidBody.velocity;
                temp.y = upwardForce;
                // _goingRight changes only on wall hits and is reset to true by spawn, init and
                // reset.
                temp.x = _goingRight ? horizontalForce : - horizontalForce;
                ballRigidBody.velocity = temp;
            }
        }
        else
        {
            // One touch ball mode
            if (Input.GetMouseButtonDown(0))
            {
                // Viewport x runs from 0 at the left edge to 1 at the right, so .5 splits the
                // screen in half.
                Vector2 tpos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                if (!TutorialManager.instance.completedAllTutorial)
                {
                    HandleTutorialInputs(tpos);
                    // Returning here skips the normal bounce, so a tutorial tap either does its
                    // own bounce or nothing.
                    return;
                }
                SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_BOUNCE);
                _podParticle.Emit(2);
                Vector3 temp = ballRigidBody.velocity;
                temp.y = upwardForce;
                GameplayStatisticManager.instance.AddTapCount(1);
                // A tap exactly at the centre (x = .5) sends the ball left.
                if (tpos.x > .5f)
                {
                    temp.x = horizontalForce;
                }
                else
                {
                    temp.x = -horizontalForce;
                }
                ballRigidBody.velocity = temp;
            }
        }
    }
    private void FixedUpdate()
    {
        if (LevelManager.instance.gameState != GameState.PLAYING)
        {
            return;
        }
        // Always doing a check, so is fine
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, circleRadius, enemyLayer);
        for (int i = 0; i < cols.Length; i++)
        {
            EnemyScript curEnemy = cols[i].GetComponent<EnemyScript>();
            if (curEnemy.isActive)
            {
                TimeManager.instance.SlowMotion();
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("BounceWalls"))
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.WALL_COLLIDE);
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            // Only the sign of the relative velocity's x is used; the sideways speed is reset to
            // exactly horizontalForce, so wall hits change direction but never speed.
            if(collision.relativeVelocity.x > 0)
            {
                _goingRight = true;
                velocity.x = horizontalForce;
            }
            else
            {
                _goingRight = false;
                velocity.x = -horizontalForce;
            }

            GetComponent<Rigidbody2D>().velocity = velocity;

            GameplayStatisticManager.instance.AddBounceCount(1);


        }
        if (collision.collider.CompareTag("Floor"))
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.WALL_COLLIDE);
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            // The vertical speed becomes 80% of the impact's relative vertical speed, e.g. 10
            // becomes 8, so floor bounces lose height.
            velocity.y = collision.relativeVelocity.y * 0.8f;

            GetComponent<Rigidbody2D>().velocity = velocity;

            GameplayStatisticManager.instance.AddBounceCount(1);
        }
        if (collision.collider.CompareTag("Coin"))
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.COIN_COLLECT);
            CoinManager.instance.PickUpCoin(collision.gameObject);
        }
    }

    // Set up for the player ball, rather not called
    public void InitPlayerBall()
    {
        // The ball stays hidden until something else shows it, and ResetPlayer leaves it at
        // preview scale with no gravity.
        gameObject.SetActive(false);
        _goingRight = true;
        SetPodParticle();
        GetComponent<SpriteRenderer>().sprite = CharacterManager.instance.GetCurrentCharSprite();
        ResetPlayer();
    }
    // This one calls when it spawns on the game
    public void SpawnPlayer()
    {
        transform.DOComplete();
        transform.DOScale(ingameScale, 0.2f).SetEase(Ease.OutBack);
        _goingRight = true;
        // Same start point as ResetPlayer, so the ball scales up in place from the preview.
        transform.position = new Vector3(0,.1f,0);
        ballRigidBody.gravityScale = gravityScale;
        ballRigidBody.velocity = new Vector2(horizontalForce,0);
        // During the tutorial the ball is frozen; PausePlayer stores the sideways launch velocity,
        // and ResumePlayer in HandleTutorialInputs restores it.
        if (!TutorialManager.instance.completedAllTutorial)
        {
            PausePlayer();
        }
    }
    // Resets the player to the standby state
    public void ResetPlayer()
    {
        transform.DOComplete();
        transform.DOScale(previewScale,.2f);
        transform.position = new Vector3(0, .1f, 0);
        transform.eulerAngles = Vector3.zero;
        _goingRight = true;
        ballRigidBody.velocity = Vector2.zero;
        ballRigidBody.angularVelocity = 0;
        // Zero gravity keeps the previewed ball hovering at its start point.
        ballRigidBody.gravityScale = 0;
    }
    public void PausePlayer()
    {
        // These values are restored by ResumePlayer; nothing else writes them.
        _storedVelocity = ballRigidBody.velocity;
        _storedAngularVelocity = ballRigidBody.angularVelocity;
        ballRigidBody.gravityScale = 0;
        ballRigidBody.velocity = Vector2.zero;
        ballRigidBody.angularVelocity = 0;
    }
    public void KillPlayer()
    {
        // Unlike PausePlayer, nothing is stored, so a later ResumePlayer brings back the motion of
        // the last pause.
        ballRigidBody.gravityScale = 0;
        ballRigidBody.velocity = Vector2.zero;
        ballRigidBody.angularVelocity = 0;
    }
    public void ResumePlayer()
    {
        ballRigidBody.gravityScale = gravityScale;
        ballRigidBody.velocity = _storedVelocity;
        ballRigidBody.angularVelocity = _storedAngularVelocity;
    }
    public void UpdateInGamePlayer()
    {
        SetPodParticle();
        GetComponent<SpriteRenderer>().sprite = CharacterManager.instance.GetCurrentCharSprite();
    }
    private void SetPodParticle()
    {
        if(_podParticle != null)
        {
            // Destroying the previous system keeps only one particle child on the ball.
            Destroy(_podParticle.gameObject);
        }
        GameObject prefab = Instantiate(CharacterManager.instance.GetCharacterParticle());
        prefab.transform.SetParent(transform);
        prefab.transform.localScale = Vector3.one;
        // Local z of 2 sets the particle apart from the sprite in depth while keeping it centred
        // on the ball.
        prefab.transform.localPosition = Vector3.forward * 2;
        _podParticle = prefab.GetComponent<ParticleSystem>();
    }
    public void UpdatePlayerControl(bool val)
    {
        _oneTap = val;
    }

    void HandleTutorialInputs(Vector2 mousePos)
    {
        // Step 0 accepts only right-half taps and step 1 only left-half taps; each resumes the
        // ball, bounces it and advances the tutorial. Steps 4 and 6 onward bounce like normal play
        // without advancing. Steps 2, 3 and 5 ignore taps.
        int curTutorial = TutorialManager.instance.CurTutorial;
        if (curTutorial == 0)
        {
            if (mousePos.x > .5f)
            {
                SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_BOUNCE);
                _podParticle.Emit(2);
                ResumePlayer();
                Vector3 temp = ballRigidBody.velocity;
                temp.y = upwardForce;
                GameplayStatisticManager.instance.AddTapCount(1);
                temp.x = horizontalForce;
                ballRigidBody.velocity = temp;
                TutorialManager.instance.CompletedTutorial();
            }
        }
        else if (curTutorial == 1)
        {
            if (mousePos.x < .5f)
            {
                SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_BOUNCE);
                _podParticle.Emit(2);
                ResumePlayer();
                Vector3 temp = ballRigidBody.velocity;
                temp.y = upwardForce;
                GameplayStatisticManager.instance.AddTapCount(1);
                temp.x = -horizontalForce;
                ballRigidBody.velocity = temp;
                TutorialManager.instance.CompletedTutorial();
            }
        }
        // Powerup tutorial, and the defensive enemy that becomes aggresive onwards
        else if (curTutorial == 4 || curTutorial >= 6)
        {
            // This branch never calls ResumePlayer, so it relies on the ball already moving under
            // gravity.
            SoundManager.instance.PlayOneShotAudio(AudioID.CHAR_BOUNCE);
            _podParticle.Emit(2);
            Vector3 temp = ballRigidBody.velocity;
            temp.y = upwardForce;
            GameplayStatisticManager.instance.AddTapCount(1);
            if(mousePos.x > .5f)
            {
                temp.x = horizontalForce;
            }
            else
            {
                temp.x = -horizontalForce;
            }
            ballRigidBody.velocity = temp;
        }
    }
}
