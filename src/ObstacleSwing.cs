/*
 * Rocks the object about its z axis between -_swingAngle and +_swingAngle, starting from the
 * chosen side, with a sine-eased back-and-forth. Time only advances while the game is not paused
 * and swinging is enabled, so the motion resumes from the same phase. Collisions play a sound
 * chosen by the other object's tag.
 */
using UnityEngine;

public class ObstacleSwing : Obstacle
{
    public float _swingAngle;
    public float _swingSpeed;

    public StartSide _startSide;

    private bool _swing;
    private float _elapsedTime;

    Quaternion _qPort;
    Quaternion _qStarboard;

    Vector3 _start;
    Vector3 _end;
    float _offset;

    protected override void Start()
    {
        base.Start();

        _swing = true;
        _elapsedTime = 0f;

        // Both end poses turn about z; _swingAngle 30 gives -30° and +30°.
        _qPort = Quaternion.AngleAxis(-_swingAngle, Vector3.forward);
        _qStarboard = Quaternion.AngleAxis(_swingAngle, Vector3.forward);

        // choose a starting side
        if (_startSide == StartSide.PORT)
        {
            _offset = -Mathf.PI / 2f;
            transform.rotation = _qPort;
            // eulerAngles reports -30° as 330°, which is why AngleLerp uses LerpAngle: it goes
            // from 330 to 30 through 0, not through 180.
            _start = _qPort.eulerAngles;
            _end = _qStarboard.eulerAngles;
        }
        else
        {
            // Any side other than PORT starts at starboard.
            _offset = -Mathf.PI / 2f;
            transform.rotation = _qStarboard;
            _start = _qStarboard.eulerAngles;
            _end = _qPort.eulerAngles;
        }
    }

    public void SetSwing(bool pSwing)
    {
        _swing = pSwing;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        string tag = collision.gameObject.tag;
        // A hard hit on a normal obstacle or target plays the block sound and skips the bullet
        // check.
        if (tag.Equals(ConstantRes.TAG_OBSTACLE_NORMAL) || tag.Equals(ConstantRes.TAG_TARGET))
        {
            if (collision.relativeVelocity.magnitude > 1.0f)
            {
                AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BLOCK_X_BLOCK, 0f);
                return;
            }
        }

        if (tag.Equals(ConstantRes.TAG_BULLET))
        {

            if (collision.relativeVelocity.magnitude > 1.0f)
            {
                AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BALL_X_SWING, 0f);
            }
        }
    }

    protected override void TimedUpdate()
    {
        if (Core.Instance.GetState() == GameState.PAUSE || !_swing)
            return;

        _elapsedTime += Time.deltaTime; // increment
        // t = (sin(time·speed − π/2) + 1) / 2 is 0 at time 0, so the swing starts at _start, and
        // it reaches 1 at time·speed = π; with _swingSpeed 2, one full swing there and back takes
        // about 3.14 s.
        transform.rotation = Quaternion.Euler(AngleLerp(_start, _end, (Mathf.Sin(_elapsedTime * _swingSpeed - (Mathf.PI / 2f)) + 1) / 2f));
    }

    private Vector3 AngleLerp(Vector3 StartAngle, Vector3 FinishAngle, float t)
    {
        float xLerp = Mathf.LerpAngle(StartAngle.x, FinishAngle.x, t);
        float yLerp = Mathf.LerpAngle(StartAngle.y, FinishAngle.y, t);
        float zLerp = Mathf.LerpAngle(StartAngle.z, FinishAngle.z, t);
        return new Vector3(xLerp, yLerp, zLerp);
    }
}
