/*
 * Builds a list of child objects from a ScrollViewDelegate, lays them out in an NGUI grid and
 * resets the scroll view. Init destroys the previous items, asks the delegate for Count objects in
 * index order and keeps them in currentItems. Count and GetObjectAt run Init lazily whenever that
 * list is empty.
 */
using System.Collections.Generic;
using UnityEngine;


public class DynamicScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
	public UIGrid grid;
	public ScrollViewDelegate scrollDelegate;

	public bool initOnStart = false;

	public readonly List<GameObject> currentItems = new List<GameObject>();

	void Start ()
	{
	    if ( initOnStart )
	    {
            Init();
	    }
	}

    public void Clear()
    {
        foreach (var currentItem in currentItems)
        {
            // Destroy is deferred to the end of the frame, so the objects are taken out of the grid
            // first, or it would lay them out with the new ones.
            currentItem.transform.parent = null;
            Destroy(currentItem.gameObject);
        }

	    currentItems.Clear();
    }

	[ContextMenu("Init scroll")]
    public void Init()
	{
		// Without a delegate a dialog is shown and the old items stay in place.
		if ( scrollDelegate == null )
		{
			GUIWaiter.Instance.ShowDialog();
			return;
		}

		Clear();

		int count = scrollDelegate.Count;
        for (int i = 0; i < count; i++)
        {
            var item = scrollDelegate.ObjectAtIndex(i);
			if ( grid != null ) item.SetParent( grid.gameObject );
            currentItems.Add(item);
        }

	    if ( grid != null )
	    {
	        grid.Reposition();
	    }
		

		if ( scrollView != null )
		{
			scrollView.ResetPosition();
		}
	}

	public GameObject GetObjectAt( int index )
	{
		if ( currentItems == null || currentItems.Count == 0 )
		{
			Init();
		}
		// An index outside 0..Count-1 throws; if Init produced nothing, every index does.
		return currentItems[index];
	}

    public int Count
    {
        get
        {
			// With a delegate whose Count is 0, every read of this property reruns Init.
			if ( currentItems == null || currentItems.Count == 0 )
			{
				Init();
			}
            return currentItems.Count;
        }
    }
}
