/// <summary>
/// Holds one state and forwards the frame and physics steps to it.
/// </summary>
public class StateMachine
{
    public abstract class State
    {
        public virtual void Update()
        {
        }

        public virtual void FixedUpdate()
        {
        }
    }

    private State current;

    public void ChangeState(State state)
    {
        current = state;
    }

    public void Update()
    {
        if (current != null)
            current.Update();
    }

    public void FixedUpdate()
    {
        if (current != null)
            current.FixedUpdate();
    }
}
