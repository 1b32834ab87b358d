// Stand-in for FingerGestures' TBTap: raises OnTap when its object is tapped.
public class TBTap : TBComponent
{
    public event EventHandler<TBTap> OnTap;

    internal void Raise()
    {
        if (OnTap != null)
            OnTap(this);
    }
}
