// Stand-in for the flight kit's FlightSystem: flies its object forward, steered by roll/pitch, yaw and boost input.
using UnityEngine;

public class FlightSystem : MonoBehaviour
{
    public float Speed = 50f;            // cruise speed, units per second
    public float SpeedMax = 100f;        // speed while SpeedUp is held
    public float Acceleration = 20f;     // change of speed, units per second per second
    public float RotationSpeed = 60f;    // degrees per second at full input

    float mSpeed = -1f;
    Vector2 mAxis;
    float mTurn;
    bool mBoost;

    // Roll (x) and pitch (y) input, -1..1 each. Inputs given during a frame add up; they are used by
    // the next FixedUpdate and then cleared, so the caller gives them every frame.
    public void AxisControl(Vector2 axis)
    {
        mAxis = new Vector2(Mathf.Clamp(mAxis.x + axis.x, -1f, 1f), Mathf.Clamp(mAxis.y + axis.y, -1f, 1f));
    }

    // Yaw input, -1..1.
    public void TurnControl(float turn)
    {
        mTurn = Mathf.Clamp(mTurn + turn, -1f, 1f);
    }

    // Speeds up toward SpeedMax for this frame; without it the speed goes back to Speed.
    public void SpeedUp()
    {
        mBoost = true;
    }

    protected virtual void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        if (mSpeed < 0f) mSpeed = Speed;
        float aim = mBoost ? SpeedMax : Speed;
        float step = Acceleration * dt;
        if (mSpeed < aim) mSpeed = System.Math.Min(mSpeed + step, aim);
        else if (mSpeed > aim) mSpeed = System.Math.Max(mSpeed - step, aim);

        float r = RotationSpeed * dt;
        transform.Rotate(mAxis.y * r, mTurn * r, -mAxis.x * r);
        transform.Translate(Vector3.forward * (mSpeed * dt));

        mAxis = new Vector2(0f, 0f);
        mTurn = 0f;
        mBoost = false;
    }
}
