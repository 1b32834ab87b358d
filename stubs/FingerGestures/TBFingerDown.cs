// Stand-in for FingerGestures' TBFingerDown: raises OnFingerDown when a finger touches its object.
public class TBFingerDown : TBComponent
{
    public event EventHandler<TBFingerDown> OnFingerDown;

    internal void Raise()
    {
        if (OnFingerDown != null)
            OnFingerDown(this);
    }
}
