// Stand-in for FingerGestures' TBFingerUp: raises OnFingerUp when a finger leaves its object.
public class TBFingerUp : TBComponent
{
    public event EventHandler<TBFingerUp> OnFingerUp;

    internal void Raise()
    {
        if (OnFingerUp != null)
            OnFingerUp(this);
    }
}
