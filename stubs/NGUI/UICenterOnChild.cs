// Stand-in for NGUI's UICenterOnChild: centering takes effect at once and then reports onFinished.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target, bool immediate)
    {
        mCenteredObject = target.gameObject;
        if (onFinished != null)
            onFinished();
    }
}
